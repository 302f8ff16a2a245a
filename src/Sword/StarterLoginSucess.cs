/*
 * After login, runs RoleController.InitLoginGameData; that is its only step.
 */
namespace Sword
{
    public class StarterLoginSucess
    {
        public static void Start()
        {
            RoleController.InitLoginGameData();
        }
    }
}
