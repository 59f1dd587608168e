/*
 * Turns first-finger touches from FingerGestures into clicks on objects tagged "Click2DButton".
 * Each touch raycasts from uiCamera, and on release the hit button's name is turned into a numeric
 * tag index that is passed to the science-publish game control.
 */
using UnityEngine;

public class ButtonClickControl : MonoBehaviour {
	public Camera uiCamera;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Subscribes to the static finger events only while enabled; OnDisable removes the same
	/// handlers, so a disabled or destroyed component is no longer called.
	/// </summary>
	void OnEnable(){
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
	}
	void OnDisable(){
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
	}

	/// <summary>
	/// Returns the object of the first collider hit by uiCamera's ray through the screen point, or
	/// null when nothing is hit.
	/// </summary>
	public GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = uiCamera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

	private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
   		// Only finger 0 is handled; other fingers in a multi-touch are ignored.
   		if(fingerIndex==0){
   			TouchDownEvent(fingerPos);
   		}
    }

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (fingerIndex == 0)
        {
			TouchUpEvent(fingerPos);
        }
	}

	void TouchDownEvent(Vector2 fingerPos){
		GameObject model=PickObject(fingerPos);
		if(model!=null){
			if(model.tag=="Click2DButton") {
			}
		}
	}
	void DownEvent(string buttonName){
		switch(buttonName){
		case "Button1":
			break;
		}
	}


	void TouchUpEvent(Vector2 fingerPos){
		GameObject model=PickObject(fingerPos);
		if(model!=null){
			if(model.tag=="Click2DButton") {
				ClickEvent(model.name);
			}
		}
	}
	void ClickEvent(string buttonName){
		// Everything after the first eight characters of the name is parsed as the index: a name
		// with an eight-character prefix followed by "12" gives 12. Shorter names or non-digit
		// suffixes throw.
		int tagIndex=int.Parse(buttonName.Substring(8,buttonName.Length-8));
		Debug.Log("==tagIndex=="+tagIndex);

		GameGlobal.m_sciencepublishgamecontrol.ModelTagClickEvent(tagIndex);
	}

	/// <summary>
	/// With index 0, the button shows its pressed texture and its audio restarts from the beginning
	/// (Stop, then Play). With index 1, every Click2DButton goes back to its click texture. Each
	/// button needs a SetUITextures component.
	/// </summary>
	void ChangeButtonTex(GameObject model,int index){
		if(index==0){
			SetUITextures setUITextures=model.GetComponent<SetUITextures>();
			setUITextures.SetPressTexture();
			AudioSource audios=model.GetComponent<AudioSource>();
			if(audios!=null){
				audios.Stop();
				audios.Play();
			}
		}else if(index==1){
			GameObject[] models=GameObject.FindGameObjectsWithTag("Click2DButton");
			foreach(GameObject click2DButton in models){
				SetUITextures setUITextures=click2DButton.GetComponent<SetUITextures>();
				setUITextures.SetClickTexture();
			}
		}
	}
}
