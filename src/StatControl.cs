/*
 * Binds a Slider and two Text labels to targetStat in both directions: moving the slider writes
 * the stat, and the stat's onChnaged event refreshes the slider and the value text.
 */
using System;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;

public class StatControl : MonoBehaviour
{
    public Stat targetStat;
    public IntVariable currentGlobal;
    public Text txtStatName;
    public Text txtStatValue;
    public Slider slStatValue;

    public void UpdateControls()
    {
        this.txtStatName.text = this.targetStat.displayName + ": ";
        this.txtStatValue.text = this.targetStat.Value.ToString();
        this.slStatValue.value = this.targetStat.Value;
    }

    /// <summary>
    /// Subscribes before calling UpdateControls, so the controls start from the stat's current
    /// value.
    /// </summary>
    void OnEnable()
    {
        this.slStatValue.onValueChanged.AddListener(this.OnSliderChange);
        this.targetStat.onChnaged.AddListener(this.OnValueChanged);
        this.UpdateControls();
    }

    void OnDisable()
    {
        this.slStatValue.onValueChanged.RemoveListener(this.OnSliderChange);
        this.targetStat.onChnaged.RemoveListener(this.OnValueChanged);
    }

    private void OnSliderChange(float value)
    {
        // The cast truncates toward zero, so a slider value of 3.7 stores 3.
        this.targetStat.Value = (Int32)value;
    }

    private void OnValueChanged()
    {
        this.slStatValue.value = this.targetStat.Value;
        this.txtStatValue.text = this.targetStat.Value.ToString();
    }

}
