/*
 * Bounces players and enemies that hit this mushroom by setting their vertical velocity. It also
 * plays a sound and particles, and flashes the sprite from full brightness back to its resting
 * grey. Mushroom ids 2 and 3 also play a directional or fixed animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mushroom2 : MonoBehaviour {
	
	public int Direction;
	public float bounce=10;
	public float ForceX = 2.5f;
	public GameObject Anim;
	public ParticleSystem ps;

	tk2dSprite s;
	int MushroomID;

	void Awake () {
		s = GetComponent<tk2dSprite>();
		s.color = new Color32(227, 227, 227, 255);

		// The id is the name of Anim with its first 8 characters dropped, e.g. "Mushroom2" gives
		// 2.
		MushroomID = int.Parse(Anim.name.Remove(0,8));
	}

	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag("Player")){
			MusicCtrl.Instance.Play(10);
			ps.Play();
			iTween.Stop(gameObject);
			// Shine receives values from 255 to 227 over one second; the earlier iTween.Stop
			// restarts the flash on each hit.
			iTween.ValueTo(gameObject, iTween.Hash("from", 255.0f, "to", 227.0f, "time", 1.0f,"onupdate", "Shine", "onupdatetarget", gameObject));
			DateSetting.SetVelocityY(other.rigidbody, bounce);
			// A Direction of 0 leaves the player's heading unchanged.
			if(0 != Direction){
				other.gameObject.GetComponent<Player>().Direction = Direction;
			}
			if(2 == MushroomID){
				if(other.gameObject.GetComponent<Player>().Direction > 0){
					Anim.animation.Play ("Mushroom2R");
				}else{
					Anim.animation.Play ("Mushroom2L");
				}
			}else if(3 == MushroomID){
				Anim.animation.Play ("Mushroom3");
			}
		}

		if(other.gameObject.CompareTag("Enemy")){
			MusicCtrl.Instance.Play(10);
			DateSetting.AddVelocityX(other.rigidbody, 1.5f);
			ps.Play();

			iTween.Stop(gameObject);
			iTween.ValueTo(gameObject, iTween.Hash("from", 255.0f, "to", 227.0f, "time", 1.0f,"onupdate", "Shine", "onupdatetarget", gameObject));
			DateSetting.SetVelocityY(other.rigidbody, bounce);

			if(2 == MushroomID){
				// For enemies, the sign of the horizontal velocity picks the left or right
				// animation.
				if(other.rigidbody.velocity.x > 0){
					Anim.animation.Play ("Mushroom2R");
				}else{
					Anim.animation.Play ("Mushroom2L");
				}
			}else if(3 == MushroomID){
				Anim.animation.Play ("Mushroom3");
			}
		}
	}
	void OnCollisionExit(Collision other){
		if(other.gameObject.CompareTag("Player")){
			other.gameObject.GetComponent<Player>().bo_onland = false;
			other.gameObject.GetComponent<Player>().Speed = ForceX;
		}
		
		if(other.gameObject.CompareTag("Enemy")){
			// On leaving, an enemy gets a second, weaker bounce at 80 percent of bounce.
			DateSetting.SetVelocityY(other.rigidbody, bounce*0.8f);
		}
	}

	void Shine(float value){
		s.color = new Color(value/255,value/255,value/255,1);
	}
}
