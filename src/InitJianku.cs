/*
 * A coroutine walks every row of Excel.sheet0. For each row whose col_3 equals jiangtype and whose
 * StarData.totalByindex(col_1) is above 0, it spawns one roster entry under content. After all
 * rows are done, it sets isready and notifies JiangkuManage.ready_initJianku, so code that waits
 * on the roster can check either one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitJianku : MonoBehaviour
{
    public int jiangtype;


    public GameObject prebJiang;

    public GameObject content;

    public bool isready;

    [HideInInspector]
    public int proess;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(init());
    }

    IEnumerator init()
    {

        var mainData = FindObjectOfType<MainUIData>();
        //所有将行数据
        foreach (var item in Excel.sheet0.instanse.datas)
        {

            // Counts rows scanned, not entries spawned, so it reaches the sheet's row count even
            // when few entries are created.
            proess++;
            // Assigns the property to itself, which runs its setter once per scanned row.
            mainData.jianku_init_proess = mainData.jianku_init_proess;


            if (item.col_3 == jiangtype && StarData.totalByindex(item.col_1) > 0)
            {
                initjiangku(item.col_1);


                // The wait follows only a spawn, so rows that are skipped cost no time: spawning 5
                // entries takes about one second.
                yield return new WaitForSeconds(0.2f);
            }

        }

        isready = true;

        FindObjectOfType<JiangkuManage>().ready_initJianku();

    }



    public Jiangku_buduiItem initjiangku(int jianglingIndex)
    {
        // Treats jianglingIndex as a 1-based row number, so jianglingIndex 1 reads datas[0].
        var item = Excel.sheet0.instanse.datas[jianglingIndex - 1];

        var go = Instantiate(prebJiang);
        go.transform.position = new Vector3(0, 0, 1);
        // The scale is reset after parenting, so the entry is not left with a scale derived from
        // content's scale.
        go.transform.SetParent(content.transform);
        go.transform.localScale = new Vector3(1, 1, 1);


        // Entries are named "col_1_col_2", for example "12_" followed by that row's col_2 value.
        go.name = string.Format("{0}_{1}", item.col_1, item.col_2);

        return go.GetComponent<Jiangku_buduiItem>();


    }
    // Update is called once per frame
    void Update()
    {

    }
}
