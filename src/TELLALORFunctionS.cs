using UnityEngine;

/// <summary>
/// Video plane and camera helpers for VideoCam.
/// </summary>
public static class TELLALORFunctionS
{
	/// <summary>
	/// The part of the power-of-two texture that the camera picture fills, as UV scale (x, y) and
	/// offset (z, w). Example: 480x360 in 512x512 gives (0.9375, 0.703125, 0, 0).
	/// </summary>
	public static Vector4 GetVideoPlaneSize(Texture2D texture, int texWidth, int texHeight, int width, int height)
	{
		return new Vector4(width / (float)texWidth, height / (float)texHeight, 0f, 0f);
	}

	public static void SetVideoPlaneSize(Material material, Texture2D texture, Vector4 planeSize)
	{
		material.mainTexture = texture;
		material.mainTextureScale = new Vector2(planeSize.x, planeSize.y);
		material.mainTextureOffset = new Vector2(planeSize.z, planeSize.w);
	}

	/// <summary>
	/// The vertical field of view, in degrees, of a perspective projection matrix.
	/// </summary>
	public static float GetFOVFromMaterix(Matrix4x4 projection)
	{
		return 2f * Mathf.Atan(1f / projection[1, 1]) * Mathf.Rad2Deg;
	}
}
