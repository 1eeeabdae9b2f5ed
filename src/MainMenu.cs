using UnityEngine;

public class MainMenu : MonoBehaviour {
	public static MainMenu Instance;

	void Awake () {
		Instance = this;
	}

	public void LoadLevel(int level) {
		Application.LoadLevel(level);
	}

	public void PlayButton() {
		LoadLevel(1);
	}
}
