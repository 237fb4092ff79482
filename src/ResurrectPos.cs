/*
 * When the main player enters this trigger with a valid save and the level unlocked, it records
 * ResPos as the restart position. It also copies the camera limits and clamps the camera position
 * into the static LS fields for a later respawn.
 */
using UnityEngine;

public class ResurrectPos : MonoBehaviour {

	public Vector3 ResPos;

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Player") && other.GetComponent<Player> ().PlayerID == GameData.MainPlayerID && GameData.SaveID >= 0 && PlayerPrefs.GetInt ("UnLockNum" , 0) >= ChooseLVCtrl.CurrentLV) {
            bo_Resurrect = true;
            CameraCtrl.LSLimitX = CameraCtrl.LimitX;
            CameraCtrl.LSLimitY = CameraCtrl.LimitY;
            // With ResPos.x 70 and LimitX (0, 60), the stored camera x becomes 60.
            CameraCtrl.LSPos.x = Mathf.Clamp(ResPos.x, CameraCtrl.LSLimitX.x, CameraCtrl.LSLimitX.y);
            CameraCtrl.LSPos.y = Mathf.Clamp(ResPos.y, CameraCtrl.LSLimitY.x, CameraCtrl.LSLimitY.y);
            CameraCtrl.LSPos.z = -10f;
			GameData.LSStartPosition = ResPos;
		}
	}
    /// <summary>
    /// Static, so it remains set after this object is gone until other code clears it.
    /// </summary>
    public  static bool bo_Resurrect = false;
}
