using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		// Facing away from the camera's forward direction keeps a sprite's front toward the
		// viewer.
		transform.forward = -Camera.main.transform.forward;
	}
}
