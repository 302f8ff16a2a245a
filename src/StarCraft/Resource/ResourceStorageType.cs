/*
 * Names three resource storage locations: the project Resources folder and two StreamingAsset
 * roots.
 */
namespace StarCraft.Resource
{
    public enum ResourceStorageType
    {
        /// <summary>
        /// 项目工程Resources文件夹
        /// </summary>
        Resources,
        DataPath_StreamingAsset,
        PersistentDataPath_StreamingAsset
    }
}
