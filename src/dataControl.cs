/*
 * Runs a randomly chosen domestic-work task for the player's army each turn and then starts a
 * battle, alongside small Unity helper components. NeizhengManage rebuilds four parallel delegate
 * lists each turn and picks one index. The title, per-unit and tail functions at that index then
 * change the shared resource counters in mainui. NetWorkTime keeps a current time fetched once a
 * second through SetTimeOut.CallWithDelayEver, or read from the local clock in debug mode.
 * OnEvent, OnFirstGame and SetItem turn lifecycle changes or PlayerPrefs flags into UnityEvents,
 * ProessBar keeps its numbers only in Text components, and SigmobAds forwards rewarded-video
 * callbacks to UnityEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using Wind.Advertisements;

/// <summary>
/// Runs one domestic-work turn for the units of wufang_JD and ends it by starting
/// battleControl.startgame; a turn begins only when init is called.
/// </summary>
public class NeizhengManage : MonoBehaviour
{
    /// <summary>
    /// Army whose units do the work; its unit list is both the worker set and the multiplier in
    /// every upgrade cost.
    /// </summary>
    public Jundui wufang_JD;
    public Jundui difang_JD;
    /// <summary>
    /// Holds the shared counters (tiekuang, jinqian, liangshi, building levels and exp) that every
    /// task reads and changes.
    /// </summary>
    public MainUIData mainui;
    public TextControl textControl;
    public BattleControl battleControl;
    /// <summary>
    /// The four lists are parallel: entry i of each list belongs to the same task, so they must
    /// always be appended together and in the same order.
    /// </summary>
    private List<System.Func<BuduiItem, int>> neizheng_funcs;
    private List<System.Func<string>> title_funcs;
    private List<System.Func<int, string>> tail_funcs;
    private List<System.Func<List<BuduiItem>, List<BuduiItem>>> sort_funcs;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void init()
    {
        // Runs as a coroutine so the turn can pause one second between worker messages.
        StartCoroutine(neizheng());
    }

    #region public API
    /// <summary>
    /// Upgrade cost is unit count times current level, e.g. 5 units at zhucheng_level 3 cost 15
    /// tiekuang; it is recomputed on every read.
    /// </summary>
    private int zhuchengOfCost { get { return wufang_JD.GetBuduiItems().Count * mainui.zhucheng_level; } }
    /// <summary>
    /// Strictly greater: with exactly 15 tiekuang against a cost of 15 the task is not offered.
    /// </summary>
    private bool canaddExpToZhucheng { get { return mainui.tiekuang > zhuchengOfCost; } }
    private int liantieOfCost { get { return wufang_JD.GetBuduiItems().Count * mainui.liantie_level; } }
    private bool canaddExpToLiantie { get { return mainui.tiekuang > liantieOfCost; } }
    private int nongyeOfCost { get { return wufang_JD.GetBuduiItems().Count * mainui.nongye_level; } }
    private bool canaddExpToNongye { get { return mainui.tiekuang > nongyeOfCost; } }
    #endregion

    #region neizheng api
    /// <summary>
    /// Rebuilt every turn so the offered tasks match current tiekuang; the three building tasks are
    /// conditional and the last three are always added, so the lists hold three to six entries.
    /// </summary>
    void init_neizheng_funcs()
    {
        neizheng_funcs = new List<System.Func<BuduiItem, int>>();
        title_funcs = new List<System.Func<string>>();
        tail_funcs = new List<System.Func<int, string>>();
        sort_funcs = new List<System.Func<List<BuduiItem>, List<BuduiItem>>>();
        // All three checks see tiekuang before any deduction, because the cost is only paid when
        // the chosen title function runs.
        if(canaddExpToZhucheng)
        {
            title_funcs.Add(titel_addExpToZhucheng);
            neizheng_funcs.Add(addExpToZhucheng);
            tail_funcs.Add(tail_addExpToZhucheng);
            sort_funcs.Add(paixiu_no);
        }
        if(canaddExpToLiantie)
        {
            title_funcs.Add(titel_addExpToLiantie);
            neizheng_funcs.Add(addExpToLiantie);
            tail_funcs.Add(tail_addExpToLiantie);
            sort_funcs.Add(paixiu_no);
        }
        if(canaddExpToNongye)
        {
            title_funcs.Add(titel_addExpToNongye);
            neizheng_funcs.Add(addExpToNongye);
            tail_funcs.Add(tail_addExpToNongye);
            sort_funcs.Add(paixiu_no);
        }
        title_funcs.Add(titel_shougeliangshi);
        neizheng_funcs.Add(shougeliangshi);
        tail_funcs.Add(tail_shougeliangshi);
        sort_funcs.Add(paixiu_no);

        title_funcs.Add(titel_wakuang);
        neizheng_funcs.Add(wakuang);
        tail_funcs.Add(tail_wakuang);
        sort_funcs.Add(paixiu_no);

        title_funcs.Add(titel_zaozhuangbei);
        neizheng_funcs.Add(zaozhuangbei);
        tail_funcs.Add(tail_zaozhuangbei);
        // Only the equipment task reorders workers; every other task keeps the army's own order.
        sort_funcs.Add(paixiu_zhuangbei);
    }

    private IEnumerator neizheng()
    {
        int exp = 0;
        init_neizheng_funcs();
        // The integer overload of Random.Range excludes the upper bound, so the index is 0 to
        // Count-1, and Count is at least 3 here.
        int funcs_index = UnityEngine.Random.Range(0, neizheng_funcs.Count);

        // For building tasks the title function deducts the tiekuang cost, so it must run exactly
        // once and before any worker acts.
        textControl.addContent(title_funcs[funcs_index]());

        foreach (var b in sort_funcs[funcs_index](wufang_JD.GetBuduiItems()))
        {
            // The pause starts only once the running total is positive; units that add 0 before
            // that cost no time, but after it every unit waits a second, even one that adds 0.
            exp += neizheng_funcs[funcs_index](b);
            if (exp > 0)
            {
                yield return new WaitForSeconds(1f);
            }
        }

        // The tail function receives the turn's total and adds it to level_exp.
        textControl.addContent(tail_funcs[funcs_index](exp));
        yield return new WaitForSeconds(1f);
        // The final one-second pause lets the summary show before the battle coroutine starts.
        StartCoroutine(battleControl.startgame());
    }

    /// <summary>
    /// Returns the same list instance, so the task iterates the army's list as given.
    /// </summary>
    List<BuduiItem> paixiu_no(List<BuduiItem> buduiItems)
    {
        return buduiItems;
    }
    /// <summary>
    /// Shuffles first and then sorts by youxian_zaozhuangbei; List.Sort is not stable, so units
    /// with equal priority end up in no fixed order.
    /// </summary>
    List<BuduiItem> paixiu_zhuangbei(List<BuduiItem> buduiItems)
    {
        List<BuduiItem> ret = paixiu_ramdom(buduiItems);

        ret.Sort((item1, item2) =>
            {
                // Subtraction comparer puts lower values first, e.g. priority 1 is served before
                // priority 3.
                return item1.youxian_zaozhuangbei - item2.youxian_zaozhuangbei;
            }
        );
        return ret;
    }
    List<BuduiItem> paixiu_ramdom(List<BuduiItem> buduiItems)
    {
        List<BuduiItem> ret = new List<BuduiItem>();
        // The loop ends only when buduiItems is empty, so it depends on the YP.ramdonInList call
        // with true shrinking the passed list each pass.
        while (buduiItems.Count > 0)
        {
            ret.Add(YP.ramdonInList(buduiItems, true));
        }
        return ret;
    }


    private string titel_addExpToZhucheng()
    {
        // The cost is paid here, not per worker; it depends only on unit count and level, so the
        // figure printed after deduction equals what was paid.
        mainui.tiekuang -= zhuchengOfCost;
        return string.Format("去修建主城吧！{0}消耗{1}铁矿", mainui.playername, zhuchengOfCost);
    }
    private int addExpToZhucheng(BuduiItem item)
    {
        // Integer division: jiangling_zhengzhi 47 gives 4, and any value below 10 gives 0.
        var exp = item.jiangling_zhengzhi / 10;
        textControl.addContent(string.Format("{0}开始修建主城，主城获得了{1}耐久", item.jiangling_txt.text, exp));

        mainui.zhucheng_exp += exp;
        return exp;
    }

    private string tail_addExpToZhucheng(int value)
    {
        mainui.level_exp += value;
        return string.Format("主城修筑完成：{0}获得了{1}点经验", mainui.playername, value);
    }
    private string titel_addExpToLiantie()
    {
        // Same pay-at-title pattern as the main-city task, using the liantie level.
        mainui.tiekuang -= liantieOfCost;
        return string.Format("去炼铁吧！{0}消耗{1}铁矿", mainui.playername, liantieOfCost);
    }
    private int addExpToLiantie(BuduiItem item)
    {
        var exp = item.jiangling_zhengzhi / 10;
        textControl.addContent(string.Format("{0}开始修建炼铁，炼铁获得了{1}耐久", item.jiangling_txt.text, exp));

        mainui.liantie_exp += exp;
        return exp;
    }

    private string tail_addExpToLiantie(int value)
    {

        mainui.level_exp += value;
        return string.Format("炼铁完成：{0}获得了{1}点经验", mainui.playername, value);
    }
    private string titel_addExpToNongye()
    {
        // Same pay-at-title pattern, using the nongye level.
        mainui.tiekuang -= nongyeOfCost;
        return string.Format("去开垦农田吧！{0}消耗{1}铁矿", mainui.playername, nongyeOfCost);
    }
    private int addExpToNongye(BuduiItem item)
    {
        var exp = item.jiangling_zhengzhi / 10;
        textControl.addContent(string.Format("{0}开始修建农场，农场获得了{1}耐久", item.jiangling_txt.text, exp));

        mainui.nongye_exp += exp;
        return exp;
    }

    private string tail_addExpToNongye(int value)
    {

        mainui.level_exp += value;
        return string.Format("开垦农田完成：{0}获得了{1}点经验", mainui.playername, value);
    }

    private string titel_shougeliangshi()
    {

        return string.Format("去收割粮食吧");
    }
    private int shougeliangshi(BuduiItem item)
    {
        // Evaluated left to right: zhengzhi 47 at nongye_level 3 gives 4 * 3 = 12 liangshi.
        var exp = item.jiangling_zhengzhi / 10 * mainui.nongye_level;
        textControl.addContent(string.Format("{0}开始收割粮食，获得了{1}点粮食", item.jiangling_txt.text, exp));

        mainui.liangshi += exp;
        return exp;
    }

    private string tail_shougeliangshi(int value)
    {

        mainui.level_exp += value;
        return string.Format("收割粮食完成：{0}获得了{1}点经验", mainui.playername, value);
    }
    private string titel_wakuang()
    {

        return string.Format("去挖矿吧");
    }
    private int wakuang(BuduiItem item)
    {
        // Scales with liantie_level and adds to tiekuang, which decides which building tasks are
        // offered next turn.
        var value = item.jiangling_zhengzhi / 10 * mainui.liantie_level;
        textControl.addContent(string.Format("{0}开始挖矿，获得了{1}点铁矿", item.jiangling_txt.text, value));

        mainui.tiekuang += value;
        return value;
    }

    private string tail_wakuang(int value)
    {
        mainui.level_exp += value;
        return string.Format("挖矿完成：{0}获得了{1}点经验", mainui.playername, value);
    }
    private string titel_zaozhuangbei()
    {

        return string.Format("去造点装备吧");
    }
    /// <summary>
    /// Tries a better weapon, then a better shield, then strengthening; the return value is the
    /// jinqian spent, which the tail turns into exp.
    /// </summary>
    private int zaozhuangbei(BuduiItem item)
    {

        int ret = 0;
        // Both the upgrade need and the price must hold; a needed but unaffordable weapon falls
        // through to the shield check.
        if (item.need_weapon.index > item.weapon.index && mainui.jinqian >= item.need_weapon.costOfDazao)
        {

            // Replacing the weapon resets its strengthening level to 0.
            item.weapon.index = item.need_weapon.index;
            item.weapon.level_Qianghua = 0;
            textControl.addContent(string.Format("{0}在造装备，获得了{1}", item.jiangling_txt.text, item.weapon.zb_name));

            mainui.jinqian -= item.need_weapon.costOfDazao;
            return item.need_weapon.costOfDazao;
        }
        else if (item.need_shield.index > item.shield.index && mainui.jinqian >= item.need_shield.costOfDazao)
        {
            item.shield.index = item.need_shield.index;
            item.shield.level_Qianghua = 0;
            textControl.addContent(string.Format("{0}在造装备，获得了{1}", item.jiangling_txt.text, item.shield.zb_name));

            mainui.jinqian -= item.need_shield.costOfDazao;
            return item.need_shield.costOfDazao;
        }
        else
        {

            // Both lambdas capture item and return the jinqian spent, or 0 when it cannot be
            // afforded.
            System.Func<int> func_qianghua_weapon = () =>
            {
                if (mainui.jinqian >= item.weapon.costOfQianghua)
                {
                    var cost = item.weapon.costOfQianghua;
                    mainui.jinqian -= cost;
                    item.weapon.level_Qianghua++;
                    textControl.addContent(string.Format("{0}在造装备，{1}强化到了{2}级", item.jiangling_txt.text, item.weapon.zb_name, item.weapon.level_Qianghua));

                    // Keeps the zhujiang's weapon strengthening at least as high as the highest
                    // level any unit has reached.
                    wufang_JD.zhujiang.weapon.level_Qianghua = Mathf.Max(wufang_JD.zhujiang.weapon.level_Qianghua, item.weapon.level_Qianghua);
                    return cost;
                }
                return 0;
            };
            System.Func<int> func_qianghua_shield = () =>
            {
                if (mainui.jinqian >= item.shield.costOfQianghua)
                {
                    var cost = item.shield.costOfQianghua;
                    mainui.jinqian -= cost;
                    item.shield.level_Qianghua++;
                    textControl.addContent(string.Format("{0}在造装备，{1}强化到了{2}级", item.jiangling_txt.text, item.shield.zb_name, item.shield.level_Qianghua));

                    wufang_JD.zhujiang.shield.level_Qianghua = Mathf.Max(wufang_JD.zhujiang.shield.level_Qianghua, item.shield.level_Qianghua);
                    return cost;
                }
                return 0;
            };
            // When the weapon is ahead, the shield is tried first to even them out (weapon 3,
            // shield 1 raises the shield to 2), with the weapon as fallback; when equal or behind,
            // only the weapon is tried.
            if (item.weapon.level_Qianghua > item.shield.level_Qianghua)
            {
                ret = func_qianghua_shield();
                if (ret <= 0)
                {
                    return func_qianghua_weapon();
                }
                else
                {
                    return ret;
                }
            }
            else
            {
                return func_qianghua_weapon();
            }
        }
    }

    private string tail_zaozhuangbei(int value)
    {
        mainui.level_exp += value;
        // The same value is shown as both exp and jinqian, because zaozhuangbei returns the amount
        // spent.
        return string.Format("造装备完成：{0}获得了{1}点经验，消耗了{2}金钱", mainui.playername, value, value);
    }



    /// <summary>
    /// Recruits as many troops as the scarcest resource allows after scaling by jiangling_meili.
    /// </summary>
    private int zhengbing(BuduiItem item)
    {

        var val = item.jiangling_meili / 10;
        // Example: meili 20 gives val 2; jinqian 100 at cost 5 gives 100 / 10 = 10, and liangshi
        // 60 at cost 3 gives 60 / 6 = 10.
        var value_jinqian = mainui.jinqian / (val * item.costOfJianqian);
        // A zero cost yields int.MaxValue, so that resource never becomes the limit.
        var value_tiekuang = item.costOfTiekuang == 0 ? int.MaxValue : mainui.tiekuang / (val * item.costOfTiekuang);
        var value_liangshi = item.costOfLiangshi == 0 ? int.MaxValue : mainui.liangshi / (val * item.costOfLiangshi);

        // The smallest count wins; in the example 10 troops are added, spending 50 jinqian and 30
        // liangshi.
        val = Mathf.Min(new int[] { value_jinqian, value_tiekuang, value_liangshi });
        textControl.addContent(string.Format("{0}消耗{3}金钱、{4}铁矿、{5}粮食，征集{2}{1}名", item.jiangling_txt.text, val, item.bingzhong_name, val * item.costOfJianqian, val * item.costOfTiekuang, val * item.costOfLiangshi));

        item.bing += val;
        mainui.jinqian -= val * item.costOfJianqian;
        mainui.tiekuang -= val * item.costOfTiekuang;
        mainui.liangshi -= val * item.costOfLiangshi;
        return val;
    }

    #endregion

    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// Keeps a current time, firing onInited on the first value set and onTimer after each successful
/// web fetch.
/// </summary>
public class NetWorkTime : MonoBehaviour {

    [HideInInspector]
    public DateTime time = new DateTime(1970, 1, 1);
    public UnityEvent onInited;
    public UnityEvent onTimer;
    public bool debugMode;
    public double adjust_hour;
    public string url = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";

    public bool isinited => time != new DateTime(1970, 1, 1);

    void Start()
    {
        if(debugMode)
        {
            print("NetWorkTime GetLocalTime");
            StartCoroutine(this.GetLocalTime());
        } else {
            print("NetWorkTime netTime");
            // CallWithDelayEver calls at once and then every second, starting a new request
            // coroutine each time whether or not the previous one has finished.
            StartCoroutine(SetTimeOut.CallWithDelayEver(1f, () => {
                StartCoroutine(this.GetTime());
            }));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reads the local clock once; it fires onInited only if no time was set before and never fires
    /// onTimer.
    /// </summary>
    System.Collections.IEnumerator GetLocalTime()
    {

        bool isFirst = false;
        if (!this.isinited)
        {
            isFirst = true;
        }
        this.time = DateTime.Now;

        if (isFirst)
        {
            this.onInited.Invoke();
        }

        yield return null;
    }

    System.Collections.IEnumerator GetTime()
    {

        using UnityWebRequest webRequest = UnityWebRequest.Get(url);

        yield return webRequest.SendWebRequest();
        // On failure only the error is logged; time keeps its previous value and no event fires.
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {

            Debug.Log(webRequest.error);
        }
        else
        {

            // isFirst must be taken before time is assigned, because the assignment makes isinited
            // true.
            bool isFirst = false;
            if (!this.isinited)
            {
                isFirst = true;
            }

            string dateTime = webRequest.downloadHandler.text.Substring(2);
            DateTime dt = new DateTime(1970, 1, 1);
            time = dt.AddMilliseconds(Convert.ToDouble(dateTime));
            // Shifts the parsed value, e.g. adjust_hour 8 turns 00:00 into 08:00.
            time = time.AddHours(adjust_hour);

            if (isFirst)
            {
                this.onInited.Invoke();
            }

            this.onTimer.Invoke();
        }
    }

    public static void saveTime(string key, DateTime time)
    {
        // ToBinary keeps the DateTime Kind together with the ticks, stored as a decimal string.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
    public static DateTime getTime(string key)
    {
        string temp = PlayerPrefs.GetString(key, string.Empty);
        if (!string.IsNullOrEmpty(temp))
        {
            return DateTime.FromBinary(Convert.ToInt64(temp));
        }

        // With no saved value this needs a NetWorkTime in the scene and returns its current time,
        // which is the epoch until the first fetch succeeds.
        var nettime = UnityEngine.Object.FindObjectOfType<NetWorkTime>();
        return nettime.time;
    }

    public static DateTime getTime(string key, DateTime defaultValue)
    {
        string temp = PlayerPrefs.GetString(key, string.Empty);
        if (!string.IsNullOrEmpty(temp))
        {
            return DateTime.FromBinary(Convert.ToInt64(temp));

        }
        else
        {
            return defaultValue;
        }
    }


}

/// <summary>
/// Forwards lifecycle events and, each frame, fires onActive or onDeactive when observeObject's
/// activeSelf changes.
/// </summary>
public class OnEvent : MonoBehaviour
{
    public GameObject observeObject;
    /// <summary>
    /// Last seen state; its inspector value decides the first frame, e.g. false with an active
    /// object fires onActive on the first Update.
    /// </summary>
    public bool preActive;
    public UnityEvent onActive;
    public UnityEvent onDeactive;
    public UnityEvent onStart;
    public UnityEvent onAwake;
    public UnityEvent onAfterAwake;
    // Use this for initialization
    void Start()
    {
        onStart.Invoke();
    }

    private void Awake()
    {
        onAwake.Invoke();
        // Runs right after onAwake in the same call, so listeners on it see onAwake's work done.
        onAfterAwake.Invoke();
    }
    // Update is called once per frame
    void Update()
    {
        if (observeObject == null)
            return;

        if (observeObject.activeSelf != preActive)
        {
            preActive = observeObject.activeSelf;
            if (preActive)
            {
                onActive.Invoke();
            }
            else
            {
                onDeactive.Invoke();
            }
        }
    }
}

public class OnFirstGame : MonoBehaviour
{
    public UnityEvent onfirstGame;
    public bool firstGame
    {
        get
        {
            // The key is the object's name plus "firstGame", so objects with the same name share
            // one flag; a missing key reads as 1, i.e. first game.
            return PlayerPrefs.GetInt(name + "firstGame", 1) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(name + "firstGame", value ? 1 : 0);
        }
    }
    // Use this for initialization
    void Start()
    {
        // Start does not clear the flag, so the event fires on every start until firstGame is set
        // to false.
        if (firstGame)
        {
            print(string.Format("firstGame:{0}", name));
            onfirstGame.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

public class ProessBar : MonoBehaviour
{
    public Image image;

    public Text total_txt;

    public Text current_txt;

    public bool isupdate;

    /// <summary>
    /// int.Parse throws if total_txt does not hold a plain integer.
    /// </summary>
    public int total { get { return int.Parse(this.total_txt.text); } set { this.total_txt.text = value.ToString(); } }
    public int current
    {
        get
        {
            return int.Parse(YP.get(this.current_txt.text, "\\d+", 0));
        }

        set
        {
            // Clamped to 0..total, e.g. total 100 and a value of 130 stores 100.
            value = Mathf.Clamp(value, 0, total);
            this.current_txt.text = value.ToString();

            // Reads back the text just written; multiplying by 1.0f avoids integer division, so 30
            // of 100 gives a fill of 0.3.
            image.fillAmount = current * 1.0f / total;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isupdate)
        {
            // Self-assignment runs the setter, re-clamping and refreshing the fill after the text
            // was changed elsewhere.
            this.current = this.current;
        }
    }
}

public class ProessBarControler : MonoBehaviour
{
    public int totalFix;
    public Text total_txt;
    public string total_pattern;
    public int total_i;

    public Text current_txt;
    public string current_pattern;
    public int current_i;

    public Image imageFill;
    // Start is called before the first frame update
    void Start()
    {

    }



    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// Persisted on/off switch whose two BtnState objects always show opposite values.
/// </summary>
public class SetItem : MonoBehaviour
{
    public BtnState open_state;
    public BtnState close_state;

    /// <summary>
    /// The key is built from the string YP.getGameObjectPath returns for this transform, so objects
    /// with the same result share one stored state.
    /// </summary>
    private string key => "SetItem" + YP.getGameObjectPath(this.transform);
    public bool state
    {
        get
        {
            // A missing key reads as 1, so the switch starts on.
            return PlayerPrefs.GetInt(this.key + "state", 1) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(this.key + "state", value ? 1 : 0);
            open_state.state = !value;
            close_state.state = value;
        }
    }

    void Start()
    {
        // Self-assignment writes the stored value back and brings both buttons in line at startup.
        state = state;
    }

    void Update()
    {

    }
}

/// <summary>
/// Counts down from timeBeforeDisable each time it is enabled, then disables itself and fires
/// ontimeout; also provides static coroutine delay helpers.
/// </summary>
public class SetTimeOut : MonoBehaviour
{
    public float timeBeforeDisable = 1.0f;

    public UnityEvent ontimeout;

    public UnityEvent onupdate;
    public UnityEvent onenable;
    public UnityEvent ondisable;

    public UnityEvent onAwake;

    private float m_Timer;

    Text text;

    // Use this for initialization
    void Start()
    {
        // OnEnable runs before Start, so on first activation onenable fires twice.
        onenable.Invoke();
    }

    void Awake()
    {
        onAwake.Invoke();
    }

    public static IEnumerator CallWithDelay<T>(float delay, System.Action<T> call, T parameter)
    {
        yield return new WaitForSeconds(delay);
        call(parameter);
    }
    public static IEnumerator CallWithDelay(float delay, System.Action call)
    {
        yield return new WaitForSeconds(delay);
        call();
    }

    /// <summary>
    /// Calls first and waits after, so the first call happens at once; the loop never ends unless
    /// the coroutine is stopped.
    /// </summary>
    public static IEnumerator CallWithDelayEver(float delay, System.Action call)
    {
        while (true)
        {
            call();
            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// Waits before each call and passes a countdown, e.g. times 3 calls with 3, 2, 1, then waits
    /// one frame before callback; times of 0 or less only runs the callback after one frame.
    /// </summary>
    public static IEnumerator CallWithDelayTimes(float delay, int times, System.Action<int> call, System.Action callback = null)
    {
        while (times > 0)
        {
            yield return new WaitForSeconds(delay);
            call(times--);
        }
        yield return null;

        callback?.Invoke();
    }


    /// <summary>
    /// OnEnable is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable()
    {
        // Resetting here makes every re-enable restart the full countdown.
        m_Timer = timeBeforeDisable;
        this.onenable.Invoke();
    }

    void OnDisable()
    {
        this.ondisable.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        m_Timer -= Time.deltaTime;
        this.onupdate.Invoke();

        if (m_Timer < 0f)
        {
            // Disabling first stops further Update calls; a listener that re-enables the component
            // restarts the timer through OnEnable.
            enabled = false;
            ontimeout.Invoke();
        }
    }

    public void setText(Text text)
    {
        this.text = text;
        if (this.text.text == "End")
        {
            return;
        }

        // The int cast truncates, so 2.7 seconds shows "2" and -0.3 shows "0".
        text.text = ((int)m_Timer).ToString();
    }
}

/// <summary>
/// Starts the Wind advertisement library, registers reward-video listeners and preloads one video;
/// onVideoReady fires on load and onVideoComplete when playback ends.
/// </summary>
public class SigmobAds : MonoBehaviour
{
    public string appId = "YOUR_APP_ID";
    public string apiKey = "YOUR_API_KEY";
    public string placementId = "YOUR_PLACEMENT_ID";

    public UnityEvent onVideoComplete;
    public UnityEvent onVideoReady;
    // Start is called before the first frame update
    void Start()
    {
        // Permission and Init come before the listeners are set and the first load request is
        // sent.
        Advertisement.RequestPermission();
        Advertisement.Init(appId, apiKey);
        WindRewardVideoAdvertisement.Instance().SetAdLoadSuccessListener(OnAdLoadSuccessCallback);
        WindRewardVideoAdvertisement.Instance().SetAdLoadFailedListener(OnAdErrorCallback);
        WindRewardVideoAdvertisement.Instance().SetAdPlayListener (OnAdPlayStartCallback);
        WindRewardVideoAdvertisement.Instance().SetAdClickedListener(OnAdClickedCallback);
        WindRewardVideoAdvertisement.Instance().SetAdClosedListener (OnAdClosedCallback);
        WindRewardVideoAdvertisement.Instance().SetAdVideoPlayEndListener (OnAdPlayEndCallback);
        WindRewardVideoAdvertisement.Instance().SetAdPlayFailedListener(OnAdPlayErrorCallback);

        loadRewardedVideo();
    }

    public void ShowRewardedVideo()
    {
        // When no video is ready, nothing plays and no new load is requested.
        if (WindRewardVideoAdvertisement.Instance().Ready(placementId)) {
            WindRewardVideoAdvertisement.Instance().PlayAd(placementId);
        }
    }

    public void loadRewardedVideo()
    {
        // Skips the request when a video is already loaded, so repeated calls do not start
        // duplicate loads.
        if (WindRewardVideoAdvertisement.Instance().Ready(placementId))
        {
            return;
        }
        WindRewardVideoAdvertisement.Instance().LoadRequest(placementId);
    }

    private void OnAdServerDidSuccessCallback(string placementId)
    {
        Debug.Log("C# [OnAdServerDidSuccessCallback:]" + placementId);
    }

    private void OnAdServerDidFailsCallback(string placementId)
    {
        Debug.Log("C# [OnAdServerDidFailsCallback:]" + placementId);
    }

    private void OnAdLoadSuccessCallback(string placementId)
    {
        this.onVideoReady.Invoke();
        Debug.Log("C# [OnAdLoadSuccessCallback:]" + placementId);
    }

    private void OnAdPlayStartCallback(string placementId)
    {
        Debug.Log("C# [OnAdPlayStartCallback:]" + placementId);
    }

    private void OnAdPlayErrorCallback(string placementId, Error error)
    {
        Debug.Log("C# [OnAdPlayErrorCallback:]" + placementId);
    }

    private void OnAdPlayEndCallback(string placementId)
    {
        // Fires when playback reaches its end, not when the ad is closed.
        this.onVideoComplete.Invoke();
        Debug.Log("C# [OnAdPlayEndCallback:]" + placementId);
    }

    private void OnAdClickedCallback(string placementId)
    {
        Debug.Log("C# [OnAdClickedCallback:]" + placementId);
    }

    private void OnAdClosedCallback(string placementId, RewardInfo info)
    {
        Debug.Log("C# [OnAdClosedCallback:]" + placementId + ", info = " + info.ToString());
    }

    private void OnAdErrorCallback(string placementId, Error error)
    {
        Debug.Log("C# [OnAdErrorCallback:]" + placementId + ", error = " + error.ToString());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
