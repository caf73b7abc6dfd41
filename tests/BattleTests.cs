/*
 * Each test starts a fresh game with Play.newGame, fetches the game's components with Play.one,
 * and reaches private methods by name through Play.call, whose return value some tests check.
 * Play.wait lets timed steps run, and results are checked on the text in Play.log and on the
 * fields of Play.mainui and the units. Several tests end by asserting that Engine.errors is empty.
 * The wufang and difang properties read the armies from BattleControl on every use, so they always
 * follow the game the current test started.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static Jundui wufang => Play.one<BattleControl>().wufang_JD;
    static Jundui difang => Play.one<BattleControl>().difang_JD;

    [Fact]
    public void a_domestic_task_runs_and_gives_the_player_exp()
    {
        Play.newGame(seed: 3);
        // Iron and money are raised so that whichever task is picked can pay its cost.
        Play.mainui.tiekuang = 1000;
        Play.mainui.jinqian = 1000;
        var neizheng = Play.one<NeizhengManage>();
        neizheng.init();
        Play.wait(6);
        // The pattern accepts any of the six task names, so the test holds whichever task runs
        // first.
        Assert.Matches("(收割粮食|挖矿|造装备|主城修筑|炼铁|开垦农田)完成：.*获得了\\d+点经验", Play.log);
        // The exp may already have rolled into a level-up, which resets level_exp to 0, so a
        // higher level also passes.
        Assert.True(Play.mainui.level_exp > 0 || Play.mainui.level > 1);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void each_domestic_task_pays_its_cost_and_yields_by_politics()
    {
        Play.newGame();
        var neizheng = Play.one<NeizhengManage>();
        var mainui = Play.mainui;
        var units = wufang.GetBuduiItems();
        // Each unit's share is divided by 10 before summing, so politics values of 75 and 68 give
        // 7 + 6 = 13, not 14.
        int politics = units.Sum(u => u.jiangling_zhengzhi / 10);

        // The building tasks need strictly more 铁矿 than they cost.
        mainui.tiekuang = units.Count;
        Play.call(neizheng, "init_neizheng_funcs");
        // With iron only equal to the unit count, the building tasks are left out. Three entries
        // remain in the private title_funcs, which are read by reflection.
        Assert.Equal(3, ((System.Collections.ICollection)typeof(NeizhengManage).GetField("title_funcs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(neizheng)).Count);

        mainui.tiekuang = 1000;
        Play.call(neizheng, "titel_addExpToZhucheng");
        // The title step charges one iron per unit per city level, so 4 units at level 1 turn 1000
        // into 996.
        Assert.Equal(1000 - units.Count * mainui.zhucheng_level, mainui.tiekuang);
        foreach (var u in units) Play.call(neizheng, "addExpToZhucheng", u);
        Assert.Equal(politics, mainui.zhucheng_exp);
        // Setting exp to exactly the level-1 row's col_3 raises the city to level 2 and leaves 0
        // exp.
        mainui.zhucheng_exp = Excel.sheet4.instanse.datas[1].col_3;
        Assert.Equal((2, 0), (mainui.zhucheng_level, mainui.zhucheng_exp));

        // The harvest grows with the farm's level.
        mainui.nongye_level = 3;
        foreach (var u in units) Play.call(neizheng, "shougeliangshi", u);
        // At farm level 3, each unit's politics share is tripled.
        Assert.Equal(politics * 3, mainui.liangshi);
        foreach (var u in units) Play.call(neizheng, "wakuang", u);
        // Iron is what was left after the level-1 charge, plus one politics share per unit from
        // mining.
        Assert.Equal(1000 - units.Count + politics, mainui.tiekuang);

        int level = mainui.level, junshi = mainui.junshi;
        // The exp given is col_2 plus col_3 of the current level's row. The assertion shows this
        // lands on exactly one level-up, with 0 exp left and one more junshi.
        Play.call(neizheng, "tail_wakuang", Excel.sheet4.instanse.datas[level].col_2 + Excel.sheet4.instanse.datas[level].col_3);
        Assert.Equal((level + 1, junshi + 1, 0), (mainui.level, mainui.junshi, mainui.level_exp));
    }

    [Fact]
    public void making_equipment_forges_the_weapon_then_the_shield_then_strengthens()
    {
        Play.newGame();
        var neizheng = Play.one<NeizhengManage>();
        var unit = wufang.GetBuduiItems()[0];
        Play.mainui.jinqian = 20;
        // With 20 money, forging fails, returns 0 and leaves the weapon slot empty.
        Assert.Equal(0, Play.call(neizheng, "zaozhuangbei", unit));
        Assert.True(unit.weapon.isempty);

        Play.mainui.jinqian = 1000;
        int attack = unit.attack;
        // The call returns what it paid, here the forging cost of the needed weapon.
        Assert.Equal(unit.need_weapon.costOfDazao, Play.call(neizheng, "zaozhuangbei", unit));
        Assert.Equal(unit.need_weapon.index, unit.weapon.index);
        Assert.Equal(ZhuangbeiItem.getTypeOfWeapon(unit.weapon.zb_rowdata), unit.bingzhong);
        Assert.Equal(attack + unit.weapon.attack, unit.attack);
        Assert.Equal(1000 - unit.weapon.costOfDazao, Play.mainui.jinqian);

        // With the weapon filled, the next call forges the shield. The unit's whole defence then
        // comes from that shield.
        Play.call(neizheng, "zaozhuangbei", unit);
        Assert.Equal(unit.need_shield.index, unit.shield.index);
        Assert.Equal(unit.shield.defend, unit.defend);

        int cost = unit.weapon.costOfQianghua, weaponAttack = unit.weapon.attack;
        // Once both slots are filled, the call strengthens the weapon at its level-0 cost, and the
        // next strengthening costs more.
        Assert.Equal(cost, Play.call(neizheng, "zaozhuangbei", unit));
        Assert.Equal(1, unit.weapon.level_Qianghua);
        Assert.True(unit.weapon.attack > weaponAttack);
        Assert.True(unit.weapon.costOfQianghua > cost);
        Assert.Equal(1, wufang.zhujiang.weapon.level_Qianghua);
        // The weapon is ahead, so the shield is strengthened next.
        Play.call(neizheng, "zaozhuangbei", unit);
        Assert.Equal(1, unit.shield.level_Qianghua);
        Assert.Contains("强化到了1级", Play.log);
    }

    [Fact]
    public void a_battle_is_fought_to_its_end_and_the_army_heals()
    {
        Play.newGame(seed: 5);
        var battle = Play.one<BattleControl>();
        Play.call(battle, "startBattle");
        Assert.Contains("遭遇到", Play.log);
        Assert.NotEmpty(difang.GetBuduiItems());
        // The loop waits at most 90 steps for a win or a loss in the log. The wait after it gives
        // the healing time to finish.
        for (int i = 0; i < 90 && !Play.log.Contains("战胜了") && !Play.log.Contains("惨败于"); i++) Play.wait(1);
        Play.wait(8);
        Assert.Contains("疗伤完成", Play.log);
        Assert.Matches("攻击了.*杀敌\\d+", Play.log);
        // After healing, every active unit is back to its full bing_total.
        Assert.All(wufang.GetActiveBuduiItems(), u => Assert.Equal(u.bing_total, u.bing));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void damage_follows_attack_troop_type_bonus_and_defence_and_units_fall()
    {
        Play.newGame();
        var qibing = difang.addBudui(Play.id("吕布"), 3, 0, int.MaxValue);
        var gongbing = difang.addBudui(Play.id("诸葛亮"), 3, 0, int.MaxValue);
        // Giving the second unit its needed shield makes its defend nonzero, so the subtraction is
        // tested.
        gongbing.shield.index = gongbing.need_shield.index;
        int before = gongbing.bing;
        // The first unit gets a 30% bonus and the second a 30% cut. Integer division is used, so
        // attack 100 against defence 40 gives 100 + 30 - 40 = 90, and the attacker gains 90 exp.
        int damage = qibing.attack + qibing.attack * 30 / 100 - gongbing.defend;
        qibing.attacking(gongbing);
        Assert.Equal(before - damage, gongbing.bing);
        Assert.Equal(damage, qibing.exp);

        before = qibing.bing;
        damage = gongbing.attack - gongbing.attack * 30 / 100 - qibing.defend;
        gongbing.attacking(qibing);
        Assert.Equal(before - damage, qibing.bing);

        // A defence above the attack takes nothing and gives no exp.
        before = gongbing.bing;
        int exp = qibing.exp;
        // A strengthening level of 1000 lifts defence above attack. Damage then stays at 0, no exp
        // is given, and the log shows 杀敌0.
        gongbing.shield.level_Qianghua = 1000;
        qibing.attacking(gongbing);
        Assert.Equal((before, exp), (gongbing.bing, qibing.exp));
        Assert.Contains("杀敌0", Play.log);
        gongbing.shield.level_Qianghua = 0;

        gongbing.bing = 1;
        // With one soldier left, bing stops at 0, and the unit is marked dead and taken out of the
        // army list.
        qibing.attacking(gongbing);
        Assert.Equal(0, gongbing.bing);
        Assert.False(gongbing.isalive);
        Assert.DoesNotContain(gongbing, difang.GetBuduiItems());

        // A general who reaches his level's exp goes up a level and is healed.
        qibing.bing = 1;
        // At level 3, exp of exactly that row's col_2 raises the general to level 4, leaves 0 exp
        // and refills his soldiers.
        qibing.exp = Excel.sheet4.instanse.datas[3].col_2;
        Assert.Equal((4, 0), (qibing.level, qibing.exp));
        Assert.Equal(qibing.bing_total, qibing.bing);
    }

    [Fact]
    public void a_win_sells_the_loot_tries_a_recruit_and_goes_on()
    {
        Play.newGame();
        var battle = Play.one<BattleControl>();
        var enemy = difang.addBudui(Play.id("周仓"), 2, 0, 1);
        difang.zhujiang = enemy;
        // Money starts at 0, so after the win it must equal the sale amount printed in the log.
        Play.mainui.jinqian = 0;
        battle.battleEnd(wufang);
        Play.wait(8);
        Assert.Contains("战胜了", Play.log);
        var sold = System.Text.RegularExpressions.Regex.Match(Play.log, "出售后获得 (\\d+) 金钱");
        Assert.True(sold.Success);
        Assert.Equal(int.Parse(sold.Groups[1].Value), Play.mainui.jinqian);
        // Either recruit outcome is accepted, since the recruit can go either way.
        Assert.Matches("愿助主公完成大业|不愿归降", Play.log);
        Assert.Empty(difang.GetActiveBuduiItems());
    }

    [Fact]
    public void a_campaign_charges_grain_the_boss_leads_and_beating_him_advances_the_stage()
    {
        Play.newGame();
        var zhanyi = Play.one<ZhanYiManage>();
        var stage = zhanyi.zhanyi_rowdata;
        // This checks, as a precondition, that the stage's col_11 is larger than the number of ids
        // listed in col_4.
        Assert.True(stage.col_11 > YP.stringArrayToIntArray(stage.col_4).Length);
        Play.mainui.liangshi = 100;
        int units = wufang.GetActiveBuduiItems().Count;
        Assert.True(zhanyi.iscanZhanYi);
        zhanyi.init();
        // Entering the campaign charges col_3 grain per active unit, so col_3 of 5 with 4 units
        // leaves 80.
        Assert.Equal(100 - stage.col_3 * units, Play.mainui.liangshi);
        Assert.Equal(zhanyi.bossname_txt.text, difang.zhujiang.jiangling_txt.text);
        Assert.Equal("张角", difang.zhujiang.jiangling_txt.text);
        Assert.Contains("讨伐张角军队，战于广宗", Play.log);

        // The checks right after the coroutine starts show that the stage advances before anything
        // is waited for.
        zhanyi.StartCoroutine(zhanyi.onwin());
        Assert.Equal(1, zhanyi.zhanyi_index);
        Assert.Equal("讨伐董卓", zhanyi.zhanyi_txt.text);
        Assert.Equal("董卓", zhanyi.bossname_txt.text);
        Assert.Contains("历史开始新的篇章，进入讨伐董卓", Play.log);

        // The random generals that fill the army are drawn from every id, and a full troop type is passed over.
        zhanyi.zhanyi_index = Excel.sheet1.instanse.datas.Count - 1;
        // The fill is repeated 100 times so that many random draws are made, and the boss still
        // leads each time.
        for (int i = 0; i < 100; i++) Play.call(zhanyi, "initDifangJundui");
        Assert.Equal(zhanyi.bossname_txt.text, difang.zhujiang.jiangling_txt.text);

        // Beating the last stage's boss keeps the last stage.
        zhanyi.StartCoroutine(zhanyi.onwin());
        // The index stays on the last row instead of going past it.
        Assert.Equal(Excel.sheet1.instanse.datas.Count - 1, zhanyi.zhanyi_index);
        Assert.Equal("五丈原之战", zhanyi.zhanyi_txt.text);
        Assert.Empty(Engine.errors);
    }
}
