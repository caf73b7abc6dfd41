/*
 * Grants the rewards of one top-up item. The amounts come from int.Parse of YP.get applied to the
 * sprite name and a text, and the completion callbacks add them to MainUIData and show a message.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChongZhiItem : MonoBehaviour {
    public Image song_huangjin_img;
    public Text song_baiyin_txt;
    public Button cost_btn;
    public Image cost_btn_img;
    public FuliItem yueKanFuliItem;
    public int huangjin {
        get {
            return int.Parse(YP.get(song_huangjin_img.sprite.name, "(\\d+)元宝"));
        }
    }
    public int baiyin {
        get {
            return int.Parse(YP.get(song_baiyin_txt.text, "白银(\\d+)"));
        }
    }
    public int cost {
        get {
            // cost and huangjin apply different patterns to the same sprite name.
            return int.Parse(YP.get(song_huangjin_img.sprite.name, "(\\d+)元"));
        }
    }

    /// <summary>
    /// The monthly-card variant grants only huangjin and stores the NetWorkTime time in the linked
    /// FuliItem.
    /// </summary>
    public void onpurchaseComplete_yueka() {
        FindObjectOfType<MainUIData>().huangjin += huangjin;
        FindObjectOfType<MSGManage>().show(string.Format("月卡办理成功，获得 {0}元宝", huangjin));
        yueKanFuliItem.YueKaTime = FindObjectOfType<NetWorkTime>().time;
    }
    public void onpurchaseComplete() {
        FindObjectOfType<MainUIData>().huangjin += huangjin;
        FindObjectOfType<MainUIData>().baiyi += baiyin;
        FindObjectOfType<MSGManage>().show(string.Format("获得 {0}元宝  {1}白银",huangjin,baiyin));
    }
    // Start is called before the first frame update
    void Start()
    {
        // The buy button is disabled while yueKanFuliItem reports isYueKa, and this is checked
        // only at Start.
        if (yueKanFuliItem != null) {
            cost_btn.interactable = !yueKanFuliItem.isYueKa;
        } 
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
