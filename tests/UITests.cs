/*
 * Checks language switching, the tutorial steps across the Character and Attribute screens, and
 * the daily reset of ad counts. Text reads a string from the language table for the current
 * language. Wire creates an object with a box collider, parents it when a parent is given, and
 * hands it to CharacterTests.Wire. The tutorial's progress is carried by messages to the
 * controllers and by the UITeach pref, so each step depends on the ones before it.
 */
using System;
using UnityEngine;
using Xunit;

public class UITests : GameTest
{
	static string Text(int id)
	{
		// id picks the row and LanguageID the column, so the same id gives other text once another
		// language is chosen.
		return LanguageManager.Array[id][LanguageManager.LanguageID];
	}

	static T Wire<T>(GameObject parent, string name) where T : MonoBehaviour
	{
		GameObject o = Object(name, typeof(BoxCollider));
		// With a null parent the object stays at the scene root, as UITeach3 is built.
		if (parent != null)
		{
			o.transform.parent = parent.transform;
		}
		return CharacterTests.Wire<T>(o);
	}

	// The table loads; choosing English relabels an enabled LanguageText (and its size), moves
	// its LanguagePos, and the next loading label is English.
	[Fact]
	public void ChoosingALanguageRelabelsTheUI()
	{
		GameScene scene = Start();
		LanguageText label = null;
		Engine.Load(() =>
		{
			label = Object("Label", typeof(TextMesh), typeof(LanguageText), typeof(LanguagePos)).GetComponent<LanguageText>();
			// With ID 27 and DoubleLine the label shows rows 27 and 28 joined by a newline; for
			// language 1, ChangeSize and LanguagePos give font size 30 and local position (1, 2,
			// 0).
			label.ID = 27;
			label.DoubleLine = label.ChangeSize = true;
			label.SizeNum[1] = 30;
			label.GetComponent<LanguagePos>().pos[1] = new Vector3(1f, 2f, 0f);
		});
		TextMesh text = label.GetComponent<TextMesh>();
		// Rows are indexed by language column, so row 146 has 13 columns.
		Assert.Equal(13, LanguageManager.Array[146].Length);
		Assert.Equal(Text(27) + "\n" + Text(28), text.text);
		// Item("1") picks language 1, which the next asserts read as column 1.
		GameObject.Find("LanguageManager").SendMessage("ChooseLanguage", CharacterTests.Item("1"));
		Assert.Equal(LanguageManager.Array[27][1] + "\n" + LanguageManager.Array[28][1], text.text);
		Assert.NotEqual(LanguageManager.Array[27][0], LanguageManager.Array[27][1]);
		Assert.Equal(30, text.fontSize);
		Assert.Equal(new Vector3(1f, 2f, 0f), label.transform.localPosition);
		scene.UI.gameObject.SendMessage("ChangeToAdventure");
		Run(0.1f);
		Assert.StartsWith("Loading…\n", GameObject.Find("LoadText").GetComponent<TextMesh>().text);
		NoExceptions();
	}

	// UITeach's steps on the Character screen, UITeach2's on the Attribute screen (the first draw
	// is free), UITeach3 after closing, its last step ends the tutorial: UIKey shows, rerolls cost light.
	[Fact]
	public void TutorialsWalkThroughTheCharacterScreens()
	{
		GameScene scene = Start();
		GameObject character = scene.Screens[(int)GameManager.SceneName.Character];
		CharacterCtrl c = null;
		AttributeCtrl a = null;
		UITeach t1 = null;
		UITeach2 t2 = null;
		UITeach3 t3 = null;
		GameObject key = null;
		Engine.Load(() =>
		{
			c = CharacterTests.Wire<CharacterCtrl>(character);
			a = CharacterTests.Wire<AttributeCtrl>(scene.Screens[(int)GameManager.SceneName.Attribute]);
			t1 = Wire<UITeach>(character, "UITeach");
			t2 = Wire<UITeach2>(a.gameObject, "UITeach2");
			t3 = Wire<UITeach3>(null, "UITeach3");
			key = Object("UIKey", typeof(UIKey));
		});
		// Before any tutorial step, UIKey is hidden and UITeach3's text is empty.
		Run(0.02f);
		Assert.False(key.activeSelf);
		Assert.Equal("", t3.t.text);
		scene.UI.gameObject.SendMessage("OpenCharacter");
		Assert.Equal(Text(136), t1.Tip.text);
		Assert.False(t1.ClickHand.activeSelf);
		// A click straight after opening leaves tip 136; five clicks 1 s apart step it to 141, so
		// each step accepts a click only after some delay.
		t1.gameObject.SendMessage("Click");
		Assert.Equal(Text(136), t1.Tip.text);
		for (int i = 0; i < 5; i++)
		{
			Run(1f);
			t1.gameObject.SendMessage("Click");
		}
		Assert.Equal(Text(141), t1.Tip.text);
		Assert.True(t1.ClickHand.activeSelf && t1.Col.activeSelf && !t1.collider.enabled);

		c.gameObject.SendMessage("ShowAttribute", CharacterTests.Item("Attribute0"));
		Assert.False(t1.mask.gameObject.activeSelf);
		Assert.Equal(Text(142) + "\n" + Text(143), t2.Tip.text);
		// The first ReLoad is free and moves the tip to 144; after 0.6 s, Change moves it to 145.
		a.gameObject.SendMessage("ReLoad");
		Assert.Equal(Text(144), t2.Tip.text);
		Assert.Equal(GameManager.SceneName.Attribute, GameManager.CurrentScene);
		Run(0.6f);
		a.gameObject.SendMessage("Change");
		Assert.Equal(Text(145), t2.Tip.text);
		Assert.True(t2.collider.enabled && !t2.Col.activeSelf);
		a.gameObject.SendMessage("CloseCurrentScene");
		Assert.True(t1.ClickHand.activeSelf && t1.mask.gameObject.activeSelf);
		c.gameObject.SendMessage("CloseCurrentScene");
		Assert.Equal(Text(146), t3.t.text);
		// xUnit's third argument here is a precision, so the values are compared to 3 decimal
		// places.
		Assert.Equal(-0.159f, t3.ClickPos.transform.localPosition.y, 3);

		// Finishing the tutorial stores the UITeach pref; on the next opening a fresh UIKey shows
		// and UITeach stays off.
		Assert.True(PlayerPrefs.HasKey("UITeach"));
		Engine.Load(() => key = Object("UIKey", typeof(UIKey)));
		scene.UI.gameObject.SendMessage("OpenCharacter");
		Run(0.02f);
		Assert.True(key.activeSelf);
		Assert.False(t1.gameObject.activeSelf);
		// With the tutorial over, a reroll costs light: 40 falls to 10, a cost of 30.
		GameData.LightNum = 40;
		c.gameObject.SendMessage("ShowAttribute", CharacterTests.Item("Attribute0"));
		a.gameObject.SendMessage("ReLoad");
		Assert.Equal(10, GameData.LightNum);
		NoExceptions();
	}

	// GameManager.Awake checks the day: a new day resets the ad counts, the same day keeps them.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NewDayResetsAdCounts(bool newDay)
	{
		// Year times 1000 plus day of year, so day 45 of year Y gives Y*1000 + 45.
		int today = DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear;
		// today % 28 + 1 lies between 1 and 28, while today is at least 1001, so the new-day value
		// never equals today.
		PlayerPrefs.SetInt("NewDay", newDay ? today % 28 + 1 : today);
		GameManager.GoldAdCount = 3;
		GameManager.RefreshAdCount = 5;
		// Building the scene is enough to run the check; in both cases the stored day becomes
		// today.
		GameScene.Build();
		Assert.Equal(newDay ? 0 : 3, GameManager.GoldAdCount);
		Assert.Equal(newDay ? 0 : 5, GameManager.RefreshAdCount);
		Assert.Equal(today, PlayerPrefs.GetInt("NewDay", 0));
	}
}
