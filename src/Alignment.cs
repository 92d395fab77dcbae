using UnityEngine;

/// <summary>
/// Each alignment may be seen as a VerticalAlignment or HorizontalAligment,
/// this setting usually affects stats or skills, like Strenght for example. 
/// </summary>

[CreateAssetMenu]
public class Alignment : ScriptableObject, IHasDescription, IHasDisplayName
{

    public string displayName;
    [Multiline]
    public string description;

    public string Description => description;
    public string DisplayName => displayName;

}
