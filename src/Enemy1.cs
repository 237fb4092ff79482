/*
 * Drives a jumping enemy that leaps at the player when close and hops back toward its spawn point
 * otherwise. Update counts up a cooldown, and once it has run out while the body is touching
 * something, Attack launches a jump with a velocity change. EnemyAnim chooses clips on Anim from
 * the contact count, vertical speed, distance to the player and distance to StartPos. Collisions
 * and fairy triggers subtract hp, and Die freezes and hides the enemy while leaving the component
 * enabled. Outside level 4 the component turns itself off one second after Start, and becoming
 * visible turns it back on, which re-runs OnEnable.
 */
using UnityEngine;

public class Enemy1 : MonoBehaviour {

    public Enemy1Anim Anim;
    public float hp = 3;

    public float ForceJump = 8;
    public float AttackRange;
    private float AttackCD = 1.5f;
    private float cd;
    private Vector3 TargetVector;
    private Vector3 StartPos;

    public int dir = -1;

    /// <summary>
    /// The visual scale is the opposite sign of the value. For example, with a localScale.x of 2,
    /// setting 1 stores -2 and setting -1 stores 2.
    /// </summary>
    public int Direction
    {
        set
        {
            DateSetting.SetLocalScaleX(Anim.transform, Mathf.Abs(Anim.transform.localScale.x) * -1 * value);
            dir = value;
        }
        get
        {
            return dir;
        }
    }
	void Awake ()
    {
        // StartPos is recorded once, so the home point for hopping back is where the object was
        // when it first woke.
        StartPos = transform.position;
	}
    void OnEnable()
    {
        Anim.gameObject.SetActive(true);
        bo_alive = true;
        // Re-applying the stored dir makes the sprite facing match dir after every enable.
        Direction = dir;
        rigidbody.isKinematic = false;
        collider.enabled = true;
        cd = 0;
    }
    void OnDisable()
    {
        CancelInvoke("Close");
    }
	void Start ()
    {
        if (ChooseLVCtrl.CurrentLV != 4)
        {
            // Close turns the component off; OnBecameVisible turns it back on.
            Invoke("Close", 1);
        }
	}
    void Close()
    {
        enabled = false;
    }


    /// <summary>
    /// Set true by OnEnable and false by Die.
    /// </summary>
    bool bo_alive;
    /// <summary>
    /// Counts every contact, whatever its tag, raised on enter and lowered on exit. Zero means
    /// airborne for both the jump gate and EnemyAnim.
    /// </summary>
    int CollisionNum;
	// Update is called once per frame
	void Update ()
    {
        if (bo_alive)
        {
            EnemyAnim();
            // cd rises to AttackCD, 1.5 s by default, and a jump resets it to 0. Attack is only
            // called once the cooldown has run out and the body touches something, so no jump
            // starts in mid-air.
            if (cd < AttackCD)
            {
                cd += Time.deltaTime;
            }
            else
            {
                if (CollisionNum != 0)
                {
                    Attack();
                }
            }
        }
        else
        {
            // After Die this runs every frame, so the dead enemy leaves the player's Enemy list
            // even if it is still on screen.
            if (GameData.MainPlayer.Enemy.Contains(gameObject))
            {
                GameData.MainPlayer.Enemy.Remove(gameObject);
            }
        }
	}
    void OnBecameVisible()
    {
        enabled = true;
    }
    void OnBecameInvisible()
    {
        if (GameData.MainPlayer.Enemy.Contains(gameObject))
        {
            GameData.MainPlayer.Enemy.Remove(gameObject);
        }
    }
    void Attack()
    {
        // Clip 3 plays until it reports finished, and only then does clip 4 start with the jump.
        // TargetVector is refreshed first so CheckDirection faces the current target.
        if (MyFunction.Distance(GameData.MainPlayer.transform.position, transform.position) < AttackRange)
        {
            Anim.PlayAnim(3);
            TargetVector = GameData.MainPlayer.transform.position - transform.position;
            CheckDirection();
            if (Anim.CurrentAttachID == 3 && !Anim.bo_isplaying)
            {
                Anim.PlayAnim(4);
                // The horizontal push leads the player by half their x velocity, is clamped to ±3,
                // then scaled by 0.6. For example, an offset of 2 with player vx 4 gives 4,
                // clamped to 3, for a push of 1.8, plus ForceJump upward.
                rigidbody.AddForce(new Vector3(Mathf.Clamp(TargetVector.x + GameData.MainPlayer.velocity.x * 0.5f, -3, 3)*0.6f, ForceJump, 0), ForceMode.VelocityChange);
                cd = 0;
            }
        }
        else
        {
            TargetVector = StartPos - transform.position;
            // Within 1 unit of StartPos on x the enemy stays put instead of hopping home.
            if (Mathf.Abs(TargetVector.x) > 1)
            {
                Anim.PlayAnim(3);
                CheckDirection();
                if (Anim.CurrentAttachID == 3 && !Anim.bo_isplaying)
                {
                    Anim.PlayAnim(4);
                    rigidbody.AddForce(new Vector3(Mathf.Clamp(TargetVector.x,-3,3) * 0.6f, ForceJump, 0), ForceMode.VelocityChange);
                    cd = 0;
                }
            }
        }
        

        // This catches a finished clip 3 that neither branch above launched, for instance out of
        // range and within 1 unit of home. It jumps toward the player's raw x offset using the
        // same clamp.
        if (Anim.CurrentAttachID == 3 && !Anim.bo_isplaying)
        {
            Anim.PlayAnim(4);
            rigidbody.AddForce(new Vector3(Mathf.Clamp((GameData.MainPlayer.transform.position - transform.position).x, -3, 3) * 0.6f, ForceJump, 0), ForceMode.VelocityChange);
            cd = 0;
        }
    }
    void OnCollisionEnter(Collision other)
    {
        CollisionNum++;
        if (other.gameObject.CompareTag("Danger") ||
            other.gameObject.CompareTag("Die"))
        {
            Die();
        }
        if (other.gameObject.CompareTag("Player"))
        {
            // The skill 2 hit needs skill level 2 or more and an active timeCrash. It knocks the
            // enemy back against its facing, deals 50, and caps cd at AttackCD - 1 (0.5 s), so the
            // next jump waits at least another second.
            if (GameData.SkillInfo.x == 2 && GameData.SkillInfo.y >= 2 &&
                GameData.MainPlayer.timeCrash > 0)
            {
                rigidbody.velocity = new Vector3(-Direction * 2, 5, 0);
                hp -= 50f;

                if (cd > AttackCD - 1)
                {
                    cd = AttackCD - 1;
                }

            }
            else if (GameData.SkillInfo.x == 3 && GameData.SkillInfo.y > 2 &&
                GameData.MainPlayer.DropTime > 0)
            {
                // The skill 3 hit pushes the enemy away from the player on x and downward.
                if (other.transform.position.x < transform.position.x)
                {
                    rigidbody.velocity = new Vector3(2, -5, 0);
                }
                else
                {
                    rigidbody.velocity = new Vector3(-2, -5, 0);
                }


                if (cd > AttackCD - 1)
                {
                    cd = AttackCD - 1;
                }

                // Damage scales with DropTime, clamped to 0.3 s, so it peaks at 150. For example,
                // a DropTime of 0.1 gives 50, which is well over the default hp of 3.
                hp -= 500f * Mathf.Clamp(GameData.MainPlayer.DropTime, 0, 0.3f);
            }
            if (hp <= 0)
            {
                Die();
            }
        }
        if (other.gameObject.CompareTag("Obstruction")||
            other.gameObject.CompareTag("Enemy"))
        {
            // Only contacts whose position is lower than this enemy's play clip 7.
            if (other.gameObject.transform.position.y < transform.position.y)
            {
                Anim.PlayAnim(7);
            }
        }
    }
    void OnCollisionExit(Collision other)
    {
        CollisionNum--;
    }    
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Fairy"))
        {
            // The fairy's Damage is read at the moment of contact. A crit also shakes the object
            // by 0.1 on x and y for 0.15 s.
            hp -= other.GetComponent<fairy>().Damage;

            if (other.GetComponent<fairy>().bo_Crit)
            {
                iTween.ShakePosition(gameObject, new Vector3(0.1f, 0.1f, 0), 0.15f);
            }
            if (hp <= 0)
            {
                Die();
            }
        }
    }
    void CheckDirection()
    {
        // A zero x offset counts as facing left.
        if (TargetVector.x > 0)
        {
            Direction = 1;
        }
        else
        {
            Direction = -1;
        }
    }
    void EnemyAnim()
    {
        // While airborne and not in clip 3, the clip follows vertical speed. Above 0.5 plays 4,
        // from 0 to 0.5 plays 6, and below 0 plays 5.
        if(CollisionNum == 0 && Anim.CurrentAttachID != 3)
        {
            if (rigidbody.velocity.y > 0.5f)
            {
                Anim.PlayAnim(4);
            }
            else if (rigidbody.velocity.y >= 0)
            {
                Anim.PlayAnim(6);
            }
            else
            {
                Anim.PlayAnim(5);
            }
        }

        // Within AttackRange + 1 of the player, clip 7 hands over to 2 once it finishes. In the
        // one-unit band at or beyond AttackRange, clip 1 switches to 8 and turns to face the
        // player, while finished 8 or 2 restart clip 2.
        if (MyFunction.Distance(GameData.MainPlayer.transform.position, transform.position) < AttackRange + 1)
        {
            if (Anim.CurrentAttachID == 7)
            {
                if (!Anim.bo_isplaying)
                    Anim.PlayAnim(2);
            }
            else if (MyFunction.Distance(GameData.MainPlayer.transform.position, transform.position) >= AttackRange)
            {
                if (Anim.CurrentAttachID == 1)
                {
                    Anim.PlayAnim(8);
                    if (GameData.MainPlayer.transform.position.x < transform.position.x)
                    {
                        Direction = -1;
                    }
                    else
                    {
                        Direction = 1;
                    }
                }
                else if (Anim.CurrentAttachID == 8 || Anim.CurrentAttachID == 2)
                {
                    if (!Anim.bo_isplaying)
                        Anim.PlayAnim(2);
                }
            }
        }
        else
        {
            // Away from the player the clips lead home. A finished 7 goes to 9 when within 1 unit
            // of StartPos, otherwise to 2. A finished 2 near home goes to 9, and a finished 9 goes
            // to 1.
            TargetVector = StartPos - transform.position;
            if (Anim.CurrentAttachID == 7 && !Anim.bo_isplaying)
            {
                if (Mathf.Abs(TargetVector.x) <= 1)
                {
                    Anim.PlayAnim(9);
                }
                else
                {
                    Anim.PlayAnim(2);
                }
            }

            if (Anim.CurrentAttachID == 2 && !Anim.bo_isplaying &&
                Mathf.Abs(TargetVector.x) <= 1)
            {
                    Anim.PlayAnim(9);
            }
            if (Anim.CurrentAttachID == 9 && !Anim.bo_isplaying)
            {
                Anim.PlayAnim(1);
            }
        }
    }
    void Die()
    {
        // Sound 2 is played once through MusicCtrl.
        MusicCtrl.Instance.Play(2, false);

        bo_alive = false;
        collider.enabled = false;

        GetComponent<ParticleSystem>().Play();
        // Making the body kinematic stops physics from moving the corpse. Hiding Anim leaves only
        // the particle effect visible.
        rigidbody.isKinematic = true;
        Anim.gameObject.SetActive(false);
    }
}
