using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One piece of equipment of a BuduiItem: a sheet2 row (0 for none) and its strengthening level,
/// saved under a key built from the object's path.
/// </summary>
public class ZhuangbeiItem : MonoBehaviour
{
    public Text attack_txt;
    public Text defend_txt;
    string key => "ZhuangbeiItem" + YP.getGameObjectPath(transform);

    public int index
    {
        get
        {
            return PlayerPrefs.GetInt(key + "index", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "index", value);
            show();
        }
    }
    /// <summary>
    /// 强化等级
    /// </summary>
    public int level_Qianghua
    {
        get
        {
            return PlayerPrefs.GetInt(key + "level_Qianghua", 0);
        }
        set
        {
            PlayerPrefs.SetInt(key + "level_Qianghua", value);
            show();
        }
    }
    public bool isempty => index == 0;
    public Excel.sheet2_RowData zb_rowdata => Excel.sheet2.instanse.datas[index - 1];
    public string zb_name => isempty ? "" : zb_rowdata.col_2;
    /// <summary>
    /// 攻击: the row's attack plus its gain for each strengthening level
    /// </summary>
    public int attack => isempty || zb_rowdata.col_5 == 0 ? 0 : zb_rowdata.col_5 + zb_rowdata.col_9 * level_Qianghua;
    public int defend => isempty || zb_rowdata.col_6 == 0 ? 0 : zb_rowdata.col_6 + zb_rowdata.col_9 * level_Qianghua;
    /// <summary>
    /// 打造金钱
    /// </summary>
    public int costOfDazao => isempty ? 0 : zb_rowdata.col_7;
    /// <summary>
    /// 下一强化等级的金钱; nothing to strengthen costs more than any purse
    /// </summary>
    public int costOfQianghua => isempty ? int.MaxValue : zb_rowdata.col_8 * (level_Qianghua + 1);

    void show()
    {
        attack_txt.text = attack.ToString();
        defend_txt.text = defend.ToString();
    }
    /// <summary>
    /// 武器所属兵种 1骑兵 2盾兵 3枪兵 4弓兵: a weapon's type is the troop type that wields it
    /// </summary>
    public static int getTypeOfWeapon(Excel.sheet2_RowData rowData)
    {
        return rowData.col_4;
    }
    /// <summary>
    /// 某类型的装备 (1-4 weapons of each troop type, 5 shields), as listed in a general's col_9
    /// </summary>
    public static List<Excel.sheet2_RowData> findTypeOf(int type)
    {
        return Excel.sheet2.instanse.datas.FindAll(item => item.col_4 == type);
    }
}
