/*
 * Holds the game's global state in static fields and moves it to and from PlayerPrefs. Counters
 * such as lights, save points, sends, map pieces and per-level treasures are written to
 * PlayerPrefs and announced through GameEventManager whenever their property is set. Save and Load
 * handle the selected role and fairy, plot and help progress, the chosen skill and the bonus
 * stats. Load turns RoleID into base stats in the static Role struct RoleInfo through
 * SetRoleInformation. Role.CheckAttribute rebuilds the shared Extra* bonuses from the encoded
 * strings in CurrentAttribute, and Role's properties add those bonuses to the base values and
 * clamp them when read.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Every member is static, so the data is shared by all code and lasts as long as the app domain,
/// whether or not a GameObject carries this component.
/// </summary>
public class GameData : MonoBehaviour
{
    /// <summary>
    /// Shared references to a Player and a PlayerAnim; both are null until assigned.
    /// </summary>
    public static Player MainPlayer;
    public static PlayerAnim MainPlayerAnim;

    /// <summary>
    /// Role and fairy ids are stored as numeric strings. Load defaults both to "0", and
    /// SetRoleInformation parses RoleID with int.Parse, so a non-numeric value throws
    /// FormatException. RoleID also prefixes the per-role attribute keys that Role reads and
    /// writes.
    /// </summary>
    public static string RoleID;
    public static string FairyID;

    public static int MainPlayerID = 0;


    /// <summary>
    /// The level count is 4, one more than the length of treasurenum. Level 4 has a single start
    /// point in StartPosition and no treasure slot.
    /// </summary>
    public static int LvNum=4;
    /// <summary>
    /// Holds one treasure count per level, indexed by CurrentLV - 1, so it covers levels 1 to 3.
    /// Load fills it from the keys TreasureNum1 to TreasureNum3.
    /// </summary>
    public static int[] treasurenum = new int[3];

    /// <summary>
    /// Nothing in this file saves or loads these lists or LSMagicNum.
    /// </summary>
    public static List<string> LsMapPiece = new List<string>();
    public static List<string> LsTreasure = new List<string>();
    public static int LSMagicNum = 0;

    /// <summary>
    /// Counts how many of the keys Role0 through Role12 exist in PlayerPrefs, so the result ranges
    /// from 0 to 13. Only the presence of a key matters, not its stored value.
    /// </summary>
    public static int RoleNum
    {
        get
        {
            // The count is built in the shared static field num, which is reset to 0 on each read,
            // so every read of RoleNum also overwrites num.
            num = 0;
            for (int i = 0; i < 13; i++)
            {
                if (PlayerPrefs.HasKey("Role"+i.ToString()))
                {
                    num++;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// Scratch counter written by the RoleNum getter; it holds the last computed count.
    /// </summary>
    public static int num;

   /// <summary>
   /// Encoded attribute strings read by Role.CheckAttribute. Each is one style letter, then one
   /// level digit, then the id digits. For example, "A23" means style A, level 2, id 3.
   /// </summary>
   public static List<string> CurrentAttribute = new List<string>();
   /// <summary>
   /// Holds the skill chosen by an S attribute: x is the skill id and y its level. Save casts both
   /// to int, and ClearExtraAttribute resets the vector to zero.
   /// </summary>
   public static Vector2 SkillInfo;

   /// <summary>
   /// Bonuses summed by Role.SetExtraAttribute and applied by Role's getters. ExtraDamage and
   /// ExtraCrit are flat additions. ExtraRate is a percentage that divides the base rate.
   /// ExtraCritDamage is counted in hundredths added to the crit multiplier.
   /// </summary>
   public static int ExtraDamage = 0;
   public static int ExtraCrit = 0;
   public static int ExtraRate = 0;
   public static int ExtraCritDamage = 0;

   /// <summary>
   /// ExtraHp, ExtraMagic and ExtraOriginalMagic are flat additions. ExtraRecoverMagic is a
   /// percentage that divides the base recover value, so 100 halves it.
   /// </summary>
   public static int ExtraHp =0;
   public static int ExtraMagic = 0;
   public static int ExtraRecoverMagic = 0;
   public static int ExtraOriginalMagic = 0;

   /// <summary>
   /// Id from the last C attribute applied, or 0 when there is none. Save and Load use the key
   /// "SpecialSkill" for it.
   /// </summary>
   public static int SpecilSkill = 0;

    public static int SaveID;

    /// <summary>
    /// Result holder for StartPosition. For a level outside 1 to 4 it is returned unchanged from
    /// the previous call, or as the zero vector if it was never set.
    /// </summary>
    public static Vector3 pos;
    public static Vector3 LSStartPosition;


    /// <summary>
    /// Picks the player spawn point for ChooseLVCtrl.CurrentLV. For levels 1 to 3, the saved
    /// UnLockNum (default 0) decides: one point once it has reached the current level, another
    /// point before that. Level 4 has a single point.
    /// </summary>
    public static Vector3 StartPosition()
    {
        switch (ChooseLVCtrl.CurrentLV)
        {
            case 1:
                // Example: with CurrentLV 1 and no UnLockNum key, the read gives 0 and 0 >= 1
                // fails, so the else point is used. Once UnLockNum is 1 or more, the first point
                // is chosen.
                if (PlayerPrefs.GetInt("UnLockNum",0)>=ChooseLVCtrl.CurrentLV)
	                {
                        pos = new Vector3(47.46f, -0.4f, 0);
	                }
                else
                {
                        pos = new Vector3(-45.3f, -3f, 0);
                }
                break;
            case 2:
                // Example: CurrentLV 2 with UnLockNum 1 fails the test (1 >= 2 is false), so the
                // second point is used even though level 1 is unlocked.
                if (PlayerPrefs.GetInt("UnLockNum", 0) >= ChooseLVCtrl.CurrentLV)
                {
                    pos = new Vector3(0.21f, -0.51f, 0);
                }
                else
                {
                    pos = new Vector3(-61.62f, 13.14f, 0);
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("UnLockNum", 0) >= ChooseLVCtrl.CurrentLV)
                {
                    pos = new Vector3(32.14f, 3.9f, 0);
                }
                else
                {
                    pos = new Vector3(-9.29f, -32.14f, 0);
                }
                break;
            // Level 4 ignores UnLockNum.
            case 4:
                pos = new Vector3(-4.83f, -0.84f, 0);
                break;
        }

        // There is no default case, so any other level returns whatever pos held before.
        return pos;
    }

    /// <summary>
    /// Backing fields for the counter properties below. Assigning them directly skips both the
    /// PlayerPrefs write and the event.
    /// </summary>
    public static int sendnum;
    public static int mappiece;
    public static int Lslightnum;
    public static int lightnum;
    public static int savepointnum;

    /// <summary>
    /// Treasure count for the current level. CurrentLV must be 1 to 3 here, because level 4 would
    /// index past the three-element array and throw IndexOutOfRangeException, both on get and on
    /// set.
    /// </summary>
    public static int TreasureNum 
    {
        get
        {
            return treasurenum[ChooseLVCtrl.CurrentLV - 1];
        }
        set
        {
            // Updates memory, then writes the key TreasureNum plus the level number, which is the
            // key Load reads back, then raises check event 6. Example: level 2 writes
            // "TreasureNum2" and index 1.
            treasurenum[ChooseLVCtrl.CurrentLV - 1] = value;

            PlayerPrefs.SetInt("TreasureNum" + ChooseLVCtrl.CurrentLV, value);
            GameEventManager.TriggerCheckData(6);
        }
    }

    /// <summary>
    /// SendNum stores the value, writes it to PlayerPrefs under its own key and then raises check
    /// code 2, so listeners see the new value both in memory and in PlayerPrefs.
    /// </summary>
    public static int SendNum
    {
        get
        {
            return sendnum;
        }
        set
        {
            sendnum = value;
            PlayerPrefs.SetInt("SendNum", value);
            GameEventManager.TriggerCheckData(2);
        }
    }

    /// <summary>
    /// Raises TriggerCheckKey before writing PlayerPrefs. A handler that reads the MapPiece key
    /// during the event therefore gets the previously stored value, while mappiece already holds
    /// the new one.
    /// </summary>
    public static int MapPiece
    {
        get
        {
            return  mappiece;
        }
        set
        {
            mappiece = value;
            GameEventManager.TriggerCheckKey();
            PlayerPrefs.SetInt("MapPiece", value);
        }
    }

    /// <summary>
    /// Raises two check codes, 3 and 5, and writes nothing to PlayerPrefs. Load therefore does not
    /// restore this value, and it starts at 0 each session.
    /// </summary>
    public static int LsLightNum
    {
        get
        {
            return Lslightnum;
        }
        set
        {
            Lslightnum = value;
            GameEventManager.TriggerCheckData(3);
            GameEventManager.TriggerCheckData(5);
        }
    }

    /// <summary>
    /// Writes the key LightNum and raises check code 0.
    /// </summary>
    public static int LightNum
    {
        get
        {
            return lightnum;
        }
        set
        {
            lightnum = value;
            PlayerPrefs.SetInt("LightNum", value);
            GameEventManager.TriggerCheckData(0);
        }
    }
    /// <summary>
    /// Writes the key SavePointNum and raises check code 1.
    /// </summary>
    public static int SavePointNum
    {
        get
        {
            return savepointnum;
        }
        set
        {
            savepointnum = value;
            PlayerPrefs.SetInt("SavePointNum", value);
            GameEventManager.TriggerCheckData(1);
        }
    }

    /// <summary>
    /// Writes the selected ids, plot and help progress, the skill and every bonus field to
    /// PlayerPrefs. The counter properties write themselves on each set, so they are not written
    /// here. Load reads back the same keys.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetString("RoleID", RoleID);
        PlayerPrefs.SetString("FairyID", FairyID);
        PlayerPrefs.SetInt("PlotID", PlotManager.PlotID);
        PlayerPrefs.SetInt("HelpID", TeachCtrl.CurrentHelpID);
        // SkillInfo is a float Vector2 and the cast drops any fractional part. SetExtraAttribute
        // only ever stores parsed integers in it.
        PlayerPrefs.SetInt("SkillID", (int)SkillInfo.x);
        PlayerPrefs.SetInt("SkillLV", (int)SkillInfo.y);
        PlayerPrefs.SetInt("ExtraDamage", ExtraDamage);
        PlayerPrefs.SetInt("ExtraCrit", ExtraCrit);
        PlayerPrefs.SetInt("ExtraRate", ExtraRate);
        PlayerPrefs.SetInt("ExtraCritDamage", ExtraCritDamage);
        PlayerPrefs.SetInt("ExtraHp", ExtraHp);
        PlayerPrefs.SetInt("ExtraMagic", ExtraMagic);
        PlayerPrefs.SetInt("ExtraRecoverMagic", ExtraRecoverMagic);
        PlayerPrefs.SetInt("ExtraOriginalMagic", ExtraOriginalMagic);
        PlayerPrefs.SetInt("SpecialSkill", SpecilSkill);
    }

    /// <summary>
    /// Restores what Save and the counter setters wrote, with defaults for a fresh profile: ids
    /// "0", SendNum 3, everything else 0. RoleInfo is rebuilt before the bonuses are read. The
    /// bonuses only take effect when Role's getters run, so the order of these two groups does not
    /// change the stats that are read.
    /// </summary>
    public static void Load()
    {
        RoleID=PlayerPrefs.GetString("RoleID", "0");
        FairyID = PlayerPrefs.GetString("FairyID", "0");
        // SetRoleInformation parses RoleID, so a stored id that is not an integer throws
        // FormatException here and the rest of Load does not run.
        SetRoleInformation(RoleID);
        SetFairyInfo(FairyID);
        // Treasure counts go straight into the array rather than through TreasureNum, because that
        // setter indexes by the current level and raises event 6. The key TreasureNum1 fills index
        // 0.
        for (int i = 0; i < treasurenum.Length; i++)
        {
            treasurenum[i] = PlayerPrefs.GetInt("TreasureNum"+(i+1).ToString(), 0);
        }
        // These go through the properties, so each load also rewrites the key and raises the
        // matching event, in this order: code 0, code 1, code 2, then TriggerCheckKey.
        LightNum = PlayerPrefs.GetInt("LightNum",0);
        SavePointNum = PlayerPrefs.GetInt("SavePointNum",0);
        // A profile without a SendNum key starts with 3.
        SendNum = PlayerPrefs.GetInt("SendNum", 3);
        MapPiece = PlayerPrefs.GetInt("MapPiece", 0);

        // Plot and help progress are stored in PlotManager and TeachCtrl and written back by Save.
        PlotManager.PlotID = PlayerPrefs.GetInt("PlotID", 0);
        TeachCtrl.CurrentHelpID=PlayerPrefs.GetInt("HelpID", 0);


        // Restores the skill id and level that Save wrote as integers.
        SkillInfo.x = PlayerPrefs.GetInt("SkillID",0);
        SkillInfo.y = PlayerPrefs.GetInt("SkillLV", 0);

        // These are the bonus totals from the last Save. A later CheckAttribute zeroes them and
        // recomputes them from CurrentAttribute.
        ExtraDamage = PlayerPrefs.GetInt("ExtraDamage", 0);
        ExtraCrit = PlayerPrefs.GetInt("ExtraCrit", 0);
        ExtraRate = PlayerPrefs.GetInt("ExtraRate", 0);
        ExtraCritDamage = PlayerPrefs.GetInt("ExtraCritDamage", 0);

        ExtraHp = PlayerPrefs.GetInt("ExtraHp", 0);
        ExtraMagic = PlayerPrefs.GetInt("ExtraMagic", 0);
        ExtraRecoverMagic = PlayerPrefs.GetInt("ExtraRecoverMagic", 0);
        ExtraOriginalMagic = PlayerPrefs.GetInt("ExtraOriginalMagic", 0);

        SpecilSkill = PlayerPrefs.GetInt("SpecialSkill", 0);
    }

    /// <summary>
    /// Static struct field, so calls such as RoleInfo.Set modify the stored value in place. Copying
    /// it into a local gives an independent copy whose changes do not reach RoleInfo.
    /// </summary>
    public static Role RoleInfo;

    /// <summary>
    /// Fills RoleInfo with base stats for role ids 0 to 12. The arguments are, in order: slot
    /// count, four slot styles, hp, magic, original magic, recover magic, damage, crit, rate and
    /// crit damage. Ids outside 0 to 12 fall to the default case and leave RoleInfo as it was.
    /// </summary>
    public static void SetRoleInformation(string id)
    {
        switch (int.Parse(id))
        {
            // Roles with a slot count of 3 pass string.Empty as the fourth style, so
            // AttributeStyle still gets four entries.
            case 0:
                RoleInfo.Set
                    (3,"S", "A", "B", string.Empty,3,3,3,1,10,10,0.4f,1.5f);
                break;
            // Matches role 0 except for a base crit of 5 instead of 10.
            case 1:
                RoleInfo.Set
                    (3,"S", "A", "B", string.Empty, 3, 3, 3, 1, 10, 5, 0.4f, 1.5f);
                break;
            case 2:
                RoleInfo.Set
                    (3, "S", "A", "B", string.Empty, 2, 4, 3, 1, 12, 6, 0.4f, 1.5f);
                break;
            case 3:
                RoleInfo.Set
                    (3, "S", "A", "B", string.Empty, 3, 4, 3, 0.8f, 10, 8, 0.4f, 1.5f);
                break;
            case 4:
                RoleInfo.Set
                    (3, "A", "B", "C", string.Empty, 3, 4, 4, 1, 10, 10, 0.3f, 1.5f);
                break;
            case 5:
                RoleInfo.Set
                    (3, "S", "B", "C", string.Empty, 4, 4, 3, 0.9f, 12, 10, 0.35f, 1.8f);
                break;
            case 6:
                // Role 6 uses all four slots, and its fourth slot has style C, which
                // SetExtraAttribute maps to SpecilSkill.
                RoleInfo.Set
                    (4, "S", "A", "B", "C", 4, 5, 3, 0.8f, 10, 12, 0.35f, 1.8f);
                break;
            case 7:
                RoleInfo.Set
                    (4, "S", "A", "A", "C", 5, 5, 4, 0.9f, 8, 8, 0.5f, 2f);
                break;
            case 8:
                RoleInfo.Set
                    (3, "A", "B", "C", string.Empty, 3, 5, 4, 0.8f, 15, 15, 0.3f, 2f);
                break;
            case 9:
                RoleInfo.Set
                    (4, "S", "A", "B", "C", 4, 5, 4, 0.8f, 15, 15, 0.3f, 1.8f);
                break;
            // Example with role 10: base damage 18 plus ExtraDamage 10 from an A id-1 level-3
            // attribute gives 28, which Damage clamps to 25.
            case 10:
                RoleInfo.Set
                    (4, "S", "A", "A", "C", 5, 6, 5, 0.6f, 18, 20, 0.3f, 2f);
                break;
            case 11:
                RoleInfo.Set
                    (4, "S", "A", "B", "C", 4, 6, 5, 0.7f, 18, 20, 0.25f, 2f);
                break;
            case 12:
                // Role 12 has the highest base crit damage, 2.5. With ExtraCritDamage 60 it would
                // reach 3.1, which CritDamage reads as 3.
                RoleInfo.Set
                    (4, "A", "A", "B", "C", 4, 6, 4, 0.5f, 16, 25, 0.4f, 2.5f);
                break;
            default:
                break;
        }
    }

    public static void SetFairyInfo(string id)
    {

    }

    /// <summary>
    /// Per-role stats and attribute slots. Raw base values sit in the lowercase fields. The
    /// capitalized properties return them combined with GameData's Extra* bonuses and clamped,
    /// while their setters store the raw value without clamping.
    /// </summary>
    public struct Role
    {
        /// <summary>
        /// Slot count in use, 3 or 4 in SetRoleInformation. Before Set runs, AttributeStyle is null
        /// and GetCurrentAttributeText would throw NullReferenceException.
        /// </summary>
        public int AttributeNum;
        public string[] AttributeStyle;//类型
        

        /// <summary>
        /// Adds ExtraHp and clamps to 0..8 on read. Example: base 3 with ExtraHp 3 gives 6, and
        /// base 6 with ExtraHp 3 gives 9, read as 8.
        /// </summary>
        public int HP
        {
            get
            {
                return Mathf.Clamp(hp + ExtraHp, 0, 8);
            }
            set
            {
                hp = value;
            }
        }

        /// <summary>
        /// Adds ExtraMagic and clamps to 0..8 on read. Example: base 5 with ExtraMagic 2 gives 7.
        /// </summary>
        public int Magic
        {
            get
            {
                return Mathf.Clamp(magic + ExtraMagic, 0, 8);
            }
            set
            {
                magic = value;
            }
        }

        /// <summary>
        /// Adds ExtraOriginalMagic and clamps to 0..8 on read.
        /// </summary>
        public int OriginalMagic
        {
            get
            {
                return Mathf.Clamp(originalmagic + ExtraOriginalMagic, 0, 8);
            }
            set
            {
                originalmagic = value;
            }
        }

        /// <summary>
        /// Divides the base value by 1 + ExtraRecoverMagic/100, so larger bonuses make the value
        /// smaller, then clamps it to 0.4..2. Example: base 1 with ExtraRecoverMagic 100 gives 1/2
        /// = 0.5. Base 0.5 with 40 gives about 0.357, which is raised to 0.4.
        /// </summary>
        public float RecoverMagic
        {
            get
            {
                return Mathf.Clamp(recovermagic/(1+ExtraRecoverMagic/100f), 0.4f, 2);
            }
            set
            {
                recovermagic = value;
            }

        }

        /// <summary>
        /// Adds ExtraDamage and clamps to 0..25 on read.
        /// </summary>
        public int Damage
        {
            get
            {
                return Mathf.Clamp(damage + ExtraDamage, 0, 25);
            }
            set
            {
                damage = value;
            }
        }

        /// <summary>
        /// Adds ExtraCrit and clamps to 0..60 on read. Example: base 20 with an A id-2 level-3
        /// attribute (+45) gives 65, read as 60.
        /// </summary>
        public int Crit
        {
            get
            {
                return Mathf.Clamp(crit + ExtraCrit,0,60);
            }
            set
            {
                crit = value;
            }
        }

        /// <summary>
        /// Divides the base by 1 + ExtraRate/100, then clamps to 0.15..1. Example: base 0.4 with
        /// ExtraRate 80 gives 0.4/1.8, about 0.222. With ExtraRate 180 it gives about 0.143, which
        /// is raised to 0.15.
        /// </summary>
        public float Rate
        {
            get
            {
                return Mathf.Clamp(rate/(1+ExtraRate/100f), 0.15f, 1);
            }
            set
            {
                rate = value;
            }
        }

        /// <summary>
        /// Adds ExtraCritDamage as hundredths, then clamps to 0..3. Example: base 1.5 with
        /// ExtraCritDamage 40 gives 1.9. Base 2.5 with 100 gives 3.5, read as 3.
        /// </summary>
        public float CritDamage
        {
            get
            {
                return Mathf.Clamp(critdamage+ExtraCritDamage/100f, 0, 3);
            }
            set
            {
                critdamage = value;
            }
        }

        /// <summary>
        /// Raw base values as passed to Set. Read them through the properties to get stats adjusted
        /// by bonuses and clamped.
        /// </summary>
        public int hp;
        public int magic;
        public int originalmagic;
        public float recovermagic;
        public int damage;
        public int crit;
        public float rate;
        public float critdamage;

        /// <summary>
        /// Overwrites only the four combat base values through their setters, leaving hp, magic and
        /// the slots unchanged.
        /// </summary>
        public void SetFairy(int Sdamage,int Scrit,float Srate,float Scritdamage)
        {
            Damage = Sdamage;
            Crit=Scrit;
            Rate=Srate;
            CritDamage=Scritdamage;
        }

        /// <summary>
        /// Replaces every base value and allocates a fresh four-entry AttributeStyle array. Values
        /// are stored raw; clamping and bonuses apply only when the properties are read.
        /// </summary>
        public void Set(int attr,string style0, string style1, string style2, string style3, int Shp, int Smagic, int Soriginalmagic, float Srecovermagic, int Sdamage,int Scrit, float Srate, float Scritdamage)
        {
            AttributeStyle = new string[4];
            AttributeNum = attr;
            AttributeStyle[0] = style0;
            AttributeStyle[1] = style1;
            AttributeStyle[2] = style2;
            AttributeStyle[3] = style3;
            HP = Shp;
            Magic = Smagic;
            OriginalMagic = Soriginalmagic;
            RecoverMagic = Srecovermagic;
            Damage = Sdamage;
            Crit = Scrit; 
            Rate = Srate;
            CritDamage = Scritdamage;
        }

        public void SetAttribute(int ID,int lv,int id)
        {
            // Stores the level and attribute id for slot ID of the current role under keys built
            // from RoleID. For example, RoleID "3" and slot 2 give the keys 3AttributeLv2 and
            // 3Attribute2. GetAttributeLv and GetAttributeID read the same keys, so changing
            // RoleID switches to another role's slots.
            PlayerPrefs.SetInt(GameData.RoleID.ToString()+"AttributeLv" + ID.ToString(), lv);
            PlayerPrefs.SetInt(GameData.RoleID.ToString()+"Attribute" + ID.ToString(), id);
        }

        public int GetAttributeLv(int id)
        {
            // A slot that was never saved reads as level 1.
            return PlayerPrefs.GetInt(GameData.RoleID.ToString()+"AttributeLv" + id.ToString(), 1);
        }

        public string GetCurrentAttributeText(int ID)
        {
            // ID must be 0..3 to index AttributeStyle. A slot that was never saved has level 1 and
            // id 0, which yields the fixed id-0 text whatever its style.
            TextContent = GetAttributeText(AttributeStyle[ID], GetAttributeLv(ID), GetAttributeID(ID));
            return TextContent;
        }

        /// <summary>
        /// Holds the last built text on this struct value. When no case in GetAttributeText
        /// matches, the field is returned unchanged, so the result is the previous text, or null on
        /// a fresh value.
        /// </summary>
        private string TextContent;

        public string GetAttributeText(string style,int lv,int id)
        {
            // Picks localized lines from LanguageManager.Array by attribute id (0..10), style and
            // level (1..3). Each row is indexed by LanguageManager.LanguageID, and multiple lines
            // are joined with newlines. Ids outside 0..10 and levels outside 1..3 assign nothing.
            switch (id)
            {
                case 0:
                    // Id 0 gives one fixed entry whatever the style and level.
                    TextContent = LanguageManager.Array[43][LanguageManager.LanguageID];
                    break;
                case 1:
                    if (style == "S")
                    {
                        // For style S, each level repeats the lines of the lower levels and adds
                        // one more, so level 3 shows three lines.
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[65][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[65][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[66][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[65][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[66][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[67][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "A")
                    {
                        // For style A, each level shows only its own single entry.
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[78][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[79][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[80][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[96][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[97][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[98][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        // Any style other than S, A or B, such as C or the empty fourth slot, gets
                        // one entry per id that does not depend on level for ids 1 to 7, and
                        // string.Empty for ids 8 to 10.
                        TextContent = LanguageManager.Array[110][LanguageManager.LanguageID];
                    }
                    break;
                case 2:
                    if (style == "S")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[68][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[68][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[69][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[68][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[69][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[70][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[82][LanguageManager.LanguageID];
                                // Level 1 uses entry 82 and level 2 entry 84, so entry 83 is
                                // skipped here.
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[84][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[85][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[99][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[100][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[101][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else

                            TextContent = LanguageManager.Array[111][LanguageManager.LanguageID];
                    

                    break;
                case 3:
                    if (style == "S")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[71][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[71][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[72][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[71][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[72][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[73][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[87][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[89][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[90][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[103][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[105][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[106][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        TextContent = LanguageManager.Array[112][LanguageManager.LanguageID];
                    }
                    break;
                case 4:
                    if (style == "S")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[74][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[74][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[75][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[74][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[75][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[76][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[92][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[94][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[95][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[107][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[108][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[109][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        TextContent = LanguageManager.Array[113][LanguageManager.LanguageID];
                    }
                    break;
                case 5:
                    if (style == "S")
                    {
                        // From id 5 on, style S gets string.Empty, while styles A and B join two
                        // entries for each level.
                        TextContent = string.Empty;
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                // Example: A, level 1, id 5 joins entries 77 and 81 with a
                                // newline.
                                TextContent = LanguageManager.Array[77][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[81][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[78][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[83][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[79][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[84][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[96][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[99][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[97][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[99][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[97][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[100][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        TextContent = LanguageManager.Array[114][LanguageManager.LanguageID];
                    }
                    break;
                case 6:
                    if (style == "S")
                    {
                        TextContent = string.Empty;
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[77][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[91][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[78][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[92][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[79][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[93][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[96][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[102][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[96][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[103][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[97][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[104][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        TextContent = LanguageManager.Array[115][LanguageManager.LanguageID];
                    }
                    break;
                case 7:
                    if (style == "S")
                    {
                        TextContent = string.Empty;
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[77][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[86][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[78][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[87][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[79][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[88][LanguageManager.LanguageID]; ;
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[96][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[107][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[96][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[108][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[97][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[108][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        TextContent = LanguageManager.Array[116][LanguageManager.LanguageID];
                    }
                    break;
                case 8:
                    if (style == "S")
                    {
                        TextContent = string.Empty;
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[81][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[91][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[83][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[92][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[84][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[93][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[99][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[102][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[99][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[103][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[100][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[104][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        // Ids 8 to 10 give string.Empty for styles other than S, A and B.
                        TextContent = string.Empty;
                    }
                    break;
                case 9:
                    if (style == "S")
                    {
                        TextContent = string.Empty;
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[81][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[86][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[83][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[87][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[84][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[88][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[99][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[107][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[99][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[108][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[100][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[108][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        TextContent = string.Empty;
                    }
                    break;
                case 10:
                    if (style == "S")
                    {
                        TextContent = string.Empty;
                    }
                    else if (style == "A")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[86][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[91][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[87][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[92][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[88][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[93][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else if (style == "B")
                    {
                        switch (lv)
                        {
                            case 1:
                                TextContent = LanguageManager.Array[102][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[107][LanguageManager.LanguageID];
                                break;
                            case 2:
                                TextContent = LanguageManager.Array[103][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[107][LanguageManager.LanguageID];
                                break;
                            case 3:
                                TextContent = LanguageManager.Array[104][LanguageManager.LanguageID] + "\n" + LanguageManager.Array[108][LanguageManager.LanguageID];
                                break;
                        }
                    }
                    else
                    {
                        TextContent = string.Empty;
                    }
                    break;
                default:
                    break;
            }
            // Returns the field, so an id or level that matched no case yields the text from the
            // previous call.
            return TextContent;
        }

        public int GetAttributeID(int id)
        {
            // Reads the attribute id saved for slot id of the current role, or 0 if it was never
            // set.
            return PlayerPrefs.GetInt(GameData.RoleID.ToString()+"Attribute" + id.ToString(), 0);
        }

        public void CheckAttribute()
        {
            // Rebuilds every shared bonus from GameData.CurrentAttribute by zeroing them first and
            // then adding each entry's effect. Without the reset, repeated calls would stack the
            // bonuses. Entries add up, so two "A11" strings give ExtraDamage 8, while S and C
            // entries overwrite each other, so the last one wins. An empty list leaves all bonuses
            // at zero.
            ClearExtraAttribute();
            for (int i = 0; i < GameData.CurrentAttribute.Count; i++)
            {
                SetExtraAttribute(GameData.CurrentAttribute[i]);
            }
        }

        /// <summary>
        /// Scratch fields for the entry being parsed.
        /// </summary>
        private int attrilv;
        private int attriid;
        private string attristyle;
        private void SetExtraAttribute(string AttrInfo)
        {
           // Decodes one entry: the first character is the style, the second the level, and the
           // rest the id. Example "B110": style B, level 1, id 10, which adds 20 to
           // ExtraRecoverMagic and 1 to ExtraOriginalMagic. Only one level digit is read. A string
           // shorter than three characters, or non-digits where numbers are expected, throws
           // during parsing.
           attristyle = AttrInfo.Substring(0, 1);
            attrilv = int.Parse(AttrInfo.Substring(0, 2).Remove(0, 1));
            attriid = int.Parse(AttrInfo.Remove(0, 2));
            // S entries set the skill id and level directly, replacing any earlier S entry.
            if (AttrInfo.Substring(0, 1) == "S")
            {
                GameData.SkillInfo.x = attriid;
                GameData.SkillInfo.y = attrilv;
            }
            else if (attristyle == "A")
            {
                // A ids 1 to 4 raise one combat bonus each, and ids 5 to 10 split smaller steps
                // between two bonuses. An unknown id or level adds nothing.
                switch (attriid)
                {
                    case 1:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraDamage +=4;
                                break;
                            case 2:
                                GameData.ExtraDamage += 6;
                                break;
                            case 3:
                                GameData.ExtraDamage += 10;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 2:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraCrit += 15;
                                break;
                            case 2:
                                GameData.ExtraCrit += 30;
                                break;
                            case 3:
                                GameData.ExtraCrit += 45;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 3:
                        switch (attrilv)
                        {
                            case 1:
                                // Example: level 1 adds 40, so a base rate of 0.4 reads as
                                // 0.4/1.4, about 0.286.
                                GameData.ExtraRate += 40;
                                break;
                            case 2:
                                GameData.ExtraRate += 80;
                                break;
                            case 3:
                                GameData.ExtraRate += 100;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 4:
                        switch (attrilv)
                        {
                            case 1:
                                // Example: level 2 adds 80, so a base crit damage of 1.5 reads as
                                // 2.3.
                                GameData.ExtraCritDamage += 40;
                                break;
                            case 2:
                                GameData.ExtraCritDamage += 80;
                                break;
                            case 3:
                                GameData.ExtraCritDamage += 100;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 5:
                        switch (attrilv)
                        {
                            case 1:
                                // Example: level 1 with base damage 10 and base crit 10 gives
                                // Damage 12 and Crit 20.
                                GameData.ExtraDamage += 2;
                                GameData.ExtraCrit += 10;
                                break;
                            case 2:
                                GameData.ExtraDamage += 4;
                                GameData.ExtraCrit += 20;
                                break;
                            case 3:
                                GameData.ExtraDamage += 6;
                                GameData.ExtraCrit += 30;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 6:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraDamage += 2;
                                GameData.ExtraCritDamage += 20;
                                break;
                            case 2:
                                GameData.ExtraDamage += 4;
                                GameData.ExtraCritDamage += 40;
                                break;
                            case 3:
                                GameData.ExtraDamage += 6;
                                GameData.ExtraCritDamage += 60;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 7:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraDamage += 2;
                                GameData.ExtraRate += 20;
                                break;
                            case 2:
                                GameData.ExtraDamage += 4;
                                GameData.ExtraRate += 40;
                                break;
                            case 3:
                                GameData.ExtraDamage += 6;
                                GameData.ExtraRate += 60;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 8:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraCritDamage += 20;
                                GameData.ExtraCrit += 10;
                                break;
                            case 2:
                                GameData.ExtraCritDamage += 40;
                                GameData.ExtraCrit += 20;
                                break;
                            case 3:
                                GameData.ExtraCritDamage += 60;
                                GameData.ExtraCrit += 30;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 9:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraRate += 20;
                                GameData.ExtraCrit += 10;
                                break;
                            case 2:
                                GameData.ExtraRate += 40;
                                GameData.ExtraCrit += 20;
                                break;
                            case 3:
                                GameData.ExtraRate += 60;
                                GameData.ExtraCrit += 30;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 10:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraRate += 20;
                                GameData.ExtraCritDamage += 20;
                                break;
                            case 2:
                                GameData.ExtraRate += 40;
                                GameData.ExtraCritDamage += 40;
                                break;
                            case 3:
                                GameData.ExtraRate += 60;
                                GameData.ExtraCritDamage += 60;
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (attristyle == "B")
            {
                // B ids 1 to 4 raise one of hp, magic, recover or original magic, and ids 5 to 10
                // combine two of them in smaller steps. An unknown id or level adds nothing.
                switch (attriid)
                {
                    case 1:
                        switch (attrilv)
                        {
                            case 1:
                                // Example: level 3 adds 3, so a role with base hp 3 reads HP 6.
                                GameData.ExtraHp += 1;
                                break;
                            case 2:
                                GameData.ExtraHp += 2;
                                break;
                            case 3:
                                GameData.ExtraHp += 3;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 2:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraMagic += 1;
                                break;
                            case 2:
                                GameData.ExtraMagic += 2;
                                break;
                            case 3:
                                GameData.ExtraMagic += 3;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 3:
                        switch (attrilv)
                        {
                            case 1:
                                // Example: level 3 adds 100, so a base recover of 1 makes
                                // RecoverMagic read 1/(1+1) = 0.5.
                                GameData.ExtraRecoverMagic += 40;
                                break;
                            case 2:
                                GameData.ExtraRecoverMagic += 80;
                                break;
                            case 3:
                                GameData.ExtraRecoverMagic += 100;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 4:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraOriginalMagic += 1;
                                break;
                            case 2:
                                GameData.ExtraOriginalMagic += 2;
                                break;
                            case 3:
                                GameData.ExtraOriginalMagic += 3;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 5:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraHp += 1;
                                GameData.ExtraMagic += 1;
                                break;
                            case 2:
                                GameData.ExtraHp += 2;
                                GameData.ExtraMagic += 1;
                                break;
                            case 3:
                                // Level 3 raises both values by 2; level 2 raises only hp over
                                // level 1.
                                GameData.ExtraHp += 2;
                                GameData.ExtraMagic += 2;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 6:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraHp += 1;
                                GameData.ExtraRecoverMagic += 20;
                                break;
                            case 2:
                                GameData.ExtraHp += 1;
                                GameData.ExtraRecoverMagic += 40;
                                break;
                            case 3:
                                GameData.ExtraHp += 2;
                                GameData.ExtraRecoverMagic += 60;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 7:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraHp += 1;
                                GameData.ExtraOriginalMagic+=1;
                                break;
                            case 2:
                                GameData.ExtraHp += 1;
                                GameData.ExtraOriginalMagic += 2;
                                break;
                            case 3:
                                GameData.ExtraHp += 2;
                                GameData.ExtraOriginalMagic += 2;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 8:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraMagic += 1;
                                GameData.ExtraRecoverMagic += 20;
                                break;
                            case 2:
                                GameData.ExtraMagic += 1;
                                GameData.ExtraRecoverMagic += 40;
                                break;
                            case 3:
                                GameData.ExtraMagic += 2;
                                GameData.ExtraRecoverMagic += 60;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 9:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraMagic += 1;
                                GameData.ExtraOriginalMagic += 1;
                                break;
                            case 2:
                                GameData.ExtraMagic += 1;
                                GameData.ExtraOriginalMagic += 2;
                                break;
                            case 3:
                                GameData.ExtraMagic += 2;
                                GameData.ExtraOriginalMagic += 2;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 10:
                        switch (attrilv)
                        {
                            case 1:
                                GameData.ExtraRecoverMagic += 20;
                                GameData.ExtraOriginalMagic += 1;
                                break;
                            case 2:
                                GameData.ExtraRecoverMagic += 40;
                                GameData.ExtraOriginalMagic += 1;
                                break;
                            case 3:
                                GameData.ExtraRecoverMagic += 60;
                                GameData.ExtraOriginalMagic += 2;
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (attristyle == "C")
            {
                // C entries only record the id, overwriting any earlier C entry. The level digit
                // is parsed but not used.
                GameData.SpecilSkill = attriid;
            }

        }

        private void ClearExtraAttribute()
        {
            // Resets every value that SetExtraAttribute changes, so CheckAttribute starts from
            // zero. This also discards the bonus values Load read from PlayerPrefs.
            GameData.SkillInfo = Vector2.zero;
            GameData.ExtraDamage = 0;
            GameData.ExtraCrit = 0;
            GameData.ExtraRate = 0;
            GameData.ExtraCritDamage = 0;
            GameData.ExtraHp = 0;
            GameData.ExtraMagic = 0;
            GameData.ExtraRecoverMagic = 0;
            GameData.ExtraOriginalMagic = 0;
            GameData.SpecilSkill = 0;
        }
    }

}
