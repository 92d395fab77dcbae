using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ScriptableObjectArchitecture;

/// <summary>
/// Shows the top, meaning the last entry, of a string collection and redraws only when that entry
/// changes.
/// </summary>
[RequireComponent(typeof(Text))]
public class RenderTextStack : MonoBehaviour
{

    public StringCollection targetCollection;

    // This variable stores the ID of the last element of collection last time we have rendered
    // If it hasn't changed, we'll not render it again, because there nothing new to show
    // If it has changed - there is more important text which we need to display
    private string currentString;

    private Text textComponent;

    void Start()
    {
        textComponent = GetComponent<Text>();
    }

    void Update()
    {
        // Last() throws on an empty collection, so the collection must always hold at least one
        // entry.
        if (currentString == targetCollection.Last())
        {
            return;
        }
        currentString = targetCollection.Last();
        // Assigning text only on change avoids rebuilding the Text component every frame.
        textComponent.text = currentString;
    }
}
