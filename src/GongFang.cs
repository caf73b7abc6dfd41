/*
 * Attack/defend marker: setting state to 1 shows gong_go, 2 shows fang_go, and any other value
 * hides both. The property can only be written.
 */
using UnityEngine;

public class GongFang : MonoBehaviour
{
    public GameObject gong_go;
   public  GameObject fang_go;

    public int state
    {
        set
        {
            // Both markers are hidden first, so at most one of them is ever visible.
            gong_go.SetActive(false);
            fang_go.SetActive(false);
            switch(value)
            {
                case 1: 
                    gong_go.SetActive(true);
                    break;
                case 2:
                    fang_go.SetActive(true);
                    break;
            }
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // Starts with neither marker visible.
        state = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
