/// <summary>
/// One task of the event. Every set clamps Current to at most Total, and IsFinish holds when
/// Current equals Total, including when both are 0.
/// </summary>
public class SevenDaysEventItem
{
    public int Id { get; set; }
    public string Desc { get; set; }
    public int Total { get; set; }
    private int current;
    public int Current
    {
        get
        {
            return current;
        }
        set
        {
            current = value;
            if(current > Total)
            {
                current = Total;
            }
        }
    }

    public bool IsFinish { get { return Total == Current; } }
    public object GoAction { get; set; }
}
