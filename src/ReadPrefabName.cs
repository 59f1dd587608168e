using UnityEngine;

/// <summary>
/// Logs each prefab's index and name once at start.
/// </summary>
public class ReadPrefabName : MonoBehaviour {

	public GameObject[] prefabs;
	
	// Use this for initialization
	void Start () {
	
		for(int i = 0; i<prefabs.Length; i++)
		{
		
		Debug.Log("==name=="+i+"=="+prefabs[i].name);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
