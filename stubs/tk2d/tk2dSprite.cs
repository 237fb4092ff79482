// Stand-in for tk2d (2D Toolkit): sprites and the sprite animator. Nothing is drawn: a sprite keeps its
// spriteId and color (and brings a Renderer, as the real one does); the animator keeps the playing clip.
using System;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; }
	public int spriteId { get; set; }

	public tk2dBaseSprite()
	{
		color = new Color(1f, 1f, 1f, 1f);
	}

	internal override Type[] Requires()
	{
		return new Type[] { typeof(Renderer) };
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
}

// No clip data ships, so a clip plays until it is stopped or another one is played.
public class tk2dSpriteAnimator : MonoBehaviour
{
	string playing;

	public void Play(string name)
	{
		playing = name;
	}

	public void Stop()
	{
		playing = null;
	}

	public bool IsPlaying(string name)
	{
		return playing != null && playing == name;
	}
}
