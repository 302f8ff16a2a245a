/*
 * Holds a single global feature switch, IsNewRally, true by default.
 */
namespace Sword
{
	public class FunctionConfig
	{
		public FunctionConfig ()
		{
		}
		public static bool IsNewRally=true;
	}
}
