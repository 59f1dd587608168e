// Replacement for the FingerGestures input plug-in: the abstract base that the scripts' MouseGestures
// derives from, and its static events. Each frame it reads every finger through the subclass
// (GetPhase, GetPosition) and recognises down, up, tap (with tap count), drag, long press, and with
// two fingers pinch and rotation.
using UnityEngine;

public abstract class FingerGestures : MonoBehaviour
{
    public enum FingerPhase { None, Began, Moved, Stationary, Ended }

    public class Finger
    {
        public int Index;
        public FingerPhase Phase = FingerPhase.None;
        public Vector2 Position;
        public Vector2 StartPosition;
        public float StartTime;
        internal bool Dragging;
        internal bool LongPressed;

        public Finger(int index) { Index = index; }
        public bool IsDown { get { return Phase == FingerPhase.Began || Phase == FingerPhase.Moved || Phase == FingerPhase.Stationary; } }
    }

    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);
    public delegate void FingerLongPressEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
    public delegate void RotationBeginEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
    public delegate void RotationMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta);
    public delegate void RotationEndEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float totalRotationAngle);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerTapEventHandler OnFingerTap;
    public static event FingerLongPressEventHandler OnFingerLongPress;
    public static event FingerDragBeginEventHandler OnFingerDragBegin;
    public static event FingerDragMoveEventHandler OnFingerDragMove;
    public static event FingerDragEndEventHandler OnFingerDragEnd;
    public static event PinchEventHandler OnPinchBegin;
    public static event PinchMoveEventHandler OnPinchMove;
    public static event PinchEventHandler OnPinchEnd;
    public static event RotationBeginEventHandler OnRotationBegin;
    public static event RotationMoveEventHandler OnRotationMove;
    public static event RotationEndEventHandler OnRotationEnd;

    // Pixels a finger may move and still tap; seconds for a long press and between taps that count
    // together; pixels of spread and degrees of turn before a pinch or rotation begins.
    public float tapTolerance = 10f;
    public float longPressDuration = 0.8f;
    public float multiTapInterval = 0.3f;
    public float pinchThreshold = 5f;
    public float rotationThreshold = 2f;

    Finger[] fingers = new Finger[0];
    int tapCount;
    float lastTapTime = float.NegativeInfinity;
    Vector2 lastTapPosition;
    bool twoDown, pinching, rotating;
    float pinchDistance, rotationAngle, rotationTotal;

    public abstract int MaxFingers { get; }
    protected abstract FingerPhase GetPhase(Finger finger);
    protected abstract Vector2 GetPosition(Finger finger);

    public Finger GetFinger(int index) { return fingers[index]; }

    protected virtual void Start()
    {
        fingers = new Finger[MaxFingers];
        for (int i = 0; i < fingers.Length; i++) fingers[i] = new Finger(i);
    }

    protected virtual void Update()
    {
        foreach (Finger finger in fingers) UpdateFinger(finger);
        if (fingers.Length > 1) UpdateTwoFingers(fingers[0], fingers[1]);
    }

    void UpdateFinger(Finger finger)
    {
        FingerPhase phase = GetPhase(finger);
        Vector2 position = GetPosition(finger);
        switch (phase)
        {
        case FingerPhase.Began:
            finger.StartPosition = position;
            finger.StartTime = Time.time;
            finger.Dragging = false;
            finger.LongPressed = false;
            if (OnFingerDown != null) OnFingerDown(finger.Index, position);
            break;
        case FingerPhase.Moved:
        case FingerPhase.Stationary:
            Vector2 delta = position - finger.Position;
            if (!finger.Dragging && !finger.LongPressed && (position - finger.StartPosition).magnitude > tapTolerance)
            {
                finger.Dragging = true;
                if (OnFingerDragBegin != null) OnFingerDragBegin(finger.Index, position, finger.StartPosition);
            }
            if (finger.Dragging && delta.sqrMagnitude > 0f && OnFingerDragMove != null) OnFingerDragMove(finger.Index, position, delta);
            if (!finger.Dragging && !finger.LongPressed && Time.time - finger.StartTime >= longPressDuration)
            {
                finger.LongPressed = true;
                if (OnFingerLongPress != null) OnFingerLongPress(finger.Index, position);
            }
            break;
        case FingerPhase.Ended:
            if (OnFingerUp != null) OnFingerUp(finger.Index, position, Time.time - finger.StartTime);
            // A drag or long press between taps ends their count.
            if (finger.Dragging || finger.LongPressed) tapCount = 0;
            if (finger.Dragging)
            {
                if (OnFingerDragEnd != null) OnFingerDragEnd(finger.Index, position);
            }
            else if (!finger.LongPressed)
            {
                bool together = Time.time - lastTapTime <= multiTapInterval && (position - lastTapPosition).magnitude <= tapTolerance;
                tapCount = together ? tapCount + 1 : 1;
                lastTapTime = Time.time;
                lastTapPosition = position;
                if (OnFingerTap != null) OnFingerTap(finger.Index, position, tapCount);
            }
            finger.Dragging = false;
            break;
        }
        finger.Phase = phase;
        finger.Position = position;
    }

    void UpdateTwoFingers(Finger first, Finger second)
    {
        bool bothDown = first.IsDown && second.IsDown;
        Vector2 p1 = first.Position, p2 = second.Position;
        if (bothDown && !twoDown)
        {
            pinchDistance = Vector2.Distance(p1, p2);
            rotationAngle = Angle(p1, p2);
            rotationTotal = 0f;
        }
        else if (bothDown)
        {
            float distance = Vector2.Distance(p1, p2);
            if (!pinching && Mathf.Abs(distance - pinchDistance) > pinchThreshold)
            {
                pinching = true;
                if (OnPinchBegin != null) OnPinchBegin(p1, p2);
            }
            if (pinching && distance != pinchDistance)
            {
                if (OnPinchMove != null) OnPinchMove(p1, p2, distance - pinchDistance);
                pinchDistance = distance;
            }
            float turn = Mathf.DeltaAngle(rotationAngle, Angle(p1, p2));
            if (!rotating && Mathf.Abs(turn) > rotationThreshold)
            {
                rotating = true;
                if (OnRotationBegin != null) OnRotationBegin(p1, p2);
            }
            if (rotating && turn != 0f)
            {
                rotationTotal += turn;
                rotationAngle = Angle(p1, p2);
                if (OnRotationMove != null) OnRotationMove(p1, p2, turn);
            }
        }
        else if (twoDown)
        {
            if (pinching && OnPinchEnd != null) OnPinchEnd(p1, p2);
            if (rotating && OnRotationEnd != null) OnRotationEnd(p1, p2, rotationTotal);
            pinching = rotating = false;
        }
        twoDown = bothDown;
    }

    static float Angle(Vector2 p1, Vector2 p2) { return Mathf.Atan2(p2.y - p1.y, p2.x - p1.x) * Mathf.Rad2Deg; }
}
