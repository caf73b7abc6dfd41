/*
 * One row of the welfare panel; the digit in the object's name picks which behaviour it has. Each
 * time UIControle switches to the "FuliManage" UI, Start invokes the matching fuliItem_N by name,
 * which refreshes the texts and rewires lingqu_btn. The per-row counter clickTime persists under a
 * key built from the transform path, so each row keeps its own state; the monthly card start time
 * is the player's, one for every row. Rewards are added to MainUIData fields and announced through
 * MSGManage. onAdsReWard, onloadRewardedVideo and ondaycallback are public entry points for the ad
 * flow and the daily reset.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FuliItem : MonoBehaviour
{
    public Text desc_txt;
    public Text title_txt;

    public Text jiangli_txt;

    public Button lingqu_btn;

    public ZhanYiManage zhanYiManage;

    public BuduiItem tmpbuduiItem;

    public ChoujiangPlane choujiangPlane;

    /// <summary>
    /// Includes the transform path so that rows at different places in the hierarchy never share
    /// PlayerPrefs entries.
    /// </summary>
    string key
    {
        get { return "FuliItem" + YP.getGameObjectPath(transform); }
    }

    /// <summary>
    /// The reward amount is stored only in jiangli_txt's text next to 白银; the setter rewrites that
    /// text and the getter parses it back.
    /// </summary>
    int jiangli
    {
        get
        {
            return int.Parse(YP.get(jiangli_txt.text, "白银(\\d+)", 1));
        }

        set
        {
            jiangli_txt.text = YP.set(jiangli_txt.text, "白银\\d+", 0, string.Format("白银{0}", value.ToString()));
        }
    }


    /// <summary>
    /// 月卡开始时间
    /// </summary>
    public DateTime YueKaTime
    {
        get
        {
            // Defaults to 1970-01-01, so a card that was never bought gives a huge used-day count
            // and isYueKa is false.
            return NetWorkTime.getTime("FuliItemYueKaTime", new DateTime(1970, 1, 1));
        }
        set
        {
            NetWorkTime.saveTime("FuliItemYueKaTime", value);
        }
    }

    /// <summary>
    /// 月卡已用天数
    /// </summary>
    public int useYueKaDays
    {
        get
        {
            // TotalDays is truncated by the cast, so 29.9 elapsed days counts as 29.
            return (int)FindObjectOfType<NetWorkTime>().time.Subtract(YueKaTime).TotalDays;
        }
    }

    /// <summary>
    /// 是否激活了月卡,且月卡处于有效期
    /// </summary>
    public bool isYueKa { get { return 30 - useYueKaDays > 0; } }

    /// <summary>
    /// 领取计数
    /// </summary>
    public int clickTime
    {
        get
        {
            // Counts claims since the last ondaycallback reset; each fuliItem_N applies its own
            // limit to it.
            return PlayerPrefs.GetInt(key + "clickTime", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "clickTime", value);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        var ui = FindObjectOfType<Canvas>().GetComponent<UIControle>();
        // Re-runs the row setup on every switch to the welfare UI, so the texts and button state
        // reflect the current time and counters.
        ui.onSwitchUI.AddListener(() =>
        {
            if (ui.currentUI.name == "FuliManage")
            {
                // The digit in this object's name selects the method, for example a name
                // containing 3 selects fuliItem_3.
                var method = string.Format("fuliItem_{0}", YP.get(name, "\\d", 0));

                // Invoke calls the method by its string name on this component, so renaming a
                // fuliItem_N method breaks the link without any compile error.
                Invoke(method, 0);
            }
        });
    }

    void fuliItem_1()
    {
        // Mathf.Max keeps the count from going negative: 45 used days shows 0/30.
        desc_txt.text = string.Format("剩余天数:{0}/30天", Mathf.Max(0, 30 - useYueKaDays));
        // The button is claimable once per counter reset, and only while the card is within its 30
        // days.
        lingqu_btn.interactable = this.isYueKa && clickTime < 1;
        // Needed because this method runs on every UI switch; without it, listeners would pile up
        // and one click would pay several times.
        lingqu_btn.onClick.RemoveAllListeners();
        lingqu_btn.onClick.AddListener(() =>
        {
            // Repeats the check in code in case the button is somehow clicked while it should be
            // disabled.
            if (clickTime > 0)
            {
                FindObjectOfType<MSGManage>().show("月卡福利已发放完毕");
                return;
            }
            clickTime++;
            lingqu_btn.interactable = false;
            FindObjectOfType<MainUIData>().baiyi += jiangli;
            FindObjectOfType<MSGManage>().show(string.Format("领取月卡福利 白银{0}", this.jiangli));

        });
    }

    void fuliItem_2()
    {
        desc_txt.text = string.Format("累计完成战役{0}个", zhanYiManage.zhanyi_index);

        // title_txt's visibility records whether the monthly card was valid at refresh time; the
        // click handler later reads it back.
        title_txt.gameObject.SetActive(isYueKa);


        // Ten per completed stage plus ten: zhanyi_index 4 gives 50. The value is written into the
        // text, which jiangli reads back on click.
        jiangli = 10 * zhanYiManage.zhanyi_index + 10;

        lingqu_btn.interactable = clickTime == 0;
        lingqu_btn.onClick.RemoveAllListeners();
        lingqu_btn.onClick.AddListener(() =>
        {
            if (clickTime > 0)
            {
                FindObjectOfType<MSGManage>().show("闯关福利已发放完毕");
                return;
            }

            clickTime++;
            lingqu_btn.interactable = false;

            // An active title (card valid at the last refresh) doubles the payout, so 50 becomes
            // 100.
            if (title_txt.gameObject.activeSelf)
            {
                FindObjectOfType<MainUIData>().baiyi += jiangli * 2;
                FindObjectOfType<MSGManage>().show(string.Format("闯关福利+{0}白银", jiangli * 2));
            }
            else
            {
                FindObjectOfType<MainUIData>().baiyi += jiangli;
                FindObjectOfType<MSGManage>().show(string.Format("闯关福利+{0}白银", jiangli));
            }


        });
    }

    void fuliItem_3()
    {


        // Shows how many of the 10 ad views remain, computed from clickTime.
        this.jiangli_txt.text = string.Format("剩余观看广告次数{0}/10", 10 - clickTime);

        lingqu_btn.onClick.RemoveAllListeners();
        lingqu_btn.onClick.AddListener(() =>
        {
            if (clickTime > 10)
            {
                FindObjectOfType<MSGManage>().show("广告福利已发放完毕");
                return;
            }

            // The click only disables the button; the ad reward itself is paid in onAdsReWard.
            lingqu_btn.interactable = false;

        });



    }

    void fuliItem_4()
    {
        lingqu_btn.interactable = clickTime < 3;
        lingqu_btn.onClick.RemoveAllListeners();
        lingqu_btn.onClick.AddListener(() =>
        {


            // The price is the number written before 元宝 in title_txt, so editing that label
            // changes what the draw costs.
            var jiage = int.Parse(YP.get(title_txt.text, "(\\d+)元宝", 1));


            // The balance is checked before anything is deducted, so a refused draw costs nothing
            // and leaves the counter unchanged.
            if (FindObjectOfType<MainUIData>().huangjin < jiage)
            {
                FindObjectOfType<MSGManage>().show(string.Format("需要 元宝{0}", jiage));
                return;
            }
            FindObjectOfType<MainUIData>().huangjin -= jiage;

            // The draw pool is the sheet0 rows with col_10 == 5; fuliItem_5 and fuliItem_6 narrow
            // it further with col_5 > 95 and col_4 > 95.
            var jiangs = Excel.sheet0.instanse.datas.FindAll(item => item.col_10 == 5);


            // Allows three paid draws per counter reset; the button turns off after the third one.
            clickTime++;
            lingqu_btn.interactable = clickTime < 3;

            var jiang = YP.ramdonInList(jiangs, false);

            // The drawn entry is added to JiangkuManage first and then shown; clear() runs before
            // addDisplay so that only this draw appears, displayed through the reused
            // tmpbuduiItem.
            FindObjectOfType<JiangkuManage>().addJiangku(jiang.col_1, jiang.col_10, 1);


            choujiangPlane.gameObject.SetActive(true);
            choujiangPlane.clear();
            tmpbuduiItem.init(jiang.col_1, 1, 0, int.MaxValue);
            choujiangPlane.addDisplay(tmpbuduiItem);

        });

    }

    void fuliItem_5()
    {
        lingqu_btn.interactable = clickTime < 3;
        lingqu_btn.onClick.RemoveAllListeners();
        lingqu_btn.onClick.AddListener(() =>
        {


            var jiage = int.Parse(YP.get(title_txt.text, "(\\d+)元宝", 1));


            if (FindObjectOfType<MainUIData>().huangjin < jiage)
            {
                FindObjectOfType<MSGManage>().show(string.Format("需要 元宝{0}", jiage));
                return;
            }
            FindObjectOfType<MainUIData>().huangjin -= jiage;

            // Same as fuliItem_4, but only rows with col_5 above 95 can be drawn.
            var jiangs = Excel.sheet0.instanse.datas.FindAll(item => item.col_10 == 5 && item.col_5 > 95);


            clickTime++;
            lingqu_btn.interactable = clickTime < 3;

            var jiang = YP.ramdonInList(jiangs, false);

            FindObjectOfType<JiangkuManage>().addJiangku(jiang.col_1, jiang.col_10, 1);


            choujiangPlane.gameObject.SetActive(true);
            choujiangPlane.clear();
            tmpbuduiItem.init(jiang.col_1, 1, 0, int.MaxValue);
            choujiangPlane.addDisplay(tmpbuduiItem);

        });
    }

    void fuliItem_6()
    {
        lingqu_btn.interactable = clickTime < 3;
        lingqu_btn.onClick.RemoveAllListeners();
        lingqu_btn.onClick.AddListener(() =>
        {


            var jiage = int.Parse(YP.get(title_txt.text, "(\\d+)元宝", 1));


            if (FindObjectOfType<MainUIData>().huangjin < jiage)
            {
                FindObjectOfType<MSGManage>().show(string.Format("需要 元宝{0}", jiage));
                return;
            }
            FindObjectOfType<MainUIData>().huangjin -= jiage;

            // Same as fuliItem_4, but only rows with col_4 above 95 can be drawn.
            var jiangs = Excel.sheet0.instanse.datas.FindAll(item => item.col_10 == 5 && item.col_4 > 95);


            clickTime++;
            lingqu_btn.interactable = clickTime < 3;

            var jiang = YP.ramdonInList(jiangs, false);

            FindObjectOfType<JiangkuManage>().addJiangku(jiang.col_1, jiang.col_10, 1);


            choujiangPlane.gameObject.SetActive(true);
            choujiangPlane.clear();
            tmpbuduiItem.init(jiang.col_1, 1, 0, int.MaxValue);
            choujiangPlane.addDisplay(tmpbuduiItem);

        });

    }

    public void onAdsReWard()
    {

        // Counts one ad view and refreshes the remaining-views text to match.
        clickTime++;

        this.jiangli_txt.text = string.Format("剩余观看广告次数{0}/10", 10 - clickTime);

        var baiyin = YP.ramdon(1, 8);
        FindObjectOfType<MainUIData>().baiyi += baiyin;
        FindObjectOfType<MSGManage>().show(string.Format("广告福利+{0}白银", baiyin));

        // The button stays off until onloadRewardedVideo re-enables it after the next ad has
        // loaded.
        lingqu_btn.interactable = false;



        // The coroutine is started on MainUIData, so it keeps running even if this row's object is
        // deactivated before the delay ends.
        FindObjectOfType<MainUIData>().StartCoroutine(SetTimeOut.CallWithDelay(10, () =>
        {
       
            FindObjectOfType<SigmobAds>().loadRewardedVideo();
        
        }));


    }

    public void onloadRewardedVideo()
    {
        // Re-enabled only while views remain: clickTime 10 gives 0, and the button stays off.
        lingqu_btn.interactable = 10 - clickTime > 0;
    }

    /// <summary>
    /// 每天回调
    /// </summary>
    public void ondaycallback()
    {
        // Resets this row's claim counter so that all of its daily limits start again.
        clickTime = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
