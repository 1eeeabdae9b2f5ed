/*
 * Shows the average frame rate each second on a GUIText, so 61 frames over 1.016 s shows 60, and
 * keeps one instance across scenes.
 */
using UnityEngine;

public class Fps : MonoBehaviour {
	
	float t1;
	int frames_count;
	float interval = 1f;
	
	void Start () {
		if(FindObjectsOfType(typeof(Fps)).Length>1)
			Destroy(gameObject);
		else
			DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		frames_count++;
		t1+=Time.deltaTime;
		if(t1>interval){
			GetComponent<GUIText>().text = "FPS="+(int)(frames_count/t1);
			t1=0;
			frames_count=0;
		}
		
	}
}
