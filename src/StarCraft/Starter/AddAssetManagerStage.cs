/*
 * Startup stage that only logs its name on Awake and completes in Start without a parameter, so
 * the sequence moves straight on.
 */
using UnityEngine;
using System.Security.Cryptography;


namespace StarCraft.Starter
{
    public class AddAssetManagerStage : BaseStage
    {
        void Awake()
        {
            Debug.Log("Awake Stage : " + name);
        }

        void Start()
        {
            OnComplete();
        }
    }
}
