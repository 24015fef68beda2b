/*
 * Maps an input event to one of five direction codes, or to -1 when the event does not come from a
 * d-pad source or names no direction. Both hat-axis motion events and d-pad key events are read.
 * The result is also stored in a field that is reset to -1 at the start of each call, so a stale
 * direction never carries over.
 */
using Android.Views;
using Keycode = Android.Views.Keycode;

namespace VelriDor.Android.TV.Helpers;


public class Dpad
{
    public const int UP = 0;
    public const int LEFT = 1;
    public const int RIGHT = 2;
    public const int DOWN = 3;
    public const int CENTER = 4;

    private int directionPressed = -1;

    public int getDirectionPressed(InputEvent inputEvent)
    {
        directionPressed = -1;

        if (!IsDpadDevice(inputEvent))
        {
            return -1;
        }

        if (inputEvent is MotionEvent motionEvent)
        {
            // Only exact values of -1 or 1 count. X is tested before Y, so a diagonal with x at 1
            // and y at -1 yields RIGHT.
            float xAxis = motionEvent.GetAxisValue(Axis.HatX);
            float yAxis = motionEvent.GetAxisValue(Axis.HatY);

            if (Java.Lang.Float.Compare(xAxis, -1f) == 0)
            {
                directionPressed = LEFT;
            }
            else if (Java.Lang.Float.Compare(xAxis, 1f) == 0)
            {
                directionPressed = RIGHT;
            }
            else if (Java.Lang.Float.Compare(yAxis, -1f) == 0)
            {
                directionPressed = UP;
            }
            else if (Java.Lang.Float.Compare(yAxis, 1f) == 0)
            {
                directionPressed = DOWN;
            }
        }
        else if (inputEvent is KeyEvent keyEvent)
        {
            // Any other key code leaves the result at -1. CENTER can only come from a key event,
            // never from a motion event.
            switch (keyEvent.KeyCode)
            {
                case Keycode.DpadLeft:
                    directionPressed = LEFT;
                    break;
                case Keycode.DpadRight:
                    directionPressed = RIGHT;
                    break;
                case Keycode.DpadUp:
                    directionPressed = UP;
                    break;
                case Keycode.DpadDown:
                    directionPressed = DOWN;
                    break;
                case Keycode.DpadCenter:
                    directionPressed = CENTER;
                    break;
            }
        }

        return directionPressed;
    }

    public static bool IsDpadDevice(InputEvent inputEvent)
    {
        // The source is a bit mask, so an event from a combined source that includes the d-pad
        // bits also passes.
        return (inputEvent.Source & InputSourceType.Dpad) == InputSourceType.Dpad
            ? true
            : false;
    }
}
