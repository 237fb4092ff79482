/*
 * Final tutorial step: on enable it resets a marker and clears its text, and Stage1 moves the
 * marker, shows a tip and stores the UITeach preference that UIKey and the other tutorial scripts
 * check.
 */
using UnityEngine;

public class UITeach3 : MonoBehaviour 
{
    public static UITeach3 Instance;

    public TextMesh t;
    public GameObject ClickPos;

    void Awake()
    {
        Instance = this;

    }

    void OnEnable () 
    {
        if (PlayerPrefs.HasKey("UITeach"))
        {
            gameObject.SetActive(false);
        }

        DateSetting.SetLocalPositionY(ClickPos.transform,-0.09f);
        t.text = string.Empty;

    }

    public void Stage1()
    {
        DateSetting.SetLocalPositionY(ClickPos.transform,-0.159f);
        t.text = LanguageManager.Array[146][LanguageManager.LanguageID];
        PlayerPrefs.SetInt("UITeach", 1);
    }
}
