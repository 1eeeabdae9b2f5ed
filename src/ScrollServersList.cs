using UnityEngine;

public class ScrollServersList : MonoBehaviour {

    Transform panel;
    UnityEngine.UI.Scrollbar sb;

	// Use this for initialization
	void Start () {
        sb = GetComponent<UnityEngine.UI.Scrollbar>();
        panel = transform.parent.Find("PanelList");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Maps a scrollbar value from 0 to 1 onto the list height. offsetMin.y is negative for a
    /// filled list, so offsetMax.y grows from 0 to that height.
    /// </summary>
    public void VolChange()
    {
        panel.GetComponent<RectTransform>().offsetMax = new Vector2(0,-sb.value * panel.GetComponent<RectTransform>().offsetMin.y);
    }
}
