/*
 * Shows units in a fixed set of BuduiItem_display slots and hides the panel when OK is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChoujiangPlane : MonoBehaviour {
    public List<BuduiItem_display> buduiItem_Displays;
    public Button Ok_btn;
    public void clear() {
        foreach (BuduiItem_display item in buduiItem_Displays) {
            item.buduiItem = null;
        }
    }
    /// <summary>
    /// Fills the first empty slot; once every slot holds a unit, further units are dropped without
    /// notice.
    /// </summary>
    public void addDisplay(BuduiItem buduiItem) {
        foreach (BuduiItem_display item in buduiItem_Displays) {
            if (item.buduiItem == null) {
                item.buduiItem = buduiItem;
                buduiItem.effect_start5.gameObject.SetActive(buduiItem.minStar == 5);
                return;
            }
        }
    }
    private void showEffect() {

    }
    void Start()
    {
        Ok_btn.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
