/*
 * Runs an enemy that loses health to fairy hits and dies on contact with hazards or the player,
 * with Enemy5Anim playing its animations. Awake pins one end of a LineRenderer and Update moves
 * the other end to the enemy each frame. Die plays clip 4, stops the physics and tweens local y to
 * 0, then deactivates the object. Visibility callbacks switch the script on and off and remove the
 * object from GameData.MainPlayer.Enemy.
 */
using UnityEngine;

public class Enemy5 : MonoBehaviour {
	float hp = 40;
	Enemy5Anim Anim;
	Vector3 LRStartPos, LREndPos;
	LineRenderer lr;
	bool bo_alive = false;
	void Awake() {
		Anim = GetComponent<Enemy5Anim>();
		lr = GetComponent<LineRenderer>();
		LRStartPos = transform.position;
		// The fixed end takes world y minus local y, so a world y of 5 with a local y of 3 gives
		// 2.
		LRStartPos.y = transform.position.y - transform.localPosition.y;
		LRStartPos.z = 0.1f;
		lr.SetPosition(1, LRStartPos);
	}
	
	void Start () {
		if(ChooseLVCtrl.CurrentLV != 4) {
			// When ChooseLVCtrl.CurrentLV is not 4, the script turns itself off after one second
			// until OnBecameVisible turns it back on.
			Invoke("Close", 1);
		}
	}
	
	void Close() {
		enabled = false;
	}
	
	void OnEnable() {
		bo_alive = true;
	}
	
	void OnDisable() {
		// Stops any running tween on this object, including the fall started by Die, and cancels a
		// pending Close.
		iTween.Stop(gameObject);
		CancelInvoke("Close");
	}
	
	void OnBecameVisible () {
		enabled = true;
		Anim.PlayAnim(3);
	}
	
	void OnBecameInvisible() {
		if(GameData.MainPlayer.Enemy.Contains(gameObject)) {
			GameData.MainPlayer.Enemy.Remove(gameObject);
		}
		enabled = false;
	}

	void Update () {
		LREndPos = transform.position;
		LREndPos.z = 0.1f;
		lr.SetPosition(0, LREndPos); 
		
		// After Die, each enabled frame takes this enemy out of the player's enemy list if it is
		// still there.
		if(!bo_alive && GameData.MainPlayer.Enemy.Contains(gameObject)) {
			GameData.MainPlayer.Enemy.Remove(gameObject);
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.CompareTag("Danger") || other.gameObject.CompareTag("Die")) {
			Die();
		}
		if(other.gameObject.CompareTag("Player")) {
			Die();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Fairy")) {
			hp -= other.GetComponent<fairy>().Damage;
			// The knockback pushes away from the fairy, so a fairy on the left gives a push toward
			// +x.
			if(other.transform.position.x < transform.position.x) {
				rigidbody.AddForce(new Vector3(0.6f, 0, 0), ForceMode.Impulse);
			}
			else {
				rigidbody.AddForce(new Vector3(-0.6f, 0, 0), ForceMode.Impulse);
			}
			if(other.GetComponent<fairy>().bo_Crit) {
				iTween.ShakePosition(gameObject, new Vector3(0.1f, 0.1f, 0), 0.15f);
			}
			if(hp <= 0) {
				Die();
			}
		}
	}
	
	void Die() {
		MusicCtrl.Instance.Play(2, false);
		
		bo_alive = false;
		Anim.PlayAnim(4);
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		Destroy(GetComponent<HingeJoint>());
		rigidbody.useGravity = false;
		collider.enabled = false;
		// When the tween reaches local y 0, it calls Disappear, which deactivates the object.
		iTween.MoveTo(gameObject, iTween.Hash("y", 0, "speed", 5, "islocal", true, "easetype", iTween.EaseType.easeInBack, "oncomplete", "Disappear"));
	}
	
	void Disappear() {
		gameObject.SetActive(false);
	}
}
