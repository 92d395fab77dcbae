using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onEnabled on every enable, not only the first.
/// </summary>
public class OnEnabled : MonoBehaviour {    // Execute event when being initiated
    // Variables
    public UnityEvent onEnabled;

    // Methods
    private void OnEnable()
    {
        onEnabled.Invoke();
    }
}
