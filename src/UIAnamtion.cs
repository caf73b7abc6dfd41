/*
 * Plays a sprite sequence on this object's Image, moving one frame each time a number of Update
 * calls has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIAnamtion : MonoBehaviour
{
    public List<Sprite> sprites;
    public int frame
    {
        get
        {
            return sprites.IndexOf(image.sprite);
        }
        set
        {
            // Wraps the index, so incrementing past the end starts again at 0.
            value %= sprites.Count;
            image.sprite = sprites[value];
         
            // When the last frame shows, the object stays active only if isloop is set.
            if (value == sprites.Count  - 1)
            {
                gameObject.SetActive(isloop);
            }
        }
    }
    /// <summary>
    /// Counts Update calls, not frames per second.
    /// </summary>
    public int frameRate = 30;
    private Image image;

    public bool isloop;

    int currentTime = 0;
    void Start()
    {
        image = GetComponent<Image>();


    }


    // Update is called once per frame
    void Update()
    {
        // Because of the strict > and the reset to 0, the first frame change comes on the 32nd
        // Update, then one every 31 Updates when frameRate is 30.
        if (currentTime > frameRate)
        {
            frame++;

            currentTime = 0;
        }
        currentTime++;
    }
}
