/*
 * A projectile that plays a detached one-shot 3D copy of its sound, launches its rigidbody forward
 * and, on clients, takes a nearby MoveChar as its owner. It lives destr_time seconds or until a
 * collision, which spawns sparks or blood and, on the server, deals height-scaled damage to a Life
 * target.
 */
using UnityEngine;

public class VistrelObj : MonoBehaviour 
{
	public float power = 10;
	float destr_time = 2;
	public Transform sparks;
	public Transform blood;
	public Transform parent_obj;
	float dt1 = 0;

	void Start () 
	{

		GameObject snd = new GameObject ("Sound");
		snd.transform.position = transform.position;
		snd.AddComponent <AudioSource> ();
		snd.GetComponent <AudioSource> ().clip = GetComponent <AudioSource>().clip;
		snd.GetComponent <AudioSource> ().maxDistance = GetComponent <AudioSource>().maxDistance;
		snd.GetComponent <AudioSource> ().loop = false;
		snd.GetComponent <AudioSource> ().spatialBlend = 1;
		snd.GetComponent <AudioSource> ().Play ();
		snd.AddComponent <Set3dSoundVolume> ();


		// The sound object outlives the projectile and removes itself once the clip has played.
		Destroy (snd, snd.GetComponent <AudioSource> ().clip.length);


		if (GetComponent<Rigidbody> ()) 
		{
			GetComponent<Rigidbody> ().velocity = transform.forward * 100;
		}

		if (Network.isClient) 
		{
			// The owner is any MoveChar within 1 unit of the spawn point; if several match, the
			// last one found wins.
			foreach (Collider col in Physics.OverlapSphere(transform.position, 1)) 
			{
				if (col.GetComponent <MoveChar> ()) 
				{
					SetParent (col.transform);
				}
			}
		}
	}

	public void SetParent(Transform obj)
	{
		parent_obj = obj;
		if (transform.GetComponent <Collider>()) 
		{
			// Stops the projectile from hitting its owner; child projectiles get the same
			// exclusion below.
			Physics.IgnoreCollision (transform.GetComponent <Collider> (), parent_obj.GetComponent <Collider> ());
		}

		VistrelObj[] vobjs = transform.GetComponentsInChildren <VistrelObj> ();
		foreach(VistrelObj vobj in vobjs)
		{
			vobj.parent_obj = obj;

			if (vobj.GetComponent <Collider>()) 
			{
				Physics.IgnoreCollision (vobj.GetComponent <Collider> (), parent_obj.GetComponent <Collider> ());
			}
		}
	}

	void Update () 
	{
		dt1 += Time.deltaTime;
		// A collision sets dt1 to destr_time, so the next frame passes this check and destroys the
		// object.
		if (dt1 > destr_time) 
		{
			if (Network.isServer) 
			{
				// The server drops this view's buffered RPCs before the object goes.
				if (GetComponent <NetworkView>())
				Network.RemoveRPCs(GetComponent <NetworkView>().viewID);
			}
			Destroy (gameObject);
		}
	}

	void CreateSparks(Vector3 pos, int type)
	{
		// type 0 spawns sparks and type 1 spawns blood, each skipped when its prefab is unset.
		if (type == 0)
		{
			if (sparks) 
			{
				Transform ps = Instantiate (sparks, pos, Quaternion.identity) as Transform;
				Destroy (ps.gameObject, 0.5f);
			}
		}
		if (type == 1)
		{
			if (blood) 
			{
				Transform ps = Instantiate (blood, pos, blood.rotation) as Transform;
				Destroy (ps.gameObject, 1f);
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		int type = 0;
		foreach (ContactPoint contact in collision.contacts) 
		{
			if (contact.otherCollider.GetComponent <Life>()) 
			{
				float dmg = 1;
				// Multiplier from hit height above the target's origin: e.g. 1.2 gives 2, 1.6
				// gives 3, otherwise 1.
				if (contact.point.y-contact.otherCollider.transform.position.y > 1) dmg = 2;
				if (contact.point.y-contact.otherCollider.transform.position.y > 1.5f) dmg = 3;

				if (Network.isServer) 
				{
					contact.otherCollider.GetComponent <Life>().Damage(power*dmg, parent_obj);
				}

				type = 1;
				break;
			}

			// Hits on anything whose root has Trup show blood without dealing damage.
			if (contact.otherCollider.transform.root != null &&
				contact.otherCollider.transform.root.GetComponent <Trup>())
			{
				type = 1;
				break;
			}
		}

		// Effects always appear at the first contact point.
		CreateSparks (collision.contacts[0].point, type);
		dt1 = destr_time;
	}
}
