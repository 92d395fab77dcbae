/*
 * Follows the game from the Ready button through the Loading scene to the Final scene by driving a
 * Session, or by loading a scene directly and running a zero wait. It checks what each scene shows
 * and when: loading texts and phrases, the captions and sounds of the Final scene, the timer, and
 * which objects outlive a scene change. TextChanges turns printed text lines into timed values for
 * the timing checks. The last test runs the built Example.dll as its own process, feeds it
 * commands on standard input and reads what it prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Session;

public class SceneFlowTests
{
    // The lines that show a change of the object's text, as (scene time, text).
    private static (float time, string text)[] TextChanges(string printed, string name) =>
        Regex.Matches(printed, $@"\[(\d+\.\d+)\] {name}: (?:shown, )?text ""(.*)""")
            .Select(m => (float.Parse(m.Groups[1].Value), m.Groups[2].Value)).ToArray();

    private static Session Load(string scene)
    {
        // The scene load waits for the next frame, which the zero wait is relied on to run before
        // the scene's objects are inspected.
        var session = new Session();
        SceneManager.LoadScene(scene);
        session.Run("wait 0");
        return session;
    }

    [Fact]
    public void ReadyLeadsThroughLoadingToFinalKeepingOnlyPreload()
    {
        var session = new Session();
        var game = session.Game;
        session.Run(ToReady);
        var preload = GameObject.Find("Preload");
        var canvas = GameObject.Find("Canvas");
        game.canContinue.Value = true;

        session.Run("click Ready");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.True((bool)preload);
        Assert.False((bool)canvas);
        Assert.False(Find<Button>("Continue").interactable);
        session.Run("click Continue", "wait 4.9");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.False(Find<Button>("Continue").interactable);
        session.Run("wait 0.2");
        Assert.True(Find<Button>("Continue").interactable);

        session.Run("click Continue");
        Assert.Equal("Final", SceneManager.GetActiveScene().name);
        Assert.True((bool)preload);
        Assert.False(game.canContinue.Value);
    }

    [Fact]
    public void LoadingTextsShowOnceEachInTurnAndTheLastStays()
    {
        var changes = TextChanges(Load("Loading").Run("wait 30"), "Loading text");
        Assert.Equal("Loading...", changes[0].text);
        Assert.True(changes[0].time <= 0.1f);
        Assert.Equal(4, changes.Length);
        Assert.Equal(4, changes.Select(c => c.text).Distinct().Count());
        Assert.All(changes.Skip(1).Zip(changes), pair => Assert.InRange(pair.First.time - pair.Second.time, 1.99f, 3.1f));
    }

    [Fact]
    public void EachPhraseStaysForItsWordsAtTheRateGiven()
    {
        var changes = TextChanges(Load("Loading").Run("wait 30"), "Phrase");
        Assert.True(changes.Length > 2);
        // A phrase drawn twice in a row shows no change, so a gap may be a whole number of its times.
        foreach (var (next, shown) in changes.Skip(1).Zip(changes))
        {
            // A phrase is expected to stay half a second per word. For example, "a b c d" gives
            // time = 2. A gap of 4.03 gives times = round(2.015) = 2, and 4.03 - 4 = 0.03 must lie
            // between -0.01 and two Game.Step plus 0.01, allowing one step of lateness per
            // showing.
            float gap = next.time - shown.time, time = shown.text.Split(' ').Length / 2f, times = MathF.Max(1, MathF.Round(gap / time));
            Assert.InRange(gap - time * times, -0.01f, Game.Step * times + 0.01f);
        }
    }

    [Fact]
    public void TheVanTakesOverFromTheInteriorAndTheMusicFromTheTalk()
    {
        var session = Load("Final");
        var switcher = GameObject.Find("Final scene").GetComponent<FinalSceneSwitcher>();
        var talk = GameObject.Find("Talk").GetComponent<AudioSource>();
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(switcher.interior.activeSelf);
        Assert.False(switcher.van.activeSelf);
        Assert.True(talk.isPlaying);
        Assert.False(music.isPlaying);

        session.Run("wait 1");
        Assert.True(switcher.fadeInAnim.enabled);
        session.Run("wait 11.1");
        Assert.False(talk.isPlaying);
        Assert.True(music.isPlaying);
        session.Run("wait 2.9");
        Assert.True(switcher.van.activeSelf);
        Assert.False(switcher.interior.activeSelf);
        Assert.Equal(0.5f, switcher.carSound.volume);
        Assert.False(switcher.licenseAnim.enabled);
        session.Run("wait 2.1");
        Assert.True(switcher.licenseAnim.enabled);
    }

    [Fact]
    public void CaptionsShowInTurnThenASpace()
    {
        var changes = TextChanges(Load("Final").Run("wait 12"), "Subtitles");
        Assert.Equal(new[] { "So, you are the new driver.", "The potatoes have to be there by noon.", "Don't stop for anyone.", "", " " }, changes.Select(c => c.text));
        // Zip stops at the shorter array, so only the first four changes are timed. The trailing "
        // " is checked for its text alone.
        Assert.All(changes.Zip(new[] { 0.5f, 4, 8, 11 }), pair => Assert.InRange(pair.First.time, pair.Second - 0.01f, pair.Second + 0.1f));
    }

    [Fact]
    public void CaptionsDueTogetherAdvanceOnePerFrame()
    {
        var session = new Session();
        var holder = new GameObject("captions");
        holder.SetActive(false);
        var subtitles = holder.AddComponent<FinalSceneSubtitles>();
        subtitles.times = new[] { 0f, 0, 0 };
        subtitles.texts = new[] { "a", "b", "c" };
        holder.SetActive(true);
        // Three captions due at the same moment still appear one per frame, each zero wait showing
        // the next. A single space follows the last.
        foreach (var expected in new[] { "a", "b", "c", " " })
        {
            session.Run("wait 0");
            Assert.Equal(expected, holder.GetComponent<Text>().text);
        }
    }

    [Fact]
    public void TheTimerShowsMinutesAndSeconds()
    {
        Load("Final");
        // The remaining time is written with two spaces between the minutes and the seconds, on a
        // line after the objective.
        Assert.Equal("Current objective: deliver potatoes" + Environment.NewLine + "Time remaining: 2 min  39 sec", Find<Text>("Timer").text);
    }

    [Fact]
    public void AtZeroTheCountdownShutsDownThroughTheStandIn()
    {
        // Runs the built example as a separate process, fed the same commands a Session takes.
        // Closing standard input ends the command list, so ReadToEnd returns once the process has
        // finished printing.
        var start = new ProcessStartInfo("dotnet", "Example.dll")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        using var example = Process.Start(start);
        // Standard error is read and discarded asynchronously so that a full error pipe can't
        // stall the child while standard output is being read.
        example.ErrorDataReceived += (_, _) => { };
        example.BeginErrorReadLine();
        foreach (var command in ToReady.Concat(new[] { "click Ready", "wait 6", "click Continue", "wait 159.9" }))
            example.StandardInput.WriteLine(command);
        // The timer read 2 min 39 sec when Final opened, so it has not reached zero by 159.9 s.
        // The last 0.2 s carries it past zero, which must print a zero time and the shutdown
        // request instead of running it.
        example.StandardInput.WriteLine("wait 0.2");
        example.StandardInput.Close();
        string printed = example.StandardOutput.ReadToEnd();
        example.WaitForExit();

        Assert.Contains("Time remaining: 0 min  0 sec", printed);
        Assert.Contains("shutdown stand-in: asked for 'shutdown /s /t 0'", printed);
    }
}
