/*
 * First startup stage: reads the platform name from the VersionCode resource, maps it to
 * GamePlatform and stores it in GameSettings before completing, passing the platform on to the
 * next stage.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace StarCraft.Starter
{
    public class SelectPlatformStage : BaseStage
    {
        void Awake()
        {
            Debug.Log("Awake Stage : " + name);
        }

        void Start()
        {
            OnComplete(getTargetPlatform());
        }



        /// <summary>
        /// Get the platform based on the built target platform
        /// </summary>
        /// <returns>return GameApp platform</returns>
        private GamePlatform getTargetPlatform()
        {
            string url = "VersionCode";
            string[] strs = ((TextAsset)Resources.Load(url)).text.Split(':');
            string targetStr = strs[0];
            string[] names = Enum.GetNames(typeof(GamePlatform));
            for (int n = 0; n < names.Length; n++)
            {
                if (names[n] == targetStr)
                {
                    // GetNames lists names in order of value, and the position n is cast straight
                    // to the enum; an unknown name falls back to Win32.
                    return (GamePlatform)n;
                }
            }
            return GamePlatform.Win32;
        }

        protected override void OnComplete(object param = null)
        {
            // The boxed platform value is unboxed as an int and stored before the base call starts
            // the next stage.
            int platformCode = (int)param;
            GameSettings.RunPlatform = (GamePlatform)platformCode;
            base.OnComplete(param);
        }
    }
}
