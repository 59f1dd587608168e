using UnityEngine;

/// <summary>
/// On the camera: moves it by the tracker's gyro stabilisation displacement from where it started.
/// </summary>
public class Gyro : MonoBehaviour {
	private Vector3 startPosition;

	// Use this for initialization
	void Awake () {
		startPosition = transform.localPosition;
	}

	public void UpdateCameraPos(Vector3 displacement)
	{
		transform.localPosition = startPosition + displacement;
	}
}
