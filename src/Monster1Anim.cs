/*
 * Wraps an LWF animation file whose clips all play once and stop on their last frame. PlayAnim
 * maps IDs 0–8 to clip names, and Awake starts clip 1. Monster1 polls bo_isplaying and
 * CurrentAttachID to decide when to switch clips.
 */
using UnityEngine;
using LWF;

public class Monster1Anim : LWFObject {
	public string AnimPath;
	public string TexturePath;
	private LWF.Movie movie;

	public bool bo_isplaying;
	public string CurrentAttach;
	public int CurrentAttachID;
	
	void Awake() {
		this.Load(AnimPath, TexturePath + "/", string.Empty, 0f, 0.001f, 0, null, null, true, false, null, null, null, null, null, null, "LWF");
		
		PlayAnim(1);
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
		// A new name attaches a new movie with EnterFrame attached.
		if(CurrentAttach != name) {
			bo_isplaying = true;
			CurrentAttach = name;
			SetFrameRate(framerate);
			movie = lwf.rootMovie.AttachMovie(name, TexturePath, -1, false, null, null, null, EnterFrame);
		}
		else {
			// Repeating the current name replays the existing movie, so the same walk clip can be
			// chained.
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
		lwf.SetFrameRate((int)(24 * framerate));
	}

	bool IsPlaying(string name) {
		if(name == CurrentAttach) {
			return true;
		}
		return false;
	}
	
	private void EnterFrame(LWF.Movie m) {
		// Runs every frame and stops on the final frame, clearing the bo_isplaying flag that
		// Monster1 waits on.
		if(m.currentFrame == m.totalFrames) {
			Stop();
		}
	}
	
	
	
	public void PlayAnim (int AnimID) {
		switch(AnimID) {
		case 0:
			// ID 0 stops the movie but leaves CurrentAttach unchanged, so a later call with the
			// same clip replays it.
			Stop();
			break;
		case 1:
			PlayOnce("zuoxia", 1);
			break;
		case 2:
			PlayOnce("zhanqishen", 1);
			break;
		case 3:
			PlayOnce("zhuanshen", 1);
			break;
		case 4:
			PlayOnce("putongxingzou", 1);
			break;
		case 5:
			PlayOnce("zhunbeituishi", 1);
			break;
		case 6:
			PlayOnce("tuishixingzou", 1);
			break;
		case 7:
			PlayOnce("zhanli", 1);
			break;
		case 8:
			PlayOnce("cemianzhanli", 1);
			break;
		}
		CurrentAttachID = AnimID;
	}

}
