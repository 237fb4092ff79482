/*
 * Loads an LWF animation on wake, swaps the shared main-player texture for the one matching
 * GameData.RoleID, tints this role's texture, and attaches the clip named by AnimName.
 * CurrentAttach records the attached clip, so Play and PlayOnce attach a new movie only when the
 * name changes. PlayOnce registers EnterFrame, which stops the movie on its last frame. CheckRole
 * runs again on each GameEventManager.CheckRole event while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class LWFAnim : LWFObject {

	public string AnimPath;//Animation Path
	public string TexturePath;//Texture Path
	public string AnimName;//Name

	LWF.Movie movie;
	public bool bo_isplaying;
	public string CurrentAttach;
	public int CurrentAttachID;

	string id;

	void Awake (){
		// Drops the first 11 characters of TexturePath, so TexturePath must be at least that long;
		// SetColor builds both its cache key and its PlayerPrefs key from the rest.
		id = TexturePath.Remove (0, 11);

		//Load Anim
		Load(this.AnimPath, this.TexturePath + "/", string.Empty);

		CheckRole();

		Play (AnimName);

		SetColor ();
	}

	void OnEnable(){
		// The handler is removed again in OnDisable, so a disabled object no longer reacts to role
		// changes.
		GameEventManager.CheckRole += CheckRole;
	}
	void OnDisable(){
		GameEventManager.CheckRole -= CheckRole;
	}
	void CheckRole(){
		// If the main-player key is missing from the shared resource cache, nothing changes;
		// otherwise that entry's material gets the texture loaded for the current GameData.RoleID.
		Dictionary<string, LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext>> textureCache = LWF.UnityRenderer.ResourceCache.SharedInstance ().textureCache;
		
		if(null != textureCache){
			
			if( textureCache.ContainsKey ("CoolQ/CoolQ/MainPlayer/CoolQ") ){
				
				LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext> newCache = textureCache["CoolQ/CoolQ/MainPlayer/CoolQ"];
				LWF.UnityRenderer.TextureContext textureRender = newCache.Entity();

				//Change Texture(original one is Valid)
				textureRender.material.mainTexture = Resources.Load("CoolQ/CoolQ" + GameData.RoleID + "/CoolQ") as Texture;
			}
		}
	}

	public void SetColor(){
		Dictionary<string, LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext>> textureCache = LWF.UnityRenderer.ResourceCache.SharedInstance ().textureCache;
		if(null != textureCache){
			
			if( textureCache.ContainsKey ("CoolQ/CoolQ/CoolQ" + id + "/CoolQ") ){
				
				LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext> newCache = textureCache["CoolQ/CoolQ/CoolQ" +id + "/CoolQ"];
				LWF.UnityRenderer.TextureContext textureRender = newCache.Entity();
				
				// A stored "Role"+id key gives a white tint; without it the tint is opaque black.
				if(PlayerPrefs.HasKey("Role"+id)){
					textureRender.material.color = new Color32(255,255,255,255);
				}else{
					textureRender.material.color = new Color32(0,0,0,255);
				}
			}
		}
	}


	//Play animation
	void Play(string name, float framerate = 1){
		// A repeated name is ignored, so calling Play every frame keeps the current movie instead
		// of re-attaching it.
		if(CurrentAttach != name){
			bo_isplaying = true;
			CurrentAttach = name;
			SetFrameRate (framerate);
			movie = lwf.rootMovie.AttachMovie(name, this.TexturePath);
		}
	}
	
	//Only Play Once
	void PlayOnce(string name, float framerate = 1){
		if(CurrentAttach != name){
			bo_isplaying = true;
			CurrentAttach = name;
			SetFrameRate (framerate);
			// EnterFrame is passed as the per-frame callback, which lets the clip stop itself at
			// its end.
			movie = lwf.rootMovie.AttachMovie(name, this.TexturePath, -1, false, null, null, null, EnterFrame);
		}else{
			// For the same name, the movie already attached is played again rather than a new one
			// being attached.
			bo_isplaying = true;
			SetFrameRate (framerate);
			movie.Play();
		}
	}
	void Stop(){
		movie.Stop ();
		bo_isplaying = false;
	}

	void SetFrameRate(float framerate){
		// The rate is a multiple of 24 fps, truncated to an int: 1 gives 24, 0.5 gives 12, 0.3
		// gives 7.
		lwf.SetFrameRate((int)(24f*framerate));
	}
	bool IsPlaying(string name){
		// Only the name is compared, so this stays true after Stop; bo_isplaying tracks the
		// running state.
		if(name == CurrentAttach){
			return true;
		}else{
			return false;
		}
	}
	void EnterFrame(LWF.Movie m){
		if (m.currentFrame==m.totalFrames){
			Stop();
		}
	}

	public void PlayAnim(int AnimID){
		// 0 stops the movie and 1 to 8 each play one clip once; any other id changes no animation.
		if (AnimID == 0) {	//stop
			Stop ();
		} else if (AnimID == 1) {
			PlayOnce ("zuoxia");
		} else if (AnimID == 2) {
			PlayOnce ("zhanqishen");
		} else if (AnimID == 3) {
			PlayOnce ("zhuanshen");
		} else if (AnimID == 4) {
			PlayOnce ("putongxingzou");
		} else if (AnimID == 5) {
			PlayOnce ("zhunbeituishi");
		} else if (AnimID == 6) {
			PlayOnce ("tuishixingzou");
		} else if (AnimID == 7) {
			PlayOnce ("zhanli");
		} else if (AnimID == 8) {
			PlayOnce ("cemianzhanli");
		}

		// The id is stored for every call, even one that matched no branch.
		CurrentAttachID = AnimID;
	}
}
