/*
 * Adds the pending lights to the total; a pending map piece or treasure counts only when its
 * PlayerPrefs key is missing, and the key is then written so later calls skip it.
 */
using UnityEngine;

public class StatisticalCtrl : MonoBehaviour
{
	//冒險結束, 把暫存的光點、地圖碎片、寶箱存入總數
	public static void SaveAchieve()
	{
		GameData.LightNum += GameData.LsLightNum;
		foreach (string key in GameData.LsMapPiece)
		{
			if (!PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.SetInt(key, 1);
				GameData.MapPiece++;
			}
		}
		foreach (string key in GameData.LsTreasure)
		{
			if (!PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.SetInt(key, 1);
				GameData.TreasureNum++;
			}
		}
	}
}
