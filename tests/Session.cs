using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player's session through the example's own scenes and input; what the screen and the
/// speakers show is captured.
/// </summary>
public sealed class Session
{
    // The choices that lead from Sex to Ready.
    public static readonly (string category, string[] choices)[] Steps =
    {
        ("Sex", new[] { "click Female" }),
        ("Race", new[] { "click Human", "click Lowlander" }),
        ("Class", new[] { "click Main Mage", "click Side Thief" }),
        ("Alignment", new[] { "click Lawful", "click Evil" }),
        ("Skills", new string[0]),
        ("Spells", new[] { "click Heal" }),
        ("Customization", new string[0]),
        ("Name", new[] { "type Name input Jan" })
    };

    public static IEnumerable<string> ToReady => Steps.SelectMany(Commands);

    private readonly StringWriter screen = new StringWriter();
    public readonly Game Game;

    static Session()
    {
        // The shutdown stand-in is copied beside the tests: it comes first, whatever PATH they got.
        Environment.SetEnvironmentVariable("PATH", AppContext.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
    }

    public Session()
    {
        Console.SetOut(screen);
        Game = new Game(screen);
    }

    public static IEnumerable<string> Commands((string category, string[] choices) step) =>
        step.choices.Prepend("click " + step.category).Append($"click {step.category} Done");

    /// <summary>Runs the commands; returns what was printed since the last call.</summary>
    public string Run(params string[] commands) => Run((IEnumerable<string>)commands);

    public string Run(IEnumerable<string> commands)
    {
        foreach (var command in commands) Game.Command(command);
        string printed = screen.ToString();
        screen.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>Makes every earlier choice and opens the category's screen.</summary>
    public void Open(string category) =>
        Run(Steps.TakeWhile(s => s.category != category).SelectMany(Commands).Append("click " + category));

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
