/*
 * Swaps the main texture of this object's material between two assigned textures. It does nothing
 * when the renderer or the chosen texture is missing.
 */
using UnityEngine;

/// <summary>
/// 建造区域根据是否允许建造控制显示
/// </summary>
public class BuildingArea : MonoBehaviour {

    public Texture2D Red;
    public Texture2D Blue;

    /// <summary>
    /// 禁止
    /// </summary>
    public void ShowBlue() {
        if (renderer == null || Blue == null)
            return;
        renderer.material.mainTexture = Blue;
    }

    /// <summary>
    /// 允许
    /// </summary>
    public void ShowRed() {
        if (renderer == null || Red == null)
            return;
        renderer.material.mainTexture = Red;
    }



}
