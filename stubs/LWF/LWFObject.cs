// Stand-in for LWF's Unity component LWFObject: Load makes the LWF player (no data or textures are read)
// and the component runs it each frame by Time.deltaTime when autoUpdate is on.
using System;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	public LWF.LWF lwf;
	bool autoUpdating;

	public virtual bool Load(string path, string texturePrefix = null, string fontPrefix = "", float zOffset = 0, float zRate = 1, int renderQueueOffset = 0, Camera renderCamera = null, Camera inputCamera = null, bool autoUpdate = true, bool useAdditionalColor = false, Func<LWF.Data, bool> lwfDataCallback = null, Action<LWFObject> lwfLoadCallback = null, Action<LWFObject> lwfDestroyCallback = null, Func<string, byte[]> lwfDataLoader = null, Func<string, Texture2D> textureLoader = null, Action<Texture2D> textureUnloader = null, string shaderName = "LWF")
	{
		lwf = new LWF.LWF();
		autoUpdating = autoUpdate;
		if (lwfLoadCallback != null)
		{
			lwfLoadCallback(this);
		}
		return true;
	}

	// No subclass in src declares its own Update, so the engine calls this one for them.
	void Update()
	{
		if (lwf != null && autoUpdating)
		{
			lwf.Exec(Time.deltaTime);
		}
	}
}
