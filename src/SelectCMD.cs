/*
 * A team-picker panel. Each button sets cmd, hides the panel and shows gamePad, and Respawn reads
 * cmd from the static inst. In game mode 3 it picks team 0 at Start.
 */
using UnityEngine;

public class SelectCMD : MonoBehaviour {
	public static SelectCMD inst;

	/// <summary>
	/// int.MinValue until a team is picked, which Respawn treats as not chosen.
	/// </summary>
	public int cmd = int.MinValue;

	public Transform gamePad;

	// Use this for initialization
	void Start () {
		inst = this;
		if(ServerSetting.gameMode == 3) {
			cmd = 0;
			gameObject.SetActive(false);
			gamePad.gameObject.SetActive(true);
		}
	}

	public void SetCMDRed() {
		cmd = TEAM.RED;
		gameObject.SetActive(false);
		gamePad.gameObject.SetActive(true);
	}

	public void SetCMDBlue() {
		cmd = TEAM.BLUE;
		gameObject.SetActive(false);
		gamePad.gameObject.SetActive(true);
	}
}
