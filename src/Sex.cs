/*
 * An option asset with a name and a description. It lacks IHasBioText, so BioGenerator adds no
 * text for a Sex value.
 */
using UnityEngine;

[CreateAssetMenu]
public class Sex : ScriptableObject, IHasDescription, IHasDisplayName
{

    public string displayName;
    [Multiline]
    public string description;

    public string Description => description;
    public string DisplayName => displayName;
}
