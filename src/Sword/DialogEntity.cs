/*
 * Plain data for one dialog line: text, speaker name, portrait texture name and the side it
 * appears on. Its optional callback is run by DialogComp when the player moves past the line.
 */
using System;
namespace Sword
{
    public class DialogEntity
    {
        public DialogSide Side;
        public String Text;
        public String TexName;
        public String RoleName;
        public Action Callback;

        public DialogEntity(string text, string roleName, DialogSide side,string texName,Action cb)
        {
            this.Text = text;
            this.Side = side;
            this.Callback = cb;
            this.RoleName = roleName;
            this.TexName = texName;
        }

        /// <summary>
        /// Used by DialogMgr.CreateEntity with an object initializer; Callback stays null unless
        /// set afterwards.
        /// </summary>
        public DialogEntity()
        {
            
        }
    }
}
