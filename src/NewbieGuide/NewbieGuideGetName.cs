/*
 * Runs the nickname step. On enable, it finds the input and two buttons under this object, hooks
 * an edit filter that strips spaces, newlines and semicolons, and asks the server for a random
 * name at once. Server replies come back through the static OnClientGetNickNmae, which fills the
 * input, and OnChangeNameSuccess, which shows NextMove, hides this UI and sets IsOver to false.
 * The static fields tie these callbacks to the last enabled or awakened instance.
 */
using Sword;
using System;
using System.Collections.Generic;
using NewbieGuide;
using UnityEngine;

namespace NewbieGuide
{
    public class NewbieGuideGetName : MonoBehaviour
    {
        private static NewbieGuideGetName instance;
        public GameObject NextMove;

        /// <summary>
        /// Starts as true and becomes false only after a successful name change.
        /// </summary>
        public static bool IsOver = true;

        void Awake()
        {
            instance = this;
        }

        private static Transform myui;
        private static UIInput input;

        void OnEnable()
        {
            myui = this.transform;

            // The children nicknameinput, changenamerandon and yes must exist; otherwise FindChild
            // returns null and these lines throw.
            input = myui.FindChild("nicknameinput").GetComponent<UIInput>();
            input.onChange.Add(new EventDelegate(this, "OnNameChange"));

            UIEventListener.Get(myui.FindChild("changenamerandon").gameObject).onClick += changenamerandon_callback;
            UIEventListener.Get(myui.FindChild("yes").gameObject).onClick += changenamecertain2_callback;

            // Passing null is fine because the callback ignores its argument; it fetches a random
            // name so the input is filled on open.
            changenamerandon_callback(null);
        }

        public static void OnClientGetNickNmae(System.Object json)
        {
            // Replies that arrive before any enable are dropped.
            if (myui == null)
            {
                return;
            }
            // The reply must be a list whose first element is the name string.
            List<System.Object> resultList = (List<System.Object>)json;
            string nick = (string)resultList[0];
            input.value = nick;
        }
        public static void OnChangeNameSuccess(string name)
        {
            if (instance == null)
            {
                return;
            }
            instance.NextMove.SetActive(true);
            myui.gameObject.SetActive(false);

            IsOver = false;
        }

        private void OnNameChange()
        {
            var str = input.value;
            var newStr = string.Empty;
            for (int i = 0; i < str.Length; ++i)
            {
                // Removes ideographic spaces, ASCII spaces, newlines and semicolons; for example,
                // "a b;c" becomes "abc".
                if(str[i] == '　' || str[i] == ' ' || str[i] == '\n' || str[i] == ';')
                {
                    continue;
                }
                newStr += str[i];
            }
            input.value = newStr;
        }
        private void changenamerandon_callback(GameObject go)
        {
            TcpRpc.Call((int)CommandId.CLIENT_RESET_NICKNAME, null);
        }

        private void changenamecertain2_callback(GameObject go)
        {
            if (myui == null)
            {
                return;
            }

            string nickname = input.value;
            // Only an empty name is rejected, and because the filter strips spaces, a name made
            // only of spaces is already empty here.
            if (nickname == string.Empty)
            {
                AlertDialog.ShowDialog(null, null, "提示", "昵称不能为空!",
                              new string[] { "确定" }, AlertDialog.Style.Error);
                return;
            }

            List<System.Object> args = new List<object>();
            args.Add(nickname);

            // The result comes back asynchronously through OnChangeNameSuccess, which is the only
            // place that advances the step.
            TcpRpc.Call((int)CommandId.CLIENT_CHANGE_NICKNAME, args);
        }

    }
}
