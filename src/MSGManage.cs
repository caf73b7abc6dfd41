/*
 * Shows floating toast messages: show clones preMSG under parentTra, writes the text into the
 * clone's own MSGManage, tweens it up one unit over 1.5 seconds and destroys it after the same
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSGManage : MonoBehaviour
{
    public GameObject preMSG;
    public Transform parentTra;
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void show(string content)
    {
        // No message is shown while the prefab itself carries an iTween component.
        if (preMSG.GetComponent<iTween>())
        {
            return;
        }
        GameObject msg = Instantiate(preMSG);
        msg.transform.position = new Vector3(0, 0, 1);
        msg.transform.SetParent(parentTra);
        msg.transform.localScale = new Vector3(1, 1, 1);
        msg.GetComponent<MSGManage>().text.text = content;
        iTween.MoveTo(msg, iTween.Hash("y", msg.transform.position.y + 1, "time", 1.5f));
        StartCoroutine(SetTimeOut.CallWithDelay(1.5f, () => {
            DestroyImmediate(msg);
        }));
    }
    public void destroyGameObject(GameObject gameObject)
    {
        DestroyImmediate(gameObject);
    }
    public void moveUP(float speed)
    {
        transform.GetComponent<RectTransform>().Translate(Vector3.up * speed);
    }
}
