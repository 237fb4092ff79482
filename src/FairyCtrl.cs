/*
 * Keeps the fairy beside its Player, on the side opposite the facing direction, and on a cooldown
 * spawns a prefab loaded from Resources at FairyStyle's position whenever the player has enemies.
 */
using UnityEngine;

public class FairyCtrl : MonoBehaviour {

	public Player P;
	public GameObject FairyStyle;
	private float cd;
	string Path;

	void OnDisable () {
		FairyStyle.transform.position = transform.position;
	}

	void Update () {
		// For a Direction of 1 the local x is -0.45, and for -1 it is 0.45.
		transform.localPosition = new Vector3 (-0.45f * P.Direction, 0.26f, -0.1f);

        // cd is reset to Rate only when an attack fires, so with no enemies it stays below zero
        // and the first enemy triggers an immediate attack.
        if (cd < 0)
        {
            if (P.Enemy.Count > 0 )
            {
                cd = GameData.RoleInfo.Rate;
                Attack();
            }
        }
        else
        {
            cd -= Time.deltaTime;
        }
	}

	void Attack () {
		// Random.Range on ints excludes the upper bound, so this rolls 0 to 100; a Crit of 30
		// succeeds on 30 of 101 values.
		if (Random.Range (0, 101) < GameData.RoleInfo.Crit) {
			Path = "Fairy/fairy" + GameData.FairyID + "Crit";
		} else {
			Path = "Fairy/fairy" + GameData.FairyID;
		}

		if (GameData.SpecilSkill == 3 && GameData.MainPlayer.Enemy.Count > 1) {
			Instantiate (Resources.Load (Path),FairyStyle.transform.position ,Quaternion.identity);
			Instantiate (Resources.Load (Path),FairyStyle.transform.position ,Quaternion.identity);
		}
        else
        {
			Instantiate (Resources.Load (Path) ,FairyStyle.transform.position ,Quaternion.identity);
		}
	}
}
