// Stands in for the Unity engine: no asset bundle is ever loaded here, so a bundle holds no asset.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }
	}
}
