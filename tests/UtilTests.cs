/*
 * Checks that UtilList reads typed items from a reply list by index, and that it gives a default
 * past the end or on a null list.
 */
using System.Collections.Generic;
using Xunit;

// Server replies arrive as JSON lists; controllers read them through UtilList.
public class UtilListTests
{
    [Fact]
    public void ReadsAnItemAndGivesADefaultPastTheEnd()
    {
        List<object> reply = new List<object> { 7L, new List<object> { "a" }, "x" };
        Assert.Equal(7, UtilList.ToInt(reply, 0));
        Assert.Equal("a", UtilList.ToString(UtilList.ToList(reply, 1), 0));
        // Index 3 is past the end, so the result is 0 rather than an exception.
        Assert.Equal(0, UtilList.ToInt(reply, 3));
        Assert.Null(UtilList.ToList(reply, 5));
        Assert.Equal(string.Empty, UtilList.ToString(null, 0));
    }
}
