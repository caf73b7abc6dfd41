using UnityEngine;
using UnityEngine.UI;
public class BtnState : MonoBehaviour {
    public GameObject close_go;

    private string key {
        get {
            return "BtnState"+YP.getGameObjectPath(transform);
        }
    }
    public bool state {
        get {
            return PlayerPrefs.GetInt(key+"state",1)>0;
        }
        set {
            PlayerPrefs.SetInt(key+"state", value ? 1 : 0);
            close_go.SetActive(!value);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
