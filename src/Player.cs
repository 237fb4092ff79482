/*
 * Drives one side-scrolling character, from input events or from its own AI routine. OnEnable
 * subscribes the handlers to static GameEventManager events, and each handler checks PlayerID, so
 * many Player instances can share the same events. FixedUpdate applies custom gravity and height
 * limits. Update runs animation choice, body tilt, AI, the landing recheck, and the crash,
 * invincibility and magic-regen timers. Collisions with tagged objects cost HP through the
 * CurrentHp setter, which adds damage side effects and tells the UI only for the main player.
 * Several timers use -10 as an idle marker, separate from a countdown that has reached zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class Player : MonoBehaviour {
	
	#region*參數
	//Player ID
	public int PlayerID;
	//Player 角色名稱
	public string RoleID;
	//Player 角色物件
	public GameObject Role;
	/// <summary>
	/// Shown or hidden together through the bo_Fairy setter.
	/// </summary>
	public GameObject[] FairyObj;
	/// <summary>
	/// Taken from Role in Awake, so Role must carry a PlayerAnim; Anim and Update read its
	/// CurrentAttachID and bo_isplaying.
	/// </summary>
	private PlayerAnim RoleAnim;
	#endregion
	
	#region*對話組件
	/// <summary>
	/// Tilted to the same Z angle as Role in RoleRotation.
	/// </summary>
	public GameObject Trigger;
	#endregion
	
	#region*粒子組件
	/// <summary>
	/// PS_Collision reorients and replays PS_collision for each effect; on PS_shine it only changes
	/// the start size.
	/// </summary>
	public ParticleSystem PS_collision;
	public ParticleSystem PS_shine;
	#endregion
	
	#region 血量、魔力系統
	//Player 血量上限
	public int HP;
	//Player 目前血量
	public int currentHp;
	//Player 受傷後的無敵時間
	public float InvincibleTime;
	/// <summary>
	/// Rigidbody velocity copied at the end of each FixedUpdate. OnCollisionEnter reads it as the
	/// velocity from before the impact, which is how hard landings are found.
	/// </summary>
	public Vector3 velocity;
	//初始魔力值
	public int Magicnum;
	//魔力值上限
	public int Magicmax;
	//回魔量計時器
	private float timeRecoverMagic;
	//回魔頻率
	public float RecoverMagic;
	/// <summary>
	/// Extra acceleration added in FixedUpdate; CheckRoleData sets it to -14.
	/// </summary>
	public float Gravity;
	#endregion
	
	#region 移動、轉向、飛行、衝撞控制
	//Player移動方向
	public int direction;
	//Player 飛行速度
	public float speedfly;
	//Player 衝撞速度
	public float speedCrash;
	//Player 衝撞時間計時器
	public float timeCrash;
	//Player 浮空時間
	public float FlutterTime;
	//Player 踩到一半台子
	public bool TriggerLandL;
	/// <summary>
	/// Never written in this class; TriggerLandNum counts how many of the left and right flags are
	/// true.
	/// </summary>
	public bool TriggerLandR;
	public bool TriggerPlayer;
	//Player 等待下一次落地判定時間計時器
	private float RecheckTime;
	#endregion
	
	#region*狀態判定
	//Player的速度提升
	public bool bo_speedup;
	//Player 是否在地面上
	public bool bo_onland;
	//讓AI控制角色
	public bool bo_AI;
	/// <summary>
	/// Backing field for bo_Fairy; write through the property so FairyObj stays in step.
	/// </summary>
	public bool bo_fairy;
	/// <summary>
	/// Set by Stop and cleared by Active. While it is true Update skips Anim, but tilt, AI and
	/// timers keep running.
	/// </summary>
	private bool bo_stop;
	#endregion
	
	#region*動畫控制
	//下墜計時器
	public float DropTime;
	//指揮棒作用狀態
	public bool bo_dizzy;
	#endregion
	
	//角色歪斜角度
	private float angle;
	/// <summary>
	/// Offset from this player to the main player, recomputed on each AIHelper call.
	/// </summary>
	private Vector3 AIDirection;
	//AI射線偵測
	private RaycastHit AIRayTarget;
	//Player AI 移動
	public bool Bo_AImove;
	//Player AI 攻擊
	public List<GameObject> Enemy = new List<GameObject>();
	//Player AI 攻擊対象的位置
	public float AITargetPos = 49.2f;
	//Players數量追蹤
	public static int PlayerNum = 0;
	#region*物件屬性
	/// <summary>
	/// Side effects run only when the raw value is lower than the current HP and the scene is
	/// Adventure. The value is then clamped to 0..HP. Example: HP 3, set 5 gives 3; set -1 gives 0.
	/// </summary>
	public int CurrentHp{
		get{
			return currentHp;
		}
		set{
			//playerHP扣血時
			if(value < currentHp && GameManager.CurrentScene == GameManager.SceneName.Adventure){
				//回魔
				if(MagicNum < GameData.RoleInfo.OriginalMagic){
					MagicNum = GameData.RoleInfo.OriginalMagic;
				}
				//勇士、戰士、魔法師受傷無敵
				if(GameData.SpecilSkill == 2){
					InvincibleTime = 2f;
				}else{
					InvincibleTime = 0.5f;
				}
				//勇士、戰士、魔法師受傷加速
				if(GameData.SpecilSkill == 1){
					bo_speedup = true;
					// Each hit starts its own delayed reset, and the earliest pending callback
					// clears the flag.
					StartCoroutine(MyFunction.DelayDo(delegate{
						bo_speedup = false;}, 2f));
				}
			}
			
			//CurrentHp值限制
			currentHp = Mathf.Clamp(value, 0, HP);
			// Only the main player's HP change raises the UI check event.
			if(PlayerID == GameData.MainPlayerID) GameEventManager.TriggerCheckHp();
		}
	}
	/// <summary>
	/// With SpecilSkill 5, a value of exactly 0 has a 1-in-10 chance (Random.Range(0,10) returns
	/// 0..9) of becoming OriginalMagic. The result is then clamped to 0..MagicMax, so MagicMax must
	/// be set first.
	/// </summary>
	public int MagicNum{
		get{
			return Magicnum;
		}
		set
		{
			//魔導師保底
			if(GameData.SpecilSkill == 5 && value == 0 && UnityEngine.Random.Range(0, 10) < 1){
				value = GameData.RoleInfo.OriginalMagic;
			}
			//MagicNum值限制
			Magicnum = Mathf.Clamp(value, 0, MagicMax);
			if(PlayerID == GameData.MainPlayerID) GameEventManager.TriggerCheckMagic();
		}
	}
	public int MagicMax{
		get{
			return Magicmax;
		}
		set{
			Magicmax = value;
		}
	}
	/// <summary>
	/// Expects 1 or -1 and flips the sign of Role's X scale. Example: scale.x 0.8 with Direction -1
	/// gives -0.8; a 0 would collapse the scale.
	/// </summary>
	public int Direction{
		get{
			return direction;
		}
		set{
			direction = value;
			DateSetting.SetLocalScaleX(Role.transform, (direction) * Mathf.Abs(Role.transform.localScale.x));
		}
	}
	/// <summary>
	/// Walking speed is 2, or 3 while bo_speedup is set.
	/// </summary>
	public float speedwalk{
		get{
			if(!bo_speedup) return 2f;
			else return 3f;
		}
	}
	/// <summary>
	/// The getter returns the size of X velocity; the setter writes value times Direction, so a
	/// negative value, such as the -1.5 knockback, pushes against the facing.
	/// </summary>
	public float Speed{
		get{
			return Mathf.Abs(gameObject.rigidbody.velocity.x);
		}
		set{
			DateSetting.SetVelocityX(gameObject.rigidbody, value * Direction);
		}
	}
	/// <summary>
	/// Example: SkillInfo.y 2 gives 1 + 2 * 0.5 = 2.
	/// </summary>
	public float FlutterOneTime{
		get{
			return 1f + GameData.SkillInfo.y * 0.5f;
		}
	}
	/// <summary>
	/// 0 when neither side trigger is set, 2 when both are, 1 when only one is (standing on a ledge
	/// edge).
	/// </summary>
	public int TriggerLandNum{
		get{
			if(TriggerLandL && TriggerLandR){
				return 2;
			}else if(!TriggerLandL && !TriggerLandR){
				return 0;
			}else{
				return 1;
			}
		}
	}
	public bool bo_Fairy{
		get{
			return bo_fairy;
		}
		set{
			bo_fairy = value;
			foreach(GameObject fairyObj in FairyObj){
				if(value == true){
					fairyObj.SetActive(true);
				}else{
					fairyObj.SetActive(false);
				}
			}
		}
	}
	#endregion
	#region*OnEvent
	/// <summary>
	/// Bumps the static PlayerNum counter, which OnDisable lowers. The main player registers itself
	/// and its animator in GameData and shows the fairies only from plot 8 on. Other players push
	/// the inspector value back through the setter so their objects match it.
	/// </summary>
	private void Awake(){
		PlayerNum ++;
		RoleAnim = Role.GetComponent<PlayerAnim>();
		
		if(PlayerID == GameData.MainPlayerID){
			if(PlotManager.PlotID < 8){
				bo_Fairy = false;
			}else{
				bo_Fairy = true;
			}
			GameData.MainPlayer = this.GetComponent<Player>();
			GameData.MainPlayerAnim = RoleAnim;
		}else{
			bo_Fairy = bo_fairy;
		}	
	}
	
	/// <summary>
	/// The main player takes stats from GameData, and before plot 8 starts with full LSMagicNum
	/// magic. Every other player gets 3 HP and no magic. MagicMax is assigned before MagicNum
	/// because the MagicNum setter clamps to it. CurrentHp is set after HP so the clamp uses the
	/// new maximum.
	/// </summary>
	public void CheckRoleData(){
		if(PlayerID == GameData.MainPlayerID){
			HP = GameData.RoleInfo.HP;
			if(PlotManager.PlotID < 8){
				MagicMax = GameData.LSMagicNum;
				MagicNum = MagicMax;
			}else{
				MagicMax = GameData.RoleInfo.Magic;
				MagicNum = GameData.RoleInfo.OriginalMagic;
			}
			
			RecoverMagic = GameData.RoleInfo.RecoverMagic;
		}else{
			HP = 3;
			MagicMax = 0;
			MagicNum = MagicMax;
			RecoverMagic = 1;
		}
		
		CurrentHp = HP;
		speedfly = 2.5f;
		Gravity = -14f;
		
		timeRecoverMagic = 0;
	}
	//物件初始化
	private void Initial(){
		// Runs from OnEnable and again from GameStart for the main player.
		CheckRoleData();
		
		Direction = 1;

		speedCrash = 12f;
		
		// -10 is the idle marker. DropTime counts only once it is 0 or more, gravity needs
		// FlutterTime at -10, and timeCrash -10 means no crash recovery is pending.
		DropTime = -10;
		FlutterTime = -10;
		timeCrash = -10;
		InvincibleTime = 0;
		
		bo_speedup = false;
		bo_onland = true;
		
		bo_dizzy = false;
	}
	//遊戲物件事件開啟
	private void OnEnable(){
		// CloseAll is removed only in CloseAll or OnDestroy, not OnDisable, so a disabled player
		// is still destroyed by it.
		GameEventManager.Fly += Fly;
		GameEventManager.Jump += Jump;
		GameEventManager.Drop += Drop;
		GameEventManager.Turn += Turn;
		GameEventManager.Crash += Crash;
		
		GameEventManager.GameStart += GameStart;
		GameEventManager.AITarget += SetAITarget;
		GameEventManager.CloseAll += CloseAll;
		Initial();
	}
	//物件事件關閉
	private void OnDisable(){
		GameEventManager.Fly -= Fly;
		GameEventManager.Jump -= Jump;
		GameEventManager.Drop -= Drop;
		GameEventManager.Turn -= Turn;
		GameEventManager.Crash -= Crash;
		
		GameEventManager.GameStart -= GameStart;
		GameEventManager.AITarget -= SetAITarget;
		
		// Pairs with the increment in Awake.
		PlayerNum --;
	}
	void OnDestroy(){
		GameEventManager.CloseAll -= CloseAll;
	}
	//物件事件關閉 -
	private void CloseAll(){
		GameEventManager.CloseAll -= CloseAll;
		Destroy(gameObject);
	}
	//下達遊戲開始事件
	void GameStart(){
		// PlayerID 1 is placed by plot stage; plots 2 to 7 leave its position as it is.
		if(PlayerID == 1){
			if(PlotManager.PlotID >= 8){
				transform.position = new Vector3(45.7f, -1.9f, 0f);
				AITargetPos = 45.7f;
			}else if(PlotManager.PlotID < 2){
				transform.position = new Vector3(-43.22f, -3.5f, 0f);
				AITargetPos = 49.2f;
			}
		}
		//Player MainPlayer重置
		if(PlayerID == GameData.MainPlayerID){
			// Input channels 0 and 1 are closed and reopened 0.5 s later.
			PlayerCtrl.Instance.Close(0);
			PlayerCtrl.Instance.Close(1);
			StartCoroutine(MyFunction.DelayDo(delegate{
				PlayerCtrl.Instance.Open(0);
				PlayerCtrl.Instance.Open(1);
			}, 0.5f));
			
			//初始化物件位置
			if(GameData.SaveID < 0 || ResurrectPos.bo_Resurrect)transform.position = GameData.LSStartPosition;
			else transform.position = GameData.StartPosition();
			
			//初始化物件速度
			rigidbody.velocity = Vector3.zero;
			
			//初始化物件變數
			Initial();
		}
	}
	#endregion
	
	void FixedUpdate(){
		
		// LimitY.x is used as the bottom and LimitY.y as the top. Above the top plus 3.2, a non-AI
		// player loses upward speed; below the bottom minus 5, it dies.
		if(transform.position.y > CameraCtrl.LimitY.y + 3.2f && !bo_AI){
			if(rigidbody.velocity.y > 0) DateSetting.SetVelocityY(rigidbody, 0f);
		}else if(transform.position.y < CameraCtrl.LimitY.x - 5f){
			Die();
		}
		//重力加速度
		if(rigidbody.velocity.y > -11f && timeCrash < 0 && FlutterTime == -10){
			rigidbody.AddForce(new Vector3(0f, Gravity, 0f), ForceMode.Acceleration);
		}
		
		velocity = rigidbody.velocity;
	}
	void Update(){
		if(!bo_stop){
			Anim();
		}
		RoleRotation();
		AIPlayer();
		CheckOnLand();
		
		//計時器&受傷無敵時間
		if(InvincibleTime > 0) InvincibleTime -= Time.deltaTime;
		
		//計時器&玩家下墜落地前動畫時間
		if(DropTime >= 0) DropTime += Time.deltaTime;	
			
		//碰撞後的速度恢復與回魔
		if(timeCrash > 0){
			//玩家受重力作用與正常動畫狀態>碰撞
			if(rigidbody.velocity == Vector3.zero){
				// Picks the crash animation by whether the body is still, and does not override
				// attach 5 once it is playing.
				if(RoleAnim.CurrentAttachID != 5){
					GameEventManager.PlayAnim(PlayerID, 5);
				}
			}else if(RoleAnim.CurrentAttachID != 5){
				GameEventManager.PlayAnim(PlayerID, 14);
			}
			
			//玩家碰撞後的速度恢復
			if(timeCrash < 0.1f)
				DateSetting.SetVelocityY(rigidbody, velocity.y / 1.1f);
			
			//玩家碰撞後的時間計時
			timeCrash -= Time.deltaTime;
		//撞邪時間結束
		}else if(timeCrash != -10){
			//如果靈魂是勇者
			if(GameData.SkillInfo.x == 2f && GameData.SkillInfo.y == 3f){
				
				//勇士、戰士、魔法師
				if(GameData.SpecilSkill == 2 && InvincibleTime > 2){
					InvincibleTime = 2;
				}else if(GameData.SpecilSkill != 2 && InvincibleTime > 1){
					InvincibleTime = 1;
				}
			}
			
			//播放正常動畫
			GameEventManager.PlayAnim(PlayerID, 0);
			if(PlayerID == GameData.MainPlayerID)
				PlayerCtrl.Instance.Close(2);
			// Horizontal speed falls back to speedfly after the crash boost.
			if(Speed > speedfly)Speed = speedfly;
			timeCrash = -10;
		}else if(TriggerLandNum == 1 && velocity.magnitude < 0.1f){
			//玩家被撞回原地解除卡住現象
			if(TriggerLandL){
				DateSetting.AddVelocityX(rigidbody, 0.1f);
			}else{
				DateSetting.AddVelocityX(rigidbody, -0.1f);
			}
			
			//玩家回魔(移動)
			if(MagicNum < GameData.RoleInfo.OriginalMagic){
				MagicNum = GameData.RoleInfo.OriginalMagic;
			}
			
		}
		
		//回魔(停止)
		if(bo_onland && timeCrash == -10){
			//指揮棒治療
			if(MagicNum < MagicMax){
				//回魔
				if(MagicNum < GameData.RoleInfo.OriginalMagic){
					MagicNum = GameData.RoleInfo.OriginalMagic;
				}else if(timeRecoverMagic < RecoverMagic){
					timeRecoverMagic += Time.deltaTime;
				}else{
					timeRecoverMagic = 0f;
					MagicNum ++;
				}
			}
			//move and land PS
			if(Speed > 0.25f){
				PS_Collision("move");
			}else{
				PS_collision.Stop();
			}
		}
	}
	
	void OnCollisionEnter(Collision other){
		
		// Some skill states bounce off an enemy instead of taking damage. Otherwise, when not
		// invincible, SpecilSkill 4 dodges 20% of the time (0..9 below 2), more than 1 HP loses
		// one point, and the last point calls Die.
		if(other.gameObject.CompareTag("Enemy")){
			//如果靈魂是劍聖
			if(GameData.SkillInfo.x == 2f && GameData.SkillInfo.y >= 2 && timeCrash > 0){
				DateSetting.SetVelocityY(rigidbody, 3);
				Speed = -1.5f;
			}else if(GameData.SkillInfo.x == 3f && GameData.SkillInfo.y > 2f && DropTime > 0){
				DateSetting.SetVelocityY(rigidbody, 6.5f);
				if(other.transform.position.x < transform.position.x){
					Speed = 2;
				}else{
					Speed = -2;
				}
			}else if(InvincibleTime <= 0){
				if(GameData.SpecilSkill == 4 && UnityEngine.Random.Range(0, 10) < 2){
					InvincibleTime = 0.5f;
					DateSetting.SetVelocityY(rigidbody, 3);
					Speed = -1.5f;
					//偷偷克制AI判斷落地
					UIEvents.bo_Left = false;
					RecheckTime = 0;
				}else if(CurrentHp > 1){
					//受傷音效
					MusicCtrl.Instance.Play(3, false);
					CurrentHp --;
					DateSetting.SetVelocityY(rigidbody, 3);
					//撞退
					Speed = -1.5f;
					
					//偷偷克制AI判斷落地
					UIEvents.bo_Left = false;
					RecheckTime = 0;
				}else{
					Die();
				}
			}
		}
		// Same dodge, damage and death rules as for enemies, without the skill bounces.
		if(other.gameObject.CompareTag("Danger") && InvincibleTime <= 0){
			if(GameData.SpecilSkill == 4 && UnityEngine.Random.Range(0, 10) < 2){
				InvincibleTime = 0.5f;
				DateSetting.SetVelocityY(rigidbody, 3);
				Speed = -1.5f;
				//偷偷克制AI判斷落地
				UIEvents.bo_Left = false;
				RecheckTime = 0;
			}else if(CurrentHp > 1){
				//受傷音效
				MusicCtrl.Instance.Play(3, false);
				CurrentHp --;
				DateSetting.SetVelocityY(rigidbody, 3);
				//撞退
				Speed = -1.5f;
				
				//偷偷克制AI判斷落地
				UIEvents.bo_Left = false;
				RecheckTime = 0;
			}else{
				Die();
			}
		}
		//觸碰到陷阱即刻死亡
		if(other.gameObject.CompareTag("Die")){
			Die();
		}
		
		//end crash time
		if(timeCrash > 0) timeCrash = 0;
		//no gravity
		FlutterTime = -10;
		DropTime = -10;
		
		
		
		//AI反轉buffer time
		if(!bo_onland && Speed <= 0.5f && TriggerLandNum == 0 && !BoLeft()){
			Turn(PlayerID, Direction * -1);
		}
		
		//player on land
		if(TriggerLandNum == 2){
			//觸地受傷
			if(velocity.y < -11){
				if(bo_AI || GameData.SpecilSkill == 6){
					GameEventManager.TriggerPlayAnim(PlayerID, 10);
				}else{
					//受傷音效
					MusicCtrl.Instance.Play(12, false);
					GameEventManager.TriggerPlayAnim(PlayerID, 4);
				}
			}else if(velocity.y < -4){
				GameEventManager.TriggerPlayAnim(PlayerID, 10);
			}

			//玩家著陸後判定與魔力歸零
			if(!bo_onland){
				RecheckTime = 0;
				timeRecoverMagic = 0;
				if(MagicNum < GameData.RoleInfo.OriginalMagic){
					MagicNum = GameData.RoleInfo.OriginalMagic;
				}
				
				bo_onland = true;
			}
			
			//display PS
			PS_Collision("land");
		}
		
		//玩家落地判別時間
		if(!bo_onland){
			MusicCtrl.Instance.Play(1, false);
			RecheckTime = 0;
			
			//玩家顛簸判定
			if(TriggerLandNum == 1 && !BoLeft()){
				// Facing into the single triggered side reverses the character. Example: direction
				// -1 with TriggerLandL turns to 1.
				if((direction == -1 && TriggerLandL) || (direction == 1 && TriggerLandR)){
					PS_Collision("obstruction");
					Turn(PlayerID, Direction * -1);
				}
			}
			//display PS
			if(TriggerLandNum == 0){
				PS_Collision("top");
			}
		}
	}
	//玩家死亡
	private void Die(){
		if(PlayerID == GameData.MainPlayerID){
			MusicCtrl.Instance.Play(2, false);
			//受傷
			CurrentHp = 0;
			//重生陣地初始化
			Enemy.Clear();
			
			if(GameData.SaveID < 0){
				//重置遊戲
				GameEventManager.TriggerGameStart();
				//指揮相機重新定位
				GameEventManager.TriggerCheckCamera();
			}else{
				gameObject.SetActive(false);
				//叫出死亡煙霧
				Instantiate(Resources.Load("DieSmoke"), transform.position, Quaternion.identity);
				GameManager.Instance.OpenScene(GameManager.SceneName.Statistical);
			}
		}
	}
	#region*手動控制
	//玩家飛行
	private void Fly(int id){
		// Needs magic unless AI-controlled, and with SpecilSkill 7 costs nothing 20% of the time.
		// Sets facing speed to speedfly and vertical speed to 5.5.
		if(PlayerID == id){
			//飛行機制
			if(MagicNum > 0 || bo_AI){
				//音效
				MusicCtrl.Instance.Play(0, false);
				//動畫
				GameEventManager.TriggerPlayAnim(id, 7);
				if(!bo_AI){
					//龍烈值扣除
					if(!(GameData.SpecilSkill == 7 && UnityEngine.Random.Range(0, 10) < 2))
						MagicNum --;
				}
				
				PS_collision.Stop();
				//角色離開地面
				bo_onland = false;
				//等待下次落地判定時間歸零
				RecheckTime = 0f;
				//X軸最高時速限制
				Speed = speedfly;
				DateSetting.SetVelocityY(rigidbody, 5.5f);
			}
		}
	}
	//玩家起跳
	private void Jump(int id){
		// Does not check magic first; the MagicNum setter's clamp keeps it from going below 0.
		if(PlayerID == id){
			//音效
			MusicCtrl.Instance.Play(0, false);
			//動畫
			GameEventManager.TriggerPlayAnim(id, 7);
			
			if(!bo_AI && GameData.SkillInfo.y < 3f){
				MagicNum --;
			}
			
			//角色離開地面
			bo_onland = false;
			//display
			PS_collision.Stop();

			//等待下次落地判定時間歸零
			RecheckTime = 0f;
			//初速向上
			DateSetting.SetVelocityY(rigidbody, 9f);
		}
	}
	//玩家下墜
	private void Drop(int id){
		// DropTime 0 starts the Update count that the enemy bounce checks; -12 is past the -11
		// gravity cutoff.
		if(PlayerID == id){
			DropTime = 0;
			DateSetting.SetVelocityX(rigidbody, 0);
			DateSetting.SetVelocityY(rigidbody, -12);
		}
	}
	//玩家轉向繮繩事件
	private void Turn(int id, int dir){
		// Ignored while dizzy. Cuts a crash short by setting the countdown to 0, and restores
		// flying speed in the air.
		if(PlayerID == id && !bo_dizzy){
			if(timeCrash > 0) timeCrash = 0;
			Direction = dir;
			
			if(!bo_onland){
				Speed = speedfly;
			}
		}
	}
	//玩家碰撞事件
	private void Crash(int id, float time, float x ,float y){
		// The push is the normalized (x, y) times speedCrash. Example: (1,1) gives about (8.49,
		// 8.49); (0,0) leaves the body still for the crash time.
		if(PlayerID == id){
			if(x != 0 || y !=0 ) MusicCtrl.Instance.Play(5, false);
			//如果靈魂是劍聖
			if(GameData.SkillInfo.x == 2f && GameData.SkillInfo.y == 3){
				InvincibleTime = 3;
			}
			
			if(PlayerID == GameData.MainPlayerID){
				if(x == 0){
					PlayerCtrl.Instance.Open(2);
				}else{
					PlayerCtrl.Instance.Close(2);
				}
			}
		
			if(x > 0)
				Turn(PlayerID, 1);
			else if(x < 0) Turn(PlayerID, -1);
			
			rigidbody.velocity = new Vector3(x, y, 0).normalized * speedCrash;
			timeCrash = time;
		}
	}
	#endregion
	//碰撞動態圖片
	private void PS_Collision(string t){
		//display PS
		//落地特效
		if(t == "land"){
			PS_collision.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		}
		//被擋下特效
		if(t == "obstruction"){
			PS_collision.transform.eulerAngles = new Vector3(0f, 90f * direction, 90f * direction);
		}
		//撞到天花板特效
		if(t == "top"){
			PS_collision.transform.eulerAngles = new Vector3(-90f, 180f, 0f);
		}
		
		//設置emit類別
		if(t == "move"){
			PS_shine.startSize = 0.3f;
			PS_collision.loop = true;
			PS_collision.simulationSpace = ParticleSystemSimulationSpace.Local;
			PS_collision.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		}else{
			PS_shine.startSize = 1.2f;
			PS_collision.loop = false;
			PS_collision.simulationSpace = ParticleSystemSimulationSpace.World;
		}
		//display PS
		PS_collision.Play();
	}
	//動畫設定
	private void Anim(){
		// While attach 4 plays, the character is dizzy: input channel 1 is closed and Turn is
		// ignored.
		if(RoleAnim.CurrentAttachID == 4){
			if(!RoleAnim.bo_isplaying){
				bo_dizzy = false;
				PlayerCtrl.Instance.Open(1);
			}else{
				bo_dizzy = true;
				PlayerCtrl.Instance.Close(1);
			}
		}
		if(!bo_dizzy){
			//玩家詠唱飛行=>飛行<=起跳
			if(!bo_onland){
				if(!RoleAnim.bo_isplaying){
					//玩家飛行中
					if(velocity.y > 0.5f){
						GameEventManager.TriggerPlayAnim(PlayerID, 7);
					}else if(velocity.y >= 0){
						GameEventManager.TriggerPlayAnim(PlayerID, 8);
					}else{
						GameEventManager.TriggerPlayAnim(PlayerID, 9);
					}
				}
			}else{
				//空中
				if(TriggerLandNum == 0){
					if(velocity.y > 0.5f){
						GameEventManager.TriggerPlayAnim(PlayerID, 7);
					}else if(velocity.y >= 0){
						GameEventManager.TriggerPlayAnim(PlayerID, 8);
					}else{
						GameEventManager.TriggerPlayAnim(PlayerID, 9);
					}
				//玩家正常行走=>發呆
				}else if(Speed < 0.3f){
					//非在原地踏步才切成待機動畫
					if(RoleAnim.CurrentAttachID == 12){
						GameEventManager.TriggerPlayAnim(PlayerID, 13);
					}
					if(!RoleAnim.bo_isplaying){
						GameEventManager.TriggerPlayAnim(PlayerID, 1);
					}
				}else{
					//跑動中觸地則不播放動畫=>飛行=>走路
					if(RoleAnim.CurrentAttachID == 10){
						if(!RoleAnim.bo_isplaying){
							GameEventManager.TriggerPlayAnim(PlayerID, 12);
						}
					}else if(RoleAnim.CurrentAttachID != 12){
						GameEventManager.TriggerPlayAnim(PlayerID, 12);
					}else if(!RoleAnim.bo_isplaying){
						GameEventManager.TriggerPlayAnim(PlayerID, 12);
					}
					
				}
			}
		}
		
	}
	/// <summary>
	/// The setter never stores value. It steps angle 60 degrees per second toward value clamped to
	/// ±25, after wrapping the 0..360 euler reading. Example: a reading of 350 becomes -10 and
	/// moves toward the target.
	/// </summary>
	float Angle{
		get{
			return angle;
		}
		set{
			if(angle > 180){
				angle -= 360;
			}
			
			value = Mathf.Clamp(value, -25, 25);
			
			if(angle > value){
				angle -= Time.deltaTime * 60;
			}else{
				angle += Time.deltaTime * 60;
			}
		}
	}
	//腳色方向%速度轉向
	void RoleRotation(){

		angle = Role.transform.localEulerAngles.z;
		
		//ZAngle
		if(TriggerLandNum == 0){
			Angle = 0;
		}else{
			if(Speed > 0.1f){
				// The velocity angle is folded into -90..90 so moving left tilts instead of
				// flipping, e.g. 170 becomes -10.
				if(MyFunction.Angle(velocity) > 90){
					Angle = MyFunction.Angle(velocity) - 180;
				}else if(MyFunction.Angle(velocity) < -90){
					Angle = MyFunction.Angle(velocity) + 180;
				}else{
					Angle = MyFunction.Angle(velocity);
				}
			}else if(angle < 2f || angle > 358f){
				DateSetting.SetEulerAnglesZ(Role.transform, 0);
				DateSetting.SetEulerAnglesZ(Trigger.transform, 0);
			}else{
				Angle = 0;
			}
		}
		//Rotation
		DateSetting.SetEulerAnglesZ(Role.transform, Angle);
		DateSetting.SetEulerAnglesZ(Trigger.transform, Angle);
	}
	//二次落地判定
	void CheckOnLand(){
		// Backup landing check in a 0.5 s window after RecheckTime resets; after 0.1 s, both floor
		// triggers count as landed.
		if(RecheckTime < 0.5f){
			RecheckTime += Time.deltaTime;
			if(RecheckTime > 0.1f && !bo_onland && TriggerLandNum == 2){
				timeRecoverMagic = 0;
				
				//角色站在地面上
				bo_onland = true;
			}
		}
		
	}
	//選轉飛行判定
	bool BoLeft(){
		//AI飛行判定直接重飛
		if(bo_AI)return true;
		//PC飛行判定直接重飛
		return UIEvents.bo_Left;
	}
	//AI運算
	void AIPlayer(){
		//AI控制且不在撞擊時間
		if(bo_AI && timeCrash == -10){
			
			//玩家在做指定位移
			if(PlayerID == GameData.MainPlayerID){
				AIMoveToTarget();
			//如果主角不是AI
			}else if(!GameData.MainPlayer.bo_AI && !PlotManager.bo_Plot){
				AIHelper();
			//如果是大亂斗模式
			}else{
				AIMoveToTarget();
			}
			
		}
	}
	//射線偵測
	private void AIRay(){
		
		if(PlayerID != GameData.MainPlayerID){
			// Casts 1 unit along the facing on layer 10 only. On the ground it flies when the hit
			// body's X velocity compares as shown to this player's, depending on which side of
			// AITargetPos it is.
			if(Physics.Raycast(transform.position, new Vector3(Direction, 0, 0), out AIRayTarget, 1f, (1 << 10))){
				if(transform.position.x < AITargetPos){
					if(bo_onland){
						//Player<0,monster>0, if they go the same direction second rule jump
						if(AIRayTarget.rigidbody.velocity.x < rigidbody.velocity.x){
							AIFly(Direction);
						}
					}
				//monsater<0,player>0, if they go different direction jump
				}else{
					if(bo_onland){
						if(AIRayTarget.rigidbody.velocity.x > rigidbody.velocity.x){
							AIFly(Direction);
						}
					}
				}
			}
		}
	}
	//協助者行為
	void AIHelper(){
		// Moves when close (under 2 units and not more than 1 below), or when far and the main
		// player lies on the AITargetPos side. Movement stops past 3.5 units on flat ground; when
		// stopped, it watches.
		AIDirection = GameData.MainPlayer.transform.position - transform.position;
		
		if(Mathf.Abs(AIDirection.x) < 2f && AIDirection.y > -1){
			Bo_AImove = true;
		//靠近主角	
		}else if(Mathf.Abs(AIDirection.x) >= 2f){

			//AImove
			if(AITargetPos > transform.position.x){
				if(AIDirection.x > 0f){
					Bo_AImove = true;
				}
			}else{
				if(AIDirection.x < 0f){
					Bo_AImove = true;
				}
			}
		}
		
		//follow
		if(Bo_AImove){
			AIMoveToTarget();
			if(Mathf.Abs(AIDirection.x) > 3.5f && TriggerLandNum != 1 && bo_onland){
				AIStop();
			}
		//observation
		}else if(Mathf.Abs(rigidbody.velocity.x) < 0.1f){
			AIWatchPlayer();
		}
	}
	
	//AI運算停止
	public void AIStop(){
		Bo_AImove = false;
	}
	/// <summary>
	/// The parameter hides the field of the same name. 0 keeps the facing; walking speed is set
	/// only on flat ground.
	/// </summary>
	public void AIMove(int direction){
		
		if(direction != 0) Direction = direction;
		
		//跑動
		if(TriggerLandNum != 1 && bo_onland){
			Speed = speedwalk;
		}
	}
	
	/// <summary>
	/// 0 means reverse the current facing.
	/// </summary>
	public void AITurn(int direction){
		
		if(Direction != direction){
			if(direction != 0){
				Turn(PlayerID, direction);
			}else{
				Turn(PlayerID, Direction * -1);
			}
		}
	}
	//Player AI 飛行
	public void AIFly(int direction){
		if(direction != 0)Turn(PlayerID, direction);
		Fly(PlayerID);
	}
	//Player AI 觀看玩家
	void AIWatchPlayer(){
		// Skipped during plot 4; clears movement within 0.5 of the target and turns to face the
		// main player.
		if(PlayerID != GameData.MainPlayerID){
			if(!PlotManager.bo_Plot || PlotManager.PlotID != 4){
				if(Mathf.Abs(transform.position.x - AITargetPos) <= 0.5f && Bo_AImove){
					Bo_AImove = false;
				}
				
				if(GameData.MainPlayer.transform.position.x < transform.position.x){
					AITurn(-1);
				}else{
					AITurn(1);
				}
			}
		}
	}
	//Player AI 移動至
	void AIMoveToTarget(){
		//如果在目標範圍左側
		if(transform.position.x < AITargetPos){
			//移動至範圍內
			if(transform.position.x < AITargetPos - 0.5f){
				AIMove(1);
				AIRay();
			//在範圍內
			}else{
				AIWatchPlayer();
			}
		//如果在目標範圍右側
		}else if(transform.position.x > AITargetPos + 0.5f){
			//移動至範圍內
			AIMove(-1);
			AIRay();
		//在範圍內
		}else{
			AIWatchPlayer();
		}
	}
	//下達Player AI 移動指定位置的事件
	void SetAITarget(int id, float target){
		if(id == PlayerID){
			AITargetPos = target;
		}
	}
	/// <summary>
	/// Freezes physics by making the body kinematic and halts animation. Active undoes only the
	/// flag and kinematic mode.
	/// </summary>
	public void Stop(){
		rigidbody.velocity = Vector3.zero;
		bo_stop = true;
		RoleAnim.Stop();
		rigidbody.isKinematic = true;
	}
	public void Active(){
		bo_stop = false;
		rigidbody.isKinematic = false;
	}
}
