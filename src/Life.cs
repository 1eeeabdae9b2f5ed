/*
 * Tracks a networked character's health. Damage subtracts hits and, at zero or below, drops any
 * carried flag, optionally spawns a prefab tagged with the victim's team, records death and score
 * for non-bots, posts a kill line, and removes the object. Otherwise it sends the new value to
 * other peers through SetHealth, which clamps it.
 */
using UnityEngine;

public class Life : MonoBehaviour {

    private float max_lifes = 100;
    private float cur_lifes = 100;
    public Transform trup = null;

    public float Max_lifes {
        get { return max_lifes; }
    }

    public float Cur_lifes {
        get { return cur_lifes; }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Once health is zero or less, further calls return at once, so a dead character is not
    /// processed twice. Damage applies when the attacker's team differs from the victim's or when
    /// the attacker's team is 0. Example: attacker team 1, victim team 2, vol 30 on 100 leaves 70
    /// and sends SetHealth(70).
    /// </summary>
    public void Damage(float vol,Transform parent) {

        if (cur_lifes <= 0) return;

        if (parent != null) {
            if (parent.GetComponent<MoveChar>().current_cmd!=GetComponent<MoveChar>().current_cmd || parent.GetComponent<MoveChar>().current_cmd==0)
                cur_lifes -= vol;
        }

        if (cur_lifes <= 0) {

            GetComponent<MoveChar>().BrokeFlag();

            if (trup != null) {
                Transform tTrup = (Transform)Network.Instantiate(trup, transform.position, transform.rotation, 1);
                tTrup.GetComponent<NetworkView>().RPC("SetCMD", RPCMode.All, GetComponent<MoveChar>().current_cmd);
            }

              if (GetComponent<BotChar>() == null) {     
                    PlayerList.inst.AddDeath(GetComponent<MoveChar>().nPlayer);
            }

            // The attacker's player gets the score only if the attacker has no BotChar. The chat
            // line below is skipped only when both sides are bots.
            if (parent.GetComponent<BotChar>() == null) {
             PlayerList.inst.AddScore(parent.GetComponent<MoveChar>().nPlayer);
            }

            if (GetComponent<BotChar>() == null || parent.GetComponent<BotChar>() == null) {
                DZChat.inst.SendSysMessage(parent.GetComponent<MoveChar>().charName + " --> " + GetComponent<MoveChar>().charName);

            }

            // Buffered RPCs for this view are cleared before the destroy, so peers that join later
            // do not replay calls for a removed object.
            Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
            Network.Destroy(gameObject);

        } else {
            GetComponent<NetworkView>().RPC("SetHealth", RPCMode.Others, cur_lifes);
        }
    }
	[RPC]
	private void SetHealth(float h)
	{
		
		// Values above max_lifes are clamped: 150 with a maximum of 100 stores 100.
		if (h>max_lifes) {		
			cur_lifes = max_lifes;
		}
		else {		
			cur_lifes = h;		
		}
		
	}
}
