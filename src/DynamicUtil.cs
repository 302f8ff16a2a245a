/*
 * Turns a strength and an elapsed time into a 0..1 blend factor for frame-rate-tolerant smoothing,
 * and applies that factor to move one Vector3 toward another.
 */
using UnityEngine;

public class DynamicUtil : MonoBehaviour
{

    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f)
        {
            deltaTime = 1;
        }
        // The elapsed time is capped at 1 s and replayed as one fixed lerp step per millisecond,
        // so strength 10 over 0.016 s runs 16 steps at 0.01, giving 1 − 0.99^16 ≈ 0.149.
        int ms = Mathf.RoundToInt(deltaTime * 1000);
        deltaTime = 0.001f * strength;
        float currentValue = 0f;

        for (int i = 0; i < ms; ++i)
        {
            currentValue = Mathf.Lerp(currentValue, 1f, deltaTime);
        }
        return currentValue;
    }
    
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float currentTime = SpringLerp(strength, deltaTime);
        return Vector3.Lerp(from, to, currentTime);
    }

}
