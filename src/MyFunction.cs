/*
 * Vector helpers, plus DelayDo, a coroutine that waits the given seconds and then runs the action
 * once it is started.
 */
using UnityEngine;
using System.Collections;

public static class MyFunction
{
	public static float Distance(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude;
	}

	//向量角度(度), x軸正向為0
	public static float Angle(Vector3 v)
	{
		return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
	}

	//延遲後執行
	public static IEnumerator DelayDo(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
