/*
 * A spell asset with a private serialized name and description. Lacking IHasBioText, it adds
 * nothing to BioGenerator's spell part.
 */
using UnityEngine;

[CreateAssetMenu]
public class Spell : ScriptableObject, IHasDescription, IHasDisplayName
{

    [SerializeField] string displayName;
    [SerializeField] [Multiline] string description;

    public string Description => description;
    public string DisplayName => displayName;

}
