/*
 * Singleton holding the player's control buttons Bt. Enabling or disabling a button's collider
 * allows or blocks its input. Button 2 also carries the tutorial hints: at game start it is
 * unlocked with the save hint only from plot step 8 on while no FirstSend key exists. Open places
 * its hit box and the crash hint according to the plot step. The object is disabled when CloseAll
 * fires.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour 
{
	public static PlayerCtrl Instance;
	
	public GameObject[] Bt;
	public GameObject tip;
	
	public GameObject CrashTeach;
	public GameObject SaveTeach;
	
	private void Awake()
	{
		Instance = this;		
	}
	private void OnEnable () 
	{
		GameEventManager.CloseAll += CloseAll;
		GameEventManager.GameStart += GameStart;
	}
	private void OnDisable()
	{
		GameEventManager.CloseAll -= CloseAll;
		GameEventManager.GameStart -= GameStart;
	}
	
	private void GameStart()
	{
		Bt[2].collider.enabled = false;
		if(PlotManager.PlotID >= 8 && !PlayerPrefs.HasKey("FirstSend"))
		{
			Bt[2].collider.enabled = true;
			SaveTeach.SetActive(true);
		}
	}
	public void Close(int id)
	{
		Bt[id].collider.enabled = false;
		if(id == 2)
		{
			tip.SetActive(false);
			
			CrashTeach.SetActive(false);
			SaveTeach.SetActive(false);
		}
	}
	public void Open(int id)
	{
		Bt[id].collider.enabled = true;
		if(id == 2)
		{
			SaveTeach.SetActive(false);
			
			// During plot steps 4 and 5 the hit box shrinks to a 1 by 1 square at the spot being
			// taught, and buttons 0 and 1 are locked, so only that spot can be pressed.
			if(PlotManager.PlotID == 4 || PlotManager.PlotID == 5)
			{
				tip.SetActive(true);
				if(PlotManager.PlotID == 4)
				{
					Bt[2].GetComponent<BoxCollider>().center = new Vector3(-1.84f, 1.8f, 0);
					Bt[2].GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 0);
						 
					CrashTeach.transform.localPosition = new Vector3(-1.4f, 1.3f, -4);
				}
				else if(PlotManager.PlotID == 5)
				{
					Bt[2].GetComponent<BoxCollider>().center = new Vector3(1.56f, 2f, 0);
					Bt[2].GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 0);
					
					CrashTeach.transform.localPosition = new Vector3(1.5f, 1.5f, -4);
				}
				CrashTeach.SetActive(true);
				
				Close(0);
				Close(1);
				return;
			}
			else
			{
				tip.SetActive(false);
				if(PlotManager.PlotID == 8 && PlotManager.bo_Plot)
				{
					SaveTeach.SetActive(true);
				}
				// Outside those steps the full 12 by 6.4 hit box, centred on the button, comes
				// back.
				Bt[2].GetComponent<BoxCollider>().center = Vector3.zero;
				Bt[2].GetComponent<BoxCollider>().size = new Vector3(12f, 6.4f, 0);
				CrashTeach.SetActive(false);
				
			}
		}
	}
	
	void CloseAll()
	{
		gameObject.SetActive(false);
	}
}
