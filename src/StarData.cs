/*
 * Keeps one general's counts of star levels 3 to 10 in PlayerPrefs and shows each count on its own
 * Text label. The label is visible only while the count is above zero. Each star property reads or
 * writes PlayerPrefs directly and caches nothing, so reads always return the stored value. addStar
 * sends a level to its property, and total, isCanUpgrade and maxStar combine the stored counts. A
 * static helper rebuilds the same key from sheet data, so counts can be read without finding the
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarData : MonoBehaviour
{
    /// <summary>
    /// The key is the object's full scene path, so moving or renaming the object makes every count
    /// read as 0, and two objects on the same path share their counts.
    /// </summary>
    string key => "StarData" + YP.getGameObjectPath(transform);
    public Text star_3_txt;
    public Text star_4_txt;
    public Text star_5_txt;
    public Text star_6_txt;
    public Text star_7_txt;
    public Text star_8_txt;
    public Text star_9_txt;
    public Text star_10_txt;
    /// <summary>
    /// Reads the star 3 to 9 counts for the general in 1-based sheet0 row jianglingIndex without
    /// its StarData instance, by rebuilding the key that instance would use. This only holds while
    /// the scene keeps the path shape
    /// root/Canvas/jiangkuManage/&lt;list&gt;/Viewport/Content/&lt;id&gt;_&lt;name&gt;/numbers.
    /// </summary>
    public static int totalByindex(int jianglingIndex)
    {
        // bingzhong must be 1 to 4 to pick a list name from kuNames below, and any other value
        // throws.
        var bingzhong = BuduiItem.bingzhongOfIndex(jianglingIndex);
        string[] kuNames = new string[]
        {
        "ku_qibings",
        "ku_daodunbings",
        "ku_qiangbings",
        "ku_gongbings",
        };
        // jianglingIndex is 1-based, so jianglingIndex of 0 throws.
        string jiangid = Excel.sheet0.instanse.datas[jianglingIndex - 1].col_1.ToString();

        string jiangname = Excel.sheet0.instanse.datas[jianglingIndex - 1].col_2;

        // Must match "StarData" + getGameObjectPath of the real instance, for example
        // "StarDataroot/Canvas/jiangkuManage/ku_qibings/Viewport/Content/12_name/numbers".
        string key = string.Format("StarDataroot/Canvas/jiangkuManage/{0}/Viewport/Content/{1}/numbers",
            kuNames[bingzhong - 1],
            string.Format("{0}_{1}", jiangid, jiangname));
        // Leaves out star_10, the same as the instance's total.
        return
            PlayerPrefs.GetInt(key + "star_3", 0) +
            PlayerPrefs.GetInt(key + "star_4", 0) +
            PlayerPrefs.GetInt(key + "star_5", 0) +
            PlayerPrefs.GetInt(key + "star_6", 0) +
            PlayerPrefs.GetInt(key + "star_7", 0) +
            PlayerPrefs.GetInt(key + "star_8", 0) +
            PlayerPrefs.GetInt(key + "star_9", 0);
    }
    /// <summary>
    /// Each setter clamps negative values to 0, saves the value, rewrites the label and hides the
    /// label when the count is 0. star_4 through star_10 do the same.
    /// </summary>
    public int star_3
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_3", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_3", value);
            star_3_txt.text = string.Format("星级:3 数量:{0}", value);
            star_3_txt.gameObject.SetActive(value > 0);
        }
    }
    public int star_4
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_4", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_4", value);
            star_4_txt.text = string.Format("星级:4 数量:{0}", value);
            star_4_txt.gameObject.SetActive(value > 0);
        }
    }
    public int star_5
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_5", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_5", value);
            star_5_txt.text = string.Format("星级:5 数量:{0}", value);
            star_5_txt.gameObject.SetActive(value > 0);
        }
    }
    public int star_6
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_6", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_6", value);
            star_6_txt.text = string.Format("星级:6 数量:{0}", value);
            star_6_txt.gameObject.SetActive(value > 0);
        }
    }
    public int star_7
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_7", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_7", value);
            star_7_txt.text = string.Format("星级:7 数量:{0}", value);
            star_7_txt.gameObject.SetActive(value > 0);
        }
    }
    public int star_8
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_8", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_8", value);
            star_8_txt.text = string.Format("星级:8 数量:{0}", value);
            star_8_txt.gameObject.SetActive(value > 0);
        }
    }
    public int star_9
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_9", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_9", value);
            star_9_txt.text = string.Format("星级:9 数量:{0}", value);
            star_9_txt.gameObject.SetActive(value > 0);
        }
    }
    public int star_10
    {
        get
        {
            return PlayerPrefs.GetInt(key + "star_10", 0);
        }
        set
        {
            value = Mathf.Max(0, value);
            PlayerPrefs.SetInt(key + "star_10", value);
            star_10_txt.text = string.Format("星级:10 数量:{0}", value);
            star_10_txt.gameObject.SetActive(value > 0);
        }
    }
    public bool isCanUpgrade
    {
        get
        {
            // True when any level from 3 to 9 holds at least 5. Level 10 is not counted.
            return star_3 > 4 || star_4 > 4 || star_5 > 4 || star_6 > 4 || star_7 > 4 || star_8 > 4 || star_9 > 4;
        }
    }
    /// <summary>
    /// Levels outside 3 to 10 are ignored. A negative snum lowers the count, and the setter's clamp
    /// stops it at 0: star_4 = 2 and addStar(4, -5) gives Max(0, -3) = 0.
    /// </summary>
    public void addStar(int slevel, int snum)
    {
        switch (slevel)
        {
            case 3:
                star_3 += snum;
                break;
            case 4:
                star_4 += snum;
                break;
            case 5:
                star_5 += snum;
                break;
            case 6:
                star_6 += snum;
                break;
            case 7:
                star_7 += snum;
                break;
            case 8:
                star_8 += snum;
                break;
            case 9:
                star_9 += snum;
                break;
            case 10:
                star_10 += snum;
                break;
        }

    }
    /// <summary>
    /// Adds levels 3 to 9 only.
    /// </summary>
    public int total => star_3 + star_4 + star_5 + star_6 + star_7 + star_8 + star_9;

    public int maxStar
    {
        get
        {
            // Scans down from 10 and returns the highest level with a positive count, or 0 when
            // every count is 0.
            for (int i = 10; i >= 3; i--)
            {
                if (starOf(i) > 0) return i;
            }
            return 0;
        }
    }
    /// <summary>
    /// Reads the same key as the properties, so starOf(7) equals star_7.
    /// </summary>
    public int starOf(int sn)
    {
        return PlayerPrefs.GetInt(key + "star_" + sn, 0);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
