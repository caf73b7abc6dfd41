/*
 * Keeps the roster of Jiangku_buduiItem entries in four groups, taken from the children of four
 * content containers, and answers lookups by bingzhong number 1 to 4 (qibings, daodunbings,
 * qiangbings, gongbings, in that order). addJiangku finds an existing entry or has the group's
 * InitJianku create one, then adds stars to it. Each entry stores its own ischuzhan flag: this
 * class counts the flags, and the entry's setter checks that count before marking another. onReady
 * fires once all four InitJianku loaders report ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class JiangkuManage : MonoBehaviour
{
    public GameObject ku_gongbings_content;
    /// <summary>
    /// Evaluated on every read through YP.getChilds; nothing is cached here, so the other group
    /// getters and the counts below all pay that cost each time.
    /// </summary>
    public List<Jiangku_buduiItem> ku_gongbings
    {
        get
        {
            return YP.getChilds<Jiangku_buduiItem>(ku_gongbings_content);
        }
    }

    /// <summary>
    /// Counts entries whose stored ischuzhan flag is set; the other three groups use the same
    /// count.
    /// </summary>
    public int ku_gongbings_chuzhan
    {
        get
        {
            var count = 0;
            foreach (var a in ku_gongbings)
            {
                count += a.ischuzhan?1:0;
            }
            return count;
        }
    }
    public GameObject ku_qiangbings_content;
    public List<Jiangku_buduiItem> ku_qiangbings
    {
        get
        {
            return YP.getChilds<Jiangku_buduiItem>(ku_qiangbings_content);
        }
    }
    public int ku_qiangbings_chuzhan
    {
        get
        {
            var count = 0;
            foreach (var a in ku_qiangbings)
            {
                count += a.ischuzhan ? 1 : 0;
            }
            return count;
        }
    }
    public GameObject ku_daodunbings_content;
    public List<Jiangku_buduiItem> ku_daodunbings
    {
        get
        {
            return YP.getChilds<Jiangku_buduiItem>(ku_daodunbings_content);
        }
    }
    public int ku_daodunbings_chuzhan
    {
        get
        {
            var count = 0;
            foreach (var a in ku_daodunbings)
            {
                count += a.ischuzhan ? 1 : 0;
            }
            return count;
        }
    }
    public GameObject ku_qibings_content;
    public List<Jiangku_buduiItem> ku_qibings
    {
        get
        {
            return YP.getChilds<Jiangku_buduiItem>(ku_qibings_content);
        }
    }
    public int ku_qibings_chuzhan
    {
        get
        {
            var count = 0;
            foreach (var a in ku_qibings)
            {
                count += a.ischuzhan ? 1 : 0;
            }
            return count;
        }
    }

    /// <summary>
    /// bz 1 to 4 picks qibings, daodunbings, qiangbings, gongbings; all four getters run before
    /// indexing, and any other bz throws IndexOutOfRangeException. Example: bz 3 returns
    /// ku_qiangbings.
    /// </summary>
    public List<Jiangku_buduiItem> bingsof(int bz)
    {
        return new List<Jiangku_buduiItem>[] {ku_qibings,ku_daodunbings,ku_qiangbings,ku_gongbings }[bz-1];
    }
    public int chuzhanof(int bz)
    {
        return new int[] {ku_qibings_chuzhan,ku_daodunbings_chuzhan,ku_qiangbings_chuzhan,ku_gongbings_chuzhan }[bz-1];
    }

    /// <summary>
    /// Searches only the group given by BuduiItem.bingzhongOfIndex and returns the first entry
    /// whose jiangling_index matches, or null if none does.
    /// </summary>
    public Jiangku_buduiItem getJiangku(int jianglingIndex)
    {
        foreach(var item in bingsof(BuduiItem.bingzhongOfIndex(jianglingIndex)))
        {
            if (item.buduiItem.jiangling_index == jianglingIndex)
            {
                return item;
            }
        }
        return null;
    }

    public InitJianku initJianku_gongbings;
    public InitJianku initJianku_qiangbings;
    public InitJianku initJianku_daodunbings;
    public InitJianku initJianku_qibings;
    public UnityEvent onReady;
    public InitJianku initJiankuof(int bz)
    {
        return new InitJianku[] { initJianku_qibings, initJianku_daodunbings, initJianku_qiangbings, initJianku_gongbings }[bz-1];
    }
    /// <summary>
    /// Reuses an existing entry for the index, so repeated grants add stars to one entry instead of
    /// creating duplicates; the upgrade button is re-evaluated after every addition.
    /// </summary>
    public Jiangku_buduiItem addJiangku(int jianglingIndex,int starLevel,int starNum)
    {
        var jiangku = getJiangku(jianglingIndex);
        if (jiangku == null)
        {
            jiangku = initJiankuof(BuduiItem.bingzhongOfIndex(jianglingIndex)).initjiangku(jianglingIndex);
        }
        jiangku.starData.addStar(starLevel, starNum);
        jiangku.upgrade_btn.interactable = jiangku.starData.isCanUpgrade;
        return jiangku;
    }

    /// <summary>
    /// Asks every entry to go out. The ischuzhan setter refuses a new one once a group already has
    /// three out and shows a message, so earlier entries in loop and child order win.
    /// InitJundui_player.init runs afterwards to pick up the new flags.
    /// </summary>
    public void setChuzhan()
    {
        print("setChuzhan");
        foreach (var a in ku_gongbings)
        {
            a.ischuzhan = true;
        }
        foreach (var a in ku_qiangbings)
        {
            a.ischuzhan = true;
        }
        foreach (var a in ku_daodunbings)
        {
            a.ischuzhan = true;
        }
        foreach (var a in ku_qibings)
        {
            a.ischuzhan = true;
        }
        FindObjectOfType<InitJundui_player>().init();
    }
    /// <summary>
    /// Set true by every write through Jiangku_buduiItem.ischuzhan.
    /// </summary>
    [HideInInspector]
    public bool isdirty = true;

    // Start is called before the first frame update
    void Start()
    {
        UIControle uIControle=FindObjectOfType<Canvas>().GetComponent<UIControle>();
        // When the top-level UI switches to jiangkuManage, this object's own UIControle opens the
        // ku_gongbings page, making it the default page.
        UnityAction switchUI = () => {
            if (uIControle.currentUI.name == "jiangkuManage")
            {
                GetComponent<UIControle>().setCurrentUIByName("ku_gongbings");
            }
        };
        uIControle.onSwitchUI.AddListener(switchUI);
    }
    /// <summary>
    /// Fires onReady only when all four InitJianku report isready; calls before that do nothing,
    /// and every call after that fires it again.
    /// </summary>
    public void ready_initJianku()
    {
        if (initJianku_daodunbings.isready
            && initJianku_gongbings.isready
            &&initJianku_qibings.isready
            &&initJianku_qiangbings.isready)
        {
            onReady.Invoke();
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
