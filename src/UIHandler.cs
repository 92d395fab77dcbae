/*
 * Drives a stepwise selection menu in a fixed order, from Sex through Name and then Ready, tracked
 * by currentState. A categories screen holds one button per step, and only the current step's
 * button is interactable. Clicking it hides the categories and opens that step's screen, and
 * StateDone closes the screen and advances. GoBack either closes an open screen and clears that
 * step's variables, or steps back one state and clears the earlier step's variables. After each
 * move, eventSystem selects the current step's button for keyboard and gamepad navigation.
 */
using System;
using System.Linq;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIHandler : MonoBehaviour
{
    public Button btnSex;
    public Button btnRace;
    public Button btnClass;
    public Button btnAlignment;
    public Button btnSkills;
    public Button btnSpells;
    public Button btnCustomization;
    public Button btnName;
    public Button btnBack;
    public Button btnReady;

    public RectTransform screenCategories;

    public RectTransform screenSex;
    public RectTransform screenRace;
    public RectTransform screenClass;
    public RectTransform screenAlignment;
    public RectTransform screenSkills;
    public RectTransform screenSpells;
    public RectTransform screenCustomization;
    public RectTransform screenName;

    /// <summary>
    /// Per-step variables that are reset to null when GoBack clears that step, and all together in
    /// Start.
    /// </summary>
    public BaseVariable[] clearSex;
    public BaseVariable[] clearRace;
    public BaseVariable[] clearClass;
    public BaseVariable[] clearAlignment;
    public BaseVariable[] clearSkills;
    public BaseVariable[] clearSpells;
    public BaseVariable[] clearCustomization;
    public BaseVariable[] clearName;


    public EventSystem eventSystem;


    public AudioClip[]  btnClick;
    /// <summary>
    /// Index of the clip played last; PlayClick rolls a different one whenever more than one clip
    /// exists.
    /// </summary>
    public int          lastClickSound;

    public AudioClip[]  btnHover;
    public int          lastHoverSound;
    /// <summary>
    /// Shown only while the state is Ready; DisableButtons hides it on every state change.
    /// </summary>
    public          GameObject Ready_Glow;

    private readonly Vector3 clickSoundPosition = new Vector3(0, 0, -9);
    private readonly Vector3 hoverSoundPosition = new Vector3(0, 0, -5);

    /// <summary>
    /// True from ShowScreenForState until StateDone or GoBack closes the step screen; GoBack uses
    /// it to choose between closing the screen and stepping back.
    /// </summary>
    private bool stateScreenVisible = false;

    /// <summary>
    /// Values start at 1 and run consecutively, so GoBack can step back by subtracting 1 from the
    /// integer value; Sex is guarded so the state never drops below 1.
    /// </summary>
    public enum State
    {
        Sex = 1,
        Race,
        Class,
        Alignment,
        Skills,
        Spells,
        Customization,
        Name,
        Ready
    }

    private State currentState = State.Sex;
    
    

    /// <summary>
    /// Every set, even to the same value, reruns OnStateChanged to refresh which button is
    /// interactable.
    /// </summary>
    public State CurrentState
    {
        get => currentState;
        set
        {
            this.currentState = value;
            this.OnStateChanged();
        }
    }

    /// <summary>
    /// Rerolls until the index differs from the last click, so the same clip never plays twice in a
    /// row when there are two or more. With three clips and a last index of 2, only 0 or 1 can be
    /// kept. With a single clip the loop is skipped and lastClickSound is reused as the index.
    /// </summary>
    public void PlayClick()
    {
        var rnd = this.lastClickSound;
        while (rnd == this.lastClickSound && this.btnClick.Length > 1)
        {
            rnd = UnityEngine.Random.Range(0, this.btnClick.Length);
        }
        AudioSource.PlayClipAtPoint(btnClick[rnd], clickSoundPosition);
        this.lastClickSound = rnd;
    }

    /// <summary>
    /// Uses the same no-repeat selection as PlayClick, over btnHover and lastHoverSound.
    /// </summary>
    public void PlayHover()
    {
        var rnd = this.lastHoverSound;
        while (rnd == this.lastHoverSound && this.btnHover.Length > 1)
        {
            rnd = UnityEngine.Random.Range(0, this.btnHover.Length);
        }
        AudioSource.PlayClipAtPoint(btnHover[rnd], hoverSoundPosition);
        this.lastHoverSound = rnd;
    }

    /// <summary>
    /// Opens the screen for the given state over the categories screen. Only the current state's
    /// button is interactable, so state normally equals currentState. Ready has no screen and falls
    /// into the exception.
    /// </summary>
    public void ShowScreenForState(State state)
    {
        this.screenCategories.gameObject.SetActive(false);
        // The back button is re-enabled even on the Sex step, so it can close the screen there.
        this.btnBack.interactable = true;
        this.stateScreenVisible = true;
        switch (state)
        {
            case State.Sex:
                this.screenSex.gameObject.SetActive(true);
                break;
            case State.Race:
                this.screenRace.gameObject.SetActive(true);
                break;
            case State.Class:
                this.screenClass.gameObject.SetActive(true);
                break;
            case State.Alignment:
                this.screenAlignment.gameObject.SetActive(true);
                break;
            case State.Skills:
                this.screenSkills.gameObject.SetActive(true);
                break;
            case State.Spells:
                this.screenSpells.gameObject.SetActive(true);
                break;
            case State.Customization:
                this.screenCustomization.gameObject.SetActive(true);
                break;
            case State.Name:
                this.screenName.gameObject.SetActive(true);
                break;
            default:
                throw new Exception("Nope.");
        }
    }

    /// <summary>
    /// Closes the step screen and advances currentState by one. Going through CurrentState runs
    /// OnStateChanged, which enables only the next step's button. Calling it in the Ready state
    /// throws.
    /// </summary>
    public void StateDone()
    {
        this.DisableScreens();
        this.screenCategories.gameObject.SetActive(true);
        this.stateScreenVisible = false;
        switch (this.currentState)
        {
            case State.Sex:
                this.CurrentState = State.Race;
                break;
            case State.Race:
                this.CurrentState = State.Class;
                break;
            case State.Class:
                this.CurrentState = State.Alignment;
                break;
            case State.Alignment:
                this.CurrentState = State.Skills;
                break;
            case State.Skills:
                this.CurrentState = State.Spells;
                break;
            case State.Spells:
                this.CurrentState = State.Customization;
                break;
            case State.Customization:
                this.CurrentState = State.Name;
                break;
            case State.Name:
                this.CurrentState = State.Ready;
                break;
            default:
                throw new Exception("nope.");
        }

        // Moves the selection to the newly enabled button, for example btnRace after Sex is
        // finished.
        this.eventSystem.SetSelectedGameObject(this.GetButtonForState(this.currentState).gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Order matters here: variables are cleared first, then OnStateChanged sets the button
        // states for the initial Sex state, and then only the categories screen is left active.
        ClearAllProperties();
        this.OnStateChanged();
        this.DisableScreens();
        this.screenCategories.gameObject.SetActive(true);
        this.btnBack.onClick.AddListener(this.GoBack);
        this.btnSex.onClick.AddListener(()=>this.ShowScreenForState(State.Sex));
        this.btnName.onClick.AddListener(()=>this.ShowScreenForState(State.Name));
        this.btnRace.onClick.AddListener(()=>this.ShowScreenForState(State.Race));
        this.btnClass.onClick.AddListener(()=>this.ShowScreenForState(State.Class));
        this.btnSkills.onClick.AddListener(()=>this.ShowScreenForState(State.Skills));
        this.btnAlignment.onClick.AddListener(()=>this.ShowScreenForState(State.Alignment));
        this.btnSpells.onClick.AddListener(()=>this.ShowScreenForState(State.Spells));
        this.btnCustomization.onClick.AddListener(() => this.ShowScreenForState(State.Customization));


    }

    /// <summary>
    /// Starting from Race with no screen open, the state becomes Sex and then clearSex is cleared,
    /// so the Sex choice must be made again. With a screen open, only the current step's variables
    /// are cleared and the state stays the same.
    /// </summary>
    private void GoBack()
    {
        if (this.stateScreenVisible)
        {
            this.ClearStateProperties();
            this.DisableScreens();
            this.screenCategories.gameObject.SetActive(true);
            this.stateScreenVisible = false;
            this.OnStateChanged();
        }
        else
        {
            // Sex is the first step, so there is nothing earlier to return to.
            if (this.currentState == State.Sex) { return; }
            this.CurrentState = (State)((int)this.currentState - 1);
            // This runs after the state change, so it clears the step being returned to, not the
            // one being left.
            this.ClearStateProperties();
        }
        this.eventSystem.SetSelectedGameObject(this.GetButtonForState(this.currentState).gameObject);
    }

    /// <summary>
    /// Resets every button to non-interactable and then enables only the one for currentState, so
    /// at most one step can be opened at a time. The back button stays enabled except on Sex.
    /// </summary>
    private void OnStateChanged()
    {
        this.btnBack.interactable = true;
        this.DisableButtons();
        switch (this.currentState)
        {
            case State.Sex:
                this.btnBack.interactable = false;
                this.btnSex.interactable = true;
                // Only the Sex case selects its button here; for other states, StateDone and
                // GoBack do the selecting.
                this.eventSystem.SetSelectedGameObject(this.GetButtonForState(this.currentState).gameObject);
                break;
            case State.Race:
                this.btnRace.interactable = true;
                break;
            case State.Class:
                this.btnClass.interactable = true;
                break;
            case State.Alignment:
                this.btnAlignment.interactable = true;
                break;
            case State.Skills:
                this.btnSkills.interactable = true;
                break;
            case State.Spells:
                this.btnSpells.interactable = true;
                break;
            case State.Customization:
                this.btnCustomization.interactable = true;
                break;
            case State.Name:
                this.btnName.interactable = true;
                break;
            case State.Ready:
                this.btnReady.interactable = true;
                this.Ready_Glow.SetActive(true);
                break;
            default:
                throw new Exception("Nope.");
        }
    }

    private void DisableButtons()
    {
        this.btnSex.interactable = false;
        this.btnName.interactable = false;
        this.btnRace.interactable = false;
        this.btnClass.interactable = false;
        this.btnSkills.interactable = false;
        this.btnSpells.interactable = false;
        this.btnAlignment.interactable = false;
        this.btnCustomization.interactable = false;
        this.btnReady.interactable = false;
        this.Ready_Glow.SetActive(false);
    }

    private void DisableScreens()
    {
        this.screenSex.gameObject.SetActive(false);
        this.screenName.gameObject.SetActive(false);
        this.screenRace.gameObject.SetActive(false);
        this.screenSkills.gameObject.SetActive(false);
        this.screenClass.gameObject.SetActive(false);
        this.screenSpells.gameObject.SetActive(false);
        this.screenAlignment.gameObject.SetActive(false);
        this.screenCustomization.gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses the variable set for currentState; Ready has no set, so it throws.
    /// </summary>
    private void ClearStateProperties()
    {
        switch (this.CurrentState)
        {
            case State.Sex:
                this.ClearProperties(this.clearSex);
                break;
            case State.Race:
                this.ClearProperties(this.clearRace);
                break;
            case State.Class:
                this.ClearProperties(this.clearClass);
                break;
            case State.Alignment:
                this.ClearProperties(this.clearAlignment);
                break;
            case State.Skills:
                this.ClearProperties(this.clearSkills);
                break;
            case State.Spells:
                this.ClearProperties(this.clearSpells);
                break;
            case State.Customization:
                this.ClearProperties(this.clearCustomization);
                break;
            case State.Name:
                this.ClearProperties(this.clearName);
                break;
            default:
                throw new Exception("nope.");
        }
    }

    private void ClearProperties(BaseVariable[] variables)
    {
        foreach (var v in variables)
        {
            v.BaseValue = null;
        }
    }

    private void ClearAllProperties()
    {
        // Concatenates the eight per-step arrays so every step's variables are reset in a single
        // pass at startup.
        foreach (var v in this.clearSex
            .Concat(this.clearRace)
            .Concat(this.clearClass)
            .Concat(this.clearAlignment)
            .Concat(this.clearSkills)
            .Concat(this.clearSpells)
            .Concat(this.clearCustomization)
            .Concat(this.clearName))
        {
            v.BaseValue = null;
        }
    }

    /// <summary>
    /// Maps a state to its category button, including btnReady for Ready; the result is used to
    /// move the eventSystem selection after state changes.
    /// </summary>
    private Button GetButtonForState(State state)
    {
        switch (state)
        {
            case State.Sex:
                return this.btnSex;
            case State.Race:
                return this.btnRace;
            case State.Class:
                return this.btnClass;
            case State.Alignment:
                return this.btnAlignment;
            case State.Skills:
                return this.btnSkills;
            case State.Spells:
                return this.btnSpells;
            case State.Customization:
                return this.btnCustomization;
            case State.Name:
                return this.btnName;
            case State.Ready:
                return this.btnReady;
            default:
                throw new ArgumentOutOfRangeException(nameof(state), state, null);
        }
    }

    /// <summary>
    /// Escape and joystick button 1 act as the back button, checked once per frame.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton1) || 
            Input.GetKeyDown(KeyCode.Escape))
        {
            this.GoBack();
        }
    }
}
