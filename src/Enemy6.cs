/*
 * Makes an enemy whose script runs only while visible, plays clip 3 when seen, and leaves the
 * player's enemy list when off-screen.
 */
using UnityEngine;

public class Enemy6 : MonoBehaviour {
	public float hp = 180;
	public Enemy6Anim Anim;
	
	void OnBecameVisible() {
		enabled = true;
		Anim.PlayAnim(3);
	}
	
	void OnBecameInvisible () {
		enabled = false;
		if(GameData.MainPlayer.Enemy.Contains(gameObject)) {
			GameData.MainPlayer.Enemy.Remove(gameObject);
		}
	}

	void Update () {
	
	}
	
	void Attack1 () {
		Anim.PlayAnim(2);
	}
	
	void Attack2 () {
		Anim.PlayAnim(3);
	}
}
