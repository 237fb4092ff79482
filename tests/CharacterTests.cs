using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CharacterTests : GameTest
{
	// A script as the scene wires it: each GameObject, TextMesh, sprite or mask field is a child of its
	// object with a renderer (eight of them for an array).
	internal static T Wire<T>(GameObject owner) where T : MonoBehaviour
	{
		// Only public instance fields of GameObject or Component types, or arrays of them, are
		// filled; other fields keep their defaults.
		T script = owner.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (e != typeof(GameObject) && !e.IsSubclassOf(typeof(Component)))
			{
				continue;
			}
			// Arrays always get exactly 8 elements.
			Array a = Array.CreateInstance(e, 8);
			for (int i = 0; i < 8; i++)
			{
				GameObject o = e == typeof(GameObject) ? Object(f.Name + i, typeof(Renderer)) : Object(f.Name + i, typeof(Renderer), e);
				o.transform.parent = owner.transform;
				// Generic GetComponent is invoked by reflection, because the element type is known
				// only at run time.
				a.SetValue(e == typeof(GameObject) ? o : typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(e).Invoke(o, null), i);
			}
			// A single field gets element 0; the other seven objects still exist as children of
			// owner.
			f.SetValue(script, f.FieldType.IsArray ? a : a.GetValue(0));
		}
		return script;
	}

	/// <summary>
	/// Named as the screen's buttons are ("Role1", "Fairy2"); the tests pick the choice by that
	/// name.
	/// </summary>
	internal static tk2dUIItem Item(string name)
	{
		return Object(name, typeof(tk2dUIItem)).GetComponent<tk2dUIItem>();
	}

	// The started scene with the Character screen wired and opened from the adventure.
	static CharacterCtrl OpenCharacter(GameScene scene)
	{
		CharacterCtrl c = null;
		// ShareRole is hidden first, so the later check shows that Buy turned it on.
		Engine.Load(() => c = Wire<CharacterCtrl>(scene.Screens[(int)GameManager.SceneName.Character]));
		c.ShareRole.SetActive(false);
		scene.UI.gameObject.SendMessage("OpenCharacter");
		return c;
	}

	// Buy a role with light (Prompt, then Buy), the ad for light, fairy, attribute icons,
	// ability table, info panel, share after buying.
	[Fact]
	public void CharacterScreenBuysAndShowsRoles()
	{
		CharacterCtrl c = OpenCharacter(Start());
		// Role 1 costs 100, so 120 light leaves 20 after Buy.
		GameData.LightNum = 120;
		c.gameObject.SendMessage("ChooseRole", Item("Role1"));
		Assert.Equal(GameManager.SceneName.Prompt, GameManager.CurrentScene);
		Assert.Equal(1, PromptCtrl.RoleID);
		// Set before Buy, so the crit text is checked in Chinese.
		Application.systemLanguage = SystemLanguage.Chinese;
		c.gameObject.SendMessage("Buy");
		Assert.Equal(GameManager.SceneName.Character, GameManager.CurrentScene);
		Assert.Equal(20, GameData.LightNum);
		Assert.Equal("1", PlayerPrefs.GetString("RoleID", null));
		Assert.True(PlayerPrefs.HasKey("Role1") && c.ShareRole.activeSelf);
		Assert.Equal(-0.4f, c.Choose.transform.localPosition.y, 3);
		Assert.Equal("暴击率:5%", c.Crit.text);
		Assert.Equal(new Color(1, 1, 0, 1), c.Attribute[0].color);
		Assert.Equal(3, c.Attribute[1].spriteId);
		Assert.False(c.Attribute[3].gameObject.activeSelf);

		// Without a watched video, GetMoney adds nothing; once IncentWatched is set it adds 40 (20
		// to 60) and counts one gold ad.
		c.gameObject.SendMessage("GetMoney");
		Assert.Equal(20, GameData.LightNum);
		TJSingleton<TJSDK>.Instance.IncentWatched = true;
		c.gameObject.SendMessage("GetMoney");
		Assert.Equal(60, GameData.LightNum);
		Assert.Equal(GameManager.SceneName.Prompt, GameManager.CurrentScene);
		Assert.Equal(40, PromptCtrl.ShowNum);
		Assert.Equal(1, GameManager.GoldAdCount);

		c.gameObject.SendMessage("ChooseFairy", Item("Fairy2"));
		Assert.Equal("2", PlayerPrefs.GetString("FairyID", null));
		Assert.True(c.AbilityTable[0].activeSelf && !c.AbilityTable[1].activeSelf);
		c.gameObject.SendMessage("ChangeAbility");
		Assert.True(c.AbilityTable[1].activeSelf && !c.AbilityTable[0].activeSelf);
		Assert.Equal(LanguageManager.Array[27][0], c.AbilityT[0].text);
		Assert.Equal(3 / 16f, c.Ability.renderer.material.GetFloat("_PointA"));
		c.gameObject.SendMessage("ShowInfo");
		Run(0.5f);
		Assert.Equal(-0.7f, c.Bt_ShowInfo.transform.localPosition.y, 3);
		NoExceptions();
	}

	// A reroll for 30 light, applied with Change (stats recomputed), too little light asks for
	// more, an ad reroll counts up to the daily limit of 5.
	[Fact]
	public void AttributeRerollIsBoughtAndApplied()
	{
		GameScene scene = Start();
		PlayerPrefs.SetInt("UITeach", 1);
		CharacterCtrl c = OpenCharacter(scene);
		AttributeCtrl a = null;
		Engine.Load(() => a = Wire<AttributeCtrl>(scene.Screens[(int)GameManager.SceneName.Attribute]));
		// A reroll costs 30: 40 leaves 10, and the second ReLoad with 10 opens the tip with TipID
		// 1 and takes nothing.
		GameData.LightNum = 40;
		c.gameObject.SendMessage("ShowAttribute", Item("Attribute1"));
		Assert.Equal(GameManager.SceneName.Attribute, GameManager.CurrentScene);
		Assert.Equal("(0/5)", a.RefreshCount.text);
		Assert.Equal(LanguageManager.Array[43][0], a.InfoT[0].text);
		a.gameObject.SendMessage("ReLoad");
		Assert.Equal(10, GameData.LightNum);
		Assert.True(a.AttriNext.activeSelf && !a.BtChange.activeSelf);
		// BtChange appears only after 0.6 s.
		Run(0.6f);
		Assert.True(a.BtChange.activeSelf);
		a.gameObject.SendMessage("Change");
		Assert.Equal(2, PlayerPrefs.GetInt("0Attribute1", 0));
		Assert.Equal("A12", GameData.CurrentAttribute[1]);
		Assert.Equal("暴击率:25%", c.Crit.text);
		Assert.False(a.BtChange.activeSelf);
		a.gameObject.SendMessage("ReLoad");
		Assert.Equal(1, PromptCtrl.TipID);
		Assert.Equal(GameManager.SceneName.Prompt, GameManager.CurrentScene);
		Assert.Equal(10, GameData.LightNum);

		TJSDK ads = TJSingleton<TJSDK>.Instance;
		ads.IncentWatched = true;
		a.gameObject.SendMessage("ADReLoad");
		Assert.Equal("(1/5)", a.RefreshCount.text);
		Assert.True(a.BtChange.activeSelf);
		// At the daily limit of 5, ADReLoad shows no video, so IncentCount stays 1.
		GameManager.RefreshAdCount = 5;
		a.gameObject.SendMessage("ADReLoad");
		Assert.Equal(1, ads.IncentCount);
		NoExceptions();
	}

	// One light short asks for light, the price opens the purchase and Buy takes exactly
	// it; roles not for sale show their own tip.
	[Fact]
	public void RolePricesMatchWhatBuyTakes()
	{
		CharacterCtrl c = OpenCharacter(Start());
		// Index 0 is unused. A positive price is in light; a negative one is minus the tip shown
		// for a role not for sale, e.g. -2 gives TipID 2. Role 2 at 150: 149 light gives TipID 1,
		// and 150 buys it down to 0.
		int[] prices = { 0, 100, 150, -2, -3, 200, 250, -2, -4, 300, 350, -2, -4 };
		for (int id = 1; id <= 12; id++)
		{
			GameData.LightNum = prices[id] - 1;
			c.gameObject.SendMessage("ChooseRole", Item("Role" + id));
			Assert.Equal(prices[id] > 0 ? 1 : -prices[id], PromptCtrl.TipID);
			GameManager.Instance.CloseScene(GameManager.SceneName.Prompt);
			if (prices[id] > 0)
			{
				GameData.LightNum = prices[id];
				c.gameObject.SendMessage("ChooseRole", Item("Role" + id));
				Assert.Equal(id, PromptCtrl.RoleID);
				c.gameObject.SendMessage("Buy");
				Assert.Equal(0, GameData.LightNum);
				Assert.Equal(id.ToString(), GameData.RoleID);
			}
			// Cleared so a stale TipID cannot pass the next role's check.
			PromptCtrl.TipID = 0;
		}
		// Every Prompt was closed, so only these two screens remain.
		Assert.Equal(new[] { GameManager.SceneName.Adventure, GameManager.SceneName.Character }, GameManager.SceneList);
		NoExceptions();
	}

	// Rerolls for light and by ad give levels 1 to 3, mostly 1, ids in their style's range
	// (S 1-4, A and B 1-10, C 1-7, shown by the icon sprite) and a text for every outcome.
	[Fact]
	public void RerollsStayInTheirStyleRanges()
	{
		GameScene scene = Start();
		PlayerPrefs.SetInt("UITeach", 1);
		PlayerPrefs.SetString("Role6", "1");
		CharacterCtrl c = OpenCharacter(scene);
		c.gameObject.SendMessage("ChooseRole", Item("Role6"));
		AttributeCtrl a = null;
		Engine.Load(() => a = Wire<AttributeCtrl>(scene.Screens[(int)GameManager.SceneName.Attribute]));
		// Icon sprite ids per slot: slot 0 is 28-31, slot 1 is 1-10, slot 2 is 11-20, slot 3 is
		// 21-27.
		int[] first = { 28, 1, 11, 21 };
		int[] count = { 4, 10, 10, 7 };
		int[,] levels = new int[2, 6];
		// 18000 = 4 slots × 150 paid rerolls × 30 light, so the light ends at exactly 0.
		GameData.LightNum = 4 * 150 * 30;
		for (int slot = 0; slot < 4; slot++)
		{
			c.gameObject.SendMessage("ShowAttribute", Item("Attribute" + slot));
			SortedSet<int>[] icons = { new SortedSet<int>(), new SortedSet<int>() };
			for (int i = 0; i < 300; i++)
			{
				// Even runs pay with light; odd runs call the ad callback directly: 150 of each
				// per slot.
				if (i % 2 == 0)
				{
					a.gameObject.SendMessage("ReLoad");
				}
				else
				{
					a.AdvCallBack();
				}
				icons[i % 2].Add(a.Icon[1].spriteId);
				// Levels are counted only for slots 0 to 2: 3 × 150 = 450 per way of rerolling.
				levels[i % 2, a.Attri[1].spriteId] += slot < 3 ? 1 : 0;
				Assert.False(string.IsNullOrEmpty(a.InfoT[1].text));
			}
			Assert.Equal(Enumerable.Range(first[slot], count[slot]), icons[0]);
			Assert.Equal(icons[0], icons[1]);
			a.gameObject.SendMessage("CloseCurrentScene");
		}
		for (int p = 0; p < 2; p++)
		{
			// Sprite 3 must exceed 70% of 450 (315); sprites 3 to 5 must hold every outcome.
			Assert.True(levels[p, 3] > 0.7f * 450 && levels[p, 4] > 0 && levels[p, 5] > 0 && levels[p, 3] + levels[p, 4] + levels[p, 5] == 450);
		}
		Assert.Equal(0, GameData.LightNum);
		NoExceptions();
	}
}
