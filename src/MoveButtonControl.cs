/*
 * Lets a finger drag an object tagged "AddButton", found by a raycast from camera2d, around a
 * screen-centred layout, clamped to the screen's bounds.
 */
using UnityEngine;

public class MoveButtonControl : MonoBehaviour
{
	public Camera camera2d;

	private GameObject selection;

	private bool isDrag;

	private void Start()
	{
		// OnEnable has already subscribed by the time Start runs, so turning off here unsubscribes
		// until something enables the component again.
		base.enabled = false;
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		FingerGestures.OnFingerDragBegin += OnFingerDragBegin;
		FingerGestures.OnFingerDragMove += OnFingerDragMove;
		FingerGestures.OnFingerDragEnd += OnFingerDragEnd;
		FingerGestures.OnFingerLongPress += OnFingerLongPress;
	}

	private void OnDisable()
	{
		FingerGestures.OnFingerDragBegin -= OnFingerDragBegin;
		FingerGestures.OnFingerDragMove -= OnFingerDragMove;
		FingerGestures.OnFingerDragEnd -= OnFingerDragEnd;
		FingerGestures.OnFingerLongPress -= OnFingerLongPress;
	}

	public GameObject PickObject(Vector2 screenPos)
	{
		Ray ray = camera2d.ScreenPointToRay(screenPos);
		RaycastHit hitInfo;
		return (!Physics.Raycast(ray, out hitInfo)) ? null : hitInfo.collider.gameObject;
	}

	private void OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		// Only the first finger can pick a button; any other selection leaves isDrag false.
		if (fingerIndex == 0)
		{
			selection = PickObject(fingerPos);
			if (selection != null && selection.tag == "AddButton")
			{
				isDrag = true;
			}
		}
	}

	private void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (isDrag)
		{
			// Offset from screen centre, clamped to half the screen, e.g. on 1920x1080 a finger at
			// (2000, 540) gives (1040, 0), clamped to (960, 0); it is written as localPosition, so
			// it matches pixels only when the parent's units are pixels centred on screen.
			Vector3 offset = new Vector3(fingerPos.x - Screen.width / 2, fingerPos.y - Screen.height / 2, 0f);
			offset.x = Mathf.Clamp(offset.x, -Screen.width / 2, Screen.width / 2);
			offset.y = Mathf.Clamp(offset.y, -Screen.height / 2, Screen.height / 2);
			selection.transform.localPosition = new Vector3(offset.x, offset.y, 0f);
		}
	}

	private void OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
	{
		// Any finger's drag end stops the drag.
		isDrag = false;
	}

	private void OnFingerLongPress(int fingerIndex, Vector2 fingerPos)
	{
	}
}
