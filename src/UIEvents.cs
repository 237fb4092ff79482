/*
 * Turns keyboard keys and three touch regions into commands for the main player: a left virtual
 * stick for walking and turning, a right button whose taps, holds and swipes fly, jump or spend
 * magic on flutter, drop and crash skills, and a full-screen area for aiming a crash. Each touch
 * handler follows one pattern: the Down method records the start position and subscribes an Update
 * method to tk2dUIManager's OnInputUpdate, the Update method compares the current touch with that
 * start, and the Up method unsubscribes and resets the flags. Up-swipes on every region share one
 * save, statistics or menu choice. Static flags and RightStay expose the current gesture state,
 * and the short methods at the end open or switch scenes through GameManager.
 */
using UnityEngine;
using System.Collections;

public class UIEvents : MonoBehaviour 
{
    public Camera UICamera;
    public TextMesh Tip;
    public GameObject LeftRange;
    public tk2dSprite LeftPoint;
    public LineRenderer CrashTarget;
    /// <summary>
    /// Update reads obj[0]'s active state and the colliders of obj[1] and obj[2] as the gate for
    /// keyboard movement.
    /// </summary>
    public GameObject[] obj;
    public static bool bo_CtrlMonster;
    /// <summary>
    /// Set to 1 or -1 by the left stick while bo_CtrlMonster is true, and back to 0 in LeftUp.
    /// </summary>
    public static int MonsterDirection;

    tk2dUIItem Bt_Left;
    /// <summary>
    /// Anchor of the left stick in screen pixels; LeftUpdate drags it along so the horizontal
    /// offset used for speed never exceeds 50 px.
    /// </summary>
    Vector2 Left_touchP;
    /// <summary>
    /// Horizontal offset of the current left touch from Left_touchP, recomputed on each LeftUpdate.
    /// </summary>
    float Dis;
    public static bool bo_Left;

    /// <summary>
    /// True once a horizontal drag reaches 50 px or a walk key moves the player; it blocks the left
    /// stick's vertical swipes, OpenStatistical and the right-button hold charge.
    /// </summary>
    bool bo_move;

    tk2dUIItem Bt_Right;
    Vector2 Right_touchP;
    public static bool bo_Right;
    /// <summary>
    /// Seconds the right button has been held while the charge conditions in RightUpdate hold; it
    /// is reset to 0 otherwise and compared against a threshold in RightUp.
    /// </summary>
    public static float RightStay;

    tk2dUIItem Bt_All;
    Vector2 All_touchP;
    public static bool bo_All;
    /// <summary>
    /// CrashPos is the aim offset from the player to the touch; LSPos is the shortened line end
    /// point when that offset is longer than 2 units.
    /// </summary>
    Vector3 CrashPos,LSPos;

    public static UIEvents Instance = null;

    public GameObject Key,Click;

    void Start () 
    {
        // Assigned in Start rather than Awake, so code reading Instance in its own Awake can still
        // find it null.
        Instance = this;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            // J triggers flight at any time, outside the gate below.
            GameEventManager.TriggerFly(GameData.MainPlayerID);
        }
        // Keyboard walking only runs while obj[0] is active, obj[1]'s collider is enabled and
        // obj[2]'s collider is disabled.
        if (obj[1].collider.enabled && obj[0].activeSelf && !obj[2].collider.enabled)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                bo_Left = true;
                bo_Right = false;
                bo_move = false;
            }
            if (Input.GetKey(KeyCode.A))
            {
                // On land, holding A turns the player to face left if needed and sets full walking
                // speed, but not when TriggerLandNum is 1 or the player is dizzy.
                if (GameData.MainPlayer.bo_onland)
                {
                    if (GameData.MainPlayer.TriggerLandNum != 1 && !GameData.MainPlayer.bo_dizzy)
                    {
                        if (GameData.MainPlayer.Direction != -1)
                        {
                            GameEventManager.TriggerTurn(GameData.MainPlayerID, -1);
                        }
                        GameData.MainPlayer.Speed = GameData.MainPlayer.speedwalk;
                        bo_move = true;
                    }
                }
                else
                {
                    // In the air only a turn is allowed, and only from facing right with
                    // TriggerLandNum 0 and timeCrash equal to -10f.
                    if (GameData.MainPlayer.Direction == 1 && GameData.MainPlayer.TriggerLandNum == 0 && GameData.MainPlayer.timeCrash == -10f)
                    {
                        GameEventManager.TriggerTurn(GameData.MainPlayerID, -1);
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.A))
            {
                bo_Left = false;
                bo_move = false;
            }

            // The D block mirrors the A block with direction 1 instead of -1.
            if (Input.GetKeyDown(KeyCode.D))
            {
                bo_Left = true;
                bo_Right = false;
                bo_move = false;
            }
            if (Input.GetKey(KeyCode.D))
            {
                if (GameData.MainPlayer.bo_onland)
                {
                    if (GameData.MainPlayer.TriggerLandNum != 1 && !GameData.MainPlayer.bo_dizzy)
                    {
                        if (GameData.MainPlayer.Direction != 1)
                        {
                            GameEventManager.TriggerTurn(GameData.MainPlayerID, 1);
                        }
                        GameData.MainPlayer.Speed = GameData.MainPlayer.speedwalk;
                        bo_move = true;
                    }
                }
                else
                {
                    if (GameData.MainPlayer.Direction == -1 && GameData.MainPlayer.TriggerLandNum == 0 && GameData.MainPlayer.timeCrash == -10f)
                    {
                        GameEventManager.TriggerTurn(GameData.MainPlayerID, 1);
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.D))
            {
                bo_Left = false;
                bo_move = false;
            }
        }
    }
    /// <summary>
    /// Requires no input-driven movement, the player on land, no monster control, no current save
    /// point, horizontal speed under 0.1 and PlotID above 6; then it opens statistics when
    /// SavePoint.bo_Statistical is set and otherwise flashes the Tip text.
    /// </summary>
    void OpenStatistical()
    {
        if (bo_move)
            return;
        if (GameData.MainPlayer.bo_onland && !bo_CtrlMonster &&SavePoint.CurrentSaveID < 0 && Mathf.Abs(GameData.MainPlayer.velocity.x) < 0.1f && PlotManager.PlotID > 6)
        {
            if (SavePoint.bo_Statistical)
            {
                GameManager.Instance.OpenScene(GameManager.SceneName.Statistical);
            }
            else
            {
                // Stopping earlier tweens first lets a repeated call restart the flash instead of
                // stacking fades.
                iTween.Stop(Tip.gameObject);
                // Fades Tip in over 0.5 s; the second tween waits 1 s and then fades it out over
                // 0.5 s, and both feed TipFade.
                iTween.ValueTo(Tip.gameObject,iTween.Hash("from",0,"to",1,"time",0.5f,"onupdate","TipFade","onupdatetarget",gameObject));
                iTween.ValueTo(Tip.gameObject,iTween.Hash("from",1,"to",0,"delay",1f,"time",0.5f,"onupdate","TipFade","onupdatetarget",gameObject));
            }
        }
    }
    void TipFade(float _value)
    {
        // Only the alpha changes; the text colour is forced to white.
        Tip.color = new Color(1f,1f,1f,_value);
    }
    //*************左按钮事件***************
    void LeftDown(tk2dUIItem bt)
    {
        // LeftUpdate now runs on every tk2d input update until LeftUp removes it, so each Down
        // must stay paired with its Up.
        tk2dUIManager.Instance.OnInputUpdate += LeftUpdate;
        LeftRange.SetActive(true);
        // Resetting timeCrash to -10f means a following AllScreenUp fires no crash, and it allows
        // airborne turns in LeftUpdate.
        GameData.MainPlayer.timeCrash = -10f;
        bo_Left = true;
        Bt_Left = bt;
        Left_touchP = Bt_Left.Touch.position;
        bo_move = false;
        bo_Right = false;
    }
    public void LeftUp()
    {
        tk2dUIManager.Instance.OnInputUpdate -= LeftUpdate;
        LeftRange.SetActive(false);
        // Recentres the knob sprite.
        DateSetting.SetLocalPositionX(LeftPoint.transform,0f);
        bo_Left = false;
        MonsterDirection = 0;
        bo_move = false;
    }
    void LeftUpdate()
    {
        // A vertical swipe clears bo_Left; after that the stick stays hidden and inert until the
        // next LeftDown, even though this handler stays subscribed.
        if (bo_Left)
        {
            // The range indicator follows the finger, drawn 1.5 world units above it.
            LeftRange.transform.position = new Vector3(UICamera.ScreenToWorldPoint(Bt_Left.Touch.position).x,UICamera.ScreenToWorldPoint(Bt_Left.Touch.position).y+1.5f,0f);
            // Vertical swipes only count before any horizontal drag has reached 50 px.
            if (!bo_move)
            {
                // An upward swipe of more than 60 px on land saves at the current save point if
                // there is one, otherwise opens statistics or the menu when the player is almost
                // still and PlotID is above 6; either way the gesture ends the stick.
                if (Bt_Left.Touch.position.y - Left_touchP.y > 60 && GameData.MainPlayer.bo_onland && !bo_CtrlMonster)
                {
                    if (SavePoint.CurrentSaveID >= 0)
                    {
                        GameEventManager.TriggerSave(SavePoint.CurrentSaveID);
                        
                    }
                    else if (Mathf.Abs(GameData.MainPlayer.velocity.x) < 0.1f && PlotManager.PlotID > 6)
                    {
                        if (SavePoint.bo_Statistical)
                        {
                            GameManager.Instance.OpenScene(GameManager.SceneName.Statistical);
                        }
                        else
                        {
                            OpenMenu();
                        }
                    }
                    bo_Left = false;
                }
                else if (Bt_Left.Touch.position.y - Left_touchP.y < -60 && GameData.MainPlayer.bo_onland && !bo_CtrlMonster)
                {
                    // A downward swipe of more than 60 px only ends the stick.
                    bo_Left = false;
                }
            }
            // Example: anchor x 100 and touch x 125 give Dis 25, so the knob moves to 0.31 and the
            // walk speed target is half of speedwalk.
            Dis = Bt_Left.Touch.position.x - Left_touchP.x;
            LeftPoint.spriteId = 10;
            if (Dis > 0)
            {
                // The knob's local x scales linearly from 0 at no offset to 0.62 at 50 px.
                DateSetting.SetLocalPositionX(LeftPoint.transform,Mathf.Lerp(0f,0.62f,Mathf.Clamp(Dis / 50f,0f,1f)));
                if (Dis >= 50)
                {
                    bo_move = true;
                    LeftPoint.spriteId = 9;
                    // Dragging past 50 px pulls the anchor along so that moving back responds at
                    // once: with anchor 0 and touch 80 the anchor becomes 30, and returning to 60
                    // gives Dis 30 rather than 60.
                    Left_touchP.x = Bt_Left.Touch.position.x - 50f;
                }
                if (!bo_CtrlMonster)
                {
                    if (GameData.MainPlayer.bo_onland)
                    {
                        if (GameData.MainPlayer.TriggerLandNum != 1 && !GameData.MainPlayer.bo_dizzy)
                        {
                            if (GameData.MainPlayer.Direction != 1)
                            {
                                GameEventManager.TriggerTurn(GameData.MainPlayerID, 1);
                            }
                            // Speed is only raised to the stick's value, never lowered, so a
                            // higher speed set elsewhere survives a small offset.
                            if (GameData.MainPlayer.Speed <= Mathf.Lerp(0, GameData.MainPlayer.speedwalk, Mathf.Clamp(Dis / 50f,0f,1f)))
                            {
                                GameData.MainPlayer.Speed = Mathf.Lerp(0, GameData.MainPlayer.speedwalk, Mathf.Clamp(Dis / 50f,0f,1f));
                            }
                        }
                    }
                    else
                    {
                        // Airborne, the stick can only turn the player around, under the same
                        // conditions as the keyboard.
                        if (GameData.MainPlayer.Direction == -1 && GameData.MainPlayer.TriggerLandNum == 0 && GameData.MainPlayer.timeCrash == -10f)
                        {
                            GameEventManager.TriggerTurn(GameData.MainPlayerID, 1);
                        }
                    }
                }
                else
                {
                    // While a monster is controlled, the player is left alone and only
                    // MonsterDirection is reported.
                    MonsterDirection = 1;
                }
            }
            else if (Dis < 0)
            {
                // Mirror of the positive branch: the knob goes to at most -0.62 and the anchor is
                // dragged to touch x + 50.
                DateSetting.SetLocalPositionX(LeftPoint.transform,Mathf.Lerp(0f,-0.62f,Mathf.Clamp(-Dis / 50f,0f,1f)));
                if (Dis <= -50f)
                {
                    bo_move = true;
                    LeftPoint.spriteId = 11;
                    Left_touchP.x = Bt_Left.Touch.position.x + 50f;
                }
                if (!bo_CtrlMonster)
                {
                    if (GameData.MainPlayer.bo_onland)
                    {
                        if (GameData.MainPlayer.TriggerLandNum != 1 && !GameData.MainPlayer.bo_dizzy)
                        {
                            if (GameData.MainPlayer.Direction != -1)
                            {
                                GameEventManager.TriggerTurn(GameData.MainPlayerID, -1);
                            }
                            if (GameData.MainPlayer.Speed <= Mathf.Lerp(0, GameData.MainPlayer.speedwalk, Mathf.Clamp(-Dis / 50f,0f,1f)))
                            {
                                GameData.MainPlayer.Speed = Mathf.Lerp(0, GameData.MainPlayer.speedwalk, Mathf.Clamp(-Dis / 50f,0f,1f));
                            }
                        }
                    }
                    else
                    {
                        if (GameData.MainPlayer.Direction == 1 && GameData.MainPlayer.TriggerLandNum == 0 && GameData.MainPlayer.timeCrash == -10f)
                        {
                            GameEventManager.TriggerTurn(GameData.MainPlayerID, -1);
                        }
                    }
                }
                else
                {
                    MonsterDirection = -1;
                }
            }
        }
        else
        {
            // Hides the range once a swipe has ended the stick.
            LeftRange.SetActive(false);
        }
    }
    //右按钮事件
    void RightDown(tk2dUIItem bt)
    {
        // Hold time restarts with every press.
        RightStay = 0f;
        tk2dUIManager.Instance.OnInputUpdate += RightUpdate;

        GameData.MainPlayer.timeCrash = -10f;

        bo_Right = true;
        Bt_Right = bt;
        Right_touchP = Bt_Right.Touch.position;
    }
    void RightUp()
    {
        tk2dUIManager.Instance.OnInputUpdate -= RightUpdate;
        // Nothing fires if a swipe already cleared bo_Right or the player is dizzy.
        if (bo_Right && ! GameData.MainPlayer.bo_dizzy)
        {
            // Short presses fly and long presses jump; the limit is 1.5 - SkillInfo.y * 0.5
            // clamped to 0.5..1 s, so y 0 or 1 gives 1 s and y 2 or more gives 0.5 s. RightStay
            // only grows under the charge conditions in RightUpdate, so otherwise every release
            // counts as short.
            if (RightStay < Mathf.Clamp(1.5f - GameData.SkillInfo.y * 0.5f,0.5f,1f))
            {
                // The DoubleFly preference steps 0, 1, 2: the first time both magic points are
                // full, the coroutine runs and stores 1; the next short press reopens slot 0,
                // stores 2 and flies, and later presses just fly.
                if (GameData.MainPlayer.MagicMax == 2 && GameData.MainPlayer.MagicNum == 2 && PlayerPrefs.GetInt("DoubleFly",0) == 0)
                {
                    StartCoroutine("DoubleFly");
                }
                else if (PlayerPrefs.GetInt("DoubleFly",0) == 1)
                {
                    Click.SetActive(false);
                    PlayerCtrl.Instance.Open(0);
                    PlayerPrefs.SetInt("DoubleFly",2);
                    GameData.MainPlayer.Active();
                    GameEventManager.TriggerFly(GameData.MainPlayerID);

                }
                else
                {
                    GameEventManager.TriggerFly(GameData.MainPlayerID);
                }
            }
            else
            {
                GameEventManager.TriggerJump(GameData.MainPlayerID);
            }
        }
        // Releasing the button ends any flutter started by an up-swipe during this press.
        GameData.MainPlayer.FlutterTime = -10f;

        bo_Right = false;
    }
    void RightUpdate()
    {
        // Once a swipe clears bo_Right, the rest of the press drives the flutter in the else
        // branch.
        if (bo_Right)
        {
            // Each swipe is judged against the press point with a 60 px threshold, vertical before
            // horizontal, so a diagonal past 60 px both ways counts as vertical; every swipe ends
            // the press even when its skill is unavailable.
            if (!GameData.MainPlayer.bo_onland)
            {
                if (Bt_Right.Touch.position.y - Right_touchP.y > 60)
                {
                    // SkillInfo.x selects the one skill the swipes can use: 4 flutters on up, 3
                    // drops on down, 2 crashes sideways, each costing one MagicNum.
                    if (GameData.SkillInfo.x == 4 && GameData.MainPlayer.MagicNum > 0)
                    {
                        GameData.MainPlayer.MagicNum -= 1;
                        GameData.MainPlayer.FlutterTime = GameData.MainPlayer.FlutterOneTime;
                    }
                    bo_Right = false;
                }
                else if (Bt_Right.Touch.position.y - Right_touchP.y < -60)
                {
                    if (GameData.SkillInfo.x == 3 && GameData.MainPlayer.MagicNum > 0 )
                    {
                        GameData.MainPlayer.MagicNum -= 1;                        
                        GameEventManager.TriggerDrop(GameData.MainPlayerID);
                    }
                    bo_Right = false;
                }
                else if (Bt_Right.Touch.position.x - Right_touchP.x > 60)
                {
                    if (GameData.SkillInfo.x == 2 && GameData.MainPlayer.MagicNum > 0)
                    {
                        GameData.MainPlayer.MagicNum -= 1;
                        // Crash with duration 0.15 toward +x; the left swipe passes -1.
                        GameEventManager.TriggerCrash(GameData.MainPlayerID,0.15f,1f,0f);
                    }
                    bo_Right = false;
                }
                else if (Bt_Right.Touch.position.x - Right_touchP.x < -60)
                {
                    if (GameData.SkillInfo.x == 2 && GameData.MainPlayer.MagicNum > 0)
                    {
                        GameData.MainPlayer.MagicNum -= 1;
                        GameEventManager.TriggerCrash(GameData.MainPlayerID,0.15f,-1f,0f);
                    }
                    bo_Right = false;
                }
            }
            else
            {
                if (Bt_Right.Touch.position.y - Right_touchP.y > 60)
                {
                    // On land, an up-swipe does the save, statistics or menu action only with
                    // TriggerLandNum 2, while every grounded skill needs TriggerLandNum 0 and
                    // clears bo_onland first.
                    if (GameData.MainPlayer.TriggerLandNum == 2)
                    {
                        if (SavePoint.CurrentSaveID >= 0)
                        {
                            GameEventManager.TriggerSave(SavePoint.CurrentSaveID);
                        }
                        else
                        {
                            if (GameData.MainPlayer.bo_onland && Mathf.Abs(GameData.MainPlayer.velocity.x) < 0.1f && PlotManager.PlotID > 6)
                            {
                                if (SavePoint.bo_Statistical)
                                {
                                    GameManager.Instance.OpenScene(GameManager.SceneName.Statistical);
                                }
                                else
                                {
                                    OpenMenu();
                                }
                            }
                        }
                    }
                    else if (GameData.MainPlayer.TriggerLandNum == 0)
                    {
                        if (GameData.SkillInfo.x == 4 && GameData.MainPlayer.MagicNum > 0)
                        {
                            GameData.MainPlayer.bo_onland = false;
                            GameData.MainPlayer.MagicNum -= 1;
                            GameData.MainPlayer.FlutterTime = GameData.MainPlayer.FlutterOneTime;
                        }
                    }
                    bo_Right = false;
                }
                else if (Bt_Right.Touch.position.y - Right_touchP.y < -60)
                {
                    if (GameData.MainPlayer.TriggerLandNum == 0)
                    {
                        if (GameData.SkillInfo.x == 3 && GameData.MainPlayer.MagicNum > 0 )
                        {
                            GameData.MainPlayer.MagicNum -= 1;
                            
                            GameEventManager.TriggerDrop(GameData.MainPlayerID);
                        }
                    }
                    bo_Right = false;
                }
                else if (Bt_Right.Touch.position.x - Right_touchP.x > 60)
                {
                    if (GameData.MainPlayer.TriggerLandNum == 0)
                    {
                        if (GameData.SkillInfo.x == 2 && GameData.MainPlayer.MagicNum > 0)
                        {
                            GameData.MainPlayer.bo_onland = false;
                            GameData.MainPlayer.MagicNum -= 1;
                            GameEventManager.TriggerCrash(GameData.MainPlayerID,0.15f,1f,0f);
                        }
                    }
                    bo_Right = false;
                }
                else if (Bt_Right.Touch.position.x - Right_touchP.x < -60)
                {
                    if (GameData.MainPlayer.TriggerLandNum == 0)
                    {
                        if (GameData.SkillInfo.x == 2 && GameData.MainPlayer.MagicNum > 0)
                        {
                            GameData.MainPlayer.bo_onland = false;
                            GameData.MainPlayer.MagicNum -= 1;
                            GameEventManager.TriggerCrash(GameData.MainPlayerID,0.15f,-1f,0f);
                        }
                    }
                    bo_Right = false;
                }
            }
        }
        else
        {
            // While FlutterTime is positive the player moves at speed 2 and falls at 0.6; when it
            // expires another magic point buys another FlutterOneTime, and with none left it
            // returns to -10f. Example: a swipe with MagicNum 3 spends one, then two more, for
            // three periods in all.
            if (GameData.MainPlayer.FlutterTime !=  -10f)
            {
                if (GameData.MainPlayer.FlutterTime > 0f)
                {
                    GameData.MainPlayer.Speed = 2f;
                    DateSetting.SetVelocityY(GameData.MainPlayer.rigidbody,-0.6f);
                    GameData.MainPlayer.FlutterTime -= Time.deltaTime;
                }
                else
                {
                    if (GameData.MainPlayer.MagicNum > 0)
                    {
                        GameData.MainPlayer.MagicNum -= 1;
                        GameData.MainPlayer.FlutterTime = GameData.MainPlayer.FlutterOneTime;
                    }
                    else
                    {
                        GameData.MainPlayer.FlutterTime = -10f;
                    }
                }
            }
        }
        // The hold charge needs SkillInfo.x 1, the press still live, no stick input, no dizziness
        // and TriggerLandNum 2; it plays attachment 5 while charging.
        if (GameData.SkillInfo.x == 1 && bo_Right && !bo_move && !bo_Left && !GameData.MainPlayer.bo_dizzy && GameData.MainPlayer.TriggerLandNum == 2)
        {
            RightStay += Time.deltaTime;
            if (GameData.MainPlayerAnim.CurrentAttachID != 5)
            {
                GameEventManager.TriggerPlayAnim(GameData.MainPlayerID,5);
            }
        }
        else
        {
            // Leaving the charge conditions resets the hold time and switches attachment 5 back to
            // 1.
            if (RightStay != 0f)
            {
                RightStay = 0f;
            }
            if (GameData.MainPlayerAnim.CurrentAttachID == 5)
            {
                GameEventManager.TriggerPlayAnim(GameData.MainPlayerID,1);
            }
        }
    }
    //**********冲刺按钮*************
    void AllScreenDown(tk2dUIItem bt)
    {
        tk2dUIManager.Instance.OnInputUpdate += AllScreenUpdate;

        // The aim line only appears while timeCrash is not -10f.
        if (GameData.MainPlayer.timeCrash == -10f)
        {
            CrashTarget.gameObject.SetActive(false);
        }
        else
        {
            CrashTarget.gameObject.SetActive(true);


        }
        bo_All = true;
        Bt_All = bt;
        All_touchP = Bt_All.Touch.position;
    }
    void AllScreenUp()
    {
        // PlotID 4 and 5 reopen PlayerCtrl slots 0 and 1 on every full-screen release.
        if (PlotManager.PlotID == 4 || PlotManager.PlotID == 5)
        {
            PlayerCtrl.Instance.Open(0);
            PlayerCtrl.Instance.Open(1);
        }
        if (GameData.MainPlayer.timeCrash > 0)
        {
            // Crash duration is the aim length capped at 2 units divided by speedCrash, and the
            // raw x and y offset is passed as the direction. Example: offset (3, 4) has length 5,
            // capped to 2, giving 2 / speedCrash.
            GameEventManager.TriggerCrash(GameData.MainPlayerID,Mathf.Clamp(new Vector2(CrashPos.x,CrashPos.y).magnitude,0f,2f) / GameData.MainPlayer.speedCrash,CrashPos.x,CrashPos.y);
        }

        CrashTarget.gameObject.SetActive(false);

        tk2dUIManager.Instance.OnInputUpdate -= AllScreenUpdate;
        bo_All = false;
    }
    void AllScreenUpdate()
    {
        if (bo_All)
        {
            // Without a crash pending, this area only offers the up-swipe save, statistics or menu
            // action, and unlike the other regions it skips the speed check.
            if (GameData.MainPlayer.timeCrash == -10f)
            {
                if (Bt_All.Touch.position.y - All_touchP.y > 60 && GameData.MainPlayer.bo_onland)
                {
                    if (SavePoint.CurrentSaveID >= 0)
                    {
                        GameEventManager.TriggerSave(SavePoint.CurrentSaveID);
                    }
                    else if (PlotManager.PlotID > 6)
                    {
                        if (SavePoint.bo_Statistical)
                        {
                            GameManager.Instance.OpenScene(GameManager.SceneName.Statistical);
                        }
                        else
                        {
                            OpenMenu();
                        }
                    }
                    bo_All = false;
                }
            }
            else
            {
                // The aim target follows the finger in the main camera's world space at z -5.
                CrashTarget.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Bt_All.Touch.position).x,Camera.main.ScreenToWorldPoint(Bt_All.Touch.position).y, -5f);
                CrashPos = CrashTarget.transform.position - GameData.MainPlayer.transform.position;
                // z is set before the length test, which uses only x and y.
                CrashPos.z = -5f;
                if (new Vector2(CrashPos.x,CrashPos.y).magnitude < 2f)
                {
                    CrashTarget.SetPosition(0,CrashTarget.transform.position);

                }
                else
                {
                    // z is zeroed so the normalized direction stays in the x-y plane; for offset
                    // (3, 4) the line end is the player plus (1.2, 1.6).
                    CrashPos.z = 0f;
                    LSPos = GameData.MainPlayer.transform.position + CrashPos.normalized * 2f;
                    LSPos.z = -5f;
                    CrashTarget.SetPosition(0,LSPos);
                }
                // The line starts at the player in both cases.
                CrashTarget.SetPosition(1,new Vector3(GameData.MainPlayer.transform.position.x,GameData.MainPlayer.transform.position.y,-5f));
            }
        }
    }

    void OpenShare()
    {
        // Sharing only opens for a Chinese system language with GameManager.Bo_Share set, and
        // clears ShareCtrl.bo_reward first.
        if (Application.systemLanguage == SystemLanguage.Chinese && GameManager.Bo_Share)
        {
            ShareCtrl.bo_reward = false;
            GameManager.Instance.OpenScene(GameManager.SceneName.Share);
            
        }
    }
    void ChangeToAdventure()
    {
        // Adventure is reachable only while ChooseLVCtrl.CurrentLV is 3 or less.
        if (ChooseLVCtrl.CurrentLV <= 3)
        {
            GameManager.Instance.ChangeTo(GameManager.SceneName.Adventure);
        }
        
    }
    void ChangeToHome()
    {
        GameManager.Instance.ChangeTo(GameManager.SceneName.Home);
    }
    void ChangeToChooseLV()
    {
        GameManager.Instance.ChangeTo(GameManager.SceneName.ChooseLV);
    }
    void OpenChooseLV()
    {
        GameManager.Instance.OpenScene(GameManager.SceneName.ChooseLV);
    }
    void OpenShop()
    {
        GameManager.Instance.OpenScene(GameManager.SceneName.Shop);
    }
    void OpenReward()
    {
        GameManager.Instance.OpenScene(GameManager.SceneName.Reward);
    }
    void OpenMenu()
    {
        // The menu stays closed while the player's Enemy list holds any entry.
        if (GameData.MainPlayer.Enemy.Count == 0)
        {
            GameManager.Instance.OpenScene(GameManager.SceneName.Menu);
        }
    }
    void OpenCharacter()
    {
        GameManager.Instance.OpenScene(GameManager.SceneName.Character);
    }
    void OpenGift()
    {
        GameManager.Instance.OpenScene(GameManager.SceneName.Gift);
    }
    void CloseCurrentScene()
    {
        GameManager.Instance.CloseScene(GameManager.CurrentScene);
    }
    void OpenStat()
    {
        GameManager.Instance.OpenScene(GameManager.SceneName.Statistical);
    }

    void ShowKey()
    {
        // Ignored while Key is still tweening, so taps during the 0.2 s slide are dropped; the
        // panel toggles between local x -0.1 and 2.69, and ShowInsert is called only when sliding
        // away from -0.1.
        if (iTween.Count(Key) == 0)
        {
            if (Key.transform.localPosition.x == -0.1f)
            {
                TJSingleton<TJSDK>.Instance.ShowInsert(null);
                iTween.MoveTo(Key,iTween.Hash("x",2.69f,"islocal",true,"time",0.2f,"easetype",iTween.EaseType.linear));
            }
            else
            {
                iTween.MoveTo(Key,iTween.Hash("x",-0.1f,"islocal",true,"time",0.2f,"easetype",iTween.EaseType.linear));
            }
        }
    }

    /// <summary>
    /// t shows the DoubleFly message; AllText and i drive its letter-by-letter reveal in ShowTxet.
    /// </summary>
    public static TextMesh t;
    private string AllText;
    private int i;

    /// <summary>
    /// Stores 1, closes PlayerCtrl slots 0 and 1, flies, stops the player after 0.45 s, types out
    /// the message, and 2 s later shows Click and reopens slot 1; slot 0 reopens in RightUp.
    /// </summary>
    IEnumerator DoubleFly()
    {
        PlayerPrefs.SetInt("DoubleFly",1);
        PlayerCtrl.Instance.Close(0);
        PlayerCtrl.Instance.Close(1);
        GameEventManager.TriggerFly(GameData.MainPlayerID);
        yield return new WaitForSeconds(0.45f);
        GameData.MainPlayer.Stop();
        AllText = LanguageManager.Array[9][LanguageManager.LanguageID];
        t.text = string.Empty;
        // Repeats every 1/Length seconds after a 1 s delay, so the whole message appears in about
        // one second.
        InvokeRepeating("ShowTxet",1f,1/(float)AllText.Length);
        yield return new WaitForSeconds(2f);
        Click.SetActive(true);
        PlayerCtrl.Instance.Open(1);

    }
    void ShowTxet()
    {
        // Remove keeps the first i characters: for a 4-character text i runs 0 to 4, showing 0 to
        // 4 characters, and at 5 the counter resets and the repeat stops.
        if (i <= AllText.Length)
        {
            t.text = AllText.Remove(i,AllText.Length - i);
            i ++;
        }
        else
        {
            i = 0;
            CancelInvoke("ShowTxet");
        }
    }
}
