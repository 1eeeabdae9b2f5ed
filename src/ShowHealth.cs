/*
 * Shows a health bar for the Life on the root of an enabled camera. While it has no target, it
 * keeps the bar empty and checks one camera per frame, wrapping the index back through all
 * cameras.
 */
using UnityEngine;

public class ShowHealth : MonoBehaviour {

    Life target;

    UnityEngine.UI.Image health;

    int i=0;
	// Use this for initialization
	void Start () {
        health = GetComponent<UnityEngine.UI.Image>();
	}
	
	// Update is called once per frame
	void Update () {
	
        if(target!=null)
        {
            // The bar's x scale is current life over maximum life.
            health.rectTransform.localScale = new Vector3(target.Cur_lifes / target.Max_lifes, 1, 1);
        }
        else
        {
            health.rectTransform.localScale = new Vector3(0, 1, 1);

            if(i >= Camera.allCamerasCount)
                i=0;
            
            if (Camera.allCamerasCount > 0 && Camera.allCameras[i].enabled)
            {
                target = Camera.allCameras[i].transform.root.GetComponent<Life>();
            }
            i++;
        }
    }
}
