using UnityEngine;

/// <summary>
/// On the main camera: while enabled, draws a line from the tapped model tag (ui) to its mount on
/// the model (model) with the LineRenderer beside it.
/// </summary>
public class DrawLine : MonoBehaviour {
	public Transform model;
	public Transform ui;
	private LineRenderer line;

	void Awake () {
		line = GetComponent<LineRenderer>();
		if (line == null) {
			line = gameObject.AddComponent<LineRenderer>();
		}
		line.positionCount = 2;
		line.enabled = false;
	}

	void OnEnable () {
		line.enabled = true;
	}

	void OnDisable () {
		line.enabled = false;
	}

	// Follows both ends every frame, after they have moved.
	void LateUpdate () {
		if (model == null || ui == null) {
			return;
		}
		line.SetPosition(0, ui.position);
		line.SetPosition(1, model.position);
	}
}
