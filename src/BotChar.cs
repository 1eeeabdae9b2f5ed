/*
 * Drives a computer-controlled character by producing the axis and mouse values that a player's
 * input would give, which other code reads through the four read-only properties. On the server,
 * entering a trigger that holds an Otmetka picks the next waypoint at random from one of its two
 * route lists. Every 0.3 seconds, Update raycasts toward opposing characters to find a target,
 * steers toward the waypoint or a nearby flag, and then either aims and fires or turns along its
 * steering. Update returns at once on a network client. Start must run first, since both handlers
 * use the cached MoveChar.
 */
using UnityEngine;

public class BotChar : MonoBehaviour {

    private float v_axis;
    private float h_axis;
    private float mouse_x;
    private float mouse_y;

    public float V_axis
    {
        get { return v_axis; }
    }

    public float H_axis
    {
        get { return h_axis; }
    }

    public float Mouse_x
    {
        get { return mouse_x; }
    }

    public float Mouse_y
    {
        get { return mouse_y; }
    }

    MoveChar this_char;

    /// <summary>
    /// Stays null until the first waypoint trigger, so until then Update produces no steering.
    /// </summary>
    private Otmetka next_otmetka;

    public static int next_cmd = TEAM.RED;

    void Start()
    {
        this_char = GetComponent<MoveChar>();
    }

    private void OnTriggerEnter(Collider c)
    {
        if (Network.isServer)
        {
            if (c.GetComponent<Otmetka>())
            {
                // Carrying the flag swaps the route lists: blue uses list 1 and red list 2.
                // Without the flag, red uses list 1 and blue list 2. Each list must be non-empty,
                // because Random.Range(0, 0) returns 0 and indexing an empty array throws.
                if (this_char.Take_flag)
                {
                    if (this_char.current_cmd == TEAM.BLUE)
                    {
                        next_otmetka = c.GetComponent<Otmetka>().posible_way_cmd_1[Random.Range(0, c.GetComponent<Otmetka>().posible_way_cmd_1.Length)];
                    }
                    if (this_char.current_cmd == TEAM.RED)
                    {
                        next_otmetka = c.GetComponent<Otmetka>().posible_way_cmd_2[Random.Range(0, c.GetComponent<Otmetka>().posible_way_cmd_2.Length)];
                    }
                   
                }
                else
                {
                    if (this_char.current_cmd == TEAM.RED)
                    {
                        next_otmetka = c.GetComponent<Otmetka>().posible_way_cmd_1[Random.Range(0, c.GetComponent<Otmetka>().posible_way_cmd_1.Length)];
                    }
                    if (this_char.current_cmd == TEAM.BLUE)
                    {
                        next_otmetka = c.GetComponent<Otmetka>().posible_way_cmd_2[Random.Range(0, c.GetComponent<Otmetka>().posible_way_cmd_2.Length)];
                    }
                }

                // Team 0 overrides the choice above with a coin flip: the integer Random.Range
                // excludes its upper bound, so it returns 0 or 1.
                if (this_char.current_cmd == 0)
                {
                    if (Random.Range(0, 2) == 1)
                    {
                        next_otmetka = c.GetComponent<Otmetka>().posible_way_cmd_1[Random.Range(0, c.GetComponent<Otmetka>().posible_way_cmd_1.Length)];
                    }
                    else
                    {
                        next_otmetka = c.GetComponent<Otmetka>().posible_way_cmd_2[Random.Range(0, c.GetComponent<Otmetka>().posible_way_cmd_2.Length)];
                    }
                }

            }
        }
    }

    private float interval = 0.3f;
    private float t1 = 0.0f;
    Transform target_attake;

    void Update()
    {
        if (Network.isClient)
            return;

        t1 += Time.deltaTime;

        // At 60 frames per second, about 18 frames pass between decisions, and the outputs keep
        // their last values in between.
        if (t1 < interval)
        {
            return;
        }
        t1 = 0.0f;

        Vector3 me_pos = transform.position;
        Vector3 me_up = Vector3.up * 1.5f;
        target_attake = null;

        MoveChar[] targets = GameObject.FindObjectsOfType<MoveChar>();
        foreach (MoveChar t in targets)
        {
            if (t.current_cmd != this_char.current_cmd || this_char.current_cmd == 0)
            {
                RaycastHit h;
                float dist = 100.0f;
                // The ray starts 1.5 units above the bot but runs parallel to the line from its
                // position to the target's position, so it can hit something other than t.
                bool ray = Physics.Raycast(me_pos + me_up, t.transform.position - me_pos, out h, dist);
               
                if (ray)
                {
                    if (h.collider.transform.GetComponent<MoveChar>())
                    {
                        // t becomes the target when the first collider hit within 100 units
                        // belongs to any opposing character, not necessarily t itself. The last
                        // match in the loop wins.
                        if (h.collider.transform.GetComponent<MoveChar>().current_cmd != this_char.current_cmd || this_char.current_cmd == 0)
                        {
                            target_attake = t.transform;
                        }
                    }
                }
            }
        }

        if (next_otmetka)
        {
            Vector3 target = next_otmetka.transform.position;
            float dist_to_my_flag = 10.0f;

            // Within 10 units, the bot heads for its own flag when that flag is taken or when it
            // carries a flag. Being within 10 units of the other flag overrides both.
            if (Flag.MyFlag(this_char.current_cmd).IsTaken() || this_char.Take_flag)
            {
                if (Vector3.Distance(transform.position, Flag.MyFlag(this_char.current_cmd).transform.position) < dist_to_my_flag)
                {
                    target = Flag.MyFlag(this_char.current_cmd).transform.position;
                }
            }

            if (Vector3.Distance(transform.position, Flag.OtherFlag(this_char.current_cmd).transform.position) < dist_to_my_flag)
            {
                target = Flag.OtherFlag(this_char.current_cmd).transform.position;
            }

            // In local space, flattened and normalized, a point 3 right and 4 ahead gives h_axis
            // 0.6 and v_axis 0.8.
            target = transform.InverseTransformPoint(target);
            target.y = 0.0f;
            target.Normalize();
            v_axis = target.z;
            h_axis = target.x;
            
        }

        if (target_attake)
        {
            // The bot stops to shoot unless it is reloading or carrying the flag, in which case it
            // keeps moving.
            if (!this_char.GetGun().isReloading && !this_char.Take_flag)
            {
                v_axis = 0.0f;
                h_axis = 0.0f;
            }
            Vector3 target = this_char.GetGun().transform.InverseTransformPoint(target_attake.position + Vector3.up * 1.5f);
            if (target.x > 0.0f) { mouse_x = 10.0f; } else { mouse_x = -10.0f; }
            // The turn rate is ±10 and rises to ±100 when the aim point is behind the gun or more
            // than 0.2 to the side after normalizing.
            if (target.z < 0.0f || Mathf.Abs(target.normalized.x) > 0.2f) { mouse_x *= 10.0f; }
            if (target.y > 0.0f) { mouse_y = 10.0f; } else { mouse_y = -10.0f; }
            // The bot fires only when the turn rate stayed at 10, meaning the target is roughly
            // ahead, or when the target is closer than 2 units in any direction.
            if (Mathf.Abs(Mouse_x) <= 10.0f || Vector3.Distance(transform.position,target_attake.position)<2.0f)
            {
                this_char.GetGun().SwitchOn();
            }
            else
            {
                this_char.GetGun().SwitchOff();
            }

        }
        else
        {
            mouse_y = 0.0f;
            this_char.GetGun().SwitchOff();
            // With no target, the turn follows the steering, so an h_axis of 0.6 gives a mouse_x
            // of 60.
            mouse_x = h_axis  * 100.0f;

            if (v_axis < 0.0f)
            {
                // When moving backwards, turns at full rate toward the side; straight back, to the right.
                mouse_x = (h_axis < 0.0f ? -1.0f : 1.0f) * 100.0f;
            }

        }
    }


}
