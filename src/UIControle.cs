/*
 * Switches between screens (UIItem) by sliding them. Every screen goes back to its start position,
 * and then the chosen screen moves to its parent's x. The current screen is whichever one sits at
 * world x 0, and emptyitem stands in when none does. onSwitchUI is raised after every switch. The
 * local property reads and writes the trailing run of CJK characters in local_txt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIControle : MonoBehaviour
{
    public List<UIItem> uiItems;

    public UnityEvent onSwitchUI;

    public Text local_txt;
    public UIItem emptyitem;
    void Start()
    {

    }
    [HideInInspector]
    public string local
    {
        get
        {
            // Group 0 of the trailing run of CJK characters in local_txt.
            return YP.get(local_txt.text, "[\\u4e00-\\u9fa5]+$", 0);
        }
        set
        {
            // Replaces the first match found from position 0. Because the pattern is anchored with
            // $, that is only the trailing run. If there is no such run, the text stays as it is.
            local_txt.text = YP.set(local_txt.text, "[\\u4e00-\\u9fa5]+$", 0, value);
        }
    }
    [ContextMenu("自动初始化当前UI")]
    public void init()
    { }
    // Update is called once per frame
    void Update()
    {

    }
    public UIItem currentUI
    {
        get
        {
            // Returns the first screen in list order that reports isCurrent.
            foreach (var item in uiItems)
            {
                if (item.isCurrent)
                {
                    return item;
                }
            }
            return emptyitem;
        }
        set
        {
            value.setCurrentUI();
        }
    }
    public void setCurrentUIByName(string uiname)
    {
        foreach (var item in uiItems)
        {
            // Every screen goes back to its start position first, so the previous screen moves out
            // before the new one moves in.
            item.resumePosition();
            if (item.name == uiname)
            {
                // Every screen with a matching name is moved. onSwitchUI is still raised when no
                // name matches.
                currentUI = item;
            }
        }
        onSwitchUI.Invoke();
    }
    public void setCurrentUIByIndex(int index)
    {
        foreach (var item in uiItems)
        {
            item.resumePosition();
        }
        // An index of -1 only resets the positions. An index out of range throws.
        if(index>-1)
        currentUI = uiItems[index];
        onSwitchUI.Invoke();

    }
    public T getUIData<T>()
    {
        foreach (var ui in uiItems)
        {
            // Returns the component from the first screen that has T, or default(T) when no screen
            // has it.
            var tmp = ui.GetComponent<T>();
            if (tmp != null) return tmp;
        }
        return default(T);
    }
    public bool ishome {
        get {
            // Counts as home when there is no current screen or when its name does not contain
            // "eventPlane".
            if (!currentUI) return true;
            return !currentUI.name.Contains("eventPlane");
        }
    }
}
