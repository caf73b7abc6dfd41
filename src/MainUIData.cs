/*
 * Holds the player's persistent values: levels, building levels, resources, name and currencies.
 * They live in PlayerPrefs under keys prefixed with MainUIData, and each setter writes the value
 * and its label together. Experience setters compare against the Excel.sheet4 row for the current
 * level and raise the level when the threshold is reached. Start pushes stored values through the
 * setters to fill the labels and starts a one-second callback that shows NetWorkTime.time.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIData : MonoBehaviour
{
    public Text zhucheng_level_txt;
    public Text zhucheng_exp_txt;
    public Text liantie_level_txt;
    public Text liantie_exp_txt;
    public Text nongye_level_txt;
    public Text nongye_exp_txt;

    public Text jinqian_txt;
    public Text tiekuang_txt;
    public Text liangshi_txt;
    public Text junshi_txt;
    public Text neizheng_txt;

    public Text level_txt;
    public Text level_exp_txt;

    public Text playername_txt;
    public BuduiItem zhujiang;
    /// <summary>
    /// Shared prefix for every PlayerPrefs key in this class.
    /// </summary>
    string key { get { return "MainUIData"; } }
    /// <summary>
    /// Levels default to 1 and amounts to 0 when nothing has been stored.
    /// </summary>
    public int zhucheng_level
    {
        get
        {
            return PlayerPrefs.GetInt(key + "zhucheng_level", 1);
        }
        set
        {
            PlayerPrefs.SetInt(key + "zhucheng_level", value);
            zhucheng_level_txt.text = value.ToString();
        }
    }
    public int zhucheng_exp
    {
        get
        {
            return PlayerPrefs.GetInt(key + "zhucheng_exp", 0);
        }
        set
        {
            // Levels up when exp reaches the current row's col_3 and resets exp to 0, dropping any
            // surplus; at most one level per assignment. Example: level 2 with datas[2].col_3 =
            // 100 and a set of 120 gives level 3, exp 0, shown as 0%. datas needs a row at the
            // current and the next level.
            if (value>= Excel.sheet4.instanse.datas[zhucheng_level].col_3)//主城需求经验当做升级需求经验
            {
                zhucheng_level += 1;
                FindObjectOfType<MSGManage>().show(string.Format("主城升级了，主城等级为{0}",zhucheng_level));
                value = 0;
            }
            PlayerPrefs.SetInt(key + "zhucheng_exp", value);
            // The percentage uses the row for the level after any level-up and is truncated by the
            // int cast, e.g. 37 of 80 shows 46%.
            zhucheng_exp_txt.text= string.Format( "{0}%", (int)(value * 1.0f / Excel.sheet4.instanse.datas[zhucheng_level].col_3*100));
        }
    }
    public int liantie_level
    {
        get
        {
            return PlayerPrefs.GetInt(key + "liantie_level", 1);
        }
        set
        {
            PlayerPrefs.SetInt(key + "liantie_level", value);
            liantie_level_txt.text = value.ToString();
        }
    }
    public int liantie_exp
    {
        get
        {
            return PlayerPrefs.GetInt(key + "liantie_exp", 0);
        }
        set
        {
            // Same rule as zhucheng_exp, applied to liantie_level's row.
            if (value >= Excel.sheet4.instanse.datas[liantie_level].col_3)//铁匠需求经验当做升级需求经验
            {
                liantie_level += 1;
                FindObjectOfType<MSGManage>().show(string.Format("铁匠升级了，铁匠等级为{0}", liantie_level));
                value = 0;
            }
            PlayerPrefs.SetInt(key + "liantie_exp", value);
            liantie_exp_txt.text = string.Format("{0}%", (int)(value * 1.0f / Excel.sheet4.instanse.datas[liantie_level].col_3 * 100));
        }
    }
    public int nongye_level
    {
        get
        {
            return PlayerPrefs.GetInt(key + "nongye_level", 1);
        }
        set
        {
            PlayerPrefs.SetInt(key + "nongye_level", value);
            nongye_level_txt.text = value.ToString();
        }
    }
    public int nongye_exp
    {
        get
        {
            return PlayerPrefs.GetInt(key + "nongye_exp", 0);
        }
        set
        {
            // Same rule, applied to nongye_level's row.
            if (value >= Excel.sheet4.instanse.datas[nongye_level].col_3)//农场需求经验当做升级需求经验
            {
                nongye_level += 1;
                FindObjectOfType<MSGManage>().show(string.Format("农场升级了，农场等级为{0}", nongye_level));
                value = 0;
            }
            PlayerPrefs.SetInt(key + "nongye_exp", value);
            nongye_exp_txt.text = string.Format("{0}%", (int)(value * 1.0f / Excel.sheet4.instanse.datas[nongye_level].col_3 * 100));
        }
    }
    public int jinqian
    {
        get
        {
            return PlayerPrefs.GetInt(key + "jinqian", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "jinqian", value);
            jinqian_txt.text = value.ToString();
        }
    }
    public int tiekuang
    {
        get
        {
            return PlayerPrefs.GetInt(key + "tiekuang", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "tiekuang", value);
            tiekuang_txt.text = value.ToString();
        }
    }
    public int liangshi
    {
        get
        {
            return PlayerPrefs.GetInt(key + "liangshi", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "liangshi", value);
            liangshi_txt.text = value.ToString();
        }
    }
    public int junshi
    {
        get
        {
            return PlayerPrefs.GetInt(key + "junshi", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "junshi", value);
            junshi_txt.text = value.ToString();
        }
    }
    public int neizheng
    {
        get
        {
            return PlayerPrefs.GetInt(key + "neizheng", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "neizheng", value);
            neizheng_txt.text = value.ToString();
        }
    }
    public int level
    {
        get
        {
            return PlayerPrefs.GetInt(key + "level", 1);
        }
        set
        {
            PlayerPrefs.SetInt(key + "level", value);
            level_txt.text = value.ToString();
            // Every level assignment grants one junshi and one neizheng point, which is why Start
            // writes level_txt directly instead of reassigning level.
            junshi += 1;
            neizheng += 1;
        }
    }
    public int level_exp
    {
        get
        {
            return PlayerPrefs.GetInt(key + "level_exp", 0);
        }
        set
        {
            // The threshold is col_2 plus col_3 of the current level's row; e.g. 30 + 70 needs 100
            // exp.
            if (value >= Excel.sheet4.instanse.datas[level].col_2+ Excel.sheet4.instanse.datas[level].col_3)//角色当前等级需求经验
            {
                level += 1;
                FindObjectOfType<MSGManage>().show(string.Format("{0}升级了，等级为{1}", playername, level));
                value = 0;
            }
            PlayerPrefs.SetInt(key + "level_exp", value);
            level_exp_txt.text = string.Format("{0}%", (int)(value * 1.0f / (Excel.sheet4.instanse.datas[level].col_2+Excel.sheet4.instanse.datas[level].col_3) * 100));
        }
    }
    public string playername
    {
        get
        {
            // Default returned when no name has been stored yet.
            return PlayerPrefs.GetString(key + "playername", "阿瞒");
        }
        set
        {
            PlayerPrefs.SetString(key + "playername", value);
            playername_txt.text =value;
            zhujiang.jiangling_txt.text = value;
        }
    }
    public Text huangjin_txt;
    public int huangjin
    {
        get
        {
            return PlayerPrefs.GetInt(key + "huangjin", 0);
        }
        set
        {
            // Clamped so that spending more than is held leaves 0 instead of a negative balance.
            value=Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "huangjin", value);
            huangjin_txt.text = value.ToString();
        }
    }
    public Text baiyi_txt;
    public int baiyi
    {
        get
        {
            return PlayerPrefs.GetInt(key + "baiyi", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "baiyi", value);
            baiyi_txt.text = value.ToString();
        }
    }
    public Text time_txt;
    // Start is called before the first frame update
    void Start()
    {
        // These self-assignments refill the labels from PlayerPrefs; the exp ones can also trigger
        // a pending level-up if the stored value already meets its threshold.
        zhucheng_level = zhucheng_level;
        zhucheng_exp = zhucheng_exp;
        liantie_level = liantie_level;
        liantie_exp = liantie_exp;
        nongye_level = nongye_level;
        nongye_exp = nongye_exp;
        jinqian = jinqian;
        tiekuang = tiekuang;
        liangshi = liangshi;
        junshi = junshi;
        neizheng = neizheng;
        playername = playername;
        level_txt.text = level.ToString();
        huangjin = huangjin;
        baiyi = baiyi;
        // Refreshes time_txt from NetWorkTime through SetTimeOut.CallWithDelayEver with a
        // one-second interval.
        StartCoroutine(SetTimeOut.CallWithDelayEver(1, () => {
            time_txt.text= FindObjectOfType<NetWorkTime>().time.ToString();
        }));
    }
    public Text jianku_init_txt;
    /// <summary>
    /// The getter returns the lowest proess of the four InitJianku loaders. The setter ignores its
    /// value and shows that minimum over the sheet0 row count, e.g. proess 40, 55, 60 and 70 with
    /// 200 rows shows 40/200.
    /// </summary>
    public int jianku_init_proess
    {
        get
        {
            var jiangkuManage=FindObjectOfType<JiangkuManage>();
            return Mathf.Min(new int[] {jiangkuManage.initJianku_daodunbings.proess, jiangkuManage.initJianku_gongbings.proess, jiangkuManage.initJianku_qiangbings.proess, jiangkuManage.initJianku_qibings.proess });
        }
        set
        {
            jianku_init_txt.text = string.Format("{0}/{1}",jianku_init_proess, Excel.sheet0.instanse.datas.Count);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
