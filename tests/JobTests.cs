using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Theory]
    [InlineData("It&#39;s &quot;fine&quot;", "It's \"fine\"")]
    [InlineData("Tom &amp;amp; Jerry", "Tom & Jerry")]
    [InlineData("Don#39;t", "Don't")]
    [InlineData("â€œHiâ€\u009D â€“ itâ€™s", "“Hi” – it’s")]
    [InlineData("", "")]
    public void DecodesDatabaseText(string raw, string expected)
    {
        Assert.Equal(expected, DatabaseTextDecoder.Decode(raw));
    }
}
