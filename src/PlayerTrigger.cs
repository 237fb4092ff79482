/*
 * A child trigger of a Player that reports contacts to it. The two land sensors set TriggerLandL
 * or TriggerLandR while they touch obstruction, player or danger colliders. The enemy sensor adds
 * and removes enemy objects in P.Enemy as they enter and leave.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour 
{
	public Player P;
	public enum Style
	{
		LandLeft,
		LandRight,
		Enemy
	}
	public Style TriggerStyle;
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Obstruction") || other.CompareTag("Player") || other.CompareTag("Danger"))
		{
			switch (TriggerStyle)
			{
				case Style.LandLeft:
					P.TriggerLandL = true;
					break;
				case Style.LandRight:
					P.TriggerLandR = true;
					break;
			}
			// When the Player's TriggerLandNum reads 2, the player is marked as landed, and only
			// once.
			if(P.TriggerLandNum == 2 && !P.bo_onland)
			{
				P.bo_onland = true;
			}
		}
		if (other.CompareTag("Enemy") && TriggerStyle == Style.Enemy) 
		{
			P.Enemy.Add(other.gameObject);
		}
    }
	private void OnTriggerStay(Collider other)
	{
		// This sets a flag again if it was cleared while the sensor still overlaps a surface. For
		// example, leaving one of two touching colliders fires OnTriggerExit and clears the flag.
		if((TriggerStyle == Style.LandLeft && !P.TriggerLandL)
			|| (TriggerStyle == Style.LandRight && !P.TriggerLandR))
		{
			if(other.CompareTag("Obstruction") || other.CompareTag("Player") || other.CompareTag("Danger"))
			{
				switch (TriggerStyle)
				{
					case Style.LandLeft:
						P.TriggerLandL = true;
						break;
					case Style.LandRight:
						P.TriggerLandR = true;
						break;
				}
			}
		}
	}
	private void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Obstruction") || other.CompareTag("Player") || other.CompareTag("Danger"))
		{
			switch (TriggerStyle)
			{
				case Style.LandLeft:
					P.TriggerLandL = false;
					break;
				case Style.LandRight:
					P.TriggerLandR = false;
					break;
			}
		}
		if (other.CompareTag("Enemy") && TriggerStyle == Style.Enemy) 
		{
			P.Enemy.Remove(other.gameObject);
		}
    }
}
