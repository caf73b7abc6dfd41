using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StarLogo : MonoBehaviour
{
    /// <summary>
    /// The sprite index is value - (Count - 1). With 3 sprites, levels 2, 3 and 4 pick sprites 0, 1
    /// and 2, lower levels hide the logo, and higher levels throw.
    /// </summary>
    public int level
    {
        set
        {
            gameObject.SetActive(value - sprites.Count + 1 >= 0);
            if (gameObject.activeSelf)
            {
                logo.sprite = sprites[value - sprites.Count + 1];
            }

        }
    }
    public Image logo;
    public List<Sprite> sprites;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
