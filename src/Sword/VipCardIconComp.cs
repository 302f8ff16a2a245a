/*
 * The write-only Num property puts a number into the assigned label's text.
 */
using UnityEngine;
namespace Sword
{
    public class VipCardIconComp : MonoBehaviour 
    {

        public UILabel LblNum;

        public int Num { set { LblNum.text = value.ToString(); } }


    }
}
