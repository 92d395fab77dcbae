using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// записывает в Text значение StringVariable
/// </summary>
[RequireComponent(typeof(Text))]
public class TextFromString : MonoBehaviour
{
    public StringVariable targetVariable;

    void OnEnable()
    {
        // The text is read only on enable, so later changes to the variable are not shown until
        // the next enable.
        this.GetComponent<Text>().text = this.targetVariable.Value;
    }
}
