/*
 * Integer-backed enumerations for configuration: asset platforms, distribution channel codes,
 * sub-channel codes, external and internal server codes and a game code. Every value is explicit,
 * so a stored or transmitted number maps to a fixed member whatever the declaration order.
 */
namespace ConfigDef
{
    public enum AssetPlatform
    {
        Android = 0,
        IPhone = 1,
        IPad = 2,
        Test = 3,
    }

    /// <summary>
    /// Channel codes run from 1000 to 1044 with 1033 absent. A loop over that numeric range meets
    /// one undefined value, and casting 1033 yields no named member.
    /// </summary>
    public enum ChanelId
    {
        WanDouJia = 1000,
        KuaiYong = 1001,
        TongRen = 1002,
        XiaoMi = 1003,
        JiFeng = 1004,
        PP = 1005,
        DuoKu = 1006,
        UC = 1007,
        QiHoo = 1008,
        Muzhiwan = 1009,
        Lenovo = 1010,
        AiBei = 1011,
        JiYouWang = 1012,
        YouKu = 1013,
        MoJiChina = 1014,
        NDuo = 1015,
        JinLi = 1016,
        YingYongHui = 1017,
        AnZhi = 1018,
        NineOneIOS = 1019,
        NineOneAndroid = 1020,
        Itools = 1021,
        KooHoo = 1022,
        Tongbutui = 1023,
        Haima = 1024,
        AppleOfficial = 1025,
        HuaWei = 1026,
        Vivo = 1027,
        MeiZu = 1028,
        Mt17173 = 1029,
        HaoDong = 1030,
        DangLe = 1031,
        YouYi = 1032,
        AiSi = 1034,
        CoolPad = 1035,
        GuoMei = 1036,
        YouLeYuan = 1037,
        SolsaVo = 1038,
        Dev = 1039,
        Windows = 1040,
        Apple = 1041,
        AppStore = 1042,
        iOSKY = 1043,
        NDuoIOS = 1044,
    }

    /// <summary>
    /// External and internal server codes both start at 10000, so the same integer names a
    /// different server depending on which enum it is cast to.
    /// </summary>
    public enum ExternalServerId
    {
        FengCe = 10000,
        QCMoni = 10001,
        QudaoMoni = 10002,
    }

    public enum GameId
    {
        Starcraft3 = 1000,
    }

    public enum InternalServerId
    {
        NeiFu = 10000,
        CalvoNor = 10001,
        TorveDex = 10002,
        TordeNo = 10003,
    }

    /// <summary>
    /// Sub-channel codes repeat the channel names and numbers from 1000 to 1037, also without 1033,
    /// and have no members for 1038 onward.
    /// </summary>
    public enum SubChanelId
    {
        WanDouJia = 1000,
        KuaiYong = 1001,
        TongRen = 1002,
        XiaoMi = 1003,
        JiFeng = 1004,
        PP = 1005,
        DuoKu = 1006,
        UC = 1007,
        QiHoo = 1008,
        Muzhiwan = 1009,
        Lenovo = 1010,
        AiBei = 1011,
        JiYouWang = 1012,
        YouKu = 1013,
        MoJiChina = 1014,
        NDuo = 1015,
        JinLi = 1016,
        YingYongHui = 1017,
        AnZhi = 1018,
        NineOneIOS = 1019,
        NineOneAndroid = 1020,
        Itools = 1021,
        KooHoo = 1022,
        Tongbutui = 1023,
        Haima = 1024,
        AppleOfficial = 1025,
        HuaWei = 1026,
        Vivo = 1027,
        MeiZu = 1028,
        Mt17173 = 1029,
        HaoDong = 1030,
        DangLe = 1031,
        YouYi = 1032,
        AiSi = 1034,
        CoolPad = 1035,
        GuoMei = 1036,
        YouLeYuan = 1037,
    }
}
