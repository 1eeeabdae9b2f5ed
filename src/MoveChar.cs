/*
 * Drives a networked soldier as a local player, a bot or a remote copy. Start announces name and
 * team through the buffered SetPlayer RPC. For the local human it also wires gamepad callbacks,
 * enables cameras and audio, and optionally splits the view into two side-by-side eye cameras.
 * Remote copies move to layer 0 and have their cameras and listeners disabled. The owner turns the
 * body and spine each frame, broadcasts the spine angle periodically and sets velocity from
 * joystick or bot axes. Weapon choice and flag carrying are replicated by RPCs that each peer
 * applies to its own copy.
 */
using UnityEngine;

public class MoveChar : MonoBehaviour {

    /// <summary>
    /// Gun types are 1-based while guns_enabled is 0-based, so type n maps to guns_enabled[n-1].
    /// </summary>
    private int cur_gun_type = 1;
    //1 - AR-15
    //2 - Sniper
    //3 - Minigun

    private bool[] guns_enabled = new bool[] {true, false, false};

    public NetworkPlayer nPlayer;
    public string charName;

    private WeaponObj gun = null;
    private float spine_upd_intr = 0.2f;
    private float supt_t1 = 0;
    /// <summary>
    /// Seconds since the last jump. A ground contact sets it to jump_itr, which allows the next
    /// jump at once.
    /// </summary>
    private float jt1 = 0;
    private float jump_itr = 5.0f;

    private BotChar botAI = null;

    /// <summary>
    /// Team id assigned by SetPlayer. Life.Damage compares it between attacker and victim.
    /// </summary>
    public int current_cmd = 0;

    private bool take_flag = false;

    public Transform flag_spine = null;

    

    public int Cur_gun_type {
        get { return cur_gun_type; }
    }

    public bool Take_flag {
        get { return take_flag; }
        // Shows the spine-mounted flag and toggles the on-screen indicator, but only for the
        // owning human. On the server it also rebroadcasts as a buffered RPC to others. Clients
        // reach this setter through SetTakeFlag with isServer false, so nothing is echoed back.
        set {
            take_flag = value;

            flag_spine.gameObject.SetActive(take_flag);

            if (GetComponent<NetworkView>().isMine && GetComponent<BotChar>() == null && FlagTaken.inst != null) {
                if (take_flag)
                    FlagTaken.inst.Show(current_cmd);
                else
                    FlagTaken.inst.Hide();
            }

            if (Network.isServer)
                GetComponent<NetworkView>().RPC("SetTakeFlag", RPCMode.OthersBuffered,take_flag?1:0);

        }
    }

    [RPC]
    private void SetTakeFlag(int i) {
        // Any value other than 1 clears the flag.
        if(i==1)
       Take_flag = true;
        else
            Take_flag = false;
    }

    public WeaponObj GetGun() {
        return gun;
    }

    public bool IsGunEnable(int type) {

        // Expects type 1 to 3, matching the three array entries.
        return guns_enabled[type-1];
    }

	// Use this for initialization
	void Start () {

        botAI = GetComponent<BotChar>();
        gun = transform.GetComponentInChildren<WeaponObj>();

        if (GetComponent<NetworkView>().isMine && botAI != null) {
            // Bots announce an empty name, with BotChar.next_cmd as their team. SetPlayer then
            // keeps them out of PlayerList and names them BOT.
            GetComponent<NetworkView>().RPC("SetPlayer", RPCMode.AllBuffered, Network.player, string.Empty, BotChar.next_cmd);
        }

        if (GetComponent<NetworkView>().isMine && botAI == null) {  //если свой
                //отправка команды

                if(Respawn.inst!=null)
                GetComponent<NetworkView>().RPC("SetPlayer", RPCMode.AllBuffered, Network.player, ServerSetting.playerName,Respawn.inst.myCmd);

                // Gamepad delegates are assigned rather than added, so each newly started local
                // player replaces the previous callbacks.
                DZVirtGamePad.inst.GetTPad().del_action = Jump;

                DZVirtGamePad.inst.aBtnDown = GunOn;

                DZVirtGamePad.inst.aBtnUp = GunOff;

                DZVirtGamePad.inst.bBtnClick = Reload;

                DZVirtGamePad.inst.xBtnClick = ChooseGun;



                foreach (var cam in GetComponentsInChildren<Camera>()) cam.enabled = true;
                foreach (var lis in GetComponentsInChildren<AudioListener>()) lis.enabled = true;

                if (GetComponent<CharAnimatorAdapter>()) {
                    GetComponent<CharAnimatorAdapter>().is_my = true;
                }

                              

                /// VR MODE

                if (ServerSetting.vr_mode) {

                    Transform l_eye = GetComponentInChildren<Camera>().transform;

                    // The right eye is a copy shifted 0.05 right and the original moves 0.05 left,
                    // giving 0.1 between eyes. Each eye's cameras then render one half of the
                    // screen width.
                    Transform r_eye = (Transform)Instantiate(l_eye, l_eye.position + l_eye.right*0.05f, l_eye.rotation);

                    l_eye.position -= l_eye.right * 0.05f;

                    r_eye.SetParent(l_eye.parent);

                    foreach (var cam in l_eye.GetComponentsInChildren<Camera>()) {

                        cam.rect = new Rect(0,0,0.5f,1);
                    }

                    foreach (var cam in r_eye.GetComponentsInChildren<Camera>()) {

                        cam.rect = new Rect(0.5f,0, 0.5f, 1);
                    }

                    GetComponentInChildren<VRHead>().enabled = true;
                }


        } else { //если не свой
            gameObject.layer = 0;
            foreach (var com in gameObject.GetComponentsInChildren<Renderer>()) {
                com.gameObject.layer = 0;
            }

            gun.gun_1.gameObject.layer = 0;
            gun.gun_2.gameObject.layer = 0;
            gun.gun_3.gameObject.layer = 0;

            foreach (var cam in GetComponentsInChildren<Camera>()) cam.enabled = false;
            foreach (var lis in GetComponentsInChildren<AudioListener>()) lis.enabled = false;
                
        }
	}

    /// <summary>
    /// Cycles 1 to 2 to 3 to 1, skipping disabled slots. For example, from gun 1 with only slot 3
    /// enabled it requests 3. If neither other gun is enabled, nothing is sent. The AllBuffered RPC
    /// makes remote copies and late joiners show the same weapon.
    /// </summary>
    private void ChooseGun() {

        switch(cur_gun_type) {
            case 1 : if (guns_enabled[1]) GetComponent<NetworkView>().RPC("SetGun", RPCMode.AllBuffered, 2);
             else if (guns_enabled[2]) GetComponent<NetworkView>().RPC("SetGun", RPCMode.AllBuffered, 3);
                 break;
            case 2: if (guns_enabled[2]) GetComponent<NetworkView>().RPC("SetGun", RPCMode.AllBuffered, 3);
                else if (guns_enabled[0]) GetComponent<NetworkView>().RPC("SetGun", RPCMode.AllBuffered, 1);
                 break;
            case 3: if (guns_enabled[0]) GetComponent<NetworkView>().RPC("SetGun", RPCMode.AllBuffered, 1);
                else if (guns_enabled[1]) GetComponent<NetworkView>().RPC("SetGun", RPCMode.AllBuffered, 2);
                 break;
        }
    }

    [RPC]
    private void SetGun(int type) {
        // Out-of-range types are ignored before any state changes.
        if (type < 1 || type > guns_enabled.Length) return;

        cur_gun_type = type;

        // Each case shows one model, picks its shot prefab and refills the magazine. Type 1 fires
        // every 0.1 s with 20 rounds, type 2 every 0.5 s with 8, and type 3 every 0.15 s with 100.
        switch(type) {
            case 1:
                gun.gun_1.gameObject.SetActive(true);
                gun.gun_2.gameObject.SetActive(false);
                gun.gun_3.gameObject.SetActive(false);
                gun.vistrel_current = gun.vistrel_1;
                gun.interval = 0.1f;
                gun.magazineMaxVol = 20;
                gun.magazineCur = gun.magazineMaxVol;
                break;

            case 2:
                gun.gun_2.gameObject.SetActive(true);
                gun.gun_1.gameObject.SetActive(false);
                gun.gun_3.gameObject.SetActive(false);
                gun.vistrel_current = gun.vistrel_2;
                gun.interval = 0.5f;
                gun.magazineMaxVol = 8;
                gun.magazineCur = gun.magazineMaxVol;
                break;

            case 3:
                gun.gun_3.gameObject.SetActive(true);
                gun.gun_2.gameObject.SetActive(false);
                gun.gun_1.gameObject.SetActive(false);
                gun.vistrel_current = gun.vistrel_3;
                gun.interval = 0.15f;
                gun.magazineMaxVol = 100;
                gun.magazineCur = gun.magazineMaxVol;
                break;

        }

        // Selecting a gun also enables it, so it stays in the ChooseGun cycle afterwards.
        guns_enabled[type - 1] = true;
    }

    [RPC]
    private void SetPlayer(NetworkPlayer plr, string name, int cmd) {

        /////
        Color flag_color = new Color(1,1,1);

        // The back flag is coloured blue for TEAM.RED and red for TEAM.BLUE. Any other team keeps
        // white.
        if (cmd == TEAM.RED) flag_color = new Color(0, 0, 1);
        if (cmd == TEAM.BLUE) flag_color = new Color(1, 0, 0);

        foreach(var rnd in flag_spine.GetComponentsInChildren<Renderer>()) {

            rnd.material.color = flag_color;
        }

        // Registration resets carrying state. On the server this also sends SetTakeFlag to the
        // other peers.
        Take_flag = false;

        ////

        nPlayer = plr;

        current_cmd = cmd;

        if (current_cmd==TEAM.RED)     GetComponentInChildren<Renderer>().material.color = new Color(1, 0, 0);
        if (current_cmd==TEAM.BLUE)     GetComponentInChildren<Renderer>().material.color = new Color(0, 0, 1);

        // An empty name marks a bot, which is not added to PlayerList and is shown as BOT.
        if (name != string.Empty)
            PlayerList.inst.Add(plr, name, cmd);
        else
            name = "BOT";

        charName = name;
    }

    private void GunOn() {
        gun.SwitchOn();
    }

    private void GunOff() {
        gun.SwitchOff();
    }

    private void Reload() {
        gun.Reload();
    }

    private void Jump() {
        // A jump adds 5 to upward velocity only once jt1 has reached jump_itr.
        if (jt1 >= jump_itr) {
            jt1 = 0;

            if (GetComponent<Rigidbody>() != null)
                GetComponent<Rigidbody>().velocity += Vector3.up * 5.0f;
        }
    }

    void OnCollisionEnter(Collision c) {

        foreach(var contact in c.contacts) {
            // A contact less than 0.3 above the object's origin counts as ground.
            if ((contact.point.y - transform.position.y) < 0.3f) jt1 = jump_itr;
        }
    }

	void LateUpdate () {

        // The jump timer keeps running even after the match has ended.
        jt1 += Time.deltaTime;

        if (MapSettings.is_end) return;

        if (GetComponent<NetworkView>().isMine) {
            
            if (botAI == null) {
                LevelCamera.target_pos = transform.position;
                // Human turn input is halved each frame without Time.deltaTime. Bot values are
                // multiplied by Time.deltaTime, so bot rates are per second.
                transform.Rotate(Vector3.up, DZVirtGamePad.inst.GetTPad().GetHAxis() / 2.0f);
                transform.GetComponentInChildren<SpineControlV>().angle += DZVirtGamePad.inst.GetTPad().GetVAxis() / 2.0f;
            } else {
                transform.Rotate(Vector3.up, botAI.Mouse_x * Time.deltaTime);
                transform.GetComponentInChildren<SpineControlV>().angle += botAI.Mouse_y * Time.deltaTime;
            }

            supt_t1 += Time.deltaTime;

            // The spine angle is sent to all peers every spine_upd_intr (0.2 s) rather than every
            // frame.
            if (supt_t1 > spine_upd_intr) {
                supt_t1 = 0;
                GetComponent<NetworkView>().RPC("SetSpineAngle", RPCMode.All, transform.GetComponentInChildren<SpineControlV>().angle);
            }
        }
    }

    void FixedUpdate() {

        if (GetComponent<NetworkView>().isMine) {

            Vector3 move_force = Vector3.zero;

            if (botAI == null)
                move_force = transform.forward * DZVirtGamePad.inst.GetJStick().GetVAxis() + transform.right * DZVirtGamePad.inst.GetJStick().GetHAxis();
            else
                move_force = transform.forward * botAI.V_axis + transform.right * botAI.H_axis;

            // Input longer than 1 is normalized and then scaled to 5. Example: axes (1,1) have
            // length 1.41, so the result is about 3.54 on each axis. Vertical velocity is kept so
            // that gravity and jumps still act.
            if (move_force.sqrMagnitude>1)
            move_force.Normalize();

            move_force *= 5;
            move_force.y = GetComponent<Rigidbody>().velocity.y;
            GetComponent<Rigidbody>().velocity = move_force;
        }


        // When the match ends, every copy is stopped, owned or not.
        if (MapSettings.is_end) GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    public void BrokeFlag() {
        // Only a character carrying the flag reports its position, to the flag returned by
        // Flag.OtherFlag for its team, through a buffered RPC.
        if (Take_flag) {

            Flag.OtherFlag(current_cmd).
                GetComponent<NetworkView>().
                RPC("BrokePosition", RPCMode.AllBuffered, transform.position);

        }
    
    }

    [RPC]
    private void SetSpineAngle(float v) {
        transform.GetComponentInChildren<SpineControlV>().angle = v;
    }

    [RPC]
    public void DoVistrel(Vector3 pos, Quaternion rot) {
        // Spawns the current gun's shot prefab over the network at the given pose and passes this
        // character's root transform to it.
        Transform tVistrel = (Transform)Network.Instantiate(gun.vistrel_current.transform, pos, rot, 1);
        tVistrel.GetComponent<VistrelObj>().SetParent(transform.root);
    }
}
