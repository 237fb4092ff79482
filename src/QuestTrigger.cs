/*
 * Plays a cutscene when the main player enters this trigger, starting the coroutine named "Quest"
 * plus QuestID. A static flag stops a second cutscene from starting while one runs. If a
 * PlayerPrefs key for the quest exists, the collider starts disabled. Tips and QuestPic start
 * transparent and are faded in and out with iTween.
 */
using UnityEngine;
using System.Collections;

public class QuestTrigger : MonoBehaviour {

	public string QuestID;
    public TextMesh Tips;
    public GameObject QuestPic;
    /// <summary>
    /// Shared by all instances, it is set at the start of a cutscene and cleared at its end.
    /// </summary>
    public static bool bo_quest = false;
	//======================================================================
	void OnEnable()
	{
	    if (!PlayerPrefs.HasKey("Quest"+QuestID))
	    {
	        collider.enabled = true;
	    }
	    else
	    {
	        collider.enabled = false;
	    }
	    Tips.renderer.material.color = new Color(1f, 1f, 1f, 0f);
        QuestPic.renderer.material.color = new Color(1f, 1f, 1f, 0f);
	}
    void OnDisable()
    {
        iTween.Stop(Tips.gameObject);
        iTween.Stop(QuestPic);
    }


    void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player") && other.gameObject.GetComponent<Player>().PlayerID == GameData.MainPlayerID && !bo_quest)
		{
			// The coroutine is looked up by name, so each QuestID needs a matching method such as
			// Quest1.
			StartCoroutine ("Quest" + QuestID);
		}
	}
    //逃跑!===============================================
	IEnumerator Quest1 ()
	{
        bo_quest = true;
		// Before the flower is purified, this shows the tips and leaves the trigger armed.
		// Afterwards it runs the purify sequence and disables the collider.
		if (!PollutedFlower.Instance.bo_purify)
		{
			CameraCtrl.bo_move = false;
			// Input for players 0 and 1 stays closed and camera following stays off for the whole
			// cutscene; both are restored at the end.
			PlayerCtrl.Instance.Close(0);
			PlayerCtrl.Instance.Close(1);
			CameraCtrl.Instance.MoveTo(new Vector3(57.15f,-6.9f,-10), 2);
			yield return new WaitForSeconds (2f);
			iTween.FadeTo(Tips.gameObject, 1, 0.6f);
            iTween.FadeTo(QuestPic, 1, 0.6f);
            yield return new WaitForSeconds (2.5f);
            CameraCtrl.Instance.MoveTo(new Vector3(GameData.MainPlayer.transform.position.x,-9.32f,-10), 2);
            yield return new WaitForSeconds(0.5f);
            iTween.FadeTo(Tips.gameObject, 0, 0.8f);
            iTween.FadeTo(QuestPic, 0, 0.8f);
			// The 0.5 s and 1.7 s waits together outlast the 2 s pan back before control returns.
			yield return new WaitForSeconds (1.7f);
			CameraCtrl.bo_move = true;
			PlayerCtrl.Instance.Open(0);
			PlayerCtrl.Instance.Open(1);
			bo_quest = false;


		}
		else
		{
			collider.enabled = false;
			CameraCtrl.bo_move = false;
			PlayerCtrl.Instance.Close(0);
			PlayerCtrl.Instance.Close(1);
			CameraCtrl.Instance.MoveTo(new Vector3(57.15f,-6.9f,-10), 2);
			yield return new WaitForSeconds (2f);
			PollutedFlower.Instance.StartPurify();
			yield return new WaitForSeconds (5f);
            CameraCtrl.Instance.MoveTo(new Vector3(GameData.MainPlayer.transform.position.x, -9.32f, -10), 2);
            // The 2.2 s wait outlasts the 2 s pan back before control reopens.
            yield return new WaitForSeconds(2.2f);
            CameraCtrl.bo_move = true;
			PlayerCtrl.Instance.Open(0);
			PlayerCtrl.Instance.Open(1);
			bo_quest = false;
		}
	}
}
