/*
 * On opening with gift 10, 11 or 12, stores "1" under Role4, Role8 or Role12, using (GiftID - 9) *
 * 4, and raises the role-lock check.
 */
using UnityEngine;

public class PromptCtrl : MonoBehaviour
{
	public static int TipID;
	public static int GiftID;
	public static int RoleID;
	public static int ShowNum;

	void OnEnable(){
		if (GiftID >= 10 && GiftID <= 12){
			int id = (GiftID - 9) * 4;
			PlayerPrefs.SetString("Role" + id.ToString(), "1");
			GameEventManager.TriggerCheckRoleLock(id);
		}
	}
}
