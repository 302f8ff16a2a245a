/*
 * After each base AfterUpdate, passes color, red by default, to ho.ConstantOnImmediate.
 */
using UnityEngine;

namespace Sword
{
    public class OutlineComp : HighlightingController
    {
        public Color color = Color.red;

        protected override void AfterUpdate()
        {
            base.AfterUpdate();

            ho.ConstantOnImmediate(color);
        }
    }
}
