/*
 * Places a model relative to the main camera using the rot and pos stored on its
 * SciencePublishAnimationEvent, with pos scaled by 1.25. In gyro mode the model is set in camera
 * space and then detached into world space with yaw only. A coroutine re-places it each frame
 * until the acceleration value from the Android activity falls inside a small window. Otherwise
 * the model stays parented to the camera and gets a new GestureControlForAR. The pos field is
 * shared by the entry method and the coroutine.
 */
using UnityEngine;
using System.Collections;

public class ControlModelTransform : MonoBehaviour {
	private Vector3 pos;
	private GyroGameUpdate m_gyrogameupdate;

	/// <summary>
	/// Calls MsgGetUserAcceleration on the current Android activity through JNI and returns its
	/// double; the using blocks dispose both Java references.
	/// </summary>
	public static double MsgGetUserAcceleration(){
		using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")){
			return jo.Call<double>("MsgGetUserAcceleration");
		}
	}



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void InitModelTransformRotAndScale(){
		m_gyrogameupdate=Camera.main.GetComponent<GyroGameUpdate>();
		SciencePublishAnimationEvent sciencepublishanimationevent=transform.GetComponent<SciencePublishAnimationEvent>();
		if(sciencepublishanimationevent!=null){
			Vector3 rot=sciencepublishanimationevent.rot;
			pos=sciencepublishanimationevent.pos;
			// Pushes the model further from the camera: pos (0, 0, 2) becomes (0, 0, 2.5).
			pos*=1.25f;
			if(m_gyrogameupdate.gyroBool){
				transform.parent=Camera.main.transform;
				transform.localPosition=pos;
				transform.localEulerAngles=rot;
				// Keeps only the world yaw that results from the camera plus rot, so the model
				// stands upright whatever the camera's pitch and roll.
				transform.eulerAngles=new Vector3(0,transform.eulerAngles.y,0);
				Debug.Log ("===position==-1=" + transform.position);
				// Detaching keeps the world pose just computed while the camera goes on moving.
				transform.parent=null;
				StartCoroutine(UpdateModelTransformPos());
			}
			else{
				GestureControlForAR gesturecontrolforar=transform.GetComponent<GestureControlForAR>();
				if(gesturecontrolforar!=null){
					// Removes any existing gesture component before adding a new one.
					Destroy(gesturecontrolforar);
				}
				transform.parent=Camera.main.transform;
				transform.localEulerAngles=rot;
				transform.localPosition=pos;
				transform.gameObject.AddComponent<GestureControlForAR>();
			}
		}
	}

	IEnumerator UpdateModelTransformPos(){
		float userAcceleration = (float)MsgGetUserAcceleration(); 
		// Acceleration strictly between -0.3 and 0.1 ends the loop: 0.05 places the model once and
		// stops, while 0.5 places it, waits a frame and tries again.
		if (userAcceleration > -0.3f && userAcceleration < 0.1f) {  
			transform.parent=Camera.main.transform;
			transform.localPosition=pos;
			transform.parent=null;
			Debug.Log ("===position==0=" + transform.position);
		} else {
			transform.parent=Camera.main.transform;
			transform.localPosition=pos;
			transform.parent=null;
			// Waits one frame, then starts a fresh coroutine instead of looping, so each unsettled
			// frame chains a new instance.
			yield return 1;
			StartCoroutine(UpdateModelTransformPos());
		}
	}
}
