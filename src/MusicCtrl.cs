/*
 * Plays sound effects and music from AudioCp by index through a growing pool of AudioSource
 * components. Play reuses the first source that is not playing, or adds a new one. Stop halts
 * every playing source whose clip matches the index. Volume comes per index from a fixed table.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 Volume
 0 雪橇
 1 法球特效
 2 无敌
 3 hit
 4 熔岩
 5 陨石
 6 藤蔓
 7 potal
 8 走路
 9 屏幕下滚
 10 土蘑菇
 11 选人出场
 12 取得道具
 13 走格子
 14 新手教程
 */

public class MusicCtrl : MonoBehaviour{
	public static MusicCtrl Instance;

	public AudioClip[] AudioCp;							//音效，背景音乐素材
	List<AudioSource> AudioSrc = new List<AudioSource>();

	void Awake(){
		Instance = this;
	}

	public void Play(int id, bool loop = false){
		foreach(AudioSource aud in AudioSrc){
			if(!aud.isPlaying){
				aud.clip = AudioCp[id];
				aud.volume = VolumeCtrl(id);

				aud.loop = loop;
				aud.Play ();
				return;
			}
		}
		
		// All sources are busy, so one more is added; the pool never shrinks.
		AudioSrc.Add(gameObject.AddComponent<AudioSource>());

		AudioSrc[AudioSrc.Count-1].playOnAwake = false;
		AudioSrc[AudioSrc.Count-1].clip = AudioCp[id];
		AudioSrc[AudioSrc.Count-1].volume = VolumeCtrl(id);

		AudioSrc[AudioSrc.Count-1].loop = loop;
		AudioSrc[AudioSrc.Count-1].Play ();
	}

	public void Stop(int id){
		foreach(AudioSource aud in AudioSrc){
			if(aud.isPlaying && aud.clip == AudioCp[id]){
				aud.Stop ();
			}
		}
	}

	float VolumeCtrl(int id){
		switch (id) {
		case 0:
			return 0.6f;
		case 1:
			return 0.4f;
		case 3:
			return 0.4f;
		case 4:
			return 0.5f;
		case 6:
			return 0.5f;
		case 8:
			return 0.05f;
		case 9:
			return 0.5f;
		case 10:
			return 0.5f;
		case 12:
			return 0.8f;
		case 13:
			return 0.5f;
		// Indexes not listed, such as 2, 5, 7, 11 and 14, play at full volume.
		default:
			return 1;
		}
	}

}
