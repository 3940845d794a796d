/*
 * Turns touch swipes into jump or slide events. Each moved touch sets the direction from its
 * vertical movement since the last frame: up past threshold, down past it, or neither. A touch
 * ending after a move jumps for up and slides otherwise. Direction and moving are shared by all
 * touches, so the latest moved touch decides.
 */
using UnityEngine;

public class SwipeInputController : InputController
{
    int direction;
    bool moving;

    public override void SetThreshold(float value)
    {
        threshold = value;
    }

    void Update()
    {
        int count = Input.touchCount;
        if (count > 0)
        {
            for (int i = 0; i < count; ++i)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Moved)
                {
                    // process swipe
                    Vector2 v2 = t.deltaPosition;
                    direction = (v2.y > threshold) ? 1 : ((v2.y < -threshold) ? -1 : 0);
                    moving = true;
                }
                else if (t.phase == TouchPhase.Ended && moving)
                {
                    if (direction == 1)
                    {
                        jumpEvent.Invoke();
                    }
                    else
                    {
                        slideEvent.Invoke();
                    }

                    moving = false;
                    direction = 0;
                }
            }
        }
    }

}
