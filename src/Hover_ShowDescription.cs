/*
 * Puts an asset's name and description onto a shared string collection while its UI element is
 * hovered or selected. The entry is removed on exit, on deselect, on disable, or on click if
 * clearOnClick is set. The text is rebuilt from the asset each time and matched by value, so
 * pushes and removals pair up only while that text is unchanged. Duplicates are never added, so
 * hover plus selection adds one entry, and the first release removes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ScriptableObjectArchitecture;

public class Hover_ShowDescription : MonoBehaviour,
    IPointerEnterHandler, IPointerExitHandler,
    ISelectHandler, IDeselectHandler
{

    // Variables
    public StringCollection targetTextStack;
    public bool clearOnClick = true;
    public ScriptableObject objectWithDescription;

    // Methods
    public void OnPointerEnter(PointerEventData eventData)
    {
        PushToStack();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        RemoveFromStack();
    }

    public void OnSelect(BaseEventData eventData)
    {
        PushToStack();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        RemoveFromStack();
    }

    void Start()
    {
        Button button = GetComponent<Button>();
        // Without a Button, clearing on click is skipped, but hover and selection still work.
        if (!button) return;
        button.onClick.AddListener(() => {
            if (!clearOnClick) return;
            RemoveFromStack();
        });
    }

    void OnDisable()
    {
        RemoveFromStack();
    }

    // Functions
    private string GetTextContentsFor(ScriptableObject targetObject)
    {
        // Either interface may be missing: an asset with only a display name yields "Name\n\n",
        // and one with neither yields "".
        IHasDescription hasDescription = targetObject as IHasDescription;
        IHasDisplayName hasDisplayName = targetObject as IHasDisplayName;

        string completeDescription = "";

        if (hasDisplayName != null)
        {
            completeDescription += hasDisplayName.DisplayName;
            completeDescription += "\n\n";
        }

        if (hasDescription != null)
        {
            completeDescription += hasDescription.Description;
        }

        return completeDescription;
    }
    private void PushToStack()
    {
        string value = GetTextContentsFor(objectWithDescription);
        if (targetTextStack.Contains(value))
            return;
        targetTextStack.Add(value);
    }

    private void RemoveFromStack()
    {
        string value = GetTextContentsFor(objectWithDescription);
        if (!targetTextStack.Contains(value))
            return;
        targetTextStack.Remove(value);
    }
}
