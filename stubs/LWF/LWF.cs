// Stand-in for LWF (a Flash-animation renderer): the player core. No movie data ships and nothing is
// drawn: an attached movie has a fixed number of frames and plays through them at the LWF's frame rate,
// calling its enterFrame handler on each frame it enters. As in LWF, a movie loops (after its last frame
// comes frame 1) until it is stopped; the scripts' enterFrame handlers stop one-shot movies on their last
// frame, and Play() on such a movie then plays it again from frame 1.
using System;
using System.Collections.Generic;

namespace LWF
{
	// Loaded movie data; none ships.
	public class Data
	{
	}

	public class LWF
	{
		int frameRate = 24;
		float pending;

		internal LWF()
		{
			rootMovie = new Movie(null);
		}

		public Movie rootMovie { get; private set; }

		// Frames per second for all its movies.
		public void SetFrameRate(int frameRate)
		{
			this.frameRate = frameRate;
		}

		// Runs as many frames as dt seconds hold at the frame rate.
		internal void Exec(float dt)
		{
			if (frameRate <= 0)
			{
				return;
			}
			float step = 1f / frameRate;
			pending += dt;
			while (pending >= step - 1e-5f)
			{
				pending -= step;
				rootMovie.Exec();
			}
		}
	}

	public class Movie
	{
		// The length every attached movie has, for want of data.
		internal const int Frames = 10;

		Dictionary<string, Movie> attached = new Dictionary<string, Movie>();
		Action<Movie> enterFrame;
		bool playing = true;
		bool entered;

		internal Movie(Action<Movie> enterFrame)
		{
			this.enterFrame = enterFrame;
			currentFrame = 1;
		}

		public int currentFrame { get; private set; }

		public int totalFrames
		{
			get { return Frames; }
		}

		// Attaches a new movie under attachName, replacing the one attached there before. Of the handlers
		// only enterFrame is used: src passes null for the others.
		public Movie AttachMovie(string linkageName, string attachName, int attachDepth = -1, bool reorder = false, Action<Movie> load = null, Action<Movie> postLoad = null, Action<Movie> unload = null, Action<Movie> enterFrame = null, Action<Movie> update = null, Action<Movie> render = null)
		{
			Movie m = new Movie(enterFrame);
			attached[attachName] = m;
			return m;
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		// One frame: enters frame 1 first, then the next frame each time, and the attached movies do likewise.
		internal void Exec()
		{
			if (playing)
			{
				if (!entered)
				{
					entered = true;
				}
				else
				{
					currentFrame = currentFrame == totalFrames ? 1 : currentFrame + 1;
				}
				if (enterFrame != null)
				{
					enterFrame(this);
				}
			}
			foreach (Movie m in new List<Movie>(attached.Values))
			{
				m.Exec();
			}
		}
	}
}

namespace LWF.UnityRenderer
{
	// The textures LWF has loaded, by name; none are, so textureCache stays empty.
	public class ResourceCache
	{
		static ResourceCache instance;
		Dictionary<string, CacheItem<TextureContext>> textures = new Dictionary<string, CacheItem<TextureContext>>();

		public static ResourceCache SharedInstance()
		{
			if (instance == null)
			{
				instance = new ResourceCache();
			}
			return instance;
		}

		public Dictionary<string, CacheItem<TextureContext>> textureCache
		{
			get { return textures; }
		}
	}

	public class CacheItem<T>
	{
		T entity;

		internal CacheItem(T entity)
		{
			this.entity = entity;
		}

		public T Entity()
		{
			return entity;
		}
	}

	public class TextureContext
	{
		public UnityEngine.Material material;
	}
}
