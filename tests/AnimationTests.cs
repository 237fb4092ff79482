/*
 * Tests that start the game scene, step it forward in time and check the results. They check which
 * movie the player, an enemy and two monsters have attached, the dizziness after a hard landing
 * and its effects on a button and on turning, and the scale and x position of the HP hearts and
 * magic orbs. Save values are written to PlayerPrefs before Start, and extra objects are built
 * inside Engine.Load. Each test ends with NoExceptions.
 */
using UnityEngine;
using Xunit;

public class AnimationTests : GameTest
{
	// The player's, an enemy's and the monsters' movies follow their state; one-shot movies end.
	[Fact]
	public void MoviesFollowState()
	{
		Start();
		PlayerAnim player = GameData.MainPlayerAnim;
		Enemy1 enemy = null;
		Monster1Anim monster1 = null;
		Monster2 monster2 = null;
		Engine.Load(() =>
		{
			GameObject e = new GameObject("Enemy1");
			// The enemy gets an upward velocity of 3; by the end it is expected to be on "shang"
			// and stopped.
			e.AddComponent<Rigidbody>().velocity = new Vector3(0f, 3f, 0f);
			e.AddComponent<BoxCollider>();
			enemy = e.AddComponent<Enemy1>();
			enemy.Anim = new GameObject("Anim").AddComponent<Enemy1Anim>();
			enemy.Anim.FolderName = "Enemy1";
			monster1 = new GameObject("Monster1").AddComponent<Monster1Anim>();
			monster1.TexturePath = "Monster1";
			monster2 = new GameObject("Monster2").AddComponent<Monster2>();
			monster2.TexturePath = "Monster2";
		});
		// Jump gives "Rise" at once, landing gives "Landing", and 0.6 s later the player is back
		// on "Stand".
		GameEventManager.TriggerJump(0);
		Assert.Equal("Rise", player.CurrentAttach);
		Run(1.2f);
		PlayerTests.Land(GameData.MainPlayer);
		Assert.Equal("Landing", player.CurrentAttach);
		Run(0.6f);
		Assert.Equal("Stand", player.CurrentAttach);
		Input.Press(KeyCode.D);
		Run(0.1f);
		Assert.StartsWith("Move", player.CurrentAttach);
		Assert.Equal("shang", enemy.Anim.CurrentAttach);
		Assert.False(enemy.Anim.bo_isplaying);
		Assert.Equal("zuoxia", monster1.CurrentAttach);
		Assert.False(monster1.bo_isplaying);
		Assert.Equal("shuijiao", monster2.CurrentAttach);
		Assert.True(monster2.bo_isplaying);
		NoExceptions();
	}

	// A hard landing dizzies the player (no right button, no turning) until the movie ends;
	// the drop attribute picks the other dizzy movie, special skill 6 lands without it.
	[Theory]
	[InlineData(0, 0, "Dizzy2")]
	[InlineData(0, 3, "Dizzy1")]
	[InlineData(6, 0, "Landing")]
	public void HardLanding(int special, int skill, string movie)
	{
		// Special skill 6 lands without dizziness; with special 0, skill 3 picks "Dizzy1" and
		// skill 0 picks "Dizzy2".
		PlayerPrefs.SetInt("SpecialSkill", special);
		PlayerPrefs.SetInt("SkillID", skill);
		PlayerPrefs.SetInt("SkillLV", 2);
		GameScene scene = Start();
		Player p = GameData.MainPlayer;
		p.rigidbody.velocity = new Vector3(0f, -12f, 0f);
		Run(0.02f);
		PlayerTests.Land(p);
		Run(0.1f);
		// This asks to turn to -1. A dizzy player keeps Direction 1, while an undizzied one turns.
		GameEventManager.TriggerTurn(0, -1);
		bool dizzy = movie != "Landing";
		Assert.Equal(movie, GameData.MainPlayerAnim.CurrentAttach);
		Assert.Equal(dizzy, p.bo_dizzy);
		Assert.Equal(dizzy, !scene.Buttons[1].collider.enabled);
		Assert.Equal(dizzy ? 1 : -1, p.Direction);
		Run(0.5f);
		Assert.Equal("Stand", GameData.MainPlayerAnim.CurrentAttach);
		Assert.True(scene.Buttons[1].collider.enabled);
		NoExceptions();
	}

	/// <summary>
	/// Builds four children named "1" to "4" under the parent, each with a ParticleSystem and the
	/// component T.
	/// </summary>
	static GameObject[] Row<T>(GameObject parent) where T : Component
	{
		GameObject[] row = new GameObject[4];
		for (int i = 0; i < row.Length; i++)
		{
			row[i] = new GameObject((i + 1).ToString());
			row[i].transform.parent = parent.transform;
			row[i].AddComponent<ParticleSystem>();
			row[i].AddComponent<T>();
		}
		return row;
	}

	static void Shows(GameObject o, float scale, float x)
	{
		// Both values are compared to 3 decimal places.
		Assert.Equal(scale, o.transform.localScale.x, 3);
		Assert.Equal(x, o.transform.localPosition.x, 3);
	}

	// The hearts and magic orbs under RoleInfo follow HP and magic.
	[Fact]
	public void HudFollowsHpAndMagic()
	{
		PlayerPrefs.SetInt("PlotID", 8);
		PlayerPrefs.SetInt("FirstSend", 1);
		GameScene scene = Start();
		GameObject[] hearts = null;
		GameObject[] orbs = null;
		Engine.Load(() =>
		{
			hearts = Row<HealthM>(new GameObject("HP"));
			orbs = Row<MagicM>(new GameObject("Magic"));
			// The chained assignment puts both the HP holder and the Magic holder under RoleInfo.
			hearts[0].transform.parent.parent = orbs[0].transform.parent.parent = scene.RoleInfo.transform;
		});
		Run(1.3f);
		// Three hearts are shown at scale 0.5, 0.3 apart (-0.6, -0.3, 0), and the fourth is hidden
		// at scale 0. The orbs run the other way, from 0.6 down to 0.3.
		Shows(hearts[0], 0.5f, -0.6f);
		Shows(hearts[2], 0.5f, 0f);
		Shows(hearts[3], 0f, 0f);
		Shows(orbs[0], 0.5f, 0.6f);
		Shows(orbs[3], 0f, 0f);
		// After one HP is lost and Fly is triggered, the first heart and the first orb shrink to
		// 0.2 in place, while the second ones stay at 0.5.
		GameData.MainPlayer.CurrentHp--;
		GameEventManager.TriggerFly(0);
		Run(0.3f);
		Shows(hearts[0], 0.2f, -0.6f);
		Shows(hearts[1], 0.5f, -0.3f);
		Shows(orbs[0], 0.2f, 0.6f);
		Shows(orbs[1], 0.5f, 0.3f);
		NoExceptions();
	}
}
