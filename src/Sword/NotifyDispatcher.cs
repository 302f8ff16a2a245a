using System.Collections.Generic;

namespace Sword
{
    /// <summary>
    /// Handlers keyed by notification name; NORMAL handlers run before LOW ones, each group in the
    /// order added. A handler added twice for the same name is kept once.
    /// </summary>
    public class NotifyDispatcher
    {
        private Dictionary<int, List<NotifyEntry>> _listeners = new Dictionary<int, List<NotifyEntry>>();

        public void AddListener(int name, NotifyHandler handler, NotifyEntry.EntryPriority priority = NotifyEntry.EntryPriority.NORMAL)
        {
            List<NotifyEntry> list;
            if (!_listeners.TryGetValue(name, out list))
            {
                list = new List<NotifyEntry>();
                _listeners[name] = list;
            }
            if (list.Exists(e => e.Handler == handler))
            {
                return;
            }
            int index = list.FindIndex(e => e.Priority > priority);
            NotifyEntry entry = new NotifyEntry { Name = name, Handler = handler, Priority = priority };
            if (index < 0)
            {
                list.Add(entry);
            }
            else
            {
                list.Insert(index, entry);
            }
        }

        public void RemoveListener(int name, NotifyHandler handler)
        {
            List<NotifyEntry> list;
            if (_listeners.TryGetValue(name, out list))
            {
                list.RemoveAll(e => e.Handler == handler);
            }
        }

        /// <summary>
        /// Runs over a copy, so handlers may add or remove listeners while it runs.
        /// </summary>
        public void Dispatch(int name, object args = null)
        {
            List<NotifyEntry> list;
            if (!_listeners.TryGetValue(name, out list) || list.Count == 0)
            {
                return;
            }
            foreach (NotifyEntry entry in list.ToArray())
            {
                entry.Handler(name, args);
            }
        }
    }
}
