/*
 * On start, this calls the shared tracker manager's OnDisable, refreshes the tracker options,
 * optionally registers this object's marker, hides it and calls the manager's Start. It then sets
 * VideoCam.Run and removes the loading view, waiting three seconds only on the first entry.
 */
using UnityEngine;
using System.Collections;

public class ActiveMarker : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Globals.TrackMgr.OnDisable();
		Globals.TrackOptions.UpdateTrackerOptions();
		TrackerMarker marker=transform.GetComponent<TrackerMarker>();
		// The marker is registered, with 0 as the second argument, only when LoadMarker is set,
		// but it is hidden either way.
		if (marker.LoadMarker) Globals.TrackMgr.RegisterSingleMarker(marker, 0);
		GameUtils.SetVisible(marker.transform,false);
		Globals.TrackMgr.Start();
		VideoCam.Run=true;
        if (MXRSDKFunction.isFirstEnterUnity)
        {
            StartCoroutine(RemoveGameLoadingView());

        }
        else {
            Debug.Log("==RemoveGameLoadingView==2");
            GameInteraction.MsgRemoveGameLoadingView();
        }    
	}	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// The first-entry flag is cleared only after the delay, so later starts remove the view at
    /// once.
    /// </summary>
    IEnumerator RemoveGameLoadingView(){
        Debug.Log("==RemoveGameLoadingView==0");
        yield return new WaitForSeconds(3.0f);
        Debug.Log("==RemoveGameLoadingView==1");
        GameInteraction.MsgRemoveGameLoadingView();
        MXRSDKFunction.isFirstEnterUnity = false;      
    }
    
}
