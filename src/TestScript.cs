/*
 * Holds test actions that can be bound to UI events: each one calls a scene manager found with
 * FindObjectOfType or changes global state. Each of these finds the manager again on every call.
 */
using UnityEngine;
using UnityEngine.UI;
public class TestScript : MonoBehaviour
{
    public BuduiItem budui;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void toggle() {
        gameObject.SetActive(!gameObject.activeSelf);
    }
    public void initJiangling(int jianglingIndex)
    {
        // The call passes fixed test values to init.
        budui.init(jianglingIndex, 10, 300, 5);
    }
    public void addJiangling(int jianglingIndex)
    {
        // Always adds the general with id 1 at star level 5, one copy.
        FindObjectOfType<JiangkuManage>().addJiangku(1, 5, 1);
    }
    public void clear()
    {
        // Removes every PlayerPrefs entry, which includes star counts, the stage index and the
        // free-draw flag.
        PlayerPrefs.DeleteAll();
    }
    public void msg(string value)
    {
        FindObjectOfType<MSGManage>().show(value);
    }
    public void speed() {
        // Switches between speed 1 and speed 3. Any other timeScale becomes 1.
        Time.timeScale = (Time.timeScale == 1) ? 3 : 1;
    }
    public void printPath(Transform go) {
        print(YP.getGameObjectPath(go));
    }
    public void addmoney(int value) {
        FindObjectOfType<MainUIData>().jinqian += value;
    }

    public void addliangshi(int value)
    {
        FindObjectOfType<MainUIData>().liangshi += value;
    }

    public void addBaiyin(int value)
    {
        FindObjectOfType<MainUIData>().baiyi += value;
    }

    public void addhuangjin(int value)
    {
        FindObjectOfType<MainUIData>().huangjin += value;
    }
    public void setZhanyi(int index) {
        FindObjectOfType<ZhanYiManage>().zhanyi_index = index;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
