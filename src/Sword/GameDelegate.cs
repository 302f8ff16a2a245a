/*
 * Declares notification callbacks: one takes an int name and an argument object, the other takes
 * an int type.
 */
namespace Sword
{
    public delegate void NotifyHandler(int notifyName, object args);

    public delegate void NotifyEvent(int type);
}
