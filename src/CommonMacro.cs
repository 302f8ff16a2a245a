/// <summary>
/// Shared game constants.
/// </summary>
public class CommonMacro
{
    public enum ResourceType
    {
        Mineral,
        Gas,
    }
}
