using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scene that the start builds, as a player would.</summary>
public static class Play
{
    public static StringWriter output;

    /// <summary>Builds the scene; fresh forgets the saved game, else it is a restart on the same saves.</summary>
    public static void start(bool fresh = true, int seed = 1, string timeUrl = "http://127.0.0.1:9/")
    {
        if (fresh) PlayerPrefs.Load(null);
        output = new StringWriter();
        Console.SetOut(output);
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Scene.Build(timeUrl);
        Engine.Step(0);
    }

    /// <summary>A new player: loading, then createRole, OK, and the generals deployed.</summary>
    public static void newGame(int seed = 1)
    {
        start(true, seed);
        wait(6);
        click("OK_btn");
        wait(2);
    }

    public static void wait(float seconds) => Program.wait(seconds);

    public static void click(string name)
    {
        Assert.True(Scene.click(name), "clicked " + name);
        Engine.Step(0);
    }

    public static T find<T>(string name) where T : Component => Scene.find<T>(name);
    public static T one<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    public static MainUIData mainui => one<MainUIData>();
    public static string current => Scene.canvas.GetComponent<UIControle>().currentUI.name;
    public static string text(string name) => find<Text>(name).text;
    public static string log => output.ToString();
    /// <summary>The sheet0 id of the general with that name.</summary>
    public static int id(string name) => Excel.sheet0.instanse.datas.Find(r => r.col_2 == name).col_1;

    /// <summary>Calls a method of the game's code that is not public.</summary>
    public static object call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
}
