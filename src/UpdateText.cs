/*
 * Shows the points left out of 20 from a shared int, between a prefix and a suffix, refreshed on
 * enable and on each change.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

[RequireComponent(typeof(Text))]
public class UpdateText : MonoBehaviour
{

    public IntVariable targetVariable;
    public string prefix;
    public string suffix;

    void OnEnable()
    {
        targetVariable.AddListener(OnChange);
        OnChange();
    }

    void OnDisable()
    {
        targetVariable.RemoveListener(OnChange);
    }

    private void OnChange()
    {
        // With value 14 and prefix "Points: ", this shows "Points: 6"; the 20 matches Stat's
        // global limit.
        GetComponent<Text>().text = string.Format("{0}{1}{2}",prefix, 20 - targetVariable.Value, suffix);
    }
}
