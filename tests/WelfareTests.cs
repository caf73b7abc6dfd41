/*
 * Checks the welfare rows, gift codes, purchases and network time. openFuli sets NetWorkTime.time
 * directly and reopens the panel so each row works from that time; invoking FixedTimeCallback's
 * oncallback or a row's ondaycallback stands for the daily reset. The last test runs TimeServer as
 * a separate process on a free port to check that time is fetched and that the daily reset fires
 * once at its hour, then kills it to check the fallback time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class WelfareTests
{
    /// <summary>
    /// A fixed clock value so day counts and resets are reproducible.
    /// </summary>
    static readonly DateTime today = new DateTime(2026, 12, 18, 9, 0, 0);
    static FuliItem row(int n) => Play.find<FuliItem>("fuliItem" + n);
    static string shown => string.Join("\n", Scene.show());

    /// <summary>Opens the welfare panel at the given network time, as the time server would set it.</summary>
    static void openFuli(DateTime time)
    {
        Play.one<NetWorkTime>().time = time;
        // Passing through battle makes FuliManage become the current panel afresh.
        Play.click("battle");
        Play.click("FuliManage");
    }

    [Fact]
    public void the_monthly_card_pays_silver_once_a_day_while_it_runs()
    {
        Play.newGame();
        openFuli(today);
        // Without the monthly card, row 1 cannot be claimed.
        Assert.False(row(1).lingqu_btn.interactable);
        Play.find<ChongZhiItem>("yueKa").onpurchaseComplete_yueka();
        openFuli(today);
        Assert.Equal("剩余天数:30/30天", row(1).desc_txt.text);
        // Claiming pays 100 silver; a second click fails because the button is no longer
        // interactable.
        Play.click("fuliItem1/lingqu_btn");
        Assert.Equal(100, Play.mainui.baiyi);
        Assert.False(Scene.click("fuliItem1/lingqu_btn"));

        Play.find<FixedTimeCallback>("FuliManage").oncallback.Invoke();
        // After a reset and 29 days, one day remains and the claim pays again: 200 in all.
        openFuli(today.AddDays(29));
        Assert.Equal("剩余天数:1/30天", row(1).desc_txt.text);
        Play.click("fuliItem1/lingqu_btn");
        Assert.Equal(200, Play.mainui.baiyi);

        Play.find<FixedTimeCallback>("FuliManage").oncallback.Invoke();
        // Past the 30 days nothing remains and the button stays off.
        openFuli(today.AddDays(45));
        Assert.Equal("剩余天数:0/30天", row(1).desc_txt.text);
        Assert.False(row(1).lingqu_btn.interactable);
    }

    [Fact]
    public void the_campaign_reward_grows_with_the_stage_and_doubles_with_the_card()
    {
        Play.newGame();
        Play.one<ZhanYiManage>().zhanyi_index = 2;
        openFuli(today);
        // Stage index 2 pays 30 silver; with the card the next claim pays 60, giving 90.
        Assert.Equal("累计完成战役2个", row(2).desc_txt.text);
        Play.click("fuliItem2/lingqu_btn");
        Assert.Equal(30, Play.mainui.baiyi);
        Assert.False(row(2).lingqu_btn.interactable);

        Play.find<ChongZhiItem>("yueKa").onpurchaseComplete_yueka();
        // Resets row 2 alone, so it can be claimed again the same day.
        row(2).ondaycallback();
        openFuli(today);
        Play.click("fuliItem2/lingqu_btn");
        Assert.Equal(90, Play.mainui.baiyi);
        Assert.Contains("闯关福利+60白银", shown);
    }

    [Fact]
    public void a_rewarded_ad_pays_silver_ten_times_a_day()
    {
        Play.newGame();
        openFuli(today);
        for (int i = 1; i <= 10; i++)
        {
            int before = Play.mainui.baiyi;
            Play.click("fuliItem3/lingqu_btn");
            // Each ad pays 1 to 7 silver, lowers the remaining count and disables the button until
            // the 10 s cooldown passes.
            Assert.InRange(Play.mainui.baiyi - before, 1, 7);
            Assert.Equal($"剩余观看广告次数{10 - i}/10", row(3).jiangli_txt.text);
            Assert.False(row(3).lingqu_btn.interactable);
            Play.wait(10.1f);
        }
        Assert.False(row(3).lingqu_btn.interactable);
        Play.find<FixedTimeCallback>("FuliManage").oncallback.Invoke();
        Play.start(fresh: false);
        openFuli(today);
        Play.click("fuliItem3/lingqu_btn");
        // After the reset and a restart, one click gives clickTime 1, so the reset was saved.
        Assert.Equal(1, row(3).clickTime);
    }

    [Fact]
    public void paid_five_star_draws_cost_gold_three_times_a_day_from_their_pools()
    {
        Play.newGame();
        openFuli(today);
        Play.click("fuliItem4/lingqu_btn");
        // With no gold, the first row-4 draw is refused with the 60 gold price.
        Assert.Contains("需要 元宝60", shown);
        Play.mainui.huangjin = 1000;
        var ku = Play.one<JiangkuManage>();
        for (int n = 4; n <= 6; n++)
            for (int i = 0; i < 3; i++)
            {
                Play.click($"fuliItem{n}/lingqu_btn");
                // jiangling_index is 1-based, hence the minus one into sheet0 datas.
                var drawn = Excel.sheet0.instanse.datas[row(n).tmpbuduiItem.jiangling_index - 1];
                Assert.Equal(5, drawn.col_10);
                // Row 5 draws only from generals with col_5 above 95, row 6 from those with col_4
                // above 95.
                if (n == 5) Assert.True(drawn.col_5 > 95);
                if (n == 6) Assert.True(drawn.col_4 > 95);
                Assert.NotNull(ku.getJiangku(drawn.col_1));
                Play.wait(0.1f);
            }
        // Three row-4 draws at 60 and six row-5/6 draws at 120: 1000 - 180 - 720 = 100.
        Assert.Equal(1000 - 60 * 3 - 120 * 6, Play.mainui.huangjin);
        // After three draws row 4 cannot be clicked again that day.
        Assert.False(Scene.click("fuliItem4/lingqu_btn"));
        Assert.True(Play.one<FuliItem>().choujiangPlane.gameObject.activeSelf);
        row(4).ondaycallback();
        openFuli(today);
        Assert.True(row(4).lingqu_btn.interactable);
    }

    [Fact]
    public void a_gift_code_adds_its_resources_once_and_others_are_refused()
    {
        Play.start();
        Play.click("FuliManage");
        Assert.True(Scene.type("ma_input", "xinshou2026"));
        // The input is upper-cased as typed.
        Assert.Equal("XINSHOU2026", Play.find<UnityEngine.UI.InputField>("ma_input").text);
        Play.click("liangqu_btn");
        var mainui = Play.mainui;
        Assert.Equal((1000, 200, 200, 100, 0), (mainui.jinqian, mainui.tiekuang, mainui.liangshi, mainui.baiyi, mainui.huangjin));
        Assert.Contains("获得得 金钱1000 铁矿200 粮食200 白银100", shown);
        Play.click("liangqu_btn");
        Assert.Contains("福利ID无法重复使用", shown);
        Assert.Equal(1000, mainui.jinqian);

        Scene.type("ma_input", "nosuchcode");
        Play.click("liangqu_btn");
        Assert.Contains("无效福利ID", shown);
        Scene.type("ma_input", "abcdefghijklmnopqrstuvwxyz");
        // The code field keeps only the first 18 characters.
        Assert.Equal("ABCDEFGHIJKLMNOPQR", Play.find<UnityEngine.UI.InputField>("ma_input").text);
    }

    [Fact]
    public void a_purchase_adds_gold_and_silver_and_the_card_turns_its_button_off()
    {
        Play.newGame();
        Play.one<NetWorkTime>().time = today;
        Play.click("chongZhi");
        // The expression is false if the card's button cannot be clicked or if clicking it gives
        // no gold.
        Assert.False(Scene.click("yueKa/cost_btn") && Play.mainui.huangjin > 0);
        Play.find<ChongZhiItem>("chongZhiItem (1)").onpurchaseComplete();
        // chongZhiItem (1) gives 60 gold and 10 silver; the card adds 300 gold and marks row 1.
        Assert.Equal((60, 10), (Play.mainui.huangjin, Play.mainui.baiyi));
        Assert.Contains("获得 60元宝  10白银", shown);
        Play.find<ChongZhiItem>("yueKa").onpurchaseComplete_yueka();
        Assert.Equal(360, Play.mainui.huangjin);
        Assert.True(row(1).isYueKa);

        Play.start(fresh: false);
        // After a restart the card's button stays disabled.
        Assert.False(Play.find<ChongZhiItem>("yueKa").cost_btn.interactable);
    }

    static Process server(int port)
    {
        var p = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "TimeServer.dll")}\" {port}") { RedirectStandardOutput = true });
        // Reading the server's first output line waits until it is ready to answer.
        p.StandardOutput.ReadLine();
        return p;
    }

    static int freePort()
    {
        // Port 0 lets the system pick a free port; the listener is stopped so the server can bind
        // it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    [Fact]
    public void network_time_comes_from_the_server_and_fires_the_daily_reset_once_at_its_hour()
    {
        int port = freePort();
        using var p = server(port);
        try
        {
            PlayerPrefs.Load(null);
            var key = "FixedTimeCallbackroot/Canvas/FuliManage";
            // The last reset is saved as a day ago and row 4 is saved as used three times.
            NetWorkTime.saveTime(key, DateTime.UtcNow.AddDays(-1));
            PlayerPrefs.SetInt("FuliItemroot/Canvas/FuliManage/fuliItem4clickTime", 3);
            Play.start(fresh: false, timeUrl: $"http://127.0.0.1:{port}/");
            var time = Play.one<NetWorkTime>();
            var daily = Play.find<FixedTimeCallback>("FuliManage");
            // With hour 24 the first phase expects no reset: clickTime is still 3 after three
            // seconds.
            daily.hour = 24;
            int inited = 0, timer = 0;
            time.onInited.AddListener(() => inited++);
            time.onTimer.AddListener(() => timer++);
            Play.wait(3);
            // The fetched time is within a minute of the real UTC time.
            Assert.InRange((time.time - DateTime.UtcNow).TotalSeconds, -60, 60);
            Assert.Equal(time.time.ToString(), Play.mainui.time_txt.text);
            Assert.Equal(1, inited);
            // onTimer fires about once a second: 3 or 4 times in 3 s.
            Assert.InRange(timer, 3, 4);
            Assert.Equal(3, row(4).clickTime);

            // At hour 0 the reset fires and clears clickTime; setting 3 again, it stays 3, so the
            // reset runs once.
            daily.hour = 0;
            Play.wait(1);
            Assert.Equal(0, row(4).clickTime);
            row(4).clickTime = 3;
            Play.wait(2);
            Assert.Equal(3, row(4).clickTime);
        }
        finally { p.Kill(); }

        // With the server gone, a fresh start keeps the default time asserted below.
        Play.start(timeUrl: $"http://127.0.0.1:{port}/");
        Play.wait(2);
        Assert.Equal(new DateTime(1970, 1, 1), Play.one<NetWorkTime>().time);
    }
}
