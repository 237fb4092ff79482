/*
 * Plays its animation while the main player stays inside its trigger and the animation is idle.
 * Once any temporary save fires, its collider is turned off so it stops reacting.
 */
using UnityEngine;

public class LsSavePointTeach : MonoBehaviour 
{
	public ParticleSystem ps;
	private void OnEnable()
	{
		GameEventManager.LsSave += LsSave;
	}
	private void OnDisable()
	{
		GameEventManager.LsSave -= LsSave;
	}
	private void OnTriggerStay(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			if(other.GetComponent<Player>().PlayerID == GameData.MainPlayerID && !animation.isPlaying)
			{			
				animation.Play();
			}
		}
	}
	private void LsSave()
	{
		this.collider.enabled = false; 
	}
	private void PsPlay()
	{
		ps.Play();
	}
}
