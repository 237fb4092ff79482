/*
 * Homing projectile. On enable it sets its damage from the role's stats, multiplied by crit damage
 * when bo_Crit is set. It then picks a target and launches at a random angle near it. Update
 * steers it toward the target until it gets close or hits an Enemy-tagged collider. Either one
 * stops it and disables its collider. After about a second at zero velocity the object is
 * destroyed.
 */
using UnityEngine;

public class fairy : MonoBehaviour 
{
	public static int num = 0;
	
	public float Damage;
	public bool bo_Crit;
	GameObject target;
	Vector3 targetdirection;
	Vector3 direction;
	float distance = 100;
	float radain;
	float rt;
	bool bo_stop;
	ParticleSystem ps;
	TrailRenderer tr;
	private void OnEnable()
	{
		MusicCtrl.Instance.Play(8, false);
		if(bo_Crit)
		{
			Damage = GameData.RoleInfo.Damage * GameData.RoleInfo.CritDamage;
		}
		else
		{
			Damage = GameData.RoleInfo.Damage;
		}
		GetComponent<ParticleSystem>().Play();
		
		FindClosetEnemy();
		
		DateSetting.SetPositionZ(transform, -0.05f);
		
		if(target != null)
		{
			// Example: an enemy at 90 degrees gives a launch angle between 30 and 150 degrees,
			// converted to radians for Cos and Sin.
			radain = (MyFunction.Angle(target.transform.position - transform.position) + Random.Range(-60f, 60f))* Mathf.Deg2Rad;
			direction = new Vector3(Mathf.Cos(radain), Mathf.Sin(radain), 0);
		}
	}
	private void Update () 
	{
		if(!bo_stop && target != null)
		{
			targetdirection = target.transform.position - transform.position;
			targetdirection.z = 0;
			targetdirection = targetdirection.normalized;
			
			// Moves the heading toward the target by deltaTime*10 of the gap. At 60 fps about a
			// sixth of the gap closes each frame, so the path curves in.
			direction.x += (targetdirection.x - direction.x) * Time.deltaTime * 10;
			direction.y += (targetdirection.y - direction.y) * Time.deltaTime * 10;
			transform.Translate(direction.normalized * Time.deltaTime * 15);
			if((target.transform.position - transform.position).magnitude < 0.15f)
			{
				GetComponent<ParticleSystem>().Play();
				collider.enabled = false;
				bo_stop = true;
			}
		}
		
		// rt grows only while velocity is zero; after one second Recovery destroys the object.
		if(rigidbody.velocity == Vector3.zero)
		{
			if(rt < 1)
			{
				rt += Time.deltaTime;
			}
			else
			{
				Recovery();
			}
		}
	}
	private void FindClosetEnemy()
	{
		// With special skill 3 and more than one enemy, the static counter is shared by all
		// instances. Even counts target Enemy[0]; odd counts pick a random enemy from index 1 to
		// Count-1.
		if(GameData.SpecilSkill == 3 && GameData.MainPlayer.Enemy.Count > 1)
		{
			num ++;
			if(num % 2 == 0)
			{
				for (int i = 0; i < GameData.MainPlayer.Enemy.Count; i++) 
				{
					target = GameData.MainPlayer.Enemy[0];
				}
			}
			else
			{
				target = GameData.MainPlayer.Enemy[Random.Range(1, GameData.MainPlayer.Enemy.Count)];
			}
		}
		else
		{
			for (int i = 0; i < GameData.MainPlayer.Enemy.Count; i++) 
			{
				// Otherwise the nearest enemy wins: distance starts at 100 and shrinks to each
				// closer match.
				if((transform.position - GameData.MainPlayer.Enemy[i].transform.position).magnitude < distance)
				{
					distance = (transform.position - GameData.MainPlayer.Enemy[i].transform.position).magnitude;
					target = GameData.MainPlayer.Enemy[i];
				}
			}
		}
	}
	private void FindSecondEnemy()
	{
		
	}
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Enemy"))
		{
			GetComponent<ParticleSystem>().Play();
			collider.enabled = false;
			bo_stop = true;
		}
	}
	private void Recovery()
	{
		Destroy(gameObject);
	}
	
}
