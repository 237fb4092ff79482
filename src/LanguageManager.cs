/*
 * Loads the localized string table and picks the static LanguageID that LanguagePos and
 * LanguageText read. Awake parses the TextContent resource into Array. CheckLanguage maps the
 * system language to an ID and asks native code through getLanguage when the language is Chinese.
 * ChooseLanguage sets the ID from a UI item and raises GameEventManager.CheckLanguage so listeners
 * refresh.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class LanguageManager : MonoBehaviour
{
    public GameObject Bt_ScreenShot;
    private TextAsset TextContent;
    public static int LanguageID;
    /// <summary>
    /// Indexed as Array[row][LanguageID], with one row per text line and one column per language.
    /// </summary>
    public static string[][] Array = null;
    public delegate void LanguageDelegate(string language);
    /// <summary>
    /// Kept static so that the static LanguageCallback, which native code calls, can reach the
    /// lambda created in Awake.
    /// </summary>
    private static LanguageDelegate languageDelegate;
    private static LanguageDelegate dm;

    [DllImport("__Internal")]
    static extern void getLanguage(LanguageDelegate callback);

    void Awake()
    {
        TextContent = Resources.Load("TextContent") as TextAsset;
        string[] Line = TextContent.text.Split('\n');
        Array = new string[Line.Length][];
        for (int i = 0; i < Line.Length; i++)
        {
            // Fields are split on ';' and each '|' becomes a line break, so a cell written A|B
            // shows on two lines.
            Array[i] = Line[i].Split(';');
            for (int j = 0; j < Array[i].Length; j++)
            {
                Array[i][j] = Array[i][j].Replace("|", "\n");
            }
        }
        LanguageID = 0;

        languageDelegate = new LanguageDelegate((string languange) =>
        {
            Debug.Log("Languange : " + languange);
            // Simplified Chinese keeps ID 0, and any other Chinese variant reported by the device
            // gets ID 7.
            if (languange.Contains("zh-Hans"))
            {
                LanguageID = 0;
            }
            else
            {
                LanguageID = 7;
            }
        });
    }

    void CheckLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                {
                    getLanguage(LanguageCallback);
                    break;
                }
            case SystemLanguage.English:
                {
                    LanguageID = 1;
                    break;
                }
            case SystemLanguage.Korean:
                {
                    LanguageID = 2;
                    break;
                }
            case SystemLanguage.Japanese:
                {
                    LanguageID = 3;
                    break;
                }
            case SystemLanguage.French:
                {
                    LanguageID = 4;
                    break;
                }
            case SystemLanguage.Spanish:
                {
                    LanguageID = 5;
                    break;
                }
            case SystemLanguage.Italian:
                {
                    LanguageID = 6;
                    break;
                }
            case SystemLanguage.Russian:
                {
                    LanguageID = 8;
                    break;
                }
            case SystemLanguage.Turkish:
                {
                    LanguageID = 9;
                    break;
                }
            case SystemLanguage.German:
                {
                    LanguageID = 10;
                    break;
                }
            case SystemLanguage.Portuguese:
                {
                    LanguageID = 11;
                    break;
                }
            case SystemLanguage.Arabic:
                {
                    LanguageID = 12;
                    break;
                }
        }
        // Languages not listed above leave LanguageID at its current value. The screenshot button
        // is shown only for the two Chinese IDs, 0 and 7.
        if (LanguageID == 0 || LanguageID == 7)
        {
            Bt_ScreenShot.SetActive(true);
        }
        else
        {
            Bt_ScreenShot.SetActive(false);
        }
    }
    void ChooseLanguage(tk2dUIItem id)
    {
        // The clicked item's GameObject name must be the numeric language ID.
        LanguageID = int.Parse(id.name);
        GameEventManager.TriggerCheckLanguage();
    }

    /// <summary>
    /// Lets AOT builds hand this static method to native code as a callback.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(LanguageDelegate))]
    static void LanguageCallback(string language)
    {
        if (languageDelegate != null)
            languageDelegate(language);
    }
}
