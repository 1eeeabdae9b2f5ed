/*
 * Polls the master server for hosts every two seconds until a non-empty list arrives. It then
 * fills the panel with one connection button per host, stacked 150 units apart, and is_fill stops
 * further polling.
 */
using UnityEngine;

public class ServersList : MonoBehaviour {

    public Transform conection_btn;

    Transform panel;
    bool is_fill = false;
    float intr = 2;
    /// <summary>
    /// Starting at 1 makes the first poll come one second after start rather than two.
    /// </summary>
    float t1 = 1;
	// Use this for initialization
	void Start () {
        panel = transform.Find("PanelList");
        Clear();
	}

    void FillList(HostData[] hds)
    {
        Clear();

        float pos_y = -50;
        float step = -150;

        foreach (var hd in hds)
        {
            CreateBtn(pos_y,hd);

            pos_y += step;
        }

        // The panel's bottom offset is extended to the last button's position so scrolling can
        // reach every entry; three hosts give -50 - 3 * 150 = -500.
        panel.GetComponent<RectTransform>().offsetMin = new Vector2(0, pos_y);

        is_fill = true;
    }

    void CreateBtn(float pos_y,HostData hd)
    {
        Transform go = (Transform)Instantiate(conection_btn);
        go.SetParent(panel,false);
        go.localScale = new Vector3(1,1,1);
        go.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,pos_y,0);
        go.GetComponent<ConnectionBtn>().SetHost(hd);
    }

    void Clear()
    {
        if (panel.childCount > 0)
        {
            for (int i = panel.childCount - 1; i >= 0; i--)
            {
                Destroy(panel.GetChild(i).gameObject);
            }
        }

        is_fill = false;
    }

	// Update is called once per frame
	void Update () {
        t1 += Time.deltaTime;

        if (t1 < intr || is_fill )
            return;
        t1 = 0;

        // Each poll reads the results of the previous request before a new one is sent, so hosts
        // appear one interval after they are requested.
        HostData[] hosts = MasterServer.PollHostList();
        MasterServer.RequestHostList(ServerSetting.gameType);
        print("hosts: " + hosts.Length +"     !!!! " + Random.value);
        if (hosts.Length > 0)
        {
            FillList(hosts);
        }
	}

    public void GetList()
    {
        MasterServer.RequestHostList(ServerSetting.gameType);
    }
}
