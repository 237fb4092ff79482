/*
 * Drives the main player through on-screen touches and keys, then checks movement, skills, saving
 * and scene changes. Each test calls Begin first to fill the scene and player fields the helpers
 * share. A touch is always Press, optionally Move, then Send: Press places the touch and sends the
 * down message, Move shifts it and steps one frame, and Send delivers the release. Asserts read
 * the rigidbody, magic and the crash, drop and flutter timers, which the tests expect to read -10
 * when no such move is running.
 */
using UnityEngine;
using Xunit;

public class ControlTests : GameTest
{
	GameScene scene;
	Player p;

	/// <summary>
	/// Start builds the scene and runs 3.5 s of frames before the main player is read, so p belongs
	/// to that scene.
	/// </summary>
	void Begin()
	{
		scene = Start();
		p = GameData.MainPlayer;
	}

	// Presses the UI item (0 left stick, 1 right button, 2 whole screen) at x, y.
	tk2dUIItem Press(int button, string message, float x, float y)
	{
		tk2dUIItem item = scene.Buttons[button].GetComponent<tk2dUIItem>();
		// The position is set before the message so the down handler reads the new point.
		item.Touch.position = new Vector2(x, y);
		// The item is the message argument and the same object Move later shifts, so the handler
		// follows this touch until Send releases it.
		scene.UI.gameObject.SendMessage(message, item);
		return item;
	}

	// Moves the touch and runs a frame.
	static void Move(tk2dUIItem item, float x, float y)
	{
		item.Touch.position = new Vector2(x, y);
		// Without this frame the UI never reads the moved point, and the swipe counts as unmoved
		// when released.
		Engine.Step(0.02f);
	}

	void Send(string message)
	{
		scene.UI.gameObject.SendMessage(message);
	}

	// Swipes the left stick up by dy pixels and lets go.
	void UpSwipe(float dy)
	{
		// Press at (100, 100), one frame at 100 + dy, release: UpSwipe(60) stays at the limit,
		// which does not count, while UpSwipe(70) passes it.
		Move(Press(0, "LeftDown", 100f, 100f), 100f, 100f + dy);
		Send("LeftUp");
	}

	// The stick and A/D turn and walk the player; an up-swipe saves at a save point, else opens the menu.
	[Fact]
	public void StickAndKeysWalkAndUpSwipeSaves()
	{
		Begin();
		SavePoint save = null;
		Engine.Load(() =>
		{
			save = Object("SavePoint", typeof(Animation), typeof(SavePoint)).GetComponent<SavePoint>();
			save.White = Object("White", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			save.Black = Object("Black", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			save.Smoke = Object("Smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			save.SaveTeach = Object("SaveTeach", typeof(BoxCollider));
		});
		// Entering the save point's trigger makes the next up-swipe save instead of opening the
		// menu.
		save.gameObject.SendMessage("OnTriggerEnter", p.collider);
		p.CurrentHp = 1;
		UpSwipe(70f);
		// Saving sets SaveID to 1, clears CurrentSaveID to -1 and refills HP from 1 to 3; with
		// CurrentSaveID cleared, the next swipe opens the menu.
		Assert.True(GameData.SaveID == 1 && SavePoint.CurrentSaveID == -1 && p.CurrentHp == 3);
		PlotManager.PlotID = 7;
		UpSwipe(70f);
		Assert.Equal(GameManager.SceneName.Menu, GameManager.CurrentScene);
		Send("CloseCurrentScene");
		tk2dUIItem stick = Press(0, "LeftDown", 100f, 100f);
		// 40 px left of the press turns left at -1.6; 60 px reaches -2, the same speed the A key
		// gives.
		Move(stick, 60f, 100f);
		Assert.True(scene.UI.LeftRange.activeSelf && p.Direction == -1);
		Assert.Equal(-1.6f, p.rigidbody.velocity.x, 3);
		Assert.Equal(-0.496f, scene.UI.LeftPoint.transform.localPosition.x, 3);
		Move(stick, 40f, 100f);
		Assert.Equal(-2f, p.rigidbody.velocity.x, 3);
		Assert.Equal(11, scene.UI.LeftPoint.spriteId);
		// Release hides the stick range and returns its point to x 0.
		Send("LeftUp");
		Assert.False(scene.UI.LeftRange.activeSelf);
		Assert.Equal(0f, scene.UI.LeftPoint.transform.localPosition.x);
		Input.Press(KeyCode.D);
		Run(0.1f);
		Assert.True(p.Direction == 1 && p.rigidbody.velocity.x == 2f);
		Input.Release(KeyCode.D);
		Input.Press(KeyCode.A);
		Run(0.1f);
		Assert.True(p.Direction == -1 && p.rigidbody.velocity.x == -2f);
		NoExceptions();
	}

	// J and a short right press fly on magic, a long press jumps, swipes do the equipped skill.
	[Fact]
	public void PressesFlyJumpAndSwipesDoTheSkill()
	{
		Begin();
		p.MagicMax = 5;
		p.MagicNum = 5;
		Input.Press(KeyCode.J);
		// One frame of J spends one magic and flies at (2.5, 5.5).
		Engine.Step(0.02f);
		Assert.True(p.MagicNum == 4 && !p.bo_onland);
		Assert.Equal(new Vector3(2.5f, 5.5f, 0f), p.rigidbody.velocity);
		// A one-frame press counts as short, so its release flies too: magic 4 to 3, y 5.5.
		Press(1, "RightDown", 800f, 100f);
		Engine.Step(0.02f);
		Send("RightUp");
		Assert.True(p.MagicNum == 3 && p.rigidbody.velocity.y == 5.5f);
		GameData.SkillInfo = new Vector2(1f, 0f);
		// On the ground with both land triggers set, a long press jumps instead of flying.
		p.TriggerLandL = p.TriggerLandR = p.bo_onland = true;
		Press(1, "RightDown", 800f, 100f);
		Run(1.1f);
		// Read after the hold, so later checks count each skill's single cost from here.
		int magic = p.MagicNum;
		Send("RightUp");
		Assert.True(p.MagicNum == magic - 1 && p.rigidbody.velocity.y == 9f && !p.bo_onland);
		GameData.SkillInfo = new Vector2(2f, 0f);
		Move(Press(1, "RightDown", 800f, 100f), 870f, 100f);
		Send("RightUp");
		Assert.True(p.MagicNum == magic - 2 && p.rigidbody.velocity == new Vector3(12f, 0f, 0f) && p.timeCrash > 0);
		GameData.SkillInfo = new Vector2(3f, 0f);
		// Skill 3 takes a down swipe, y 100 to 30, and drops at -12 or faster.
		Move(Press(1, "RightDown", 800f, 100f), 800f, 30f);
		Send("RightUp");
		Assert.True(p.MagicNum == magic - 3 && p.DropTime >= 0 && p.rigidbody.velocity.y <= -12f);
		GameData.SkillInfo = new Vector2(4f, 0f);
		p.MagicNum = 2;
		// Skill 4 takes an up swipe; one more frame leaves a flutter timer just under 1 and
		// velocity (2, -0.6).
		Move(Press(1, "RightDown", 800f, 100f), 800f, 170f);
		Engine.Step(0.02f);
		Assert.True(p.MagicNum == 1 && p.FlutterTime > 0.9f && p.FlutterTime < 1f);
		Assert.Equal(new Vector3(2f, -0.6f, 0f), p.rigidbody.velocity);
		Send("RightUp");
		Assert.Equal(-10f, p.FlutterTime);
		NoExceptions();
	}

	// The first double fly: with the story's PlotManager on, its text mesh types the tutorial.
	[Fact]
	public void FirstDoubleFlyTypesTheTutorial()
	{
		Begin();
		PlotManager plot = null;
		Engine.Load(() =>
		{
			plot = Object("PlotManager", typeof(PlotManager)).GetComponent<PlotManager>();
			plot.PlotObj = new GameObject[] { Object("Plot1") };
			plot.Stone = Object("Stone");
			plot.BlackSmoke = Object("BlackSmoke");
			plot.SmokeLimit = Object("SmokeLimit");
			plot.t = Object("Text", typeof(TextMesh)).GetComponent<TextMesh>();
		});
		p.MagicMax = 2;
		p.MagicNum = 2;
		Press(1, "RightDown", 800f, 100f);
		Engine.Step(0.02f);
		Send("RightUp");
		// 3 s lets the text finish; it then holds entry 9 in the current language, Click shows and
		// DoubleFly is 1.
		Run(3f);
		Assert.Equal(LanguageManager.Array[9][LanguageManager.LanguageID], plot.t.text);
		Assert.True(scene.UI.Click.activeSelf && PlayerPrefs.GetInt("DoubleFly", 0) == 1);
		// The next press releases at once, hides Click, moves DoubleFly to 2 and still flies.
		Press(1, "RightDown", 800f, 100f);
		Send("RightUp");
		Assert.True(!scene.UI.Click.activeSelf && PlayerPrefs.GetInt("DoubleFly", 0) == 2 && p.rigidbody.velocity.y == 5.5f);
		NoExceptions();
	}

	// The screen point (64 pixels a unit) of the world point the player's position plus dx, dy.
	Vector2 Screen(float dx, float dy)
	{
		Vector3 c = Camera.main.transform.position;
		Vector3 q = p.transform.position;
		// The camera's position maps to (480, 320); one unit right of it gives x 544.
		return new Vector2((q.x + dx - c.x) * 64f + 480f, (q.y + dy - c.y) * 64f + 320f);
	}

	// During a hover crash a touch anywhere draws the aim line and the release crashes toward it.
	[Fact]
	public void TouchAimsAndCrashesTowardIt()
	{
		Begin();
		GameEventManager.TriggerCrash(GameData.MainPlayerID, 1f, 0f, 0f);
		// Starting a crash enables the whole-screen button the aiming touch needs.
		Assert.True(scene.Buttons[2].collider.enabled);
		Vector2 at = Screen(1f, 1f);
		Press(2, "AllScreenDown", at.x, at.y);
		Engine.Step(0.02f);
		LineRenderer line = scene.UI.CrashTarget;
		Vector3 q = p.transform.position;
		Assert.True(line.gameObject.activeSelf);
		Assert.Equal(new Vector3(q.x + 1f, q.y + 1f, -5f), line.GetPosition(0));
		Assert.Equal(new Vector3(q.x, q.y, -5f), line.GetPosition(1));
		Send("AllScreenUp");
		Assert.False(line.gameObject.activeSelf || scene.Buttons[2].collider.enabled);
		// Velocity is 12 toward the touch and the time is distance over speed: 1.414 / 12 ≈ 0.118
		// s.
		Assert.Equal(new Vector3(1f, 1f, 0f).normalized * 12f, p.rigidbody.velocity);
		Assert.Equal((float)System.Math.Sqrt(2) / 12f, p.timeCrash, 4);
		NoExceptions();
	}

	// The up-swipe needs > 60 px, plot > 6, no speed, no enemy, no slide; after a save: statistics.
	[Fact]
	public void UpSwipeOpensOnlyWhenAllowed()
	{
		Begin();
		PlotManager.PlotID = 7;
		// Each blocked swipe leaves the scene on Adventure, checked once after the plot-6 try.
		UpSwipe(60f);
		p.Enemy.Add(scene.RoleInfo);
		UpSwipe(70f);
		p.Enemy.Clear();
		p.rigidbody.velocity = new Vector3(0.1f, 0f, 0f);
		UpSwipe(70f);
		p.rigidbody.velocity = Vector3.zero;
		tk2dUIItem stick = Press(0, "LeftDown", 100f, 100f);
		// A slide: 50 px right walks the player, then 70 px up; velocity is zeroed between moves
		// so only the slide blocks the swipe.
		Move(stick, 150f, 100f);
		p.rigidbody.velocity = Vector3.zero;
		Move(stick, 150f, 170f);
		Send("LeftUp");
		p.rigidbody.velocity = Vector3.zero;
		PlotManager.PlotID = 6;
		UpSwipe(70f);
		Assert.Equal(GameManager.SceneName.Adventure, GameManager.CurrentScene);
		PlotManager.PlotID = 7;
		SavePoint.bo_Statistical = true;
		UpSwipe(70f);
		Assert.Equal(GameManager.SceneName.Statistical, GameManager.CurrentScene);
		NoExceptions();
	}

	// Flying needs magic; a skill swipe needs > 60 px, magic, that skill, not both feet on ground.
	[Fact]
	public void SkillsNeedMagicAndTheirSwipe()
	{
		Begin();
		GameData.SkillInfo = new Vector2(2f, 0f);
		Input.Press(KeyCode.J);
		Engine.Step(0.02f);
		Assert.True(p.bo_onland && p.rigidbody.velocity.y < 0f);
		p.MagicMax = 3;
		p.MagicNum = 3;
		p.TriggerLandL = p.TriggerLandR = true;
		Move(Press(1, "RightDown", 800f, 100f), 870f, 100f);
		p.TriggerLandL = p.TriggerLandR = false;
		tk2dUIItem right = Press(1, "RightDown", 800f, 100f);
		// Distance counts from the press at 800: 60 px does nothing, 61 px crashes and spends one
		// magic.
		Move(right, 860f, 100f);
		Assert.True(p.MagicNum == 3 && p.timeCrash == -10f);
		Move(right, 861f, 100f);
		Assert.True(p.MagicNum == 2 && p.timeCrash > 0f);
		GameData.SkillInfo = new Vector2(3f, 0f);
		// With skill 3 equipped a right swipe does not crash.
		Move(Press(1, "RightDown", 800f, 100f), 870f, 100f);
		Assert.True(p.MagicNum == 2 && p.timeCrash == -10f);
		p.MagicNum = 0;
		Move(Press(1, "RightDown", 800f, 100f), 800f, 30f);
		Assert.Equal(-10f, p.DropTime);
		NoExceptions();
	}

	// No aim or crash without a crash going; a far touch aims 2 units out, crashes 2 / speedCrash.
	[Fact]
	public void FarAimIsClampedAndNeedsACrash()
	{
		Begin();
		// (-6, 8) is 10 units from the player.
		Vector2 at = Screen(-6f, 8f);
		Press(2, "AllScreenDown", at.x, at.y);
		Engine.Step(0.02f);
		Assert.False(scene.UI.CrashTarget.gameObject.activeSelf);
		Send("AllScreenUp");
		Assert.Equal(-10f, p.timeCrash);
		GameEventManager.TriggerCrash(GameData.MainPlayerID, 1f, 0f, 0f);
		Press(2, "AllScreenDown", at.x, at.y);
		Engine.Step(0.02f);
		Vector3 q = p.transform.position;
		// The aim keeps its direction but is clamped to 2 units: (-6, 8) / 10 * 2 = (-1.2, 1.6).
		Assert.Equal(new Vector3(q.x - 1.2f, q.y + 1.6f, -5f), scene.UI.CrashTarget.GetPosition(0));
		Send("AllScreenUp");
		Assert.Equal(2f / 12f, p.timeCrash, 4);
		// Velocity is the unit direction times 12: (-0.6, 0.8) * 12.
		Assert.Equal(new Vector3(-7.2f, 9.6f, 0f), p.rigidbody.velocity);
		NoExceptions();
	}
}
