/*
 * Shows or hides the 3D UI root at "ALL_UI/3dUiRoot", caching it because GameObject.Find cannot
 * locate it again once inactive.
 */
using UnityEngine;
using Sword;

//3d渲染ui用一个新的root !!
class UI3D : Singleton<UI3D>
{
	private GameObject root = null;
	private string name = "ALL_UI/3dUiRoot";

	public void ShowUI()
	{

		if (root == null) 
		{
			root = GameObject.Find(name);
		}
		root.SetActive(true);
	}

	public void HideUI()
	{
		
		if (root == null) 
		{
			root = GameObject.Find(name);
		}
		root.SetActive(false);
	}
}
