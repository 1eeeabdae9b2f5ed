/*
 * Drives a character's Animator from its MoveChar gun and Rigidbody: shots fire triggers,
 * reloading sets a bool, and characters other than the player's own blend movement layers by local
 * velocity.
 */
using UnityEngine;

public class CharAnimatorAdapter : MonoBehaviour {
	
	Animator antr;
	public bool is_my;
	MoveChar this_mc;
	Rigidbody rigbd;
	
	void Start () {
		
		antr = GetComponent<Animator>();
		this_mc = GetComponent<MoveChar>();
		rigbd = GetComponent<Rigidbody>();
		
		// Plain assignment replaces any earlier shot handler on the gun.
		this_mc.GetGun().del_shoot = OnShoot;
		
	}
	
	void OnShoot(){
		if(this_mc.Cur_gun_type == GunType.BIG)
			antr.SetTrigger("shoot_big");
		else
			antr.SetTrigger("shoot");
	}
	
	void Update () {
		
		antr.SetBool("reload", this_mc.GetGun().isReloading);
		
		if(is_my){
		
			antr.SetLayerWeight(0, 0);
			antr.SetLayerWeight(1, 0);
			antr.SetLayerWeight(2, 0);
			antr.SetLayerWeight(3, 0);
			antr.SetLayerWeight(5, 0);
			
		}else{
			
			antr.SetLayerWeight(4, 0);
			
			Vector3 localVel  = transform.InverseTransformVector(rigbd.velocity);

			if(localVel.y<1)
				antr.SetBool("jump", false);
			else
				antr.SetBool("jump", true);
			
			// A local forward speed of 2.5 gives layer 1 a weight of 0.5; sideways speed is
			// divided by 7 instead.
			antr.SetLayerWeight(1, Mathf.Abs(localVel.z)/5);
			
			if(localVel.x>0){
				antr.SetBool("str_left", false);
			}else{
				antr.SetBool("str_left", true);
				
			}
			
			antr.SetLayerWeight(2, Mathf.Abs(localVel.x)/7);
			
		}
			
	}
}
