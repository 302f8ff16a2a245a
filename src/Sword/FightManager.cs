/*
 * Shared fight helpers: a lazily created "Fight" parent object for cloned prefabs, plus rules that
 * decide whether something can be attacked and that convert building coordinates between the inner
 * and outer city maps. Most rules read FightModel.CurrentType and FunctionConfig.IsNewRally, so
 * their results change with the current login map. Under IsNewRally the two maps share one
 * coordinate space, and the converters return points unchanged.
 */
using UnityEngine;
using DG.Tweening;

namespace Sword
{
    class FightManager : Singleton<FightManager>
    {
        public static GameObject root;

        /// <summary>
        /// The two map sizes are used only by the coordinate converters; half their difference is
        /// the offset between the inner and outer maps.
        /// </summary>
        public static int OutSizeMax = 150; //外城大小

        public static int InnerSizeMax = 70; //内城大小

        public static GameObject ClonePrefab(Object prefab)
        {

            // Unity's overloaded == also treats a destroyed root as null, so a new root is made
            // after it has been destroyed. The first call needs a GameObject named "Scene", or the
            // .transform access throws.
            if (root == null)
            {
                root = new GameObject();
                root.name = "Fight";
                root.transform.parent = GameObject.Find("Scene").transform;
            }

            GameObject go = AssetManager.Clone(prefab);
            go.transform.parent = root.transform;
            return go;

        }

        public bool IsCanAttackByBuilding(FightBuilding build)
        {
            // An UnFightBuilding is never attackable; a login type other than inner or outer skips
            // the region check.
            if (build is UnFightBuilding)
            {
                return false;
            }

            if (FunctionConfig.IsNewRally)
            {
                switch (FightModel.Instance.CurrentType)
                {
                    case LoginType.LoginInner:
                        if (!Map.InInSide(build.Coor))
                            return false;
                        break;
                    case LoginType.LoginOuter:
                        if (!Map.InOutSide(build.Coor))
                            return false;
                        break;
                }
            }

            return true;
        }

        public bool IsOutSizeBuilding(string type)
        {
            if (BuildingInfo.IsOuterBuilding(type))
            {
                return true;
            }

            return false;
        }

        public bool IsInnerBuilding(string type)
        {
            return false;
        }


        //转换函数
        public Int2 ParseOutPointByInnerPoint(int x, int y)
        {
            //外城建筑坐标 = 内城建筑坐标 + 外城占用的坐标 -  内城占用坐标 / 2
            if (FunctionConfig.IsNewRally)
                return new Int2(x, y);

            // Example: (150 - 70) / 2 = 40, so inner point (10, 20) maps to outer point (50, 60).
            x += (OutSizeMax - InnerSizeMax) / 2;
            y += (OutSizeMax - InnerSizeMax) / 2;
            return new Int2(x, y);
        }


        public Int2 ParseInnerPointByOutPoint(int x, int y)
        {
            //内城建筑坐标 = 外城建筑坐标  +  内城占用坐标  -  外城占用的坐标 / 2
            if (FunctionConfig.IsNewRally)
                return new Int2(x, y);

            // Example: (0 - 150 + 70) / 2 = -40, which reverses the inner-to-outer shift, so outer
            // (50, 60) returns to inner (10, 20).
            x += (0 - OutSizeMax + InnerSizeMax) / 2;
            y += (0 - OutSizeMax + InnerSizeMax) / 2;
            return new Int2(x, y);
        }

        public bool IsAttackSolider(Side side)
        {
            // Only a PvP fight on the inner map returns false; every other case returns true.
            if (FightCtrl.fightType == FightCtrl.FightType.PvpFight)
            {

                if (FightModel.Instance.CurrentType == LoginType.LoginInner)
                {
                    return false;
                }
                else if (FightModel.Instance.CurrentType == LoginType.LoginOuter)
                {
                    return true;
                }
            }
            return true;
        }


        //清除外城数据
        public void Clear()
        {
            FightModel.Instance.CLear();
        }

        public bool IsBunker(FightUnit unit)
        {
            // This is a substring match, so any StrId that contains "b1009" counts as a bunker.
            if (unit.StrId.Contains("b1009"))
            {
                return true;
            }
            return false;
        }
    }
}
