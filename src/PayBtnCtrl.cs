/*
 * Deactivates this object on enable whenever GameManager.Bo_Payment is false.
 */
using UnityEngine;

public class PayBtnCtrl : MonoBehaviour {
	void OnEnable(){
		gameObject.SetActive (GameManager.Bo_Payment);
	}
}
