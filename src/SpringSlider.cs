using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a slider's value toward the new value over Duration seconds, like SpringLabel does for a
/// label.
/// </summary>
public class SpringSlider : MonoBehaviour
{
    public UISlider slider;

    public float Duration = 0.5f;

    private float endValue;

    private void Awake()
    {
        slider = this.gameObject.GetComponentInChildren<UISlider>();
    }

    public float Value
    {
        set
        {
            endValue = value;
            if (slider == null)
            {
                return;
            }
            // An inactive object cannot run the coroutine, so the slider jumps to the target.
            if (!gameObject.activeInHierarchy)
            {
                slider.value = endValue;
                return;
            }
            StopAllCoroutines();
            StartCoroutine(show(slider.value));
        }
    }

    IEnumerator show(float startValue)
    {
        float moveTime = 0f;
        while (moveTime < Duration)
        {
            slider.value = startValue + (endValue - startValue) * moveTime / Duration;
            moveTime += Time.deltaTime;
            yield return 1;
        }
        slider.value = endValue;
    }

    void OnDisable()
    {
        StopAllCoroutines();
        if (slider != null)
            slider.value = endValue;
    }
}
