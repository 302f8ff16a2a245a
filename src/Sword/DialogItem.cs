/*
 * One side of the dialog panel: a typewriter-animated text label, speaker name and portrait, shown
 * or hidden through an Animator bool. SetWith releases the previous portrait, sets the text and
 * loads the new portrait, retaining it until the next SetWith. IsFinish compares the label's
 * current text with the full content, so DialogComp can either complete the typing with SetFinish
 * or move on.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Sword
{
    public class DialogItem : MonoBehaviour
    {
        public UITexture TexRole;
        public UILabel LblText;
        public Animator animator;
        public UILabel LblName;
        public TypewriterEffect Typewritter;
        private string content;
        private Texture curTexture;



        public void Awake()
        {
            // The cursor clone and the per-character sound hook are set up once per item.
            Typewritter.SetCursor(GameObjectUtil.Clone(AssetManager.GetPrefab("UI/Common/cursor.prefab"),null)) ;
            Typewritter.actionPlayAudio = () =>
            {
                AudioManager.PlayOnce("m200");
            };
        }
        //对话播放状态
        public bool IsFinish()
        {
            //对话播放完成 return true
            if (LblText.text.Equals(content))
            {
                return true;
            }

            //对话播放未完成 return false
            return false;
        }

        //如果点击对话框对话没播完 强制显示全部对话
        public void SetFinish()
        {
            // Typing is stopped first, then the full text is assigned and the cursor moved to its
            // end.
            Typewritter.Finish();
            LblText.text = content;
            Typewritter.SetCursorPos();
        }

        public void SetText(string txt)
        {
            // content keeps the full line; IsFinish compares the label against it while typing is
            // in progress.
            content = txt;
            LblText.text = txt;
            LblText.gameObject.SetActive(false);
            Typewritter.SetText(txt);
            LblText.gameObject.SetActive(true);
        }

        public void SetWith(DialogEntity entity)
        {
            // Pairs with the Retain below, so each loaded portrait is held once and released on
            // replacement.
            if (curTexture != null)
            {
                GameObjectUtil.Release(curTexture);
                curTexture = null;
                TexRole.mainTexture = null;
            }
            
            SetText(entity.Text);
            // With no TexName no portrait is assigned.
            if (!Util.IsNullOrEmpty(entity.TexName))
            {           
                // Example: TexName "hero" loads "UI/Texture/hero.png".
                curTexture = AssetManager.GetAsset(string.Format("UI/Texture/{0}.png", entity.TexName)) as Texture;

                TexRole.mainTexture = curTexture;
                GameObjectUtil.Retain(curTexture);
            }
            

            LblName.text = entity.RoleName;
        }

        public void Show(bool isShow)
        {
           // Drives the Animator's "IsShow" bool; the controller decides how the side appears or
           // leaves.
           animator.SetBool("IsShow", isShow);
        }
    }
}
