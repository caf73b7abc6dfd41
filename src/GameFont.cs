/*
 * Shows an int as a row of Images, with one sprite per character. Sprites are found by name in
 * font_sprites, and the names "negative" and "positive" stand for the sign characters. Setting
 * value fills the images from the left and hides the rest. Reading it rebuilds the string from the
 * sprite names of the leading active images and parses that string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameFont : MonoBehaviour
{
    static string NEGATIVE = "negative";

    static string POSITIVE = "positive";

    //设置时,显示正数
    public bool isShowPositive;

    public List<Sprite> font_sprites;

    public Image[] images;

    public int value
    {
        get { return int.Parse(getStringBySpriteName()); }
        set
        {
            var _value = value.ToString();
            // With isShowPositive, 25 becomes "+25" and uses three images; zero and negative
            // numbers get no plus sign.
            if (value > 0 && isShowPositive)
            {
                _value = "+" + _value;
            }

            // Characters beyond images.Length are dropped, so a number too long for the row reads
            // back truncated.
            for (var i = 0; i < images.Length; i++)
            {
                if (i < _value.Length)
                {
                    images[i].sprite = getSpriteByName(_value.Substring(i, 1));
                    images[i].gameObject.SetActive(true);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
        }
    }

    Sprite getSpriteByName(string value)
    {
        if (value == "-")
        {
            value = NEGATIVE;
        }

        if (value == "+")
        {
            value = POSITIVE;
        }

        foreach (var item in font_sprites)
            if (item.name == value)
                return item;
        // Returns null when no sprite has that name, leaving the Image with no sprite.
        return null;
    }

    string getStringBySpriteName()
    {
        var str = "";
        for (var i = 0; i < images.Length; i++)
        {
            // The setter activates a contiguous run from the left, so the first hidden image marks
            // the end of the number.
            if (!images[i].gameObject.activeSelf)
            {
                break;
            }

            if (images[i].sprite.name == NEGATIVE)
            {
                str += "-";
            }
            else if (images[i].sprite.name == POSITIVE)
            {
                str += "+";
            }
            else
            {
                str += images[i].sprite.name;
            }
        }

        return str;
    }

    private void Start()
    {
        // Everything starts hidden, so reading value before it is first set parses an empty
        // string, and int.Parse throws.
        foreach (var item in images)
            item.gameObject.SetActive(false);
    }


    public void printvalue()
    {
        print(value);
    }

    private void Update()
    {
    }
}
