using UnityEngine;

/// <summary>
/// 重置模型管理父对象的位置
/// </summary>
public class ResetModelTagPos : MonoBehaviour {
	void Start () {
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		// The offset is scaled from a 640x960 reference layout, for example a width of 1280 gives
		// -440. Integer division truncates.
		float posX = -220 * screenWidth/640;
		float posY = 300 * screenHeight/960;
		transform.localPosition = new Vector3(posX, posY, 0);
		// The smaller of the two ratios to the 640x960 reference, for example 1.125 on 720x1280.
		float scale = Mathf.Min (screenWidth / 640f, screenHeight / 960f);
		transform.localScale = Vector3.one * scale;
	}
	
	void Update () {
	}
}
