/*
 * Starts an adventure run when enabled. It stores the light count in LN, resets the per-run light,
 * map-piece and treasure tallies, spawns the role and the chosen level prefab, and fires game
 * start. On disable it saves achievements and clears the tallies again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdventureCtrl : MonoBehaviour
{
	public GameObject Load;
	
	public static List<int> LvID = new List<int>();
	
	public static int LN;
	
	private void OnEnable()
	{
		LN = GameData.LightNum;
		GameData.LsLightNum = 0;
		GameData.LsMapPiece.Clear();
		GameData.LsTreasure.Clear();
		
		Instantiate(Resources.Load("Role"), Vector3.zero, Quaternion.identity);	
		// The prefab path is built from the current level number; for example, level 3 loads
		// "Adventure/Lv3".
		Instantiate(Resources.Load("Adventure/" + "Lv" + ChooseLVCtrl.CurrentLV.ToString()), Vector3.zero, Quaternion.identity);	
		
		
		GameEventManager.TriggerGameStart();
	}
	private void OnDisable()
	{
		StatisticalCtrl.SaveAchieve();
		
		GameData.LsLightNum = 0;
		GameData.LsMapPiece.Clear();
		GameData.LsTreasure.Clear();
	}
}
