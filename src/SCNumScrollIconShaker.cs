/*
 * Rolls a reward label from 0 to Amount over Duration seconds while the icon animation plays, and
 * restarts the roll each time Amount is set.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Result-panel reward number: setting Amount rolls the label from 0 up to the amount and shakes
/// the icon animation while it rolls.
/// </summary>
public class SCNumScrollIconShaker : MonoBehaviour
{
    public UILabel Text;
    public Animation Icon;
    public float Duration = 1f;

    private int amount;

    /// <summary>
    /// Fills any unset reference from this object or its children.
    /// </summary>
    void Awake()
    {
        if (Text == null)
            Text = GetComponentInChildren<UILabel>();
        if (Icon == null)
            Icon = GetComponentInChildren<Animation>();
    }

    public int Amount
    {
        get { return amount; }
        set
        {
            amount = value;
            // Unity cannot start a coroutine on an inactive object, so the final value is shown at
            // once.
            if (!gameObject.activeInHierarchy)
            {
                ShowValue(amount);
                return;
            }
            StopAllCoroutines();
            StartCoroutine(Scroll());
        }
    }

    IEnumerator Scroll()
    {
        if (Icon)
            Icon.Play();
        float time = 0f;
        while (time < Duration)
        {
            // The int cast truncates, so amount 500 with Duration 1 shows 250 at time 0.5. The
            // last frame inside the loop still shows less than amount, so the exact value is
            // written once the loop ends.
            ShowValue((int)(amount * time / Duration));
            time += Time.deltaTime;
            yield return 1;
        }
        ShowValue(amount);
        if (Icon)
            Icon.Stop();
    }

    void ShowValue(int value)
    {
        if (Text != null)
            Text.text = value.ToString();
    }
}
