using Contracts;
using UnityEngine;

/// <summary>
/// A sub-race whose bio line is picked at random from availableBioTexts. The pick uses its own
/// random stream.
/// </summary>
[CreateAssetMenu]
public class SubRace : ScriptableObject, IHasDescription, IHasDisplayName, IHasBioText
{

    /// <summary>
    /// Name of Subrace
    /// </summary>
    public string displayName;
    [Multiline]
    public string description;

    [Multiline]
    public string[] availableBioTexts;

    /// <summary>
    /// State of RandomState object
    /// </summary>
    private Random.State randomState;

    public string Description => description;
    public string DisplayName => displayName;

    /// <summary>
    /// Pick a random bio text using this object's own random state
    /// </summary>
    public string BioText
    {
        get
        {
            // Swaps this object's stream in and restores the global one afterwards, so other
            // Random users are not affected.
            Random.State originalState = Random.state;
            Random.state = randomState;
            // With an int argument the upper bound is exclusive, so any index is valid. An empty
            // array throws.
            int index = Random.Range(0, availableBioTexts.Length);
            Random.state = originalState;
            return availableBioTexts[index];
        }
    }

    /// <summary>
    /// Apply random seed when initiating object instance
    /// </summary>
    void Awake()
    {
        Random.State originalState = Random.state;
        // Seeds from the current clock, so each run picks different lines.
        Random.InitState((int)System.DateTime.Now.Ticks);
        randomState = Random.state;
        Random.state = originalState;
    }
}
