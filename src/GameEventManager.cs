/*
 * A static event hub: gameplay and UI code attach handlers to the named events or delegate fields,
 * and any code raises them through the matching Trigger method, which calls every handler
 * currently attached or does nothing when none are. The parameterless notifications are events of
 * the GameEvent delegate type, so outside this class they can only be subscribed or unsubscribed.
 * The ones carrying an id or other values are public Action fields, which callers may also
 * overwrite or invoke directly. No state is kept besides the handler lists, and no order between
 * events is enforced here.
 */
using UnityEngine;

public static class GameEventManager
{
    /// <summary>
    /// Signature shared by every parameterless notification below: handlers take no arguments and
    /// return nothing.
    /// </summary>
    public delegate void GameEvent();
    #region ==========Recommend===========
    public static event GameEvent GameStart;
    public static event GameEvent GameRestart;
    public static event GameEvent GameOver;
    public static event GameEvent GameSuccess;
	
	/// <summary>
	/// GameManager.CloseAll raises this after emptying its screen stack and before it deactivates
	/// the screen objects.
	/// </summary>
	public static event GameEvent CloseAll;
    public static event GameEvent LsSave;
    public static event GameEvent ChangeEffect;
    public static event GameEvent ChangeLV;
    public static event GameEvent CheckMagic;
    public static event GameEvent CheckHp;
    /// <summary>
    /// GameManager.ChangeScene raises this right after the new screen has been opened.
    /// </summary>
    public static event GameEvent CheckCamera;
    public static event GameEvent CheckRole;
    public static event GameEvent CheckKey;
    public static event GameEvent CheckLanguage;

    /// <summary>
    /// The null check matters because an event with no subscribers is null, and invoking it would
    /// throw a NullReferenceException. With the check, raising an unobserved event does nothing.
    /// Every Trigger method in this class follows the same pattern.
    /// </summary>
    public static void TriggerGameStart()
    {
        if (GameStart != null)
        {
            GameStart();
        }
    }

    public static void TriggerGameRestart()
    {
        if (GameRestart != null)
        {
            GameRestart();
        }
    }

    public static void TriggerGameOver()
    {
        if (GameOver != null)
        {
            GameOver();
        }
    }

    public static void TriggerGameSuccess()
    {
        if (GameSuccess != null)
        {
            GameSuccess();
        }
    }
	
	public static void TriggerCloseAll()
    {
        if (CloseAll != null)
        {
            CloseAll();
        }
    }

    public static void TriggerLsSave()
    {
        if (LsSave != null)
        {
            LsSave();
        }
    }

    public static void TriggerChangeEffect()
    {
        if (ChangeEffect != null)
        {
            ChangeEffect();
        }
    }

    public static void TriggerChangeLV()
    {
        if (ChangeLV != null)
        {
            ChangeLV();
        }
    }

    public static void TriggerCheckMagic()
    {
        if (CheckMagic != null)
        {
            CheckMagic();
        }
    }

    public static void TriggerCheckHp()
    {
        if (CheckHp != null)
        {
            CheckHp();
        }
    }

    public static void TriggerCheckCamera()
    {
        if (CheckCamera != null)
        {
            CheckCamera();
        }
    }

    public static void TriggerCheckRole()
    {
        if (CheckRole != null)
        {
            CheckRole();
        }
    }

    public static void TriggerCheckKey()
    {
        if (CheckKey != null)
        {
            CheckKey();
        }
    }

    public static void TriggerCheckLanguage()
    {
        if (CheckLanguage != null)
        {
            CheckLanguage();
        }
    }

    /// <summary>
    /// Unlike the events above, these are plain public fields. Assigning with = instead of +=
    /// replaces every handler already attached, and any code may call the field without going
    /// through its Trigger method.
    /// </summary>
    public static System.Action<int> Fly;
    /// <summary>
    /// id is forwarded unchanged; every single-int trigger below works the same way.
    /// </summary>
    public static void TriggerFly(int id)
    {
        if (Fly != null)
        {
            Fly(id);
        }
    }

    public static System.Action<int> Jump;
    public static void TriggerJump(int id)
    {
        if (Jump != null)
        {
            Jump(id);
        }
    }

    public static System.Action<int> Drop;
    public static void TriggerDrop(int id)
    {
        if (Drop != null)
        {
            Drop(id);
        }
    }

    public static System.Action<int> CheckData;
    public static void TriggerCheckData(int id)
    {
        if (CheckData != null)
        {
            CheckData(id);
        }
    }

    public static System.Action<int> Plot;
    public static void TriggerPlot(int id)
    {
        if (Plot != null)
        {
            Plot(id);
        }
    }

    public static System.Action<int> Save;
    public static void TriggerSave(int id)
    {
        if (Save != null)
        {
            Save(id);
        }
    }

    public static System.Action<int> CheckRoleLock;
    public static void TriggerCheckRoleLock(int id)
    {
        if (CheckRoleLock != null)
        {
            CheckRoleLock(id);
        }
    }

    /// <summary>
    /// Both ints reach handlers in the order given, so subscribers receive them as (id, dir).
    /// </summary>
    public static System.Action<int, int> Turn;
    public static void TriggerTurn(int id, int dir)
    {
        if (Turn != null)
        {
            Turn(id, dir);
        }
    }

    public static System.Action<int, int> PlayAnim;
    public static void TriggerPlayAnim(int id, int AnimID)
    {
        if (PlayAnim != null)
        {
            PlayAnim(id, AnimID);
        }
    }

    /// <summary>
    /// All four values pass straight through in the order id, t, x, y, with no range checked here.
    /// </summary>
    public static System.Action<int, float, float, float> Crash;
    public static void TriggerCrash(int id, float t, float x, float y)
    {
        if (Crash != null)
        {
            Crash(id, t, x, y);
        }
    }
    /// <summary>
    /// The target float is forwarded as is, together with the id.
    /// </summary>
    public static System.Action<int, float> AITarget;
    public static void TriggerAITarget(int id, float target)
    {
        if (AITarget != null)
        {
            AITarget(id, target);
        }
    }
    #endregion
	
}
