/*
 * Plays this enemy's LWF movies by ID, with chongci2 and daiji attached looping through Play and
 * the others through PlayOnce. PlayOnce registers EnterFrame, which stops the movie once it
 * reaches its final frame. A name equal to CurrentAttach is ignored, so repeated requests don't
 * restart playback.
 */
using UnityEngine;
using LWF;

public class Enemy2Anim : LWFObject
{
    public string AnimPath;
    public string FolderName;
    LWF.Movie movie;
    public bool bo_isplaying = false;
    public string CurrentAttach;
    public int CurrentAttachID;
    void Awake()
    {
        Load(AnimPath, FolderName + "/", string.Empty, 0f, 0.001f, 0, null, null, true, false, null, null, null, null, null, null, "LWF");
    }

    void Play(string name, float framerate = 1)
    {
        if (CurrentAttach != name)
        {
            bo_isplaying = true;
            CurrentAttach = name;
            SetFrameRate(framerate);
            movie = lwf.rootMovie.AttachMovie(name, FolderName, -1);
        }
    }
    void PlayOnce(string name, float framerate = 1)
    {
        if (CurrentAttach != name)
        {
            bo_isplaying = true;
            CurrentAttach = name;
            SetFrameRate(framerate);
            movie = lwf.rootMovie.AttachMovie(name, FolderName, -1, false, null, null, null, EnterFrame);
        }
    }
    void Stop()
    {
        movie.Stop();
        bo_isplaying = false;
    }
    void SetFrameRate(float framerate)
    {
        lwf.SetFrameRate((int)(24 * framerate));
    }
    bool IsPlaying(string name)
    {
        if (name == CurrentAttach)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void EnterFrame(LWF.Movie m)
    {
        // Stops on the last frame instead of letting the movie wrap back to the start.
        if (m.currentFrame == m.totalFrames)
        {
            Stop();
        }
    }
    void AnimUpdate(LWF.Movie m)
    {
    }

    public void PlayAnim(int AnimID)
    {
        switch (AnimID)
        {
            case 1: PlayOnce("chongci1", 1); break;
            case 2: Play("chongci2", 1); break;
            case 3: Play("daiji", 1); break;
            case 4: PlayOnce("shuaitou", 1); break;
            case 5: PlayOnce("shache", 1); break;
        }
        // Set even for IDs without a case, so it can hold an ID that attached nothing.
        CurrentAttachID = AnimID;
    }
}
