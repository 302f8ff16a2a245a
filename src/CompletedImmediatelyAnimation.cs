/*
 * Provides StartParticle and StopParticle, which take an index, but both bodies are empty, so
 * calls have no effect.
 */
using UnityEngine;

public class CompletedImmediatelyAnimation : MonoBehaviour {

    public void StartParticle(int i) {
    }

    public void StopParticle(int i) {
    }
}
