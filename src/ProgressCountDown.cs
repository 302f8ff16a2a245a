/*
 * Drives a child UISlider from the CountDown base class's remaining time, then runs the base
 * update.
 */
using UnityEngine;
using Sword;

public class ProgressCountDown : CountDown
{
    private UISlider _slider;

    public bool Reverse;

    private void Awake()
    {
        _slider = this.gameObject.GetComponentInChildren<UISlider>();
        if (_slider != null)
        {
            _slider.value = 0;
        }
    }

    public override void UpdateValue()
    {
        if (_slider == null)
        {
            return;
        }

        // E.g. 30 of 120 seconds left gives 0.25; the slider shows 0.75 unless Reverse is set.
        var value = RemainTime * 1f / TotalSecond;
        _slider.value = Reverse ? value : (1 - value);

        base.UpdateValue();
    }
}
