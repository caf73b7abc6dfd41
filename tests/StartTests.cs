/*
 * Covers start-up and the main screens. It checks loading into role creation for a new save or
 * battle for a returning one, Program.Main reading commands from standard input and keeping the
 * game in a prefs file, role rolling and saving, turns over a long wait, the sound setting,
 * floating messages, panel switching and the battle log's text pool. deployed returns the sorted
 * names of the active units in battle, so comparisons ignore order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    static string[] deployed() => Play.one<BattleControl>().wufang_JD.GetActiveBuduiItems().Select(b => b.jiangling_txt.text).OrderBy(n => n).ToArray();

    [Fact]
    public void loading_leads_a_new_player_to_createRole_and_a_returning_one_to_battle()
    {
        Play.start();
        Play.wait(6);
        // After six seconds loading reaches 100%, and an empty save leads to createRole.
        Assert.Equal("100%", Play.text("num_txt"));
        Assert.Equal("createRole", Play.current);
        Play.click("OK_btn");
        Assert.Equal("battle", Play.current);
        // Nothing is deployed right after OK; three generals are out after 1.5 s.
        Assert.Empty(deployed());
        Play.wait(1.5f);
        var generals = deployed();
        Assert.Equal(3, generals.Length);

        // A restart on the same saves with a different seed must deploy the same generals, so they
        // come from the saves rather than a new roll.
        Play.start(fresh: false, seed: 2);
        Play.wait(6);
        Assert.Equal("battle", Play.current);
        Assert.Equal(generals, deployed());
        Assert.Contains("正在思考干些什么", Play.log);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void the_start_plays_commands_from_standard_input_and_keeps_the_game_in_its_file()
    {
        // The temp file is deleted so Main starts with no prefs file and creates it.
        var file = System.IO.Path.GetTempFileName();
        System.IO.File.Delete(file);
        Play.start();
        // Reset after Play.start so Main builds its own scene from an empty engine.
        Engine.Reset();
        // One command per line, ending with quit; an unknown button is reported in the log and the
        // script carries on.
        System.Console.SetIn(new System.IO.StringReader("wait 6\nshow\ntype playerNmae_txt 孙权\nclick OK_btn\nclick nosuchbutton\nwait 2\nclick jiangkuManage\nshow\nquit\n"));
        Program.Main(new[] { "--prefs", file, "--seed", "3", "--time", "http://127.0.0.1:9/" });
        Assert.Contains("> nothing to click: click nosuchbutton", Play.log);
        // (?s) lets . span lines: the show output lists the name field, and after the roster
        // opens, a card's upgrade button marked as a button.
        Assert.Matches(@"(?s)> createRole/playerNmae_txt: \S.*/Content/\d+_\S+/upgrade_btn \[button", Play.log);
        Engine.Reset();
        System.Console.SetIn(new System.IO.StringReader("wait 6\nshow\n"));
        // Only --prefs this time: loading the saved file sends the game straight to battle under
        // the typed name.
        Program.Main(new[] { "--prefs", file });
        // Deleted before the asserts so a failing assert does not leave the file behind.
        System.IO.File.Delete(file);
        Assert.Contains("> == battle", Play.log);
        Assert.Contains("> mainUI/playername_txt: 孙权", Play.log);
    }

    [Fact]
    public void creating_a_role_rolls_a_name_stats_and_three_generals_and_saves_them()
    {
        Play.start();
        Play.wait(6);
        var create = Play.one<CreateRoleManage>();
        var name = create.playerName;
        // The first character of the name comes from sheet5 col_2s and the rest from col_3s.
        Assert.Contains(name.Substring(0, 1), Excel.sheet5.instanse.col_2s);
        Assert.Contains(name.Substring(1), Excel.sheet5.instanse.col_3s);
        for (int i = 0; i < 50; i++)
        {
            // pro_btn rerolls the stats; over 50 rolls their sum stays within 0 to 120.
            Play.click("pro_btn");
            Assert.InRange(create.neizheng + create.junshi, 0, 120);
        }
        var stars = new[] { "jiangling_1_name_txt", "jiangling_2_name_txt", "jiangling_3_name_txt" }
            .Select(t => Excel.sheet0.instanse.datas.Find(r => r.col_2 == Play.text(t)).col_10);
        // The three offered generals have col_10 values 3, 4 and 5, in that order.
        Assert.Equal(new[] { 3, 4, 5 }, stars);

        // OK takes the typed name and the currently rolled stats into mainui.
        Play.find<InputField>("playerNmae_txt").text = "刘备";
        int neizheng = create.neizheng, junshi = create.junshi;
        Play.click("OK_btn");
        Assert.Equal("刘备", Play.mainui.playername);
        Assert.Equal("刘备", Play.mainui.zhujiang.jiangling_txt.text);
        Assert.Equal((neizheng, junshi), (Play.mainui.neizheng, Play.mainui.junshi));
        var cards = Play.one<JiangkuManage>();
        Assert.Equal(3, Enumerable.Range(1, 4).Sum(t => cards.bingsof(t).Count));
        Assert.False(Play.one<OnFirstGame>().firstGame);
    }

    [Fact]
    public void turns_follow_one_another_with_thinking_tasks_and_battles()
    {
        Play.newGame(seed: 4);
        // Starts with 1000 liangshi, then runs 240 s; the log must show thinking, a finished task,
        // a 讨伐 and a battle result.
        Play.mainui.liangshi = 1000;
        Play.wait(240);
        Assert.Contains("正在思考干些什么", Play.log);
        Assert.Matches("(收割粮食|挖矿|造装备|主城修筑|炼铁|开垦农田)完成", Play.log);
        Assert.Contains("讨伐", Play.log);
        Assert.True(Play.log.Contains("战胜了") || Play.log.Contains("惨败于"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void sound_setting_is_saved_shown_and_starts_the_music()
    {
        Play.newGame();
        Assert.True(Play.one<BattleControl>().bgsource.isPlaying);
        var sound = Play.one<SetItem>();
        Play.click("set");
        Play.click("close_btn");
        // close_btn turns the setting off and swaps which state's close_go is visible.
        Assert.False(sound.state);
        Assert.False(sound.open_state.close_go.activeSelf);
        Assert.True(sound.close_state.close_go.activeSelf);

        // After a restart the off setting is loaded and the music does not play.
        Play.start(fresh: false);
        Play.wait(6);
        Assert.False(Play.one<SetItem>().state);
        Assert.False(Play.one<BattleControl>().bgsource.isPlaying);
        Play.click("set");
        Play.click("open_btn");
        Assert.True(Play.one<SetItem>().open_state.close_go.activeSelf);
    }

    [Fact]
    public void a_floating_message_shows_its_text_floats_up_and_goes()
    {
        Play.start();
        Play.one<MSGManage>().show("你好");
        Assert.Contains("msg: 你好", Scene.show());
        // show adds the message as the canvas's last child.
        var message = Scene.canvas.transform.GetChild(Scene.canvas.transform.childCount - 1);
        float y = message.position.y;
        Play.wait(1);
        Assert.True(message.position.y > y);
        Play.wait(0.6f);
        // A destroyed GameObject converts to false, so this checks the message is gone.
        Assert.False(message.gameObject);
        Assert.DoesNotContain("msg: 你好", Scene.show());
    }

    [Fact]
    public void panels_switch_by_name_and_index_and_the_current_one_is_at_x_0()
    {
        Play.start();
        var ui = Scene.canvas.GetComponent<UIControle>();
        Assert.Equal("load", ui.currentUI.name);
        int switches = 0;
        ui.onSwitchUI.AddListener(() => switches++);
        Play.click("zhaoJian");
        Assert.Equal("zhaoJian", ui.currentUI.name);
        // The current panel sits at x 0; other panels are moved away from it.
        Assert.Equal(0, ui.currentUI.transform.position.x);
        ui.setCurrentUIByIndex(ui.uiItems.FindIndex(i => i.name == "set"));
        Assert.Equal("set", ui.currentUI.name);
        Assert.NotEqual(0, ui.uiItems.Find(i => i.name == "zhaoJian").transform.position.x);
        // Both the click and setCurrentUIByIndex count as switches.
        Assert.Equal(2, switches);
        Assert.True(ui.ishome);
        Assert.Equal(Play.one<BattleControl>(), ui.getUIData<BattleControl>());
        // getUIData returns null for a type that no panel holds.
        Assert.Null(ui.getUIData<Canvas>());
        Assert.Equal("洛阳", ui.local);
        ui.local = "许昌";
        Assert.Equal("位置:许昌", ui.local_txt.text);
        Play.click("jiangkuManage");
        // The roster has its own UIControle, which opens on ku_gongbings.
        Assert.True(Play.one<JiangkuManage>().GetComponent<UIControle>().currentUI.name == "ku_gongbings");
        Play.click("tabs/ku_qibings");
        Assert.Equal("ku_qibings", Play.one<JiangkuManage>().GetComponent<UIControle>().currentUI.name);
    }

    [Fact]
    public void the_battle_log_fills_its_pool_and_starts_again_from_the_top()
    {
        Play.start();
        var log = Play.one<TextControl>();
        int n = log.content_texts.Count;
        for (int i = 0; i < n; i++) log.addContent("line" + i);
        Assert.All(log.content_texts, t => Assert.True(t.gameObject.activeSelf));
        Assert.Equal("line" + (n - 1), log.content_texts[n - 1].text);
        // One line past the pool wraps to the first slot and hides the rest; the line is also
        // written to the console.
        log.addContent("again");
        Assert.Equal("again", log.content_texts[0].text);
        Assert.Equal(1, log.content_texts.Count(t => t.gameObject.activeSelf));
        Assert.Contains("again", Play.log);
        log.scrollbar.value = 0.5f;
        // The scrollbar is snapped back to 0 as soon as it is moved.
        Assert.Equal(0, log.scrollbar.value);
    }
}
