/// <summary>
/// One alliance member as the server lists it: [id, name, title, level, rank, exp, offline seconds].
/// </summary>
public class AllianceMember
{
    public int Id;
    public string Name;
    public AllianceConsts.AllianceTitle Title;
    public int Level;
    public int Rank;
    public int Exp;
    // Seconds since the member went offline; 0 means online.
    public int OfflineTime;

    public static AllianceMember FromJson(System.Collections.Generic.List<object> data)
    {
        return new AllianceMember
        {
            Id = System.Convert.ToInt32(data[0]),
            Name = data[1].ToString(),
            Title = (AllianceConsts.AllianceTitle)System.Convert.ToByte(data[2]),
            Level = System.Convert.ToInt32(data[3]),
            Rank = System.Convert.ToInt32(data[4]),
            Exp = System.Convert.ToInt32(data[5]),
            OfflineTime = data.Count > 6 ? System.Convert.ToInt32(data[6]) : 0
        };
    }
}
