namespace StarCraft.Resource
{
    /// <summary>
    /// A loaded asset and the number of live users (ComRef, GameObjectUtil.Retain); when the
    /// count drops to 0 the cache marks it unused.
    /// </summary>
    public class Resource
    {
        private int refCount;

        public string Path { get; private set; }
        public UnityEngine.Object Obj { get; private set; }
        public bool IsClear { get; private set; }

        public Resource(string path, UnityEngine.Object obj)
        {
            Path = path;
            Obj = obj;
        }

        public int GetRefCount()
        {
            return refCount;
        }

        public void Retain()
        {
            refCount++;
            AssetManager.cache.Use(this);
        }

        public void Release()
        {
            refCount--;
            if (refCount <= 0)
            {
                refCount = 0;
                AssetManager.cache.Recovery(this);
            }
        }

        public void Clear()
        {
            Obj = null;
            IsClear = true;
        }
    }
}
