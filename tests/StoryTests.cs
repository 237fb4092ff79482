/*
 * Plays the story plots, the flower quest, the monster-steering plot and the camera's following
 * and cutscene moves by firing plot events, sending trigger messages and advancing time with Run.
 * Plots builds the PlotManager a level needs inside Engine.Load, with the helper as its AI player.
 * Open reads whether a control button's collider is enabled, which is how these checks tell
 * whether control has been handed back. Many assertions read static flags such as
 * PlotManager.bo_Plot, CameraCtrl.bo_move and QuestTrigger.bo_quest, so each test depends on what
 * its own Start and events set.
 */
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
	// The story objects a level holds: PlotManager with its eight bubbles, stone, smokes and text.
	static PlotManager Plots()
	{
		PlotManager pm = null;
		Engine.Load(() =>
		{
			pm = Object("PlotManager", typeof(Animation)).AddComponent<PlotManager>();
			// The helper is found by name among active objects, so Plots only works after Start
			// has built the scene.
			pm.AIPlayer = GameObject.Find("Helper").GetComponent<Player>();
			// Plot n shows PlotObj[n] and hides PlotObj[n-1]: plot 1 shows index 1, the object
			// named Plot2, and hides Plot1.
			pm.PlotObj = new GameObject[8];
			for (int i = 0; i < 8; i++)
			{
				pm.PlotObj[i] = new GameObject("Plot" + (i + 1));
			}
			pm.Stone = new GameObject("Stone");
			pm.BlackSmoke = new GameObject("BlackSmoke");
			pm.SmokeLimit = new GameObject("SmokeLimit");
			pm.t = Object("PlotText", typeof(TextMesh)).GetComponent<TextMesh>();
		});
		return pm;
	}

	static bool Open(GameScene scene, int button)
	{
		// A button counts as open while its collider is enabled; indices follow the order of
		// scene.Buttons.
		return scene.Buttons[button].collider.enabled;
	}

	// The first save starts plot 1; dashing into plot trigger 1 ends it and plays plot 2 through.
	[Fact]
	public void PlotsOneAndTwoPlayThrough()
	{
		GameScene scene = Start();
		PlotManager pm = Plots();
		PlotTrigger trigger = null;
		Engine.Load(() =>
		{
			trigger = Object("PlotTrigger1", typeof(BoxCollider)).AddComponent<PlotTrigger>();
			trigger.PlotID = 1;
		});
		Player p = GameData.MainPlayer, helper = pm.AIPlayer;
		// Plot 1 takes control: the player walks under AI toward x 46.4, and buttons 0 and 1
		// close.
		GameEventManager.TriggerPlot(1); // as the first save does
		Assert.True(PlotManager.bo_Plot && p.bo_AI && !Open(scene, 0) && !Open(scene, 1));
		Assert.Equal(46.4f, p.AITargetPos);
		Assert.True(!pm.PlotObj[0].activeSelf && pm.PlotObj[1].activeSelf);
		// After 5 s the AI has let go, button 2 is open and save point 1 is selected.
		Run(5f);
		Assert.True(!p.bo_AI && Open(scene, 2) && SavePoint.CurrentSaveID == 1);
		// Touching plot trigger 1 disables it and button 2 at once; 4.8 s later plot 2 sends the
		// helper toward 54.3, and 1 s after that the player toward 53.1.
		trigger.gameObject.SendMessage("OnTriggerEnter", p.collider);
		Assert.False(trigger.collider.enabled || Open(scene, 2));
		Run(4.8f);
		Assert.True(PlotManager.PlotID == 2 && pm.PlotObj[2].activeSelf && helper.AITargetPos == 54.3f);
		Run(1f);
		Assert.True(p.bo_AI && p.AITargetPos == 53.1f);
		// After 7 s plot 2 is over and the helper heads back to 28 while the camera is still held;
		// after 4.5 s more the camera, buttons 0 and 1 and the smoke limit return.
		Run(7f);
		Assert.True(!PlotManager.bo_Plot && !p.bo_AI && helper.AITargetPos == 28f && !CameraCtrl.bo_move);
		Run(4.5f);
		Assert.True(CameraCtrl.bo_move && Open(scene, 0) && Open(scene, 1) && pm.SmokeLimit.activeSelf);
		NoExceptions();
	}

	// Quest 1 warns while the flower's purify point stands; once it is gone it purifies the flower.
	[Fact]
	public void QuestOneWarnsThenPurifies()
	{
		GameScene scene = Start();
		PollutedFlower flower = null;
		QuestTrigger quest = null;
		Engine.Load(() =>
		{
			flower = Object("Flower", typeof(SpriteRenderer)).AddComponent<PollutedFlower>();
			flower.PurifyPoint = new GameObject("PurifyPoint");
			flower.BlackSmole = Object("BlackSmoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			flower.LightPoint = Object("LightPoint", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			flower.SunShine = Object("SunShine", typeof(tk2dClippedSprite)).GetComponent<tk2dClippedSprite>();
			quest = Object("Quest", typeof(BoxCollider)).AddComponent<QuestTrigger>();
			quest.QuestID = "1";
			quest.Tips = Object("Tips", typeof(TextMesh)).GetComponent<TextMesh>();
			quest.QuestPic = Object("QuestPic", typeof(Renderer));
		});
		// The flower starts polluted: red channel under 0.55, black smoke active, quest collider
		// on and tips fully transparent.
		SpriteRenderer look = flower.GetComponent<SpriteRenderer>();
		Material tips = quest.Tips.renderer.material;
		Assert.True(look.color.r < 0.55f && flower.BlackSmole.gameObject.activeSelf && quest.collider.enabled && tips.color.a == 0f);
		// While the purify point is active, entering the quest only warns: the camera is held and
		// button 0 closes.
		quest.gameObject.SendMessage("OnTriggerEnter", GameData.MainPlayer.collider);
		Assert.True(QuestTrigger.bo_quest && !CameraCtrl.bo_move && !Open(scene, 0));
		// After 4.4 s the tips are fully opaque and the camera sits at (57.15, -6.9, -10); 2.5 s
		// later everything is released, the tips are transparent again and no Quest1 pref is
		// saved.
		Run(4.4f);
		Assert.Equal(1f, tips.color.a);
		Assert.Equal(new Vector3(57.15f, -6.9f, -10f), scene.GameCamera.transform.position);
		Run(2.5f);
		Assert.True(!QuestTrigger.bo_quest && CameraCtrl.bo_move && Open(scene, 0) && tips.color.a == 0f);
		Assert.False(PlayerPrefs.HasKey("Quest1"));
		// Deactivating the purify point switches the same trigger to purifying: 5.1 s later Quest1
		// is saved and the flower's red channel is 1.
		flower.PurifyPoint.SetActive(false);
		quest.gameObject.SendMessage("OnTriggerEnter", GameData.MainPlayer.collider);
		Run(5.1f);
		Assert.True(PlayerPrefs.HasKey("Quest1") && look.color.r == 1f);
		Assert.True(flower.LightPoint.isPlaying && !flower.BlackSmole.isPlaying);
		// The black smoke stops playing first; its object is deactivated only after 4.3 s more.
		Run(4.3f);
		Assert.True(!QuestTrigger.bo_quest && CameraCtrl.bo_move && !flower.BlackSmole.gameObject.activeSelf);
		NoExceptions();
	}

	// In plot 8 the left stick steers the monster (the camera follows it); past x 42.5 the plot ends.
	[Fact]
	public void SteeringTheMonsterEndsPlotEight()
	{
		GameScene scene = Start();
		Monster1 monster = null;
		Engine.Load(() =>
		{
			Monster1Anim anim = Object("Monster1").AddComponent<Monster1Anim>();
			anim.TexturePath = "Monster1";
			monster = anim.gameObject.AddComponent<Monster1>();
			// The monster starts at x 40.8, which is 1.7 short of the 42.5 line that ends the
			// plot.
			monster.transform.position = new Vector3(40.8f, 0f, 0f);
			monster.Stone = Object("Stone", typeof(Animation));
		});
		PlotManager pm = Plots(); // after the monster: it must hear plot 8 before bo_Plot is set
		GameEventManager.TriggerPlot(8);
		// 10.1 s into plot 8 the monster can be steered, the camera follows and button 0 is open,
		// while the Stone's Plot8 animation is held at speed 0.
		Run(10.1f);
		Assert.True(UIEvents.bo_CtrlMonster && CameraCtrl.bo_move && Open(scene, 0));
		Assert.Equal(0f, monster.Stone.animation["Plot8"].speed);
		tk2dUIItem stick = scene.Buttons[0].GetComponent<tk2dUIItem>();
		// Pressed at x 100 and held at x 160, the stick is pushed 60 pixels right, which gives
		// MonsterDirection 1.
		stick.Touch.position = new Vector2(100f, 100f);
		scene.UI.gameObject.SendMessage("LeftDown", stick);
		stick.Touch.position = new Vector2(160f, 100f);
		Run(1f);
		float x = monster.transform.position.x;
		Assert.True(UIEvents.MonsterDirection == 1 && x > 40.8f);
		// The player trails the monster by 0.55 and the camera leads it by 4, within 0.02: with
		// the monster at 41.5, the target is 40.95 and the camera is at 45.5.
		Assert.Equal(x - 0.55f, GameData.MainPlayer.AITargetPos, 0.02f);
		Assert.Equal(x + 4f, scene.GameCamera.transform.position.x, 0.02f);
		// 6 s more carries it past 42.5, and steering, camera following and button 0 stop; 11.5 s
		// later PlotID 8 is saved, the black smoke is gone and button 2 is open.
		Run(6f);
		Assert.True(monster.transform.position.x > 42.5f && !UIEvents.bo_CtrlMonster && !CameraCtrl.bo_move && !Open(scene, 0));
		Run(11.5f);
		Assert.True(PlayerPrefs.GetInt("PlotID", 0) == 8 && !pm.BlackSmoke.activeSelf && Open(scene, 2));
		NoExceptions();
	}

	// A plot trigger is armed only for a plot still ahead and fires for the main player only;
	// plots 3 (short, or the flower's text when two magic), 4 and 5 end by handing the controls back.
	[Theory]
	[InlineData(3, 0, 0.1f)]
	[InlineData(3, 2, 8.1f)]
	[InlineData(4, 0, 19.3f)]
	[InlineData(5, 0, 9.1f)]
	public void PlotTriggersStartPlotsThatHandControlBack(int id, int magic, float seconds)
	{
		GameScene scene = Start();
		// PlotID is set to the plot before the one under test before the triggers exist, so
		// trigger 0 (id - 1) starts disabled and trigger 1 (id) enabled.
		PlotManager.PlotID = id - 1;
		PlotManager pm = Plots();
		PlotTrigger[] triggers = new PlotTrigger[2];
		Engine.Load(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				triggers[i] = Object("PlotTrigger", typeof(BoxCollider)).AddComponent<PlotTrigger>();
				triggers[i].PlotID = id - 1 + i;
			}
		});
		Assert.True(!triggers[0].collider.enabled && triggers[1].collider.enabled);
		// The helper entering changes nothing, so PlotID stays at id - 1.
		triggers[1].gameObject.SendMessage("OnTriggerEnter", pm.AIPlayer.collider);
		Assert.Equal(id - 1, PlotManager.PlotID);
		// Set before the main player enters: for plot 3, MagicMax 2 leaves text row 12 in pm.t and
		// ends within 8.1 s, while MagicMax 0 ends within 0.1 s and leaves the text empty.
		GameData.MainPlayer.MagicMax = magic;
		triggers[1].gameObject.SendMessage("OnTriggerEnter", GameData.MainPlayer.collider);
		Assert.Equal(id, PlotManager.PlotID);
		Run(seconds);
		Assert.True(!PlotManager.bo_Plot && CameraCtrl.bo_move && Open(scene, 0) && Open(scene, 1) && !GameData.MainPlayer.bo_AI);
		Assert.True(pm.PlotObj[id].activeSelf && !pm.PlotObj[id - 1].activeSelf);
		// pm.t.text may be null when nothing was written, so ?? turns that into an empty string.
		Assert.Equal(magic == 2 ? LanguageManager.Array[12][LanguageManager.LanguageID] : "", pm.t.text ?? "");
		NoExceptions();
	}

	// The camera follows the main player within the level's limits, goes back to a temporary save's
	// place when the player dies after it, and plays plot 1's cutscene move and zoom.
	[Fact]
	public void CameraFollowsReturnsAndPlaysCutscenes()
	{
		GameScene scene = Start();
		Transform cam = scene.GameCamera.transform;
		Player p = GameData.MainPlayer;
		// At (10, 2) the camera sits on the player at z -10; at x 80 it stops at 52.
		p.transform.position = new Vector3(10f, 2f, 0f);
		Run(0.02f);
		Assert.Equal(new Vector3(10f, 2f, -10f), cam.position);
		p.transform.position = new Vector3(80f, 3f, 0f);
		Run(0.02f);
		Assert.Equal(new Vector3(52f, 3f, -10f), cam.position);
		// A temporary save at x 50 appears while the player is at the origin, where the camera
		// follows it to (0, 0).
		Engine.Load(() => Object("LsSavePoint", typeof(ParticleSystem), typeof(LsSavePoint)).transform.position = new Vector3(50f, 0f, 0f));
		p.transform.position = new Vector3(0f, 0f, 0f);
		Run(0.02f);
		Assert.Equal(new Vector3(0f, 0f, -10f), cam.position);
		GameObject spikes = new GameObject("Spikes");
		spikes.tag = "Die";
		// No Run follows the Die message, so moving the player to (50, 0) and the camera to (52,
		// 3, -10) both happen during the collision.
		p.gameObject.SendMessage("OnCollisionEnter", new Collision(spikes));
		Assert.Equal(new Vector3(52f, 3f, -10f), cam.position);
		Assert.Equal(new Vector3(50f, 0f, 0f), p.transform.position);
		Run(0.1f);
		Plots();
		// Plot 1's cutscene: after 1.5 s the camera is at x 48.7 with size 5/1.185, about 4.22;
		// after 1.6 s more it rests at (47.4, -0.51) with size 5/1.37, about 3.65.
		GameEventManager.TriggerPlot(1);
		Run(1.5f);
		Assert.Equal(48.7f, cam.position.x, 0.01f);
		Assert.Equal(5f / 1.185f, scene.GameCamera.GetComponent<Camera>().orthographicSize, 0.01f);
		Run(1.6f);
		Assert.Equal(new Vector3(47.4f, -0.51f, -10f), cam.position);
		Assert.Equal(5f / 1.37f, scene.GameCamera.GetComponent<Camera>().orthographicSize, 0.001f);
		NoExceptions();
	}

	// On a screen change the camera goes to a resurrect place (clamped to the limits) when one
	// was passed, else to the current level's start within that level's limits.
	[Fact]
	public void CheckCameraPicksResurrectPlaceOrLevelStart()
	{
		GameScene scene = Start();
		// Two levels are unlocked before the resurrect position is passed.
		PlayerPrefs.SetInt("UnLockNum", 2);
		ResurrectPos rp = null;
		Engine.Load(() => rp = Object("ResurrectPos", typeof(BoxCollider)).AddComponent<ResurrectPos>());
		// ResPos (60, 20) lies outside the limits: 0.76 s after the change the camera is at (52,
		// 5), with x clamped from 60 to 52 and y from 20 to 5.
		rp.ResPos = new Vector3(60f, 20f, 0f);
		rp.gameObject.SendMessage("OnTriggerEnter", GameData.MainPlayer.collider);
		scene.Manager.ChangeTo(GameManager.SceneName.Adventure);
		Run(0.76f);
		Assert.Equal(new Vector3(52f, 5f, -10f), scene.GameCamera.transform.position);
		// With bo_Resurrect cleared and level 2 chosen, the camera uses the level's start: limits
		// x -57 and 5, y 0 and 16, position (0.21, 0).
		ResurrectPos.bo_Resurrect = false;
		ChooseLVCtrl.CurrentLV = 2;
		scene.Manager.ChangeTo(GameManager.SceneName.Adventure);
		Run(0.76f);
		Assert.Equal(new Vector2(-57f, 5f), CameraCtrl.LimitX);
		Assert.Equal(new Vector2(0f, 16f), CameraCtrl.LimitY);
		Assert.Equal(new Vector3(0.21f, 0f, -10f), scene.GameCamera.transform.position);
		NoExceptions();
	}
}
