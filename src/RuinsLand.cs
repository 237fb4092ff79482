/*
 * Moves this object 28.2 units to the right each time its renderer leaves every camera's view.
 */
using UnityEngine;

public class RuinsLand : MonoBehaviour {
	void OnBecameInvisible(){
		DateSetting.SetPositionX(transform, transform.position.x + 28.2f);
	}
}
