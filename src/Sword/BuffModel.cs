/*
 * Stores active buffs grouped by their config type. GetBuffData replaces everything from a server
 * list whose entries are [id, targetId, time, addValue]. Each buff's type is read from the item
 * config, and a type of 10 also copies its time into UserData.Protecttime. GetBuffByTpye returns
 * the first buff of a type whose time is later than the server time, optionally limited to one
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Sword
{
    public class BuffModel : Singleton<BuffModel>
    {
        public Dictionary<int, List<BuffInfo>> BuffInfoDic = new Dictionary<int, List<BuffInfo>>();

        public void GetBuffData(object p)
        {
            List<object> list = p as List<object>;

            // Clearing happens before the empty check, so an empty list leaves no buffs stored.
            ClearBuffData();

            if (list.Count <= 0) { return; }

            foreach (var item in list)
            {
                List<object> buff = item as List<object>;
                BuffInfo info = fillData(buff);
                // BuffType reads the item config, so every buff id must exist in the Item table.
                int type = info.BuffType;

                if (!BuffInfoDic.ContainsKey(type))
                {
                    List<BuffInfo> newlist = new List<BuffInfo>();
                    BuffInfoDic.Add(type, newlist);
                }

                // Buffs of the same type keep server order, which decides which one GetBuffByTpye
                // finds first.
                BuffInfoDic[type].Add(info);

                DealBuffShow(info);
            }
        }

        private BuffInfo fillData(List<object> buff)
        {
            return new BuffInfo()
            {
                id = buff[0].ToString(),
                targetId = buff[1].ToString(),
                time = Util.ToInt(buff[2]),
                addValue = buff[3].ToString(),
            };
        }

        private void CheckBuffTime(object param)
        {

        }

        private void DealBuffShow(BuffInfo buffInfo) 
        {
            switch (buffInfo.BuffType)
            {
                case 10:
                    {
                        // Type 10 sets the protection time from the buff's time value.
                        Singleton<UserData>.Instance.Protecttime = buffInfo.time;

                        Debug.LogError("Protecttime " + buffInfo.time);
                    }
                    break;
                case 11:
                    break;
                default:
                    break;
            }
        }

        public BuffInfo GetBuffByTpye(PropsType Bufftype, string targetId = null)
        {
            int intBuffType = (int)Bufftype;
            if (BuffInfoDic.ContainsKey(intBuffType))
            {
                List<BuffInfo> lists = BuffInfoDic[intBuffType];
                foreach (var item in lists)
                {
                    // A null targetId matches buffs for any target.
                    if (targetId != null && targetId != item.targetId)
                    {
                        continue;
                    }
                    else
                    {
                        // time acts as an expiry compared with server time. For example, a time of
                        // 1000 is returned at server time 900 but skipped at 1000.
                        if (item.time > TimeManager.GetServerTime())
                        {
                            return item;
                        }
                        else { continue; }
                    }

                }
                return null;
            }

            return null;
        }
        public void ClearBuffData()
        {
            BuffInfoDic.Clear();
        }
    }
}
