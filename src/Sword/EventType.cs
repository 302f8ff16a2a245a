namespace Sword
{
    /// <summary>
    /// Named by ThirdPlatformPay's "using EventType = Sword.EventType;"; it has no values yet.
    /// </summary>
    public enum EventType
    {
    }
}
