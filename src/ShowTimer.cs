using UnityEngine;

public class ShowTimer : MonoBehaviour {

    UnityEngine.UI.Text txt;

    // Use this for initialization
    void Start () {
        txt = GetComponent<UnityEngine.UI.Text>();
    }
	
	// Update is called once per frame
	void Update () {
        // Prints minutes and seconds left, for example 125 seconds remaining shows as 2:05. Once
        // time runs out the text stops updating.
        if (MapSettings.t1 <= MapSettings.time_limit)
        {
            txt.text = "" + (int)((MapSettings.time_limit - MapSettings.t1) / 60) + ":" + ((int)((MapSettings.time_limit - MapSettings.t1) % 60)<10 ? "0":"") + (int)((MapSettings.time_limit - MapSettings.t1) % 60);
        }
	}
}
