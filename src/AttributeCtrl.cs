/*
 * Lets the player reroll one attribute slot of the current role and decide whether to keep the
 * result. On enable it reads slot ID from GameData.RoleInfo and draws it in panel 0. A reroll
 * draws a new level and ID, slides the panels apart and draws the candidate in panel 1. A reroll
 * is paid with 30 LightNum, or with an incentive ad capped by GameManager.RefreshAdCount, and is
 * free before the UITeach key exists. Change writes the candidate back through SetAttribute and
 * refreshes CharacterCtrl.Instance. CheckAttriCN draws both panels, choosing colors, sprites and
 * font sizes by style.
 */
using UnityEngine;

public class AttributeCtrl : MonoBehaviour {
	/// <summary>
	/// Cap on ad-paid rerolls, compared with GameManager.RefreshAdCount and shown as "(count/5)".
	/// </summary>
	private const int RefreshAdLimit = 5;
	/// <summary>
	/// Slot index being edited; CharacterCtrl.ShowAttribute writes it before opening this scene,
	/// and OnEnable reads it.
	/// </summary>
	public static int ID;
	/// <summary>
	/// Index 0 draws the current attribute and index 1 the rolled candidate; Icon and InfoT use the
	/// same indexing.
	/// </summary>
	public tk2dSprite[] Attri;
	public tk2dSprite[] Icon;
	/// <summary>
	/// Style, level and ID now stored in the slot; the N fields below hold the rolled candidate,
	/// with level and ID 0 meaning none pending.
	/// </summary>
	private string AttrStyleC;
	private int AttrLvC;
	private int AttrIDC;
	public TextMesh[] InfoT;
	public TextMesh SkillInfo;
	public GameObject AttriOriginal;
	public GameObject AttriNext;
	public GameObject BtChange;
	public TextMesh RefreshCount;
	private string AttrStyleN;
	private int AttrLvN;
	private int AttrIDN;
	private int RangeLV;
	/// <summary>
	/// Scratch copy of whichever triple CheckAttriCN is drawing.
	/// </summary>
	private string style;
	private int lv;
	private int id;

	private int LGsize;

	void OnEnable(){
		// Hides the candidate panel and recentres both panels before the slot is read, so a
		// candidate from an earlier visit does not reappear.
		ShowOriginal();
		SkillInfo.text = string.Empty;
		AttrStyleC = GameData.RoleInfo.AttributeStyle[ID];
		AttrLvC = GameData.RoleInfo.GetAttributeLv(ID);
		AttrIDC = GameData.RoleInfo.GetAttributeID(ID);
		CheckAttriCN(0);
		RefreshCount.text = string.Format("({0}/{1})", GameManager.RefreshAdCount, RefreshAdLimit);
	}

	void OnDisable(){
		if (GameData.MainPlayer!=null){
			GameData.MainPlayer.CheckRoleData();
		}
		// Stops tweens on this object and its children, so the slide started by ShowNext does not
		// keep running while disabled.
		iTween.Stop (gameObject, true);
	}

	void ADReLoad(){
		// No ad is offered once the counter reaches the limit; the counter rises only when the ad
		// reports success.
		if (GameManager.RefreshAdCount >= RefreshAdLimit) {
			return;
		}
		TJSingleton<TJSDK>.Instance.ShowIncent(success =>
			{
				if (success)
				{
					AdvCallBack();
					GameManager.RefreshAdCount++;
					RefreshCount.text = string.Format("({0}/{1})", GameManager.RefreshAdCount, RefreshAdLimit);
				}
			});
	}

	public void AdvCallBack(){
		ShowNext();
		// Int Random.Range excludes its upper bound, so this is 1..100: 1-79 gives level 1 (79%),
		// 80-94 level 2 (15%), 95-100 level 3 (6%).
		RangeLV=Random.Range(1,101);
		if (RangeLV<80){
			AttrLvN=1;
		}else if (RangeLV<95){
			AttrLvN=2;
		}else{
			AttrLvN=3;
		}
		
		// The style never changes on a reroll; only level and ID are drawn.
		AttrStyleN=GameData.RoleInfo.AttributeStyle[ID];
		
		// S rolls IDs 1-4; A and B roll 1-4 when a second 1..100 roll is below 70 (69%) and 5-10
		// otherwise; any other style rolls 1-7.
		if (AttrStyleN=="S"){
			AttrIDN=Random.Range(1,5);
		}
		else if(AttrStyleN=="A")
		{
			if (Random.Range(1,101)<70) {
				AttrIDN=Random.Range(1,5);
			}else {
				AttrIDN=Random.Range(5,11);
			}
		}
		else if(AttrStyleN=="B")
		{
			
			if (Random.Range(1,101)<70) {
				AttrIDN=Random.Range(1,5);
			}else {
				AttrIDN=Random.Range(5,11);
			}
		}
		else
		{
			AttrIDN=Random.Range(1,8);
		}
		CheckAttriCN(1);
	}

	/// <summary>
	/// Same roll as AdvCallBack. Once the UITeach key exists it costs 30 LightNum, and with less
	/// than 30 it opens the Prompt scene with tip 1 instead. Before the key exists the roll is free
	/// and advances UITeach2 to stage 1.
	/// </summary>
	void ReLoad(){
		if (PlayerPrefs.HasKey ("UITeach"))
		{
			if (GameData.LightNum>=30){
				GameData.LightNum-=30;
				ShowNext();
				RangeLV=Random.Range(1,101);
				if (RangeLV<80){
					AttrLvN=1;
				}else if (RangeLV<95){
					AttrLvN=2;
				}else{
					AttrLvN=3;
				}
				
				AttrStyleN=GameData.RoleInfo.AttributeStyle[ID];
				
				if (AttrStyleN=="S"){
					AttrIDN=Random.Range(1,5);
				}
				else if(AttrStyleN=="A")
				{
					if (Random.Range(1,101)<70) {
						AttrIDN=Random.Range(1,5);
					}else {
						AttrIDN=Random.Range(5,11);
					}
				}
				else if(AttrStyleN=="B")
				{
					
					if (Random.Range(1,101)<70) {
						AttrIDN=Random.Range(1,5);
					}else {
						AttrIDN=Random.Range(5,11);
					}
				}
				else
				{
					AttrIDN=Random.Range(1,8);
				}
				CheckAttriCN(1);

			}else{
				PromptCtrl.TipID=1;
				GameManager.Instance.OpenScene(GameManager.SceneName.Prompt);
			}
		}
		else
		{
			ShowNext();
			RangeLV=Random.Range(1,101);
			if (RangeLV<80){
				AttrLvN=1;
			}else if (RangeLV<95){
				AttrLvN=2;
			}else{
				AttrLvN=3;
			}
			
			AttrStyleN=GameData.RoleInfo.AttributeStyle[ID];
			
			if (AttrStyleN=="S"){
				AttrIDN=Random.Range(1,5);
			}
			else if(AttrStyleN=="A")
			{
				if (Random.Range(1,101)<70) {
					AttrIDN=Random.Range(1,5);
				}else {
					AttrIDN=Random.Range(5,11);
				}
			}
			else if(AttrStyleN=="B")
			{
				
				if (Random.Range(1,101)<70) {
					AttrIDN=Random.Range(1,5);
				}else {
					AttrIDN=Random.Range(5,11);
				}
			}
			else
			{
				AttrIDN=Random.Range(1,8);
			}
			CheckAttriCN(1);
			UITeach2.Instance.Stage1();
		}
	}

	/// <summary>
	/// Expects a pending roll; BtChange is shown only by ShowBtChange and hidden again at the end
	/// here. Commits the candidate, redraws panel 0 with it, then zeroes the candidate and redraws
	/// panel 1 with an empty icon.
	/// </summary>
	void Change(){
		if (!PlayerPrefs.HasKey("UITeach")){
			UITeach2.Instance.Stage2();
		}
		GameData.RoleInfo.SetAttribute(ID,AttrLvN,AttrIDN);
		AttrLvC=AttrLvN;
		AttrStyleC=AttrStyleN;
		AttrIDC = AttrIDN;
		CheckAttriCN(0);
		AttrLvN=0;
		AttrIDN=0;
		CheckAttriCN(1);
		// Redraws the role screen's slot sprites and stats from the updated RoleInfo.
		CharacterCtrl.Instance.CheckAttribute();
		BtChange.SetActive(false);
	}

	void ShowOriginal(){
		// One-panel layout: candidate hidden, both panels at local x 0, Keep button hidden.
		BtChange.SetActive(false);
		AttriOriginal.SetActive(true);
		AttriNext.SetActive(false);
		DateSetting.SetLocalPositionX(AttriOriginal.transform,0f);
		DateSetting.SetLocalPositionX(AttriNext.transform,0f);
	}

	void ShowNext(){
		// On the first roll, slides the current panel to x -2.5 and the candidate to x 2.5 over
		// 0.5 s, and shows the Keep button only when the second tween ends; later rolls show it at
		// once.
		if (!AttriNext.activeSelf){
			AttriNext.SetActive(true);
			iTween.MoveTo(AttriOriginal,iTween.Hash("x",-2.5f,"time",0.5f,
			                                   "easetype",iTween.EaseType.easeOutQuad));
			iTween.MoveTo(AttriNext,iTween.Hash("x",2.5f,"time",0.5f,
			                                    "easetype",iTween.EaseType.easeOutQuad,
			                                    "oncomplete","ShowBtChange","oncompletetarget",gameObject));
		}else{
			ShowBtChange();
		}
	}
	void ShowBtChange(){
		BtChange.SetActive(true);
	}

	/// <summary>
	/// CN 0 draws the current triple and CN 1 the candidate, into Attri[CN], Icon[CN] and
	/// InfoT[CN].
	/// </summary>
	void CheckAttriCN(int CN){
		if (CN==0){
			style=AttrStyleC;
			lv=AttrLvC;
			id=AttrIDC;
		}else{
			style=AttrStyleN;
			lv=AttrLvN;
			id=AttrIDN;
		}
		
		switch (style){
		case "S":
			CheckLanguageS();
			Attri[CN].color=new Color(1,1,0,1);
			Icon[CN].color=new Color(1,1,0.9098039f,1);
			// Level frame is 2+lv clamped to 3..5, so level 1 gives 3, level 3 gives 5, and a
			// cleared candidate (level 0) also shows 3.
			Attri[CN].spriteId=Mathf.Clamp(2+lv,3,5);
			// Only S sets the skill text; for the other styles SkillInfo keeps its last text,
			// which OnEnable clears.
			switch (id) {
			case 1:
				SkillInfo.text=LanguageManager.Array[61][LanguageManager.LanguageID];
				break;
			case 2:
				SkillInfo.text=LanguageManager.Array[62][LanguageManager.LanguageID];
				break;
			case 3:
				SkillInfo.text=LanguageManager.Array[63][LanguageManager.LanguageID];
				break;
			case 4:
				SkillInfo.text=LanguageManager.Array[64][LanguageManager.LanguageID];
				break;
			}
			if (id==0){
				Icon[CN].spriteId=0;
			}else {
				// Icon sprites run A, then B, then C, then S, so each style offsets its ID by the
				// counts before it: S ID 2 gives 10+10+7+2 = 29. ID 0 shows the empty sprite 0.
				Icon[CN].spriteId=CharacterCtrl.AttriANum
					+CharacterCtrl.AttriBNum
					+CharacterCtrl.AttriCNum
						+id;
			}
			break;		
		case "A":
			CheckLanguageABC();
			Attri[CN].color=new Color(1,0,0,1);
			Icon[CN].color=new Color(1,0.9098039f,0.9098039f,1);
			Attri[CN].spriteId=Mathf.Clamp(2+lv,3,5);
			if (id==0){
				Icon[CN].spriteId=0;
			}else {
				Icon[CN].spriteId=id;
			}
			break;
		case "B":
			CheckLanguageABC();
			Attri[CN].color=new Color(0,1,1,1);
			Icon[CN].color=new Color(0.9098039f,1,1,1);
			Attri[CN].spriteId=Mathf.Clamp(2+lv,3,5);
			if (id==0){
				Icon[CN].spriteId=0;
			}else {
				Icon[CN].spriteId=CharacterCtrl.AttriANum
					+id;
			}
			break;
		
		case "C":
			CheckLanguageABC();
			Attri[CN].color=new Color(1,0,1,1);
			Icon[CN].color=new Color(1,0.9098039f,1,1);
			// C ignores the level and always uses frame 5.
			Attri[CN].spriteId=5;		
			if (id==0){
				Icon[CN].spriteId=0;
			}else {
				Icon[CN].spriteId=CharacterCtrl.AttriANum
					+CharacterCtrl.AttriBNum
						+id;
			}
			break;
		}
		
		InfoT[CN].text=GameData.RoleInfo.GetAttributeText(style,lv,id);
	}

	void CloseCurrentScene(){
		if (!PlayerPrefs.HasKey("UITeach")){
			// Before the UITeach key exists, closing advances UITeach to stage 2.
			UITeach.Instance.Stage2();
		}
		GameManager.Instance.CloseScene(GameManager.CurrentScene);
	}

	void CheckLanguageS(){
		// Picks one font size for both info texts by language; an ID outside 0-12 leaves LGsize at
		// whatever was last set.
		switch (LanguageManager.LanguageID) {
		case 0:
			LGsize=20;
			break;
		case 1:
			LGsize=16;
			break;
		case 2:
			LGsize=16;
			break;
		case 3:
			LGsize=16;
			break;
		case 4:
			LGsize=15;
			break;
		case 5:
			LGsize=16;
			break;
		case 6:
			LGsize=16;
			break;
		case 7:
			LGsize=20;
			break;
		case 8:
			LGsize=16;
			break;
		case 9:
			LGsize=16;
			break;
		case 10:
			LGsize=15;
			break;
		case 11:
			LGsize=16;
			break;
		case 12:
			LGsize=18;
			break;
		}
		InfoT[0].fontSize=LGsize;
		InfoT[1].fontSize=LGsize;
	}

	void CheckLanguageABC(){
		// Same mapping as CheckLanguageS, with the larger sizes used for A, B and C text.
		switch (LanguageManager.LanguageID) {
		case 0:
			LGsize=26;
			break;
		case 1:
			LGsize=26;
			break;
		case 2:
			LGsize=26;
			break;
		case 3:
			LGsize=26;
			break;
		case 4:
			LGsize=24;
			break;
		case 5:
			LGsize=26;
			break;
		case 6:
			LGsize=26;
			break;
		case 7:
			LGsize=26;
			break;
		case 8:
			LGsize=24;
			break;
		case 9:
			LGsize=24;
			break;
		case 10:
			LGsize=22;
			break;
		case 11:
			LGsize=26;
			break;
		case 12:
			LGsize=26;
			break;
		}
		InfoT[0].fontSize=LGsize;
		InfoT[1].fontSize=LGsize;
	}
}
