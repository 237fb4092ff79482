using UnityEngine;

public class PromptCtrl : MonoBehaviour
{
	public static int TipID;
	public static int GiftID;
	public static int RoleID;
	public static int ShowNum;
}
