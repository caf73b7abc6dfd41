/*
 * Checks the general roster and the draw booths. The roster test adds copies with addJiangku,
 * merges stars, deploys and withdraws units, then restarts on the same saves and checks that owned
 * cards, deployments and stars are reloaded. The draw tests check the free draw, the silver price
 * of a paid draw and the ten-pull against the silver balance and the owned count. owned sums
 * starData.total over troop types 1 to 4 and is the measure of how many cards the player holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RosterTests
{
    /// <summary>
    /// Looked up on every use, so it still points at the live component after Play.start rebuilds
    /// the scene.
    /// </summary>
    static JiangkuManage ku => Play.one<JiangkuManage>();
    /// <summary>
    /// Roster cards are named "id_name", so this builds the object path of a general's card.
    /// </summary>
    static string card(string name) => $"{Play.id(name)}_{name}";
    static int owned() => Enumerable.Range(1, 4).Sum(t => ku.bingsof(t).Sum(c => c.starData.total));

    [Fact]
    public void the_roster_merges_stars_deploys_at_most_three_a_type_and_comes_back_after_a_restart()
    {
        Play.newGame();
        Play.click("jiangkuManage");
        Play.click("tabs/ku_daodunbings");
        // Five copies at star 3 and four at star 4, as the "星级:3 数量:5" line below confirms for
        // star 3.
        ku.addJiangku(Play.id("周仓"), 3, 5);
        Play.wait(0.1f);
        ku.addJiangku(Play.id("周仓"), 4, 4);
        Play.wait(0.1f);
        Assert.Contains($"jiangkuManage/ku_daodunbings/Viewport/Content/{card("周仓")}/numbers/star_3_txt: 星级:3 数量:5", Scene.show());

        // Five of a star make one of the next, and the merge cascades in one click.
        Play.click(card("周仓") + "/upgrade_btn");
        // One click cascades: five star-3 make one star-4, which makes five star-4 and so one
        // star-5, leaving 0, 0, 1.
        var zhoucang = ku.getJiangku(Play.id("周仓"));
        Assert.Equal((0, 0, 1), (zhoucang.starData.star_3, zhoucang.starData.star_4, zhoucang.starData.star_5));
        Assert.Equal("5", zhoucang.buduiItem.star_txt.text);
        Assert.Equal("star5", zhoucang.starDisplay.StarLogo_6.logo.sprite.name);
        Assert.False(zhoucang.starDisplay.StarLogo_8.gameObject.activeSelf);

        // At most three of a troop type go out.
        foreach (var name in new[] { "廖化", "于禁", "黄盖" }) ku.addJiangku(Play.id(name), 3, 1);
        Play.wait(0.1f);
        foreach (var name in new[] { "周仓", "廖化", "于禁", "黄盖" })
            if (!ku.getJiangku(Play.id(name)).ischuzhan) Play.click(card(name) + "/chuzhan_btn");
        Assert.Equal(3, ku.chuzhanof(2));
        Assert.Contains("盾兵 出征部队已满", string.Join("\n", Scene.show()));
        // Withdrawing any deployed unit frees a place and shows its chuzhan button again.
        var withdrawn = ku.bingsof(2).First(c => c.ischuzhan);
        Play.click(withdrawn.name + "/ciexia_btn");
        Assert.Equal(2, ku.chuzhanof(2));
        Assert.True(withdrawn.chuzhan_btn.gameObject.activeSelf);

        // The battle panel shows the deployed units.
        Play.one<InitJundui_player>().init();
        Play.click("battle");
        Play.wait(0.1f);
        var shown = Scene.show();
        foreach (var c in ku.bingsof(2).Where(c => c.ischuzhan))
            Assert.Contains(shown, l => l.Contains("_display/jiangling_txt: " + c.buduiItem.jiangling_txt.text));

        int total = owned();
        var deployed = ku.bingsof(2).Where(c => c.ischuzhan).Select(c => c.name).ToList();
        // Restarting without fresh keeps PlayerPrefs; the six-second wait lets loading finish
        // before the roster is compared.
        Play.start(fresh: false);
        Play.wait(6);
        Assert.Equal(total, owned());
        Assert.Equal(deployed, ku.bingsof(2).Where(c => c.ischuzhan).Select(c => c.name).ToList());
        Assert.Equal(1, ku.getJiangku(Play.id("周仓")).starData.star_5);
    }

    [Fact]
    public void the_free_draw_is_used_once_and_shown_until_ok()
    {
        Play.newGame();
        Play.click("zhaoJian");
        int before = owned();
        // The free draw on booth 1 adds exactly one card.
        Play.click("zhaoJianitem (1)/free_btn");
        Assert.Equal(before + 1, owned());
        var booth = Play.find<ZhaoJianitem>("zhaoJianitem (1)");
        Assert.True(booth.choujiangPlane.gameObject.activeSelf);
        Play.wait(0.1f);
        Assert.Contains(Scene.show(), l => l.StartsWith("zhaoJian/zhaoJianitem (1)/choujiangPlane/display_0/jiangling_txt: "));
        Assert.False(booth.free_btn.gameObject.activeSelf);
        Assert.True(booth.nofree_btn.gameObject.activeSelf);
        Play.click("zhaoJianitem (1)/choujiangPlane/Ok_btn");
        Assert.False(booth.choujiangPlane.gameObject.activeSelf);

        Play.start(fresh: false);
        // After a restart isfree is still false, so using the free draw is saved.
        Assert.False(Play.find<ZhaoJianitem>("zhaoJianitem (1)").isfree);
    }

    [Fact]
    public void a_paid_draw_costs_silver_and_is_refused_when_short()
    {
        Play.newGame();
        Play.click("zhaoJian");
        // The free draw is used up first so the paid button is the one on offer.
        Play.click("zhaoJianitem (2)/free_btn");
        Play.click("zhaoJianitem (2)/choujiangPlane/Ok_btn");
        int before = owned();
        // A paid draw costs 30 silver: 25 is refused with no change, 35 leaves 5 and adds one
        // card.
        Play.mainui.baiyi = 25;
        Play.click("zhaoJianitem (2)/nofree_btn");
        Assert.Equal((25, before), (Play.mainui.baiyi, owned()));
        Assert.Contains("需要白银30", string.Join("\n", Scene.show()));
        Play.mainui.baiyi = 35;
        Play.click("zhaoJianitem (2)/nofree_btn");
        Assert.Equal((5, before + 1), (Play.mainui.baiyi, owned()));
    }

    [Fact]
    public void the_ten_pull_costs_silver_holds_a_five_star_and_adds_all_ten()
    {
        // Seed 7 fixes the random pool so the ten-pull contents are reproducible.
        Play.newGame(seed: 7);
        Play.click("zhaoJian");
        var booth = Play.find<ZhaoJianitem>("zhaoJianitem (3)");
        Assert.True(booth.chou10_btn.gameObject.activeSelf);
        // At least one of the first ten prepared items has a minimum star of 5.
        Assert.Contains(booth.buduiItem_tmps.Take(10), b => b.minStar == 5);
        Play.mainui.baiyi = 150;
        int before = owned();
        Play.click("zhaoJianitem (3)/chou10_btn");
        // The ten-pull takes 100 silver: 150 leaves 50.
        Assert.Equal(50, Play.mainui.baiyi);
        // OK stays hidden while the ten results are revealed; after six seconds all ten are added
        // and every display is active.
        Assert.False(booth.choujiangPlane.Ok_btn.gameObject.activeSelf);
        Play.wait(6);
        Assert.Equal(before + 10, owned());
        Assert.All(booth.choujiangPlane.buduiItem_Displays, d => Assert.True(d.gameObject.activeSelf));
        Play.click("zhaoJianitem (3)/choujiangPlane/Ok_btn");
        Assert.False(booth.choujiangPlane.gameObject.activeSelf);
        // After OK the ten-pull button hides and shows again within three seconds.
        Assert.False(booth.chou10_btn.gameObject.activeSelf);
        Play.wait(3);
        Assert.True(booth.chou10_btn.gameObject.activeSelf);
    }
}
