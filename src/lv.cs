/*
 * One track piece spawned by Lv4. It places its Target in a random height band and writes that
 * band to Lv4.TargetHeight, which picks the next piece's prefab folder. It raises ChangeLV when
 * the main player enters the newest piece, and destroys itself once LvNum is two or more past its
 * own number.
 */
using UnityEngine;

public class lv : MonoBehaviour
{
    public int FinishPos;
    public GameObject Target;

    private int CurrentLv;

    void OnEnable()
    {
        // Read during Instantiate, so the first starting piece gets 0 and the second gets 1. Each
        // later piece gets LvNum+1 after Lv4 has incremented LvNum.
        CurrentLv = Lv4.LvNum + 1;
        SetHeight();
        GameEventManager.ChangeLV += ChangeLV;
    }

    void OnDisable()
    {
        GameEventManager.ChangeLV -= ChangeLV;
    }

    void SetHeight()
    {
        switch (FinishPos)
        {
            case 1:
                DateSetting.SetPositionY(Target.transform, Random.Range(-2f, -3.5f));
                Lv4.TargetHeight = 1;
                break;
            case 2:
                DateSetting.SetPositionY(Target.transform, Random.Range(-3.5f, -5f));
                Lv4.TargetHeight = 2;
                break;
            case 3:
                DateSetting.SetPositionY(Target.transform, Random.Range(-5f, -6f));
                Lv4.TargetHeight = 3;
                break;
            case 4:
                DateSetting.SetPositionY(Target.transform, Random.Range(-2f, -6f));
                // The bands match cases 1 to 3; for example, y -4.2 gives height 2.
                if (Target.transform.position.y >= -3.5f)
                {
                    Lv4.TargetHeight = 1;
                }
                else if (Target.transform.position.y >= -5)
                {
                    Lv4.TargetHeight = 2;
                }
                else
                {
                    Lv4.TargetHeight = 3;
                }
                break;
            default:
                break;
        }

    }

    void OnTriggerEnter(Collider other)
    {
        // Only the newest piece, whose number is LvNum+1, can trigger, so re-entering older pieces
        // spawns nothing.
        if (other.CompareTag("Player") && other.GetComponent<Player>().PlayerID == GameData.MainPlayerID && CurrentLv == Lv4.LvNum + 1)
        {
            GameEventManager.TriggerChangeLV();
        }
    }

    void ChangeLV()
    {
        if (Lv4.LvNum - CurrentLv >= 2)
        {
            Destroy(this.gameObject);
        }
    }
}
