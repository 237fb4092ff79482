/*
 * Runs a one-time pickup on levels 2 and 3. The trigger collider is armed only while that level's
 * PlayerPrefs key is absent. When the main player touches it, a scripted camera pan plays and ends
 * by opening the Prompt scene with a gift ID. OnEnable decides the collider state, OnTriggerEnter
 * starts the Get coroutine, and OnDisable stops it.
 */
using UnityEngine;
using System.Collections;

public class GetRole : MonoBehaviour
{
    /// <summary>
    /// Optional second trigger whose collider is switched off together with this one, so neither of
    /// them can fire the pickup again.
    /// </summary>
    public GameObject Another;

    void OnEnable()
    {
        // On levels other than 2 and 3 the collider keeps whatever state it already has.
        if (ChooseLVCtrl.CurrentLV == 2)
        {
            if (!PlayerPrefs.HasKey("Role8"))
            {
                collider.enabled = true;
            }
            else
            {
                collider.enabled = false;
            }
        }
        else if (ChooseLVCtrl.CurrentLV == 3)
        {
            if (!PlayerPrefs.HasKey("Role12"))
            {
                collider.enabled = true;
            }
            else
            {
                collider.enabled = false;
            }
        }

    }

    void OnDisable()
    {
        StopCoroutine("Get");

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && other.GetComponent<Player>().PlayerID == GameData.MainPlayerID)
        {
            // Started by name because StopCoroutine(string) in OnDisable only stops coroutines
            // that were started by string.
            StartCoroutine("Get");
            collider.enabled = false;
            if (Another != null)
            {
                Another.collider.enabled = false;
            }
        }
    }

    IEnumerator Get()
    {
        if (ChooseLVCtrl.CurrentLV == 2)
        {
            PlayerCtrl.Instance.Close(0);
            PlayerCtrl.Instance.Close(1);
            CameraCtrl.bo_move = false;
            CameraCtrl.Instance.ZoomFactorTo(1.37f, 1.5f);
            CameraCtrl.Instance.MoveTo(new Vector3(-35.15f, 32.78f, -10), 1.5f);
            // The 1.8s wait lets the 1.5s zoom and move finish before the camera heads back.
            // Player control and camera following stay off until both legs end.
            yield return new WaitForSeconds(1.8f);
            CameraCtrl.Instance.ZoomFactorTo(1, 1.5f);
            CameraCtrl.Instance.MoveTo(new Vector3(-34.5f, 32.1f, -10), 1.5f);
            yield return new WaitForSeconds(1.8f);
            CameraCtrl.bo_move = true;
            PlayerCtrl.Instance.Open(0);
            PlayerCtrl.Instance.Open(1);
            PromptCtrl.GiftID = 11;
            GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
        }
        else if (ChooseLVCtrl.CurrentLV == 3)
        {
            PlayerCtrl.Instance.Close(0);
            PlayerCtrl.Instance.Close(1);
            CameraCtrl.bo_move = false;
            CameraCtrl.Instance.ZoomFactorTo(1.37f, 1.5f);
            CameraCtrl.Instance.MoveTo(new Vector3(-45.3f, 23.68f, -10), 1.5f);
            yield return new WaitForSeconds(1.8f);
            CameraCtrl.Instance.ZoomFactorTo(1, 1.5f);
            CameraCtrl.Instance.MoveTo(new Vector3(-45.3f, 23.68f, -10), 1.5f);
            yield return new WaitForSeconds(1.8f);
            CameraCtrl.bo_move = true;
            PlayerCtrl.Instance.Open(0);
            PlayerCtrl.Instance.Open(1);
            PromptCtrl.GiftID = 12;
            GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
        }
    }
}
