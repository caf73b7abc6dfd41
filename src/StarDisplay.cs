using System.Collections.Generic;
using UnityEngine;

public class StarDisplay : MonoBehaviour
{
    public List<StarLogo> starLogos => new List<StarLogo> { StarLogo_6, StarLogo_8, StarLogo_10 };
    public StarLogo StarLogo_6;
    public StarLogo StarLogo_8;
    public StarLogo StarLogo_10;
    /// <summary>
    /// Hides all three logos, then shows only the one for the general's base star (col_10). The
    /// index col_10 - 3 sends base stars 3, 4 and 5 to StarLogo_6, _8 and _10, and any other base
    /// star throws.
    /// </summary>
    public BuduiItem buduiItem
    {
        set
        {
            StarLogo_6.level =
            StarLogo_8.level =
            StarLogo_10.level = 0;
            starLogos[value.jiangling_rowdata.col_10 - 3].level = value.star;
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
