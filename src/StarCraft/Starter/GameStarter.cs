/*
 * Runs the startup sequence as a chain of stage components: each stage is created on its own child
 * object, and its completion callback creates the next one, passing along whatever parameter the
 * stage completed with. After the last stage it disables itself and dispatches the resource-finish
 * event. OnGUI shows the version codes and platform throughout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using StarCraft.Version;
using Sword;
namespace StarCraft.Starter
{
    public class GameStarter : MonoBehaviour
    {
        private int stageIndex;
        /// <summary>
        /// Names must match stage classes, since they are added by type name; the platform stage
        /// comes first because later stages build paths from the platform name.
        /// </summary>
        private List<string> stageNames = new List<string>() 
        {
            "SelectPlatformStage",
            "AddDownloadMgrStage",
            "DecompressionResourcesStage",
            "AddAssetManagerStage",
            "CompareVersionCodeStage",
            "UpdateResourcesStage"
        };

        public float Process 
        {
            get{
                // Fraction of stages started, e.g. 3 of 6 gives 0.5.
                return ((float)stageIndex) / ((float)stageNames.Count);
            }
        }

        void Awake()
        {
            stageIndex = 0;
            if (stageNames.Count == 0)
            {
                Finish();
            }
            else
            {
                this.GotoNextStage(null);
            }
        }
        void OnGUI()
        {
            var currVersionCode = VersionCode.currCode.ToString();
            var lastVersionCode = VersionCode.lastCode.ToString();
            var platform = GameSettings.RunPlatform.ToString();

            GUI.Label(new Rect(Screen.width*0.8f, Screen.height*0.75f, Screen.width*0.15f, Screen.height*0.1f), "Curr Version : " + currVersionCode);
            GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.8f, Screen.width * 0.15f, Screen.height * 0.1f), "Last Version : " + lastVersionCode);
            GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.95f, Screen.width * 0.15f, Screen.height * 0.1f), "Platform : " + platform);
        }

        public void GotoNextStage(object param)
        {
            if (stageIndex < stageNames.Count)
            {
                // The index is advanced before naming, so the first stage object is named
                // "1.SelectPlatformStage".
                string stageName = stageNames[stageIndex ++];
                GameObject stage = new GameObject(stageIndex + "." + stageName);
                stage.transform.parent = transform;
                BaseStage baseStage = stage.AddComponent(stageName) as BaseStage;
                baseStage.SetParameter(param);
                // The callback is this method, so each stage's completion starts the next;
                // BaseStage fires it at most once.
                baseStage.DesignationOnComplete(this.GotoNextStage);
            }
            else
            {
                Finish();
            }
        }

        public void Finish()
        {
            this.enabled = false;
            GlobalDispatcher.Instance.Dispatch(TaskResourceUpdate.ResourceFinish);
        }
    }
}
