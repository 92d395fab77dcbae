/*
 * Mirrors a shared bool into the Button's interactable state. It applies the value at Start, then
 * on each change until the object is destroyed, so it keeps listening while disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

[RequireComponent(typeof(Button))]
public class ToggleButton : MonoBehaviour
{

    public BoolVariable variable;

    // Start is called before the first frame update
    void Start()
    {
        OnChange();
        variable.AddListener(OnChange);
    }

    void OnDestroy()
    {
        variable.RemoveListener(OnChange);
    }

    private void OnChange()
    {
        GetComponent<Button>().interactable = variable.Value;
    }
}
