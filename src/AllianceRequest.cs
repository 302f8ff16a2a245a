/// <summary>
/// One join request as the server lists it: [id, name, level, jungong].
/// </summary>
public class AllianceRequest
{
    public int Id;
    public string Name;
    public int Level;
    public int Jungong;

    public static AllianceRequest FromJson(System.Collections.Generic.List<object> data)
    {
        return new AllianceRequest
        {
            Id = System.Convert.ToInt32(data[0]),
            Name = data[1].ToString(),
            Level = System.Convert.ToInt32(data[2]),
            Jungong = System.Convert.ToInt32(data[3])
        };
    }
}
