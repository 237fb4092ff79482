/*
 * Drives the role screen: choosing or buying a role, choosing a fairy, and showing the selected
 * role's attribute slots, stats and ability radar. Role and fairy choices come from the pressed
 * button's name, are saved to PlayerPrefs and loaded into GameData, after which CheckAttribute and
 * CheckChoose redraw. ChooseRole checks LightNum and opens the Prompt scene for a locked role. Buy
 * then deducts the price using the id that ChooseRole stored, so ChooseRole must run first. The
 * static Instance lets AttributeCtrl refresh this screen, and ShowAttribute passes the slot index
 * through AttributeCtrl.ID.
 */
using UnityEngine;

public class CharacterCtrl : MonoBehaviour {
	/// <summary>
	/// Set in Awake; AttributeCtrl.Change calls CheckAttribute through it.
	/// </summary>
	public static CharacterCtrl Instance;
	public GameObject ShareRole;
	public GameObject RoleMenu;
	public GameObject FairyMenu;
	public GameObject[] AbilityTable;
	public GameObject[] HP;
	public GameObject[] MP;
	public GameObject Choose;
	public GameObject Ability;
	public TextMesh[] AbilityT;
	public tk2dSprite[] Attribute;
	public tk2dSprite[] AttriIcon;
	public static int AttriSNum=4;
	/// <summary>
	/// Icon counts per style, used as sprite offsets: A icons start at 1, B after 10, C after 20
	/// and S after 27.
	/// </summary>
	public static int AttriANum=10;
	public static int AttriBNum=10;
	public static int AttriCNum=7;
	public GameObject Bt_ShowInfo;
	public TextMesh Hp;
	public TextMesh Magic;
	public TextMesh OriginalMagic;
	public TextMesh RecoverMagic;
	public TextMesh Damage;
	public TextMesh Crit;
	public TextMesh Rate;
	public TextMesh CritDamage;
	/// <summary>
	/// Role number from the last ChooseRole; Buy reads it.
	/// </summary>
	private int id;
	private int Money;
	private string AttributeStyle;
	private int AttributeID;
	private int AttributeLV;
	/// <summary>
	/// Page counter for CheckAbility; only its value mod 3 matters.
	/// </summary>
	private int StyleID;

	private int LGsize;

	/// <summary>
	/// True while the info panel is pulled down to y -0.7.
	/// </summary>
	private bool bo_openInfo;
	private float targetY;

	void Awake(){
		Instance = this;
	}


	void OnEnable(){
		CheckAttribute();
		CheckChoose();
		ShowRoleMenu();
		bo_openInfo=false;
		DateSetting.SetLocalPositionY(Bt_ShowInfo.transform,1.95f);
		// With UnLockTime 0 and role 4 not yet owned, every enable opens the Prompt scene with
		// gift 10.
		if (GameManager.UnLockTime == 0 && !PlayerPrefs.HasKey("Role4")) {
			PromptCtrl.GiftID = 10;
			GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
		}
	}

	void OnDisable(){
		GameData.Save();
	}

	void ChooseRole(tk2dUIItem Bt){
		// Drops the first four characters of the button name and parses the rest, e.g. "Role7"
		// gives 7; int.Parse throws if the rest is not a number.
		id = int.Parse(Bt.name.Remove(0,4));
		// A "Role<n>" key marks an owned role; an owned role is selected at once, and any other
		// role goes to the Prompt scene.
		if (PlayerPrefs.HasKey("Role"+Bt.name.Remove(0,4))){
			GameData.RoleID = Bt.name.Remove(0,4);
			PlayerPrefs.SetString("RoleID",GameData.RoleID);
			GameData.SetRoleInformation(GameData.RoleID);
			GameEventManager.TriggerCheckRole();
			CheckAttribute();
			CheckChoose();
			if (GameData.MainPlayer!=null){
				GameData.MainPlayer.CheckRoleData();
			}
		}else{
			// Priced roles (1:100, 2:150, 5:200, 6:250, 9:300, 10:350 LightNum) set RoleID for a
			// purchase prompt when affordable and tip 1 otherwise. Roles 3, 7 and 11 give tip 2, 4
			// gives tip 3, 8 and 12 give tip 4, and other numbers do nothing. These prices must
			// match Buy.
			switch (id) {
			case 1:
				if (GameData.LightNum>=100){
					PromptCtrl.RoleID=id;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}else{
					PromptCtrl.TipID=1;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}
				break;
			case 2:
				if (GameData.LightNum>=150){
					PromptCtrl.RoleID=id;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}else{
					PromptCtrl.TipID=1;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}
				break;
			case 3:
				PromptCtrl.TipID=2;
				GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				break;
			case 4:
				PromptCtrl.TipID=3;
				GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				break;
			case 5:
				if (GameData.LightNum>=200){
					PromptCtrl.RoleID=id;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}else{
					PromptCtrl.TipID=1;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}
				break;
			case 6:
				if (GameData.LightNum>=250){
					PromptCtrl.RoleID=id;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}else{
					PromptCtrl.TipID=1;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}
				break;
			case 7:
				PromptCtrl.TipID=2;
				GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				break;
			case 8:
				PromptCtrl.TipID=4;
				GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				break;
			case 9:
				if (GameData.LightNum>=300){
					PromptCtrl.RoleID=id;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}else{
					PromptCtrl.TipID=1;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}
				break;
			case 10:
				if (GameData.LightNum>=350){
					PromptCtrl.RoleID=id;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}else{
					PromptCtrl.TipID=1;
					GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				}
				break;
			case 11:
				PromptCtrl.TipID=2;
				GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				break;
			case 12:
				PromptCtrl.TipID=4;
				GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
				break;
			}
		}
	}

	/// <summary>
	/// Uses the id stored by ChooseRole; a role with no price case below is unlocked at no cost.
	/// </summary>
	void Buy(){
		GameManager.Instance.CloseScene(GameManager.SceneName.Prompt);
		switch (id) {
		case 1:
			GameData.LightNum-=100;
			break;
		case 2:
			GameData.LightNum-=150;
			break;
		case 5:
			GameData.LightNum-=200;
			break;
		case 6:
			GameData.LightNum-=250;
			break;
		case 9:
			GameData.LightNum-=300;
			break;
		case 10:
			GameData.LightNum-=350;
			break;
		}
		// Marks the role owned, then selects it the same way ChooseRole selects an owned role.
		PlayerPrefs.SetString("Role"+id.ToString(),"1");
		GameEventManager.TriggerCheckRoleLock(id);
		GameData.RoleID = id.ToString();
		PlayerPrefs.SetString("RoleID",GameData.RoleID);
		GameData.SetRoleInformation(GameData.RoleID);
		GameEventManager.TriggerCheckRole();
		CheckAttribute();
		CheckChoose();
		if (GameData.MainPlayer!=null){
			GameData.MainPlayer.CheckRoleData();
		}
		UICameraCtrl.Instance.ScreenShot();
		// The share panel opens only when the device language is Chinese.
		if (Application.systemLanguage==SystemLanguage.Chinese){
			OpenShareRole();
		}
	}

	void GetMoney(){
		// Closes the Prompt scene if it is current before showing the ad; the reward is granted
		// only when the ad reports success.
		if (GameManager.CurrentScene == GameManager.SceneName.Prompt)
			GameManager.Instance.CloseScene (GameManager.SceneName.Prompt);

		TJSingleton<TJSDK>.Instance.ShowIncent(success =>
			{
				if (success)
				{
					AdvCallBack();
				}
			});
	}

	public void AdvCallBack(){
		// Each successful ad adds 40 LightNum, increments GoldAdCount and opens Prompt with gift 0
		// to show the amount.
		GameManager.GoldAdCount++;
		Money = 40;
		GameData.LightNum += Money;
		PromptCtrl.GiftID = 0;
		PromptCtrl.ShowNum = Money;
		GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
	}

	void ChooseFairy(tk2dUIItem Bt){
		// Drops a five-character prefix from the button name, e.g. "Fairy2" gives "2", kept as a
		// string.
		GameData.FairyID = Bt.name.Remove(0,5);
		PlayerPrefs.SetString("FairyID",GameData.FairyID);
		GameData.SetFairyInfo(GameData.FairyID);
		if (GameData.MainPlayer!=null){
			GameData.MainPlayer.CheckRoleData();
		}
		Damage.text = "伤害:" + GameData.RoleInfo.Damage.ToString();
		Crit.text = "暴击率:" + GameData.RoleInfo.Crit.ToString() + "%";
		// Rate is shown inverted with one decimal: Rate 0.5 gives 1/0.5 = "2.0". Crit damage 1.5
		// shows as 150%.
		Rate.text = "攻速:" + (1f/GameData.RoleInfo.Rate).ToString("f1");
		CritDamage.text = "爆击伤害:" + (GameData.RoleInfo.CritDamage * 100).ToString() + "%";
		CheckAbility();
	}
	
	public void CheckAttribute(){
		// Rebuilt from scratch on each call, with one entry per active slot.
		GameData.CurrentAttribute.Clear();
		for (int i=0;i<4;i++){
			// Four slot sprites exist; slots at or above AttributeNum are hidden.
			if (i<GameData.RoleInfo.AttributeNum){
				AttributeStyle=GameData.RoleInfo.AttributeStyle[i];
				AttributeLV=GameData.RoleInfo.GetAttributeLv(i);
				AttributeID=GameData.RoleInfo.GetAttributeID(i);
				
				switch (AttributeStyle){
				case "S":
					Attribute[i].color=new Color(1,1,0,1);
					AttriIcon[i].color=new Color(1,1,0.9098039f,1);
					// Frame and icon math match AttributeCtrl.CheckAttriCN: level 2 gives frame 4,
					// and C always uses frame 5.
					Attribute[i].spriteId=Mathf.Clamp(2+AttributeLV,3,5);
					if (AttributeID==0){
						AttriIcon[i].spriteId=0;
					}else{
						AttriIcon[i].spriteId=AttriANum
							+AttriBNum
								+AttriCNum
								+AttributeID;
					}
					break;		
				case "A":
					Attribute[i].color=new Color(1,0,0,1);
					AttriIcon[i].color=new Color(1,0.9098039f,0.9098039f,1);
					Attribute[i].spriteId=Mathf.Clamp(2+AttributeLV,3,5);
					if (AttributeID==0){
						AttriIcon[i].spriteId=0;
					}else{
						AttriIcon[i].spriteId=AttributeID;
					}
					break;
				case "B":
					Attribute[i].color=new Color(0,1,1,1);
					AttriIcon[i].color=new Color(0.9098039f,1,1,1);
					Attribute[i].spriteId=Mathf.Clamp(2+AttributeLV,3,5);
					if (AttributeID==0){
						AttriIcon[i].spriteId=0;
					}else{
						AttriIcon[i].spriteId=AttriANum+AttributeID;
					}
					break;			
				case "C":
					Attribute[i].color=new Color(1,0,1,1);
					AttriIcon[i].color=new Color(1,0.9098039f,1,1);
					Attribute[i].spriteId=5;
					if (AttributeID==0){
						AttriIcon[i].spriteId=0;
					}else{
						AttriIcon[i].spriteId=AttriANum+AttriBNum+AttributeID;
					}
					break;	
				}
				Attribute[i].gameObject.SetActive(true);
				// Key is style+level+ID, e.g. style B, level 2, ID 7 gives "B27".
				GameData.CurrentAttribute.Add(AttributeStyle+AttributeLV.ToString()+AttributeID.ToString());
			}else{
				Attribute[i].gameObject.SetActive(false);
			}
		}

		// Runs only after CurrentAttribute is rebuilt and before the stat texts read RoleInfo.
		GameData.RoleInfo.CheckAttribute();
		CheckAbility();

		Hp.text = "生命:" + GameData.RoleInfo.HP;
		Magic.text = "魔力上限:"+ GameData.RoleInfo.Magic;
		OriginalMagic.text = "初始魔力:"+ GameData.RoleInfo.OriginalMagic;
		RecoverMagic.text = "魔力恢复:" + (1f/GameData.RoleInfo.RecoverMagic).ToString("f1");
		Damage.text = "伤害:" + GameData.RoleInfo.Damage;
		Crit.text = "暴击率:" + GameData.RoleInfo.Crit + "%";
		Rate.text = "攻击速度:" + (1f/GameData.RoleInfo.Rate).ToString("f1");
		CritDamage.text = "爆击伤害:" + (GameData.RoleInfo.CritDamage * 100).ToString() + "%";

		// Eight pips each for HP and MP. MP pips below OriginalMagic are white and the rest up to
		// Magic are blue: Magic 5 and OriginalMagic 2 give pips 0-1 white, 2-4 blue and 5-7
		// hidden.
		for (int i=0;i<8;i++){
			if (i<GameData.RoleInfo.HP){
				HP[i].SetActive(true);
			}else{
				HP[i].SetActive(false);
			}
			
			if (i<GameData.RoleInfo.Magic){
				MP[i].SetActive(true);
				if (i<GameData.RoleInfo.OriginalMagic){
					MP[i].renderer.material.color=new Color(1,1,1,1);
				}else{
					MP[i].renderer.material.color=new Color32(0,100,255,255);
				}
			}else{
				MP[i].SetActive(false);
			}
		}
	}

	void ChangeAbility(){
		// StyleID grows without wrapping; CheckAbility takes it mod 3 to pick one of three pages.
		StyleID++;
		CheckAbility();
	}

	void CheckAbility(){
		AbilityTable[0].SetActive(false);
		AbilityTable[1].SetActive(false);
		// Page 0 shows table 0 only. Pages 1 and 2 share table 1 and the radar material, whose
		// four points are stat/max scaled by 0.5, e.g. HP 4 gives 4/8*0.5 = 0.25. RecoverMagic and
		// Rate are divided into a constant, so a smaller value gives a larger point.
		switch (Mathf.RoundToInt(Mathf.Repeat(StyleID,3))) {
		case 0:
			AbilityTable[0].SetActive(true);
			break;
		case 1:
			AbilityTable[1].SetActive(true);
			CheckLanguage();
			Ability.renderer.material.SetFloat("_PointA",GameData.RoleInfo.HP/8f*0.5f);
			Ability.renderer.material.SetFloat("_PointB",GameData.RoleInfo.OriginalMagic/8f*0.5f);
			Ability.renderer.material.SetFloat("_PointC",GameData.RoleInfo.Magic/8f*0.5f);
			Ability.renderer.material.SetFloat("_PointD",0.4f/GameData.RoleInfo.RecoverMagic*0.5f);
			AbilityT[0].text=LanguageManager.Array[27][LanguageManager.LanguageID];
			AbilityT[1].text=LanguageManager.Array[28][LanguageManager.LanguageID]+"\n"+LanguageManager.Array[29][LanguageManager.LanguageID];
			AbilityT[2].text=LanguageManager.Array[30][LanguageManager.LanguageID]+"\n"+LanguageManager.Array[31][LanguageManager.LanguageID];
			AbilityT[3].text=LanguageManager.Array[32][LanguageManager.LanguageID]+"\n"+LanguageManager.Array[33][LanguageManager.LanguageID];
			break;
		case 2:
			AbilityTable[1].SetActive(true);
			CheckLanguage();
			Ability.renderer.material.SetFloat("_PointA",GameData.RoleInfo.Damage/25f*0.5f);
			Ability.renderer.material.SetFloat("_PointB",0.15f/GameData.RoleInfo.Rate*0.5f);
			Ability.renderer.material.SetFloat("_PointC",GameData.RoleInfo.CritDamage/3f*0.5f);
			Ability.renderer.material.SetFloat("_PointD",GameData.RoleInfo.Crit/60f*0.5f);
			AbilityT[0].text=LanguageManager.Array[34][LanguageManager.LanguageID];
			AbilityT[1].text=LanguageManager.Array[35][LanguageManager.LanguageID]+"\n"+LanguageManager.Array[36][LanguageManager.LanguageID];
			AbilityT[2].text=LanguageManager.Array[37][LanguageManager.LanguageID]+"\n"+LanguageManager.Array[38][LanguageManager.LanguageID];
			AbilityT[3].text=LanguageManager.Array[39][LanguageManager.LanguageID];
			break;
		}
	}
	
	void CheckLanguage(){
		// Font size for the four ability labels by language; IDs outside 0-12 keep the last size.
		switch (LanguageManager.LanguageID) {
		case 0:
			LGsize=21;
			break;
		case 1:
			LGsize=21;
			break;
		case 2:
			LGsize=21;
			break;
		case 3:
			LGsize=21;
			break;
		case 4:
			LGsize=15;
			break;
		case 5:
			LGsize=21;
			break;
		case 6:
			LGsize=15;
			break;
		case 7:
			LGsize=21;
			break;
		case 8:
			LGsize=15;
			break;
		case 9:
			LGsize=15;
			break;
		case 10:
			LGsize=15;
			break;
		case 11:
			LGsize=15;
			break;
		case 12:
			LGsize=21;
			break;
		}
		AbilityT[0].fontSize=LGsize;
		AbilityT[1].fontSize=LGsize;
		AbilityT[2].fontSize=LGsize;
		AbilityT[3].fontSize=LGsize;
	}

	void ShowAttribute(tk2dUIItem ui){
		if (!PlayerPrefs.HasKey("UITeach")){
			UITeach.Instance.Stage1();
		}
		// Slot index is the button name after nine characters, e.g. "Attribute2" gives 2. It must
		// be set before the scene opens, because AttributeCtrl.OnEnable reads it.
		AttributeCtrl.ID=int.Parse(ui.gameObject.name.Remove(0,9));
		GameManager.Instance.OpenScene(GameManager.SceneName.Attribute);
	}

	void ShowInfo(){
		// Stops any running slide first, so a second tap reverses it from where it is.
		iTween.Stop(Bt_ShowInfo);
		if (bo_openInfo==true){
			// Toggles between closed at local y 1.95 and open at -0.7, moving at speed 10.
			targetY=1.95f;
			bo_openInfo=false;
		}else{
			targetY=-0.7f;
			bo_openInfo=true;
		}
		iTween.MoveTo(Bt_ShowInfo,iTween.Hash("y",targetY,"speed",10f,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
	}

	void ShowRoleMenu(){
		RoleMenu.SetActive(true);
		FairyMenu.SetActive(false);
		CheckAbility();
	}

	void ShowFairyMenu(){
		RoleMenu.SetActive(false);
		FairyMenu.SetActive(true);
		CheckAbility();
	}

	void CheckChoose(){
		// The marker steps -0.264 per role from -0.136: RoleID "3" gives -0.136 - 0.792 = -0.928.
		DateSetting.SetLocalPositionY(Choose.transform,-0.136f+int.Parse(GameData.RoleID)*-0.264f);
	}

	void CloseCurrentScene(){
		// Before the UITeach key exists, closing advances UITeach3 to stage 1.
		if (!PlayerPrefs.HasKey("UITeach")){
			UITeach3.Instance.Stage1();
		}
		GameManager.Instance.CloseScene(GameManager.CurrentScene);
	}

	void OpenShareRole(){
		ShareRole.SetActive(true);
	}

	void CloseShareRole(){
		ShareRole.SetActive(false);
	}
}
