/*
 * Mirrors a BuduiItem onto a second panel by copying its texts, sprite and flag objects every
 * frame while the matching screen is shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class BuduiItem_display : MonoBehaviour {
    public string updateString = "battle";
    private BuduiItem _buduiItem;
    public BuduiItem buduiItem {
        get {
            return _buduiItem;
        }
        set {
            _buduiItem = value;
            // Assigning null or the player's buduiItem_die hides this panel, and a hidden panel
            // returns from Update before copying.
            gameObject.SetActive(_buduiItem!=null && _buduiItem!= FindObjectOfType<InitJundui_player>().buduiItem_die);
        }
    }
    public UIControle mainUIControle;
    public Text jiangling_txt;
    public Text level_txt;
    public Text exp_txt;
    public Text star_txt;
    public Text bing_txt;
    public Text attack_txt;
    public Text defend_txt;
    public Text weapon_txt;
    public Text shield_txt;
    public GameObject faileBG;
    public GameObject gong;
    public GameObject fang;
    public Image logo_bingzhong;
    public GameObject effect_statr5;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameObject.activeSelf) {
            return;
        }
        // Copying runs only while UIControle's current UI has the name held in updateString, so
        // the same component can serve different screens.
        if (mainUIControle.currentUI.name != updateString) {
            return;
        }
        if (_buduiItem == null) {
            return;
        }
        jiangling_txt.text = buduiItem.jiangling_txt.text;
        level_txt.text = buduiItem.level_txt.text;
        exp_txt.text = buduiItem.exp_txt.text;
        star_txt.text = buduiItem.star_txt.text;
        bing_txt.text = buduiItem.bing_txt.text;
        attack_txt.text = buduiItem.attack_txt.text;
        defend_txt.text = buduiItem.defend_txt.text;
        weapon_txt.text = buduiItem.weapon.attack_txt.text;
        shield_txt.text = buduiItem.shield.defend_txt.text;
        // Active states are copied instead of recomputed, so the panel follows the source's fail,
        // attack and defend markers as they are.
        faileBG.gameObject.SetActive(buduiItem.failBG.activeSelf);
        gong.gameObject.SetActive(buduiItem.gongFang.gong_go.activeSelf);
        fang.gameObject.SetActive(buduiItem.gongFang.fang_go.activeSelf);
        logo_bingzhong.sprite = buduiItem.logo_bingzhong.sprite;
        effect_statr5.gameObject.SetActive(buduiItem.effect_start5.activeSelf);
    }
}
