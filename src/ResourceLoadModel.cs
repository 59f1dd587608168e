using UnityEngine;

public class ResourceLoadModel : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.D))
		{
			LoadModel();	
		}
	}
	
	void LoadModel()
	{
		// The path is relative to a Resources folder and has no extension. Each D press spawns
		// another copy.
		Object testPrefab = Resources.Load("models/TestPrefab");
		Instantiate(testPrefab);
	}
}
