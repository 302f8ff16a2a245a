using Sword;
using DTO;
using SBC;
using UnityEngine;

/// <summary>
/// Holds only an empty SCUpdate.
/// </summary>
public class Unit 
{
    private void SCUpdate()
    {
    } 
}
