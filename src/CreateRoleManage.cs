/*
 * Runs the new-character screen. Three buttons roll a player name, the two attribute values and
 * three starting generals. OK writes the choices into MainUIData and JiangkuManage, switches to
 * the battle UI and starts BattleControl. Start fires the three roll buttons once so the screen
 * opens already filled. The attribute values are kept only in neizheng_junshi_txt's text and are
 * read back from it with YP.get.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CreateRoleManage : MonoBehaviour {
    public InputField playerNmae_txt;
    public Text jiangling_1_name_txt;
    public Text jiangling_2_name_txt;
    public Text jiangling_3_name_txt;
    public Image jiangling_1_logo_img;
    public Image jiangling_2_logo_img;
    public Image jiangling_3_logo_img;
    public Sprite[] logos;
    private int _jiangling_1_index = 0;
    private int _jiangling_2_index = 0;
    private int _jiangling_3_index = 0;
    /// <summary>
    /// 内政:140   军事:20
    /// </summary>
    public Text neizheng_junshi_txt;
    public int neizheng {
        get {
            return int.Parse(YP.get(neizheng_junshi_txt.text, "内政:(\\d+)"));
        }
        set {
            neizheng_junshi_txt.text = YP.set(neizheng_junshi_txt.text, "内政:(\\d+)",0,string.Format("内政:{0}",value));
        }
    }
    public int junshi {
        get {
            return int.Parse(YP.get(neizheng_junshi_txt.text, "军事:(\\d+)"));
        }
        set {
            neizheng_junshi_txt.text = YP.set(neizheng_junshi_txt.text, "军事:(\\d+)", 0, string.Format("军事:{0}", value));
        }
    }
    public Button pro_btn;
    public Button playerNmae_btn;
    public Button jiangling_btn;
    public Button OK_btn;
    public BattleControl battleControl;
    public MainUIData mainUI;

    public string playerName {
        get {
            return playerNmae_txt.text;
        }
        set {
            playerNmae_txt.text = value;
        }
    }

    /// <summary>
    /// Setting an index also refreshes its name and logo. Indices are 1-based into sheet0, and 0 is
    /// only the value before the first roll.
    /// </summary>
    private int jiangling_1_index
    {
        get
        {
            return _jiangling_1_index;
        }
        set
        {
            _jiangling_1_index = value;
            jiangling_1_name_txt.text = Excel.sheet0.instanse.datas[value-1].col_2;
            jiangling_1_logo_img.sprite = logos[BuduiItem.bingzhongOfIndex(value) - 1];
        }
    }
    private int jiangling_2_index {
        get {
            return _jiangling_2_index;
        }
        set {
            _jiangling_2_index = value;
            jiangling_2_name_txt.text = Excel.sheet0.instanse.datas[value - 1].col_2;
            jiangling_2_logo_img.sprite = logos[BuduiItem.bingzhongOfIndex(value) - 1];
        }
    }
    private int jiangling_3_index {
        get {
            return _jiangling_3_index;
        }
        set {
            _jiangling_3_index = value;
            jiangling_3_name_txt.text = Excel.sheet0.instanse.datas[value - 1].col_2;
            jiangling_3_logo_img.sprite = logos[BuduiItem.bingzhongOfIndex(value) - 1];
        }
    }
	// Use this for initialization
	void Start () {

        jiangling_btn.onClick.AddListener(() => {
            // Each slot calls ZhaoJianitem.ramdonJL with a different argument, 3, 4 and 5, and
            // keeps the row's col_1.
            jiangling_1_index = ZhaoJianitem.ramdonJL(3).col_1;
            jiangling_2_index = ZhaoJianitem.ramdonJL(4).col_1;
            jiangling_3_index = ZhaoJianitem.ramdonJL(5).col_1;
        });
        pro_btn.onClick.AddListener(() =>
        {
            // neizheng is drawn from 0 to 99, and junshi is capped by what remains of 120.
            // Example: neizheng 90 leaves 30, so a junshi roll of 70 becomes 30; with neizheng 20
            // the cap of 100 is above any roll.
            int remaining = 120;
            neizheng = Random.Range(0, 100);
            remaining -= neizheng;
            junshi = Random.Range(0, 100);
            junshi = Mathf.Min(remaining, junshi);
        });
        playerNmae_btn.onClick.AddListener(() => {
            playerNmae_txt.text = YP.ramdonInList(Excel.sheet5.instanse.col_2s,false) +
                YP.ramdonInList(Excel.sheet5.instanse.col_3s,false);
        });
        // The three generals are added to JiangkuManage before battleControl.init starts the round
        // loop. setChuzhan is then scheduled one second later by name through Invoke. firstGame on
        // OnFirstGame is set to false here.
        OK_btn.onClick.AddListener(() => {
            mainUI.neizheng = neizheng;
            mainUI.junshi = junshi;
            FindObjectOfType<MainUIData>().playername = playerNmae_txt.text;
            FindObjectOfType<JiangkuManage>().addJiangku(jiangling_1_index,
                                                       BuduiItem.starOfIndex(jiangling_1_index), 1);
            FindObjectOfType<JiangkuManage>().addJiangku(jiangling_2_index,
                                                       BuduiItem.starOfIndex(jiangling_2_index), 1);
            FindObjectOfType<JiangkuManage>().addJiangku(jiangling_3_index,
                                                       BuduiItem.starOfIndex(jiangling_3_index), 1);
            FindObjectOfType<Canvas>().GetComponent<UIControle>().setCurrentUIByName("battle");
            FindObjectOfType<OnFirstGame>().firstGame = false;
            battleControl.init();
            FindObjectOfType<JiangkuManage>().Invoke("setChuzhan",1);
        });
        // Invoking the roll buttons here sets the name, attributes and general indices before OK
        // can be pressed.
        playerNmae_btn.onClick.Invoke();
        pro_btn.onClick.Invoke();
        jiangling_btn.onClick.Invoke();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
