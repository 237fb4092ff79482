// Stand-in for TJSDK (the ad service): nothing is shown. Banner and interstitial calls are only recorded
// (readable by tests); a rewarded video answers "not watched" unless a test sets IncentWatched; QuitGame
// quits the application.
using System;
using UnityEngine;

public class TJSDK
{
	public bool IsSetup;
	public bool BannerShown;
	public int InsertCount;
	public int IncentCount;
	// Only a test sets it, to answer the next rewarded videos as watched.
	public bool IncentWatched;

	public void Setup()
	{
		IsSetup = true;
	}

	public void ShowBanner(Action callback)
	{
		BannerShown = true;
		if (callback != null)
		{
			callback();
		}
	}

	public void CloseBanner()
	{
		BannerShown = false;
	}

	// An interstitial: shown and closed at once.
	public void ShowInsert(Action callback)
	{
		InsertCount++;
		if (callback != null)
		{
			callback();
		}
	}

	// A rewarded video: calls back at once with whether it was watched.
	public void ShowIncent(Action<bool> callback)
	{
		IncentCount++;
		if (callback != null)
		{
			callback(IncentWatched);
		}
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	public object GetAdLocState()
	{
		return BannerShown ? "banner" : "none";
	}
}
