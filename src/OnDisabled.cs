using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onDisabled from OnDisable, which also runs when the object is destroyed.
/// </summary>
public class OnDisabled : MonoBehaviour {   // Execute event when being disabled
    // Variables
    public UnityEvent onDisabled;


    // Methods
    private void OnDisable()
    {
        onDisabled.Invoke();
    }
}
