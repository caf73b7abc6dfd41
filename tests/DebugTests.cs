/*
 * Drives the game through Play to check the debug panel and several small UI components. The first
 * test starts a new game and presses every debug button in turn; the order matters, since later
 * checks such as clear read state that earlier clicks set. The other tests each create a bare
 * GameObject with placed, add one component, fill its fields by hand, then advance engine time
 * with Play.wait so the component's per-frame updates run before the asserts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugTests
{
    [Fact]
    public void the_debug_buttons_add_resources_speed_up_set_the_stage_and_clear_saves()
    {
        // newGame runs loading, role creation and deployment, so mainui, the roster and the stage
        // exist before any debug button is pressed.
        Play.newGame();
        Play.click("debug");
        foreach (var b in new[] { "addmoney", "addliangshi", "addBaiyin", "addhuangjin" }) Play.click(b);
        var mainui = Play.mainui;
        Assert.Equal((1000, 1000, 1000), (mainui.jinqian, mainui.baiyi, mainui.huangjin));
        // liangshi is only required to be at least 1000, so any amount the new game already holds
        // still passes.
        Assert.True(mainui.liangshi >= 1000);
        Play.click("speed");
        // speed toggles the engine time scale: the first click sets 3, the second returns it to 1.
        Assert.Equal(3, Time.timeScale);
        Play.click("speed");
        Assert.Equal(1, Time.timeScale);
        Play.click("setZhanyi");
        Assert.Equal("讨伐董卓", Play.one<ZhanYiManage>().zhanyi_txt.text);
        Play.click("addJiangling");
        // addJiangling is expected to give the roster entry with id 1 exactly one five-star copy.
        Assert.Equal(1, Play.one<JiangkuManage>().getJiangku(1).starData.star_5);
        Play.click("initJiangling");
        Assert.Equal("10", Play.one<TestScript>().budui.level_txt.text);
        Play.click("msg");
        // Scene.show returns the visible texts as "path: text" lines, and Assert.Contains on that
        // collection needs one whole line equal to the string.
        Assert.Contains("msg: 调试消息", Scene.show());
        Play.click("printPath");
        // Play.log holds everything written to Console since start, because start redirects
        // Console to a StringWriter.
        Assert.Contains("root/Canvas/debug/testScript", Play.log);
        Play.click("match");
        // Carriage returns are stripped so that 1000 on a line of its own matches whichever
        // newline the log uses.
        Assert.Contains("\n1000\n", Play.log.Replace("\r", ""));
        Play.click("printScreen");
        // The printed size matches the 1280 by 720 screen that the auto scale test also relies on.
        Assert.Contains("debug/DebugText: width:1280,height:720", Scene.show());
        Play.click("toggle");
        // Play.one uses FindObjectOfType, which does not find the hidden object, so the first
        // toggle makes it null and the second brings it back.
        Assert.Null(Play.one<TestScript>());
        Play.click("toggle");
        Assert.NotNull(Play.one<TestScript>());
        Play.click("clear");
        // The mainui reference was taken before clear, so clear must reset that same component's
        // fields, and it must also set firstGame back to true.
        Assert.Equal(0, mainui.jinqian);
        Assert.True(Play.one<OnFirstGame>().firstGame);
    }

    /// <summary>
    /// Creates an empty named GameObject at the scene root; each test attaches only the components
    /// it needs.
    /// </summary>
    static GameObject placed(string name) => new GameObject(name);

    [Fact]
    public void game_font_shows_a_number_as_sprites_and_reads_it_back()
    {
        Play.start();
        var font = placed("font").AddComponent<GameFont>();
        font.font_sprites = new List<Sprite>();
        // Ten digit sprites, then the two sign sprites; each sprite's name tells the asserts which
        // glyph an image shows.
        foreach (var n in new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "negative", "positive" }) font.font_sprites.Add(new Sprite { name = n });
        // Four slots: -25 needs three (sign, 2, 5), so the fourth must be switched off.
        font.images = new Image[4];
        for (int i = 0; i < 4; i++) font.images[i] = new GameObject("digit" + i).AddComponent<Image>();
        // Lets the component's startup run before value is first set.
        Play.wait(0.1f);
        font.value = -25;
        // The sign comes first, then the digits from most significant to least.
        Assert.Equal(new[] { "negative", "2", "5" }, new[] { font.images[0].sprite.name, font.images[1].sprite.name, font.images[2].sprite.name });
        Assert.False(font.images[3].gameObject.activeSelf);
        // Reading value back gives -25 again, so the sign survives the round trip through the
        // sprites.
        Assert.Equal(-25, font.value);
        // With isShowPositive set, a positive number also gets a sign sprite in slot 0.
        font.isShowPositive = true;
        font.value = 7;
        Assert.Equal("positive", font.images[0].sprite.name);
        Assert.Equal(7, font.value);
    }

    [Fact]
    public void an_animation_advances_its_frames_and_stops_on_the_last_unless_looping()
    {
        Play.start();
        var go = placed("anim");
        go.AddComponent<Image>();
        var anim = go.AddComponent<UIAnamtion>();
        anim.sprites = new List<Sprite> { new Sprite { name = "a" }, new Sprite { name = "b" }, new Sprite { name = "c" } };
        anim.frameRate = 1;
        Play.wait(0.05f);
        // From frame 0, 0.15 s moves to frame 1 and a further 0.1 s to frame 2; on the last frame
        // without isloop the object switches itself off.
        anim.frame = 0;
        Play.wait(0.15f);
        Assert.Equal(1, anim.frame);
        Play.wait(0.1f);
        Assert.Equal(2, anim.frame);
        Assert.False(go.activeSelf);

        // With isloop set, stepping past the last of the three frames wraps to 0 and the object
        // stays active.
        anim.isloop = true;
        go.SetActive(true);
        anim.frame = 2;
        Assert.True(go.activeSelf);
        anim.frame++;
        Assert.Equal(0, anim.frame);
    }

    [Fact]
    public void synchro_text_mirrors_its_targets()
    {
        Play.start();
        var sync = placed("sync");
        var text = sync.AddComponent<Text>();
        var s = sync.AddComponent<SynchroText>();
        s.target = placed("a").AddComponent<Text>();
        s.target2 = placed("b").AddComponent<Text>();
        s.target.text = "3";
        s.target2.text = "兵100";
        s.target2_pattern = "\\d+";
        // synchroFormat1 runs on every update and joins target's text with the digits that
        // target2_pattern matches in target2: "3" and "兵100" give "3/100".
        s.onupdate.AddPersistentListener(s.synchroFormat1);
        Play.wait(0.1f);
        Assert.Equal("3/100", text.text);
        s.target.text = "4";
        // The mirrored text follows a change to target within one update.
        Play.wait(0.05f);
        Assert.Equal("4/100", text.text);
        // synchroFormat3 uses target2's whole text instead of the matched digits: "4 兵100级".
        s.synchroFormat3();
        Assert.Equal("4 兵100级", text.text);
    }

    [Fact]
    public void a_progress_bar_follows_its_text_and_stays_within_its_total()
    {
        Play.start();
        var bar = placed("bar").AddComponent<ProessBar>();
        bar.image = placed("fill").AddComponent<Image>();
        bar.total_txt = placed("total").AddComponent<Text>();
        bar.current_txt = placed("current").AddComponent<Text>();
        bar.total = 200;
        // current 300 is clamped to total 200: the text shows 200 and the fill is full.
        bar.current = 300;
        Assert.Equal(("200", 1f), (bar.current_txt.text, bar.image.fillAmount));
        // With isupdate set, the bar reads current from current_txt on update: 50 of 200 gives a
        // fill of 0.25.
        bar.isupdate = true;
        bar.current_txt.text = "50";
        Play.wait(0.05f);
        Assert.Equal(0.25f, bar.image.fillAmount);
    }

    [Fact]
    public void on_event_reports_awake_start_and_the_observed_object_turning_on_and_off()
    {
        Play.start();
        var go = placed("events");
        // The object is inactive before OnEvent is added, so Awake only runs at SetActive(true),
        // after all listeners are attached.
        go.SetActive(false);
        var e = go.AddComponent<OnEvent>();
        var seen = new List<string>();
        e.onAwake.AddPersistentListener(() => seen.Add("awake"));
        e.onAfterAwake.AddPersistentListener(() => seen.Add("afterAwake"));
        e.onStart.AddPersistentListener(() => seen.Add("start"));
        e.onActive.AddPersistentListener(() => seen.Add("on"));
        e.onDeactive.AddPersistentListener(() => seen.Add("off"));
        e.observeObject = placed("observed");
        go.SetActive(true);
        Play.wait(0.05f);
        e.observeObject.SetActive(false);
        Play.wait(0.05f);
        // The listeners fire in this order: the three lifecycle events, then "on", and "off" only
        // after the observed object is turned off.
        Assert.Equal(new[] { "awake", "afterAwake", "start", "on", "off" }, seen);
    }

    [Fact]
    public void set_time_out_fires_once_per_enable_and_counts_down()
    {
        Play.start();
        var go = placed("timer");
        // Inactive first for the same reason: onenable must be counted by the listener attached
        // below.
        go.SetActive(false);
        var t = go.AddComponent<SetTimeOut>();
        t.timeBeforeDisable = 1;
        int timeouts = 0, enables = 0;
        t.ontimeout.AddPersistentListener(() => timeouts++);
        t.onenable.AddPersistentListener(() => enables++);
        go.SetActive(true);
        Play.wait(0.5f);
        var label = placed("label").AddComponent<Text>();
        t.setText(label);
        // Halfway through the one-second countdown, setText shows the remaining time as "0".
        Assert.Equal("0", label.text);
        Play.wait(1);
        // After 1.5 s the timeout has fired once, onenable has fired twice, and the component has
        // disabled itself.
        Assert.Equal((1, 2, false), (timeouts, enables, t.enabled));
        Play.wait(1);
        // While disabled no further timeout fires.
        Assert.Equal(1, timeouts);
        // Enabling again starts a new countdown; 1.1 s is past timeBeforeDisable, so a second
        // timeout fires.
        t.enabled = true;
        Play.wait(1.1f);
        Assert.Equal(2, timeouts);

        var calls = new List<int>();
        // CallWithDelayTimes passes the remaining count 3, 2, 1 at 0.1 s steps and then runs the
        // final action, which adds 0; all fit inside 0.5 s.
        t.StartCoroutine(SetTimeOut.CallWithDelayTimes(0.1f, 3, calls.Add, () => calls.Add(0)));
        Play.wait(0.5f);
        Assert.Equal(new[] { 3, 2, 1, 0 }, calls);
    }

    [Fact]
    public void auto_scale_follows_the_screen_ratio()
    {
        Play.start();
        var go = placed("scaled");
        var scale = go.AddComponent<AutoScale>();
        scale.canScaleX = true;
        Play.wait(0.05f);
        // The expected x scale is the screen ratio divided by the 960 by 640 reference ratio:
        // 1.778 / 1.5 ≈ 1.185; y stays 1 because only canScaleX is set.
        Assert.Equal(1280f / 720 / (960f / 640), go.transform.localScale.x, 3);
        Assert.Equal(1, go.transform.localScale.y);
    }
}
