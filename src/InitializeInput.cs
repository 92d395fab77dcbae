/*
 * Copies the shared string's current value into the InputField each time the object is enabled;
 * edits are not written back here.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

[RequireComponent(typeof(InputField))]
public class InitializeInput : MonoBehaviour
{
    // Variables
    public StringVariable targetVariable;

    // Methods
    private void OnEnable()
    {
        GetComponent<InputField>().text = targetVariable.Value;
    }
}
