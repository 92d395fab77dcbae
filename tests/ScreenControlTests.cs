/*
 * Tests that play the character creator through Session: each builds a new Session, then either
 * sends text commands (click, slide, type, key, wait) with Session.Run or sets the Game's
 * variables directly, and checks UI components that Session.Find looks up by object name. Open
 * first makes every choice of the steps before the named category and then opens that category's
 * screen, so each test starts from a state it can predict. Run returns only what was printed since
 * the previous Run, which lets one assertion look at a single click's output.
 */
using System.Linq;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;
using Condition = ToggleObject_Condition.Operator;

public class ScreenControlTests
{
    [Fact]
    public void SkillPointsComeFromOnePoolOfTwentySharedByAllStats()
    {
        // points holds the total spent rather than what is left. With strength at 15, the agility
        // value of 10 is clamped to 20 - 15 = 5, and points reaches 20. Lowering strength to 12
        // brings the total down to 12 + 5 = 17.
        var game = new Session().Game;
        var (strength, agility) = (game.stats[0], game.stats[1]);
        strength.Value = 15;
        agility.Value = 10;
        Assert.Equal(5, agility.Value);
        Assert.Equal(20, game.points.Value);
        strength.Value = 12;
        Assert.Equal(17, game.points.Value);
    }

    [Fact]
    public void SlidersSpendSkillPointsAndTheLabelShowsWhatIsLeft()
    {
        var session = new Session();
        session.Open("Skills");
        var scrollbar = Find<Scrollbar>("Skills scrollbar");
        // On opening, the scrollbar sits at value 1 with size 0.
        Assert.Equal((1f, 0f), (scrollbar.value, scrollbar.size));
        Assert.Equal("Points left: 20", Find<Text>("Points left").text);

        session.Run("slide Strength slider 15", "slide Agility slider 10");
        Assert.Equal(5, Find<Slider>("Agility slider").value);
        Assert.Equal("5", Find<Text>("Agility value").text);
        // The label shows 20 minus the total spent, so 15 + 5 leaves 0, and after strength drops
        // to 12 it reads 3.
        Assert.Equal("Points left: 0", Find<Text>("Points left").text);
        session.Run("slide Strength slider 12");
        Assert.Equal("Points left: 3", Find<Text>("Points left").text);

        scrollbar.size = 0.5f;
        // A zero wait lets the scene's update logic run once, and that sets a changed scrollbar
        // size back to 0.
        session.Run("wait 0");
        Assert.Equal(0, scrollbar.size);
    }

    [Fact]
    public void SkillControlsLetGoOfTheStatsWhileHiddenAndCatchUpWhenShown()
    {
        var session = new Session();
        var strength = session.Game.stats[0];
        session.Open("Skills");
        var value = Find<Text>("Strength value");
        // Leaving and reopening the screen once before the final Done means the check covers a
        // later hide, not only the first one.
        session.Run("click Skills Done", "key Escape", "click Skills", "click Skills Done");
        strength.Value = 4;
        // While the screen is hidden, the label keeps the old value 0. It takes the new value 4
        // only once the screen is shown again.
        Assert.Equal("0", value.text);
        session.Run("key Escape", "click Skills");
        Assert.Equal("4", value.text);
    }

    [Fact]
    public void TheChosenSpellIsStoredAndAddsNothingToTheBio()
    {
        var session = new Session();
        var game = session.Game;
        session.Open("Spells");
        string bio = Find<Text>("Bio").text;
        session.Run("click Fireball");
        Assert.Same(game.spells[0], game.spell.Value);
        Assert.Equal(bio, Find<Text>("Bio").text);
        session.Run("click Spells Done");
        // Finishing the Spells step makes the next category's button interactable.
        Assert.True(Find<Button>("Customization").interactable);
    }

    [Fact]
    public void ColourButtonsSetTheHairColourAndBackResetsIt()
    {
        var session = new Session();
        var game = session.Game;
        session.Open("Customization");
        session.Run("click Red hair");
        Assert.Equal(new Color(0.8f, 0.2f, 0.1f), Find<Image>("Hair").color);
        session.Run("click Brown hair");
        Assert.Equal(new Color(0.5f, 0.3f, 0.1f), Find<Image>("Hair").color);
        session.Run("click Back");
        // Back resets the colour to default(Color), all zeros, rather than to either button's
        // colour.
        Assert.Equal(default, game.hairColor.Value);
    }

    [Fact]
    public void EyesFollowTheVerticalAlignment()
    {
        var game = new Session().Game;
        var eyes = GameObject.Find("Canvas").GetComponent<Reactions.SetEyesColor>();
        foreach (var (alignment, colour) in new[] { (game.good, eyes.good), (game.evil, eyes.evil), (game.neutral, eyes.neutral), (null, eyes.neutral) })
        {
            // The variable is first set to some other alignment so that the next assignment is a
            // real change. In the null row, an unset alignment gives the neutral eye colour.
            game.verticalAlignment.Value = game.good == alignment ? game.evil : game.good;
            game.verticalAlignment.Value = alignment;
            Assert.Equal(colour, Find<Image>("Eyes").color);
        }
    }

    [Fact]
    public void TheNameIsStoredShownAgainAndLabelled()
    {
        var session = new Session();
        var game = session.Game;
        session.Open("Name");
        session.Run("type Name input Jan Novak");
        Assert.Equal("Jan Novak", game.characterName.Value);
        Assert.StartsWith("Jan Novak\n\n", Find<Text>("Bio").text);
        // Run returns only what the Done click printed, and that includes the label's state line.
        Assert.Contains("Chosen name: shown, text \"Jan Novak\"", session.Run("click Name Done"));

        session.Run("click Back");
        game.characterName.Value = "Eva";
        session.Run("click Name");
        // Reopening the screen fills the input from the variable's current value, not from the
        // text typed earlier.
        Assert.Equal("Eva", Find<InputField>("Name input").text);
    }

    [Fact]
    public void ChosenLabelsShowWhatWasChosenWhenTheListShowsAgain()
    {
        var session = new Session();
        session.Run(Commands(Steps[0]));
        Assert.Equal("Female", Find<Text>("Chosen sex").text);
        session.Run(Commands(Steps[1]));
        Assert.Equal("Human", Find<Text>("Chosen race").text);
        Assert.Equal("Lowlander", Find<Text>("Chosen sub-race").text);
    }

    [Fact]
    public void DoneShowsOnlyOnceTheChoiceIsMadeAndSubRacesFollowTheRace()
    {
        var session = new Session();
        session.Run("click Sex");
        // GameObject.Find returns null for an inactive object, so null here means the Done button
        // is hidden.
        Assert.Null(GameObject.Find("Sex Done"));
        session.Run("click Male", "click Sex Done", "click Race", "click Elf");
        Assert.NotNull(GameObject.Find("Wood Elf"));
        Assert.Null(GameObject.Find("Highlander"));
        Assert.Null(GameObject.Find("Race Done"));
        session.Run("click Human");
        Assert.Null(GameObject.Find("Wood Elf"));
        Assert.NotNull(GameObject.Find("Highlander"));
        session.Run("click Highlander");
        Assert.NotNull(GameObject.Find("Race Done"));

        // Steps[2..7] covers indices 2 to 6, Class through Customization. The last click opens the
        // Name screen without finishing it.
        session.Run(Steps[2..7].SelectMany(Commands).Prepend("click Race Done").Append("click Name"));
        // An empty name counts as no choice, so Done stays hidden.
        session.Run("type Name input ");
        Assert.Null(GameObject.Find("Name Done"));
        session.Run("type Name input Jan");
        Assert.NotNull(GameObject.Find("Name Done"));
    }

    [Fact]
    public void EveryConditionHasATrueAndAFalseCase()
    {
        var game = new Session().Game;
        var cases = new (Condition condition, BaseVariable variable, object whenTrue, object whenFalse)[]
        {
            (Condition.Equal, game.sex, game.sexes[0], game.sexes[1]),
            (Condition.NotEqual, game.sex, game.sexes[1], game.sexes[0]),
            (Condition.IsSet, game.sex, game.sexes[1], null),
            (Condition.IsNotSet, game.sex, null, game.sexes[1]),
            (Condition.IsNotEmptyString, game.characterName, "Jan", "")
        };
        foreach (var (condition, variable, whenTrue, whenFalse) in cases)
        {
            var holder = new GameObject("holder");
            // Adding the component to an inactive object delays its Awake and OnEnable until
            // SetActive(true), which comes only after the fields below are set.
            holder.SetActive(false);
            var toggle = holder.AddComponent<ToggleObject_Condition>();
            toggle.targetGameObject = new GameObject("target");
            toggle.targetVariable = variable;
            toggle.conditionOperator = condition;
            // The desired value matters only to Equal and NotEqual, which compare the variable
            // with sexes[0].
            toggle.desiredValue = game.sexes[0];
            holder.SetActive(true);
            variable.BaseValue = whenTrue;
            Assert.True(toggle.targetGameObject.activeSelf, $"{condition} when true");
            variable.BaseValue = whenFalse;
            Assert.False(toggle.targetGameObject.activeSelf, $"{condition} when false");
        }
    }
}
