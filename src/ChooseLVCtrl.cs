/*
 * Opens the level whose number is the button name without its first two characters, but only when
 * UnLockNum is at least that level minus one.
 */
using UnityEngine;

public class ChooseLVCtrl : MonoBehaviour
{
	public static int CurrentLV;

	void ChooseLV(tk2dUIItem Bt){
		int id = int.Parse(Bt.name.Remove(0,2));
		if (PlayerPrefs.GetInt("UnLockNum", 0) >= id - 1){
			CurrentLV = id;
			PlayerPrefs.SetInt("CurrentLv", CurrentLV);
			GameManager.Instance.ChangeTo(GameManager.SceneName.Adventure);
		}
	}
}
