/*
 * When a player lands on this platform, it carries the player by parenting them to it and moves
 * linearly to TargetPos. It waits 2 seconds there, then returns to its start.
 */
using UnityEngine;

public class Ruins1 : MonoBehaviour {
	
	public Vector3 TargetPos;
	public tk2dSprite dir;
	
	Vector3 StartPos;

	void Awake(){
		StartPos = transform.position;
		// Using the start depth keeps the motion and the arrow angle in the XY plane.
		TargetPos.z = StartPos.z;

		DateSetting.SetLocalEulerAnglesZ(dir.transform, MyFunction.Angle(TargetPos - StartPos));
	}
	
	void OnDisable(){
		iTween.Stop(gameObject);
		// Stopping both the tween and the pending return keeps a re-enabled platform from resuming
		// a half-finished trip.
		CancelInvoke("MoveBack");
	}

	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag("Player")){
			other.transform.parent = transform;

			// A trip starts only from the exact start position, so landing during a trip does not
			// restart it.
			if(transform.position == StartPos){
				iTween.MoveTo(gameObject, iTween.Hash("position", TargetPos, "speed", 0.8f, "easetype", iTween.EaseType.linear, "oncomplete", "GetTarget"));
			}
		}
	}
	void OnCollisionExit(Collision other){
		if(other.gameObject.CompareTag("Player")){
			other.transform.parent = null;
		}
	}

	void GetTarget(){
		Invoke("MoveBack", 2);
	}
	
	void MoveBack(){
		iTween.MoveTo(gameObject, iTween.Hash("position", StartPos, "speed", 0.8f, "easetype", iTween.EaseType.linear));
	}
}
