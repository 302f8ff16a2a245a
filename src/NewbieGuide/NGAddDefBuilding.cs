/*
 * Each time the object is enabled, waits Delay seconds and then asks NewbieFight to add one
 * defense building. Its type and level are split from BuildId, and its coordinate comes from
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGAddDefBuilding : MonoBehaviour 
    {
        public float Delay = 0f;
        public string BuildId = "b1016_01";
        public Vector2 position = Vector2.zero;
        /// <summary>
        /// Shared by all instances, so each building gets a distinct id such as
        /// "ForceAddBuilding_0", then "ForceAddBuilding_1".
        /// </summary>
        static int buildIndex = 0;

        void OnEnable()
        {
            StartCoroutine(AddBuild());
        }

        IEnumerator AddBuild()
        {
            yield return new WaitForSeconds(Delay);
            string uniqId = "ForceAddBuilding_" + buildIndex;
            buildIndex++;
            string type = UtilString.GetTypeFromId(this.BuildId);
            int level = UtilString.GetLevelFromId(this.BuildId);
            Int2 coor = Int2.FromVector2(position);
            NewbieFight.Instance.AddDefenseBuilding(uniqId, type, level, coor);
        }
    }
}
