/*
 * Runs a scripted scene around plot event 8. The StartPlot coroutine plays the stone animation,
 * steps the monster through standing animations, and hands movement control to the player. While x
 * is below 43 and control is on, Update picks walking animations from UIEvents.MonsterDirection
 * and moves the monster according to CurrentAttachID. Passing 42.5 fires plot 8 and ends control.
 * At 43 or beyond, the monster switches to animation 1 once.
 */
using UnityEngine;
using System.Collections;

public class Monster1 : MonoBehaviour {
	Monster1Anim Anim;
	public GameObject Stone;
	void Awake() {
		Anim = GetComponent<Monster1Anim>();
	}
	
	void OnEnable() {
		// The Plot handler is only subscribed while the component is enabled.
		GameEventManager.Plot += Plot;
	}
	
	void OnDisable () {
		GameEventManager.Plot -= Plot;
	}
	
	
	void Update () {
		if(transform.position.x < 43) {
			if(UIEvents.bo_CtrlMonster) {
				// Keeps the camera 4 units ahead of the monster and points AI target 0 just behind
				// it.
				CameraCtrl.FollowTarget = new Vector3(transform.position.x + 4, transform.position.y, 0);
				GameEventManager.TriggerAITarget(0, transform.position.x - 0.55f);
				
				if(Mathf.Abs(GameData.MainPlayer.velocity.x) < 0.1f && GameData.MainPlayer.Direction < 0) {
					GameEventManager.TriggerTurn(GameData.MainPlayerID, 1);
				}
				// A new animation is chosen only after the previous one-shot clip has finished.
				if(!Anim.bo_isplaying) {
					if(UIEvents.MonsterDirection == 1) {
						// Below x 41 it plays walk 4. After that it plays 5, then 6. Once 5 or 6
						// has been played past 42.5, the scene ends.
						if(transform.position.x < 41) {
							Anim.PlayAnim(4);
						}
						else {
							if(Anim.CurrentAttachID != 5 && Anim.CurrentAttachID != 6) {
								Anim.PlayAnim(5);
							}
							else {
								if(transform.position.x > 42.5f) {
									GameEventManager.TriggerPlot(8);
									UIEvents.bo_CtrlMonster = false;
									PlayerCtrl.Instance.Close(0);
								}
								Anim.PlayAnim(6);
							}
						}
					}
					else {
						// With any other direction, walk 4 turns into 8 and the stone animation
						// freezes.
						if(Anim.CurrentAttachID == 4) {
							Anim.PlayAnim(8);
						}
						Stone.animation["Plot8"].speed = 0;
					}
				}
			}
		}
		else {
			if(Anim.CurrentAttachID != 1) {
				Anim.PlayAnim(1);
				Stone.animation["Plot8"].speed = 1;
			}
		}
		
		
		// Movement follows the current animation ID: 0.5 units/s for 4, and 0.35 units/s while 6
		// plays, with the stone slowed to 0.1.
		if(Anim.CurrentAttachID == 4) {
			transform.Translate(0.5f * Time.deltaTime, 0, 0);
		}
		else if(Anim.CurrentAttachID == 6 && Anim.bo_isplaying) {
			transform.Translate(0.35f * Time.deltaTime, 0, 0);
			Stone.animation["Plot8"].speed = 0.1f;
		}
	}
	
	void Plot (int id) {
		// Ignored while a plot is already running.
		if(id == 8 && !PlotManager.bo_Plot) {
			StartCoroutine("StartPlot");
		}
	}
	
	/// <summary>
	/// Timeline totalling 10 s: the stone starts frozen, then the monster plays anims 2 and 7,
	/// control is granted, and it plays anim 3 before player control 0 reopens.
	/// </summary>
	IEnumerator StartPlot () {
		Stone.animation["Plot8"].speed = 0;
		Stone.animation.Play();
		yield return new WaitForSeconds(4);
		Anim.PlayAnim(2);
		yield return new WaitForSeconds(2);
		Anim.PlayAnim(7);
		yield return new WaitForSeconds(1);
		GameEventManager.TriggerAITarget(0, transform.position.x - 0.55f);
		UIEvents.bo_CtrlMonster = true;
		yield return new WaitForSeconds(2);
		Anim.PlayAnim(3);
		yield return new WaitForSeconds(1);
		PlayerCtrl.Instance.Open(0);
	}
}
