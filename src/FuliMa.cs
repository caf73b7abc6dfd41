/*
 * Redeems gift codes typed into ma_input. A code must appear in Excel.sheet6's col_2s and must not
 * already be recorded as used in PlayerPrefs under key plus the code. On success, the code is
 * marked used, columns 3 to 7 of its row are added to MainUIData's resources, and a summary
 * message is shown. The input is forced to upper case and cut to 18 characters as the player
 * types.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuliMa : MonoBehaviour
{

    public InputField ma_input;
    public Button liangqu_btn;


    string key
    {

        get { return "FuliMa" + YP.getGameObjectPath(transform); }
    }


    bool isValidMa(string flm)
    {
        return Excel.sheet6.instanse.col_2s.IndexOf(flm) > -1;

    }

    bool isUsed(string flm)
    {

        return PlayerPrefs.GetInt(key + flm, 0) > 0;

    }

    // Start is called before the first frame update
    void Start()
    {
        liangqu_btn.onClick.AddListener(() =>
        {

            if (!isValidMa(ma_input.text))
            {
                FindObjectOfType<MSGManage>().show("无效福利ID");
                return;
            }

            if (isUsed(ma_input.text))
            {
                FindObjectOfType<MSGManage>().show("福利ID无法重复使用");
                return;
            }

            // The code is marked used before any reward is granted, so a second click with the
            // same text is refused.
            PlayerPrefs.SetInt(key + ma_input.text, 1);

            // col_2s and datas share indices, so the code's position in col_2s selects its data
            // row.
            var flm = Excel.sheet6.instanse.datas[Excel.sheet6.instanse.col_2s.IndexOf(ma_input.text)];
            var showTxt = "获得得";

            // Only positive amounts are added to the message: col_3 100 with the other columns 0
            // produces a single entry.
            System.Action<string, int> addToShowTxt = (pre, value) =>
            {

                if (value > 0)
                {
                    showTxt += string.Format(" {0}{1}", pre, value);
                }

            };

            addToShowTxt("金钱", flm.col_3);
            addToShowTxt("铁矿", flm.col_4);
            addToShowTxt("粮食", flm.col_5);
            addToShowTxt("白银", flm.col_6);
            addToShowTxt("黄金", flm.col_7);

            FindObjectOfType<MainUIData>().jinqian += flm.col_3;
            FindObjectOfType<MainUIData>().tiekuang += flm.col_4;
            FindObjectOfType<MainUIData>().liangshi += flm.col_5;
            FindObjectOfType<MainUIData>().baiyi += flm.col_6;
            FindObjectOfType<MainUIData>().huangjin += flm.col_7;

            FindObjectOfType<MSGManage>().show(showTxt);

        });
        ma_input.onValueChanged.AddListener(str =>
        {
            // Codes are compared after upper-casing, so they only match sheet entries that are
            // themselves stored in upper case.
            ma_input.text = str.ToUpper();
            if (ma_input.text.Length > 18)
            {
                ma_input.text = ma_input.text.Substring(0, 18);
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
