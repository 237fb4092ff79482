/*
 * Drives a charging enemy that faces the player, builds up horizontal speed toward them, and
 * brakes once the player gets behind it. Update runs a small state machine on Anim clip IDs: idle
 * 3, wind-up 1, charge 2, hit 4, braking 5. bo_attack marks an active charge, and while it is set,
 * Attack updates speed and writes it into the rigidbody's x velocity each frame. Collisions and
 * fairy triggers subtract hp, and Die freezes and hides the enemy while keeping the component
 * enabled. As with the other enemy, outside level 4 the component turns itself off one second
 * after Start, and becoming visible turns it back on.
 */
using UnityEngine;

public class Enemy2 : MonoBehaviour
{

    public Enemy2Anim Anim;
    public float hp = 3;
    public float AttackRange;

    private Vector3 TargetVector;
    private Vector3 StartPos;

    public int dir = -1;

    /// <summary>
    /// Unlike the jumping enemy, the scale sign follows the value directly. Both colliders are
    /// mirrored on x, so the sphere sits 1.03 units ahead on the facing side and the capsule 0.1
    /// units behind.
    /// </summary>
    public int Direction
    {
        set
        {
            DateSetting.SetLocalScaleX(Anim.transform, Mathf.Abs(Anim.transform.localScale.x) * value);
            GetComponent<CapsuleCollider>().center = new Vector3(-0.1f * value, 0.11f, 0);
            GetComponent<SphereCollider>().center = new Vector3(1.03f * value, 0.06f, 0);
            dir = value;
        }
        get
        {
            return dir;
        }
    }
    void Awake()
    {
        StartPos = transform.position;
    }
    void OnEnable()
    {
        Anim.gameObject.SetActive(true);
        GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<SphereCollider>().enabled = true;
        bo_alive = true;
        Direction = dir;
        rigidbody.isKinematic = false;
    }
    void OnDisable()
    {
        CancelInvoke("Close");
    }
    void Start()
    {
        if (ChooseLVCtrl.CurrentLV != 4)
        {
            Invoke("Close", 1);
        }
    }
    void Close()
    {
        enabled = false;
    }
    /// <summary>
    /// bo_attack is true while a charge is running. AttackDir is the side the charge started
    /// toward. speed is the x velocity driven by Attack, and bo_stop is set while that speed still
    /// points away from the player.
    /// </summary>
    bool bo_attack = false;
    bool bo_alive;
    int AttackDir;
    float speed;
    bool bo_stop;
    /// <summary>
    /// Counts only Obstruction and Enemy contacts, not every collision.
    /// </summary>
    int CollisionNum;
    // Update is called once per frame
    void Update()
    {
        if (bo_alive)
        {
            // Clip 4 interrupts any charge, and once it finishes the enemy returns to clip 3.
            if (Anim.CurrentAttachID == 4)
            {
                bo_attack = false;
                if (!Anim.bo_isplaying)
                    Anim.PlayAnim(3);
            }
            else if (MyFunction.Distance(GameData.MainPlayer.transform.position, transform.position) < AttackRange)
            {
                if (!bo_attack)
                {
                    if (Anim.CurrentAttachID == 3)
                    {
                        // The charge direction is fixed here, from the player's side at the moment
                        // the wind-up starts.
                        Anim.PlayAnim(1);
                        if (GameData.MainPlayer.transform.position.x < transform.position.x)
                        {
                            AttackDir = -1;
                        }
                        else
                        {
                            AttackDir = 1;
                        }
                        Direction = AttackDir;
                    }
                    else if (Anim.CurrentAttachID == 1 && !Anim.bo_isplaying)
                    {
                        Anim.PlayAnim(2);
                        // The charge starts from the current x velocity rather than from zero.
                        speed = rigidbody.velocity.x;
                        bo_attack = true;
                        bo_stop = false;
                    }
                }
                else
                {
                    Attack();
                }
            }
            else
            {
                if (!bo_attack)
                {
                    if (Anim.CurrentAttachID == 1)
                    {
                        if (!Anim.bo_isplaying)
                        {
                            Anim.PlayAnim(2);
                            speed = rigidbody.velocity.x;
                            bo_attack = true;
                        }
                    }
                    else
                    {
                        // Out of range and not charging, anything other than the wind-up falls
                        // back to clip 3. A wind-up already under way still finishes into a
                        // charge.
                        Anim.PlayAnim(3);
                    }
                }
                else
                {
                    Attack();
                }
            }
        }
        else
        {
            if (GameData.MainPlayer.Enemy.Contains(gameObject))
            {
                GameData.MainPlayer.Enemy.Remove(gameObject);
            }
        }
    }
    void OnBecameVisible()
    {
        enabled = true;
        if (!Anim.bo_isplaying)
        {
            Anim.PlayAnim(3);
        }
    }
    void OnBecameInvisible()
    {
    }
    void Attack()
    {
        // Braking shows clip 5. Once braking has ended and clip 5 finishes, the charge is over and
        // the enemy goes back to clip 3.
        if (bo_stop)
        {
            if (Anim.CurrentAttachID != 5)
            {
                Anim.PlayAnim(5);
            }
        }
        else if (Anim.CurrentAttachID == 5 && !Anim.bo_isplaying)
        {
            Anim.PlayAnim(3);
            bo_attack = false;
        }
        TargetVector = GameData.MainPlayer.transform.position - transform.position;
        // On contact the speed changes by 3 units per second each second. Toward the player it is
        // capped at ±3.5, and once the player is behind it the enemy decelerates while flagging
        // bo_stop. For example, stopping from -3.5 takes about 1.17 s, after which bo_stop clears.
        if (CollisionNum != 0)
        {
            if (AttackDir < 0)
            {
                if (TargetVector.x < 0)
                {
                    if (speed > -3.5f)
                    {
                        speed -= Time.deltaTime * 3;
                    }
                }
                else
                {
                    if (speed < 0)
                    {
                        speed += Time.deltaTime * 3;
                        bo_stop = true;
                    }
                    else
                    {
                        bo_stop = false;
                    }
                }
            }
            else
            {
                if (TargetVector.x < 0)
                {
                    if (speed > 0)
                    {
                        speed -= Time.deltaTime * 3;
                        bo_stop = true;
                    }
                    else
                    {
                        bo_stop = false;
                    }
                }
                else
                {
                    if (speed < 3.5f)
                    {
                        speed += Time.deltaTime * 3;
                    }
                }
            }
        }
        else
        {
            // With no contacts, speed drifts toward zero by 3 per second, stepping across zero
            // rather than settling exactly on it.
            if (speed > 0)
            {
                speed -= Time.deltaTime * 3;
            }
            else
            {
                speed += Time.deltaTime * 3;
            }
        }

        DateSetting.SetVelocityX(rigidbody, speed);

    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Obstruction") ||
            other.gameObject.CompareTag("Enemy"))
        {
            CollisionNum++;
            // Only the second simultaneous obstruction or enemy contact triggers the hit clip and
            // a small bounce back against the facing.
            if (CollisionNum == 2)
            {
                Anim.PlayAnim(4);
                rigidbody.velocity = new Vector3(-Direction * 2, 1.5f, 0);
            }
        }
        if (other.gameObject.CompareTag("Danger")||
            other.gameObject.CompareTag("Die"))
        {
            Die();
        }
        if (other.gameObject.CompareTag("Player"))
        {
            // Any touch by the player plays the hit clip, even when no skill deals damage.
            Anim.PlayAnim(4);
            if (GameData.SkillInfo.x == 2 && GameData.SkillInfo.y >= 2 &&
                GameData.MainPlayer.timeCrash > 0)
            {
                rigidbody.velocity = new Vector3(-Direction * 3, 1.5f, 0);
                hp -= 50f;
            }
            else if (GameData.SkillInfo.x == 3 && GameData.SkillInfo.y > 2 &&
                GameData.MainPlayer.DropTime > 0)
            {
                // Same DropTime scaling as the jumping enemy, clamped at 0.3 s, so at most 150
                // damage. Here both skill hits knock the enemy back by 3 against its facing.
                hp -= 500f * Mathf.Clamp(GameData.MainPlayer.DropTime, 0, 0.3f);
                rigidbody.velocity = new Vector3(-Direction * 3, 1.5f, 0);
            }
            if (hp <= 0)
            {
                Die();
            }
        }
    }
    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("Obstruction") ||
            other.gameObject.CompareTag("Enemy"))
        {
            CollisionNum--;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Fairy"))
        {
            // A crit from the fairy also shakes the object by 0.1 on x and y for 0.15 s.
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
    void Die()
    {
        MusicCtrl.Instance.Play(2, false);

        bo_alive = false;
        // Both colliders are turned off, so nothing else collides with the corpse. The particle
        // effect plays while the body is frozen and the visuals are hidden.
        GetComponent<CapsuleCollider>().enabled = false;
        GetComponent<SphereCollider>().enabled = false;
        GetComponent<ParticleSystem>().Play();
        rigidbody.isKinematic = true;
        Anim.gameObject.SetActive(false);
    }
}
