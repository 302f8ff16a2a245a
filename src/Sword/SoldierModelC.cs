/*
 * Shows a 3D soldier model under this object. Setting SoldierType to a new non-null value destroys
 * the old model and loads the Role prefab named by that type's level-1 icon. It puts the model on
 * the UI_0 layer and parents it here with a per-type position, scale and rotation. It then
 * activates every mesh child.
 */
using UnityEngine;
namespace Sword
{
    public class SoldierModelC : MonoBehaviour
    {
        private string soldierType;
        private GameObject model;

        public string SoldierType
        {
            get { return soldierType; }
            set
            {
                if(value == null)
                {
                    return;
                }

                // Setting the same type again skips reloading the model.
                if(soldierType == value)
                {
                    return;
                }
                soldierType = value;

                // On the first assignment model is still null.
                GameObject.Destroy(model);

                string modelName = ArmyNatureInfo.GetIcon(soldierType.GetIdFromTypeLevel(1));
                GameObject prefab = UIManager.GetUIPrefab(string.Format("Role/{0}", modelName));
                GameObject go = AssetManager.Clone(prefab);

                // The layer is set on the whole hierarchy so that every part renders on the UI_0
                // layer.
                UtilUnity.SetLayerRecursive(go.transform, LayerMask.NameToLayer("UI_0"));

                go.transform.parent = transform;
                go.transform.localPosition = SoldierBuildInfo.GetModelPos(soldierType);
                go.transform.localScale = SoldierBuildInfo.GetModelScale(soldierType);
                go.transform.localRotation = SoldierBuildInfo.GetModelRot(soldierType);
                model = go;

                // Passing true includes inactive children, so meshes that start disabled are
                // switched on too.
                MeshRenderer[] rs = go.GetComponentsInChildren<MeshRenderer>(true);
                for(int i = 0; i < rs.Length; i++)
                {
                    rs[i].gameObject.SetActive(true);
                }
            }
        }
    }
}
