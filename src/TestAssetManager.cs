/*
 * On Start, loads the asset named "New Prefab" through AssetManager and clones it once.
 */
using UnityEngine;

public class TestAssetManager : MonoBehaviour
{
    public GameObject cube;
	// Use this for initialization
	void Start ()
	{
        var asset = AssetManager.GetAsset("New Prefab");
        AssetManager.Clone(asset);
	}
}
