using UnityEngine;

/// <summary>
/// Makes the selected building's renderers pulse between their colour and white. Only one building
/// pulses at a time: enabling this on a building ends the previous one, and Clear ends the current
/// one and restores its colours.
/// </summary>
public class BuildingTweenColor : MonoBehaviour
{
    public float Period = 1f;

    static BuildingTweenColor current;

    Renderer[] renderers;
    Color[] colors;

    void OnEnable()
    {
        if (current != null && current != this)
        {
            Destroy(current);
        }
        current = this;
        renderers = GetComponentsInChildren<Renderer>();
        colors = new Color[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            colors[i] = renderers[i].material.color;
        }
    }

    void Update()
    {
        float t = Mathf.PingPong(Time.time * 2f / Period, 1f);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.color = Color.Lerp(colors[i], Color.white, t * 0.5f);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
                renderers[i].material.color = colors[i];
        }
        if (current == this)
        {
            current = null;
        }
    }

    public static void Clear()
    {
        if (current != null)
        {
            current.enabled = false;
            Destroy(current);
        }
    }
}
