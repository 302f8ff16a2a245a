/*
 * Touch clones the effect prefab under the UI camera and places it at the tapped screen point
 * converted to world space, but at the camera's own depth. It destroys the effect after
 * EFFECT_TIME seconds, and does nothing if the prefab or the camera cannot be found.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Plays a short effect where the screen is tapped, in front of the UI camera.
    /// </summary>
    public class TouchEffectComp : SingletonMonoBehaviour<TouchEffectComp>
    {
        public const string EFFECT_PATH = "Effect/UI/TouchEffect.prefab";
        public const float EFFECT_TIME = 1f;

        public void Touch(Vector3 screenPos)
        {
            GameObject prefab = AssetManager.GetPrefab(EFFECT_PATH);
            Transform cameraTr = UIManager.GetUITransform(UIManager.PATH_UI_CAMERA);
            if (prefab == null || cameraTr == null)
            {
                return;
            }
            GameObject effect = AssetManager.Clone(prefab);
            effect.transform.parent = cameraTr;
            Vector3 pos = cameraTr.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
            effect.transform.position = new Vector3(pos.x, pos.y, cameraTr.position.z);
            Destroy(effect, EFFECT_TIME);
        }
    }
}
