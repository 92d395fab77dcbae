using Contracts;
using UnityEngine;

/// <summary>
/// Text shown when this race is hovered and its line in the generated bio.
/// </summary>
[CreateAssetMenu]
public class Race : ScriptableObject, IHasDescription, IHasDisplayName, IHasBioText
{

    /// <summary>
    /// Name of the race
    /// </summary>
    public string displayName;
    [Multiline]
    public string description;
    [Multiline]
    public string textInBio;
    /// <summary>
    /// Sub-races offered for this race in the creator.
    /// </summary>
    public SubRace[] subRaces; //< Optional sub-race for company in bio

    public string Description => description;
    public string DisplayName => displayName;
    public string BioText => textInBio;
}
