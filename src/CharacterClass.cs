/*
 * An option asset for a class, with a name, a description and two bio texts. BioText returns the
 * main-class text and AlternateBioText the side-class text, so the bio can describe one class in
 * two roles.
 */
using UnityEngine;

[CreateAssetMenu]
public class CharacterClass : ScriptableObject, IHasDisplayName, IHasDescription, Contracts.IHasBioText, Contracts.IHasAlternateBioText
{

    // Class Title
    public string displayName;
    // Class Description
    [Multiline]
    public string description;
    [Multiline]
    public string bioTextMain;
    [Multiline]
    public string bioTextSide;

    public string DisplayName => displayName;
    public string Description => description;

    public string BioText => bioTextMain;

    public string AlternateBioText => bioTextSide;
}
