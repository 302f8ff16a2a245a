/*
 * Exposes a building type through a property whose setter discards the assigned value, so reads
 * return only the private field.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    ///  建筑逻辑横型类（BMC）
    /// </summary>
    public class BuildingModelC : MonoBehaviour
    {
        string type;
        public string BuildingType
        {
            get { return type; }

            set { }
        }
    }
}
