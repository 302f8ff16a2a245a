/*
 * Static helpers for finding, creating and removing NGUI objects under named UI roots. Prefabs are
 * loaded through AssetManager by their path plus ".prefab" and then cloned. Each clone goes either
 * below /ALL_UI/UIRoot through GetUITransform, whose root is cached, or below a root that
 * GetRootPath picks from the path. The GetOrCreateUI variants return an existing child by name and
 * instantiate only when it is absent.
 */
using UnityEngine;
using System.Collections;
using Sword;

public class UIManager : MonoBehaviour
{
	private static Transform rootTransform = null;

	public const string PATH_UI_CAMERA = "/ALL_UI/UIRoot/Camera";
	public const string PATH_UI_STRETCH_PANEL = UIPath.PATH_STRETCH_PANEL;
	public const string ROOT_STRETCH_PANEL = UIPath.PATH_STRETCH_PANEL;
	
	public static GameObject GetUIPrefab(string prefabPath)
	{
		string pathWithExtension = string.Format("{0:s}.prefab", prefabPath);
		GameObject tr = AssetManager.GetAsset(pathWithExtension) as GameObject;
		
		return tr;
	}
	
	/// <summary>
	/// Logs every call and converts the path with UtilString.GetChildPath, then searches under the
	/// cached UIRoot; an empty path or a missing root gives null.
	/// </summary>
	public static Transform GetUITransform(string path)
	{
		UtilLog.LogNormal("GetUITransform " + path);
		if(string.IsNullOrEmpty(path))
		{
			return null;
		}
		
		path = UtilString.GetChildPath(path);
		
		// The root is looked up once and kept in a static field for later calls.
		if(rootTransform == null)
		{
			GameObject go = GameObject.Find("/ALL_UI/UIRoot");
			if(go == null)
			{
				UtilLog.LogError("no ui root obj");
				return null;
			}
			
			rootTransform = go.transform;
		}
		return rootTransform.Find(path);
	}
	
	/// <summary>
	/// GetRootPath picks the root and Find prefixes /ALL_UI, so a path containing TopUIRoot is
	/// searched under /ALL_UI/TopUIRoot; null if that root is absent.
	/// </summary>
	public static Transform GetUITransformForAnyRoot(string path)
	{
		if(path == null)
		{
			return null;
		}
		
		string childPath = UtilString.GetChildPath(path);
		Transform tr = null;
		if(tr == null)
		{
			GameObject go = Find(GetRootPath(path));
			if(go == null)
			{
				return null;
			}
			
			tr = go.transform;
		}
		return tr.Find(childPath);
	}
	
	
	
	public static void DestroyUITransform(string fullPath)
	{
		Transform tr = GetUITransform(fullPath);
		if(!tr)
		{
			return;
		}
		
		DestoryUI(tr);
	}
	
	public static void DestoryUI(Transform tr)
	{
		if(tr==null)
		{
			return;
		}
		
		// Renaming first means later lookups by the old name no longer match this object.
		tr.name = "__DESTROYED__";
		GameObjectUtil.DestroySelf(tr.gameObject);
	}
	
	/// <summary>
	/// The checks run in order and later matches win: "TopUIRoot" also contains "UIRoot", so it
	/// ends as /TopUIRoot; a path with none of these names is returned unchanged.
	/// </summary>
	public static string GetRootPath(string path)
	{
		string rootPath = path;
		if( path.Contains("UIRoot"))
		{
			rootPath = "/UIRoot";
		}
		
		if( path.Contains("TopUIRoot"))
		{
			rootPath = "/TopUIRoot";
		}
		
		if( path.Contains("NoticeUIRoot"))
		{
			rootPath = "/NoticeUIRoot";
		}

		if( path.Contains("3dUiRoot"))
		{
			rootPath = "/3dUiRoot";
		}
		return rootPath;
	}
	
	/// <summary>
	/// Returns null and destroys the clone when the parent is missing; the clone's own local
	/// position and scale are saved before reparenting and restored after, since setting
	/// transform.parent keeps the world position.
	/// </summary>
	public static Transform InstantiateToParent(string prefabPath, string parentPath, string childName)
	{
		GameObject preObj = GetUIPrefab(prefabPath);
		
		GameObject tobj = AssetManager.Clone(preObj);			
		
		if(!tobj)
		{
			return null;
		}
				
		Transform tr = GetUITransform(parentPath);
		
		if(!tr)
		{
			UtilLog.LogError("The parent is not exits!");
			GameObject.Destroy(tobj);
			return null;
		}
		
		Vector3 v0 = tobj.transform.localPosition;
		Vector3 v1 = tobj.transform.localScale;
		tobj.transform.parent = tr;
		tobj.transform.localPosition = v0;
		tobj.transform.localScale = v1;
		tobj.name = childName;
		
		return tobj.transform;
	}
	
	public static Transform InstantiateToAnyParent(string prefabPath, string parentPath, string childName)
	{
		GameObject preObj = GetUIPrefab(prefabPath);
		
		GameObject tobj = AssetManager.Clone(preObj);			
		
		if(!tobj)
		{			
			return null;
		}
		
		Transform tr = GetUITransformForAnyRoot(parentPath);
		
		if(!tr)
		{
			if(tobj){
				GameObject.Destroy( tobj);
			}
			return null;
		}
		
		Vector3 v0 = tobj.transform.localPosition;
		Vector3 v1 = tobj.transform.localScale;
		tobj.transform.parent = tr;
		tobj.transform.localPosition = v0;
		tobj.transform.localScale = v1;
		tobj.name = childName;
		
		return tobj.transform;
	}
	
	/// <summary>
	/// The last segment of itemPath names the new item and the rest names its parent; the item is
	/// then reset to zero position and unit scale.
	/// </summary>
	public static Transform InstantiateGirdItem(string itemPath, string itemPrefabPath)
	{
		if(itemPath == null)
		{
			UtilLog.LogError("item path is null!");
			return null;
		}
			
		string  girdItemName = UtilString.GetChildName(itemPath);		
		Transform tr = InstantiateToAnyParent(itemPrefabPath, UtilString.GetParentPath(itemPath), girdItemName);		
		if(tr)
		{
			tr.localPosition = Vector3.zero;
			tr.localScale = Vector3.one;			
		}
		return tr;
	}
	
	/// <summary>
	/// Returns an existing child of that name without instantiating; null when the parent cannot be
	/// found.
	/// </summary>
	public static Transform GetOrCreateUI(string parentPath, string childName, string prefabPath)
	{
		Transform parentTr = GetUITransform(parentPath);
		if(parentTr == null)
		{
			UtilLog.LogError("no parent tr when get or create ui:" + parentPath);
			return null;
		}
		
		
		Transform tr = parentTr.Find(childName);
		
		if(tr)
		{
			return tr;
		}
		
		tr = InstantiateToParent(prefabPath, parentPath, childName);
		
		return tr;
	}
	
	public static Transform GetOrCreateUIForAnyParent(string parentPath, string childName, string prefabPath)
	{
		Transform parentTr = GetUITransformForAnyRoot(parentPath);
		if(parentTr == null)
		{
			UtilLog.LogError("no parent tr when get or create ui:" + parentPath);
			return null;
		}
		
		
		Transform tr = parentTr.Find(childName);
		
		if(tr)
		{
			return tr;
		}
		
		tr = InstantiateToAnyParent(prefabPath, parentPath, childName);
		
		return tr;
	}
	
	/// <summary>
	/// The last path segment serves as both the child name and the prefab path.
	/// </summary>
	public static Transform GetOrCreateUI(string path)
	{
		string parentPath = UtilString.GetParentPath(path);
		string childName = UtilString.GetChildName(path);
		return GetOrCreateUI(parentPath, childName, childName);
	}
	
	/// <summary>
	/// Returns a table from each child name to its found or created Transform, holding null where
	/// creation failed.
	/// </summary>
	public static Hashtable GetOrCreateUI(string parentPath, Hashtable childName2Prefabs)
	{
		Hashtable ht = new Hashtable();
		
		foreach(string childName in childName2Prefabs.Keys)
		{
			string prefab = childName2Prefabs[childName] as string;
			ht[childName] = GetOrCreateUI(parentPath, childName, prefab);
		}
		
		return ht;
	}
	
	/// <summary>
	/// A missing MainCamera counts as touched; otherwise the UI counts as touched when the hovered
	/// object is neither the main camera's object nor GalaxyCompassBtn.
	/// </summary>
	public static bool IsUITouched()
	{
		if(MainCamera.Instance == null)
		{
			return true;
		}
		
		return UICamera.hoveredObject != MainCamera.Instance.gameObject && 
				UICamera.hoveredObject.name != "GalaxyCompassBtn";
	}
	
	// Clear the unused resource in memory.
	private static void Clear()
	{
        AssetManager.ClearUnuseResouce();
		System.GC.Collect();
	}
    
    //循环利用主界面的altas，减少texture加载
    public static void ChangeAtlas(string path, UISprite sprite)
    {
        GameObject atlasObj = AssetManager.GetAsset(path) as GameObject;
        if(atlasObj != null)
        {
            GameObjectUtil.Retain(atlasObj);
            UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
            sprite.atlas = atlas;
            GameObjectUtil.Release(atlasObj);
        }
        else
        {
            UtilLog.LogNormal("atlas is null " + path);
        }
    }
    
    public static GameObject Find(string path)
    {
        string uiPath = ParseUIPath(path);
        return GameObject.Find(uiPath);
    }
    
    /// <summary>
    /// Paths already starting with /ALL_UI pass through; otherwise leading slashes are trimmed and
    /// /ALL_UI/ is prefixed, e.g. "/UIRoot" becomes "/ALL_UI/UIRoot".
    /// </summary>
    public static string ParseUIPath(string path)
    {
        if(path.StartsWith("/ALL_UI"))
        {
            return path;
        }
        return "/ALL_UI/" + path.TrimStart('/');
    }
}
