/*
 * Shows the magazine and reserve counts of the WeaponObj under an enabled camera's root as
 * current/total. With no target it blanks the text and tests one camera per frame, wrapping the
 * index.
 */
using UnityEngine;

public class ShowPatrons : MonoBehaviour {

    WeaponObj target;
    UnityEngine.UI.Text outTxt;

    int i=0;
	// Use this for initialization
	void Start () {
        outTxt = GetComponent<UnityEngine.UI.Text>();
	}
	
	// Update is called once per frame
	void Update () {

        if(target!=null)
        {
            outTxt.text = ""+target.MagazineCur+"/"+target.PatronsCount;
        }
        else
        {
            outTxt.text = "";

            if (i >= Camera.allCamerasCount)
                i = 0;

            if (Camera.allCamerasCount > 0 && Camera.allCameras[i].enabled)
            {
                target = Camera.allCameras[i].transform.root.GetComponentInChildren<WeaponObj>();
            }
            i++;
        }
    }
}
