/*
 * Singleton exposing CheckAddFightDefense, which accepts a task id and performs no work.
 */
using UnityEngine;
using Sword;

namespace Sword
{
    /// <summary>
    /// 飞机炮
    /// </summary>
    class FightDefenseController : Singleton<FightDefenseController>
    {
        public void CheckAddFightDefense(string taskId)
        {
        }
    }
}
