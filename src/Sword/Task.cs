/*
 * Declares a plain task callback and a finish callback that receives the task.
 */
namespace Sword
{
    public delegate void TaskDelegate();

    public delegate void TaskFinish(IGameTask task);
}
