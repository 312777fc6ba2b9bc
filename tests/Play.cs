using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started by the host on a save of its own, played through its input commands.</summary>
public class Play
{
    readonly StringWriter output = new StringWriter();
    public readonly Host Host;

    public Play(Action save = null)
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (save != null)
        {
            Engine.Restart();
            save();
            GameLoadSave.saveAll();
        }
        Host = new Host(output);
        Host.Wait(1.5f);
    }

    public Play Do(params string[] lines)
    {
        Host.Run(lines);
        return this;
    }

    public string Log => output.ToString();
    public List<string> Look(string name = "") => Host.Visible(name);
    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    public static GameController Game => Get<GameController>("GameController");
    public static UnitController Player(string name) => Get<UnitController>("Team1/" + name);

    /// <summary>From the wheel's first slot into a level, its landing menu closed.</summary>
    public Play Level(int number)
    {
        Do("tap Items", "wait 1");
        if (number > 4) Do("drag LevelSelect/Levels/Preseason/Game 2 192 -8 0", "wait 1");
        string page = number > 4 ? "Playoffs" : "Preseason";
        return Do($"tap LevelSelect/Levels/{page}/Game {(number - 1) % 4 + 1}", "wait 1", "tap InGameMenu/Landing/LevelTitle", "wait 1");
    }

    /// <summary>Level 4's play: a pass to the tight end, who runs it in.</summary>
    public Play PassToTightEnd() => Do("tap HikeButton/Hike", "wait 0.8", "drag PassControl/Handle -3 0 10", "wait 3");
}
