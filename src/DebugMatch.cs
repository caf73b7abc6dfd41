/*
 * match prints what YP.get returns for total_txt's text, using the pattern and index set in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
public class DebugMatch : MonoBehaviour {
    public Text total_txt;
    public string total_pattern;
    public int total_i = 0;
    private void Start() {
    }
    private void Update() {
    }
    public void match() {
        print(YP.get(total_txt.text, total_pattern, total_i));
    }
}
