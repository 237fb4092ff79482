/*
 * Builds an endless track from random prefabs under Resources/LV, placed 9.7 units apart along x.
 * OnEnable spawns two pieces, and each ChangeLV event spawns one more. The static LvNum, which
 * every lv piece reads, counts spawned pieces and selects the difficulty folder.
 */
using UnityEngine;

public class Lv4 : MonoBehaviour 
{
    public static bool bo_first;
    public static int LvNum;
    public static int targetH;
    private int Loadlv;

    public static int TargetHeight
    {
        get
        {
            // Below 4 there is a one-in-four chance of returning height 4 instead. From 4 upward,
            // a random height from 1 to 4 is returned.
            if (targetH < 4)
            {
                if(Random.Range(0,4) < 1)
                {
                    return 4;
                }
                else
                {
                    return targetH;
                }
            }
            else
            {
                return Random.Range(1, 5);
            }
        }
        set
        {
            targetH = value;
        }
    }

    string LvPath
    {
        get
        {
            Loadlv = Random.Range(1,11);
            // For example, height 2, LvNum 20 and Loadlv 7 give "LV/2/2/7".
            return "LV/"+ TargetHeight + HardLV + Loadlv;
        }
    }

    string HardLV
    {
        get
        {
            if (LvNum <= 15)
            {
                return "/1/";
            }
            else if(LvNum <= 30)
            {
                return "/2/";
            }
            else
            {
                return "/3/";
            }
        }
    }

    void OnEnable()
    {
        LvNum = -1;
        TargetHeight = 2;
        GameEventManager.ChangeLV += ChangeLV;
        Instantiate(Resources.Load(LvPath), Vector3.zero, Quaternion.identity);
        LvNum = 0;
        Instantiate(Resources.Load(LvPath), new Vector3(9.7f, 0, 0), Quaternion.identity);
    }

    void OnDisable()
    {
        GameEventManager.ChangeLV -= ChangeLV;
    }

    void ChangeLV()
    {
        LvNum++;
        // With LvNum 1 the piece goes at x 19.4, following the two starting pieces at 0 and 9.7.
        Instantiate(Resources.Load(LvPath), new Vector3(9.7f * LvNum + 9.7f, 0, 0), Quaternion.identity);
    }
}
