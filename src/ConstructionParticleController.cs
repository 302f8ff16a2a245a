/*
 * Finds the child effects named ConstructEffect_01 up to ConstructEffect_NN when the object wakes,
 * hides each one, and stores it under its 1-based number. StartParticle and StopParticle then
 * switch a single effect on or off by that number.
 */
#region

using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

public class ConstructionParticleController : MonoBehaviour
{
    /// <summary>
    /// Number of effects to look for. Zero skips all setup, so the lookup stays empty and every
    /// Start or Stop call does nothing.
    /// </summary>
    public int ParticleAmount;

    private readonly Dictionary<int, Transform> particles = new Dictionary<int, Transform>();


    // Use this for initialization
    private void Awake()
    {
        if (ParticleAmount == 0)
        {
            return;
        }

        var names = new List<string>();
        for (var i = 0; i < ParticleAmount; ++i)
        {
            // The d02 format pads to two digits: i = 0 gives ConstructEffect_01 and i = 9 gives
            // ConstructEffect_10.
            names.Add(string.Format("ConstructEffect_{0:d02}", i + 1));
        }

        // This overload searches only active objects and includes this object's own transform. If
        // two of them share a matching name, the one found later replaces the earlier entry.
        foreach (var tr in transform.GetComponentsInChildren<Transform>())
        {
            for (var i = 0; i < names.Count; ++i)
            {
                if (names[i] != tr.name)
                {
                    continue;
                }
                tr.gameObject.SetActive(false);
                if (particles.ContainsKey(i + 1))
                {
                    particles[i + 1] = tr;
                }
                else
                {
                    particles.Add(i + 1, tr);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Takes the same 1-based number used as the key. A number with no matching effect is ignored.
    /// </summary>
    public void StartParticle(int i)
    {
        if (!particles.ContainsKey(i))
        {
            return;
        }
        var effTr = particles[i];
        effTr.gameObject.SetActive(true);
    }

    public void StopParticle(int i)
    {
        if (!particles.ContainsKey(i))
        {
            return;
        }
        var effTr = particles[i];
        effTr.gameObject.SetActive(false);
    }
}
