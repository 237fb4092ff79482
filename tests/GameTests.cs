/*
 * Checks the sound pool, role locks, gift claims, roles given by GetRole, and the unlock, new-game
 * and quit commands, each on a scene built by Start. Sources reads MusicCtrl's private AudioSrc
 * list by reflection so the pool can be checked source by source. Lock, Gift and Claimed build and
 * check the lock and gift objects, which are made inside Engine.Load. Prefs and the level are
 * written before the load, so those objects already reflect them when the asserts run.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
	static List<AudioSource> Sources(MusicCtrl music)
	{
		return (List<AudioSource>)typeof(MusicCtrl).GetField("AudioSrc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(music);
	}

	static void Check(AudioSource s, int clip, float volume, bool playing)
	{
		// Clips are named "Sound" plus their number, so clip 8 is "Sound8".
		Assert.Equal("Sound" + clip, s.clip.name);
		Assert.Equal(volume, s.volume);
		Assert.Equal(playing, s.isPlaying);
	}

	// Effects play on pooled sources at their volumes, a free source is reused, Stop stops a clip.
	[Fact]
	public void SoundsPlayOnPooledSources()
	{
		Start();
		MusicCtrl music = MusicCtrl.Instance;
		music.Play(8);
		music.Play(12, true);
		List<AudioSource> src = Sources(music);
		// Two plays fill two sources; 0.6 s later the first, non-looping one has ended.
		Assert.Equal(2, src.Count);
		Check(src[0], 8, 0.05f, true);
		Check(src[1], 12, 0.8f, true);
		Assert.True(src[1].loop);
		Run(0.6f);
		Assert.False(src[0].isPlaying);
		music.Play(2);
		// Play(2) reuses the ended source 0 at volume 1 rather than adding a third source.
		Assert.Equal(2, src.Count);
		Check(src[0], 2, 1f, true);
		// Stop(12) stops only the looping source; source 0 keeps playing.
		music.Stop(12);
		Check(src[1], 12, 0.8f, false);
		Assert.True(src[0].isPlaying);
		NoExceptions();
	}

	static GameObject Lock(int id, LWFAnim lw)
	{
		RoleLock l = Object("Lock" + id, typeof(RoleLock)).GetComponent<RoleLock>();
		l.id = id;
		l.lw = lw;
		return l.gameObject;
	}

	static Gift Gift(string name)
	{
		Gift g = Object(name, typeof(BoxCollider), typeof(tk2dSprite), typeof(Gift)).GetComponent<Gift>();
		g.BtBG = new GameObject("BtBG");
		return g;
	}

	static void Claimed(Gift g, bool claimed)
	{
		Assert.Equal(!claimed, g.collider.enabled);
		Assert.Equal(!claimed, g.BtBG.activeSelf);
		Assert.Equal(!claimed, g.renderer.enabled);
		// A claimed gift shows sprite 7 with its collider, BtBG and renderer off; an open one
		// shows 6 with all three on.
		Assert.Equal(claimed ? 7 : 6, g.GetComponent<tk2dSprite>().spriteId);
	}

	// Locks on roles not owned, gifts claimed in this level, pay button, role 8 given by the gift prompt.
	[Fact]
	public void RolesAndGifts()
	{
		GameScene scene = Start();
		// Role3 owned hides lock 3, and Gift21 marks Gift1 claimed in level 2 while Gift12 leaves
		// Gift2 open.
		ChooseLVCtrl.CurrentLV = 2;
		PlayerPrefs.SetString("Role3", "1");
		PlayerPrefs.SetInt("Gift21", 1);
		PlayerPrefs.SetInt("Gift12", 1);
		GameObject owned = null, locked = null, pay = null, get = null;
		Gift claimed = null, open = null;
		Engine.Load(() =>
		{
			LWFAnim lw = Object("Role", typeof(LWFAnim)).GetComponent<LWFAnim>();
			lw.TexturePath = "CoolQ/CoolQ4";
			owned = Lock(3, lw);
			locked = Lock(4, lw);
			claimed = Gift("Gift1");
			open = Gift("Gift2");
			pay = Object("Pay", typeof(PayBtnCtrl));
			get = Object("GetRole", typeof(BoxCollider), typeof(GetRole));
			get.GetComponent<GetRole>().Another = Object("Another", typeof(BoxCollider));
		});
		Assert.False(owned.activeSelf);
		Assert.True(locked.activeSelf);
		PlayerPrefs.SetString("Role4", "1");
		// A check for role 5 leaves lock 4 shown even with Role4 now owned; only the check for 4
		// hides it.
		GameEventManager.TriggerCheckRoleLock(5);
		Assert.True(locked.activeSelf);
		GameEventManager.TriggerCheckRoleLock(4);
		Assert.False(locked.activeSelf);
		Claimed(claimed, true);
		Claimed(open, false);
		Assert.True(pay.activeSelf);
		Assert.True(get.collider.enabled);
		// Entering turns off both colliders, the left stick and camera movement; 3.6 s later the
		// prompt shows gift 11, Role8 is owned and the controls return.
		get.SendMessage("OnTriggerEnter", GameData.MainPlayer.collider);
		Run(0.1f);
		Assert.False(get.collider.enabled || get.GetComponent<GetRole>().Another.collider.enabled);
		Assert.False(scene.Buttons[0].collider.enabled || CameraCtrl.bo_move);
		Run(3.6f);
		Assert.Equal(GameManager.SceneName.Prompt, GameManager.CurrentScene);
		Assert.Equal(11, PromptCtrl.GiftID);
		Assert.Equal("1", PlayerPrefs.GetString("Role8", ""));
		Assert.True(scene.Buttons[0].collider.enabled && scene.Buttons[1].collider.enabled && CameraCtrl.bo_move);
		NoExceptions();
	}

	// In level 3 role 12 is given (gift 12) only to the main player, and not once owned.
	[Fact]
	public void GetRoleInLevelThree()
	{
		Start();
		ChooseLVCtrl.CurrentLV = 3;
		GameObject get = null;
		Engine.Load(() => get = Object("GetRole", typeof(BoxCollider), typeof(GetRole)));
		Assert.True(get.collider.enabled);
		Player helper = GameObject.Find("Helper").GetComponent<Player>();
		// The helper's collider is ignored; only the main player is given role 12.
		get.SendMessage("OnTriggerEnter", helper.collider);
		Assert.True(get.collider.enabled);
		get.SendMessage("OnTriggerEnter", GameData.MainPlayer.collider);
		Run(3.7f);
		Assert.Equal(12, PromptCtrl.GiftID);
		Assert.Equal(GameManager.SceneName.Prompt, GameManager.CurrentScene);
		Assert.Equal("1", PlayerPrefs.GetString("Role12", ""));
		// With role 12 owned, re-enabling the object turns its collider off again.
		get.SetActive(false);
		get.collider.enabled = true;
		get.SetActive(true);
		Assert.False(get.collider.enabled);
		NoExceptions();
	}

	// UnLock opens everything, Normal starts a new game, Escape quits and keeps the play time.
	[Fact]
	public void UnlockNewGameAndQuit()
	{
		GameScene scene = Start();
		// After 1.1 s, UnLock hides obj, shows OpenStat and sets 13 roles, 999 lights, plot 8 and
		// a later start point; Normal resets these to 0 and the first start.
		scene.Manager.gameObject.SendMessage("UnLock");
		Run(1.1f);
		Assert.False(scene.Manager.obj.activeSelf);
		Assert.True(scene.Manager.OpenStat.activeSelf);
		Assert.Equal(13, GameData.RoleNum);
		Assert.Equal(999, GameData.LightNum);
		Assert.Equal(8, PlotManager.PlotID);
		Assert.Equal(new Vector3(47.46f, -0.4f, 0), GameData.MainPlayer.transform.position);
		scene.Manager.gameObject.SendMessage("Normal");
		Run(1.1f);
		Assert.Equal(0, GameData.RoleNum);
		Assert.Equal(0, GameData.LightNum);
		Assert.Equal(0, PlotManager.PlotID);
		Assert.Equal(new Vector3(-45.3f, -3f, 0), GameData.MainPlayer.transform.position);
		// One frame with Escape requests quit and saves UnLockTime under ULTime.
		Input.Press(KeyCode.Escape);
		Run(0.02f);
		Assert.True(Engine.QuitRequested);
		Assert.Equal(GameManager.UnLockTime, PlayerPrefs.GetInt("ULTime", -1));
		Assert.InRange(GameManager.UnLockTime, 890, 895);
		NoExceptions();
	}
}
