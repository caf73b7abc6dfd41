/*
 * Copies text from one or two source labels into this object's Text. Update raises onupdate every
 * frame while target is set, and the synchro methods are meant to be bound to that event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SynchroText : MonoBehaviour
{
    public Text target;
    public Text target2;
    public string connect12 = "/";
    public string target2_pattern;
    public int target2_i = 0;
    public UnityEngine.Events.UnityEvent onupdate;
    private Text text;
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // onupdate runs every frame, so the copy is redone even when the sources have not changed.
        if (target != null)
        onupdate.Invoke();
    }
    public void synchroFormat()
    {
        text.text = target.text;
    }
    public void synchroFormat1()
    {
        // For example, target "12", connect12 "/" and the chosen group "30" from target2 give
        // "12/30".
        text.text = string.Format("{0}{1}{2}", target.text,connect12, YP.get(target2.text, target2_pattern, target2_i));
    }
    public void synchroFormat3()
    {
        text.text = $"{target.text} {target2.text}级";
    }

}
