// Replacement for the FingerGestures input plug-in: the touch-screen subclass, for the phone. Finger
// n is the touch whose fingerId is n.
using UnityEngine;

public class TouchScreenGestures : FingerGestures
{
    public int maxFingers = 5;

    public override int MaxFingers
    {
        get { return maxFingers; }
    }

    bool TryGetTouch(FingerGestures.Finger finger, out Touch touch)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            touch = Input.GetTouch(i);
            if (touch.fingerId == finger.Index) return true;
        }
        touch = new Touch();
        return false;
    }

    protected override FingerGestures.FingerPhase GetPhase(FingerGestures.Finger finger)
    {
        Touch touch;
        if (!TryGetTouch(finger, out touch))
            return finger.IsDown ? FingerGestures.FingerPhase.Ended : FingerGestures.FingerPhase.None;
        switch (touch.phase)
        {
        case TouchPhase.Began:
            return FingerGestures.FingerPhase.Began;
        case TouchPhase.Moved:
            return FingerGestures.FingerPhase.Moved;
        case TouchPhase.Stationary:
            return FingerGestures.FingerPhase.Stationary;
        default:
            return FingerGestures.FingerPhase.Ended;
        }
    }

    protected override Vector2 GetPosition(FingerGestures.Finger finger)
    {
        Touch touch;
        return TryGetTouch(finger, out touch) ? touch.position : finger.Position;
    }
}
