/*
 * Shows a flower as polluted or purified according to the "Quest1" PlayerPrefs key. StartPurify
 * runs the Purify coroutine, which saves that key and fades a sunshine sprite in and out. At the
 * same time it brightens the flower from grey to white, stops the smoke, starts the light
 * particles and plays a sound. The static Instance, set in Awake, lets other code reach the
 * flower.
 */
using UnityEngine;
using System.Collections;

public class PollutedFlower : MonoBehaviour {

	public static PollutedFlower Instance;

	//初始化组件===========================================
	public GameObject PurifyPoint;
	private SpriteRenderer flower;
    public ParticleSystem BlackSmole;
	public tk2dClippedSprite SunShine;
    public ParticleSystem LightPoint;
    
	//初始化属性=========================
	public bool bo_purify
	{
		get
		{
			// True once PurifyPoint is inactive. Purify itself does not deactivate it; OnEnable
			// does when the key exists.
			return !PurifyPoint.activeSelf;
		}
	}

	//开始调用==========================================
	void Awake ()
	{
		Instance = this;
		flower = GetComponent<SpriteRenderer> ();
	}
	//每次刷新场景调用================================
	void OnEnable ()
	{
		if (PlayerPrefs.HasKey ("Quest1")) {
			flower.color = new Color (1f, 1f, 1f, 1);
            BlackSmole.gameObject.SetActive(false);
            LightPoint.Play();
			PurifyPoint.SetActive (false);
		} else {
			// Grey 139 on each channel, the same value the brightening tween starts from.
			flower.color = new Color32 (139, 139, 139, 255);
            BlackSmole.gameObject.SetActive(true);
            LightPoint.Stop();
			PurifyPoint.SetActive (true); 
		}
	}

	//开始净化==========================================
	public void StartPurify ()
	{
		StartCoroutine ("Purify");
	}
	//净化效果========================================
	public IEnumerator Purify ()
	{
		// Saved before the animation, so reloading mid-effect shows the purified state.
		PlayerPrefs.SetInt ("Quest1" , 1);
		SunShine.color = new Color (1f, 1f, 1f, 0f);
		SunShine.gameObject.SetActive (true);
       
		// The tween runs on the sunshine object but sends its values to ChangeAlpha on this object
		// through onupdatetarget.
		iTween.ValueTo (SunShine.gameObject, iTween.Hash ("from", 0f, "to", 1, "time", 2f, "onupdate", "ChangeAlpha", "onupdatetarget", gameObject));
		iTween.ValueTo (gameObject, iTween.Hash ("from", 139, "to", 255, "time", 3f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeColor"));
		BlackSmole.Stop ();
		LightPoint.Play ();
        yield return new WaitForSeconds(1);
        MusicCtrl.Instance.Play(6, false);
		yield return new WaitForSeconds (2f);
		iTween.ValueTo (SunShine.gameObject, iTween.Hash ("from", 1f, "to", 0, "time", 2f, "onupdate", "ChangeAlpha", "onupdatetarget", gameObject));
        yield return new WaitForSeconds(4.3f);
		// Runs about 9.3 s after the start, after the 2 s fade-out has ended.
		SunShine.gameObject.SetActive(false);
        BlackSmole.gameObject.SetActive(false);
	}

	//净化效果/////////////////////////////////////////
	void ChangeAlpha (float value) 
	{
		SunShine.color = new Color (1f,1f,1f, value);
	}

	void ChangeColor (float value) 
	{
		// The tween passes a float, so 139 maps to about 0.55 grey and 255 to full white.
		flower.color = new Color (value / 255 , value / 255 , value / 255, 1f);
	}
}
