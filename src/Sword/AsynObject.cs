/*
 * Declares a poolable-object contract with Reset and Remove, plus a callback that takes one
 * object.
 */
namespace Sword
{
    public interface IPoolableObject
    {
        void Reset();
        void Remove();
    }

    public delegate void InvokerHandler(object obj);
}
