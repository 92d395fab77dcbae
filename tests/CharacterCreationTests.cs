/*
 * Checks the character-creation screen by driving a Session with text commands such as click,
 * hover, leave, select and key, then matching the printed text that Run returns, finding UI
 * objects by name, or reading and setting the Game's choice fields directly. The Session's Steps
 * and Commands give one command list per category, and the tests replay them to reach later
 * screens. Each test builds its own Session.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Xunit;
using static Session;

public class CharacterCreationTests
{
    [Fact]
    public void CategoriesOpenOneAtATimeAndDoneMovesOn()
    {
        var session = new Session();
        string start = session.Run();
        Assert.Contains("Sex: shown, clickable", start);
        Assert.Contains("Race: shown, not clickable", start);
        Assert.Contains("Back: shown, not clickable", start);
        Assert.Contains("selected: Sex", start);

        string opened = session.Run("click Sex");
        Assert.Contains("Sex screen: shown", opened);
        Assert.Contains("Categories: hidden", opened);
        Assert.Contains("Back: clickable", opened);

        string done = session.Run("click Male", "click Sex Done");
        Assert.Contains("Sex screen: hidden", done);
        Assert.Contains("Race: shown, clickable", done);
        Assert.Contains("selected: Race", done);
        // With no screen open, Escape is expected to step back so that Sex is clickable again.
        Assert.Contains("Sex: clickable", session.Run("key Escape"));
    }

    [Fact]
    public void BackClosesAnOpenScreenOrStepsBackAndClearsThatCategory()
    {
        var session = new Session();
        var game = session.Game;
        // This leaves Sex done and the Race screen open with Elf chosen, which the first Back
        // below relies on.
        session.Run("click Sex", "click Male", "click Sex Done", "click Race", "click Elf");

        // A screen is open: it closes and its own category is cleared; the step stays.
        session.Run("click Back");
        Assert.Null(game.race.Value);
        Assert.Same(game.sexes[0], game.sex.Value);
        Assert.True(Find<Button>("Race").interactable);
        Assert.Null(UnityEngine.GameObject.Find("Race screen"));

        // No screen is open: it steps back one category and clears that one.
        session.Run("key JoystickButton1");
        Assert.Null(game.sex.Value);
        Assert.True(Find<Button>("Sex").interactable);
        Assert.False(Find<Button>("Race").interactable);
        Assert.False(Find<Button>("Back").interactable);
    }

    [Fact]
    public void DoneLeadsThroughEveryCategoryInOrderToReady()
    {
        var session = new Session();
        string printed = "";
        for (int i = 0; i < Steps.Length; i++)
        {
            string next = i + 1 < Steps.Length ? Steps[i + 1].category : "Ready";
            printed = session.Run(Commands(Steps[i]));
            Assert.Matches($"\\] {next}: (shown, )?clickable", printed);
            Assert.Contains($"selected: {next}", printed);
        }
        Assert.Contains("Ready_Glow: shown", printed);
    }

    [Fact]
    public void BioFollowsEveryChoice()
    {
        var session = new Session();
        Assert.Contains("Bio: shown, text \"Provide more information to see your character bio...\"", session.Run());
        session.Run("click Sex", "click Female", "click Sex Done", "click Race");
        Assert.Contains("Bio: text \"Bio:\\n\\nYou are human, like most folk around Brnö.", session.Run("click Human"));
        // The Lowlander paragraph is accepted in either of two wordings.
        Assert.Matches("Bio: text .*(fields south of Brnö|harvest of 25. 02. 1001)", session.Run("click Lowlander"));
        session.Run("click Race Done", "click Class");
        Assert.Contains("You bend the world with spells.", session.Run("click Main Mage"));
        Assert.Contains("You also know how to pick a lock.", session.Run("click Side Thief"));
        session.Run("click Class Done", "click Alignment", "click Lawful");
        Assert.Contains("You are making the worst things", session.Run("click Evil"));
        // The fourth step onward is replayed from Steps so that the remaining categories,
        // including the name, are filled.
        session.Run(Steps.Skip(3).SelectMany(Commands));

        string bio = Find<Text>("Bio").text;
        Assert.StartsWith("Jan\n\nYou are human", bio);
        Assert.Matches("Jan grew up in the fields|was Jan's first", bio);
        Assert.DoesNotContain("{", bio);
    }

    [Fact]
    public void DescriptionsShowOverTheBioWhileHoveredOrSelected()
    {
        var session = new Session();
        const string bio = "Bio: text \"Provide more information";
        session.Run("click Sex");
        Assert.Contains("Bio: text \"Male\\n\\nBroad of shoulder, short of temper.\"", session.Run("hover Male"));
        Assert.Contains(bio, session.Run("leave Male"));
        Assert.Contains("Bio: text \"Female\\n\\nQuick of wit", session.Run("select Female"));
        Assert.Contains(bio, session.Run("select Back"));
        session.Run("hover Male");
        Assert.Contains(bio, session.Run("click Male"));
        session.Run("hover Female");
        Assert.Contains(bio, session.Run("click Sex Done"));
    }

    [Fact]
    public void ClickableButtonsSoundOnHoverAndClicksNeverRepeatAClip()
    {
        var session = new Session();
        Assert.Matches("sound: Hover [123]", session.Run("hover Sex"));
        Assert.DoesNotContain("sound:", session.Run("hover Race"));

        string printed = session.Run(Enumerable.Repeat(new[] { "click Sex", "click Back" }, 10).SelectMany(c => c));
        var clicks = Regex.Matches(printed, "sound: (Click \\d)").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(20, clicks.Count);
        Assert.All(clicks.Skip(1).Zip(clicks), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void EachAlignmentPairHasItsOwnParagraph()
    {
        var game = new Session().Game;
        var bios = new HashSet<string>();
        foreach (var horizontal in new[] { game.lawful, game.neutral, game.chaotic })
            foreach (var vertical in new[] { game.good, game.neutral, game.evil })
            {
                game.horizontalAlignment.Value = horizontal;
                game.verticalAlignment.Value = vertical;
                bios.Add(game.textStack[0]);
            }
        Assert.Equal(9, bios.Count);
        Assert.DoesNotContain("Provide more information to see your character bio...", bios);
    }
}
