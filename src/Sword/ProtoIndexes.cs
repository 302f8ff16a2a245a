namespace Sword
{
    /// <summary>
    /// VIP request ids; each reply comes back under the same id through NetDispatcher.
    /// </summary>
    public static class ProtoIndexes
    {
        public const int VIP获取信息 = 2401;
        public const int VIP使用时效卡 = 2402;
        public const int VIP领取所有礼包 = 2403;
        public const int VIP购买礼包 = 2404;
        public const int VIP领取当日道具 = 2405;
    }
}
