/*
 * Plays queued narration texts from DramaTypeMgr one after another through a typewriter label.
 * Play activates the panel; if texts remain it hides the typewriter and a frame later pops the
 * next text into it. If the queue is empty it runs Callback and deactivates. FinishOne is the step
 * that advances: it waits 1.5 s and calls Play again.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Sword
{
    public class DramaTypeComp : MonoBehaviour
    {

        public UILabel Lbl;
        public TypewriterEffect TypeEffect;
        public Action Callback;


        public void Awake()
        {
            TypeEffect.SetCursor(GameObjectUtil.Clone(AssetManager.GetPrefab("UI/Common/cursor.prefab"), null));
            TypeEffect.actionPlayAudio = () =>
            {
                AudioManager.PlayOnce("m200");
            };
        }

        public void Play()
        {
            gameObject.SetActive(true);

            // An empty queue ends the sequence at once, including on the first Play.
            if (Singleton<DramaTypeMgr>.Instance.Count == 0)
            {
                Finish();
            }
            else
            {
                TypeEffect.gameObject.SetActive(false);
                StartCoroutine(Next());
            }
        }

        IEnumerator Next()
        {
            // The text is popped a frame after Play, with the typewriter object inactive until
            // then.
            yield return null;
            string txt = Singleton<DramaTypeMgr>.Instance.PopText();
            TypeEffect.SetText(txt);
            TypeEffect.gameObject.SetActive(true);

        }

        public void FinishOne()
        {

            StartCoroutine(DelayNext());
        }
        public IEnumerator DelayNext()
        {
            yield return new WaitForSeconds(1.5f);
            Play();
        }

        /// <summary>
        /// Callback is not cleared, so it runs on every finish until SetCallback replaces it.
        /// </summary>
        public void Finish()
        {
            if (Callback != null)
            {
                Callback();
            }
            gameObject.SetActive(false);
        }
    }
}
