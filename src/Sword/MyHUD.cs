namespace Sword
{
    using UnityEngine;
}
