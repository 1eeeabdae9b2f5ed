using UnityEngine;

public class Pricel : MonoBehaviour {
    public Transform child;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Scales the child evenly on all three axes by v.
    /// </summary>
    public void SetChildScale(float v)
    {
        child.localScale = new Vector3(v, v, v);
    }
}
