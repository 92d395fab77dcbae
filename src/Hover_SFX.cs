/*
 * Plays the shared UI handler's hover sound when the pointer enters this object's Button while it
 * is interactable, and its click sound on every click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class Hover_SFX : MonoBehaviour, IPointerEnterHandler
{
    public UIHandler uiHandlerInstance;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable)
        {
            uiHandlerInstance.PlayHover();
        }
    }

    private void Start()
    {
        // Přidat zvuk při kliku
        GetComponent<Button>().onClick.AddListener(() => { uiHandlerInstance.PlayClick(); });
    }
}
