// The scene Unity would load for this game: the objects GameManager and the scripts it starts look up,
// wired as the scene wires them, and the prefabs and art the start loads from Resources. Levels are
// blank (no level data ships); the camera bounds per level are this scene's own values. The tests
// build the same scene.
using UnityEngine;

/// <summary>
/// Holds what callers reach after the scene is built: the main scripts, the button and screen
/// arrays, the game camera, the role info and the countdown text.
/// </summary>
public class GameScene
{
	public GameManager Manager;
	public UIEvents UI;
	public PlayerCtrl Controls;
	public GameObject[] Buttons;
	public GameObject[] Screens;
	public GameObject GameCamera;
	public GameObject RoleInfo;
	public TextMesh Countdown;

	/// <summary>
	/// Create is handed to Engine.Load, which runs it and only afterwards calls Awake and OnEnable
	/// on the active scripts, so every reference wired in Create is set before any of those
	/// callbacks reads it.
	/// </summary>
	public static GameScene Build()
	{
		GameScene scene = new GameScene();
		Engine.Load(scene.Create);
		return scene;
	}

	/// <summary>
	/// A null parent leaves the new object at the root; otherwise it becomes a child of the given
	/// object's transform.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
		{
			o.transform.parent = parent.transform;
		}
		return o;
	}

	/// <summary>
	/// Deactivated straight after creation, so its scripts are not woken at load and the object
	/// starts hidden.
	/// </summary>
	static GameObject Hidden(GameObject parent, string name)
	{
		GameObject o = Child(parent, name);
		o.SetActive(false);
		return o;
	}

	/// <summary>
	/// Order matters: UIEvents reads the UI camera's Camera and the PlayerCtrl buttons built before
	/// it, and GameManager takes the controls, both cameras and the screens.
	/// </summary>
	void Create()
	{
		GameObject ui = Child(null, "UICamera");
		ui.AddComponent<Camera>();
		// The indexer creates the ChangeScene state on first use; its length sets how long that
		// clip counts as playing, here one second of stepped time.
		ui.AddComponent<Animation>()["ChangeScene"].length = 1f;
		ui.AddComponent<UICameraCtrl>();

		GameCamera = Child(null, "GameCamera");
		GameCamera.tag = "MainCamera";
		// A z of -10 matches the depth CameraCtrl.Follow returns, so following the player never
		// shifts the camera in depth.
		GameCamera.transform.position = new Vector3(0, 0, -10);
		GameCamera.AddComponent<Camera>();
		CameraCtrl cameraCtrl = GameCamera.AddComponent<CameraCtrl>();
		// One bound pair per level, x the minimum and y the maximum, read by CameraCtrl at index
		// CurrentLV - 1; on level 2 the camera's x stays within -57 to 5 and its y within 0 to 16.
		cameraCtrl.LvLimitX = new Vector2[] { new Vector2(-40f, 52f), new Vector2(-57f, 5f), new Vector2(-5f, 36f), new Vector2(-1f, 1000f) };
		cameraCtrl.LvLimitY = new Vector2[] { new Vector2(-1f, 5f), new Vector2(0f, 16f), new Vector2(-29f, 6f), new Vector2(-2f, 2f) };

		GameObject controls = Child(null, "PlayerCtrl");
		Controls = controls.AddComponent<PlayerCtrl>();
		// The order is left, right, all; UIEvents.obj below takes indexes 0 and 2.
		Buttons = new GameObject[] { Child(controls, "Bt_Left"), Child(controls, "Bt_Right"), Child(controls, "Bt_All") };
		foreach (GameObject b in Buttons)
		{
			b.AddComponent<BoxCollider>();
			b.AddComponent<tk2dUIItem>();
		}
		Controls.Bt = Buttons;
		Controls.tip = Hidden(controls, "tip");
		Controls.CrashTeach = Hidden(controls, "CrashTeach");
		Controls.SaveTeach = Hidden(controls, "SaveTeach");

		GameObject language = Child(null, "LanguageManager");
		language.AddComponent<LanguageManager>().Bt_ScreenShot = Child(language, "Bt_ScreenShot");

		MusicCtrl music = Child(null, "MusicCtrl").AddComponent<MusicCtrl>();
		// Fifteen blank clips, Sound0 to Sound14, each half a second long.
		music.AudioCp = new AudioClip[15];
		for (int i = 0; i < music.AudioCp.Length; i++)
		{
			music.AudioCp[i] = new AudioClip("Sound" + i, 0.5f);
		}

		GameObject events = Child(null, "UIEvents");
		UI = events.AddComponent<UIEvents>();
		UI.UICamera = ui.GetComponent<Camera>();
		UI.Tip = Child(events, "Tip").AddComponent<TextMesh>();
		UI.LeftRange = Hidden(events, "LeftRange");
		UI.LeftPoint = Child(UI.LeftRange, "LeftPoint").AddComponent<tk2dSprite>();
		UI.CrashTarget = Hidden(events, "CrashTarget").AddComponent<LineRenderer>();
		UI.obj = new GameObject[] { controls, Buttons[0], Buttons[2] };
		UI.Key = Child(events, "Key");
		UI.Click = Hidden(events, "Click");

		GameObject manager = Child(null, "GameManager");
		Manager = manager.AddComponent<GameManager>();
		Manager.PlayerCtrl = controls;
		Manager.UICamera = ui;
		Manager.GameCamera = GameCamera;
		// Thirteen screens, each named by the SceneName with its index and hidden at start; the
		// three lookups below rely on index and SceneName matching.
		Screens = new GameObject[13];
		for (int i = 0; i < Screens.Length; i++)
		{
			Screens[i] = Hidden(null, ((GameManager.SceneName)i).ToString());
		}
		// Only these three screens get a controller; the others stay empty objects.
		Screens[(int)GameManager.SceneName.Adventure].AddComponent<AdventureCtrl>();
		Screens[(int)GameManager.SceneName.Prompt].AddComponent<PromptCtrl>();
		Screens[(int)GameManager.SceneName.ChooseLV].AddComponent<ChooseLVCtrl>();
		Manager.Scenes = Screens;
		RoleInfo = Child(null, "RoleInfo");
		Manager.RoleInfo = RoleInfo;
		Manager.SplashObj = Child(null, "Splash");
		Manager.obj = Child(null, "obj");
		Manager.OpenStat = Hidden(null, "OpenStat");
		Manager.Res = Child(null, "Res");
		Countdown = Child(null, "T").AddComponent<TextMesh>();
		Manager.T = new TextMesh[] { Countdown };

		GameObject load = Child(null, "Load");
		load.AddComponent<Animation>()["Load"].length = 0.5f;
		load.AddComponent<Loading>().LoadText = Child(load, "LoadText").AddComponent<TextMesh>();
		// The same object is both registered as the Load resource and handed to GameManager
		// directly.
		Resources.Register("Load", load);
		Manager.Load = load;

		GameObject role = Child(null, "Role");
		Player(role, "Player", 0, "MainPlayer");
		// The helper gets ID 1 with bo_AI set; the player built just before it gets ID 0.
		Player(role, "Helper", 1, "Helper").bo_AI = true;
		Resources.Register("Role", role);
		// Levels 1 to 4, one for each camera bound pair above, each an empty object carrying only
		// a GameLvManager.
		for (int i = 1; i <= 4; i++)
		{
			GameObject level = Child(null, "Lv" + i);
			level.AddComponent<GameLvManager>();
			Resources.Register("Adventure/Lv" + i, level);
		}
		GameObject smoke = Child(null, "DieSmoke");
		smoke.AddComponent<ParticleSystem>();
		smoke.AddComponent<DieSmoke>();
		Resources.Register("DieSmoke", smoke);
		for (int i = 0; i < 13; i++)
		{
			Resources.Register("CoolQ/CoolQ" + i + "/CoolQ", new Texture2D(512, 512));
		}
	}

	// One player of the Role prefab: the body (rigidbody, collider tagged Player), its Role child with
	// the LWF animation, the land and enemy triggers, the particles and the fairy.
	static Player Player(GameObject parent, string name, int id, string texture)
	{
		GameObject body = Child(parent, name);
		body.tag = "Player";
		body.AddComponent<Rigidbody>();
		body.AddComponent<BoxCollider>();
		Player p = body.AddComponent<Player>();
		p.PlayerID = id;
		// RoleID is the same number as text: "0" for the player, "1" for the helper.
		p.RoleID = id.ToString();
		p.Role = Child(body, "Role");
		PlayerAnim anim = p.Role.AddComponent<PlayerAnim>();
		anim.AnimPath = "CoolQ/CoolQ";
		anim.TexturePath = "CoolQ/" + texture;
		anim.player = p;
		p.Trigger = Child(body, "Trigger");
		// Each style gets its own named child under Trigger, with a box collider and a
		// PlayerTrigger pointing back at this player.
		PlayerTrigger.Style[] styles = { PlayerTrigger.Style.LandLeft, PlayerTrigger.Style.LandRight, PlayerTrigger.Style.Enemy };
		foreach (PlayerTrigger.Style style in styles)
		{
			GameObject trigger = Child(p.Trigger, style.ToString());
			trigger.AddComponent<BoxCollider>();
			PlayerTrigger t = trigger.AddComponent<PlayerTrigger>();
			t.P = p;
			t.TriggerStyle = style;
		}
		p.PS_collision = Child(body, "PS_collision").AddComponent<ParticleSystem>();
		p.PS_shine = Child(body, "PS_shine").AddComponent<ParticleSystem>();
		GameObject fairy = Child(body, "Fairy");
		FairyCtrl fairyCtrl = fairy.AddComponent<FairyCtrl>();
		fairyCtrl.P = p;
		fairyCtrl.FairyStyle = Child(fairy, "FairyStyle");
		p.FairyObj = new GameObject[] { fairy };
		return p;
	}
}
