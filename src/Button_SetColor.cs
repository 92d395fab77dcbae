/*
 * Writes the colour set in the inspector into a shared ColorVariable on each click of this
 * object's Button; it listens only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

[RequireComponent(typeof(Button))]
public class Button_SetColor : MonoBehaviour
{

    public ScriptableObjectArchitecture.ColorVariable targetVariable;
    public Color value;

    void OnEnable()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(OnClick);
    }

    private void OnClick()
    {
        targetVariable.Value = value;
    }
}
