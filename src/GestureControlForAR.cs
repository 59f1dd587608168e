/*
 * Lets a one-finger horizontal drag spin the object about the main camera's view axis and a pinch
 * resize it. The FingerGestures handlers only raise flags and add to target values
 * (deltaRotateVec, idealScaleValue), and Apply, run from LateUpdate, eases the transform toward
 * those targets each frame. Init must run first, because Apply relies on the camera-relative
 * offset and the base scale that it captures. A drag cannot start rotation while a pinch is
 * active, but a pinch may start during a drag.
 */
using UnityEngine;

public class GestureControlForAR : MonoBehaviour
{
    public bool canRotate = true;
    public bool canZoom = true;
    public float rotateSensitivity = 0.5f;
    public float rotateSpeed = 8.0f;
    private Quaternion correctQuat;
    private bool isRotating;
    private Vector3 deltaRotateVec = Vector3.zero;
    public float zoomSensitivity = 0.005f;
    public float zoomSpeed = 8.0f;
    public bool clampScale = true;
    public float minScaleValue = 0.5f;
    public float maxScaleValue = 3.0f;
    private Vector3 initialScaleValue;
    private float scaleValue = 1.0f;
    private float idealScaleValue = 1.0f;
    private bool isZooming;

    //Start
    void Start()
    {
        // With both flags false right after Init, this Apply call leaves the transform unchanged.
        Init();
        Apply();
    }

    //Update
    void Update()
    {

    }

    void LateUpdate()
    {
        Apply();
    }

    //初始化
    void Init()
    {
        // Stores the object's starting orientation relative to the camera, so camera rotation
        // times correctQuat gives it back; with zero accumulated delta and an unmoved camera,
        // Apply's target equals the starting rotation.
        correctQuat = Quaternion.Inverse(Camera.main.transform.rotation) * Quaternion.Euler(transform.localEulerAngles);
        isRotating = false;
        // The rotation offset is never cleared between drags, so successive drags add up.
        deltaRotateVec = Vector3.zero;
        isZooming = false;
        initialScaleValue = this.transform.localScale;
    }

    //添加FingerGestures事件
    void OnEnable()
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

    //移除FingerGestures事件
    void OnDisable()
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

    //滑动事件
    void OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (canRotate && !isZooming)
        {
            isRotating = true;
        }
    }

    void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // Only moves that are more horizontal than vertical count; vertical motion is ignored.
        if (isRotating && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            // Adds degrees about Z, which Apply places between the camera rotation and
            // correctQuat, so the turn is about the camera's forward axis: a 20 pixel move at
            // sensitivity 0.5 adds 10 degrees.
            deltaRotateVec += new Vector3(0, 0, delta.x * rotateSensitivity);
        }
    }


    void OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (isRotating)
        {
            isRotating = false;
        }
    }

    //单击事件
    void OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
    }

    //缩放事件开始
    void OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (canZoom)
        {
            isZooming = true;
        }
    }

    //缩放事件
    void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (isZooming)
        {
            // The pinch delta is scaled into a scale factor: a delta of 100 at 0.005 adds 0.5.
            idealScaleValue += delta * zoomSensitivity;
            // Keeps the factor positive when clamping is off: 1.0 plus -300 times 0.005 gives
            // -0.5, which becomes 0.5.
            idealScaleValue = Mathf.Abs(idealScaleValue);

            if (clampScale)
            {
                idealScaleValue = Mathf.Clamp(idealScaleValue, minScaleValue, maxScaleValue);
            }
        }
    }

    //缩放事件结束
    void OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (isZooming)
        {
            isZooming = false;
        }
    }

    void OnRotationBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {

    }

    void OnRotationMove(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta)
    {

    }

    void OnRotationEnd(Vector2 fingerPos1, Vector2 fingerPos2, float totalRotationAngle) { }

    void OnFingerLongPress(int fingerIndex, Vector2 fingerPos)
    {
    }

    //角度变换
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }

        if (angle > 360)
        {
            angle -= 360;
        }

        return Mathf.Clamp(angle, min, max);
    }

    Vector3 GetWorldPos(Vector2 screenPos)
    {
        // The depth passed in is the vertical distance between object and camera along world Y,
        // used as the distance in front of the camera.
        return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.y - Camera.main.transform.position.y)));
    }

    GameObject GetGameObject(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit rayHit;

        // Returns the object of the first collider the ray from that screen point hits, or null if
        // nothing is hit.
        if (Physics.Raycast(ray, out rayHit))
        {
            return rayHit.collider.gameObject;
        }

        return null;
    }

    void Apply()
    {
        // Easing runs only while the flag is set, so once a drag or pinch ends the transform stays
        // wherever the last frame left it.
        if (isRotating)
        {
            Quaternion rotQuat = (Camera.main.transform.rotation * Quaternion.Euler(deltaRotateVec)) * correctQuat;
            // t is deltaTime times speed: at 60 fps and speed 8 about 0.13 of the remaining gap
            // closes each frame; Lerp caps t at 1, so slow frames snap to the target.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, rotQuat, Time.deltaTime * rotateSpeed);
        }
        if (isZooming)
        {
            scaleValue = Mathf.Lerp(scaleValue, idealScaleValue, Time.deltaTime * zoomSpeed);
            // scaleValue is relative to the scale captured in Init, so 1.0 means the original
            // size.
            transform.localScale = initialScaleValue * scaleValue;
        }
    }
}
