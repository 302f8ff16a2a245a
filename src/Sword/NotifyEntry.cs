namespace Sword
{
    /// <summary>
    /// A notification name with its handler, as ComNotify registers them.
    /// </summary>
    public class NotifyEntry
    {
        public enum EntryPriority
        {
            NORMAL,
            LOW,
        }

        public int Name;
        public NotifyHandler Handler;
        public EntryPriority Priority = EntryPriority.NORMAL;
    }
}
