/*
 * Declares a plain class with only an empty private update method.
 */
using Sword;
using UnityEngine;

public class Unit 
{
    private void SCUpdate()
    {
    } 
}
