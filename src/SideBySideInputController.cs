/*
 * Each mouse press in the left half of the screen fires the slide event and one in the right half
 * fires the jump event; presses in the top tenth fire neither.
 */
using UnityEngine;

public class SideBySideInputController : InputController
{
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            if (IsSlideTouch())
            {
                slideEvent.Invoke();
            }
            else if (IsJumpTouch())
            {
                jumpEvent.Invoke();
            }
        }
    }

    bool IsSlideTouch()
    {
        Vector3 mp = Input.mousePosition;
        return (mp.x < Screen.width * 0.5f && mp.y < Screen.height * 0.9f);
    }

    bool IsJumpTouch()
    {
        Vector3 mp = Input.mousePosition;
        return (mp.x >= Screen.width * 0.5f && mp.y < Screen.height * 0.9f);
    }
}
