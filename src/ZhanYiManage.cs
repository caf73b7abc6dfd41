/*
 * Runs the campaign stages listed in sheet1. The stage index is saved in PlayerPrefs, and setting
 * it refreshes the stage and boss labels. init builds the enemy army from the stage row, writes
 * the opening text to the log, takes grain from the player, and starts a coroutine for a coin-flip
 * first attack. onwin moves to the next stage only when the beaten leader is the boss. onwin and
 * onlost both start the next battle through battleControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZhanYiManage : MonoBehaviour
{
    public Jundui wufang_JD;
    public Jundui difang_JD;
    public MainUIData mainui;
    public TextControl textControl;
    public BattleControl battleControl;
    public Text zhanyi_txt;
    public Text bossname_txt;
    string key => "ZhanYiManage" + YP.getGameObjectPath(transform);
    void Start()
    {
        // Setting the index to itself runs the setter, which fills the labels from the saved
        // index.
        zhanyi_index = zhanyi_index;
    }
    public bool iscanZhanYi => liangshiOfZhanYi <= mainui.liangshi;
    /// <summary>
    /// Grain cost is the stage's per-unit value multiplied by the number of active player units: 20
    /// × 5 units = 100.
    /// </summary>
    int liangshiOfZhanYi => zhanyi_rowdata.col_3 *wufang_JD.GetActiveBuduiItems().Count;
    public string zhanyi
    {
        set
        {
            zhanyi_txt.text = value;
        }
        get
        {
            return zhanyi_rowdata.col_2;
        }
    }

    public string zhanyi_position
    {
        get
        {
            return zhanyi_rowdata.col_9;
        }
    }
    public int zhanyi_index
    {
        get
        {
            return PlayerPrefs.GetInt(key + "zhanyi_index", 0);
        }
        set
        {
            // Saves before reading zhanyi_rowdata, which reads the index back from PlayerPrefs.
            PlayerPrefs.SetInt(key + "zhanyi_index", value);
            zhanyi = zhanyi_rowdata.col_2;
            // The boss is the first id in the stage's col_4 list, used as a 1-based row in sheet0.
            bossname_txt.text = Excel.sheet0.instanse.datas[YP.stringArrayToIntArray(zhanyi_rowdata.col_4)[0] - 1].col_2;

        }
    }
    public Excel.sheet1_RowData zhanyi_rowdata
    {
        get
        {
            // The stage index is 0-based into sheet1, while general ids are 1-based into sheet0.
            return Excel.sheet1.instanse.datas[zhanyi_index];
        }
    }
    public void init()
    {
        StartCoroutine(zhanyiStart());
    }
    IEnumerator zhanyiStart()
    {
        initDifangJundui();
        textControl.addContent($"{mainui.playername}讨伐{difang_JD.zhujiang.jiangling_txt.text}军队，战于{zhanyi_position}，史书记载 {zhanyi}");
        // Grain is taken here without checking iscanZhanYi. Callers that need the check must use
        // it first.
        mainui.liangshi -= liangshiOfZhanYi;
        textControl.addContent($"消耗粮食  {liangshiOfZhanYi}");
        // 50% chance of which side attacks first.
        if (YP.isTrue(50))
        {
            StartCoroutine(wufang_JD.attack(difang_JD));
        }
        else
        {
            StartCoroutine(difang_JD.attack(wufang_JD));
        }
        
        yield return null;
    }
    void initDifangJundui() {
        difang_JD.clear();
        var list = YP.arrayTolist(YP.stringArrayToIntArray(zhanyi_rowdata.col_4));
        // Random extra units fill up to col_11 in total, with a floor of 0: col_11 = 6 with 2
        // listed ids gives 4 random units.
        int count = zhanyi_rowdata.col_11 - list.Count;
        count = Mathf.Max(0,count);
        int min = 10;
        int max = 20;
        BuduiItem first = null;
        foreach (var item in list)
        {
            // Float-free Range with int bounds excludes max, so each unit gets 10 to 19.
            var b = difang_JD.addBudui(item, Random.Range(min, max), 0, int.MaxValue);
            b.weapon.index = b.need_weapon.index;
            b.shield.index = b.need_shield.index;
            // The first listed unit, which is the boss from col_4, becomes the leader that onwin
            // compares with bossname_txt.
            if (first == null) first = b;
        }
        for (int i = 0; i < count; i++)
        {
            // A random general id from 1 to the row count inclusive. Units that addBudui returns
            // as null are skipped.
            var b = difang_JD.addBudui(YP.ramdon(1, Excel.sheet0.instanse.datas.Count + 1), Random.Range(min, max), 0, int.MaxValue);
            if (b == null) continue;
            b.weapon.index = b.need_weapon.index;
            b.shield.index = b.need_shield.index;
        }
        // When col_4 is empty, the leader stays null.
        difang_JD.zhujiang = first;


    }
    public IEnumerator onwin()
    {
        // The stage only advances when the beaten leader is the boss and a next stage exists. After
        // advancing, it waits one second before the next battle.
        if (bossname_txt.text == difang_JD.zhujiang.jiangling_txt.text && zhanyi_index + 1 < Excel.sheet1.instanse.datas.Count)
        {
            zhanyi_index++;
            textControl.addContent($"历史开始新的篇章，进入{zhanyi}");
            yield return new WaitForSeconds(1);
        }
        StartCoroutine(battleControl.startgame());
    }
    public IEnumerator onlost()
    {
        // A loss restarts the battle without changing the stage.
        StartCoroutine(battleControl.startgame());
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
