/*
 * Shows or hides a level's gift pickup, depending on whether its PlayerPrefs key is set.
 */
using UnityEngine;

public class Gift : MonoBehaviour 
{
    public GameObject BtBG;
    private int id;

    private tk2dSprite tk2dSp;
    void Awake()
    {
        tk2dSp = GetComponent<tk2dSprite>();
    }
    void OnEnable()
    {
        // The object name minus its first four characters must be an integer. For example, "Gift3"
        // on level 2 gives id 3 and the key "Gift23".
        id = int.Parse(name.Remove(0, 4));
        if (PlayerPrefs.HasKey("Gift" + ChooseLVCtrl.CurrentLV.ToString() + id.ToString()))
        {
            gameObject.collider.enabled = false;
            BtBG.SetActive(false);
            tk2dSp.spriteId = 7;
            tk2dSp.renderer.enabled = false;
        }
        else
        {
            gameObject.collider.enabled = true;
            BtBG.SetActive(true);
            tk2dSp.spriteId = 6;
            tk2dSp.renderer.enabled = true;
        }
    }
}
