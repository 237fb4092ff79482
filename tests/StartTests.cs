using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	// The loading text counts to 100% and goes, Adventure opens, Role and level are spawned,
	// the player stands at the level's start, the splash goes.
	[Fact]
	public void GameManagerEntersTheAdventure()
	{
		GameScene scene = GameScene.Build();
		Run(1f);
		TextMesh loading = GameObject.Find("LoadText").GetComponent<TextMesh>();
		Assert.StartsWith(LanguageManager.Array[1][0] + "…\n", loading.text);
		// The splash is already gone after one second; == null is used because Unity reports
		// destroyed objects as null only through ==.
		Assert.True(scene.Manager.SplashObj == null);
		Run(2.5f);
		// The percentage is the part after the first line break.
		Assert.Equal("100%", loading.text.Substring(loading.text.IndexOf('\n') + 1));
		// GameObject.Find returns a real null, so Assert.Null holds here.
		Assert.Null(GameObject.Find("Load(Clone)"));
		Assert.Equal(new[] { GameManager.SceneName.Adventure }, GameManager.SceneList);
		Assert.True(scene.Screens[1].activeSelf && scene.GameCamera.activeSelf && scene.RoleInfo.activeSelf);
		Assert.NotNull(GameObject.Find("Role(Clone)"));
		Assert.NotNull(GameObject.Find("Lv1(Clone)"));
		Assert.Equal(new Vector3(-45.3f, -3f, 0), GameData.MainPlayer.transform.position);
		NoExceptions();
	}
}
