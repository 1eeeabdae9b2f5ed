/*
 * Keeps the VR toggle, the stored VRMode preference and ServerSetting.vr_mode in step. Start loads
 * the preference and treats anything other than 0 as on, and OnVolChange saves 1 or 0 and updates
 * the flag.
 */
using UnityEngine;

public class VRModeToggle : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
        if (PlayerPrefs.GetInt("VRMode") == 0)
        {
            GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            ServerSetting.vr_mode = false;
        }
        else
        {
            GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            ServerSetting.vr_mode = true;
        }
    }

    public void OnVolChange()
    {
        if (GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            PlayerPrefs.SetInt("VRMode", 1);
            ServerSetting.vr_mode = true;
        }
        else
        {
            PlayerPrefs.SetInt("VRMode", 0);
            ServerSetting.vr_mode = false;
        }
    }
}
