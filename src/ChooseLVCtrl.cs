using UnityEngine;

public class ChooseLVCtrl : MonoBehaviour
{
	public static int CurrentLV;
}
