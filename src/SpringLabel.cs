/*
 * Animates an integer label from its shown value to each newly set Value over Duration seconds
 * with a coroutine, and jumps straight to the value while the object is inactive or disabled.
 */
using System.Collections;
using UnityEngine;


public class SpringLabel : MonoBehaviour
{
    private int endValue;
    private int curValue;
    private int dValue;

    public UILabel label;

    public float Duration = 0.5f;


    private void Awake()
    {
        label = this.gameObject.GetComponentInChildren<UILabel>();
    }

    public int Value
    {
        set
        {
            endValue = value;

            if (!gameObject.activeInHierarchy)
            {
                curValue = endValue;
                return;
            }

            dValue = endValue - curValue;

            updateValue();

            if (dValue != 0 && label != null && gameObject.activeInHierarchy)
            {
                // A new value restarts the animation from whatever is currently shown.
                StopAllCoroutines();
                StartCoroutine(show());
            }
        }
    }

    System.Collections.IEnumerator show()
    {
        float moveTime = 0f;
        double oldValue = curValue;
        while (moveTime < Duration)
        {
            // Linear step from the starting value; e.g. 100 to 200 over 0.5 s shows 150 after 0.25
            // s. After the loop the exact end value is written.
            double value = moveTime / Duration * dValue;
            curValue = (int)(oldValue + value);
            updateValue();

            moveTime += Time.deltaTime;
            yield return 1;
        }

        curValue = endValue;

        updateValue();
    }

    void updateValue()
    {
        if (label != null)
        {
            label.text = Sword.Util.ToInt(curValue).ToString();
        }
    }

    void OnEnable()
    {
        updateValue();
    }

    void OnDisable()
    {
        StopAllCoroutines();
        if (label != null)
            label.text = endValue.ToString();
        curValue = endValue;
    }
}
