/*
 * Writes this toggle's map index into ServerSetting whenever the toggle is on, both at start and
 * on each change.
 */
using UnityEngine;

public class MapSelectTogle : MonoBehaviour {
	public int index=0;
	// Use this for initialization
	void Start () {
		OnVolChange ();
	}

	public void OnVolChange()
	{
		if (GetComponent<UnityEngine.UI.Toggle> ().isOn) {
			ServerSetting.map_index = index;
		}
	}
}
