using UnityEngine;

public static class GameUtils
{
	/// <summary>
	/// Shows or hides every renderer and collider under the transform, inactive ones included. The
	/// objects stay active, so their scripts keep running.
	/// </summary>
	public static void SetVisible(Transform root, bool visible)
	{
		foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = visible;
		}
		foreach (Collider collider in root.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = visible;
		}
	}

	/// <summary>
	/// The tracker's byte vectors hold UTF-8 text, for example the camera names one a line.
	/// </summary>
	public static string VecUChar2String(vecUChar bytes)
	{
		byte[] data = new byte[bytes.Count];
		for (int i = 0; i < data.Length; i++)
		{
			data[i] = bytes[i];
		}
		return System.Text.Encoding.UTF8.GetString(data);
	}

	public static void SetFace3DObjectsVisible(bool visible)
	{
		GameObject[] faceObjects = { Globals.RightEye, Globals.LeftEye, Globals.Mouth, Globals.Nose, Globals.Head, Globals.Neck, Globals.RightEar, Globals.LeftEar, Globals.Plane_3D };
		foreach (GameObject faceObject in faceObjects)
		{
			if (faceObject != null)
			{
				SetVisible(faceObject.transform, visible);
			}
		}
	}
}
