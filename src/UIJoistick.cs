/*
 * Turns a touch on a circular on-screen stick into vertical and horizontal axis values from -1 to
 * 1. A finger that lands within the radius of the stick's centre is latched by id and followed
 * until it lifts, even outside the circle. Its offset is divided by the radius, clamped to the
 * unit circle, given a 0.2 dead zone and boosted by 1.5. When no finger drives the stick, the
 * keyboard Vertical and Horizontal axes are used.
 */
using UnityEngine;

public class UIJoistick : MonoBehaviour
{
    /// <summary>
    /// int.MinValue marks that no finger is tracked.
    /// </summary>
    int cur_finger_id;
    Vector3 joystic_pos;
    float radius;

    float vertical_vol;
    float horizont_vol;
    // Use this for initialization
    void Start()
    {
        // Centre and radius are read once, so later moving or resizing the stick is not picked up.
        joystic_pos = GetComponent<RectTransform>().position;
        radius = GetComponent<RectTransform>().rect.width / 2;
        print(radius);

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
        Vector3 mouse_pos = Vector3.zero;

        bool is_tracked;
        if (cur_finger_id == int.MinValue)
        {
            is_tracked = false;
        }
        else
        {
            is_tracked = true;
        }

        //определение первоначального касания джойстика
        if (!is_tracked)
        if (Input.touchCount > 0)
        {
            foreach (var item in Input.touches)
            {
                mouse_pos = new Vector3(item.position.x, item.position.y, 0);
                // If several fingers are inside the circle, the last one in the touch list is
                // taken.
                if ((mouse_pos - joystic_pos).magnitude < radius)
                {
                    is_tracked = true;
                    cur_finger_id = item.fingerId;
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
                        is_tracked = true;
                        mouse_pos = new Vector3(item.position.x, item.position.y, 0);
                        // Example with radius 100: a touch 50 right and 10 up gives (0.5, 0.1); y
                        // falls in the dead zone and becomes 0, and x becomes 0.75.
                        mouse_pos = (mouse_pos - joystic_pos) / radius;
                        if (mouse_pos.magnitude > 1)
                        {
                            mouse_pos.Normalize();
                        }

                        vertical_vol = mouse_pos.y;
                        horizont_vol = mouse_pos.x;
                        if (vertical_vol < 0.2f && vertical_vol > -0.2f)
                        {
                            vertical_vol = 0;
                        }
                        if (horizont_vol < 0.2f && horizont_vol > -0.2f)
                        {
                            horizont_vol = 0;
                        }

                        vertical_vol *= 1.5f; horizont_vol *= 1.5f;
                        if (vertical_vol > 1)
                            vertical_vol = 1;
                        if (horizont_vol > 1)
                            horizont_vol = 1;
                        if (vertical_vol < -1)
                            vertical_vol = -1;
                        if (horizont_vol < -1)
                            horizont_vol = -1;

                    }
                }
            }
            // The finger has lifted, so the stick releases it and the axes are zeroed below.
            if (!is_tracked)
            {
                cur_finger_id = int.MinValue;
            }
        }

        if(cur_finger_id == int.MinValue)
        {
            vertical_vol = 0;
            horizont_vol = 0;
        }

        // Keyboard input applies only when both axes are zero, including values zeroed by the dead
        // zone.
        if (vertical_vol == 0 && horizont_vol == 0)
        {
            vertical_vol = Input.GetAxis("Vertical");
            horizont_vol = Input.GetAxis("Horizontal");
        }
    }
}
