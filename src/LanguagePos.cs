/*
 * Moves this object to the local position stored in pos for the current LanguageID, and updates it
 * whenever the language changes.
 */
using UnityEngine;

public class LanguagePos : MonoBehaviour 
{
	public Vector3[] pos = new Vector3[13];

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
		transform.localPosition = pos[LanguageManager.LanguageID];
	}
}
