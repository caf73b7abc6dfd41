/*
 * Shows a message log on a fixed pool of Text slots. addContent fills the first hidden slot and
 * shows it. When every slot is full, all slots are cleared and filling starts again from the top.
 * A scrollbar listener keeps the view pinned at 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextControl : MonoBehaviour
{
    int numOfRound = 1;
    public List<Text> content_texts;
    public Scrollbar scrollbar;
    public bool isPrint;
    public void addContent(string value)
    {
        // The first inactive slot in list order is the next free one.
        Text t = content_texts.Find(item => !item.gameObject.activeSelf);
        if (t == null)
        {
            // When every slot is in use, all slots are hidden and emptied. The recursive call then
            // writes into the first slot.
            foreach (var item in content_texts)
            {
                item.gameObject.SetActive(false);
                item.text = "";
            }
            addContent(value);
            return;
        }
        t.text = value;
        if (isPrint) print(value);
        numOfRound++;
        t.gameObject.SetActive(true);
    }

    void Start()
    {
        // Any change to the scrollbar, from the user or from code, is set back to 0.
        scrollbar.onValueChanged.AddListener((float num) => {
            scrollbar.value = 0;
        });
        init();
    }
    public void init()
    {
        foreach (var item in content_texts)
        {
            item.gameObject.SetActive(false);
            item.text = "";
        }
        numOfRound = 1;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
