/*
 * Destroys its own GameObject whenever GameEventManager raises CloseAll, and listens for it only
 * while enabled.
 */
using UnityEngine;

public class GameLvManager : MonoBehaviour 
{
	void OnEnable()
	{
		GameEventManager.CloseAll += CloseAll;
	}
	
	void OnDisable()
	{
		GameEventManager.CloseAll -= CloseAll;
	}
	
	void CloseAll()
	{
        Destroy(this.gameObject);
	}

}
