/*
 * Lets one- and two-finger gestures turn, scale and reset the object this is attached to, relative
 * to the main camera. Gesture callbacks only change state: they set the isRotating,
 * isRotatingByTwoFinger and isZooming flags, add to deltaRotateVec and move idealScaleValue.
 * Apply, run in LateUpdate, eases the transform toward that state. correctQuat holds the object's
 * rotation relative to the camera, taken in Init and again when a twist ends or on a double tap,
 * so every new target is built as camera rotation, then gesture angles, then that baseline.
 */
using UnityEngine;

public class GestureControlForARTotal : MonoBehaviour
{
	public bool canRotate = true;

	public float rotateSensitivity = 0.5f;

	public float rotateSpeed = 8f;

	private Vector3 deltaRotateVec = Vector3.zero;

	/// <summary>
	/// Inverse(camera rotation) times the object's local rotation; Apply multiplies the camera
	/// rotation back in, so with zero gesture angles the target equals the captured pose whenever
	/// the camera is where it was at capture.
	/// </summary>
	private Quaternion correctQuat;

	private bool isRotating;

	public bool canZoom;

	public float zoomSensitivity = 0.005f;

	public float zoomSpeed = 8f;

	public bool clampScale = true;

	public float minScaleValue = 0.5f;

	public float maxScaleValue = 3f;

	/// <summary>
	/// Current scale factor and the pinch target it eases toward; both multiply initialScaleValue
	/// rather than replace it.
	/// </summary>
	private float scaleValue = 1f;

	private float idealScaleValue = 1f;

	private Vector3 initialScaleValue;

	private bool isZooming;

	private Vector3 sdkMarkerVec;

	private int markerEulerIndex;

	private bool isRotatingByTwoFinger;

	private void Start()
	{
		Init();
		Apply();
	}

	private void Update()
	{
		JudgeMarkerDirection();
	}

	private void LateUpdate()
	{
		Apply();
	}

	private void Init()
	{
		// Taken before any gesture, so the first drag rotates from the object's starting pose.
		correctQuat = Quaternion.Inverse(Camera.main.transform.rotation) * Quaternion.Euler(base.transform.localEulerAngles);
		isRotating = false;
		deltaRotateVec = Vector3.zero;
		isZooming = false;
		// Captured once here, so pinch factors and the double-tap reset are relative to the scale
		// the object started with.
		initialScaleValue = base.transform.localScale;
		scaleValue = (idealScaleValue = 1f);
	}

	private void JudgeMarkerDirection()
	{
		// Maps the marker's z angle in degrees to a quadrant index 1 to 4, e.g. z = 180 gives 3, z
		// = 300 gives 2, and z = 0 or 350 falls to the else and gives 1; values below 0 or above
		// 360 also give 1.
		if (sdkMarkerVec.z > 45f && sdkMarkerVec.z <= 135f)
		{
			markerEulerIndex = 4;
		}
		else if (sdkMarkerVec.z > 135f && sdkMarkerVec.z <= 225f)
		{
			markerEulerIndex = 3;
		}
		else if (sdkMarkerVec.z > 225f && sdkMarkerVec.z <= 315f)
		{
			markerEulerIndex = 2;
		}
		else
		{
			markerEulerIndex = 1;
		}
	}

	private void OnEnable()
	{
		FingerGestures.OnFingerDragBegin += OnFingerDragBegin;
		FingerGestures.OnFingerDragMove += OnFingerDragMove;
		FingerGestures.OnFingerDragEnd += OnFingerDragEnd;
		FingerGestures.OnFingerTap += OnFingerTap;
		FingerGestures.OnPinchMove += OnPinchMove;
		FingerGestures.OnPinchBegin += OnPinchBegin;
		FingerGestures.OnPinchEnd += OnPinchEnd;
		FingerGestures.OnRotationBegin += OnRotationBegin;
		FingerGestures.OnRotationMove += OnRotationMove;
		FingerGestures.OnRotationEnd += OnRotationEnd;
		FingerGestures.OnFingerLongPress += OnFingerLongPress;
	}

	private void OnDisable()
	{
		FingerGestures.OnFingerDragBegin -= OnFingerDragBegin;
		FingerGestures.OnFingerDragMove -= OnFingerDragMove;
		FingerGestures.OnFingerDragEnd -= OnFingerDragEnd;
		FingerGestures.OnFingerTap -= OnFingerTap;
		FingerGestures.OnPinchMove -= OnPinchMove;
		FingerGestures.OnPinchBegin -= OnPinchBegin;
		FingerGestures.OnPinchEnd -= OnPinchEnd;
		FingerGestures.OnRotationBegin -= OnRotationBegin;
		FingerGestures.OnRotationMove -= OnRotationMove;
		FingerGestures.OnRotationEnd -= OnRotationEnd;
		FingerGestures.OnFingerLongPress -= OnFingerLongPress;
	}

	private void OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		// A one-finger drag starts rotating only if no pinch or two-finger twist is in progress.
		if (canRotate && !isZooming && !isRotatingByTwoFinger)
		{
			isRotating = true;
		}
	}

	private void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (!isRotating)
		{
			return;
		}
		// Only the larger component of the drag counts, so each move turns the object about a
		// single axis; the quadrant decides which axis and sign, e.g. in case 1 a move of (10, 2)
		// with sensitivity 0.5 adds 5 degrees about y.
		switch (markerEulerIndex)
		{
		case 1:
			if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				deltaRotateVec += new Vector3(0f, delta.x * rotateSensitivity, 0f);
			}
			else
			{
				deltaRotateVec += new Vector3(0f - delta.y * rotateSensitivity, 0f, 0f);
			}
			break;
		case 2:
			if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				deltaRotateVec += new Vector3(delta.x * rotateSensitivity, 0f, 0f);
			}
			else
			{
				deltaRotateVec += new Vector3(0f, delta.y * rotateSensitivity, 0f);
			}
			break;
		case 3:
			if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				deltaRotateVec += new Vector3(0f, 0f - delta.x * rotateSensitivity, 0f);
			}
			else
			{
				deltaRotateVec += new Vector3(delta.y * rotateSensitivity, 0f, 0f);
			}
			break;
		case 4:
			if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				deltaRotateVec += new Vector3(0f - delta.x * rotateSensitivity, 0f, 0f);
			}
			else
			{
				deltaRotateVec += new Vector3(0f, 0f - delta.y * rotateSensitivity, 0f);
			}
			break;
		}
	}

	private void OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
	{
		// Only the flag is cleared; deltaRotateVec and correctQuat are kept, so the next drag adds
		// to the angles built up so far.
		if (isRotating)
		{
			isRotating = false;
		}
	}

	private void OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
	{
		// A double tap puts the object back at local origin with zero angles and its starting
		// scale, then takes a new camera-relative baseline from that reset pose.
		if (tapCount == 2)
		{
			base.transform.localPosition = new Vector3(0f, 0f, 0f);
			base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			correctQuat = Quaternion.Inverse(Camera.main.transform.rotation) * Quaternion.Euler(base.transform.localEulerAngles);
			isRotating = false;
			deltaRotateVec = Vector3.zero;
			isZooming = false;
			base.transform.localScale = initialScaleValue;
			scaleValue = (idealScaleValue = 1f);
		}
	}

	private void OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		if (canZoom)
		{
			isZooming = true;
		}
	}

	private void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		if (isZooming)
		{
			// E.g. a pinch delta of 100 with sensitivity 0.005 raises the target by 0.5; Abs keeps
			// it from going negative before the optional clamp to the 0.5 to 3 range.
			idealScaleValue += delta * zoomSensitivity;
			idealScaleValue = Mathf.Abs(idealScaleValue);
			if (clampScale)
			{
				idealScaleValue = Mathf.Clamp(idealScaleValue, minScaleValue, maxScaleValue);
			}
		}
	}

	private void OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		if (isZooming)
		{
			isZooming = false;
		}
	}

	private void OnRotationBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		if (canRotate)
		{
			isRotatingByTwoFinger = true;
			// A two-finger twist takes over from a one-finger drag so the two do not add angles at
			// the same time.
			isRotating = false;
		}
	}

	private void OnRotationMove(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta)
	{
		if (isRotatingByTwoFinger)
		{
			// Twist angles add to z only and count double, so a 10 degree twist turns the target
			// 20 degrees.
			deltaRotateVec += new Vector3(0f, 0f, rotationAngleDelta * 2f);
		}
	}

	private void OnRotationEnd(Vector2 fingerPos1, Vector2 fingerPos2, float totalRotationAngle)
	{
		// Folds everything gathered so far into a new baseline from the current transform and
		// zeroes the angles, so the next gesture starts from where the object is now; this runs
		// even if the twist never set isRotatingByTwoFinger.
		correctQuat = Quaternion.Inverse(Camera.main.transform.rotation) * Quaternion.Euler(base.transform.localEulerAngles);
		deltaRotateVec = Vector3.zero;
		isRotatingByTwoFinger = false;
	}

	private void OnFingerLongPress(int fingerIndex, Vector2 fingerPos)
	{
	}

	private static float ClampAngle(float angle, float min, float max)
	{
		// Wraps at most one turn, then clamps, e.g. 400 becomes 40 before Mathf.Clamp.
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	private Vector3 GetWorldPos(Vector2 screenPos)
	{
		// Uses the vertical distance between object and camera as the depth for the screen point.
		return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(base.transform.position.y - Camera.main.transform.position.y)));
	}

	private GameObject GetGameObject(Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		if (Physics.Raycast(ray, out var hitInfo))
		{
			return hitInfo.collider.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Runs in LateUpdate, after all Update calls, so it reads the camera rotation as it stands at
	/// the end of the frame.
	/// </summary>
	private void Apply()
	{
		if (isRotating || isRotatingByTwoFinger)
		{
			Quaternion targetRotation = Camera.main.transform.rotation * Quaternion.Euler(deltaRotateVec) * correctQuat;
			// Moves a frame-rate-scaled share of the way each frame, e.g. with rotateSpeed 8 at 60
			// fps about 0.13 of the remaining angle.
			base.transform.localRotation = Quaternion.Lerp(base.transform.localRotation, targetRotation, Time.deltaTime * rotateSpeed);
		}
		if (isZooming)
		{
			// scaleValue only eases toward idealScaleValue while isZooming is set.
			scaleValue = Mathf.Lerp(scaleValue, idealScaleValue, Time.deltaTime * zoomSpeed);
			base.transform.localScale = initialScaleValue * scaleValue;
		}
	}
}
