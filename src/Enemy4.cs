/*
 * Drives a flying enemy that wakes when it becomes visible, climbs to a target height, then flies
 * in place. Once the player has stayed within range through a cooldown, it dashes at the player
 * with iTween. Update, the collision handlers and Attack/StopAttack share the bo_attack, bo_alive,
 * cd and TargetHight state. Collisions, player skills and fairy triggers lower hp and can call
 * Die. Die hides the enemy instead of destroying it.
 */
using UnityEngine;


public class Enemy4 : MonoBehaviour {
	public float hp = 30;
	float cd;
	float AttackCD = 2;
	float AttackRange = 5;
	/// <summary>
	/// Height the enemy climbs back to. It starts at the spawn y, drops 0.5 below the current y
	/// when hit from above, and rises 1.5 above the current y after each attack.
	/// </summary>
	public float TargetHight;
	tk2dSprite sprite;
	tk2dSpriteAnimator anim;
	bool bo_attack = false, bo_alive = true;
	Vector3 TargetPos;
	void Awake() {
		TargetHight = transform.position.y;
		sprite = GetComponent<tk2dSprite>();
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	void Start () {
		// Update stays off until OnBecameVisible turns it on, so off-screen enemies do no work.
		enabled = false;
	}

	void OnEnable() {
		sprite.spriteId = 2;
	}
	
	void OnDisable() {
		iTween.Stop(gameObject);
	}
	
	void OnBecameVisible() {
		enabled = true;
	}
	
	void OnBecameInvisible() {
		if(GameData.MainPlayer.Enemy.Contains(gameObject)) {
			GameData.MainPlayer.Enemy.Remove(gameObject);
		}
		enabled = false;
	}

	void Update () {
		if(!bo_attack && bo_alive) {
			// Faces the player by setting localScale.x to exactly -1 or 1. Attack relies on these
			// exact values to pick the sprite angle.
			if(GameData.MainPlayer.transform.position.x < transform.position.x) {
				if(transform.localScale.x != -1) {
					DateSetting.SetLocalScaleX(transform, -1);
				}
			}
			else {
				if(transform.localScale.x != 1) {
					DateSetting.SetLocalScaleX(transform, 1);
				}
			}
			
			// Below the target height it climbs at 6 units/s with static sprite 2. For example,
			// the 1.5 rise after an attack takes 0.25 s.
			if(transform.position.y < TargetHight) {
				if(anim.IsPlaying("Enemy4Fly")) {
					anim.Stop();
				}
				sprite.spriteId = 2;
				transform.Translate(0, 6 * Time.deltaTime, 0);
			}
			else {
				if(!anim.IsPlaying("Enemy4Fly")) {
					// The first frame at height restarts the fly animation and resets cd, so the
					// cooldown only counts while the enemy hovers.
					cd = 0;
					anim.Play("Enemy4Fly");
				}
				else {
					if(MyFunction.Distance(GameData.MainPlayer.transform.position, transform.position) < AttackRange) {
						// cd grows only while the player is within 5 units, so the player must
						// stay in range for 2 s before an attack.
						if(cd < AttackCD) {
							cd += Time.deltaTime;
						}
						else {
							Attack();
						}
					}
				}
			}
		}
		else if(!bo_alive && GameData.MainPlayer.Enemy.Contains(gameObject)) {
			GameData.MainPlayer.Enemy.Remove(gameObject);
		}
	}
	
	void OnCollisionEnter(Collision other) {
		StopAttack();
		if(other.transform.position.y > transform.position.y) {
			// Something above the enemy pushes its hover height down.
			TargetHight = transform.position.y - 0.5f;
		}
		if(other.gameObject.CompareTag("Danger") || other.gameObject.CompareTag("Die")) {
			Die();
		}
		if(other.gameObject.CompareTag("Player")) {
			if(GameData.SkillInfo.x == 2 && GameData.SkillInfo.y >= 2 && GameData.MainPlayer.timeCrash > 0) {
				hp -= 50;
				// Capping cd at AttackCD - 1 means the next dash needs at least one more second in
				// range.
				if(cd > AttackCD - 1) {
					cd = AttackCD - 1;
				}
			}
			else if(GameData.SkillInfo.x == 3 && GameData.SkillInfo.y > 2 && GameData.MainPlayer.DropTime > 0) {
				if(other.transform.position.x < transform.position.x) {
					rigidbody.velocity = new Vector3(2, -5, 0);
				}
				else {
					rigidbody.velocity = new Vector3(-2, -5, 0);
				}
				if(cd > AttackCD - 1) {
					cd = AttackCD - 1;
				}
				// Damage scales with DropTime up to a cap of 0.3, so the most it can deal is 150.
				// A DropTime of 0.2 deals 100.
				hp -= 500 * Mathf.Clamp(GameData.MainPlayer.DropTime, 0, 0.3f);
			}
			if(hp <= 0) {
				Die();
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Fairy")) {
			hp -= other.GetComponent<fairy>().Damage;
			if(other.GetComponent<fairy>().bo_Crit) {
				StopAttack();
				iTween.ShakePosition(gameObject, new Vector3(0.1f, 0.1f, 0), 0.15f);
			}
			if(hp <= 0) {
				Die();
			}
		}
	}
	

	void Die () {
		MusicCtrl.Instance.Play(2, false);
		
		collider.enabled = false;
		GetComponent<ParticleSystem>().Play();
		rigidbody.isKinematic = true;
		renderer.enabled = false;
		bo_alive = false;
	}
	void Attack() {
		// Takes a snapshot of the player position, with z set to the enemy's z so the dash stays
		// in its plane.
		TargetPos = GameData.MainPlayer.transform.position;
		TargetPos.z = transform.position.z;
		
		bo_attack = true;
		anim.Stop();
		if(transform.localScale.x == 1) {
			DateSetting.SetLocalEulerAnglesZ(transform, MyFunction.Angle(TargetPos - transform.position));
		}
		else {
			// A mirrored sprite needs an extra 180 degrees to point at the target.
			DateSetting.SetLocalEulerAnglesZ(transform, MyFunction.Angle(TargetPos - transform.position) + 180);
		}
		sprite.spriteId = 4;
		// A linear move at speed 6 calls StopAttack when it arrives. While bo_attack is set,
		// Update skips all other movement.
		iTween.MoveTo(gameObject, iTween.Hash("position", TargetPos, "speed", 6, "easetype", iTween.EaseType.linear, "oncomplete", "StopAttack"));
	}
	
	void StopAttack() {
		iTween.Stop(gameObject);
		bo_attack = false;
		DateSetting.SetLocalEulerAnglesZ(transform, 0);
		sprite.spriteId = 2;
		bo_attack = false;
		// Raising the target height makes the enemy climb again, which restarts the hover and
		// cooldown cycle.
		TargetHight = transform.position.y + 1.5f;
	}
}
