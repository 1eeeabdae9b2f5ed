using UnityEngine;

/// <summary>
/// Shows the touchpad axes each frame. It needs a UITouchPad in the scene.
/// </summary>
public class DebugJoyStick : MonoBehaviour {
    UITouchPad jstick;
	// Use this for initialization
	void Start () {
        jstick = FindObjectOfType<UITouchPad>();
	}
	
	// Update is called once per frame
	void Update () {
        GetComponent<UnityEngine.UI.Text>().text = "V=" + jstick.GetVAxis() + "    H=" +jstick.GetHAxis();
	}
}
