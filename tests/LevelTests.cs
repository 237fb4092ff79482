using System;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	// A level object built as the level loads it: init sets its fields before it wakes.
	static T Make<T>(Vector3 at, Action<T> init, params Type[] with) where T : Component
	{
		T c = null;
		Engine.Load(() =>
		{
			GameObject o = Object(typeof(T).Name, with);
			o.transform.position = at;
			// The "with" components are added before T, so T finds them when it wakes.
			c = o.AddComponent<T>();
			if (init != null)
			{
				init(c);
			}
		});
		return c;
	}

	// An Enemy1 (the jumping one) tagged Enemy, with its LWF animation as a child.
	static Enemy1 Frog(Vector3 at)
	{
		return Make<Enemy1>(at, e =>
		{
			e.gameObject.tag = "Enemy";
			e.AttackRange = 3f;
			e.Anim = Object("Anim").AddComponent<Enemy1Anim>();
			e.Anim.FolderName = "Enemy1";
			e.Anim.transform.parent = e.transform;
		}, typeof(Rigidbody), typeof(BoxCollider), typeof(ParticleSystem));
	}

	static GameObject Tagged(string tag)
	{
		GameObject o = new GameObject(tag);
		o.tag = tag;
		return o;
	}

	// A woken Enemy1 crouches facing the near player and jumps at it once it steps away, and dies
	// on danger; Enemy4 climbs to its height, dives at the player and climbs again.
	[Fact]
	public void EnemiesAttackAndDie()
	{
		Start();
		Player p = GameData.MainPlayer;
		Enemy1 e1 = Frog(new Vector3(-47.5f, -3f, 0f));
		Enemy4 e4 = Make<Enemy4>(new Vector3(-43f, -1f, 0f), null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Rigidbody), typeof(BoxCollider), typeof(ParticleSystem));
		// The player's "Enemy" trigger puts the enemy in the player's enemy list, which later
		// tests check.
		GameObject.Find("Enemy").SendMessage("OnTriggerEnter", e1.collider);
		Run(1.1f);
		e1.gameObject.SendMessage("OnBecameVisible");
		e4.gameObject.SendMessage("OnBecameVisible");
		// Enemy1 has to touch ground before it crouches.
		e1.gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject("Ground")));
		Run(1.6f);
		Assert.Equal(3, e1.Anim.CurrentAttachID);
		Assert.Equal(1, e1.Direction);
		// Direction 1 faces the player to its right, and the animation is mirrored with x scale
		// -1.
		Assert.Equal(-1f, e1.Anim.transform.localScale.x);
		// The player steps away to -40, which makes the crouching Enemy1 jump at it with velocity
		// (1.8, 8, 0).
		p.transform.position = new Vector3(-40f, -3f, 0f);
		Run(0.5f);
		Assert.Equal(4, e1.Anim.CurrentAttachID);
		Assert.Equal(new Vector3(1.8f, 8f, 0f), e1.rigidbody.velocity);
		Assert.Equal(4, e4.GetComponent<tk2dSprite>().spriteId);
		e1.gameObject.SendMessage("OnCollisionEnter", new Collision(Tagged("Danger")));
		Run(0.02f);
		// Death by danger turns off the collider, freezes the body, hides the animation and plays
		// the particles.
		Assert.True(!e1.collider.enabled && e1.rigidbody.isKinematic && !e1.Anim.gameObject.activeSelf && e1.GetComponent<ParticleSystem>().isPlaying);
		Assert.Empty(p.Enemy);
		Run(0.6f);
		// Enemy4 is back to sprite 2, at the player's x of -40, and above y -3.
		Assert.True(e4.GetComponent<tk2dSprite>().spriteId == 2 && e4.transform.position.x == -40f && e4.transform.position.y > -3f);
		NoExceptions();
	}

	// With an enemy in reach the player's fairy shoots at it; the shot's damage kills it and the
	// shot is gone within a second.
	[Fact]
	public void FairyShootsTheEnemyInReach()
	{
		Start();
		Player p = GameData.MainPlayer;
		p.bo_Fairy = true;
		Engine.Load(() =>
		{
			// Two shot prefabs are registered, "Fairy/fairy0" and "Fairy/fairy0Crit", only the
			// second marked as critical.
			foreach (string crit in new[] { "", "Crit" })
			{
				GameObject shot = Object("Shot", typeof(ParticleSystem), typeof(Rigidbody), typeof(SphereCollider));
				shot.tag = "Fairy";
				shot.AddComponent<fairy>().bo_Crit = crit != "";
				Resources.Register("Fairy/fairy0" + crit, shot);
			}
		});
		Enemy1 e = Frog(new Vector3(-42f, -2f, 0f));
		GameObject.Find("Enemy").SendMessage("OnTriggerEnter", e.collider);
		Run(0.2f);
		GameObject shot = GameObject.Find("Shot(Clone)");
		Assert.True(shot.GetComponent<fairy>().Damage == 10f && shot.GetComponent<ParticleSystem>().isPlaying);
		Assert.True((shot.transform.position - e.transform.position).magnitude < 2f);
		// Messages are sent by hand, so both sides of the hit are delivered.
		e.gameObject.SendMessage("OnTriggerEnter", shot.collider);
		shot.SendMessage("OnTriggerEnter", e.collider);
		Assert.True(e.hp < 0f && !e.collider.enabled && !shot.collider.enabled);
		Run(1f);
		// The Unity null check shows the shot was destroyed, and the dead enemy has left the list.
		Assert.True(shot == null && GameObject.Find("Shot(Clone)") == null && p.Enemy.Count == 0);
		// An enemy over 100 away is out of the shot's reach: the shot flies at nothing and goes.
		Enemy1 far = Frog(new Vector3(70f, -2f, 0f));
		GameObject.Find("Enemy").SendMessage("OnTriggerEnter", far.collider);
		Run(0.2f);
		Assert.NotNull(GameObject.Find("Shot(Clone)"));
		NoExceptions();
	}

	// Enemy5 and Enemy6 going out of sight leave the player's enemy list (the fairy no longer aims
	// at them) and rest until seen again.
	[Fact]
	public void EnemiesOutOfSightLeaveTheList()
	{
		Start();
		Player p = GameData.MainPlayer;
		Enemy5 e5 = Make<Enemy5>(new Vector3(-43f, -2f, 0f), x => x.GetComponent<Enemy5Anim>().FolderName = "Enemy5",
			typeof(Enemy5Anim), typeof(LineRenderer), typeof(Rigidbody), typeof(BoxCollider));
		Enemy6 e6 = Make<Enemy6>(new Vector3(-42f, -2f, 0f), x =>
		{
			x.Anim = Object("Anim").AddComponent<Enemy6Anim>();
			x.Anim.FolderName = "Enemy6";
		}, typeof(BoxCollider));
		foreach (MonoBehaviour e in new MonoBehaviour[] { e5, e6 })
		{
			e.gameObject.tag = "Enemy";
			GameObject.Find("Enemy").SendMessage("OnTriggerEnter", e.collider);
			e.gameObject.SendMessage("OnBecameVisible");
		}
		// Both enemies are in the list before they go out of sight.
		Assert.Equal(2, p.Enemy.Count);
		e5.gameObject.SendMessage("OnBecameInvisible");
		e6.gameObject.SendMessage("OnBecameInvisible");
		// Going out of sight removes them from the list and disables their components.
		Assert.True(p.Enemy.Count == 0 && !e5.enabled && !e6.enabled);
		NoExceptions();
	}

	// Level 4's Enemy3 aims at its target shifted to its own chunk, once: going out of sight
	// and back later does not shift it again.
	[Fact]
	public void Enemy3TargetStaysInItsChunk()
	{
		// Level 4 runs without a scene; only the level number and the chunk count matter here.
		ChooseLVCtrl.CurrentLV = 4;
		Lv4.LvNum = 1;
		Enemy3 e = Make<Enemy3>(new Vector3(20f, -2f, 0f), x =>
		{
			x.TargetPos = new Vector3(1f, -2f, 0f);
			x.Anim = Object("Anim").AddComponent<Enemy3Anim>();
		}, typeof(BoxCollider));
		// 1 shifted by two chunk widths gives 1 + 2 * 9.7 = 20.4.
		Assert.Equal(20.4f, e.TargetPos.x, 3);
		// A new LvNum would give a different x if the shift ran again.
		Lv4.LvNum = 3;
		e.gameObject.SendMessage("OnBecameInvisible");
		e.gameObject.SendMessage("OnBecameVisible");
		Assert.Equal(20.4f, e.TargetPos.x, 3);
		NoExceptions();
	}

	// A mushroom bounces the player (turned its way, sent off at ForceX) and an enemy, and shines.
	[Fact]
	public void MushroomBouncesPlayerAndEnemy()
	{
		Start();
		Player p = GameData.MainPlayer;
		Mushroom2 m = Make<Mushroom2>(new Vector3(-45f, -4f, 0f), x =>
		{
			x.Direction = -1;
			x.Anim = Object("Mushroom2", typeof(Animation));
			x.ps = Object("Spores", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		}, typeof(tk2dSprite));
		GameObject enemy = Object("Enemy", typeof(Rigidbody));
		enemy.tag = "Enemy";
		m.gameObject.SendMessage("OnCollisionEnter", new Collision(p.gameObject));
		// The bounce is 10 upwards, and the player turns to the mushroom's Direction of -1.
		Assert.True(p.rigidbody.velocity.y == 10f && p.Direction == -1 && m.ps.isPlaying);
		m.gameObject.SendMessage("OnCollisionExit", new Collision(p.gameObject));
		// Only on leaving is the player sent off sideways, at -2.5, and marked off the ground.
		Assert.True(!p.bo_onland && p.rigidbody.velocity.x == -2.5f);
		Run(0.02f);
		// During the shine the sprite's red channel is above 0.95.
		Assert.True(m.Anim.animation["Mushroom2L"].time > 0f && m.GetComponent<tk2dSprite>().color.r > 0.95f);
		m.gameObject.SendMessage("OnCollisionEnter", new Collision(enemy));
		// An enemy is bounced at (1.5, 10, 0).
		Assert.Equal(new Vector3(1.5f, 10f, 0f), enemy.rigidbody.velocity);
		m.gameObject.SendMessage("OnCollisionExit", new Collision(enemy));
		Run(0.02f);
		Assert.True(enemy.rigidbody.velocity.y == 8f && m.Anim.animation["Mushroom2R"].time > 0f);
		Run(1f);
		// After 1 s the red channel is back to 227/255.
		Assert.Equal(227f / 255f, m.GetComponent<tk2dSprite>().color.r, 0.001f);
		NoExceptions();
	}

	// Moving ruins carry the player to their target and go back 2 s later; ruins land out of sight
	// moves on ahead.
	[Fact]
	public void RuinsCarryThePlayer()
	{
		Start();
		Player p = GameData.MainPlayer;
		Ruins1 r = Make<Ruins1>(new Vector3(-45f, -4f, 0f), x =>
		{
			x.TargetPos = new Vector3(-45f, -2.4f, 0f);
			x.dir = Object("Arrow", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		});
		RuinsLand land = Make<RuinsLand>(new Vector3(1f, 0f, 0f), null);
		// The target is straight above the ruins, so the arrow turns to 90 degrees.
		Assert.Equal(90f, r.dir.transform.localEulerAngles.z, 0.001f);
		r.gameObject.SendMessage("OnCollisionEnter", new Collision(p.gameObject));
		Run(2.1f);
		Assert.Equal(new Vector3(-45f, -2.4f, 0f), r.transform.position);
		// The ruins carry the player as a child; its y of -1.4 is 1 above the ruins' -2.4.
		Assert.Equal(-1.4f, p.transform.position.y, 0.001f);
		r.gameObject.SendMessage("OnCollisionExit", new Collision(p.gameObject));
		// Leaving drops the parent, so the player stays at -1.4 while the ruins go back down.
		Assert.True(p.transform.parent == null);
		Run(4.1f);
		Assert.Equal(new Vector3(-45f, -4f, 0f), r.transform.position);
		Assert.Equal(-1.4f, p.transform.position.y, 0.001f);
		land.gameObject.SendMessage("OnBecameInvisible");
		// Out of sight, the land moves from x 1 to 29.2, i.e. 28.2 on.
		Assert.Equal(29.2f, land.transform.position.x, 0.001f);
		NoExceptions();
	}

	// Fade-out obstacles fade (with their extra objects) while the main player is inside, fade-in
	// ones appear and play their particles; the helper changes nothing.
	[Fact]
	public void ObsTriggersFadeForTheMainPlayer()
	{
		Start();
		ObsTrigger[] obs = new ObsTrigger[2];
		for (int i = 0; i < 2; i++)
		{
			obs[i] = Make<ObsTrigger>(Vector3.zero, x =>
			{
				// Style 0 is the fade-out kind and style 1 the fade-in kind.
				x.style = (ObsTrigger.Style)i;
				x.fadeto = 0.3f;
				x.EFObj = new[] { Object("Leaf", typeof(Renderer)) };
				x.ps = Object("Sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			}, typeof(tk2dSprite));
		}
		// Sum of the sprite's alpha and the extra object's alpha: 2 means both opaque, 0.6 means
		// both at fadeto 0.3.
		Func<int, float> alpha = i => obs[i].renderer.material.color.a + obs[i].EFObj[0].renderer.material.color.a;
		// One frame sets the starting alphas.
		Run(0.02f);
		Assert.True(alpha(0) == 2f && alpha(1) == 0f);
		Action<string, Collider> send = (message, player) =>
		{
			foreach (ObsTrigger o in obs)
			{
				o.gameObject.SendMessage(message, player);
			}
			// 2.1 s is enough for every fade to finish.
			Run(2.1f);
		};
		send("OnTriggerEnter", GameObject.Find("Helper").collider);
		Assert.True(alpha(0) == 2f && alpha(1) == 0f && !obs[1].ps.isPlaying);
		send("OnTriggerEnter", GameData.MainPlayer.collider);
		Assert.True(alpha(0) == 0.6f && alpha(1) == 2f && obs[1].ps.isPlaying);
		send("OnTriggerExit", GameData.MainPlayer.collider);
		Assert.True(alpha(0) == 2f && alpha(1) == 0f && !obs[1].ps.isPlaying);
		NoExceptions();
	}

	// Each copy of a RandomPos object is either left out or put at one of its places; each
	// RandomHeight one gets a height within its range.
	[Fact]
	public void RandomPlacement()
	{
		Engine.Load(() =>
		{
			Object("Gem").AddComponent<RandomPos>().Pos = new[] { new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f) };
			Object("Pillar").AddComponent<RandomHeight>().RangeHeight = new Vector2(3f, 6f);
			Resources.Register("Gem", GameObject.Find("Gem"));
			Resources.Register("Pillar", GameObject.Find("Pillar"));
		});
		int shown = 0;
		for (int i = 0; i < 20; i++)
		{
			// Each copy sets its own place or height when created, since the stored object keeps
			// its values.
			Transform gem = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Gem"), Vector3.zero, Quaternion.identity)).transform;
			float y = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Pillar"), Vector3.zero, Quaternion.identity)).transform.position.y;
			Assert.True(!gem.gameObject.activeSelf || gem.localPosition.x == 1f || gem.localPosition.x == 2f);
			// y != 0 proves the copy was moved off its creation point of zero.
			Assert.True(y >= 3f && y < 6f && y != 0f);
			shown += gem.gameObject.activeSelf ? 1 : 0;
		}
		// With seed 1, between 4 and 20 of the 20 gems are shown.
		Assert.InRange(shown, 4, 16);
		NoExceptions();
	}

	// A screen change clears the level (GameLvManager), the Destory objects and the players; a dead
	// player leaves a DieSmoke that plays and goes after 0.5 s.
	[Fact]
	public void CloseAllClearsTheLevel()
	{
		GameScene scene = Start();
		Player p = GameData.MainPlayer;
		GameObject spark = Make<Destory>(Vector3.zero, null).gameObject;
		p.gameObject.SendMessage("OnCollisionEnter", new Collision(Tagged("Die")));
		GameObject smoke = GameObject.Find("DieSmoke(Clone)");
		// The smoke is created at the dead player's position.
		Assert.True(!p.gameObject.activeSelf && smoke.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(p.transform.position, smoke.transform.position);
		// 0.52 s is just past the smoke's 0.5 s.
		Run(0.52f);
		Assert.True(smoke == null && GameManager.CurrentScene == GameManager.SceneName.Statistical);
		scene.Manager.ChangeTo(GameManager.SceneName.Home);
		Run(0.8f);
		// Unity's null check shows that the players, the level and the Destory object are
		// destroyed.
		Assert.True(spark == null && p == null && GameObject.Find("Lv1(Clone)") == null && GameObject.Find("Helper") == null);
		NoExceptions();
	}

	// Touching an enemy hurts it only in a crash with skill 2 (level 2+) or a drop with skill 3
	// (level 3), by 50 or by 500 x the drop time.
	[Theory]
	[InlineData(0, 0, 3f)]
	[InlineData(2, 1, 3f)]
	[InlineData(2, 2, -47f)]
	[InlineData(3, 3, 2.5f)]
	public void PlayerSkillsHurtEnemies(int skill, int level, float hp)
	{
		// The starting HP of 3 gives the rows their values: 3 - 50 = -47, and 3 - 500 * 0.001 =
		// 2.5.
		Start();
		Player p = GameData.MainPlayer;
		Enemy1 e = Frog(new Vector3(-44f, -3f, 0f));
		GameData.SkillInfo = new Vector2(skill, level);
		// Crash and drop are both set so that either skill can act.
		p.timeCrash = 0.5f;
		p.DropTime = 0.001f;
		e.gameObject.SendMessage("OnCollisionEnter", new Collision(p.gameObject));
		Assert.Equal(hp, e.hp, 0.001f);
		Assert.Equal(hp > 0f, e.collider.enabled);
		NoExceptions();
	}
}
