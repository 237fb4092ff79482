/*
 * Drives the game's screen flow as a stack. Each UI screen is a GameObject in Scenes, indexed by
 * its SceneName value, and SceneList records the open screens, with the last entry being the
 * current one. ChangeTo plays a transition on the UI camera, clears the stack through CloseAll and
 * opens one screen. OpenScene and CloseScene push or remove overlays and set the game camera, role
 * panel, resource panel and ad banner to match the new top. At startup it sets up the SDK, loads
 * saved data, resets the daily ad counters and runs a countdown kept in PlayerPrefs that opens a
 * prompt when it reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; OneSecond reaches CloseScene through it.
    /// </summary>
    public static GameManager Instance;
	public GameObject PlayerCtrl;
	public GameObject UICamera;
	public GameObject GameCamera;
	/// <summary>
	/// Indexed by casting a SceneName to int, so the element order must follow the enum order
	/// below. Entries may be null, which CloseScene and CloseAll skip.
	/// </summary>
	public GameObject[] Scenes;
    public GameObject RoleInfo;
    public GameObject Load;
    public GameObject SplashObj;
    public GameObject obj;
    public GameObject OpenStat;
    public GameObject Res;
	public enum SceneName
	{
		Home = 0,
		Adventure,
		ScreenRange,
        Menu,
        Character,
        Attribute,
        ChooseLV,
        Statistical,
        Prompt,
        Gift,
        Share,
        Shop,
        Reward
	}
    /// <summary>
    /// Static, so one stack of open screens is shared by all code; the last entry is the top.
    /// </summary>
    public static List<SceneName> SceneList = new List<SceneName>();
    public static SceneName CurrentScene
    {
        get
        {
            // Needs at least one open screen, otherwise the list indexer throws
            // ArgumentOutOfRangeException.
            return SceneList[SceneList.Count - 1];
        }
    }

    public static SceneName LastScene
    {
        get
        {
            // Second entry from the top; needs at least two entries or it throws.
            return SceneList[SceneList.Count - 2];
        }
    }

    public static int GoldAdCount
    {
        get { return PlayerPrefs.GetInt("GoldAdCount", 0); }
        set { PlayerPrefs.SetInt("GoldAdCount", value); }
    }

    public static int RefreshAdCount
    {
        get { return PlayerPrefs.GetInt("RefreshAdCount", 0); }
        set { PlayerPrefs.SetInt("RefreshAdCount", value); }
    }

    private void CheckDay()
    {
        // The day key is year * 1000 + day of year, so day 45 of year Y gives Y*1000 + 45. Any
        // mismatch with the stored key, including the stored default of 0 on a first run, resets
        // both ad counters and stores the current key.
        if (System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear != PlayerPrefs.GetInt("NewDay", 0))
        {
            GoldAdCount = 0;
            RefreshAdCount = 0;
            PlayerPrefs.SetInt("NewDay", System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear);
        }
    }

	void Awake()
	{
        TJSingleton<TJSDK>.Instance.Setup();
        Instance = this;
        GameData.Load();
        CheckDay();
        // Falls back to level 1 when no CurrentLv value has been saved.
        ChooseLVCtrl.CurrentLV = PlayerPrefs.GetInt("CurrentLv", 1);

	}

	void Start()
	{
        StartCoroutine(IE_EnterGame());
	}

    IEnumerator IE_EnterGame()
    {
        // Saved progress is kept only when PlotID is at least 8 and FirstSend exists. Otherwise
        // every PlayerPrefs key is deleted, which also resets the saved countdown read below.
        if (PlotManager.PlotID >= 8 && PlayerPrefs.HasKey("FirstSend"))
        {
            ChangeTo(SceneName.Adventure);
        }
        else
        {
            PlayerPrefs.DeleteAll();
            ChangeTo(SceneName.Adventure);
        }

        // With no saved ULTime the countdown starts at 900 seconds, shown as 15 : 00, and
        // OneSecond is scheduled only while time remains.
        UnLockTime = PlayerPrefs.GetInt("ULTime", 900);
        if (UnLockTime > 0)
        {
            InvokeRepeating("OneSecond", 0, 1f);
        }

        yield return new WaitForSeconds(0.3f);
        Destroy(SplashObj);
    }

    /// <summary>
    /// Resets to a fresh save: level 1, all PlayerPrefs deleted, GameData reloaded from the emptied
    /// store, then Adventure opened.
    /// </summary>
    private void Normal()
    {
        obj.SetActive(false);
        ChooseLVCtrl.CurrentLV = 1;
        obj.SetActive(false);
        PlayerPrefs.DeleteAll();
        GameData.Load();
        ChangeTo(SceneName.Adventure);
    }

    /// <summary>
    /// Writes a fully unlocked save: 13 role keys, and map keys Map11 to Map53 built from j 1 to 5
    /// followed by i 1 to 3. It then reloads GameData so the new values are read.
    /// </summary>
    private void UnLock()
    {
        obj.SetActive(false);
        OpenStat.SetActive(true);
        ChooseLVCtrl.CurrentLV = 1;
        GameData.LightNum = 999;
        GameData.SendNum = 999;
        PlayerPrefs.SetInt("UITeach", 1);
        PlayerPrefs.SetInt("PlotID", 8);
        PlayerPrefs.SetInt("HelpID", 9);
        PlayerPrefs.SetInt("FirstSend", 1);
        for (int i = 0; i < 13; i++)
        {
            PlayerPrefs.SetString("Role" + i.ToString(), "1");
        }

        PlayerPrefs.SetInt("MapPiece", 15);
        for (int i = 1; i < 4; i++)
        {
            for (int j = 1; j < 6; j++)
            {
                PlayerPrefs.SetInt("Map" + j.ToString() + i.ToString(), 1);
            }
        }
        PlayerPrefs.SetInt("UnLockNum", 3);
        GameData.Load();
        ChangeTo(SceneName.Adventure);
    }
	
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJSingleton<TJSDK>.Instance.QuitGame();
        }

        // A right click prints the SDK's ad location state to the console.
        if (Input.GetMouseButtonDown(1))
        {
            print(TJSingleton<TJSDK>.Instance.GetAdLocState());
        }
    }
    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Saving the countdown on disable, pause and quit lets the next launch resume it from the
        // same value.
        PlayerPrefs.SetInt("ULTime", UnLockTime);
    }

    void OnApplicationPause()
    {
        PlayerPrefs.SetInt("ULTime", UnLockTime);
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("ULTime", UnLockTime);
    }

    public static int UnLockTime;
    private long firstStamp;
    private long secondStamp;
    public TextMesh[] T;
    /// <summary>
    /// Runs once a second through InvokeRepeating. At zero it shows a Prompt with GiftID 10 unless
    /// Adventure is on top, closing an already open Prompt first so it isn't stacked twice, and
    /// then cancels the repeat.
    /// </summary>
    void OneSecond()
    {
        UnLockTime--;
        if (UnLockTime == 0)
        {
            if (CurrentScene != SceneName.Adventure)
            {
                if (CurrentScene == SceneName.Prompt)
                {
                    Instance.CloseScene(SceneName.Prompt);
                }
                PromptCtrl.GiftID = 10;
                OpenScene(SceneName.Prompt);
            }
            CancelInvoke("OneSecond");
        }
        foreach(TextMesh t in T)
        {
            // Formats minutes and seconds: for 125, 125/60 is 2 and 125 - 120 is 5, giving 02 :
            // 05.
            t.text = (UnLockTime / 60).ToString("00") + " : " + (UnLockTime - UnLockTime / 60 * 60).ToString("00");
        }
    }

    public void ChangeTo(SceneName scenename)
    {
        // NextScene is static and is read again after the 0.75 second wait, so another ChangeTo
        // within that time changes which screen this transition opens.
        NextScene = scenename;
        StartCoroutine("ChangeScene");
    }

    public static SceneName NextScene;
    float PauseTime;
    IEnumerator ChangeScene()
    {
        if (NextScene == SceneName.Adventure)
        {
            Instantiate(Load, new Vector3(0, 30, -9.5f), Quaternion.identity);
        }
        UICamera.animation.Play("ChangeScene");
        yield return new WaitForSeconds(0.75f);
        // The clip's time is saved and the clip stopped while the screens swap, then it resumes
        // from that time after 0.25 seconds, so the swap falls between the two halves of the
        // transition.
        PauseTime = UICamera.animation["ChangeScene"].time;
        UICamera.animation.Stop("ChangeScene");
        // CloseAll empties SceneList before NextScene is pushed, leaving it as the only entry.
        CloseAll();
        OpenScene(NextScene);
        GameEventManager.TriggerCheckCamera();
        yield return new WaitForSeconds(0.25f);
        UICamera.animation["ChangeScene"].time = PauseTime;
        UICamera.animation.Play("ChangeScene");
    }

    public void OpenScene(SceneName scenename)
    {
        // The game camera shows for Adventure, ScreenRange, Menu, Statistical and Share; the role
        // panel only for the first three.
        if (scenename == SceneName.Adventure || scenename == SceneName.ScreenRange || scenename == SceneName.Menu || scenename == SceneName.Statistical || scenename == SceneName.Share)
        {
            GameCamera.SetActive(true);
        }
        else
        {
            GameCamera.SetActive(false);
        }

        if (scenename == SceneName.Adventure || scenename == SceneName.ScreenRange || scenename == SceneName.Menu)
        {
            RoleInfo.SetActive(true);
        }
        else
        {
            RoleInfo.SetActive(false);
        }
        // Pushed before ShowRes and the depth offset, because both read the updated stack.
        SceneList.Add(scenename);
        ShowRes();

        switch (scenename)
        {
            case SceneName.Adventure:
                PlayerCtrl.SetActive(true);
                break;
            default:
                break;
        }
        // z = -Count*2 + 2: the first screen sits at 0, the second at -2 and the third at -4,
        // giving each stacked screen its own depth.
        DateSetting.SetPositionZ(Scenes[(int)scenename].transform, -SceneList.Count * 2 + 2);
        Scenes[(int)scenename].SetActive(true);
        if (CurrentScene != SceneName.Adventure)
        {
            TJSingleton<TJSDK>.Instance.CloseBanner();
        }
        else
        {
            TJSingleton<TJSDK>.Instance.ShowBanner(null);
        }
    }

	public void CloseScene(SceneName scenename)
	{
        // LastScene is read before the removal, so when scenename is the top entry these checks
        // see the screen that becomes current. Nothing here turns the camera or role panel off.
        if (LastScene == SceneName.Adventure || LastScene == SceneName.Statistical)
        {
            GameCamera.SetActive(true);
        } 

        if (LastScene == SceneName.Adventure)
        {
            RoleInfo.SetActive(true);
        }
        // List.Remove drops only the first matching entry.
        SceneList.Remove(scenename);
        ShowRes();
        if (Scenes[(int)scenename] != null)
        {
            Scenes[(int)scenename].SetActive(false);
        }
        if(CurrentScene == SceneName.Adventure)
        {
            TJSingleton<TJSDK>.Instance.ShowBanner(null);
        }
	}

    public void CloseAll()
    {
        SceneList.Clear();
        // SaveID is reset and listeners are notified before the screen objects are deactivated.
        GameData.SaveID = 0;
		GameEventManager.TriggerCloseAll();
		foreach(GameObject o in Scenes)
		{
			if(o != null)
			{
				o.SetActive(false);
			}
		}
    }

    private void ShowRes()
    {
        // The resource panel shows only while Attribute or Character is on top.
        if (CurrentScene == SceneName.Attribute || CurrentScene == SceneName.Character)
        {
            Res.SetActive(true);
        }
        else
        {
            Res.SetActive(false);
        }
    }

    /// <summary>
    /// Payment, ads and mini ads always report as enabled, while sharing is a static field that
    /// starts false.
    /// </summary>
    public static bool Bo_Payment
    {
        get
        {
            return true;
        }
    }

    public static bool Bo_Adv
    {
        get
        {
            return true;
        }
    }

    public static bool Bo_MiniAD
    {
        get
        {
            return true;
        }
    }

    public static bool Bo_Share = false;

    /// <summary>
    /// Has no body, so calling it does nothing.
    /// </summary>
    public static void WatchADV()
    {
    }


}
