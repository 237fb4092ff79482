/*
 * Runs the story cutscenes as coroutine pairs. A Plot event carries an id, and Plot starts
 * EnterPlotN when the static bo_Plot is false or ExitPlotN when it is true. The static PlotID
 * records the last id and decides, on enable, which bubble in PlotObj is shown. A typical cutscene
 * closes controls 0 and 1 through PlayerCtrl, stops camera following and hands the main player to
 * AI targets. It then moves and zooms the camera and reverses all of that at the end. Some Enter
 * coroutines call Plot with their own id to run their Exit half, and ExitPlot1 chains straight
 * into plot 2.
 */
using UnityEngine;
using System.Collections;

public class PlotManager : MonoBehaviour
{
    //生成剧情
    public static bool bo_Plot = false;

    //角色
    public Player AIPlayer;
    //剧情气泡
    public GameObject[] PlotObj;
    //剧情相关物物件
    public GameObject Stone;
    public GameObject BlackSmoke;
    public GameObject SmokeLimit;

    /// <summary>
    /// Static, so it survives this component being disabled and re-enabled.
    /// </summary>
    public static  int PlotID = 0;
    public TextMesh t;
    string AllText = "";
    /// <summary>
    /// Number of characters ShowTxet currently reveals.
    /// </summary>
    int i = 0;
    //=========================================================================
    void OnEnable()
    {
        GameEventManager.Plot += Plot;
        // Hands the TextMesh to UIEvents so that code can write to the same text.
        UIEvents.t = t;
        foreach (GameObject g in PlotObj)
        {
            g.SetActive(false);
        }
        SmokeLimit.SetActive(false);
        // An id at or beyond the bubble count means every plot has run. With eight bubbles and
        // PlotID 8, the stone is placed in its final pose and the smoke is hidden.
        if (PlotID >= PlotObj.Length)
        {
            Stone.transform.position = new Vector3(57.14336f, -1.84332f, 0.2f);
            Stone.transform.SetLocalEulerAnglesZ(206.0042f);
            BlackSmoke.SetActive(false);
        }
        else
        {
            PlotObj[PlotID].SetActive(true);
        }
    }
    void OnDisable()
    {
        GameEventManager.Plot -= Plot;
    } 
    //=========================================================================
    void Plot(int id)
    {
        // Set on both entry and exit, so PlotID always holds the last id passed in.
        PlotID = id;
        if (bo_Plot == false)
        {
            // Ids are 1-based: Plot(1) hides PlotObj[0] and shows PlotObj[1]. An id of 0 would
            // index out of range.
            PlotObj[id - 1].SetActive(false);
            if (id < PlotObj.Length)
            {
                PlotObj[id].SetActive(true);
            }
            bo_Plot = true;
            // The coroutine is chosen by name, so each id needs a method named exactly EnterPlot
            // plus that id.
            StartCoroutine("EnterPlot" + id);
        }
        else
        {
            StartCoroutine("ExitPlot" + id);
        }
    }
    //AI初始位置=====================================================================
    // 吟‧生
    IEnumerator EnterPlot1()
    {
        // The main player is driven by AI toward the target given by TriggerAITarget while
        // controls 0 and 1 are closed; after five seconds control 2 is opened instead.
        GameData.MainPlayer.bo_AI = true;
        GameEventManager.TriggerAITarget(0, 46.4f);
        CameraCtrl.bo_move = false;
        PlayerCtrl.Instance.Close(0);
        PlayerCtrl.Instance.Close(1);
        CameraCtrl.Instance.MoveTo(new Vector3(47.4f, -0.51f, -10), 3f);
        CameraCtrl.Instance.ZoomFactorTo(1.37f, 3.0f);
        yield return new WaitForSeconds(5.0f);
        GameData.MainPlayer.bo_AI = false;
        SavePoint.CurrentSaveID = 1;
        PlayerCtrl.Instance.Open(2);

    }
    IEnumerator ExitPlot1()
    {
        PlayerCtrl.Instance.Close(2);
        yield return new WaitForSeconds(2.2f);
        CameraCtrl.Instance.MoveTo(new Vector3(47.32f, -0.027f, -10), 2f);
        CameraCtrl.Instance.ZoomFactorTo(1, 2f);
        yield return new WaitForSeconds(2.5f);
        GameEventManager.TriggerAITarget(1, 54.3f);
        // bo_Plot must be cleared before Plot(2), or that call would run ExitPlot2 instead of
        // entering plot 2.
        bo_Plot = false;
        Plot(2);
    }
    IEnumerator EnterPlot2()
    {
        yield return new WaitForSeconds(0.5f);
        GameData.MainPlayer.bo_AI = true;
        GameEventManager.TriggerAITarget(0, 53.1f);
        CameraCtrl.Instance.MoveTo(new Vector3(52.32f, -1.39f, -10), 2);
        CameraCtrl.Instance.ZoomFactorTo(1.37f, 2f);
        yield return new WaitForSeconds(4f);
        CameraCtrl.Instance.MoveTo(new Vector3(54.26f,0.1f, -10), 2);
        CameraCtrl.Instance.ZoomFactorTo(1.27f, 2f);
        yield return new WaitForSeconds(3f);
        // bo_Plot is still true here, so this call starts ExitPlot2.
        Plot(2);
    }

    IEnumerator ExitPlot2()
    {
        GameEventManager.TriggerAITarget(1, 28);
        // Cleared at the start of the exit, so the main player regains AI-free movement before the
        // camera finishes returning.
        bo_Plot = false;
        GameData.MainPlayer.bo_AI = false;
        yield return new WaitForSeconds(1f);
        GameEventManager.TriggerTurn(GameData.MainPlayerID, -1);
        CameraCtrl.Instance.MoveTo(new Vector3(50, 0, -10), 2);
        CameraCtrl.Instance.ZoomFactorTo(1, 2f);
        yield return new WaitForSeconds(2f);
        CameraCtrl.Instance.MoveTo(new Vector3(52.83f, -0.042f, -10), 1.2f);
        yield return new WaitForSeconds(1.5f);
        CameraCtrl.bo_move = true;
        PlayerCtrl.Instance.Open(0);
        PlayerCtrl.Instance.Open(1);
        // SmokeLimit stays hidden from OnEnable until plot 2 ends, and ExitPlot8 hides it again.
        SmokeLimit.SetActive(true);
    }

    //污染的花==========================================================
    IEnumerator EnterPlot3()
    {
        // Only when MagicMax is exactly 2 does plot 3 show the camera move and text. Otherwise it
        // goes straight to ExitPlot3, which then only clears bo_Plot and sets the AI target.
        if (GameData.MainPlayer.MagicMax == 2)
        {
            PlayerCtrl.Instance.Close(0);
            PlayerCtrl.Instance.Close(1);
            CameraCtrl.bo_move = false;
            CameraCtrl.Instance.MoveTo(new Vector3(28.32f, 3.86f, -10), 2);
            CameraCtrl.Instance.ZoomFactorTo(1.37f, 2f);
            yield return new WaitForSeconds(1.5f);
            AllText = LanguageManager.Array[12][LanguageManager.LanguageID];
            t.text = string.Empty;
            // The first character appears after one second, and the interval spreads the reveal
            // over about one second: a 20-character line updates every 0.05 s.
            InvokeRepeating("ShowTxet", 1, 1f / AllText.Length);
            yield return new WaitForSeconds(4.0f);
            Plot(3);
        }
        else
        {
            Plot(3);
        }
    }
    IEnumerator ExitPlot3()
    {
        if (GameData.MainPlayer.MagicMax == 2)
        {
            CameraCtrl.Instance.MoveTo(new Vector3(36.73f, -0.027f, -10), 2f);
            CameraCtrl.Instance.ZoomFactorTo(1, 2f);
            yield return new WaitForSeconds(2.5f);
            // Fades the revealed text out once the camera has returned.
            iTween.FadeTo(t.gameObject, 0, 0.8f);
            PlayerCtrl.Instance.Open(0);
            PlayerCtrl.Instance.Open(1);
            CameraCtrl.bo_move = true;
            bo_Plot = false;

            GameEventManager.TriggerAITarget(1, 11.2f);

        }
        else
        {
            bo_Plot = false;
            GameEventManager.TriggerAITarget(1, 11.2f);
        }
    }
    void ShowTxet()
    {
        // Remove keeps the first i characters, so "abc" shows "", "a", "ab", "abc". On the next
        // call i exceeds the length, is reset to 0 for later use, and the repeat is cancelled.
        if (i <= AllText.Length)
        {
            t.text = AllText.Remove(i, AllText.Length - i);
            i++;
        }
        else
        {
            i = 0;
            CancelInvoke("ShowTxet");
        }
    }
    //创造是不是魔法==========================
    IEnumerator EnterPlot4()
    {
        GameData.MainPlayer.bo_AI = true;
        PlayerCtrl.Instance.Close(0);
        PlayerCtrl.Instance.Close(1);
        GameEventManager.TriggerAITarget(0, 12.5f);
        CameraCtrl.bo_move = false;
        CameraCtrl.Instance.MoveTo(new Vector3(12.76f, 4.86f, -10), 2);
        CameraCtrl.Instance.ZoomFactorTo(1.37f, 2f);
        yield return new WaitForSeconds(2f);
        // If the AI player is below y 3, it is placed directly at the spot the cutscene needs.
        if (AIPlayer.transform.position.y < 3)
        {
            AIPlayer.transform.position = new Vector3(16.75f, 4.16f, 0);
        }
        GameEventManager.TriggerTurn(1, 1);
        yield return new WaitForSeconds(1f);
        // Plays the "Plot4" clip on this object's legacy Animation component, so that clip must
        // exist there.
        animation.Play("Plot4");
        yield return new WaitForSeconds(0.2f);
        GameEventManager.TriggerTurn(1, -1);
        yield return new WaitForSeconds(4f);
        GameEventManager.TriggerTurn(1, 1);
        yield return new WaitForSeconds(2.1f);
        GameEventManager.TriggerTurn(0, 1);        
        yield return new WaitForSeconds(2.2f);
        GameEventManager.TriggerTurn(0, -1);
        GameData.MainPlayer.bo_AI = false;
        // Sets the main player's bo_Fairy flag just before the exit half begins.
        GameData.MainPlayer.bo_Fairy = true; 
        yield return new WaitForSeconds(0.2f);
        Plot(4);
    }

    IEnumerator ExitPlot4()
    {
        yield return new WaitForSeconds(1.5f);
        CameraCtrl.Instance.MoveTo(new Vector3(15.85f, 5.7f, -10), 2);
        // Cleared before the remaining six seconds of camera work, so another trigger can start a
        // plot while this exit is still running.
        bo_Plot = false; 
        GameEventManager.TriggerAITarget(0, 25);
        GameEventManager.TriggerAITarget(1, 25);
        yield return new WaitForSeconds(0.5f);
        GameEventManager.TriggerTurn(0, 1);

        yield return new WaitForSeconds(3.5f);
        CameraCtrl.Instance.MoveTo(new Vector3(12.85f, 4.05f, -10), 2);
        CameraCtrl.Instance.ZoomFactorTo(1, 2f);
        yield return new WaitForSeconds(2f);
        CameraCtrl.bo_move = true;
        PlayerCtrl.Instance.Open(0);
        PlayerCtrl.Instance.Open(1);
    }
    //分莉曼========================================
    IEnumerator EnterPlot5()
    {
        GameData.MainPlayer.bo_AI = true;
        PlayerCtrl.Instance.Close(0);
        PlayerCtrl.Instance.Close(1);
        GameEventManager.TriggerAITarget(0, 11.5f);
        CameraCtrl.Instance.ZoomFactorTo(1.37f, 2f);
        yield return new WaitForSeconds(3f);
        GameEventManager.TriggerTurn(0, 1);
        CameraCtrl.bo_move = false;
        CameraCtrl.Instance.MoveTo(new Vector3(21, 9.5f, -10), 2);
        yield return new WaitForSeconds(3f);
        CameraCtrl.Instance.MoveTo(new Vector3(11.87f, 8.495f, -10), 2);
        CameraCtrl.Instance.ZoomFactorTo(1, 2f);
        yield return new WaitForSeconds(3f);
        CameraCtrl.bo_move = true;
        GameData.MainPlayer.bo_AI = false;
        GameEventManager.TriggerAITarget(0, 25);
        PlayerCtrl.Instance.Open(0);
        PlayerCtrl.Instance.Open(1);
        // Plot 5 ends inside its entry coroutine and clears bo_Plot itself, so the next Plot call
        // enters again.
        bo_Plot = false;
    }

    //杖之迷========================
    IEnumerator EnterPlot6()
    {
        // Snaps the AI player and sets its target to its own x so it stays put. bo_AI is left true
        // and only the flag is cleared.
        AIPlayer.transform.position = new Vector3(45.7f, -1.6f, 0);
        AIPlayer.AITargetPos = 45.7f;
        GameData.MainPlayer.bo_AI = true;
        yield return new WaitForSeconds(0.1f);
        bo_Plot = false;
    }
    //治愈魔力=============================
    IEnumerator EnterPlot7()
    {
        PlayerCtrl.Instance.Close(0);
        PlayerCtrl.Instance.Close(1);
        GameData.MainPlayer.bo_AI = true;
        GameEventManager.TriggerAITarget(0, 11.3f);
        CameraCtrl.bo_move = false;
        CameraCtrl.Instance.MoveTo(new Vector3(11.78f, 8.17f, -10), 2f);
        CameraCtrl.Instance.ZoomFactorTo(1.37f, 2f);
        yield return new WaitForSeconds(2f);
        // Leaves bo_Plot true and controls 0 and 1 closed, so only a later Plot(7) call, running
        // ExitPlot7, restores them.
        PlayerCtrl.Instance.Open(2);
    }
    IEnumerator ExitPlot7()
    {
        yield return new WaitForSeconds(1f);
        CameraCtrl.Instance.MoveTo(new Vector3(11.64f, 8.48f, -10), 2f);
        CameraCtrl.Instance.ZoomFactorTo(1f, 2f);
        yield return new WaitForSeconds(2.5f);
        CameraCtrl.bo_move = true;
        GameData.MainPlayer.bo_AI = false;
        PlayerCtrl.Instance.Open(0);
        PlayerCtrl.Instance.Open(1);
        bo_Plot = false;
    }
    //升级================================================
    IEnumerator EnterPlot8()
    {
        PlayerCtrl.Instance.Close(0);
        PlayerCtrl.Instance.Close(1);
        CameraCtrl.bo_move = false;
        CameraCtrl.Instance.MoveTo(new Vector3(45, 17.25f, -10), 1.6f);
        CameraCtrl.Instance.ZoomFactorTo(1.37f, 1.6f);
        yield return new WaitForSeconds(2.5f);
        CameraCtrl.Instance.MoveTo(new Vector3(41.75f, 16.15f, -10), 2f);
        GameData.MainPlayer.bo_AI = true;
        GameEventManager.TriggerAITarget(0, 41.0f);
        yield return new WaitForSeconds(1f);
        GameEventManager.TriggerTurn(0, -1);
        yield return new WaitForSeconds(4.5f);
        CameraCtrl.Instance.ZoomFactorTo(1f, 1.5f);
        CameraCtrl.Instance.MoveTo(new Vector3(42.2f, 16.45f, -10), 2f);
        yield return new WaitForSeconds(1.8f);
        // Camera following returns here, but bo_Plot and bo_AI stay true until Plot(8) is called
        // again and runs ExitPlot8.
        CameraCtrl.bo_move = true;
    }
    IEnumerator ExitPlot8()
    {
        CameraCtrl.bo_move = false;
        GameData.MainPlayer.bo_AI = false;
        CameraCtrl.Instance.MoveTo(new Vector3(53.8f, 8.8f, -10), 1.6f);
        CameraCtrl.Instance.ZoomFactorTo(0.25f, 1.8f);
        yield return new WaitForSeconds(3.0f);
        CameraCtrl.Instance.MoveTo(new Vector3(56f, 0f, -10), 1.6f);
        CameraCtrl.Instance.ZoomFactorTo(1, 1.8f);
        yield return new WaitForSeconds(2.0f);
        CameraCtrl.Instance.MoveTo(new Vector3(65f , 0 , -10) , 2f);
        yield return new WaitForSeconds(2f);
        CameraCtrl.Instance.MoveTo(new Vector3(41.402f,16.496f, -10), 2.5f);
        yield return new WaitForSeconds(2.8f);
        SmokeLimit.SetActive(false);
        // Stores progress in PlayerPrefs under PlotID and HelpID once the final camera tour has
        // ended.
        PlayerPrefs.SetInt("PlotID",PlotID);
        PlayerPrefs.SetInt("HelpID" , TeachCtrl.CurrentHelpID);
        CameraCtrl.bo_move = true;
        PlayerCtrl.Instance.Open(2);
        SmokeLimit.SetActive(false);
        BlackSmoke.SetActive(false);
    }
}
