// Stand-in for tk2d (2D Toolkit): the UI part. Buttons reach scripts by SendMessage from the host or a
// test, which also sets tk2dUIItem.Touch (where the item is pressed, in screen pixels); tk2dUIManager
// raises OnInputUpdate every frame; a mask keeps its size and draws nothing.
using System;
using UnityEngine;

public struct tk2dUITouch
{
	public Vector2 position;
}

public class tk2dUIItem : MonoBehaviour
{
	// Set by whoever presses the item: e.g. item.Touch.position = new Vector2(100f, 200f).
	public tk2dUITouch Touch;
}

public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager instance;

	public event Action OnInputUpdate;

	// The scene's manager; one is made if the scene has none (or it was destroyed).
	public static tk2dUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void Update()
	{
		if (OnInputUpdate != null)
		{
			OnInputUpdate();
		}
	}
}

public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size;

	// Rebuilds the mask's mesh in tk2d; nothing is drawn here.
	public void Build()
	{
	}
}
