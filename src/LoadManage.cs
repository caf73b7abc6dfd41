/*
 * Drives the loading screen. A coroutine raises a target percentage at random, Update moves the
 * shown number and fill toward it one point per frame, and at 100 the game opens either the battle
 * UI or the role-creation UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadManage : MonoBehaviour
{
    public Text num_txt;
    /// <summary>
    /// Read back by parsing the digits of the text, e.g. "57%" gives 57, so the text must already
    /// hold a number before the first Update.
    /// </summary>
    public int num { get { return int.Parse(YP.get(num_txt.text, @"\d+")); } set { num_txt.text = string.Format("{0}%",value); } }
    public BattleControl battleControl;
    public GameObject image_1;
    public GameObject image_2;
    public CreateRoleManage createRoleManage;
    public Image proess_img;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(timer());
        FindObjectOfType<OnFirstGame>().onfirstGame.AddListener(() => {
            createRoleManage.enabled = true;
        });

    }
    int currentNUM = 50;

    IEnumerator timer()
    {
        while (currentNUM < 100)
        {
            // Random.Range with ints excludes 30, so each step adds 0 to 29; starting from 50,
            // reaching 100 takes at least two steps.
            currentNUM+=Random.Range(0,30);
            currentNUM = Mathf.Min(100,currentNUM);
            yield return new WaitForSeconds(0.5f);
            image_1.SetActive(!image_1.activeSelf);
            // image_2 always shows the opposite of image_1.
            image_2.SetActive(!image_1.activeSelf);
        }
        yield return new WaitForSeconds(1);
        if (!createRoleManage.enabled)//角色创建完成才会关闭本脚本,然后可以进入游戏,否则去创建角色
        {
            FindObjectOfType<Canvas>().GetComponent<UIControle>().setCurrentUIByName("battle");
            battleControl.init();
        }
        else
        {
            FindObjectOfType<Canvas>().GetComponent<UIControle>().setCurrentUIByName("createRole");
        }
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {
        if (num < currentNUM)
        {
            num += 1;
            proess_img.fillAmount = num * 1.0f / 100;
        }
    }
}
