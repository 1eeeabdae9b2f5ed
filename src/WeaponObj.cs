/*
 * Runs a gun's crosshair and fire cycle in each LateUpdate. The crosshair is kept only for the
 * local, non-bot owner; it is placed along a forward raycast and labelled with a hit character's
 * name and team colour. One timer, t1, paces both reloads and shots. Each shot spends a round,
 * widens the spread, raises del_shoot and sends a randomized shot rotation to MoveChar.DoVistrel
 * on the server, either directly or by RPC.
 */
using UnityEngine;

public class WeaponObj : MonoBehaviour {

	public delegate void OnShoot();
	public OnShoot del_shoot;

	float reloadTime = 2f;
	public float interval = 0.5f;

	public VistrelObj vistrel_current;
	public VistrelObj vistrel_1;
	public VistrelObj vistrel_2;
	public VistrelObj vistrel_3;

	public Transform gun_1;
	public Transform gun_2;
	public Transform gun_3;

	Transform pricel;
	TextMesh pricel_text;
	
	float t1;
	bool is_on;
	
	public bool isReloading{
		get{return reloading;}
	}
	
	bool reloading;
	float razbros;
	float razbros_speed = 0.5f;
	float razbros_max = 5f;
	int patronsCount=10000;
	public int magazineMaxVol=8;
	public int magazineCur=8;
	
	public int PatronsCount{
		get{return patronsCount;}
		set{patronsCount=value;}
	}

	public int MagazineCur{
		get{return magazineCur;}
	}
	
	
	#region MonoBehaviour
	
		void Start(){
			pricel_text = GetComponentInChildren<TextMesh>();
			pricel = transform.FindChild("pricel");
			
			if(!transform.root.GetComponent<NetworkView>().isMine || transform.root.GetComponent<BotChar>()){
				Destroy(pricel.gameObject);
			}
			
		}
		
		void LateUpdate(){


			if(pricel != null ){
				
				RaycastHit hit;
				float dist=100f;
				
				if(Physics.Raycast(transform.position, transform.forward, out hit, dist)){
					dist = hit.distance;
					
					MoveChar mc =  hit.collider.GetComponent<MoveChar>();

					if(pricel_text != null){
						if(mc != null){
							pricel_text.text = mc.charName;

							if(mc.current_cmd == TEAM.RED)
								pricel_text.color = PlayerList.redAlpha02;
							if(mc.current_cmd == TEAM.BLUE)
								pricel_text.color = PlayerList.blueAlpha02;
						}else{
							pricel_text.text = string.Empty;
						}
					}


				}
				
				// Shortens the crosshair distance by 2% with a floor of 3 and scales the crosshair
				// with it, so a hit at 30 becomes 29.4 with a scale of 0.147.
				dist-=dist/50f;
				if(dist < 3f)
					dist = 3f;
				pricel.localScale = new Vector3(1,1,1) * (dist/30f)*0.15f;
				pricel.localPosition = new Vector3(0,0,dist);
				
				if(pricel.childCount>0){
					pricel.GetChild(0).localScale = new Vector3(2+razbros, 1, 2+razbros);
				}
			}
			
			t1+=Time.deltaTime;
			
			if(reloading){
				if(t1>=reloadTime){
					
					// Refill from the reserve by the shortfall. If the reserve goes negative, the
					// magazine gives back the deficit: with max 8, current 2 and reserve 4, the
					// magazine becomes 6 and the reserve 0.
					patronsCount -= (magazineMaxVol-magazineCur);
					magazineCur = magazineMaxVol;
					
					if(patronsCount<0){
						magazineCur += patronsCount;
						patronsCount = 0;
					}
					
					reloading=false;
					t1=0;
				}
				return;
			}
			
			
			if(magazineCur<=0){
				Reload();
			}

			// While not firing, spread decays toward zero by 2 per second.
			if(!is_on || t1<interval || magazineCur <= 0)
			{
				if(razbros>0) razbros -= Time.deltaTime*2;
				return;
			}
			
			
			t1=0;
			magazineCur--;
			
			// Growth is checked before adding, so the spread can end slightly past razbros_max;
			// for example, 4.7 becomes 5.2.
			if(razbros < razbros_max){
				razbros += razbros_speed;
			}
			
			Quaternion ort = transform.rotation;
			Vector3 angle_rand = ort.eulerAngles;
			// Pitch and yaw each shift by a random amount within ±razbros, and roll is random.
			angle_rand.x += razbros-razbros*Random.value*2;
			angle_rand.y += razbros-razbros*Random.value*2;
			angle_rand.z += Random.Range(0, 360);
			ort = Quaternion.Euler(angle_rand);


			
			if(del_shoot != null)
				del_shoot();
			
			
			if(Network.isServer){
				transform.root.GetComponent<MoveChar>().DoVistrel(transform.position, ort);
			}else{
				transform.root.GetComponent<NetworkView>().RPC("DoVistrel", RPCMode.Server, transform.position, ort);
			}
			
			
		}
			
		
		
	#endregion
	
	/// <summary>
	/// Refuses when the magazine is full or the reserve is empty; otherwise it resets the spread
	/// and restarts t1, so the refill happens reloadTime later.
	/// </summary>
	public void Reload(){

		if(magazineCur >= magazineMaxVol || patronsCount <= 0) return;
		
		razbros = 0;
		reloading = true;
		t1=0;
	}
	
	public void SwitchOn(){
		is_on=true;
	}
	
	public void SwitchOff(){
		is_on=false;
	}

}
