/*
 * Uses xUnit facts to check that VersionCode.Code orders versions part by part as numbers, and
 * ignores a string that lacks three parts.
 */
using StarCraft.Version;
using Xunit;

// The version check (TaskVersion / CompareVersionCodeStage) decides an update by comparing codes.
public class VersionCodeTests
{
    [Fact]
    public void PartsCompareAsNumbersMainThenSubThenTiny()
    {
        // Parts compare as numbers, not text: main parts match, then sub part 10 beats 9, so tiny
        // parts 0 and 5 never decide.
        Assert.True(new VersionCode.Code("1.10.0") > new VersionCode.Code("1.9.5"));
        Assert.True(new VersionCode.Code("1.2.3") < new VersionCode.Code("2.0.0"));
        Assert.True(new VersionCode.Code("1.2.3") == new VersionCode.Code("1.2.3"));
        Assert.False(new VersionCode.Code("1.2.3") < new VersionCode.Code("1.2.3"));
    }

    [Fact]
    public void OnlyAThreePartVersionIsApplied()
    {
        VersionCode.Code code = new VersionCode.Code("2.3.4");
        // "5.6" has only two parts, so the earlier value must stay.
        code.SetVersionCodeByString("5.6");
        Assert.Equal("2.3.4", code.ToString());
    }
}
