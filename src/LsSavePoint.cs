/*
 * Acts as a temporary save point when it appears. It uses up one save-point charge, clears the
 * saved id, and records the camera limits, the camera position and its own position as the restart
 * spot. It then listens for the next temporary save so it can fade out.
 */
using UnityEngine;
using System.Collections;

public class LsSavePoint : MonoBehaviour 
{
	private void OnEnable()
	{
		GameData.SavePointNum --;
		GameData.SaveID = -1;
		GameEventManager.TriggerLsSave();
		if(PlotManager.PlotID == 7)
		{
			PlayerCtrl.Instance.Close(2);
			GameEventManager.TriggerPlot(7);
		}
		CameraCtrl.LSLimitX = CameraCtrl.LimitX;
		CameraCtrl.LSLimitY = CameraCtrl.LimitY;
		CameraCtrl.LSPos = CameraCtrl.Instance.transform.position;
		
		GameData.LSStartPosition =  new Vector3(transform.position.x, transform.position.y, 0);
		
		// This subscribes only after TriggerLsSave above, so the point does not react to its own
		// save but does to the next one.
		GameEventManager.LsSave += LsSave;
	}
	private void OnDisable()
	{
		GameEventManager.LsSave -= LsSave;
	}
	private void LsSave()
	{
		StartCoroutine("Disappear");
	}
	/// <summary>
	/// Particle emission stops first, then a 3.5 s wait lets the live particles finish before the
	/// object is destroyed.
	/// </summary>
	IEnumerator Disappear()
	{
		GetComponent<ParticleSystem>().Stop();
		yield return new WaitForSeconds(3.5f);
		Destroy(gameObject);
	}
}
