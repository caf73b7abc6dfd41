/*
 * Draws random generals by star level with odds read from content_txt. There is a free single
 * draw, a paid single draw and a paid ten-draw. Single draws roll right away, add the general to
 * the roster, and show it in the last temporary slot. The ten-draw is rolled ahead of time by
 * init_keyValues into keyValues and slots 0 to 9, and it always includes at least one 5-star.
 * Paying then reveals those slots one by one. Only the object whose scene path contains
 * "zhaoJianitem (3)" does this pre-roll: 5 seconds after Start, and again each time the result
 * panel's Ok button is clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZhaoJianitem : MonoBehaviour
{
    public int maxstarLevel;
    public ChoujiangPlane choujiangPlane;
    public List<BuduiItem> buduiItem_tmps ;
    public Text cost_txt;

    public int cost
    {
        get
        {
            // The cost is the first run of digits in cost_txt.
            return int.Parse(YP.get(cost_txt.text, "\\d+", 0));
        }
    }
    public static Excel.sheet0_RowData ramdonJL(int starLevel)
        {
            // Throws when no general has that star level, because finds[0] is then out of range.
            var finds = Excel.sheet0.instanse.datas.FindAll(item => item.col_10 == starLevel);
            int i = YP.ramdon(0, finds.Count);
            return finds[i];
        }
    Dictionary<int, int> keyValues;
    string key => "ZhaoJianitem" + YP.getGameObjectPath(transform);
    public Button free_btn;
    public Button nofree_btn;
    public Button chou10_btn;
    public Text content_txt;

    public void choujiang_btn_nofree_handle()
    {
        var mainui = FindObjectOfType<MainUIData>();
        if (mainui.baiyi < cost)
        {
            FindObjectOfType<MSGManage>().show($"需要白银{cost}");
            return;
        }
        mainui.baiyi -= cost;
        choujiangPlane.gameObject.SetActive(true);
        choujiangPlane.clear();
        int num = YP.ramdon(0, 100);
        Excel.sheet0_RowData rowData;
        // num is 0 to 99. With odds of 70 and 25, 0 to 69 gives a 3-star, 70 to 94 a 4-star and 95
        // to 99 a 5-star. jili_star_5 is not read, so 5-star gets whatever is left over.
        if (num < jili_star_3)
        {
           rowData = ramdonJL(3);
        }
        else if (num < jili_star_4 + jili_star_3)
        {
            rowData = ramdonJL(4);
        }
        else
        {
            rowData = ramdonJL(5);
        }
        FindObjectOfType<JiangkuManage>().addJiangku(rowData.col_1, rowData.col_10, 1);
        // Single draws always use slot 10, so buduiItem_tmps needs at least 11 entries.
        buduiItem_tmps[10].init(rowData.col_1, 1, 0, int.MaxValue);
        choujiangPlane.addDisplay(buduiItem_tmps[10]);
    }
    public void choujiang_btn_free_handle()
    {
        choujiangPlane.gameObject.SetActive(true);
        choujiangPlane.clear();
        // Using the free draw hides the free button and shows the paid one, and this is saved in
        // PlayerPrefs.
        isfree = false;
        int num = YP.ramdon(0, 100);
        Excel.sheet0_RowData rowData;
        if (num < jili_star_3)
        {
            rowData = ramdonJL(3);
        }
        else if (num < jili_star_4 + jili_star_3)
        {
            rowData = ramdonJL(4);
        }
        else
        {
            rowData = ramdonJL(5);
        }
        FindObjectOfType<JiangkuManage>().addJiangku(rowData.col_1, rowData.col_10, 1);
        buduiItem_tmps[10].init(rowData.col_1, 1, 0, int.MaxValue);
        choujiangPlane.addDisplay(buduiItem_tmps[10]);
    }

    IEnumerator init_keyValues()
    {
        // Nine normal draws are made. The tenth is normal if a 5-star has already appeared, and
        // otherwise it is a forced 5-star, so there is always at least one. Duplicate ids add to
        // one counted entry.
        keyValues = new Dictionary<int, int>();
        bool hasStar5 = false;
        System.Action chou = () => {
            int num = YP.ramdon(0, 100);
            int index;
            if (num < jili_star_3)
            {
               index = ramdonJL(3).col_1;
            }
            else if (num < jili_star_4 + jili_star_3)
            {
                index = ramdonJL(4).col_1;
            }
            else
            {
                index = ramdonJL(5).col_1;
                hasStar5 = true;
            }
            if (keyValues.ContainsKey(index))
            {
                keyValues[index]++;
            }
            else
            {
                keyValues.Add(index, 1);
            }
        };
        for(int i = 0; i < 9; i++)
        {
            chou();
        }
        if (hasStar5) chou();
        else keyValues.Add(ramdonJL(5).col_1, 1);
        int buduiItem_tmps_i = 0;
        // Fills slots 0 to 9 in dictionary order, one copy per count, 0.2 seconds apart. The
        // ten-draw button appears only after the last slot is filled.
        foreach (var item in keyValues)
        {
            int index = item.Key;
            int count = item.Value;
            for (int i = 0; i < count; i++)
            {
                buduiItem_tmps[buduiItem_tmps_i].init(index, 1, 0, int.MaxValue);
                yield return new WaitForSeconds(0.2f);
                buduiItem_tmps_i++;
            }

        }
        chou10_btn.gameObject.SetActive(true);
        yield return null;
    }
    public void choujiang_10_handle()
    {
        var mainui = FindObjectOfType<MainUIData>();
        if (mainui.baiyi < cost)
        {
            FindObjectOfType<MSGManage>().show($"需要白银{cost}");
            return;
        }
        // The button stays hidden until the next pre-roll finishes, so the same results are not
        // bought twice.
        chou10_btn.gameObject.SetActive(false);
        mainui.baiyi -= cost;
        choujiangPlane.gameObject.SetActive(true);
        choujiangPlane.clear();
        StartCoroutine(_choujiang_10_handle());
    }
    IEnumerator _choujiang_10_handle()
    {
        choujiangPlane.Ok_btn.gameObject.SetActive(false);
        int buduiItem_tmps_i = 0;
        // Shows the slots in the same order init_keyValues filled them and adds each general to
        // the roster, 0.5 seconds apart. The Ok button stays hidden until all are shown.
        foreach (var item in keyValues)
        {
            int index = item.Key;
            int count = item.Value;
            var rowData = Excel.sheet0.instanse.datas[index - 1];
            for (int i = 0; i < count; i++)
            {
                choujiangPlane.addDisplay(buduiItem_tmps[buduiItem_tmps_i]);
                buduiItem_tmps_i++;
                FindObjectOfType<JiangkuManage>().addJiangku(index, rowData.col_10, 1);
                yield return new WaitForSeconds(0.5f);
            }
        }
        choujiangPlane.Ok_btn.gameObject.SetActive(true);
        yield return null;
    }
    public bool isfree {
        get
        {
            // The default of 1 means the free draw is available the first time.
            return PlayerPrefs.GetInt(key + "isfree", 1) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(key + "isfree", value ? 1 : 0);
            free_btn.gameObject.SetActive(value);
            nofree_btn.gameObject.SetActive(!value);
        }
    }
    public int jili_star_3
    {
        get
        {
            // Reads the percentage from content_txt: "★★★武将获得几率70%" gives 70. int.Parse throws
            // when the line is missing.
            return int.Parse(YP.get(content_txt.text, "★★★武将获得几率(\\d+)%", 1));
        }
    }
    public int jili_star_4
    {
        get
        {
            return int.Parse(YP.get(content_txt.text, "★★★★武将获得几率(\\d+)%", 1));
        }
    }
    public int jili_star_5
    {
        get
        {
            return int.Parse(YP.get(content_txt.text, "★★★★★武将获得几率(\\d+)%", 1));
        }
    }

    void Start()
    {
        free_btn.onClick.AddListener(choujiang_btn_free_handle);
        nofree_btn.onClick.AddListener(choujiang_btn_nofree_handle);
        chou10_btn.onClick.AddListener(choujiang_10_handle);
        // Setting isfree to itself runs the setter, which shows the free or the paid button to
        // match the saved flag.
        isfree = isfree;
        // Only the object whose scene path contains "zhaoJianitem (3)" pre-rolls ten-draws.
        if (key.Contains("zhaoJianitem (3)")) {
            StartCoroutine(SetTimeOut.CallWithDelay(5, ()=> {
                StartCoroutine(init_keyValues());
                
            }));
            choujiangPlane.Ok_btn.onClick.AddListener(()=> {
                StartCoroutine(init_keyValues());
            });
        }
    }

    void Update()
    {

    }
}
