/*
 * Drives save points, temporary save points, their teach prompts, save lights and resurrect
 * positions by sending trigger and collision messages to the player and the point objects. Point
 * builds a complete save point inside Engine.Load, and PrefsAtPlot8 writes the prefs for a run
 * past the story with a chosen unlock count before Start. The checks follow GameData, the static
 * fields of SavePoint, PlayerPrefs and the scene list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SavePointTests : GameTest
{
	// The level's save point, with its particles, its teach collider and its opening animation.
	static SavePoint Point()
	{
		// s is assigned inside the callback and returned after Load, so the callback has run by
		// the time Point returns.
		SavePoint s = null;
		Engine.Load(() =>
		{
			GameObject o = new GameObject("SavePoint");
			o.tag = "SavePoint";
			// The box collider is what light's OnTriggerEnter later receives as s.collider.
			o.AddComponent<BoxCollider>();
			o.AddComponent<Animation>();
			s = o.AddComponent<SavePoint>();
			s.White = new GameObject("White").AddComponent<ParticleSystem>();
			s.Black = new GameObject("Black").AddComponent<ParticleSystem>();
			s.Smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
			s.SaveTeach = new GameObject("SaveTeach");
			s.SaveTeach.AddComponent<BoxCollider>();
			s.Light = new GameObject("Light");
		});
		return s;
	}

	/// <summary>
	/// unlocked becomes UnLockNum; the unlock test starts from 0 and expects a save to raise it to
	/// 1.
	/// </summary>
	static void PrefsAtPlot8(int unlocked)
	{
		PlayerPrefs.SetInt("PlotID", 8);
		PlayerPrefs.SetInt("FirstSend", 1);
		PlayerPrefs.SetInt("UnLockNum", unlocked);
	}

	// The first save (an up-swipe at the closed save point) refills HP, saves, opens the point
	// and starts plot 1; a save light flies to the point and stops there.
	[Fact]
	public void FirstSaveStartsThePlot()
	{
		GameScene scene = Start();
		List<int> plots = new List<int>();
		// Collects every Plot event id, so the check can show that plot 1 fired exactly once.
		GameEventManager.Plot += id => plots.Add(id);
		Player p = GameData.MainPlayer;
		SavePoint s = Point();
		GameObject light = null;
		Engine.Load(() =>
		{
			light = new GameObject("Savelight");
			light.transform.position = new Vector3(-3f, 4f, 0f);
			light.AddComponent<ParticleSystem>();
			light.AddComponent<BoxCollider>();
			light.AddComponent<Renderer>();
			light.AddComponent<Savelight>();
		});
		// Before any save, the black particles play and the teach collider is enabled.
		Assert.True(s.Black.isPlaying && s.SaveTeach.collider.enabled);
		// Health drops from 3 to 2 here, so a later 3 proves that the save refilled it.
		p.CurrentHp--;
		// Entering the closed point only selects it (CurrentSaveID 1); nothing is saved until the
		// swipe.
		s.gameObject.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal(1, SavePoint.CurrentSaveID);
		tk2dUIItem left = scene.Buttons[0].GetComponent<tk2dUIItem>();
		// Pressed at y 100, then held at y 200, so the next frame sees a 100-pixel upward move on
		// the left button.
		left.Touch.position = new Vector2(100f, 100f);
		scene.UI.gameObject.SendMessage("LeftDown", left);
		left.Touch.position = new Vector2(100f, 200f);
		Run(0.02f);
		Assert.Equal(3, p.CurrentHp);
		Assert.Equal(1, GameData.SaveID);
		// CurrentSaveID goes back to -1 once the save is done.
		Assert.Equal(-1, SavePoint.CurrentSaveID);
		Assert.Equal(new[] { 1 }, plots);
		Assert.True(s.animation.isPlaying);
		// After 2 s the light is within 0.5 units of the point; its trigger with the point's
		// collider then stops it and hides its renderer.
		Run(2f);
		Assert.True((light.transform.position - s.transform.position).magnitude < 0.5f);
		light.SendMessage("OnTriggerEnter", s.collider);
		// The position is stored to show that one more frame does not move the light.
		Vector3 at = light.transform.position;
		Run(0.02f);
		Assert.Equal(at, light.transform.position);
		Assert.False(light.renderer.enabled);
		NoExceptions();
	}

	// After the story a save unlocks the level and ends the temporary save points; the open point
	// then saves as soon as the player enters it.
	[Fact]
	public void SaveUnlocksAndEndsTemporarySaves()
	{
		PrefsAtPlot8(0);
		Start();
		Player p = GameData.MainPlayer;
		GameObject ls = null;
		LsSavePointTeach teach = null;
		Engine.Load(() =>
		{
			ls = new GameObject("LsSavePoint");
			ls.AddComponent<ParticleSystem>();
			ls.AddComponent<LsSavePoint>();
			GameObject o = new GameObject("LsSavePointTeach");
			o.AddComponent<BoxCollider>();
			o.AddComponent<Animation>();
			teach = o.AddComponent<LsSavePointTeach>();
			teach.ps = o.AddComponent<ParticleSystem>();
		});
		// Staying in the teach trigger plays its animation, but SaveID stays -1.
		teach.gameObject.SendMessage("OnTriggerStay", p.collider);
		Assert.True(teach.animation.isPlaying);
		Assert.Equal(-1, GameData.SaveID);
		SavePoint s = Point();
		s.gameObject.SendMessage("OnTriggerEnter", p.collider);
		// The point is entered, then saved through the Save event with the id it selected, with no
		// swipe.
		GameEventManager.TriggerSave(SavePoint.CurrentSaveID);
		Assert.Equal(1, PlayerPrefs.GetInt("UnLockNum", 0));
		Assert.Equal(1, GameData.SaveID);
		Assert.True(SavePoint.bo_Statistical);
		Assert.False(teach.collider.enabled);
		// After 3.6 s the temporary save point is destroyed; UnityEngine.Object's overloaded ==
		// reports a destroyed object as null.
		Run(3.6f);
		Assert.True(ls == null);
		// The point is open now, so entering it again saves at once and refills health from 2 to
		// 3.
		p.CurrentHp--;
		s.gameObject.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal(3, p.CurrentHp);
		NoExceptions();
	}

	// A resurrect position in an unlocked level sets where the next adventure starts after death.
	[Fact]
	public void ResurrectPositionSetsTheRespawn()
	{
		PrefsAtPlot8(1);
		GameScene scene = Start();
		Player p = GameData.MainPlayer;
		// The new main player must stand on this ResPos, (20, 8, 0), after the restart.
		Engine.Load(() => new GameObject("ResurrectPos").AddComponent<ResurrectPos>().ResPos = new Vector3(20f, 8f, 0f));
		GameObject.Find("ResurrectPos").SendMessage("OnTriggerEnter", p.collider);
		GameObject die = new GameObject("Trap");
		die.tag = "Die";
		p.gameObject.SendMessage("OnCollisionEnter", new Collision(die));
		Assert.Equal(GameManager.SceneName.Statistical, GameManager.CurrentScene);
		// ChangeToAdventure and 1.5 s of time rebuild the level, so GameData.MainPlayer is a new
		// object placed at ResPos.
		scene.UI.gameObject.SendMessage("ChangeToAdventure");
		Run(1.5f);
		Assert.NotSame(p, GameData.MainPlayer);
		Assert.Equal(new Vector3(20f, 8f, 0f), GameData.MainPlayer.transform.position);
		NoExceptions();
	}
}
