using UnityEngine;

public class RespPoint : MonoBehaviour {
	public int CmdID = 1;
}
