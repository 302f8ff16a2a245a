/*
 * Tracks deployed soldiers per type in a static table. AddDeploy adds to that table and asks the
 * most recently awoken instance to check it. Once deployType reaches needAmount, that instance
 * activates toActive, deactivates toUnactive and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NewbieGuide
{
    public class NGDeployActive : NGBase
    {
        public static Dictionary<string, int> deployTable;
        public GameObject toActive;
        public GameObject toUnactive;
        public string deployType = "s401";
        public int needAmount = 3;

        private static NGDeployActive mInstance;

        void Awake()
        {
            mInstance = this;
        }
        void OnEnable()
        {
            // Enabling resets the counts, so only deploys made after this point count.
            deployTable = new Dictionary<string, int>();
        }
        public static void AddDeploy(string type, int amount)
        {
            int needAmout = 0;
            if (deployTable == null)
            {
                deployTable = new Dictionary<string, int>();
            }
            // A missing type leaves needAmout at 0, so the first call for a type stores amount
            // itself.
            deployTable.TryGetValue(type, out needAmout);
            needAmout += amount;
            deployTable[type] = needAmout;

            if (mInstance != null)
            {
                mInstance.CheckDeploy();
            }
        }
        void CheckDeploy()
        {
            if (deployTable == null)
            {
                return;
            }
            if (!deployTable.ContainsKey(deployType))
            {
                return;
            }
            int amount = deployTable[deployType];
            if (amount < needAmount)
            {
                return;
            }
            UtilUnity.ActiveObject(toActive, true);
            UtilUnity.ActiveObject(toUnactive, false);
            // Once destroyed, mInstance compares equal to null through Unity's check, so later
            // AddDeploy calls only update the counts.
            Destroy(this);
        }
    }
}
