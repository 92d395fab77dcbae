using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pins the scrollbar handle to size 0 every frame, after layout, so a content resize cannot
/// enlarge it.
/// </summary>
public class ScrollFix : MonoBehaviour
{
    public Scrollbar targetScrollbar;
    public float initialValue;

    // Start is called before the first frame update
    void Start()
    {
        targetScrollbar.size = 0;
        // Sets the start position without raising onValueChanged.
        targetScrollbar.SetValueWithoutNotify(initialValue);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        targetScrollbar.size = 0;
    }
}
