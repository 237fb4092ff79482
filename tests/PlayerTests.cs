/*
 * Fakes contacts with the main player, its helper and their surroundings, then checks health,
 * velocity, animation, skill effects and the scene that follows. Each test builds the scene with
 * the inherited Start, moves simulated time forward with Run, and ends with NoExceptions. Hit and
 * Land deliver the engine's collision and trigger messages directly, so no physics step is needed.
 * Land is internal, so it can be called from outside this class.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	/// <summary>
	/// Makes a new object whose name and tag are both the given tag, wraps it in a Collision and
	/// sends it to every OnCollisionEnter on the player's object, so the player's reaction depends
	/// only on the tag.
	/// </summary>
	static void Hit(Player p, string tag)
	{
		GameObject o = new GameObject(tag);
		o.tag = tag;
		p.gameObject.SendMessage("OnCollisionEnter", new Collision(o));
	}

	// Both land triggers of the main player meet the ground, then its body hits it.
	internal static void Land(Player p)
	{
		GameObject ground = new GameObject("Ground");
		ground.tag = "Obstruction";
		// The land triggers are passed ground.collider, which would be null without this collider.
		ground.AddComponent<BoxCollider>();
		// GameObject.Find only finds active objects, so LandLeft and LandRight must be active in
		// the scene that Start built.
		GameObject.Find("LandLeft").SendMessage("OnTriggerEnter", ground.collider);
		GameObject.Find("LandRight").SendMessage("OnTriggerEnter", ground.collider);
		p.gameObject.SendMessage("OnCollisionEnter", new Collision(ground));
	}

	// Landing, damage and knock-back, invincibility, instant death, then the statistics.
	[Fact]
	public void PlayerLandsIsHurtAndDies()
	{
		Start();
		Player p = GameData.MainPlayer;
		// Jump event 0, then 1.2 s in the air, leaves bo_onland false until Land runs.
		GameEventManager.TriggerJump(0);
		Run(1.2f);
		Assert.False(p.bo_onland);
		Land(p);
		Assert.True(p.bo_onland);
		Assert.Equal("Landing", GameData.MainPlayerAnim.CurrentAttach);
		// One Enemy hit takes health from the full 3 to 2 and knocks the player back at -1.5
		// sideways and 3 upward.
		Hit(p, "Enemy");
		Assert.Equal(2, p.CurrentHp);
		Assert.Equal(new Vector3(-1.5f, 3f, 0f), p.rigidbody.velocity);
		// A Danger hit straight after the Enemy hit leaves health at 2.
		Hit(p, "Danger");
		Assert.Equal(2, p.CurrentHp);
		Hit(p, "Die");
		Assert.False(p.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("DieSmoke(Clone)"));
		Assert.Equal(GameManager.SceneName.Statistical, GameManager.CurrentScene);
		NoExceptions();
	}

	// A hit against invincibility, special skills 2 and 4 and the crash and drop attributes.
	[Theory]
	[InlineData(0, 0, 0, "", 2, 3f, 1)]
	[InlineData(2, 0, 0, "", 2, 3f, 2)]
	[InlineData(4, 0, 0, "", 3, 3f, 2)]
	[InlineData(0, 2, 3, "crash", 3, 3f, 2)]
	[InlineData(0, 3, 3, "drop", 3, 6.5f, 2)]
	public void HitsAgainstInvincibilityAndSkills(int special, int skill, int level, string action, int hp, float bounce, int hpLater)
	{
		// Written before Start, so they are already in place when the scene is built.
		PlayerPrefs.SetInt("SpecialSkill", special);
		PlayerPrefs.SetInt("SkillID", skill);
		PlayerPrefs.SetInt("SkillLV", level);
		Start();
		Player p = GameData.MainPlayer;
		if (action == "crash")
		{
			GameEventManager.TriggerCrash(0, 0.5f, 1f, 0f);
		}
		else if (action == "drop")
		{
			GameEventManager.TriggerDrop(0);
		}
		Run(0.1f);
		// Reseeding just before the hit makes any random roll in the hit handling repeat on every
		// run.
		UnityEngine.Random.seed = 14;
		Hit(p, "Enemy");
		// Row 1 falls from 3 to 2, row 3 (special 4) keeps 3, and row 5 (drop) keeps 3 but bounces
		// up at 6.5 instead of 3.
		Assert.Equal(hp, p.CurrentHp);
		Assert.Equal(bounce, p.rigidbody.velocity.y);
		// 1.2 s later a Danger hit counts: row 1 falls from 2 to 1, row 2 stays at 2, and rows 3
		// to 5 fall from 3 to 2.
		Run(1.2f);
		Hit(p, "Danger");
		Assert.Equal(hpLater, p.CurrentHp);
		NoExceptions();
	}

	// Special skills 7 (free fly), 6 (no dizziness), 5 (magic floor) and 1 (speed-up when hurt).
	[Fact]
	public void SpecialSkills()
	{
		PlayerPrefs.SetInt("PlotID", 8);
		PlayerPrefs.SetInt("FirstSend", 1);
		Start();
		Player p = GameData.MainPlayer;
		// SpecilSkill is switched between steps without a restart, so each check sees only the
		// skill set just before it.
		GameData.SpecilSkill = 7;
		UnityEngine.Random.seed = 14;
		GameEventManager.TriggerFly(0);
		Assert.Equal(3, p.MagicNum);
		GameData.SpecilSkill = 6;
		p.rigidbody.velocity = new Vector3(0f, -12f, 0f);
		Run(0.02f);
		Land(p);
		Assert.Equal("Landing", GameData.MainPlayerAnim.CurrentAttach);
		GameData.SpecilSkill = 5;
		UnityEngine.Random.seed = 14;
		// Under skill 5, assigning 0 reads back as 3, so MagicNum's setter applies the skill
		// itself.
		p.MagicNum = 0;
		Assert.Equal(3, p.MagicNum);
		GameData.SpecilSkill = 1;
		// Under skill 1, a hit raises speedwalk from 2 to 3, and it is back at 2 after 2.1 s.
		Hit(p, "Enemy");
		Assert.Equal(3f, p.speedwalk);
		Run(2.1f);
		Assert.Equal(2f, p.speedwalk);
		NoExceptions();
	}

	// Losing the last heart with a temporary save respawns there with full health.
	[Fact]
	public void DeathRespawnsAtTemporarySave()
	{
		Start();
		Player p = GameData.MainPlayer;
		Engine.Load(() =>
		{
			GameObject ls = new GameObject("LsSavePoint");
			ls.transform.position = new Vector3(10f, 2f, 1f);
			ls.AddComponent<ParticleSystem>();
			ls.AddComponent<LsSavePoint>();
		});
		// Three hits 0.6 s apart take health from 3 to 0. The player ends active at 3 again, on
		// the save point's x and y but with z 0 instead of its 1.
		for (int i = 0; i < 3; i++)
		{
			Hit(p, "Enemy");
			Run(0.6f);
		}
		Assert.True(p.gameObject.activeSelf);
		Assert.Equal(3, p.CurrentHp);
		Assert.Equal(new Vector3(10f, 2f, 0f), p.transform.position);
		Assert.Equal(new[] { GameManager.SceneName.Adventure }, GameManager.SceneList);
		NoExceptions();
	}

	// The main player under AI walks to its target; the helper watches and follows the main player.
	[Fact]
	public void AIWalksAndHelperFollows()
	{
		Start();
		Player p = GameData.MainPlayer;
		Player helper = GameObject.Find("Helper").GetComponent<Player>();
		Assert.Equal(-1, helper.Direction);
		p.transform.position = new Vector3(-35f, -3f, 0f);
		Run(0.1f);
		Assert.Equal(1, helper.Direction);
		Assert.Equal(2f, helper.rigidbody.velocity.x);
		// With bo_AI set and the player at x -35, a target at -50 lies to the left, so it faces -1
		// and moves at -2.
		p.bo_AI = true;
		GameEventManager.TriggerAITarget(0, -50f);
		Run(0.1f);
		Assert.Equal(-1, p.Direction);
		Assert.Equal(-2f, p.rigidbody.velocity.x);
		NoExceptions();
	}
}
