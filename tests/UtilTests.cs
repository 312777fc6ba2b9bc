/*
 * Checks the Util helpers against fixed examples: time text, number words, cut text, compass
 * headings and a launch velocity that lands on its target.
 */
using UnityEngine;
using Xunit;

public class UtilTests
{
    [Theory]
    [InlineData(5, "0:05")]
    [InlineData(65, "1:05")]
    [InlineData(3725, "1:02:05")]
    public void SecondsToTime(int seconds, string text) => Assert.Equal(text, Util.secondsToTime(seconds));

    [Theory]
    [InlineData(0, "zero")]
    [InlineData(14, "fourteen")]
    [InlineData(18, "eighteen")]
    [InlineData(47, "forty-seven")]
    [InlineData(305, "three hundred and five")]
    [InlineData(2000, "two thousand ")]
    [InlineData(1234567, "one million two hundred and thirty-four thousand five hundred and sixty-seven")]
    [InlineData(999999999, "nine hundred and ninety-nine million nine hundred and ninety-nine thousand nine hundred and ninety-nine")]
    [InlineData(-5, null)]
    public void IntToWords(int number, string words) => Assert.Equal(words, Util.intToWords(number));

    [Fact]
    public void EllipsizeCutsOnlyLongText()
    {
        // Text longer than the limit keeps its first three characters plus "..."; text exactly at
        // the limit is returned as is.
        Assert.Equal("foo...", Util.Ellipsize("football", 3));
        Assert.Equal("ball", Util.Ellipsize("ball", 4));
    }

    [Fact]
    public void HeadingsRunClockwiseFromForward()
    {
        // Degrees run clockwise from +y. The single-vector form reads x and z, so (-1, ·, -1) is
        // 225.
        Assert.Equal(0, Util.getDirection(Vector2.zero, new Vector2(0, 5)), 3);
        Assert.Equal(90, Util.getDirection(Vector2.zero, new Vector2(5, 0)), 3);
        Assert.Equal(270, Util.getDirection(new Vector2(1, 1), new Vector2(-4, 1)), 3);
        Assert.Equal(225, Util.getDirection(new Vector3(-1, 7, -1)), 3);
    }

    [Fact]
    public void BallisticVelocityLandsOnTheTarget()
    {
        // The target is 20 units ahead on level ground, and v.y equals v.z. Over a flight time of
        // 2·v.y/g, the horizontal speed covers those 20 units.
        Vector3 v = Util.BallisticVel(new Vector3(1, 0, 1), new Vector3(1, 0, 21));
        Assert.Equal(v.y, v.z, 3);
        float flight = 2 * v.y / Physics.gravity.magnitude;
        Assert.Equal(20, v.z * flight, 2);
    }
}
