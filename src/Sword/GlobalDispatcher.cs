namespace Sword
{
    /// <summary>
    /// Notifications between the game's own parts (views, models, controllers).
    /// </summary>
    public class GlobalDispatcher : NotifyDispatcher
    {
        private static readonly GlobalDispatcher _instance = new GlobalDispatcher();

        public static GlobalDispatcher Instance
        {
            get { return _instance; }
        }
    }
}
