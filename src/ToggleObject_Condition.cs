/*
 * Shows or hides one GameObject by testing a shared variable's value with the chosen operator. The
 * test runs on enable and again on every change while enabled. OnChange activates the target if
 * the selected operator's condition holds and deactivates it in every other case.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

public class ToggleObject_Condition : MonoBehaviour
{

    public GameObject targetGameObject;
    public BaseVariable targetVariable;
    public Operator conditionOperator;
    /// <summary>
    /// A UnityEngine.Object, so Equal and NotEqual only fit variables that hold the same asset
    /// reference.
    /// </summary>
    public Object desiredValue;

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
        // Both sides are compared as object, so this compares references. Two equal but separate
        // boxed values count as different.
        if (conditionOperator == Operator.Equal && targetVariable.BaseValue == (object)desiredValue)
        {
            targetGameObject.SetActive(true);
            return;
        }
        if (conditionOperator == Operator.NotEqual && targetVariable.BaseValue != (object)desiredValue)
        {
            targetGameObject.SetActive(true);
            return;
        }
        if (conditionOperator == Operator.IsSet && targetVariable.BaseValue != null)
        {
            targetGameObject.SetActive(true);
            return;
        }
        if (conditionOperator == Operator.IsNotSet && targetVariable.BaseValue == null)
        {
            targetGameObject.SetActive(true);
            return;
        }
        // Needs the variable to hold a string or null; the cast throws for any other value type.
        if (conditionOperator == Operator.IsNotEmptyString && !string.IsNullOrEmpty((string)targetVariable.BaseValue))
        {
            targetGameObject.SetActive(true);
            return;
        }
        targetGameObject.SetActive(false);
    }

    /// <summary>
    /// Equal and NotEqual compare against desiredValue, IsSet and IsNotSet test for null, and
    /// IsNotEmptyString rejects both null and "".
    /// </summary>
    public enum Operator
    {
        Equal,
        NotEqual,
        IsSet,
        IsNotSet,
        IsNotEmptyString
    }
}
