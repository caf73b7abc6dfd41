/*
 * Fills the twelve slots of jundui (three each for the 弓, 枪, 刀 and 骑 lists) from JiangkuManage's
 * lists. It takes the entries flagged ischuzhan, in list order, and mirrors each chosen BuduiItem
 * onto its BuduiItem_display. buduiItem_die marks an empty slot. The rebuild runs only while
 * jiangkuManage.isdirty is set. clear works separately and only blanks the displays.
 */
using UnityEngine;

public class InitJundui_player : MonoBehaviour
{
     public Jundui jundui;

    public BuduiItem buduiItem_die;

    public JiangkuManage jiangkuManage;

    //弓
    public BuduiItem_display gongbing_1_display;
    public BuduiItem_display gongbing_2_display;
    public BuduiItem_display gongbing_3_display;
    //枪 
    public BuduiItem_display qiangbing_1_display;
    public BuduiItem_display qiangbing_2_display;
    public BuduiItem_display qiangbing_3_display;
    //刀
    public BuduiItem_display daodunbing_1_display;
    public BuduiItem_display daodunbing_2_display;
    public BuduiItem_display daodunbing_3_display;
    //骑
    public BuduiItem_display qibing_1_display;
    public BuduiItem_display qibing_2_display;
    public BuduiItem_display qibing_3_display;
 
    /// <summary>
    /// Empties only the display components; the jundui slots keep whatever they held.
    /// </summary>
    public void clear()
    {

        gongbing_1_display.buduiItem = null;
        gongbing_2_display.buduiItem = null;
        gongbing_3_display.buduiItem = null;

        qiangbing_1_display.buduiItem = null;
        qiangbing_2_display.buduiItem = null;
        qiangbing_3_display.buduiItem = null;

        daodunbing_1_display.buduiItem = null;
        daodunbing_2_display.buduiItem = null;
        daodunbing_3_display.buduiItem = null;

        qibing_1_display.buduiItem = null;
        qibing_2_display.buduiItem = null;
        qibing_3_display.buduiItem = null;

    }

    public void init()
    {


        // Nothing is rebuilt unless JiangkuManage reports a change; this method never clears
        // isdirty itself.
        if (!jiangkuManage.isdirty) return;

        // Every slot is reset to buduiItem_die first, so the loops below see all slots as free and
        // units from an earlier rebuild cannot linger.
        jundui.gongbing_1 = buduiItem_die;
        jundui.gongbing_2 = buduiItem_die;
        jundui.gongbing_3 = buduiItem_die;

        jundui.qiangbing_1 = buduiItem_die;
        jundui.qiangbing_2 = buduiItem_die;
        jundui.qiangbing_3 = buduiItem_die;

        jundui.daodunbing_1 = buduiItem_die;
        jundui.daodunbing_2 = buduiItem_die;
        jundui.daodunbing_3 = buduiItem_die;

        jundui.qibing_1 = buduiItem_die;
        jundui.qibing_2 = buduiItem_die;
        jundui.qibing_3 = buduiItem_die;

        // With ischuzhan entries A, B, C, D in that order, A fills slot 1, B slot 2, C slot 3, and
        // then the loop stops, so D is left out. With only A, slots 2 and 3 keep buduiItem_die,
        // and their displays are not touched here; clear is what blanks them.
        foreach (var item in jiangkuManage.ku_gongbings)
        {

            if (item.ischuzhan)
            {
                // A slot counts as free only while it still holds the buduiItem_die instance
                // itself.
                if (jundui.gongbing_1 == buduiItem_die)
                {
                    jundui.gongbing_1 = item.buduiItem;
                    gongbing_1_display.buduiItem = jundui.gongbing_1;

                }
                else if (jundui.gongbing_2 == buduiItem_die)
                {
                    jundui.gongbing_2 = item.buduiItem;
                    gongbing_2_display.buduiItem = jundui.gongbing_2;
                }
                else if (jundui.gongbing_3 == buduiItem_die)
                {
                    jundui.gongbing_3 = item.buduiItem;
                    gongbing_3_display.buduiItem = jundui.gongbing_3;

                    // Breaking after the third slot stops the scan once all three 弓 slots are
                    // filled.
                    break;
                }
            }
        }

        // Same filling rule as the 弓 loop, applied to the 枪 list and its three slots.
        foreach (var item in jiangkuManage.ku_qiangbings)
        {

            if (item.ischuzhan)
            {
                if (jundui.qiangbing_1 == buduiItem_die)
                {
                    jundui.qiangbing_1 = item.buduiItem;
                    qiangbing_1_display.buduiItem = jundui.qiangbing_1;
                }
                else if (jundui.qiangbing_2 == buduiItem_die)
                {
                    jundui.qiangbing_2 = item.buduiItem;
                    qiangbing_2_display.buduiItem = jundui.qiangbing_2;
                }
                else if (jundui.qiangbing_3 == buduiItem_die)
                {
                    jundui.qiangbing_3 = item.buduiItem;
                    qiangbing_3_display.buduiItem = jundui.qiangbing_3;

                    break;
                }
            }
        }

        // Same filling rule, applied to the 刀 list; entries without ischuzhan are skipped and do
        // not use up a slot.
        foreach (var item in jiangkuManage.ku_daodunbings)
        {

            if (item.ischuzhan)
            {

                if (jundui.daodunbing_1 == buduiItem_die)
                {
                    jundui.daodunbing_1 = item.buduiItem;
                    daodunbing_1_display.buduiItem = jundui.daodunbing_1;
                }
                else if (jundui.daodunbing_2 == buduiItem_die)
                {
                    jundui.daodunbing_2 = item.buduiItem;
                    daodunbing_2_display.buduiItem = jundui.daodunbing_2;
                }
                else if (jundui.daodunbing_3 == buduiItem_die)
                {
                    jundui.daodunbing_3 = item.buduiItem;
                    daodunbing_3_display.buduiItem = jundui.daodunbing_3;

                    break;
                }
            }
        }

        // Same filling rule, applied to the 骑 list; if fewer than three entries are flagged, the
        // remaining slots stay buduiItem_die.
        foreach (var item in jiangkuManage.ku_qibings)
        {

            if (item.ischuzhan)
            {

                if (jundui.qibing_1 == buduiItem_die)
                {
                    jundui.qibing_1 = item.buduiItem;
                    qibing_1_display.buduiItem = jundui.qibing_1;
                }
                else if (jundui.qibing_2 == buduiItem_die)
                {
                    jundui.qibing_2 = item.buduiItem;
                    qibing_2_display.buduiItem = jundui.qibing_2;
                }
                else if (jundui.qibing_3 == buduiItem_die)
                {
                    jundui.qibing_3 = item.buduiItem;
                    qibing_3_display.buduiItem = jundui.qibing_3;

                    break;
                }
            }
        }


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
