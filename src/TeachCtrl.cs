/*
 * A MonoBehaviour whose only member is the static int CurrentHelpID, shared process-wide.
 */
using UnityEngine;

public class TeachCtrl : MonoBehaviour
{
	public static int CurrentHelpID;
}
