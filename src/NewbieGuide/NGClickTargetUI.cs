/*
 * Counts clicks on TargetUI. Once ClickTime is reached, it removes the click listener component,
 * switches every ActiveTarget on and switches every UnActiveTarget off.
 */
using UnityEngine;

namespace NewbieGuide
{
    public class NGClickTargetUI : MonoBehaviour
    {
        public GameObject TargetUI;
        public GameObject[] ActiveTarget;
        public GameObject[] UnActiveTarget;
        public int ClickTime = 1;
        private int timeCount = 0;

        void OnEnable()
        {
            // With ClickTime 3, the third click triggers the switch; timeCount is kept across
            // re-enables.
            UIEventListener.Get(TargetUI).onClick += OnTap;
        }
        void OnTap(GameObject go)
        {
            timeCount++;
            if (timeCount >= ClickTime)
            {
                Destroy(TargetUI.GetComponent<UIEventListener>());

                for (int i = 0; i < ActiveTarget.Length; i++)
                {
                    ActiveTarget[i].SetActive(true);
                }
                for (int j = 0; j < UnActiveTarget.Length; j++)
                {
                    UnActiveTarget[j].SetActive(false);
                }
            }
        }
    }
}
