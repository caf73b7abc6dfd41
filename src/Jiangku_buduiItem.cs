/*
 * Represents one roster entry for a jiangling. It loads its BuduiItem from the number in its
 * GameObject name, shows stats and stars, and merges stars when the upgrade button is pressed. Its
 * ischuzhan flag is kept in PlayerPrefs under a key built from its hierarchy path. The chuzhan and
 * ciexia buttons drive that flag, and the setter checks the group limit through JiangkuManage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Jiangku_buduiItem : MonoBehaviour
{
    public StarDisplay starDisplay;
    public BuduiItem buduiItem;
    public VerticalLayoutGroup  materialVerticalLayoutGroup;
    public ContentSizeFitter materialContentSizeFitter;
    public Text ui_txt;
    public StarData starData;
    /// <summary>
    /// Moving or renaming the object in the hierarchy changes this key, and the stored flag is then
    /// no longer found.
    /// </summary>
    string key { get { return "Jiangku_buduiItem" + YP.getGameObjectPath(transform); } }
    public Button upgrade_btn;
    public Button chuzhan_btn;
    public Button ciexia_btn;
    /// <summary>
    /// int.Parse throws if the name yields no digits.
    /// </summary>
    int index { get { return int.Parse(YP.get(name, @"\d+")); } }
    public bool ischuzhan
    {
        get
        {
            return PlayerPrefs.GetInt(key + "ischuzhan", 0)>0;
        }
        set
        {
            // Going out when already out only resyncs the buttons. A group that already has three
            // or more out refuses a new one and writes nothing. Setting false always writes.
            if (value)
            {
                if (ischuzhan)
                {
                    chuzhan_btn.gameObject.SetActive(!value);
                    ciexia_btn.gameObject.SetActive(value);
                    return;
                }
                if (FindObjectOfType<JiangkuManage>().chuzhanof(buduiItem.bingzhong) > 2)//大于两支
                {
                    FindObjectOfType<MSGManage>().show(string.Format("{0} 出征部队已满", buduiItem.bingzhong_name));
                    return;
                }
            }

            PlayerPrefs.SetInt(key + "ischuzhan", value?1:0);
            chuzhan_btn.gameObject.SetActive(!value);
            ciexia_btn.gameObject.SetActive(value);
            FindObjectOfType<JiangkuManage>().isdirty = true;

        }
    }
    public int star
    {
        get
        {
            return buduiItem.star;
        }
        set
        {
            buduiItem.star = value;
            starDisplay.buduiItem = buduiItem;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        materialContentSizeFitter.SetLayoutVertical();
        materialVerticalLayoutGroup.SetLayoutVertical();

        UnityEngine.Events.UnityAction switchUI = () => {
            materialContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            materialContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            materialContentSizeFitter.SetLayoutVertical();
            materialVerticalLayoutGroup.SetLayoutVertical();
            materialVerticalLayoutGroup.childAlignment = TextAnchor.MiddleCenter;
            upgrade_btn.interactable = starData.isCanUpgrade;
        };
        FindObjectOfType<Canvas>().GetComponent<UIControle>().onSwitchUI.AddListener(switchUI);
        // Registered on both the Canvas UIControle and the JiangkuManage UIControle, so layout and
        // upgrade state refresh on top-level and page switches alike.
        FindObjectOfType<JiangkuManage>().GetComponent<UIControle>().onSwitchUI.AddListener(switchUI);
        // jiangling_index must be set before load() runs.
        buduiItem.jiangling_index = index;
        buduiItem.load();
        // col_8 is shown before col_7.
        ui_txt.text = string.Format("武{0}智{1}政{2}魅{3}统{4}",
       buduiItem.jiangling_rowdata.col_4,
       buduiItem.jiangling_rowdata.col_5,
       buduiItem.jiangling_rowdata.col_6,
       buduiItem.jiangling_rowdata.col_8,
       buduiItem.jiangling_rowdata.col_7);
        starData.star_3=starData.star_3;
        starData.star_4 = starData.star_4;
        starData.star_5 = starData.star_5;
        starData.star_6 = starData.star_6;
        starData.star_7 = starData.star_7;
        starData.star_8 = starData.star_8;
        starData.star_9 = starData.star_9;
        starData.star_10 = starData.star_10;

        upgrade_btn.onClick.AddListener(() => {
            // Converts five stars at a level into one at the next, at most once per level per
            // click. Because i+1 is checked next, merges can cascade. Example: level 3 holds 10
            // and level 4 holds 4, so level 3 becomes 5 and level 4 becomes 5, then level 4
            // becomes 0 and level 5 gets 1.
            for(int i= buduiItem.minStar; i < buduiItem.maxStar; i++)
            {
                if (starData.starOf(i)>=5)
                {
                    starData.addStar(i, -5);
                    starData.addStar(i+1, 1);
                }
            }
            buduiItem.star = starData.maxStar;
            // Self-assignment runs the setter, so starDisplay receives the updated buduiItem.
            star = star;
        });

        chuzhan_btn.onClick.AddListener(() => {
            ischuzhan= true;
        });
        ciexia_btn.onClick.AddListener(() => {
            ischuzhan = false;
        });
        // Runs the setter with the stored flag: true takes the button-sync branch, while false
        // rewrites 0, sets the buttons and marks the manager dirty.
        ischuzhan = ischuzhan;

        star = star;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
