using UnityEngine;
using Data;

/// <summary>
/// Empty component with no members.
/// </summary>
public class MissionCtrl : MonoBehaviour
{
}
