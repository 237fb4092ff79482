using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	// The scene with a stored countdown (kept only past the story: PlotID 8 and FirstSend).
	static GameScene Build(int seconds)
	{
		// The countdown is only restored past the story, so the plot and first-send keys are set
		// before building.
		PlayerPrefs.SetInt("PlotID", 8);
		PlayerPrefs.SetInt("FirstSend", 1);
		PlayerPrefs.SetInt("ULTime", seconds);
		return GameScene.Build();
	}

	// A CharacterCtrl on the Character screen, every object field given a blank object.
	static void AddCharacterCtrl(GameScene scene)
	{
		// Each public field gets a blank object, so CharacterCtrl code that touches a field finds
		// something other than null.
		CharacterCtrl c = scene.Screens[(int)GameManager.SceneName.Character].AddComponent<CharacterCtrl>();
		foreach (FieldInfo f in typeof(CharacterCtrl).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// An array field is filled element by element, so the blank is made for its element
			// type.
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			Func<object> blank = () =>
			{
				// A GameObject field gets a bare object carrying a Renderer. A component field
				// gets an object built with that component, which is then fetched through a
				// generic GetComponent made by reflection.
				GameObject o = Object(f.Name, t == typeof(GameObject) ? typeof(Renderer) : t);
				return t == typeof(GameObject) ? o : typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(o, null);
			};
			if (f.FieldType.IsArray)
			{
				// Every array field gets eight blank elements.
				Array a = Array.CreateInstance(t, 8);
				for (int i = 0; i < 8; i++)
				{
					a.SetValue(blank(), i);
				}
				f.SetValue(c, a);
			}
			else
			{
				f.SetValue(c, blank());
			}
		}
	}

	// T counts mm : ss down, saved on pause; at 0 the Prompt (gift 10) opens over Character and
	// gives role 4; the Character screen asks no more once it is owned.
	[Fact]
	public void CountdownAsksForTheGiftAtZero()
	{
		GameScene scene = Build(65);
		// 65 s less 3.5 s leaves 61.5 s, which shows as "01 : 01".
		Run(3.5f);
		AddCharacterCtrl(scene);
		Assert.Equal("01 : 01", scene.Countdown.text);
		// Pausing stores the whole seconds left: 61.
		scene.Manager.gameObject.SendMessage("OnApplicationPause");
		Assert.Equal(61, PlayerPrefs.GetInt("ULTime", 0));
		// Two seconds remain, so the Run(2f) below reaches zero while Character is the top screen.
		GameManager.UnLockTime = 2;
		scene.UI.gameObject.SendMessage("OpenCharacter");
		Assert.Equal(GameManager.SceneName.Character, GameManager.CurrentScene);
		Run(2f);
		Assert.Equal("00 : 00", scene.Countdown.text);
		Assert.Equal(GameManager.SceneName.Prompt, GameManager.CurrentScene);
		Assert.Equal(10, PromptCtrl.GiftID);
		Assert.Equal("1", PlayerPrefs.GetString("Role4", ""));
		// The first close removes the Prompt and the second removes Character. Reopening Character
		// then leaves Adventure and Character only, because role 4 is owned.
		scene.UI.gameObject.SendMessage("CloseCurrentScene");
		scene.UI.gameObject.SendMessage("CloseCurrentScene");
		scene.UI.gameObject.SendMessage("OpenCharacter");
		Assert.Equal(new[] { GameManager.SceneName.Adventure, GameManager.SceneName.Character }, GameManager.SceneList);
		NoExceptions();
	}

	// UIEvents' buttons switch screens; camera, role info, Res and banner follow the top screen.
	[Fact]
	public void ButtonsSwitchScreens()
	{
		// The singleton is reset so the banner state checked below starts from this scene, not
		// from an earlier test.
		TJSingleton<TJSDK>.Reset();
		GameScene scene = Start();
		TJSDK ads = TJSingleton<TJSDK>.Instance;
		GameObject res = scene.Manager.Res;
		Assert.True(scene.GameCamera.activeSelf && scene.RoleInfo.activeSelf && !res.activeSelf && ads.BannerShown);
		scene.UI.gameObject.SendMessage("OpenCharacter");
		Assert.Equal(new[] { GameManager.SceneName.Adventure, GameManager.SceneName.Character }, GameManager.SceneList);
		Assert.True(scene.Screens[4].activeSelf && scene.Screens[1].activeSelf);
		Assert.Equal(-2f, scene.Screens[4].transform.position.z);
		// With Character on top, the camera, role info and banner are hidden and Res shows.
		Assert.True(!scene.GameCamera.activeSelf && !scene.RoleInfo.activeSelf && res.activeSelf && !ads.BannerShown);
		scene.UI.gameObject.SendMessage("CloseCurrentScene");
		Assert.Equal(new[] { GameManager.SceneName.Adventure }, GameManager.SceneList);
		Assert.True(!scene.Screens[4].activeSelf && scene.GameCamera.activeSelf && scene.RoleInfo.activeSelf && !res.activeSelf && ads.BannerShown);
		scene.UI.gameObject.SendMessage("ChangeToHome");
		// Right after ChangeToHome, Adventure is still current. Home takes over only after the
		// second half second.
		Run(0.5f);
		Assert.Equal(GameManager.SceneName.Adventure, GameManager.CurrentScene);
		Run(0.5f);
		Assert.Equal(new[] { GameManager.SceneName.Home }, GameManager.SceneList);
		Assert.True(scene.Screens[0].activeSelf && !scene.Screens[1].activeSelf && !scene.Controls.gameObject.activeSelf);
		Assert.True(!scene.GameCamera.activeSelf && !scene.RoleInfo.activeSelf && !ads.BannerShown);
		// Unity's == reports a destroyed object as null; Assert.Null would not.
		Assert.True(GameData.MainPlayer == null);
		NoExceptions();
	}

	// At 0 the countdown stops; no Prompt over Adventure (the Character screen then asks for
	// the gift), an open Prompt is replaced; quit saves.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CountdownStopsAtZero(bool prompt)
	{
		GameScene scene = Build(2);
		// Run(0.9f) leaves the countdown running, so the Prompt opens before it reaches zero.
		Run(0.9f);
		if (prompt)
		{
			scene.Manager.OpenScene(GameManager.SceneName.Prompt);
		}
		Run(3f);
		Assert.Equal("00 : 00", scene.Countdown.text);
		// With a Prompt open, the zero replaces it (Adventure plus Prompt). Without one, only
		// Adventure stays.
		Assert.Equal(prompt ? 2 : 1, GameManager.SceneList.Count);
		Assert.Equal(prompt ? 10 : 0, PromptCtrl.GiftID);
		Assert.Equal(prompt, PlayerPrefs.HasKey("Role4"));
		AddCharacterCtrl(scene);
		scene.Manager.OpenScene(GameManager.SceneName.Character);
		// When no gift was given at zero, opening Character shows the Prompt on top instead.
		Assert.Equal(prompt ? GameManager.SceneName.Character : GameManager.SceneName.Prompt, GameManager.CurrentScene);
		Assert.Equal("1", PlayerPrefs.GetString("Role4", ""));
		Application.Quit();
		// Quitting after zero stores 0, not the default.
		Assert.Equal(0, PlayerPrefs.GetInt("ULTime", -1));
	}

	// The ChooseLV screen starts an open level (UnLockNum at least the level before) and keeps it
	// for the next start; a locked one does nothing.
	[Fact]
	public void ChooseAnOpenLevel()
	{
		GameScene scene = Start();
		GameObject choose = scene.Screens[(int)GameManager.SceneName.ChooseLV];
		scene.UI.gameObject.SendMessage("OpenChooseLV");
		// UnLockNum is not set yet, so level 2 stays locked: the level stays 1 and no CurrentLv is
		// stored.
		choose.SendMessage("ChooseLV", CharacterTests.Item("LV2"));
		Run(1.5f);
		Assert.Equal(1, ChooseLVCtrl.CurrentLV);
		Assert.False(PlayerPrefs.HasKey("CurrentLv"));
		Assert.Equal(GameManager.SceneName.ChooseLV, GameManager.CurrentScene);
		// UnLockNum 1 opens level 2, the level after it.
		PlayerPrefs.SetInt("UnLockNum", 1);
		choose.SendMessage("ChooseLV", CharacterTests.Item("LV2"));
		Run(1.5f);
		Assert.Equal(2, ChooseLVCtrl.CurrentLV);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLv", 0));
		Assert.Equal(new[] { GameManager.SceneName.Adventure }, GameManager.SceneList);
		Assert.Equal(new Vector3(-61.62f, 13.14f, 0f), GameData.MainPlayer.transform.position);
		NoExceptions();
	}

	// Statistical keeps the camera only; closing restores the screen below; no Adventure at level 4.
	[Fact]
	public void ClosingRestoresTheScreenBelow()
	{
		GameScene scene = Start();
		GameManager m = scene.Manager;
		m.OpenScene(GameManager.SceneName.Statistical);
		Assert.True(scene.GameCamera.activeSelf && !scene.RoleInfo.activeSelf);
		m.OpenScene(GameManager.SceneName.Character);
		m.OpenScene(GameManager.SceneName.Attribute);
		scene.UI.gameObject.SendMessage("CloseCurrentScene");
		// Closing Attribute leaves Character on top, so the camera is hidden and Res shows again.
		Assert.True(!scene.GameCamera.activeSelf && m.Res.activeSelf);
		scene.UI.gameObject.SendMessage("CloseCurrentScene");
		Assert.True(scene.GameCamera.activeSelf && !scene.RoleInfo.activeSelf && !m.Res.activeSelf);
		// Level 4 has no Adventure, so Statistical stays the current screen.
		ChooseLVCtrl.CurrentLV = 4;
		scene.UI.gameObject.SendMessage("ChangeToAdventure");
		Run(1f);
		Assert.Equal(GameManager.SceneName.Statistical, GameManager.CurrentScene);
		NoExceptions();
	}
}
