/*
 * Keeps a list of notification entries and adds or removes all of them on the global dispatcher at
 * once, so an owner can switch its listeners on when it opens and off when it closes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    public class ComNotify
    {
        private List<NotifyEntry> _listNotification = new List<NotifyEntry>();

        /// <summary>
        /// Entries added after this call stay unregistered until it runs again.
        /// </summary>
        public void RegistNotification()
        {
            foreach (var item in _listNotification)
            {
                GlobalDispatcher.Instance.AddListener(item.Name, item.Handler, NotifyEntry.EntryPriority.NORMAL);
            }
        }

        public void UnregistNotification()
        {
            foreach (var item in _listNotification)
            {
                GlobalDispatcher.Instance.RemoveListener(item.Name, item.Handler);
            }
        }

        public void AddNotifyEntry(NotifyEntry entry)
        {
            _listNotification.Add(entry);
        }
    }
}
