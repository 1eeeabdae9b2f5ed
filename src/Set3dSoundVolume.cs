using UnityEngine;

public class Set3dSoundVolume : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(GetComponent<AudioSource>()) {
			// Scales the inspector volume once at start. Later changes to MSound.volume are not
			// applied.
			GetComponent<AudioSource>().volume *= MSound.volume;
		}
	}
}
