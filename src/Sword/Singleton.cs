/*
 * Lazily creates one shared T for each type argument on first Instance access. A lock with a
 * double check makes concurrent first calls create it only once.
 */
namespace Sword
{
    public class Singleton<T> where T : new()
    {
        private static T _instance;

        protected Singleton()
        {
        }

        private static readonly object _lock = new object();

        public static bool Exists
        {
            get { return _instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            // For value types default(T) is non-null and is stored as is;
                            // reference types fall through to new T().
                            T value = default(T);
                            _instance = value != null ? value : new T();
                        }
                    }
                }
                return _instance;
            }
        }
    }

}
