using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys its own GameObject destroyTime seconds after Start, counted in scaled time.
/// </summary>
public class DestroyModelByTime : MonoBehaviour {

	// Use this for initialization
	public float destroyTime = 2.0f;
	void Start () {
	StartCoroutine("DestroySelf");
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnDisable ()
	{
		StopCoroutine ("DestroySelf");
	}
	
	IEnumerator DestroySelf ()
	{
		yield return new WaitForSeconds (destroyTime);
		Destroy (this.gameObject);
	
	}
}
