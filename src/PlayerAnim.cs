/*
 * Drives one player's LWF animation. It loads the movie on wake, swaps in the skin texture for the
 * right role, and handles PlayAnim events meant for its player by attaching a named clip. Looping
 * clips use Play; one-shot clips use PlayOnce, whose frame callback stops the movie on its last
 * frame. CurrentAttach and bo_isplaying decide whether a request attaches a new clip, restarts the
 * current one, or is skipped.
 */
using UnityEngine;
using LWF;

public class PlayerAnim : LWFObject 
{		
	public string AnimPath;
	public string TexturePath;	
	public Player player;
	
	private Movie movie;
	
	public bool bo_isplaying;
	
	public string CurrentAttach;
	public int CurrentAttachID;
	
	private void Awake()
	{
		this.Load (AnimPath, TexturePath + "/");
		CheckTexture();
	}
	private void OnEnable()
	{
		GameEventManager.PlayAnim += PlayAnim;
		GameEventManager.CheckRole += CheckRole;
	}
	private void OnDisable()
	{
		GameEventManager.PlayAnim -= PlayAnim;
		GameEventManager.CheckRole -= CheckRole;
	}
	private void CheckRole()
	{
		if(player.PlayerID == GameData.MainPlayerID)
		{
			CheckTexture();
		}
	}
	
	private Texture t;
	private void CheckTexture()
	{
		// The main player takes its skin from the role chosen in GameData, and other players use
		// their own RoleID; for example, RoleID 2 loads "CoolQ/CoolQ2/CoolQ".
		if(player.PlayerID == GameData.MainPlayerID)
		{
			t = Resources.Load("CoolQ/CoolQ" + GameData.RoleID + "/CoolQ") as Texture;
		}
		else
		{
			t = Resources.Load("CoolQ/CoolQ" + player.RoleID + "/CoolQ") as Texture;
		}
		
		var tdict = LWF.UnityRenderer.ResourceCache.SharedInstance().textureCache;
		// This replaces the texture on the cached material the movie draws with, so the skin
		// changes without reloading the animation. If the cache has no such entry, nothing
		// changes.
		if (tdict != null && tdict.ContainsKey("CoolQ/" + TexturePath + "/CoolQ")) 
		{
			var item = tdict["CoolQ/" + TexturePath + "/CoolQ"];
			var ctx = item.Entity();
			ctx.material.mainTexture = t;
		}
	}
	
	private void Play(string name, float framerate = 1)
	{
		// A new clip is attached only when a different clip is asked for or playback has stopped.
		// A repeated request for the running clip is ignored.
		if(CurrentAttach != name || !bo_isplaying)
		{
			bo_isplaying = true;
			CurrentAttach = name;

			this.SetFrameRate(framerate);
			movie = lwf.rootMovie.AttachMovie(name, TexturePath);
		}
	}
	private void PlayOnce (string name, float framerate = 1)
	{
		if(CurrentAttach != name)
		{
			bo_isplaying = true;
			CurrentAttach = name;
			
			SetFrameRate(framerate);
			movie = lwf.rootMovie.AttachMovie(name, TexturePath, -1, false, null, null, null, EnterFrame);
		}
		else
		{
			// For the same clip as last time, the existing movie is restarted instead of attaching
			// a new one.
			bo_isplaying = true;
			
			SetFrameRate(framerate);
			movie.Play();
		}
	}
	public void Stop()
	{
		movie.Stop();
		bo_isplaying = false;
	}
	
	private void SetFrameRate(float framerate)
	{
		// The rate is a multiple of 24 fps cut down to an int: 1.5 gives 36 and 3 gives 72.
		lwf.SetFrameRate((int)(24 * framerate));
	}
	private bool IsPlaying(string name)
	{
		if(name == CurrentAttach)
		{
			return true;
		}
		return false;
	}
	private void EnterFrame(Movie m)
	{
		if(m.currentFrame == m.totalFrames)
		{
			Stop();
		}
	}
	
	private void PlayAnim(int id, int AnimID)
	{
		// Events for other players, and any event while this player is dizzy, are ignored.
		if(player.bo_dizzy || id != player.PlayerID)
		{
			return;
		}
		
		if(AnimID != 12)
		{
			MusicCtrl.Instance.Stop(7);
		}
		switch(AnimID)
		{
			case 0:
				Stop();
				break;
			case 1:
				Play("Stand");
				break;
			case 2:
				PlayOnce("Blink");
				break;
			case 3:
				PlayOnce("LookAround");
				break;
			case 4:
				if(GameData.SkillInfo.x == 3f && GameData.SkillInfo.y >= 2f)
				{
					PlayOnce("Dizzy1");
				}
				else
				{
					PlayOnce("Dizzy2");
				}
				break;
			case 5:
				Play("Charge");
				break;
			case 6:
				break;
			case 7:
				PlayOnce("Rise");
				break;
			case 8:
				PlayOnce("RiseToFall", 3);
				break;
			case 9:
				PlayOnce("Fall");
				break;
			case 10:
				PlayOnce("Landing");
				break;
			case 11:
				break;
			case 12:
				MusicCtrl.Instance.Play(7, false);
				if(Random.Range(0, 100) > 90)
				{
					PlayOnce("MoveAndBlink", 1.5f);
				}
				else
				{
					PlayOnce("Move", 1.5f);
				}
				break;
			case 13:
				if(Random.Range(0, 100) > 80)
				{
					PlayOnce("StopAndBlink");
				}
				else
				{
					PlayOnce("Stop");
				}
				break;
			case 14:
				Play("Crash");
				break;
			default:
				break;
		}
		CurrentAttachID = AnimID;
	}
}
