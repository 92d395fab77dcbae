/*
 * Shows or hides a group of GameObjects by testing a shared variable's value with the chosen
 * operator. The test runs on enable and again on each change while enabled. All objects in the
 * array get the same result, and an empty array changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableObjectArchitecture;

public class ToggleObjects_Condition : MonoBehaviour
{

    public GameObject[] targetGameObject;
    public BaseVariable targetVariable;
    public Operator conditionOperator;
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
            SetObjectsActive(true);
            return;
        }
        if (conditionOperator == Operator.NotEqual && targetVariable.BaseValue != (object)desiredValue)
        {
            SetObjectsActive(true);
            return;
        }
        if (conditionOperator == Operator.IsSet && targetVariable.BaseValue != null)
        {
            SetObjectsActive(true);
            return;
        }
        if (conditionOperator == Operator.IsNotSet && targetVariable.BaseValue == null)
        {
            SetObjectsActive(true);
            return;
        }
        // The cast requires a string or null value; any other type throws here.
        if (conditionOperator == Operator.IsNotEmptyString && !string.IsNullOrEmpty((string)targetVariable.BaseValue))
        {
            SetObjectsActive(true);
            return;
        }
        SetObjectsActive(false);
    }

    /// <summary>
    /// Applies one flag to every listed object, so the group is always shown or hidden together.
    /// </summary>
    void SetObjectsActive(bool value)
    {
        foreach (var targetObject in targetGameObject)
        {
            targetObject.SetActive(value);
        }
    }

    /// <summary>
    /// Equal and NotEqual use desiredValue, IsSet and IsNotSet check for null, and IsNotEmptyString
    /// fails on null or "".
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
