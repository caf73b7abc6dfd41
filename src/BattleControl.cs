/*
 * Runs the automatic round loop as a chain of coroutines. startgame decides each round between
 * waiting, a NeizhengManage turn, a battle or a campaign fight. startBattle builds the enemy army
 * and starts an attack, and battleEnd sends the result to onwin or onlost, which restart
 * startgame. timeOfRound counts down on every startgame call, and a fight happens only after it
 * drops below zero. iszhanyiWar records a campaign fight, so the end handlers know to return
 * control to ZhanYiManage instead of the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BattleControl : MonoBehaviour {
    public Jundui wufang_JD;
    public Jundui difang_JD;
    public InitJundui_player jundui_Player;
    public MainUIData mainui;
    public TextControl textControl;
    public ZhanYiManage zhanYiManage;
    private bool isWar=false;
    private bool iszhanyiWar=false;
    public AudioSource bgsource;
    public SetItem soundSet;
    
    private int timeOfRound = 5;
    // Start is called before the first frame update
    void Start() {
    }
    /// <summary>
    /// The counter drops on every call, including retries after an empty army or a failed roll.
    /// Example: starting from 5, the sixth call leaves it at -1, and if the roll passes, a fight
    /// starts.
    /// </summary>
    public IEnumerator startgame() {
        timeOfRound--;
        isWar = false;
        iszhanyiWar = false;
        if (wufang_JD.GetActiveBuduiItems().Count > 0) {
            // Calls that fail this roll post a thinking message, wait two seconds and start a
            // fresh startgame coroutine instead of looping in place.
            if (Random.Range(0f, 1f) > 0.5f) {
                jundui_Player.init();
                if (timeOfRound < 0) {
                    if (zhanYiManage.iscanZhanYi) {
                        iszhanyiWar = true;
                        zhanYiManage.init();
                    } else {
                        startBattle();
                    }
                    // The reset happens only once a fight is launched, so NeizhengManage turns in
                    // between keep lowering the counter.
                    timeOfRound = 5;
                }
                else {
                    GetComponent<NeizhengManage>().init();
                }
            } else {
                textControl.addContent(string.Format("{0}正在思考干些什么",mainui.playername));
                yield return new WaitForSeconds(2f);
                StartCoroutine(startgame());
            }
        }else {
            // With no active units in the player's army, JiangkuManage.setChuzhan is scheduled one
            // second later by name through Invoke, and the loop retries after two seconds.
            FindObjectOfType<JiangkuManage>().Invoke("setChuzhan", 1);
            textControl.addContent(string.Format("{0}正在思考干些什么", mainui.playername));
            yield return new WaitForSeconds(2f);
            StartCoroutine(startgame());
        }
       
    }
    /// <summary>
    /// If initDifangJundui could not add any unit, zhujiang stays null, so the round is abandoned
    /// and startgame runs again. Otherwise the result of YP.isTrue(50) picks which Jundui attacks.
    /// </summary>
    private void startBattle() {
        isWar = true;
        initDifangJundui();
        if (difang_JD.zhujiang == null) {
            textControl.addContent("事件ID7，敌方随机武将ID出战");
            StartCoroutine(startgame());
            return;
        }
        textControl.addContent(string.Format("{0}遭遇到{1}军队攻击", mainui.playername, difang_JD.zhujiang.jiangling_txt.text));
        if (YP.isTrue(50)) {
            StartCoroutine(wufang_JD.attack(difang_JD));
        } else {
            StartCoroutine(difang_JD.attack(wufang_JD));
        }
    }
    /// <summary>
    /// Called with the winning army; anything other than wufang_JD, including null, is handled as a
    /// loss.
    /// </summary>
    public void battleEnd(Jundui windui) {
        if (windui == wufang_JD) {
            StartCoroutine(onwin());
        } else {
            StartCoroutine(onlost());
        }
    }
    private IEnumerator onwin()
    {
        textControl.addContent(string.Format("{0}战胜了{1}的军队，获得了{2}点经验", mainui.playername, difang_JD.zhujiang.jiangling_txt.text, difang_JD.junGong));
        mainui.level_exp += difang_JD.junGong;
        yield return new WaitForSeconds(2f);
        foreach (BuduiItem item in difang_JD.GetActiveBuduiItems()) {
            // Each active enemy unit may yield one equipment row, which is sold at once for col_10
            // times that unit's level. For example, 30 at level 3 gives 90 money; null means the
            // unit had nothing to drop.
            Excel.sheet2_RowData rowdata = item.ramdonZhuangBei();
            if (rowdata != null) {
                int money = rowdata.col_10 * item.level;
                FindObjectOfType<TextControl>().addContent(string.Format("获得了 {0} 的 {1}，出售后获得 {2} 金钱。",
                                                                          item.jiangling_txt.text,
                                                                          rowdata.col_2, money));
                mainui.jinqian += money;
                yield return new WaitForSeconds(1);
            }
        }
        FindObjectOfType<TextControl>().addContent(string.Format("{0} 搜刮完毕。", mainui.playername));
        yield return new WaitForSeconds(1);

        FindObjectOfType<TextControl>().addContent(string.Format("{0} 在招降...。", mainui.playername));
        yield return new WaitForSeconds(1);
        // Recruitment compares one random active unit from each side. YP.isTrue receives their
        // jiazhi difference, which is negative when the enemy unit is stronger, and a true result
        // adds the enemy unit to JiangkuManage with its star.
        BuduiItem wuItem = YP.ramdonInList(wufang_JD.GetActiveBuduiItems(), false);
        BuduiItem diItem = YP.ramdonInList(difang_JD.GetActiveBuduiItems(), false);
        if (YP.isTrue(wuItem.jiazhi - diItem.jiazhi)) {
            FindObjectOfType<TextControl>().addContent(string.Format("{0} 愿助主公完成大业。", diItem.jiangling_txt.text));
            FindObjectOfType<JiangkuManage>().addJiangku(diItem.jiangling_index, diItem.star, 1);
        } else {
            FindObjectOfType<TextControl>().addContent(string.Format("{0} 不愿归降。", diItem.jiangling_txt.text));
        }
        yield return new WaitForSeconds(1);

        FindObjectOfType<TextControl>().addContent(string.Format("{0} 在进行恢复...疗伤完成。", mainui.playername));
        wufang_JD.zhengbing();
        yield return new WaitForSeconds(1);

        // The enemy army is cleared only after looting and recruitment, because both still read
        // its units.
        difang_JD.clear();
        // A campaign fight hands control back to ZhanYiManage instead of restarting the round
        // loop.
        if (iszhanyiWar) {
            StartCoroutine(zhanYiManage.onwin());
        }
        else {
            StartCoroutine(startgame());
        }
    }
    private IEnumerator onlost() {
        textControl.addContent(string.Format("{0}惨败于{1}的军队", mainui.playername,
                                              difang_JD.zhujiang.jiangling_txt.text));
        yield return new WaitForSeconds(3f);
        difang_JD.clear();
        
        if (iszhanyiWar) {
            StartCoroutine(zhanYiManage.onlost());
        }
        else {
            StartCoroutine(startgame());
        }
        // The player's army is restored with zhengbing after a loss as well as after a win.
        wufang_JD.zhengbing();
    }
    /// <summary>
    /// Resets both armies, plays background music only when the sound setting's state is on, and
    /// starts the round loop. CreateRoleManage calls this when a new character is confirmed.
    /// </summary>
    public void init() {
        jundui_Player.clear();
        jundui_Player.init();
        difang_JD.clear();
        if (soundSet.state) {
            bgsource.Play();
        }
        StartCoroutine(startgame());
    }

    /// <summary>
    /// Builds the enemy from the current ZhanYiManage row. Elements 0 and 1 of the col_6 numbers
    /// bound the unit count, col_5 is the pool of general indices, and col_7 bounds the level.
    /// Random.Range with ints excludes its upper bound, hence the +1: bounds 2 and 4 yield 2, 3 or
    /// 4 units.
    /// </summary>
    private void initDifangJundui() {
        difang_JD.clear();
        int count = Random.Range(YP.stringArrayToIntArray(zhanYiManage.zhanyi_rowdata.col_6)[0],
                                 YP.stringArrayToIntArray(zhanYiManage.zhanyi_rowdata.col_6)[1] + 1);
        List<int> liujuIndexs = YP.arrayTolist(YP.stringArrayToIntArray(zhanYiManage.zhanyi_rowdata.col_5));
        List<int> jianglingIndexs = new List<int>();
        for (int i = 0; i < count; i++)
        {
            jianglingIndexs.Add(YP.ramdonInList(liujuIndexs, true));
        }
        int min = YP.stringArrayToIntArray(zhanYiManage.zhanyi_rowdata.col_7)[0];
        int max = YP.stringArrayToIntArray(zhanYiManage.zhanyi_rowdata.col_7)[1];
        BuduiItem first = null;
        foreach (int item in jianglingIndexs)
        {
            // addBudui may return null; those picks are skipped, so only a unit that was actually
            // added can become zhujiang.
            BuduiItem buduiItem = difang_JD.addBudui(item, Random.Range(min, max + 1), 0, int.MaxValue);
            if (buduiItem != null) {
                buduiItem.weapon.index = buduiItem.need_weapon.index;
                buduiItem.shield.index = buduiItem.need_shield.index;
                // Enemy enhancement levels are drawn between half and all of the player zhujiang's
                // levels, so enemies scale with the player's gear. With level 7, the lower bound
                // is 3 because of integer division.
                buduiItem.weapon.level_Qianghua = YP.ramdon(wufang_JD.zhujiang.weapon.level_Qianghua / 2, wufang_JD.zhujiang.weapon.level_Qianghua);
                buduiItem.shield.level_Qianghua = YP.ramdon(wufang_JD.zhujiang.shield.level_Qianghua / 2, wufang_JD.zhujiang.shield.level_Qianghua);
                if (first == null) {
                    first = buduiItem;
                }
            }
        }
        // ++ 第一个是战武将
        difang_JD.zhujiang = first;
    }
    public void newGame() {
        print("newGame");
    }

    /// <summary>
    /// A general index counts as taken if either army holds it.
    /// </summary>
    public bool isExist(int jianglingIndex) {
        return wufang_JD.isExist(jianglingIndex) || difang_JD.isExist(jianglingIndex);
    }

    // Update is called once per frame
    void Update() {
    }


}
