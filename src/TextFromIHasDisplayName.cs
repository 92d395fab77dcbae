using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Вытягивает имя из ObjectVariable, в котором есть IHasDisplayName
/// </summary>
[RequireComponent(typeof(Text))]
public class TextFromIHasDisplayName : MonoBehaviour
{
    public ObjectVariable targetVariable;

    void OnEnable()
    {
        // Leaves the text unchanged when the value is null or lacks a display name.
        if (!(this.targetVariable.Value is IHasDisplayName hasName)) { return; }

        this.GetComponent<Text>().text = hasName.DisplayName;
    }

}
