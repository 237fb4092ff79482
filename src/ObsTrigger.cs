/*
 * Gives a trigger or obstacle one of five reactions chosen by style. Fadeout and fadein set
 * starting alphas, then tween this object and the EFObj objects when the main player enters or
 * leaves. Shine brightens the sprite on entry and tweens it back to the grey captured at Start.
 * Playanimation plays the animation while the main player stays inside, and playps plays particles
 * on any collision.
 */
using UnityEngine;

public class ObsTrigger : MonoBehaviour {
	
	public enum Style {fadeout, fadein, shine, playanimation, playps};
	public Style style;
	public GameObject[] EFObj;
	public ParticleSystem ps;
	public float fadeto;

	float color;
	tk2dSprite tk2dSp;
	void Start(){
		tk2dSp = gameObject.GetComponent<tk2dSprite>();
		// The fade styles start from their resting alpha, fully opaque for fadeout and invisible
		// for fadein.
		if(style == Style.fadeout){
			if(EFObj.Length > 0){
				foreach(GameObject obj in EFObj){
					DateSetting.SetColorA(obj.renderer.material,1);
				}
			}
			DateSetting.SetColorA(gameObject.renderer.material,1);
		}
		if(style == Style.fadein){
			if(EFObj.Length > 0){
				foreach(GameObject obj in EFObj){
					DateSetting.SetColorA(obj.renderer.material,0);
				}
			}
			DateSetting.SetColorA(gameObject.renderer.material,0);
		}
		if(style == Style.shine){
			// The red channel of the starting sprite color is kept as the resting grey level that
			// Shine returns to.
			color = tk2dSp.color.r;
		}
	}
	void OnDisable(){
		iTween.Stop(gameObject);
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			// Only the main player, matched by GameData.MainPlayerID, fades the objects; other
			// players pass without effect.
			if(style == Style.fadeout && other.GetComponent<Player>().PlayerID == GameData.MainPlayerID){
				if(EFObj.Length > 0){
					foreach(GameObject obj in EFObj){
						iTween.Stop(obj);
						iTween.FadeTo(obj, fadeto, 0.8f);
					}
				}
				iTween.Stop(gameObject);
				// Fades to fadeto over 0.8 s; OnTriggerExit restores full alpha over 1 s.
				iTween.FadeTo(gameObject, fadeto, 0.8f);
			}
			if(style == Style.fadein && other.GetComponent<Player>().PlayerID == GameData.MainPlayerID){
				if(EFObj.Length > 0){
					foreach(GameObject obj in EFObj){
						iTween.Stop(obj);
						iTween.FadeTo(obj, 1, 1.5f);
					}
				}
				// The particles start with the fade-in and stop again in OnTriggerExit.
				PsPlay();
				iTween.Stop(gameObject);
				iTween.FadeTo(gameObject, 1, 1.5f);
			}
			if(style == Style.shine){
				iTween.Stop(gameObject);
				// Brightening starts from the current red channel, so an interrupted fade
				// continues without a jump.
				iTween.ValueTo(gameObject, iTween.Hash("from", tk2dSp.color.r, "to", 1.0f, "time", 0.2f,"onupdate", "Shine", "onupdatetarget", gameObject));
			}
		}
	}

	void OnTriggerStay(Collider other){
		// Runs on every physics step while the main player stays inside.
		if(other.CompareTag("Player")&& style == Style.playanimation && other.GetComponent<Player>().PlayerID == GameData.MainPlayerID){
			animation.Play();
		}
	}


	void OnTriggerExit(Collider other){
		if(other.CompareTag("Player")){
			if(style == Style.fadeout && other.GetComponent<Player>().PlayerID == GameData.MainPlayerID){
				if(EFObj.Length > 0){
					foreach(GameObject obj in EFObj){
						iTween.Stop(obj);
						iTween.FadeTo(obj, 1, 1);
					}
				}
				iTween.Stop(gameObject);
				iTween.FadeTo(gameObject, 1, 1);
			}
			if(style == Style.fadein && other.GetComponent<Player>().PlayerID == GameData.MainPlayerID){
				if(EFObj.Length > 0){
					foreach(GameObject obj in EFObj){
						iTween.Stop(obj);
						iTween.FadeTo(obj, 0, 2);
					}
				}
				iTween.Stop(gameObject);
				iTween.FadeTo(gameObject, 0, 2);
				PsStop();
			}
			if(style == Style.shine){
				iTween.Stop(gameObject);
				iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", color, "time", 0.5f,"onupdate", "Shine", "onupdatetarget", gameObject));
			}
		}
	}

	void OnCollisionEnter(Collision other){
		if(style == Style.playps){
			ps.Play();
		}

		// On a collision, shine plays only when no tween is running on this object and the
		// player's speed is at least 2.5.
		if(other.gameObject.CompareTag("Player") && style == ObsTrigger.Style.shine && iTween.Count(gameObject)== 0 && other.gameObject.GetComponent<Player>().velocity.magnitude >= 2.5f){
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", color, "time", 0.5f, "onupdate", "Shine", "onupdatetarget", gameObject));
		}
	}

	void Shine(float value){
		// The same value goes to all three channels, so the sprite stays grey and fully opaque.
		tk2dSp.color = new Color(value, value, value, 1);
	}

	void PsPlay(){
		ps.Play();
	}
	void PsStop(){
		ps.Stop();
	}
}
