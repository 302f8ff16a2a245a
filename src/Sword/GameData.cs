/*
 * Declares model, controller and config interfaces, each requiring only a parameterless Init.
 */
namespace Sword
{
    public interface IModel
    {
        void Init();
    }

    public interface IController
    {
        void Init();
    }

    public interface IConfig
    {
        void Init();
    }
}
