/// <summary>
/// Dictionary key names for user-data payloads, plus the USER_DATA event id, which is the hash of a
/// string computed when the type is initialized.
/// </summary>
public class UserDataConsts
{
    public const string EXTRA_CASH = "extra_cash";
    public const string EXTRA_MINE = "extra_mine";
    public const string EXTRA_DARK = "extra_dark";
    public const string GOLD = "gold" ;
    public const string EXP = "exp";
    public const string NICKNAME = "nickname";
    public const string BUILDING_LIST = "bldlist";
    public const string HOME_KEY = "m_city_k";
    public const string JUNGONG = "jungong";

    public static int USER_DATA = "user_data".GetHashCode();
}
