/*
 * Shows a role's lock object until a PlayerPrefs key for that role exists, then hides it; it
 * checks on enable and again on each CheckRoleLock event for its id.
 */
using UnityEngine;

public class RoleLock : MonoBehaviour 
{
	public int id;
	public LWFAnim lw;
	private void OnEnable()
	{
		GameEventManager.CheckRoleLock += CheckRoleLock;
		CheckRoleLock(id);
	}
	private void OnDisable()
	{
		GameEventManager.CheckRoleLock -= CheckRoleLock;
	}
	
	private void CheckRoleLock(int i)
	{
		if(id == i)
		{
			this.lw.SetColor();
			if(PlayerPrefs.HasKey("Role" + id.ToString()))
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
			}
		}
	}
}
