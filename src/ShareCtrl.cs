/*
 * A MonoBehaviour whose only member is the static flag bo_reward, shared process-wide.
 */
using UnityEngine;

public class ShareCtrl : MonoBehaviour
{
	public static bool bo_reward;
}
