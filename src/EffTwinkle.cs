/*
 * Pulses the object's scale between minScale and maxScale times the scale it had at wake. PingPong
 * over game time makes each swing take maxDelta seconds, which is 0.4 s with the defaults.
 */
#region

using UnityEngine;

#endregion

public class EffTwinkle : MonoBehaviour
{
    private float maxDelta;
    public float minScale = 0.8f;
    public float maxScale = 1.2f;
    private Vector3 rawScale = Vector3.one;


    private void Awake()
    {
        maxDelta = maxScale - minScale;
        rawScale = transform.localScale;
    }

    private void Update()
    {
        var delta = Mathf.PingPong(Time.time, maxDelta);
        transform.localScale = (minScale + delta)*rawScale;
    }
}
