// The engine's host part: builds in code the objects, components, values and links that the game's
// scene would hold, as the Unity editor stores them, on the stand-in engine in stubs/.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every object of the game in code under root and keeps the handles that click, type and
/// show use. Each of those commands searches only the tree under root, so the prefabs tree, which
/// is a separate top object, is never searched.
/// </summary>
public static class Scene
{
    /// <summary>
    /// root is the top of everything that find, click and type search. canvas holds the panels, and
    /// its UIControle gives show the current panel.
    /// </summary>
    public static GameObject root, canvas;
    /// <summary>
    /// This is an inactive top object that holds the templates, so the scripts on the templates
    /// never get Awake, OnEnable, Start or Update.
    /// </summary>
    static GameObject prefabs;
    static GameObject buduiPrefab, cardPrefab, msgPrefab;
    /// <summary>
    /// These names become the sprites of both the troop logos and the role creation logos, kept in
    /// this order.
    /// </summary>
    static readonly string[] bingzhongs = { "骑兵", "盾兵", "枪兵", "弓兵" };

    /// <summary>
    /// The position is set after parenting, so x is a world x. For example, a child made under a
    /// panel at x 3000 with the default x of 0 gets local x -3000 and stays at world 0.
    /// </summary>
    static GameObject obj(string name, GameObject parent, float x = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    /// <summary>
    /// Adds a component and gives each of its unset UI fields a child object named after the field,
    /// as a serialized scene would.
    /// </summary>
    static T add<T>(GameObject go) where T : Component, new()
    {
        // When go is active, AddComponent has already run Awake and OnEnable by this point, so
        // those see the filled fields still null. Start, on the next Engine.Step, sees them set.
        var c = go.AddComponent<T>();
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Strings, lists and events already hold empty values after AddComponent, so only
            // references that are still unset get a child. Fields of other script types, such as
            // ZhuangbeiItem, stay null and are set by hand.
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, obj(f.Name, go));
            else if (f.FieldType.Namespace == "UnityEngine.UI")
            {
                var child = obj(f.Name, go);
                // AddComponent<T> needs its type at compile time, so it is closed over the field's
                // type by reflection. That type must be a Component with a public parameterless
                // constructor, or MakeGenericMethod throws.
                var add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType);
                f.SetValue(c, add.Invoke(child, null));
            }
        }
        return c;
    }

    static Text text(GameObject go, string value)
    {
        // A Text already on the object is reused, so a second call only overwrites the label.
        var t = go.GetComponent<Text>() ?? go.AddComponent<Text>();
        t.text = value;
        return t;
    }

    static Sprite sprite(string name) => new Sprite { name = name };

    static List<Sprite> sprites(params string[] names) => new List<Sprite>(Array.ConvertAll(names, sprite));

    static Button button(string name, GameObject parent, UnityAction onClick)
    {
        var b = obj(name, parent).AddComponent<Button>();
        // A persistent listener still runs after game code calls RemoveAllListeners, which clears
        // only the listeners added at run time.
        b.onClick.AddPersistentListener(onClick);
        return b;
    }

    static BuduiItem budui(string name, GameObject parent)
    {
        // The clone wakes at the top level, because it copies the template's own active flag and
        // has no inactive parent. Its name and parent are set only afterwards. Moving it under an
        // inactive parent, such as tmps, then gives its scripts OnDisable.
        var b = UnityEngine.Object.Instantiate(buduiPrefab).GetComponent<BuduiItem>();
        b.name = name;
        b.transform.SetParent(parent.transform);
        return b;
    }

    static void buildPrefabs()
    {
        prefabs = obj("prefabs", null);
        // Hiding this before any child is added means that no template script is ever woken.
        prefabs.SetActive(false);

        var b = add<BuduiItem>(obj("buduiItem", prefabs));
        b.bing_txt.text = "0/0";
        b.failBG.SetActive(false);
        b.effect_start5.SetActive(false);
        b.logo_bingzhong_sprites = sprites(bingzhongs);
        // ZhuangbeiItem is not a UI type, so add leaves these four slots null, and each one gets
        // its own object here. add fills their attack and defend texts.
        b.need_weapon = add<ZhuangbeiItem>(obj("need_weapon", b.gameObject));
        b.need_shield = add<ZhuangbeiItem>(obj("need_shield", b.gameObject));
        b.weapon = add<ZhuangbeiItem>(obj("weapon", b.gameObject));
        b.shield = add<ZhuangbeiItem>(obj("shield", b.gameObject));
        b.gongFang = add<GongFang>(obj("gongFang", b.gameObject));
        // Instantiate remaps every reference inside this tree, so each clone's slots, texts and
        // gongFang point at its own children. The sprites lie outside the tree and are shared.
        buduiPrefab = b.gameObject;

        var card = add<Jiangku_buduiItem>(obj("jiangku_buduiItem", prefabs));
        // starDisplay is added with AddComponent rather than add, so none of its fields get
        // children. The three StarLogo fields are set by hand.
        card.starDisplay = card.gameObject.AddComponent<StarDisplay>();
        card.starDisplay.StarLogo_6 = starLogo("StarLogo_6", card.gameObject, 3, 6);
        card.starDisplay.StarLogo_8 = starLogo("StarLogo_8", card.gameObject, 4, 8);
        card.starDisplay.StarLogo_10 = starLogo("StarLogo_10", card.gameObject, 5, 10);
        card.starData = add<StarData>(obj("numbers", card.gameObject));
        // The card holds its own BuduiItem, so cloning the card also clones this item and remaps
        // the card's reference to it.
        card.buduiItem = budui("buduiItem", card.gameObject);
        // chuzhan_btn and ciexia_btn are the Buttons that add made, and these calls give them
        // their labels.
        text(card.chuzhan_btn.gameObject, "出征");
        text(card.ciexia_btn.gameObject, "撤下");
        cardPrefab = card.gameObject;

        var msg = obj("msg", prefabs).AddComponent<MSGManage>();
        // preMSG points at its own object, so a clone of this template gets a preMSG that points
        // at the clone.
        msg.preMSG = msg.gameObject;
        msg.text = text(msg.gameObject, "");
        msgPrefab = msg.gameObject;
    }

    static StarLogo starLogo(string name, GameObject parent, int from, int to)
    {
        var logo = obj(name, parent).AddComponent<StarLogo>();
        logo.logo = logo.gameObject.AddComponent<Image>();
        // from and to are inclusive. For example, 3 to 6 gives the four sprites star3 to star6,
        // and 5 to 10 gives six. The sprites list is non-null because AddComponent fills null
        // public lists.
        for (int i = from; i <= to; i++) logo.sprites.Add(sprite("star" + i));
        return logo;
    }

    static BuduiItem_display display(string name, GameObject parent, UIControle ui, string updateString)
    {
        var d = add<BuduiItem_display>(obj(name, parent));
        d.mainUIControle = ui;
        d.updateString = updateString;
        return d;
    }

    static ChoujiangPlane plane(GameObject parent, UIControle ui, string panel)
    {
        var p = add<ChoujiangPlane>(obj("choujiangPlane", parent));
        // The ten displays wake while their parent is active. Hiding the plane afterwards gives
        // them OnDisable.
        for (int i = 0; i < 10; i++) p.buduiItem_Displays.Add(display("display_" + i, p.gameObject, ui, panel));
        p.gameObject.SetActive(false);
        return p;
    }

    /// <summary>Builds the whole scene; the time server is asked at timeUrl.</summary>
    public static void Build(string timeUrl)
    {
        // The templates must exist first, because budui and the cards clone them below.
        buildPrefabs();
        root = obj("root", null);
        canvas = obj("Canvas", root);
        canvas.AddComponent<Canvas>();
        var ui = add<UIControle>(canvas);
        ui.local_txt.text = "位置:洛阳";
        // The loading panel sits at x 0 and comes last, so a panel moved to x 0 comes before it.
        var names = new[] { "createRole", "battle", "jiangkuManage", "zhaoJian", "FuliManage", "chongZhi", "set", "debug", "load" };
        var panels = new Dictionary<string, GameObject>();
        for (int i = 0; i < names.Length; i++)
        {
            // The x values run 1000 for createRole up to 8000 for debug, and load gets 9000 % 9000
            // = 0. ui.uiItems follows the order of names.
            panels[names[i]] = obj(names[i], canvas, 1000 * (i + 1) % 9000);
            ui.uiItems.Add(panels[names[i]].AddComponent<UIItem>());
        }

        // The bar that is always shown.
        var mainui = add<MainUIData>(obj("mainUI", canvas));
        mainui.zhujiang = budui("zhujiang", mainui.gameObject);

        // load
        var load = add<LoadManage>(panels["load"]);
        load.num_txt.text = "0%";

        // createRole
        var create = add<CreateRoleManage>(panels["createRole"]);
        // The component was already woken by AddComponent, so disabling it here calls OnDisable,
        // and Start and Update are skipped until it is enabled.
        create.enabled = false;
        create.neizheng_junshi_txt.text = "内政:0   军事:0";
        create.logos = sprites(bingzhongs).ToArray();
        create.mainUI = mainui;
        load.createRoleManage = create;

        // battle
        var battle = panels["battle"];
        var battleControl = battle.AddComponent<BattleControl>();
        var neizheng = battle.AddComponent<NeizhengManage>();
        var zhanyi = add<ZhanYiManage>(battle);
        var textControl = add<TextControl>(battle);
        textControl.isPrint = true;
        var log = obj("log", battle);
        for (int i = 0; i < 20; i++) textControl.content_texts.Add(text(obj("line_" + i, log), ""));
        var wufang = obj("playerjundui", battle).AddComponent<Jundui>();
        var difang = obj("difangjundui", battle).AddComponent<Jundui>();
        var player = obj("jundui_player", battle).AddComponent<InitJundui_player>();
        player.jundui = wufang;
        player.buduiItem_die = budui("buduiItem_die", battle);
        player.buduiItem_die.gameObject.SetActive(false);
        // The bar and the player's army share this one BuduiItem.
        wufang.zhujiang = mainui.zhujiang;
        // Every Jundui field except zhujiang is set in three ways. All the player's slots point at
        // the one hidden buduiItem_die, each enemy slot gets its own hidden clone named after the
        // field, and the display goes into InitJundui_player's field of the same name plus
        // _display. That field must exist, or SetValue is called on null and throws.
        foreach (var f in typeof(Jundui).GetFields())
        {
            if (f.Name == "zhujiang") continue;
            f.SetValue(wufang, player.buduiItem_die);
            var enemy = budui(f.Name, difang.gameObject);
            enemy.gameObject.SetActive(false);
            f.SetValue(difang, enemy);
            typeof(InitJundui_player).GetField(f.Name + "_display").SetValue(player, display(f.Name + "_display", player.gameObject, ui, "battle"));
        }
        // The chained assignments give the three managers the same armies, bar and log.
        battleControl.wufang_JD = neizheng.wufang_JD = zhanyi.wufang_JD = wufang;
        battleControl.difang_JD = neizheng.difang_JD = zhanyi.difang_JD = difang;
        battleControl.jundui_Player = player;
        battleControl.mainui = neizheng.mainui = zhanyi.mainui = mainui;
        battleControl.textControl = neizheng.textControl = zhanyi.textControl = textControl;
        battleControl.zhanYiManage = zhanyi;
        neizheng.battleControl = zhanyi.battleControl = battleControl;
        battleControl.bgsource = obj("bgsource", battle).AddComponent<AudioSource>();
        load.battleControl = create.battleControl = battleControl;

        // jiangkuManage: four tabs, each a list of cards
        var ku = panels["jiangkuManage"];
        var jiangku = ku.AddComponent<JiangkuManage>();
        // A second UIControle on this panel switches among the four tabs, separately from the
        // canvas's one.
        var kuUI = ku.AddComponent<UIControle>();
        var tabs = obj("tabs", ku);
        string[] tabNames = { "ku_qibings", "ku_daodunbings", "ku_qiangbings", "ku_gongbings" };
        for (int type = 1; type <= 4; type++)
        {
            var name = tabNames[type - 1];
            var tab = obj(name, ku, 1000 * type);
            kuUI.uiItems.Add(tab.AddComponent<UIItem>());
            var content = obj("Content", obj("Viewport", tab));
            var init = tab.AddComponent<InitJianku>();
            init.jiangtype = type;
            init.content = content;
            init.prebJiang = cardPrefab;
            // The field names are built from the tab name. For example, ku_qibings fills
            // ku_qibings_content and, through Substring(3), initJianku_qibings.
            typeof(JiangkuManage).GetField(name + "_content").SetValue(jiangku, content);
            typeof(JiangkuManage).GetField("initJianku_" + name.Substring(3)).SetValue(jiangku, init);
            // name is declared inside the loop, so each lambda captures its own tab name rather
            // than the last one.
            button(name, tabs, () => kuUI.setCurrentUIByName(name));
        }
        player.jiangkuManage = jiangku;

        // zhaoJian: three booths, the third with the ten-pull
        string[][] booths =
        {
            new[] { "白银10", "★★★武将获得几率80%\n★★★★武将获得几率18%\n★★★★★武将获得几率2%" },
            new[] { "白银30", "★★★武将获得几率50%\n★★★★武将获得几率40%\n★★★★★武将获得几率10%" },
            new[] { "白银100", "★★★武将获得几率60%\n★★★★武将获得几率30%\n★★★★★武将获得几率10%" },
        };
        for (int i = 0; i < 3; i++)
        {
            var booth = add<ZhaoJianitem>(obj($"zhaoJianitem ({i + 1})", panels["zhaoJian"]));
            booth.cost_txt.text = booths[i][0];
            booth.content_txt.text = booths[i][1];
            // Every booth starts with its ten-pull button hidden.
            booth.chou10_btn.gameObject.SetActive(false);
            text(booth.free_btn.gameObject, "免费招募");
            text(booth.nofree_btn.gameObject, "白银招募");
            text(booth.chou10_btn.gameObject, "招募十次");
            var tmps = obj("tmps", booth.gameObject);
            tmps.SetActive(false);
            // There are eleven hidden clones per booth. They wake at the top level and get
            // OnDisable once they are moved into the inactive tmps.
            for (int j = 0; j < 11; j++) booth.buduiItem_tmps.Add(budui("tmp_" + j, tmps));
            booth.choujiangPlane = plane(booth.gameObject, ui, "zhaoJian");
        }

        // FuliManage: six welfare rows, gift codes and the daily reset
        var fuli = panels["FuliManage"];
        var fuliPlane = plane(fuli, ui, "FuliManage");
        var hidden = obj("tmps", fuli);
        hidden.SetActive(false);
        // Index 0 is left unused, so rows[i], jiangli[i] and titles[i] all match fuliItem i for i
        // from 1 to 6.
        var rows = new FuliItem[7];
        string[] jiangli = { "", "白银100", "白银10", "", "", "", "" };
        string[] titles = { "", "月卡福利", "月卡双倍", "观看广告", "60元宝", "120元宝", "120元宝" };
        for (int i = 1; i <= 6; i++)
        {
            rows[i] = add<FuliItem>(obj("fuliItem" + i, fuli));
            rows[i].jiangli_txt.text = jiangli[i];
            rows[i].title_txt.text = titles[i];
            rows[i].zhanYiManage = zhanyi;
            // All six rows share one choujiangPlane.
            rows[i].choujiangPlane = fuliPlane;
            rows[i].tmpbuduiItem = budui("tmpbuduiItem" + i, hidden);
        }
        add<FuliMa>(fuli);
        var daily = fuli.AddComponent<FixedTimeCallback>();
        // The daily callback reaches rows 1 to 6 in that order, ahead of any listener added at run
        // time.
        for (int i = 1; i <= 6; i++) daily.oncallback.AddPersistentListener(rows[i].ondaycallback);

        // chongZhi: recharge packs and the monthly card
        string[][] packs = { new[] { "6元60元宝", "白银10" }, new[] { "30元300元宝", "白银60" }, new[] { "98元980元宝", "白银200" }, new[] { "30元300元宝", "白银0" } };
        for (int i = 0; i < packs.Length; i++)
        {
            // The first three packs are named chongZhiItem (1) to (3). The fourth is named yueKa
            // and is linked to row 1, the row titled 月卡福利.
            var pack = add<ChongZhiItem>(obj(i < 3 ? $"chongZhiItem ({i + 1})" : "yueKa", panels["chongZhi"]));
            pack.song_huangjin_img.sprite = sprite(packs[i][0]);
            pack.song_baiyin_txt.text = packs[i][1];
            if (i == 3) pack.yueKanFuliItem = rows[1];
        }

        // set: sound on and off
        var sound = panels["set"].AddComponent<SetItem>();
        // The lambdas read sound only when clicked, after it has been assigned. add<BtnState>
        // fills BtnState's GameObject fields with children, and close_go is labelled below.
        sound.open_state = add<BtnState>(button("open_btn", panels["set"], () => sound.state = true).gameObject);
        sound.close_state = add<BtnState>(button("close_btn", panels["set"], () => sound.state = false).gameObject);
        text(sound.open_state.close_go, "声音:开");
        text(sound.close_state.close_go, "声音:关");
        battleControl.soundSet = sound;

        // debug: a button for each of TestScript's methods
        var debug = panels["debug"];
        var test = obj("testScript", debug).AddComponent<TestScript>();
        // This clone sits in the FuliManage panel's hidden tmps.
        test.budui = budui("budui", hidden);
        button("addmoney", debug, () => test.addmoney(1000));
        button("addliangshi", debug, () => test.addliangshi(1000));
        button("addBaiyin", debug, () => test.addBaiyin(1000));
        button("addhuangjin", debug, () => test.addhuangjin(1000));
        button("speed", debug, test.speed);
        button("clear", debug, test.clear);
        button("setZhanyi", debug, () => test.setZhanyi(1));
        button("addJiangling", debug, () => test.addJiangling(1));
        button("initJiangling", debug, () => test.initJiangling(1));
        button("msg", debug, () => test.msg("调试消息"));
        button("toggle", debug, test.toggle);
        button("printPath", debug, () => test.printPath(test.transform));
        var match = debug.AddComponent<DebugMatch>();
        // match reads the bar's money text with the pattern \d+.
        match.total_txt = mainui.jinqian_txt;
        match.total_pattern = "\\d+";
        button("match", debug, match.match);
        var scale = debug.AddComponent<AutoScale>();
        text(obj("DebugText", debug), "");
        button("printScreen", debug, scale.printScreen);

        // The menu: a button for each game panel.
        var menu = obj("menu", canvas);
        // The loop skips createRole at index 0 and load at the end, so it makes seven buttons,
        // from battle to debug.
        for (int i = 1; i < names.Length - 1; i++)
        {
            var name = names[i];
            button(name, menu, () => ui.setCurrentUIByName(name));
        }

        // Outside the Canvas.
        var time = obj("netWorkTime", root).AddComponent<NetWorkTime>();
        time.url = timeUrl;
        obj("onFirstGame", root).AddComponent<OnFirstGame>();
        var ads = obj("sigmobAds", root).AddComponent<SigmobAds>();
        // The ad callbacks go to row 3, the 观看广告 row, and row 3's lingqu_btn starts the video.
        ads.onVideoComplete.AddPersistentListener(rows[3].onAdsReWard);
        ads.onVideoReady.AddPersistentListener(rows[3].onloadRewardedVideo);
        rows[3].lingqu_btn.onClick.AddPersistentListener(ads.ShowRewardedVideo);
        var msgManage = obj("msgManage", root).AddComponent<MSGManage>();
        msgManage.preMSG = msgPrefab;
        msgManage.parentTra = canvas.transform;
    }

    static string path(Transform t) => YP.getGameObjectPath(t);

    /// <summary>
    /// This walks depth first, taking an object's own component before its children in child order.
    /// It includes inactive objects, and gives at most one component per object, the first one that
    /// is not destroyed.
    /// </summary>
    static IEnumerable<T> all<T>(GameObject go)
    {
        var own = go.GetComponent<T>();
        if (own != null) yield return own;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (var c in all<T>(go.transform.GetChild(i).gameObject)) yield return c;
    }

    /// <summary>The first component T whose object has that name or path end, preferring an active one.</summary>
    public static T find<T>(string name) where T : Component
    {
        T found = null;
        foreach (var c in all<T>(root))
        {
            var p = path(c.transform);
            if (c.name != name && !p.EndsWith("/" + name)) continue;
            if (c.gameObject.activeInHierarchy) return c;
            // This keeps the earliest inactive match in case no active one follows.
            found ??= c;
        }
        return found;
    }

    /// <summary>Clicks a button: nothing happens unless it is active and interactable.</summary>
    public static bool click(string name)
    {
        var b = find<Button>(name);
        if (b == null || !b.gameObject.activeInHierarchy || !b.interactable) return false;
        // Persistent listeners run first, then those added at run time. A listener that throws is
        // logged and the rest still run.
        b.onClick.Invoke();
        return true;
    }

    public static bool type(string name, string value)
    {
        // Unlike click, this writes into the field even when it is inactive. onValueChanged fires
        // only when the text actually changes.
        var input = find<InputField>(name);
        if (input == null) return false;
        input.text = value;
        return true;
    }

    /// <summary>What the screen shows: the active texts, input fields and buttons of the current panel, the bar and the messages.</summary>
    public static List<string> show()
    {
        var lines = new List<string>();
        // currentUI must be set by the time show runs, or reading its name throws.
        var current = canvas.GetComponent<UIControle>().currentUI;
        lines.Add("== " + current.name);
        for (int i = 0; i < canvas.transform.childCount; i++)
        {
            var child = canvas.transform.GetChild(i).gameObject;
            // A canvas child without a UIItem, such as mainUI or menu, is always listed. Of the
            // panels, only the current one is listed.
            if (child.GetComponent<UIItem>() == null || child == current.gameObject) texts(child, child.transform, lines);
        }
        return lines;
    }

    static void texts(GameObject go, Transform from, List<string> lines)
    {
        // The check is on activeSelf at each level, so one inactive object hides its whole
        // subtree.
        if (!go.activeSelf) return;
        var item = go.GetComponent<UIItem>();
        // A nested UIItem, such as a jiangku tab, is listed only while it is current, so only the
        // open tab shows.
        if (item != null && go.transform != from && !item.isCurrent) return;
        var value = go.GetComponent<InputField>()?.text ?? go.GetComponent<Text>()?.text ?? "";
        var b = go.GetComponent<Button>();
        // The path is made relative to from's parent, so entries start with the panel's name, as
        // in battle/log/line_3. Newlines become " / " so that each entry stays on one line.
        var line = path(go.transform).Substring(path(from.parent).Length + 1) + (value != "" ? ": " + value.Replace("\n", " / ") : "");
        // Objects with no text are listed only when they are buttons, marked off when not
        // interactable.
        if (value != "" || b != null) lines.Add(b == null ? line : line + (b.interactable ? " [button]" : " [button, off]"));
        for (int i = 0; i < go.transform.childCount; i++) texts(go.transform.GetChild(i).gameObject, from, lines);
    }
}
