/*
 * Drives this object's rotation from the device gyroscope, turning itself off when the device has
 * none. OnEnable puts the object under two new empty objects, camParent and camGrandparent, placed
 * at its position, with the grandparent under its old parent. It gives camParent a fixed base
 * angle and picks a z-axis correction for the screen orientation. Update then writes attitude
 * times correction into the object's local rotation each frame. OnDisable detaches the object and
 * destroys the grandparent it finds by name.
 */
using UnityEngine;

public class GyroGameUpdate : MonoBehaviour
{
	public bool gyroBool;

	private Gyroscope gyro;

	private Quaternion orientationCorrection;

	private Quaternion gyroAttitude;

	private Transform currentParent;

	private GameObject camParent;

	private GameObject camGrandparent;

	private Quaternion camera_Rotation;

	public bool enableUpdate = true;

	private void Awake()
	{
		// Set in Awake, which Unity runs before OnEnable, so OnEnable can rely on it.
		gyroBool = SystemInfo.supportsGyroscope;
	}

	private void Start()
	{
	}

	private void OnDisable()
	{
		// Detaching first keeps this object from being destroyed along with the grandparent and
		// its camParent child.
		base.transform.parent = null;
		base.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		GameObject grandparent = GameObject.Find("camGrandparent");
		if (grandparent != null)
		{
			Object.Destroy(grandparent);
		}
	}

	private void OnEnable()
	{
		if (gyroBool)
		{
			base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			currentParent = base.transform.parent;
			camParent = new GameObject("camParent");
			camParent.transform.position = base.transform.position;
			base.transform.parent = camParent.transform;
			camGrandparent = new GameObject("camGrandparent");
			camGrandparent.transform.position = base.transform.position;
			camParent.transform.parent = camGrandparent.transform;
			camGrandparent.transform.parent = currentParent;
			gyro = Input.gyro;
			gyro.enabled = true;
			// GameGlobal.unityVersionValue picks both the base angle of camParent and the set of
			// orientation corrections; each correction is a fixed rotation about z.
			if (GameGlobal.unityVersionValue >= 4f)
			{
				camParent.transform.eulerAngles = new Vector3(90f, 90f, 0f);
				orientationCorrection = Quaternion.identity;
				switch (Screen.orientation)
				{
				case ScreenOrientation.LandscapeLeft:
					orientationCorrection = new Quaternion(0f, 0f, 0.7071f, 0.7071f);
					break;
				case ScreenOrientation.LandscapeRight:
					orientationCorrection = new Quaternion(0f, 0f, -0.7071f, 0.7071f);
					break;
				case ScreenOrientation.Portrait:
					orientationCorrection = new Quaternion(0f, 0f, 1f, 0f);
					break;
				case ScreenOrientation.PortraitUpsideDown:
					orientationCorrection = new Quaternion(0f, 0f, 0f, 1f);
					break;
				}
			}
			else
			{
				camParent.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
				orientationCorrection = Quaternion.identity;
				switch (Screen.orientation)
				{
				case ScreenOrientation.LandscapeLeft:
					orientationCorrection = new Quaternion(0f, 0f, 0.7071f, -0.7071f);
					break;
				case ScreenOrientation.LandscapeRight:
					orientationCorrection = new Quaternion(0f, 0f, -0.7071f, -0.7071f);
					break;
				case ScreenOrientation.Portrait:
					orientationCorrection = new Quaternion(0f, 0f, 0f, 1f);
					break;
				case ScreenOrientation.PortraitUpsideDown:
					orientationCorrection = new Quaternion(0f, 0f, 1f, 0f);
					break;
				}
			}
			// Keeps the screen from dimming while the gyro is in use.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		else
		{
			base.enabled = false;
		}
	}

	private void Update()
	{
		if (gyroBool && enableUpdate)
		{
			if (GameGlobal.unityVersionValue >= 4f)
			{
				gyroAttitude = gyro.attitude;
			}
			else
			{
				// Moves the attitude's w, x, y and z into the x, y, z and w slots before applying
				// the correction.
				gyroAttitude = new Quaternion(gyro.attitude.w, gyro.attitude.x, gyro.attitude.y, gyro.attitude.z);
			}
			camera_Rotation = gyroAttitude * orientationCorrection;
			base.transform.localRotation = camera_Rotation;
		}
	}
}
