/*
 * Declares an empty class deriving from UnityEngine.Object.
 */
using UnityEngine;
using System;
using Sword;

public class MassPointCtrl : UnityEngine.Object
{
}
