using UnityEngine;

public class GameMenu : MonoBehaviour {
	public enum State { Game, Pause }

	public static GameMenu Instance;
	public State state = State.Game;

	void Awake () {
		Instance = this;
	}

	public void OnPause() {
		state = State.Pause;
		MApplication.instance.pause = true;
		// UITouchPad locks the cursor again once the state is not Pause.
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
	}

	public void OnBack() {
		state = State.Game;
		MApplication.instance.pause = false;
	}
}
