/*
 * Builds each scene in code from RectTransform-based game objects and the asset fields set in
 * Game.cs. Character creation wires a UIHandler to eight category buttons and eight hidden
 * screens. The option buttons of a screen write an asset into an ObjectVariable, and nested
 * ToggleObject_Condition components target the screen's Done button through those variables. The
 * same variables feed the chosen-value texts, the bio and the eye-colour reaction. The loading
 * scene gives its Continue button the canContinue variable, which a wait component's action sets,
 * and the final scene hands its objects, animators and sound sources to the final-scene
 * components.
 */
using System;
using System.Linq;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Condition = ToggleObject_Condition.Operator;

/// <summary>
/// The scenes, built from src/ components and wired as the scene files would wire them. Everything
/// built wakes together once the builder returns.
/// </summary>
public partial class Game
{
    private void BuildCharacterCreation()
    {
        // The canvas is a root object; besides the UI it carries the scene navigation, the bio
        // generator and the eye-colour reaction.
        var canvas = Make("Canvas", null).transform;
        var ui = canvas.gameObject.AddComponent<UIHandler>();
        var navigation = canvas.gameObject.AddComponent<SceneNavigation>();
        // The EventSystem is its own root object, and its OnEnable makes it EventSystem.current,
        // which select and the pointer events in Game.cs read; neither other builder makes one.
        ui.eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        ui.btnClick = clicks;
        ui.btnHover = hovers;

        // Every category button, Back and Ready included, gets a Hover_SFX pointing at the same
        // UIHandler.
        Button Category(string name, Transform parent)
        {
            var button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Hover_SFX>().uiHandlerInstance = ui;
            return button;
        }

        var list = Make("Categories", canvas).transform;
        ui.screenCategories = (RectTransform)list;
        ui.btnSex = Category("Sex", list);
        ui.btnRace = Category("Race", list);
        ui.btnClass = Category("Class", list);
        ui.btnAlignment = Category("Alignment", list);
        ui.btnSkills = Category("Skills", list);
        ui.btnSpells = Category("Spells", list);
        ui.btnCustomization = Category("Customization", list);
        ui.btnName = Category("Name", list);
        // One display text per choice variable, named after it, e.g. "Chosen main class"; the
        // character name gets its own string text below.
        foreach (var chosen in new[] { sex, race, subRace, mainClass, sideClass, horizontalAlignment, verticalAlignment, spell })
            Add<TextFromIHasDisplayName>("Chosen " + chosen.name, list).targetVariable = chosen;
        Add<TextFromString>("Chosen name", list).targetVariable = characterName;
        ui.btnBack = Category("Back", canvas);
        ui.btnReady = Category("Ready", canvas);
        // This listener asks the scene navigation for the loading scene.
        ui.btnReady.onClick.AddListener(() => navigation.GoToScene("Loading"));
        // Made with an Image, so the report shows its colour.
        ui.Ready_Glow = Make("Ready_Glow", canvas, typeof(Image));

        // A screen starts hidden; its Done shows once each variable is set, one nested level a variable.
        RectTransform Screen(string category, params BaseVariable[] doneWhenSet)
        {
            var screen = Make(category + " screen", canvas);
            screen.SetActive(false);
            // Done starts without a parent, because its parent is the deepest level, which is
            // known only after the loop.
            var done = Make(category + " Done", null, typeof(Button));
            done.GetComponent<Button>().onClick.AddListener(ui.StateDone);
            var level = screen.transform;
            // Trace for Screen("Race", race, subRace): the Race screen gets a condition on race
            // that targets "race chosen", and "race chosen" gets a condition on sub-race that
            // targets "Race Done".
            foreach (var variable in doneWhenSet)
            {
                // The last variable's condition targets Done itself, so no "chosen" level is made
                // for it.
                var next = variable == doneWhenSet.Last() ? done : Make(variable.name + " chosen", level);
                var condition = level.gameObject.AddComponent<ToggleObject_Condition>();
                condition.targetGameObject = next;
                condition.targetVariable = variable;
                condition.conditionOperator = Condition.IsSet;
                // Moving down puts each next condition inside the level that the previous
                // condition targets.
                if (next != done) level = next.transform;
            }
            // With no variables, as for Skills and Customization, the loop adds nothing and Done
            // sits directly on the screen.
            done.transform.SetParent(level);
            return (RectTransform)screen.transform;
        }

        Button Option(RectTransform screen, string name, ScriptableObject item, ObjectVariable variable)
        {
            var button = Add<Button>(name, screen);
            var description = button.gameObject.AddComponent<Hover_ShowDescription>();
            description.targetTextStack = textStack;
            description.objectWithDescription = item;
            // The lambda captures this call's item and variable, so each button writes its own
            // asset.
            button.onClick.AddListener(() => variable.Value = item);
            return button;
        }

        ui.screenSex = Screen("Sex", sex);
        foreach (var item in sexes) Option(ui.screenSex, item.displayName, item, sex);

        ui.screenRace = Screen("Race", race, subRace);
        foreach (var item in races)
        {
            Option(ui.screenRace, item.displayName, item, race);
            // One condition per race on the race screen: it compares race with this race and
            // targets that race's sub-race buttons, e.g. Human with Highlander and Lowlander.
            var subRaces = ui.screenRace.gameObject.AddComponent<ToggleObjects_Condition>();
            subRaces.targetVariable = race;
            subRaces.conditionOperator = ToggleObjects_Condition.Operator.Equal;
            subRaces.desiredValue = item;
            // The sub-race buttons are direct children of the race screen, next to the race
            // buttons, and they write subRace.
            subRaces.targetGameObject = item.subRaces.Select(s => Option(ui.screenRace, s.displayName, s, subRace).gameObject).ToArray();
        }

        ui.screenClass = Screen("Class", mainClass, sideClass);
        // The Main and Side prefixes keep the two rows' object names apart, so "click Main Mage"
        // and "click Side Mage" find different buttons.
        foreach (var item in classes) Option(ui.screenClass, "Main " + item.displayName, item, mainClass);
        foreach (var item in classes) Option(ui.screenClass, "Side " + item.displayName, item, sideClass);

        ui.screenAlignment = Screen("Alignment", horizontalAlignment, verticalAlignment);
        // Neutral sits in both rows as the same asset; the labels differ so that each button has
        // its own name.
        foreach (var item in new[] { lawful, neutral, chaotic }) Option(ui.screenAlignment, item == neutral ? "Neutral (horizontal)" : item.displayName, item, horizontalAlignment);
        foreach (var item in new[] { good, neutral, evil }) Option(ui.screenAlignment, item == neutral ? "Neutral (vertical)" : item.displayName, item, verticalAlignment);

        ui.screenSkills = Screen("Skills");
        foreach (var stat in stats)
        {
            var control = Add<StatControl>(stat.displayName, ui.screenSkills);
            control.targetStat = stat;
            control.currentGlobal = points;
            control.txtStatName = Add<Text>(stat.displayName + " name", control.transform);
            control.txtStatValue = Add<Text>(stat.displayName + " value", control.transform);
            control.slStatValue = Add<Slider>(stat.displayName + " slider", control.transform);
            // Only the maximum is raised; the minimum stays at the slider's default.
            control.slStatValue.maxValue = 20;
        }
        var pointsLeft = Add<UpdateText>("Points left", ui.screenSkills);
        pointsLeft.targetVariable = points;
        pointsLeft.prefix = "Points left: ";
        var scrollFix = ui.screenSkills.gameObject.AddComponent<ScrollFix>();
        scrollFix.targetScrollbar = Add<Scrollbar>("Skills scrollbar", ui.screenSkills);
        scrollFix.initialValue = 1;

        ui.screenSpells = Screen("Spells", spell);
        foreach (var item in spells) Option(ui.screenSpells, item.DisplayName, item, spell);

        ui.screenCustomization = Screen("Customization");
        foreach (var (name, colour) in new[] { ("Black hair", new Color(0.1f, 0.1f, 0.1f)), ("Brown hair", new Color(0.5f, 0.3f, 0.1f)), ("Red hair", new Color(0.8f, 0.2f, 0.1f)) })
        {
            var setColor = Add<Button_SetColor>(name, ui.screenCustomization);
            setColor.targetVariable = hairColor;
            setColor.value = colour;
        }
        Add<UpdateImageColor>("Hair", ui.screenCustomization).targetVariable = hairColor;

        ui.screenName = Screen("Name", characterName);
        // The screen has one variable, so its only condition is on the screen object; switching it
        // to IsNotEmptyString means an empty name does not count.
        ui.screenName.GetComponent<ToggleObject_Condition>().conditionOperator = Condition.IsNotEmptyString;
        var nameInput = Add<InitializeInput>("Name input", ui.screenName);
        nameInput.targetVariable = characterName;
        // The type command raises onEndEdit, so this listener is what stores a typed name in
        // characterName.
        nameInput.GetComponent<InputField>().onEndEdit.AddListener(text => characterName.Value = text);

        // One array per category, listing the variables that the category's screen writes.
        ui.clearSex = new BaseVariable[] { sex };
        ui.clearRace = new BaseVariable[] { race, subRace };
        ui.clearClass = new BaseVariable[] { mainClass, sideClass };
        ui.clearAlignment = new BaseVariable[] { horizontalAlignment, verticalAlignment };
        // Skills stays empty: the stats are not variables, and clearing the points spent alone
        // would part them from the stats.
        ui.clearSpells = new BaseVariable[] { spell };
        ui.clearCustomization = new BaseVariable[] { hairColor };
        ui.clearName = new BaseVariable[] { characterName };

        // The bio generator gets every choice variable, the name, the five alignment assets and
        // the text stack.
        var bio = canvas.gameObject.AddComponent<BioGenerator>();
        bio.targetStringCollection = textStack;
        bio.characterName = characterName;
        bio.horizontalAlignment = horizontalAlignment;
        bio.verticalAlignment = verticalAlignment;
        bio.mainClass = mainClass;
        bio.sideClass = sideClass;
        bio.race = race;
        bio.subRace = subRace;
        bio.sex = sex;
        bio.spell = spell;
        bio.alGood = good;
        bio.alNeutral = neutral;
        bio.alEvil = evil;
        bio.alChaotic = chaotic;
        bio.alLawful = lawful;
        Add<RenderTextStack>("Bio", canvas).targetCollection = textStack;

        // The reaction gets the vertical alignment, the eye-colour variable, the three vertical
        // alignment assets and one colour for each; the Eyes image below shows eyesColor.
        var eyes = canvas.gameObject.AddComponent<Reactions.SetEyesColor>();
        eyes.verticalAlignment = verticalAlignment;
        eyes.eyesColor = eyesColor;
        eyes.alGood = good;
        eyes.alNeutral = neutral;
        eyes.alEvil = evil;
        eyes.good = new Color(0.2f, 0.6f, 1);
        eyes.neutral = new Color(0.5f, 0.5f, 0.5f);
        eyes.evil = new Color(1, 0, 0);
        Add<UpdateImageColor>("Eyes", canvas).targetVariable = eyesColor;

        // Preload gets every variable made in CreateAssets except the text stack.
        new GameObject("Preload").AddComponent<Preload>().variables = new BaseVariable[]
            { sex, race, subRace, mainClass, sideClass, horizontalAlignment, verticalAlignment, spell, characterName, points, eyesColor, hairColor, canContinue };
    }

    private void BuildLoading()
    {
        var screen = Make("Loading screen", null);
        // Both enabling and disabling the screen set canContinue to false, so a value left from
        // earlier does not carry in.
        screen.AddComponent<OnEnabled>().onEnabled.AddListener(() => canContinue.Value = false);
        screen.AddComponent<OnDisabled>().onDisabled.AddListener(() => canContinue.Value = false);
        // The wait's action is the only place here that sets canContinue to true, and Continue is
        // given that variable.
        var wait = screen.AddComponent<WairForSeconds_Behavior>();
        wait.time = 5;
        wait.actions.AddListener(() => canContinue.Value = true);
        var navigation = screen.AddComponent<SceneNavigation>();

        var texts = Add<LoadingSwitcher>("Loading text", screen.transform);
        texts.timeMin = 2;
        texts.timeMax = 4;
        texts.texts = new[] { "Loading...", "Peeling the potatoes...", "Filling up the van...", "Reading the map upside down..." };
        var phrases = Add<KecySwitcher>("Phrase", screen.transform);
        phrases.wordsPerSecond = 2;
        phrases.kecy = new[] { "Potatoes wait for no one", "Drive safe", "Mind the goats on the road", "The van knows the way" };

        var next = Add<ToggleButton>("Continue", screen.transform);
        next.variable = canContinue;
        // Continue's listener moves to the final scene.
        next.GetComponent<Button>().onClick.AddListener(() => navigation.GoToScene("Final"));
    }

    private void BuildFinal()
    {
        var scene = Make("Final scene", null).transform;
        var interior = Make("Interior", scene);
        var van = Make("Van", scene);
        var switcher = scene.gameObject.AddComponent<FinalSceneSwitcher>();
        switcher.interior = interior;
        switcher.van = van;
        // Car sound and Talk have playOnAwake set; Music does not.
        switcher.carSound = Sound("Car sound", scene, engine, true);
        switcher.licenseAnim = Add<Animator>("License plate", van.transform);
        // Both animators start disabled, which the report shows as "still".
        switcher.licenseAnim.enabled = false;
        switcher.fadeinTime = 1;
        switcher.fadeInAnim = Add<Animator>("Fade in", scene);
        switcher.fadeInAnim.enabled = false;

        var audio = scene.gameObject.AddComponent<FinalSceneAudio>();
        audio.talkSource = Sound("Talk", scene, talk, true);
        audio.musicLoopSource = Sound("Music", scene, music, false);

        var subtitles = Add<FinalSceneSubtitles>("Subtitles", scene);
        // The last entry ends the last caption; the text is cleared on the frame after it.
        subtitles.times = new[] { 0.5f, 4, 8, 11 };
        subtitles.texts = new[] { "So, you are the new driver.", "The potatoes have to be there by noon.", "Don't stop for anyone.", "" };

        Add<FinalSceneTimer>("Timer", scene).gameObject.AddComponent<Shutdown>();
    }

    private static AudioSource Sound(string name, Transform parent, AudioClip clip, bool playOnAwake)
    {
        var source = Add<AudioSource>(name, parent);
        source.clip = clip;
        source.playOnAwake = playOnAwake;
        return source;
    }

    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // RectTransform always comes first, followed by any extra component types; a null parent
        // leaves a root object.
        var made = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        made.transform.SetParent(parent);
        return made;
    }

    /// <summary>
    /// Adds the component to a fresh RectTransform object under parent.
    /// </summary>
    private static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();
}
