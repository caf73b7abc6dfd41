/*
 * Represents one unit slot of an army as a UI element whose state is saved in PlayerPrefs under a
 * key built from YP.getGameObjectPath of its transform. jiangling_index selects a 1-based row of
 * Excel.sheet0 that supplies name, troop type, base stats and star range, and stats grow 10% per
 * level. The setters for level, exp, bing and star both save values and refresh the bound Text
 * fields. bing_total is read back from bing_txt's text rather than PlayerPrefs. init and load set
 * jiangling_index first because every other property reads that row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BuduiItem : MonoBehaviour {
    public GameObject effect_start5;
    public List<Sprite> logo_bingzhong_sprites;
    public Image logo_bingzhong;
    public Text jiangling_txt;
    public Text level_txt;
    public Text exp_txt;
    public Text star_txt;
    public Text bing_txt;
    public GameObject failBG;

    public ZhuangbeiItem need_weapon;
    public ZhuangbeiItem need_shield;
    public ZhuangbeiItem weapon;
    public ZhuangbeiItem shield;
    public Text attack_txt;
    public Text defend_txt;

    public GongFang gongFang;
    private string key {
        get {
            return "BuduiItem"+YP.getGameObjectPath(transform);
        }
    }

    /// <summary>
    /// Player units are recognized only by the key containing playerjundui, so this depends on what
    /// getGameObjectPath returns for this transform.
    /// </summary>
    public bool isplayer {
        get {
            return key.Contains("playerjundui");
        }
    }

    /// <summary>
    /// 武将信息
    /// </summary>
    /// <value>The jiangling index.</value>
    public int jiangling_index {
        get {
            return PlayerPrefs.GetInt(key+"jiangling_index", 0);
        }
        // Zero marks an empty slot: the object is hidden and no row lookup happens. Nonzero values
        // read sheet0 at value-1, so index 1 is datas[0].
        set {
            PlayerPrefs.SetInt(key+"jiangling_index", value);
            gameObject.SetActive(value>0);
            if (value == 0) {
                return;
            }
            jiangling_txt.text = jiangling_rowdata.col_2;
            logo_bingzhong.sprite = logo_bingzhong_sprites[bingzhong - 1];
            effect_start5.SetActive(minStar == 5);
        }
    }
    public Excel.sheet0_RowData jiangling_rowdata {
        get {
            return Excel.sheet0.instanse.datas[jiangling_index-1];
        }
    }
    public int jiangling_wuli {
        get {
            // Example: a base value of 80 at level 3 gives 80 * 1.3 = 104; the cast truncates any
            // fraction.
            return (int)( jiangling_rowdata.col_4  * (1+level*0.1f));
        }
    }
    public int jiangling_zhili {
        get {
            return (int)( jiangling_rowdata.col_5  * (1+level*0.1f));
        }
    }
    public int jiangling_zhengzhi {
        get {
            return (int)(jiangling_rowdata.col_6 * (1+level*0.1f));
        }
    }
    public int jiangling_tonglu {
        get {
            return (int)(jiangling_rowdata.col_7  * (1+level*0.1f));
        }
    }
    public int jiangling_meili {
        get {
            return (int)(jiangling_rowdata.col_8 * (1+level*0.1f));
        }
    }
    /// <summary>
    /// The sum of the five level-scaled stats; BattleControl.onwin uses the difference of two such
    /// sums for recruitment.
    /// </summary>
    public int jiazhi {
        get {
            return jiangling_wuli + jiangling_zhili + jiangling_zhengzhi + jiangling_tonglu + jiangling_meili;
        }
    }
    public int level {
        get {
            return PlayerPrefs.GetInt(key+"level",1);
        }
        // bing_total is recomputed from three stats, and assigning attack and defend to themselves
        // only redraws their texts with values for the new level. The required weapon and shield
        // are also refreshed.
        set {
            PlayerPrefs.SetInt(key+"level",value);
            level_txt.text = value.ToString();
            bing_total = jiangling_wuli + jiangling_zhili + jiangling_tonglu;
            attack = attack;
            defend = defend;

            need_shield.index = need_shield_index;
            need_weapon.index = need_weapon_index;
        }
    }
    public int exp {
        get {
            return PlayerPrefs.GetInt(key+"exp",0);
        }
        set {
            // Reaching the sheet4 threshold for the current level gives exactly one level,
            // discards overflow and refills troops. Example: threshold 100, exp 90, gain 30 gives
            // 120, so the level rises and exp becomes 0.
            if (value >= Excel.sheet4.instanse.datas[level].col_2) {
                level++;
                value = 0;
                FindObjectOfType<TextControl>().addContent(string.Format("{0}升级了，等级为{1}",jiangling_txt.text,level));
                bing = bing_total;
            }
            PlayerPrefs.SetInt(key + "exp", value);
            // After a level-up, the percentage uses the next level's threshold.
            exp_txt.text = string.Format("{0}%",(int)(value*1f/Excel.sheet4.instanse.datas[level].col_2*100));
        }
    }
    public int star {
        get {
            // Defaults to the row's minimum star when nothing is saved.
            return PlayerPrefs.GetInt(key+"star",minStar);
        }
        set {
            PlayerPrefs.SetInt(key + "star", value);
            star_txt.text = value.ToString();
        }
    }
    public int minStar {
        get {
            return jiangling_rowdata.col_10;
        }
    }
    public int maxStar {
        get {
            return jiangling_rowdata.col_11;
        }
    }
    public bool isManxing {
        get {
            return star >= maxStar;
        }
    }
    public int bing_total {
        get {
            return int.Parse(YP.get(bing_txt.text, "\\/(\\d+)"));
        }
        set {
            bing_txt.text = YP.set(bing_txt.text, "\\/\\d+", 0, string.Format("/{0}", value));
        }
    }
    public int bing {
        get {
            return PlayerPrefs.GetInt(key + "bing", bing_total);
        }
        // The value is clamped to 0..bing_total before it is displayed and saved. Reaching 0 shows
        // failBG, which isalive treats as dead. The getter falls back to bing_total when nothing
        // is saved.
        set {
            value = Mathf.Max(0, value);
            value = Mathf.Min(value, bing_total);
            bing_txt.text = YP.set(bing_txt.text, "\\d+", 0, value.ToString());
            PlayerPrefs.SetInt(key + "bing", value);
            failBG.SetActive(value <= 0);
        }
    }
    public int attack {
        get {
            // The setter stores nothing; it only writes the given value into attack_txt. defend
            // likewise comes only from the shield.
            return jiangling_tonglu + weapon.attack;
        }
        set {
            attack_txt.text = value.ToString();
        }
    }
    public int defend {
        get {
            return shield.defend;
        }
        set {
            defend_txt.text = value.ToString();
        }
    }
    /// <summary>
    /// 需要能使用的的最高级的装备
    /// </summary>
    /// <value>The index of the need weapon.</value>
    public int need_weapon_index {
        get
        {
            // Takes the last sheet2 row with col_3 equal to 1, col_13 not above
            // MainUIData.liantie_level and a weapon type matching this troop type, so sheet2's row
            // order decides which row is highest. With no match, find[-1] throws
            // ArgumentOutOfRangeException.
            List<Excel.sheet2_RowData> find = Excel.sheet2.instanse.datas.FindAll(item =>
            item.col_3 == 1 && item.col_13 <= FindObjectOfType<MainUIData>().liantie_level && this.bingzhong == ZhuangbeiItem.getTypeOfWeapon(item));
            return find[find.Count-1].col_1;
        }
    }
    /// <summary>
    /// 能使用的最高级的装备
    /// </summary>
    /// <value>The index of the need shield.</value>
    public int need_shield_index {
        get {
            // Same rule with col_3 equal to 2 and no troop-type check.
            List<Excel.sheet2_RowData> find = Excel.sheet2.instanse.datas.FindAll(item =>
            item.col_3 == 2 && item.col_13 <= FindObjectOfType<MainUIData>().liantie_level);
            return find[find.Count - 1].col_1;
        }
    }
    /// <summary>
    /// 现有装备数
    /// </summary>
    /// <value>The youxian zaozhuangbei.</value>
    public int youxian_zaozhuangbei {
        get {
            return (weapon.isempty ? 0 : 1) + (shield.isempty ? 0 : 1);
        }
    }
    /// <summary>
    /// 兵种 1骑兵 2盾兵 3枪兵 4弓兵
    /// </summary>
    /// <value>The bingzhong.</value>
    public int bingzhong {
        get {
            return Excel.sheet0.instanse.datas[jiangling_index-1].col_3;
        }
    }
    public string bingzhong_name {
        get {
            // bingzhong must be 1 to 4 to index this array and logo_bingzhong_sprites.
            return new string[4]{"骑兵","盾兵","枪兵","弓兵"}[bingzhong-1];
        }
    }
    public static int bingzhongOfIndex(int jianglingIndex) {
        return Excel.sheet0.instanse.datas[jianglingIndex-1].col_3;
    }

    public static int starOfIndex(int jianglingIndex) {
        return Excel.sheet0.instanse.datas[jianglingIndex-1].col_10;
    }
    /// <summary>
    /// 建造的单位成本
    /// </summary>
    /// <value>The costof jianqian.</value>
    public int costOfJianqian
    {
        // Example: bingzhong 1 gives 4, 3 and 2 for the three costs, while bingzhong 4 gives 1, 0
        // and 0 because Mathf.Max stops at zero.
        get {
            return Mathf.Max(5 - bingzhong,0);
        }
    }
    /// <summary>
    /// 铁矿的单位产出
    /// </summary>
    /// <value>The costof tiekuang.</value>
    public int costOfTiekuang
    {
        get {
            return Mathf.Max(4 - bingzhong, 0);
        }
    }
    /// <summary>
    /// 粮食需求
    /// </summary>
    /// <value>The costof liangshi.</value>
    public int costOfLiangshi
    {
        get {
            return Mathf.Max(3 - bingzhong,0);
        }
    }
    public bool isalive
    {
        get {
            // An inactive object is an empty slot, and an active failBG means the troops reached
            // 0.
            return gameObject.activeSelf && !failBG.activeSelf;
        }
    }
    /// <summary>
    /// Returns early when the index is 0, since the setter has just hidden the object. level must
    /// come before exp and bing, because the exp threshold and the bing cap depend on it.
    /// </summary>
    public void init(int jianglingIndex, int jianglingLevel, int jianglingExp, int jianglingBing)
    {
        jiangling_index = jianglingIndex;
        if (!gameObject.activeSelf) {
            return;
        }
        level = jianglingLevel;
        exp = jianglingExp;
        bing = jianglingBing;
        star = minStar;
    }

    /// <summary>
    /// Reassigns each saved value to itself so the setters redraw the UI; troops are refilled to
    /// bing_total rather than restored.
    /// </summary>
    public void load() {
        jiangling_index = jiangling_index;
        if (!gameObject.activeSelf) {
            return;
        }
        level = level;
        exp = exp;
        bing = bing_total;
        star = star;
    }

    public void attacking(BuduiItem difang) {
        gongFang.state = 1;
        difang.gongFang.state = 2;
        // Damage is attack plus attack times the type bonus over 100, minus the defender's defend,
        // never below 0. Example: attack 50 with bingzhong 1 against 3 gives bonus 20, so 50 +
        // 1000/100 = 60, and 60 - 15 defend = 45.
        int jundui_shaneji = Mathf.Max(0, attack + (int)(attack * additionOfAttack(difang.bingzhong)) / 100 - difang.defend);
        difang.bing -= jundui_shaneji;
        // The kill count also becomes experience, which can trigger a level-up through the exp
        // setter.
        exp += jundui_shaneji; 
        FindObjectOfType<TextControl>().addContent(string.Format("{0}攻击了{1}，杀敌{2}", jiangling_txt.text, difang.jiangling_txt.text, jundui_shaneji));
    }

    /// <summary>
    /// Gathers equipment of every type listed in the row's col_9 and keeps rows whose col_11 is not
    /// above this unit's level. It returns null when none remain, so BattleControl.onwin can skip
    /// the drop.
    /// </summary>
    public Excel.sheet2_RowData ramdonZhuangBei() {
        List<Excel.sheet2_RowData> list_zb = new List<Excel.sheet2_RowData>();
        foreach (int item in YP.stringArrayToIntArray(jiangling_rowdata.col_9)) {
            list_zb.AddRange(ZhuangbeiItem.findTypeOf(item));
        }
        list_zb = list_zb.FindAll(item => item.col_11 <= level);
        if (list_zb.Count == 0) {
            return null;
        }

        return YP.ramdonInList(list_zb, false);
    }

    /// <summary>
    /// Positive against a higher-numbered troop type and negative against a lower one, in steps of
    /// 10 per type.
    /// </summary>
    private float additionOfAttack(int difangBingzhong) {
        return (difangBingzhong - bingzhong) * 10;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
