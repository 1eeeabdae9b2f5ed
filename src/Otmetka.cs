using UnityEngine;

/// <summary>
/// Respawn uses every instance as a spawn point for team 0.
/// </summary>
public class Otmetka : MonoBehaviour {
	public Otmetka[] posible_way_cmd_1;
	public Otmetka[] posible_way_cmd_2;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
