/*
 * Static helpers used across the game: int and Text conversion, child lists, comma-separated
 * number parsing, random picks, and regex get and replace on label text. It also builds the
 * slash-separated scene path that other components use as their PlayerPrefs key prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class YP : MonoBehaviour
{
    public static void setText(Text text,int value)
    {
        text.text = value.ToString();
    }
    public static int getText(Text text)
    {
        // Throws when the label text is not a plain integer.
        return int.Parse(text.text);
    }
    public static bool isin(int value,int min,int max) {
        return (value >= min) && (value <= max);
    }
    public static List<T> getChilds<T>(GameObject gameObject)
    {
        var childs = getChilds(gameObject);
        var list = new List<T>();
        foreach (var item in childs)
        {
            list.Add(item.GetComponent<T>());
        }
        return list;
    }
    public static List<GameObject> getChilds(GameObject gameObject)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < gameObject.transform.childCount;i++)
        {
            list.Add(gameObject.transform.GetChild(i).gameObject);
        }
        return list;
    }
    public static GameObject getLastChild(GameObject gameObject)
    {
        // Throws when there are no children, because the index becomes -1.
        return gameObject.transform.GetChild(gameObject.transform.childCount - 1).gameObject;

    }
    public static GameObject getLastChildAt(GameObject gameObject,int index)
    {
        // Returns the child at the given index, not the last one.
        return gameObject.transform.GetChild(index).gameObject;

    }
    public static List<T> arrayTolist<T>(T[] objects) {
        var list = new List<T>();
        foreach(var item in objects)
        {
            list.Add(item);
        }
        return list;
    }
    public static int[] stringArrayToIntArray(string content) {
        // An empty string gives an empty array.
        if (content.Equals(""))
        {
            return new int[]{ };
        }
        return Array.ConvertAll<string, int>(content.Split(','),
            (string s) =>
            {
                // Each item is parsed as a float first and then truncated: "2.7" gives 2 and
                // "-1.5" gives -1. Text that is not a number falls through to int.Parse, which
                // throws.
                float f = 0;
                if (float.TryParse(s,out f))
                    return (int)f;
                else return int.Parse(s);
            });
    }
    public static int stringArrayToIntArray(string content,int index)
    {
        return stringArrayToIntArray(content)[index];
    }
    public static T ramdonInList<T>(List<T> ts,bool isdelete=false) {
        // The int Range excludes max, so every index is valid. An empty list throws.
        var index = UnityEngine.Random.Range(0, ts.Count);
        var item = ts[index];
        if (isdelete) ts.Remove(item);
        return item;
    }
    public static int ramdon(int min,int max) {
        // max is exclusive: ramdon(1, 5) returns 1 to 4.
        return UnityEngine.Random.Range(min, max);
    }
    public static T ramdonInArray<T>(T[] ts)
    {
        var index = UnityEngine.Random.Range(0, ts.Length);
        return ts[index];
    }
    public static string get(string text, string pattern,int i) {
        Regex r = new Regex(pattern);
        Match m = r.Match(text);
        // With no match, or a group number that does not exist, this returns an empty value and
        // does not throw.
        string o = m.Groups[i].Value;
        return o;
    }
    /// <summary>
    /// Returns the last group of the first match: the capture group, or the whole match where the
    /// pattern has none.
    /// </summary>
    public static string get(string text, string pattern) {
        Match m = new Regex(pattern).Match(text);
        return m.Groups[m.Groups.Count - 1].Value;
    }
    public static string set(string text,string pattern,int startat,string value) {
        Regex r = new Regex(pattern);
        // Replaces only the first match found at or after startat.
        return r.Replace(text, value, 1, startat);
    }
    public static string setCount(string text, string pattern,int count, string value)
    {
        Regex r = new Regex(pattern);
        // Replaces up to count matches from the start. A count of -1 replaces them all.
        return r.Replace(text, value, count, 0);
    }

    public static string hanzi = "[\\u4e00-\\u9fa5]+";
    public static string ArraytoString<T>(T[] ts)
    {
        string o = "";
        for (int i = 0; i < ts.Length - 1;i++)
        {
            o += ts[i].ToString() + ",";
        }
        // An empty array throws here, because the index becomes -1.
        o += ts[ts.Length - 1].ToString();
        return o;
    }

    public static bool isTrue(int value) {
        // True with a value percent chance: 0 is never true, and 100 or more is always true.
        return UnityEngine.Random.Range(0, 100) < value;
    }
    public static string getGameObjectPath(Transform transform)
    {
        // Builds the path as "root/child/.../name" by walking up through the parents.
        string path = transform.name;
        while (transform.parent != null)
        {
            transform = transform.parent;
            path = transform.name + "/" + path;
        }
        return path;
    }

}
