/*
 * Each physics step sets the animator's run flag when the rigidbody moves faster than 1 unit per
 * second and the object is either not owned locally or carries a BotChar.
 */
using UnityEngine;

public class AnimatorAdapter : MonoBehaviour {

    Animator antr;

	// Use this for initialization
	void Start () {
        antr = GetComponent<Animator>();
	}
    
    void FixedUpdate()
    {
        if (GetComponent<Rigidbody>().velocity.magnitude > 1 && (!GetComponent<NetworkView>().isMine || GetComponent<BotChar>()))
        {
            antr.SetBool("run", true);
        }
        else
        {
            antr.SetBool("run", false);
        }
    }
}
