/*
 * Base for the guide components. It holds an end callback and its argument, which EndGuide invokes
 * if one is set, plus shared helpers for tap detection, step-name matching and elapsed time.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace NewbieGuide
{
    public class NGBase : MonoBehaviour
    {

        public delegate void GuideCallback(object args);
        protected GuideCallback EndCb;
        protected object CbArgs;

        public virtual void SetEndCallback(GuideCallback cb, object args)
        {
            this.EndCb = cb;
            this.CbArgs = args;
        }

        public virtual void EndGuide()
        {
            if (EndCb != null)
            {
                EndCb(CbArgs);
            }
        }

        public static void ClearAll()
        {
            // FindObjectsOfType returns only active objects, and Destroy removes these components,
            // not their GameObjects.
            NGBase[] guides = (NGBase[])FindObjectsOfType(typeof(NGBase));
            foreach (NGBase guide in guides)
            {
                GameObject.Destroy(guide);
            }
        }

        //input -----------------------

        protected bool HaveTapEvent()
        {
            // Counts as a tap when the first touch ends or the left mouse button is released this
            // frame.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    return true;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                return true;
            }
            return false;
        }

        public static bool IsSmallStep(string name)
        {
            if (string.IsNullOrEmpty(name)) 
            {
                return false;
            }
            // The pattern is unanchored, so any name containing it matches: "guide_s3_12" is a
            // small step, but "s3" is not.
            Match p = Regex.Match(name, @"s[0-9]+_[0-9]+");
            return p.Success;
        }

        public static int GetStepTime()
        {
            // Truncated to whole seconds, so 12.9 becomes 12.
            return (int)Time.realtimeSinceStartup;
        }

        public static void CheckLogSmallStep(string name, string key)
        {
        }
    }

}
