/*
 * Displays the red and blue team scores every frame from static counters that MapSettings sets
 * over the network. Start zeroes the counters and registers the instance so MapSettings can hide
 * the panel outside mode 1.
 */
using UnityEngine;

public class ShowScore : MonoBehaviour {

    UnityEngine.UI.Text red;
    public static int blueCmd = 0;
    public static int redCmd = 0;

    UnityEngine.UI.Text blue;
	public static ShowScore inst;

	// Use this for initialization
	void Start () {
        redCmd = 0;
        blueCmd = 0;
        inst = this;
        red = transform.FindChild("red").GetComponentInChildren<UnityEngine.UI.Text>();
        blue = transform.FindChild("blue").GetComponentInChildren<UnityEngine.UI.Text>();
	}
	public void Hide()
	{
		this.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		red.text = "" + redCmd;
		blue.text = "" + blueCmd;
    }
}
