/*
 * Plain data for one guide step: what to point at (a hierarchy path, a building type or a
 * coordinate), the finger's direction and offset, the highlight size, and whether the finger still
 * has to animate.
 */
namespace Sword
{
    using UnityEngine;
    using System;

public class GuideNodeEntity
    {
        public String Path;
        public NodeDirection Direction;
        public Vector3 OffsetPos;
        public Vector3 Coor;
        public NodeType Type;
        public Int2 Size;
        public bool IsNeedChangeParent;
        /// <summary>
        /// Starts true; FingerAnim clears it, so in non-swallow mode the finger animates only once
        /// for each node.
        /// </summary>
        public bool IsNeedMove = true;

        public override string ToString()
        {
            return Util.GetLog(Path , Direction , OffsetPos, Type);
        }
    }
}
