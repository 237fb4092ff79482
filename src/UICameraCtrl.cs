/*
 * Exposes the UI camera's script through Instance for the share screenshot.
 */
using UnityEngine;

public class UICameraCtrl : MonoBehaviour
{
	public static UICameraCtrl Instance;

	void Awake()
	{
		Instance = this;
	}

	//截圖分享新角色
	public void ScreenShot()
	{
		Application.CaptureScreenshot("ShareRole.png");
	}
}
