/*
 * Moves the game camera each frame onto the main player, or onto FollowTarget while a monster is
 * being controlled, clamped to the static LimitX and LimitY box. Those limits change only when
 * GameEventManager raises CheckCamera, which copies either the saved LS values or the current
 * level's pair from LvLimitX and LvLimitY. Zoom tweens divide the orthographic size read in Awake
 * by a factor.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
	public static CameraCtrl Instance;
	//跟隨主角
	public static bool bo_move = true;
	//相機範圍 x = 最小, y = 最大
	public static Vector2 LimitX;
	public static Vector2 LimitY;
	//暫存點的相機範圍與位置
	public static Vector2 LSLimitX;
	public static Vector2 LSLimitY;
	public static Vector3 LSPos;
	//操控怪物時的跟隨目標
	public static Vector3 FollowTarget;
	//各關卡的相機範圍
	public Vector2[] LvLimitX;
	public Vector2[] LvLimitY;

	private Camera cam;
	private float size;
	private float factor = 1f;

	void Awake()
	{
		Instance = this;
		cam = GetComponent<Camera>();
		size = cam.orthographicSize;
	}

	void OnEnable()
	{
		GameEventManager.CheckCamera += CheckCamera;
	}

	void OnDisable()
	{
		GameEventManager.CheckCamera -= CheckCamera;
	}

	void Update()
	{
		if (bo_move && GameData.MainPlayer != null)
		{
			if (UIEvents.bo_CtrlMonster)
			{
				transform.position = Follow(FollowTarget);
			}
			else
			{
				transform.position = Follow(GameData.MainPlayer.transform.position);
			}
		}
	}

	Vector3 Follow(Vector3 target)
	{
		// Example: a target of (60, -3) with LimitX (-40, 52) and LimitY (-1, 5) gives (52, -1,
		// -10).
		return new Vector3(Mathf.Clamp(target.x, LimitX.x, LimitX.y), Mathf.Clamp(target.y, LimitY.x, LimitY.y), -10f);
	}

	//重新定位: 暫存點或復活點回到暫存位置, 否則回到關卡起點
	void CheckCamera()
	{
		if (GameData.SaveID < 0 || ResurrectPos.bo_Resurrect)
		{
			LimitX = LSLimitX;
			LimitY = LSLimitY;
			transform.position = LSPos;
		}
		else
		{
			// CurrentLV counts from 1, so level 1 reads entry 0.
			LimitX = LvLimitX[ChooseLVCtrl.CurrentLV - 1];
			LimitY = LvLimitY[ChooseLVCtrl.CurrentLV - 1];
			transform.position = Follow(GameData.StartPosition());
		}
	}

	//劇情運鏡
	public void MoveTo(Vector3 target, float time)
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", time, "easetype", iTween.EaseType.linear));
	}

	public void ZoomFactorTo(float factor, float time)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", this.factor, "to", factor, "time", time, "easetype", iTween.EaseType.linear, "onupdate", "Zoom"));
	}

	void Zoom(float value)
	{
		factor = value;
		// A factor of 2 on a base size of 5 gives 2.5, which is a closer view.
		cam.orthographicSize = size / value;
	}
}
