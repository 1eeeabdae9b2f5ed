/*
 * Marks a spawn point for the team in CmdID; Respawn uses it when that team is chosen.
 */
using UnityEngine;

public class RespPoint : MonoBehaviour {
	public int CmdID = TEAM.RED;
}
