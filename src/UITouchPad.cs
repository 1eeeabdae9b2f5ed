/*
 * Turns input into look deltas and a jump-style action. On Windows and macOS it locks the cursor,
 * scales the mouse delta by 5, and calls del_action on Space. On other platforms a finger that
 * starts inside the pad's anchor rectangle is latched by id, and its movement since the last frame
 * becomes the output: the touch's y change feeds the horizontal value and its x change the
 * vertical one. OnClick calls the action on a double click within 0.3 seconds, and the Test axes
 * act as a fallback.
 */
using UnityEngine;

public class UITouchPad : MonoBehaviour
{
    public delegate void DoAction();
    int cur_finger_id;

    /// <summary>
    /// float.MinValue puts the first click far enough from it that it never counts as a double
    /// click.
    /// </summary>
    float last_click_time = float.MinValue;

    Vector2 prev_pos;
    float vertical_vol;
    float horizont_vol;
    Vector2 min;
    Vector3 max;

    /// <summary>
    /// Must be set before a jump press or double click, since it is called without a null check.
    /// </summary>
    public DoAction del_action;

    private Vector3 prev_mouse_pos;
    // Use this for initialization
    void Start()
    {
        last_click_time = float.MinValue;
        // The region is the anchor rectangle in screen pixels, taken once at start; pixel offsets
        // are not included.
        min.x = GetComponent<RectTransform>().anchorMin.x * Screen.width;
        min.y = GetComponent<RectTransform>().anchorMin.y * Screen.height;
        max.x = GetComponent<RectTransform>().anchorMax.x * Screen.width;
        max.y = GetComponent<RectTransform>().anchorMax.y * Screen.height;
        prev_mouse_pos = Input.mousePosition;
    }

    public void OnClick()
    {
        // Example: two clicks 0.2 seconds apart fire the action; the second click's time is then
        // stored, so a third click 0.2 seconds later fires it again.
        if (Time.time - last_click_time < 0.3f)
        {
            del_action();
            last_click_time = float.MinValue;
        }
        last_click_time = Time.time;
    }

    public float GetVAxis()
    {
        return vertical_vol;
    }
    public float GetHAxis()
    {
        return horizont_vol;
    }
    // Update is called once per frame
    void Update()
    {
        if (DZVirtGamePad.IsWinPlatform())
        {
            // The cursor is locked only while it is visible and the game menu is not paused.
            if (Cursor.visible && GameMenu.Instance.state != GameMenu.State.Pause)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            vertical_vol = Input.GetAxis("Mouse Y") * 5;
            horizont_vol = Input.GetAxis("Mouse X") * 5;
            prev_mouse_pos = Input.mousePosition;
            if (Input.GetKeyDown(KeyCode.Space))
            {
                del_action();
            }
        }
        else
        {
            if (Input.GetButtonDown("Jump"))
            {
                del_action();
            }

            bool is_tracked;
            if (cur_finger_id == int.MinValue)
            {
                is_tracked = false;
            }
            else
            {
                is_tracked = true;
            }

            float ver_vol = 0;
            float hor_vol = 0;

            //определение первоначального касания джойстика
            if (!is_tracked)
            if (Input.touchCount > 0)
            {
                    foreach (var item in Input.touches)
                    {
                        // A touch must start strictly inside the rectangle, and the last such
                        // touch wins.
                        if (item.position.x > min.x)
                            if (item.position.y > min.y)
                                if (item.position.x < max.x)
                                    if (item.position.y < max.y)
                                    {
                                        is_tracked = true;

                                        cur_finger_id = item.fingerId;
                                        prev_pos = item.position;
                                    }
                    }
                }

                //слежение за пальцем который коснулся джойстика
                if (is_tracked)
                {
                    is_tracked = false;
                    if (Input.touchCount > 0)
                    {
                        foreach (var item in Input.touches)
                        {
                            if (item.fingerId == cur_finger_id)
                            {
                                // Leaving the rectangle ends tracking, unlike the joystick, which
                                // follows its finger anywhere.
                                if (item.position.x > min.x)
                                    if (item.position.y > min.y)
                                        if (item.position.x < max.x)
                                            if (item.position.y < max.y)
                                            {
                                                is_tracked = true;

                                                // Deltas are raw pixels per frame; a finger moving
                                                // 12 pixels up gives a horizontal value of 12.
                                                hor_vol = (item.position.y - prev_pos.y);
                                                ver_vol = (item.position.x - prev_pos.x);
                                                prev_pos = item.position;
                                            }
                                        
                                    }
                        }
                    }
                    if (!is_tracked)
                    {
                        cur_finger_id = int.MinValue;
                    }
                }

            if (cur_finger_id == int.MinValue)
            {
                ver_vol = 0;
                hor_vol = 0;
            }

            vertical_vol = ver_vol;
            horizont_vol = hor_vol;

            // As a fallback, Test X is tripled and Test Y is negated.
            if (vertical_vol == 0 && horizont_vol == 0)
            {
                vertical_vol = -Input.GetAxis("Test Y");
                horizont_vol = Input.GetAxis("Test X")*3;
            }
        }
    }
}
