/*
 * Drives an enemy that either shuttles between its start point and TargetPos or orbits TargetPos,
 * and whose eye reacts to the main player. Each Update first runs EnemyAnim, which switches the
 * Enemy3Anim movie and the Eye scale when the player crosses AttackRange and slides Pupil toward
 * the player, then runs Act, which moves the object. Outside level 4, or with bo_dostart set, the
 * component starts disabled and runs only while visible, toggled by OnBecameVisible and
 * OnBecameInvisible.
 */
using UnityEngine;

public class Enemy3 : MonoBehaviour
{

    public Enemy3Anim Anim;
    public float AttackRange;
    public enum Action
    {
        none,
        move,
        rotate
    }

    public GameObject Eye;
    public GameObject Pupil;

    Vector3 Direction;

    public Action act;
    public Vector3 TargetPos;
    public float Speed;
    public float ActDelay;
    private float cd;

    private Vector3 StartPos;
    void Awake()
    {
        StartPos = transform.position;
        // Matching z keeps the later position == TargetPos test from failing on depth alone.
        TargetPos.z = StartPos.z;
        if (ChooseLVCtrl.CurrentLV == 4)
        {
            // For example, LvNum 2 shifts the target right by 2 * 9.7 + 9.7 = 29.1.
            TargetPos.x += Lv4.LvNum * 9.7f + 9.7f;
        }
    }
    void OnEnable()
    {
        Anim.gameObject.SetActive(true);
        collider.enabled = true;
    }
    void Start()
    {
        // Only level 4 with bo_dostart false keeps Update running from the start.
        if (ChooseLVCtrl.CurrentLV != 4 || bo_dostart)
        {
            enabled = false;
        }
    }
    public bool bo_dostart = true;
    float dis;
    void Update()
    {
        EnemyAnim();
        Act();
    }
    void OnBecameVisible()
    {
        enabled = true;
    }
    void OnBecameInvisible()
    {
        enabled = false;
    }
    void Act()
    {
        if (act == Action.move)
        {
            if (iTween.Count(gameObject) == 0)//移动完成
            {
                if (cd < ActDelay)
                {
                    cd += Time.deltaTime;
                }
                else
                {
                    cd = 0;
                    // Unity's Vector3 == is approximate, so a finished tween counts as arrived;
                    // from anywhere else the object heads to TargetPos.
                    if (transform.position == TargetPos)//当前位置为目标位置
                    {
                        iTween.MoveTo(gameObject, iTween.Hash("position", StartPos, "speed", Speed,
                            "easetype", iTween.EaseType.linear));

                    }
                    else
                    {
                        iTween.MoveTo(gameObject, iTween.Hash("position", TargetPos, "speed", Speed,
                            "easetype", iTween.EaseType.linear));

                    }
                }


            }
        }
        else if (act == Action.rotate)
        {
            transform.RotateAround(TargetPos, Vector3.forward, Speed * Time.deltaTime);
            // Undoes the spin about z that RotateAround adds, so the object orbits without
            // turning.
            transform.Rotate(new Vector3(0, 0, -Speed * Time.deltaTime));
        }
    }
    void EnemyAnim()
    {
        if (MyFunction.Distance(GameData.MainPlayer.transform.position, transform.position) < AttackRange)
        {
            if (Anim.CurrentAttachID != 1)
            {
                iTween.Stop(Eye);
                iTween.ScaleTo(Eye, iTween.Hash("y", 0.9f, "time", 0.3f,
                        "easetype", iTween.EaseType.linear));

                Anim.PlayAnim(1);
            }
            // Grows at 0.5 per second, reaching about 0.1 after 0.2 s.
            if (dis < 0.1f)
            {
                dis += Time.deltaTime / 2;
            }
            Direction = GameData.MainPlayer.transform.position - transform.position;
            Direction.z = 0;
            Pupil.transform.localPosition = Direction.normalized * dis;
            DateSetting.SetLocalPositionZ(Pupil.transform, -0.001f);
        }
        else
        {
            if (Anim.CurrentAttachID != 2)
            {
                iTween.Stop(Eye);
                iTween.ScaleTo(Eye, iTween.Hash("y", 0.72f, "time", 1f,
                        "easetype", iTween.EaseType.linear));

                Anim.PlayAnim(2);
            }
            if (dis > 0)
            {
                // Shrinks at 0.2 per second, so the pupil takes about 0.5 s to come back from 0.1.
                dis -= Time.deltaTime / 5;


                Direction = GameData.MainPlayer.transform.position - transform.position;
                Direction.z = 0;
                Pupil.transform.localPosition = Direction.normalized * dis;
                DateSetting.SetLocalPositionZ(Pupil.transform, -0.001f);
            }

        }
    }
}
