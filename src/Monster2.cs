/*
 * Loads an LWF animation for a second monster. Awake starts a looping clip at reduced speed and
 * then tints the material of a cached texture. Playback uses the same pattern as the other LWF
 * wrappers: names are attached once, one-shot clips stop on their last frame, and the frame rate
 * is 24 times a multiplier.
 */
using UnityEngine;
using LWF;
using System.Collections.Generic;
using LWF.UnityRenderer;

public class Monster2 : LWFObject {
	public string AnimPath;
	public string TexturePath;
	private LWF.Movie movie;

	public bool bo_isplaying;
	public string CurrentAttach;
	public int CurrentAttachID;
	
	void Awake() {
		this.Load(AnimPath, TexturePath + "/", string.Empty, 0f, 0.001f, 0, null, null, true, false, null, null, null, null, null, null, "LWF");
		
		PlayAnim(1);
		SetColor();
	}
	
	void SetColor() {
		// Looks up a fixed key in the shared texture cache. If the cache is null or the key is
		// absent, no tint is applied.
		Dictionary<string, CacheItem<TextureContext>> dic = ResourceCache.SharedInstance().textureCache;
    	if(dic != null && dic.ContainsKey("Monster2/Monster/Monster2/Monster2")) {
			CacheItem<TextureContext> cache = dic["Monster2/Monster/Monster2/Monster2"];
			TextureContext texture = cache.Entity();
			// Sets each colour channel to 167 of 255, with full alpha.
			texture.material.color = new Color32(167, 167, 167, 255);
		}
	}
	
	
	void Play(string name, float framerate = 1) {
		if(CurrentAttach != name) {
			bo_isplaying = true;
			CurrentAttach = name;
			SetFrameRate(framerate);
			movie = lwf.rootMovie.AttachMovie(name, TexturePath, -1);
		}
	}
	
	void PlayOnce(string name, float framerate = 1) {
		// A new name attaches a movie that stops at its end. The same name replays the existing
		// movie.
		if(CurrentAttach != name) {
			bo_isplaying = true;
			CurrentAttach = name;
			SetFrameRate(framerate);
			movie = lwf.rootMovie.AttachMovie(name, TexturePath, -1, false, null, null, null, EnterFrame);
		}
		else {
			bo_isplaying = true;
			SetFrameRate(framerate);
			movie.Play();
		}
	}
	
	void Stop() {
		movie.Stop();
		bo_isplaying = false;
	}
	
	void SetFrameRate(float framerate) {
		// The product is truncated. For example, 0.6 gives 14.
		lwf.SetFrameRate((int)(24 * framerate));
	}

	bool IsPlaying(string name) {
		if(name == CurrentAttach) {
			return true;
		}
		return false;
	}
	
	private void EnterFrame(LWF.Movie m) {
		if(m.currentFrame == m.totalFrames) {
			Stop();
		}
	}
	
	void PlayAnim(int AnimID) {
		switch(AnimID) {
		case 0:
			Stop();
			break;
		case 1:
			// Play attaches this clip without an end-of-clip stop, so bo_isplaying stays true.
			Play("shuijiao", 0.6f);
			break;
		}
		
		
		CurrentAttachID = AnimID;
	}
}
