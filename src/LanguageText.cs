/*
 * Fills a TextMesh from LanguageManager.Array using its row ID and the current language. It can
 * also resize the font, and it refreshes on GameEventManager.CheckLanguage.
 */
using UnityEngine;

public class LanguageText : MonoBehaviour 
{
	public int ID;
    public bool DoubleLine;
    public bool ChangeSize;
    public int[] SizeNum = new int[13];
	private TextMesh Content;

    void Awake()
    {
        Content = GetComponent<TextMesh>();
    }
	void OnEnable()
	{
		CheckLanguage();
		GameEventManager.CheckLanguage += CheckLanguage;
	}
	
	void OnDisable()
	{
		GameEventManager.CheckLanguage -= CheckLanguage;
	}
	
	void CheckLanguage()
	{
        if (ChangeSize)
        {
            Content.fontSize = SizeNum[LanguageManager.LanguageID];
        }
        if (!DoubleLine)
        {
            Content.text = LanguageManager.Array[ID][LanguageManager.LanguageID];
        }
        else
        {
            // DoubleLine joins rows ID and ID+1, so the table row after ID must hold the second
            // line.
            Content.text = LanguageManager.Array[ID][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[ID+1][LanguageManager.LanguageID];
        }
	}
}
