/*
 * Declares DelegateUpdate, a parameterless callback that returns nothing.
 */
namespace Sword
{
    using UnityEngine;

    public delegate void DelegateUpdate();
}
