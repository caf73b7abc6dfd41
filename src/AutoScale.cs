/*
 * Stretches this object's local scale to offset the difference between the screen's aspect ratio
 * and a design aspect ratio. It also holds shared rich-text color tag strings and a helper that
 * writes the screen size into a Text on the object named DebugText.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoScale : MonoBehaviour {
    public float gameWidth = 960;
    public float gameHeight = 640;
    public bool canScaleX = false;
    public bool canScaleY = false;
    private float swsh;
    private float gwgh;
    /// <summary>
    /// Both ratios are computed only once here, so a resolution or orientation change after Start
    /// does not change the scale.
    /// </summary>
    private void Start() {
        swsh = Screen.width * 1f / Screen.height;
        gwgh = gameWidth * 1f / gameHeight;
    }

    // Update is called once per frame
    void Update()
    {
        float x = transform.localScale .x;
        float y = transform.localScale.y;
        if (canScaleX) {
            // Example: a 1920x1080 screen gives swsh of about 1.778 and the default 960x640 design
            // gives 1.5, so x becomes about 1.185.
            x = swsh / gwgh;
            transform.localScale = new Vector3(x, y, 1);
        }
        if (canScaleY) {
            // When both flags are set, Y gets the same ratio and X keeps the value just computed,
            // so both axes end up equal.
            transform.localScale = new Vector3(x, swsh / gwgh, 1);
        }
    }
    /// <summary>
    /// Each opening tag here needs colorEnd after the wrapped text for Unity rich text to apply it.
    /// </summary>
    public static string red_1 = "<color=#fac8cf>";
    public static string red_2 = "<color=#f98c9b>";
    public static string red_3 = "<color=#fa455e>";
    public static string blue_1 = "<color=#cacdfb>";
    public static string blue_2 = "<color=#8089f6>";
    public static string blue_3 = "<color=#4551fa>";
    public static string green_1 = "<color=#cafbd1>";
    public static string green_2 = "<color=#84fa95>";
    public static string green_3 = "<color=#39f954>";
    public static string yellow_1 = "<color=#f9f5bc>";
    public static string yellow_2 = "<color=#f7f07d>";
    public static string yellow_3 = "<color=#f9ee39>";
    public static string colorEnd = "</color>";

    public void printScreen() {
        GameObject.Find("DebugText").GetComponent<Text>().text = string.Format("width:{0},height:{1}",Screen.width,Screen.height);
        print(GameObject.Find("DebugText").GetComponent<Text>().text);
    }
}
