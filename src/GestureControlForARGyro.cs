/*
 * Gives pinch zoom like the camera-relative variant, but a horizontal drag turns the object about
 * the world Y axis right away inside the drag handler instead of easing it. At drag start the X
 * and Z Euler angles are taken, and each move rewrites the rotation from those plus a new yaw, so
 * pitch and roll stay fixed for the whole drag. Apply, run from LateUpdate, only eases the scale
 * toward idealScaleValue; rotation is never eased. Init must run before the first pinch, since the
 * base scale it captures is multiplied by every eased scale factor.
 */
using UnityEngine;

public class GestureControlForARGyro : MonoBehaviour
{
    public bool canRotate = true;
    public bool canZoom = true;
    public float rotateSensitivity = 0.5f;
    public float rotateSpeed = 8.0f;
    private Quaternion correctQuat;
    private bool isRotating = false;
    private Vector3 deltaRotateVec = Vector3.zero;
    /// <summary>
    /// Holds the latest yaw computed by a drag move, kept in the 0 to 360 range by ClampAngle.
    /// </summary>
    private float deltaY=0;
    public float zoomSensitivity = 0.005f;
    public float zoomSpeed = 8.0f;
    public bool clampScale = true;
    public float minScaleValue = 0.5f;
    public float maxScaleValue = 3.0f;
    private Vector3 initialScaleValue;
    private float scaleValue = 1.0f;
    private float idealScaleValue = 1.0f;
    private bool isZooming;

    /// <summary>
    /// Pitch and roll saved at drag begin and reapplied on every move of that drag.
    /// </summary>
    float angleX;
    float angleZ;

    //Start
    void Start()
    {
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
        correctQuat = Quaternion.Inverse(Camera.main.transform.rotation) * Quaternion.Euler(transform.localEulerAngles);
        isRotating = false;
        // Starts as the world Euler angles; each drag move reloads it from the transform before
        // use.
        deltaRotateVec = transform.eulerAngles;
        isZooming = false;
        initialScaleValue = this.transform.localScale;
        deltaY = 0;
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
        // A drag that begins while a pinch is running does not rotate and captures no angles.
        if (canRotate && !isZooming)
        {
            isRotating = true;
            angleX = this.transform.eulerAngles.x;
            angleZ = this.transform.eulerAngles.z;
        }
    }

    void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (isRotating && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            // Reads the current yaw each move, so the change builds on whatever rotation the
            // transform has.
            deltaRotateVec = this.transform.eulerAngles;
            // Subtracts, so a rightward drag lowers the yaw: yaw 10, delta.x 30 and sensitivity
            // 0.5 give 10 minus 15, which is -5.
            deltaY = deltaRotateVec.y - delta.x * rotateSensitivity;
            // Wraps the result back into range, so -5 becomes 355.
            deltaY = ClampAngle(deltaY);
            // Writes world angles directly with no easing; rotateSpeed plays no part in this path.
            this.transform.eulerAngles = new Vector3(angleX, deltaY, angleZ);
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
            idealScaleValue += delta * zoomSensitivity;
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
    static float ClampAngle(float angle)
    {
        // Wraps by a single 360 step, so 370 becomes 10 and -5 becomes 355; an angle more than one
        // turn outside the range stays outside it.
        if (angle < 0)
        {
            angle += 360;
        }

        if (angle > 360)
        {
            angle -= 360;
        }

        return angle;
    }

    Vector3 GetWorldPos(Vector2 screenPos)
    {
        // Uses the object-to-camera height difference along world Y as the depth in front of the
        // camera.
        return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Mathf.Abs(transform.position.y - Camera.main.transform.position.y)));
    }

    GameObject GetGameObject(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit rayHit;

        // Yields the object of the first collider hit by the ray through that screen point, or
        // null.
        if (Physics.Raycast(ray, out rayHit))
        {
            return rayHit.collider.gameObject;
        }

        return null;
    }

    void Apply()
    {
        if (isZooming)
        {
            // At 60 fps and zoomSpeed 8 about 0.13 of the gap closes per frame; the scale stops
            // easing as soon as the pinch ends.
            scaleValue = Mathf.Lerp(scaleValue, idealScaleValue, Time.deltaTime * zoomSpeed);
            transform.localScale = initialScaleValue * scaleValue;
        }
    }
}
