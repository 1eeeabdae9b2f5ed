/*
 * Refreshes a scoreboard column once a second from PlayerList for one team, writing names, scores
 * and deaths into three child texts, one line per player. The blue list is tinted blue and hidden
 * in game mode 3, where the red list shows every player instead.
 */
using UnityEngine;

public class ShowPlayerList : MonoBehaviour {

    public int cmd = TEAM.RED;//0-это все

    float s_intr = 1;
    float t1 = 0;
	// Use this for initialization
	void Start () {
        if (cmd == TEAM.BLUE)
        {
            Color color=new Color(0,0,1);
            foreach (UnityEngine.UI.Text item in transform.GetComponentsInChildren<UnityEngine.UI.Text>())
            {
                item.color = color;
                
            }
            if (ServerSetting.gameMode == 3)
            {
                gameObject.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        t1 += Time.deltaTime;
        if(t1>s_intr)
        {
            t1 = 0;
            var lst = PlayerList.inst.GetCmdList(cmd);

            // In game mode 3 this column lists every player through GetCmdList(0), whatever its
            // team.
            if(ServerSetting.gameMode==3){
                lst = PlayerList.inst.GetCmdList(0);
            }

            // All three columns iterate the same list, so their lines stay aligned by player.
            var names = transform.FindChild("Names").GetComponent<UnityEngine.UI.Text>();
            names.text = string.Empty;
            foreach (var item in lst)
            {
                names.text += item.name + "\n";
            }

            var score = transform.FindChild("Score").GetComponent<UnityEngine.UI.Text>();
            score.text = string.Empty;
            foreach (var item in lst)
            {
                score.text += item.score + "\n";
            }

            var death = transform.FindChild("Death").GetComponent<UnityEngine.UI.Text>();
            death.text = string.Empty;
            foreach (var item in lst)
            {
                death.text += item.death + "\n";
            }
        }
	}
}
