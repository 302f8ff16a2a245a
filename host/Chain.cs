// Follows the start chain for the console: the game destroys each task of TaskManager's chain once it is
// complete, so a task that has gone from ScriptContainer has finished.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Chain
    {
        static readonly List<Sword.IGameTask> seen = new List<Sword.IGameTask>();

        /// <summary>The names of the tasks finished since the last call, in order.</summary>
        public static List<string> Finished()
        {
            List<string> done = new List<string>();
            foreach (Sword.IGameTask task in seen.ToArray())
            {
                if (task == null)
                {
                    done.Add(task.GetType().Name);
                    seen.Remove(task);
                }
            }
            GameObject container = GameObject.Find("ScriptContainer");
            if (container != null)
            {
                foreach (Sword.IGameTask task in container.GetComponents<Sword.IGameTask>())
                {
                    if (!seen.Contains(task))
                        seen.Add(task);
                }
            }
            return done;
        }
    }
}
