/*
 * Runs a text-driven session of the sample. The constructor resets the engine, creates the
 * ScriptableObject assets, registers the three scene builders by name, queues CharacterCreation
 * and runs one frame. Command turns one input line into a simulated action: a pointer event, a
 * selection, input-field text, a slider value, a key press or a wait. It then advances the engine
 * in fixed 0.05-second frames. After every frame, ShowChanges describes each active object's
 * components as strings and compares them with the strings kept from the frame before. It writes
 * one time-stamped line per difference to the output writer, and the fields shown, scene and
 * selected carry that comparison from frame to frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: creates the assets, registers the scenes (Scenes.cs), runs frames at a
/// fixed step, turns a player's typed commands into input and prints what the screen shows.
/// </summary>
public partial class Game
{
    /// <summary>
    /// Length of one frame in seconds; each frame runs the engine with it, and wait turns seconds
    /// into a frame count with it.
    /// </summary>
    public const float Step = 0.05f;

    // The assets, as plain sample content.
    public Sex[] sexes;
    public Race[] races;
    public CharacterClass[] classes;
    public Alignment good, neutral, evil, chaotic, lawful;
    public Spell[] spells;
    public Stat[] stats;
    /// <summary>
    /// One shared counter: Stat assigns it to each stat's currentGlobal and the skills screen
    /// assigns it to each StatControl's, so it has to exist before Stat is called.
    /// </summary>
    public IntVariable points;
    public ObjectVariable sex, race, subRace, mainClass, sideClass, horizontalAlignment, verticalAlignment, spell;
    public StringVariable characterName;
    public ColorVariable eyesColor, hairColor;
    public BoolVariable canContinue;
    /// <summary>
    /// Handed to the description hovers, the bio generator and the bio text of the character
    /// creation scene; CreateAssets seeds it with one empty string.
    /// </summary>
    public StringCollection textStack;
    public AudioClip[] clicks, hovers;
    public AudioClip talk, music, engine;

    private readonly TextWriter output;
    /// <summary>
    /// Maps each object that was active at the last report to its property strings in component
    /// order; ShowChanges compares the new strings with these by index.
    /// </summary>
    private Dictionary<GameObject, string[]> shown = new Dictionary<GameObject, string[]>();
    /// <summary>
    /// scene starts empty, so the first active scene with a name is announced; selected starts
    /// null, so the first report prints a selection line, "nothing" included.
    /// </summary>
    private string scene = "", selected;

    public Game(TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        CreateAssets();
        // The builders are only registered here; LoadScene just records the name as pending, and
        // Frames(1) runs the first frame and reports what it shows.
        Engine.Scenes["CharacterCreation"] = BuildCharacterCreation;
        Engine.Scenes["Loading"] = BuildLoading;
        Engine.Scenes["Final"] = BuildFinal;
        SceneManager.LoadScene("CharacterCreation");
        Frames(1);
    }

    /// <summary>
    /// click, hover, leave or select NAME; type NAME TEXT; slide NAME VALUE; key KEYCODE;
    /// wait SECONDS. Each runs at least one frame.
    /// </summary>
    public void Command(string line)
    {
        // Splits once, so the command word is separated and the rest keeps its spaces: "type Name
        // input Sir Tom" gives "type" and "Name input Sir Tom".
        var words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "":
                    // A blank line returns before the Frames call below, so unlike the other
                    // commands it runs no frame.
                    return;
                case "click":
                    Send(rest, ExecuteEvents.pointerClickHandler);
                    break;
                case "hover":
                    Send(rest, ExecuteEvents.pointerEnterHandler);
                    break;
                case "leave":
                    Send(rest, ExecuteEvents.pointerExitHandler);
                    break;
                case "select":
                    // Without a current EventSystem nothing can be selected; of the three builders
                    // only the character creation scene creates one.
                    if (!EventSystem.current) Say("nothing can be selected here");
                    else if (Named(rest) is GameObject target) EventSystem.current.SetSelectedGameObject(target);
                    break;
                case "type":
                    if (Target<InputField>(rest, out string text) is InputField field)
                    {
                        field.text = text;
                        // Setting text does not raise onEndEdit, so it is raised by hand with the
                        // new text, as if editing had just finished; the name screen's listener
                        // uses it to write characterName.
                        field.onEndEdit.Invoke(field.text);
                    }
                    break;
                case "slide":
                    if (Target<Slider>(rest, out string value) is Slider slider)
                    {
                        // Parsed with the invariant culture, so "0.5" reads the same on any system
                        // locale; the slider then clamps the number to its own range.
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) slider.value = number;
                        else Say($"not a number: '{value}'");
                    }
                    break;
                case "key":
                    // The key name is matched case-sensitively against the KeyCode members; a
                    // numeric string also parses, as for any enum.
                    if (Enum.TryParse(rest, out KeyCode key)) Engine.Press(key);
                    else Say($"unknown key: {rest}");
                    break;
                case "wait":
                    // Zero or negative seconds still give one frame through Math.Max; 0.12 seconds
                    // gives 0.12 / 0.05 = 2.4, rounded up to 3 frames.
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) frames = Math.Max(1, (int)Math.Ceiling(seconds / Step));
                    else Say($"not a number of seconds: '{rest}'");
                    break;
                default:
                    Say($"unknown command: {words[0]}");
                    break;
            }
        }
        catch (Exception e)
        {
            // A throwing handler is logged instead of ending the session, and the frames below
            // still run.
            Debug.LogException(e);
        }
        // Frames run after unknown commands and failed lookups too, so time moves on after an
        // error.
        Frames(frames);
    }

    /// <summary>
    /// EventSystem.current may be null in scenes without one; the event data built from it is only
    /// passed on to the target's handlers.
    /// </summary>
    private void Send<T>(string name, ExecuteEvents.EventFunction<T> functor) where T : IEventSystemHandler
    {
        if (Named(name) is GameObject target) ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), functor);
    }

    /// <summary>
    /// Looks the object up by its whole name and prints a line when none is found; callers then get
    /// null and do nothing more.
    /// </summary>
    private GameObject Named(string name)
    {
        var found = GameObject.Find(name);
        if (!found) Say($"no object named '{name}' on screen");
        return found;
    }

    // The object named by the longest run of leading words; the words after it are the tail.
    private T Target<T>(string rest, out string tail) where T : Component
    {
        // Tries the longest prefix first: "Name input Sir Tom" tries "Name input Sir Tom" and
        // "Name input Sir" before "Name input" is found, which leaves the tail "Sir Tom".
        var words = rest.Split(' ');
        for (int count = words.Length; count > 0; count--)
        {
            var found = GameObject.Find(string.Join(" ", words.Take(count)));
            if (!found) continue;
            tail = string.Join(" ", words.Skip(count));
            var component = found.GetComponent<T>();
            // The first prefix that names an object decides: if that object lacks the component,
            // null is returned without trying shorter prefixes.
            if (!component) Say($"{found.name} has no {typeof(T).Name}");
            return component;
        }
        // No prefix matched, so the tail is empty and Named reports the whole text as missing.
        tail = "";
        Named(rest);
        return null;
    }

    private void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(Step);
            // Reporting after each frame, not once per command, gives every step of a wait its own
            // time stamp.
            ShowChanges();
        }
    }

    // One line a change: the scene loaded, an object shown (with what it shows) or hidden, a
    // property of a shown object, the selection.
    private void ShowChanges()
    {
        // On a scene change shown is cleared, so every object of the new scene prints as shown and
        // the old scene's objects print no hidden lines.
        if (SceneManager.GetActiveScene().name != scene)
        {
            scene = SceneManager.GetActiveScene().name;
            shown.Clear();
            Say($"scene {scene} loaded");
        }
        // Properties runs on every active object each frame; the resulting dictionary becomes
        // shown further down.
        var visible = Engine.Objects.Where(o => o.activeInHierarchy).ToDictionary(o => o, Properties);
        foreach (var (o, properties) in visible)
        {
            // A new object prints all its properties on one line, such as "Ready: shown,
            // clickable" for a button; a known one prints only the strings that changed, such as
            // "Ready: not clickable".
            if (!shown.TryGetValue(o, out var before)) Say(string.Join(", ", properties.Prepend($"{o.name}: shown")));
            else for (int i = 0; i < properties.Length; i++) if (properties[i] != before[i]) Say($"{o.name}: {properties[i]}");
        }
        // The truth test leaves out objects that no longer count as alive, so they print no hidden
        // line.
        var hidden = shown.Keys.Where(o => o && !visible.ContainsKey(o)).ToList();
        // Only the top of a hidden subtree is reported: when the Race screen hides, its children
        // disappear in the same frame and are skipped because their parent is in the list.
        foreach (var o in hidden.Where(o => !hidden.Contains(o.transform.parent?.gameObject))) Say($"{o.name}: hidden");
        shown = visible;
        var selection = EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;
        string name = selection ? selection.name : "nothing";
        // The assignment inside the string updates selected, so each selection change prints once.
        if (name != selected) Say($"selected: {selected = name}");
    }

    /// <summary>
    /// Components that Describe does not know give null and are dropped, so an object with only a
    /// RectTransform shows with no properties.
    /// </summary>
    private static string[] Properties(GameObject o) => o.GetComponents<Component>().Select(Describe).Where(p => p != null).ToArray();

    /// <summary>
    /// Each case formats one component kind; newlines in text are escaped so a change stays on one
    /// line, and numbers are formatted invariantly, e.g. "value 0.5".
    /// </summary>
    private static string Describe(Component component) => component switch
    {
        Text text => $"text \"{text.text?.Replace("\n", "\\n")}\"",
        Image image => $"colour {image.color}",
        Button button => button.interactable ? "clickable" : "not clickable",
        Slider slider => FormattableString.Invariant($"value {slider.value}"),
        Scrollbar bar => FormattableString.Invariant($"value {bar.value}, size {bar.size}"),
        InputField field => $"input \"{field.text}\"",
        AudioSource source => FormattableString.Invariant($"{(source.isPlaying ? "playing " + source.clip.name : "silent")} at volume {source.volume}"),
        Animator animator => animator.enabled ? "animating" : "still",
        _ => null
    };

    /// <summary>
    /// Every line starts with the time since the scene loaded, with two decimals: 1.25 seconds
    /// prints "[1.25] ".
    /// </summary>
    private void Say(string line) => output.WriteLine(FormattableString.Invariant($"[{Time.timeSinceLevelLoad:0.00}] {line}"));

    private void CreateAssets()
    {
        // The names matter beyond display, because the scenes build object names from them, such
        // as "Chosen sex" and "sex chosen".
        sex = Variable<ObjectVariable>("sex");
        race = Variable<ObjectVariable>("race");
        subRace = Variable<ObjectVariable>("sub-race");
        mainClass = Variable<ObjectVariable>("main class");
        sideClass = Variable<ObjectVariable>("side class");
        horizontalAlignment = Variable<ObjectVariable>("horizontal alignment");
        verticalAlignment = Variable<ObjectVariable>("vertical alignment");
        spell = Variable<ObjectVariable>("spell");
        characterName = Variable<StringVariable>("name");
        points = Variable<IntVariable>("points spent");
        eyesColor = Variable<ColorVariable>("eyes colour");
        hairColor = Variable<ColorVariable>("hair colour");
        canContinue = Variable<BoolVariable>("can continue");
        textStack = Variable<StringCollection>("text stack");
        textStack.Add("");

        sexes = new[] { Asset<Sex>("Male", "Broad of shoulder, short of temper."), Asset<Sex>("Female", "Quick of wit, sharp of tongue.") };
        races = new[]
        {
            Race("Human", "Short-lived, stubborn and everywhere.", "You are human, like most folk around {where}.",
                SubRace("Highlander", "Hardy folk of the hills.", "{name} was born on {date}, high above {where}.", "{name} came down from the hills in the month of {month}."),
                SubRace("Lowlander", "Farmers of the river plains.", "{name} grew up in the fields south of {where}.", "The harvest of {date} was {name}'s first.")),
            Race("Elf", "Long-lived and patient.", "You are an elf, older than {where} itself.",
                SubRace("Wood Elf", "Hunters of the deep forest.", "{name} was found under an oak on {date}.", "{name} never liked the month of {month}."),
                SubRace("High Elf", "Scholars of the old towers.", "{name} studied in the towers above {where}.", "{name} left the towers on {date}."))
        };
        classes = new[]
        {
            Class("Warrior", "Steel and stamina.", "You fight in the front line.", "You also know how to swing a sword."),
            Class("Mage", "Words of power.", "You bend the world with spells.", "You also know a few tricks of magic."),
            Class("Thief", "Light fingers.", "You live from other people's pockets.", "You also know how to pick a lock.")
        };
        good = Asset<Alignment>("Good", "Helps others.");
        neutral = Asset<Alignment>("Neutral", "Stays in between.");
        evil = Asset<Alignment>("Evil", "Helps itself.");
        chaotic = Asset<Alignment>("Chaotic", "Follows no rule.");
        lawful = Asset<Alignment>("Lawful", "Follows the law.");
        spells = new[] { Asset<Spell>("Fireball", "A ball of fire."), Asset<Spell>("Heal", "Closes wounds.") };
        stats = new[] { Stat("Strength", "How hard you hit."), Stat("Agility", "How fast you move."), Stat("Wisdom", "How much you know.") };

        // At 44100 samples a second, the 4410-sample click and hover clips last 0.1 seconds; Talk
        // lasts 12 seconds, and Music loop and Engine 300 seconds each.
        clicks = Enumerable.Range(1, 3).Select(i => AudioClip.Create($"Click {i}", 4410, 1, 44100, false)).ToArray();
        hovers = Enumerable.Range(1, 3).Select(i => AudioClip.Create($"Hover {i}", 4410, 1, 44100, false)).ToArray();
        talk = AudioClip.Create("Talk", 12 * 44100, 1, 44100, false);
        music = AudioClip.Create("Music loop", 300 * 44100, 1, 44100, false);
        engine = AudioClip.Create("Engine", 300 * 44100, 1, 44100, false);
    }

    /// <summary>
    /// Creates an instance and gives it the name; nothing else is set.
    /// </summary>
    private static T Variable<T>(string name) where T : ScriptableObject
    {
        var variable = ScriptableObject.CreateInstance<T>();
        variable.name = name;
        return variable;
    }

    // Sets the name and description as the Inspector sets serialized fields, private ones included.
    private static T Asset<T>(string displayName, string description) where T : ScriptableObject
    {
        var asset = Variable<T>(displayName);
        // GetField with NonPublic finds a private field only when T itself declares it, so a
        // private displayName or description must be on T, not on a base class.
        const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        typeof(T).GetField("displayName", fields).SetValue(asset, displayName);
        typeof(T).GetField("description", fields).SetValue(asset, description);
        return asset;
    }

    /// <summary>
    /// Links the sub-races to their race; the race screen reads subRaces to build one option per
    /// sub-race.
    /// </summary>
    private static Race Race(string name, string description, string textInBio, params SubRace[] subRaces)
    {
        var race = Asset<Race>(name, description);
        race.textInBio = textInBio;
        race.subRaces = subRaces;
        return race;
    }

    private static SubRace SubRace(string name, string description, params string[] bioTexts)
    {
        var subRace = Asset<SubRace>(name, description);
        subRace.availableBioTexts = bioTexts;
        return subRace;
    }

    private static CharacterClass Class(string name, string description, string main, string side)
    {
        var characterClass = Asset<CharacterClass>(name, description);
        characterClass.bioTextMain = main;
        characterClass.bioTextSide = side;
        return characterClass;
    }

    /// <summary>
    /// An instance method because it reads points, which CreateAssets creates before calling it; if
    /// it were called earlier, currentGlobal would be null.
    /// </summary>
    private Stat Stat(string name, string description)
    {
        var stat = Asset<Stat>(name, description);
        stat.currentGlobal = points;
        return stat;
    }
}
