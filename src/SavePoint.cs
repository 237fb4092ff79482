/*
 * A level save point whose id is the chosen level number. Its particles show it as open or closed,
 * based on the UnLockNum preference. When the non-AI player enters an open point it saves;
 * entering a closed one only records CurrentSaveID. Save also runs from the global Save event.
 * PurifyMuc, Fade and OpenShare play music, fade the light over 3 s, and open the share scene.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour 
{
	private int SaveID;
	public GameObject SaveTeach;
	public ParticleSystem White;
	public ParticleSystem Black;
	public ParticleSystem Smoke; 
	public GameObject Light;
	
	bool bo_isopen;
	
	public static int CurrentSaveID = -1;
	public static bool bo_Statistical;
	private void Awake()
	{
		SaveID = ChooseLVCtrl.CurrentLV;
	}
	private void OnEnable()
	{
		GameEventManager.Save += Save;
		
		// The point is open when the stored unlock count is at least its id; for example,
		// UnLockNum 3 opens every point with id 3 or lower.
		if(PlayerPrefs.GetInt("UnLockNum", 0) >= SaveID)
		{
			bo_isopen = true;
		}
		if(bo_isopen)
		{
			Open();
		}
		else
		{
			Close();
		}
	}
	
	private void OnDisable()
	{
		GameEventManager.Save -= Save;
		bo_Statistical = false;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && !other.gameObject.GetComponent<Player>().bo_AI)
		{
			ResurrectPos.bo_Resurrect = false;
			if(bo_isopen)
			{
				Save(SaveID);
			}
			else
			{
				CurrentSaveID = SaveID;
			}
		}
    }
	private void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Player") && !other.gameObject.GetComponent<Player>().bo_AI)
		{
			CurrentSaveID = -1;
			bo_Statistical = false;
		}
    }
	
	private void Save(int id)
	{
		if(PlotManager.PlotID >= 8)
		{
			bo_Statistical = true;
			GameEventManager.TriggerLsSave();
			// The stored unlock count is only ever raised, never lowered.
			if(id > PlayerPrefs.GetInt("UnLockNum", 0))
			{
				PlayerPrefs.SetInt("UnLockNum", id);
			}
		}
		// Save can arrive from the event with another point's id; only the matching point restores
		// HP, sets the saved id and opens.
		if(SaveID == id)
		{
			if(GameData.MainPlayer != null)
			{
				GameData.MainPlayer.CurrentHp = GameData.RoleInfo.HP;
			}
			GameData.SaveID = id;
			if(!bo_isopen)
			{		
				if(id == 1)
				{
					GameEventManager.TriggerPlot(1);
				}
				bo_isopen = true;
				animation.Play();
			}
			
			CurrentSaveID = -1;
		}
	}
	
	private void Open()
	{
		White.Play();
		Black.Stop();
		Smoke.Stop();
		SaveTeach.collider.enabled = false;
	}
	private void Close()
	{
		White.Stop();
		Black.Play();
		Smoke.Play();
		SaveTeach.collider.enabled = true;
	}
	
	private void PurifyMuc()
	{
		MusicCtrl.Instance.Play(6, false);
	}
	private void Fade()
	{
		iTween.FadeTo(Light, 0, 3);
	}
	private void OpenShare()
	{
		if(Application.systemLanguage == SystemLanguage.Chinese && GameManager.Bo_Share)
			GameManager.Instance.OpenScene(GameManager.SceneName.Share);
	}
}
