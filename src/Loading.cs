/*
 * Counts a percentage up each frame and shows it under a localized loading label. Once past 100,
 * it plays this object's animation, fades the label out, and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loading : MonoBehaviour {
	
	public TextMesh LoadText;
	float progress;
	
	void OnEnable(){
	}
	void OnDisable(){
		iTween.Stop(LoadText.gameObject);	
	}
	void FixedUpdate(){
		progress += Time.deltaTime;
		LoadText.text=LanguageManager.Array[1][LanguageManager.LanguageID]+"…\n"+Mathf.Clamp(progress, 0, 100).ToString("f0") +"%";
	}
	void Update(){
		if(progress <= 100){
			progress += Time.deltaTime*50;
		}else if(progress < 200){
			// Jumping to 300 skips both branches afterward, so Complete starts only once.
			progress = 300;
			StartCoroutine ("Complete");
		}

		LoadText.text=LanguageManager.Array[1][LanguageManager.LanguageID]+"…\n"+Mathf.Clamp(progress, 0, 100).ToString("f0") +"%";
	}

	IEnumerator Complete(){
		animation.Play();
		
		iTween.FadeTo(LoadText.gameObject, 0, 0.5f);
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);
	}
}
