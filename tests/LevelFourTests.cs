using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelFourTests : GameTest
{
	// Records every chunk the level makes, in order.
	class Chunk : MonoBehaviour
	{
		/// <summary>
		/// Static, so Level() clears it before each build.
		/// </summary>
		public static List<GameObject> Made = new List<GameObject>();

		void Awake()
		{
			Made.Add(gameObject);
		}
	}

	// Lv4 with chunk prefabs "LV/<height>/<difficulty>/<n>", each an lv ending at FinishPos (1 + n % 4).
	static void Level()
	{
		Chunk.Made.Clear();
		Engine.Load(() =>
		{
			for (int h = 1; h <= 4; h++)
			{
				for (int d = 1; d <= 3; d++)
				{
					for (int n = 1; n <= 10; n++)
					{
						GameObject chunk = new GameObject(h + "/" + d + "/" + n);
						lv l = chunk.AddComponent<lv>();
						// FinishPos runs 1 to 4: n = 1 gives 2, n = 4 gives 1, n = 10 gives 3.
						l.FinishPos = 1 + n % 4;
						l.Target = new GameObject("Target");
						l.Target.transform.parent = chunk.transform;
						chunk.AddComponent<Chunk>();
						// Registered as, for example, "LV/2/1/7": height 2, difficulty 1, number
						// 7.
						Resources.Register("LV/" + chunk.name, chunk);
					}
				}
			}
			Object("Lv4", typeof(Lv4));
		});
	}

	static GameObject Last
	{
		get { return Chunk.Made[Chunk.Made.Count - 1]; }
	}

	// Two chunks at start; the main player entering the newest chunk appends one more 9.7 further
	// on (the helper, an older chunk or entering again does not); chunks two behind are dropped.
	[Fact]
	public void ChunksAreAppendedAndDropped()
	{
		Start();
		Collider main = GameData.MainPlayer.collider;
		Level();
		Assert.Equal(2, Chunk.Made.Count);
		// The first chunk has height 2 or 4 and difficulty 1.
		Assert.Matches("^[24]/1/", Chunk.Made[0].name);
		Chunk.Made[1].SendMessage("OnTriggerEnter", GameObject.Find("Helper").collider);
		Chunk.Made[0].SendMessage("OnTriggerEnter", main);
		// Neither the helper nor an entry into an older chunk adds a chunk.
		Assert.Equal(2, Chunk.Made.Count);
		for (int i = 1; i <= 3; i++)
		{
			Chunk.Made[i].SendMessage("OnTriggerEnter", main);
			// A second entry into the same chunk adds nothing more.
			Chunk.Made[i].SendMessage("OnTriggerEnter", main);
			Run(0.02f);
		}
		Assert.Equal(5, Chunk.Made.Count);
		for (int i = 0; i < 5; i++)
		{
			// Chunk i sits at x = 9.7 * i, so chunk 4 sits at 38.8. Chunks 0 and 1 are destroyed
			// and compare equal to null.
			Assert.Equal(9.7f * i, Chunk.Made[i].transform.position.x, 3);
			Assert.Equal(i >= 2, Chunk.Made[i] != null);
		}
		NoExceptions();
	}

	// The next chunk starts at the height the last one ends at (or is a height-4 chunk);
	// the difficulty rises after 15 and after 30 chunks.
	[Fact]
	public void ChunksFollowHeightAndDifficulty()
	{
		Level();
		int fours = 0;
		for (int i = 0; i < 30; i++)
		{
			GameObject prev = Chunk.Made[Chunk.Made.Count - 2];
			lv l = prev.GetComponent<lv>();
			float y = l.Target.transform.position.y;
			// Indexed by FinishPos, which is 1 to 4; entry 0 is never read.
			float[] low = { -6f, -3.5f, -5f, -6f, -6f };
			float[] high = { 0f, -2f, -3.5f, -5f, -2f };
			Assert.InRange(y, low[l.FinishPos], high[l.FinishPos]);
			// The end height gives the next height: y from -3.5 up gives 1, y from -5 up gives 2,
			// anything lower gives 3.
			int h = y >= -3.5f ? 1 : y >= -5f ? 2 : 3;
			// Character 0 of the name is the height digit and character 2 the difficulty digit.
			int next = Last.name[0] - '0';
			Assert.True(next == h || next == 4, prev.name + " y " + y + " then " + Last.name);
			fours += next == 4 ? 1 : 0;
			GameEventManager.TriggerChangeLV();
			Run(0.02f);
		}
		// Height 4 is drawn at random; with seed 1 it comes up between 1 and 20 times in 30
		// chunks.
		Assert.InRange(fours, 1, 20);
		// Pairs of LvNum and expected difficulty: 14 gives 1, 15 and 29 give 2, 30 gives 3.
		int[][] rows = { new[] { 14, 1 }, new[] { 15, 2 }, new[] { 29, 2 }, new[] { 30, 3 } };
		foreach (int[] row in rows)
		{
			Lv4.LvNum = row[0];
			GameEventManager.TriggerChangeLV();
			Assert.Equal(row[1], Last.name[2] - '0');
			// The new chunk sits at 9.7 * (LvNum + 2), e.g. LvNum 15 gives 164.9.
			Assert.Equal(9.7f * (row[0] + 2), Last.transform.position.x, 3);
		}
		NoExceptions();
	}
}
