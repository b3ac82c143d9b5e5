using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does and plays it through the host's commands.</summary>
static class Play
{
    public static string Do(string command) => Host.Do(command);

    /// <summary>A first start: no saved values, the same random numbers every time.</summary>
    public static string Fresh()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "naval-tests-prefs.txt");
        File.Delete(prefs);
        PlayerPrefs.file = prefs;
        Host.Start();
        return Host.Screen();
    }

    /// <summary>From a first start through the splash and the name page to "Main".</summary>
    public static string ToMain()
    {
        Fresh();
        Do("wait 4.2");
        Do("click Start");
        Do("type Name Tester");
        return Do("click Enter");
    }

    /// <summary>Buys the level first where it is locked, then fights it with the Fletcher.</summary>
    public static string ToFight(int level = 1)
    {
        ToMain();
        if (level > 1)
        {
            Do("click Shop");
            Do($"click BuyLevel{level}");
            Do("click Buy");
            Do("click Return");
        }
        Do($"click Level{level}");
        Do("click Fight");
        return Do("wait 2.2");
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
