/*
 * Feeds the FingerGestures pipeline from the mouse, treating each mouse button number as a finger
 * index and capping the finger count at maxMouseButtons. GetPhase turns button state into Began on
 * the press frame, Moved or Stationary while held, and Ended on the release frame. Every button
 * reports the same cursor position.
 */
using UnityEngine;

public class MouseGestures : FingerGestures
{
    public int maxMouseButtons = 3;

    public MouseGestures() : base()
    {

    }

    protected override void Start()
    {
        base.Start();
    }

    public override int MaxFingers
    {
        get { return maxMouseButtons; }
    }

    protected override FingerGestures.FingerPhase GetPhase(FingerGestures.Finger finger)
    {
        int button = finger.Index;

        // is the button currently held down?
        if (Input.GetMouseButton(button))
        {
            if (Input.GetMouseButtonDown(button))
                return FingerGestures.FingerPhase.Began;

            // has the finger moved since last frame?
            if ((GetPosition(finger) - finger.Position).sqrMagnitude < 1f)
                return FingerPhase.Stationary;
            else
                return FingerPhase.Moved;
        }
        else
        {
            // has the button just been released?
            if (Input.GetMouseButtonUp(button))
                return FingerGestures.FingerPhase.Ended;
            else
                return FingerGestures.FingerPhase.None;
        }
    }

    protected override Vector2 GetPosition(FingerGestures.Finger finger)
    {
        // Every button reports the same cursor position, so two held buttons always share one
        // point.
        return Input.mousePosition;
    }

}
