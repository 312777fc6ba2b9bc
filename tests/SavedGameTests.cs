/*
 * Stats and stars written through GameLoadSave before Quit are read back after Engine.Restart:
 * record 3 keeps Brian, strength 2, exp 25, rank 2 and index 2's three stars.
 */
using UnityEngine;
using Xunit;

public class SavedGameTests
{
    [Fact]
    public void RecordsAndStarsSurviveARestart()
    {
        var play = new Play();
        GameLoadSave.setStrength(3, 2);
        GameLoadSave.setExp(3, 25);
        GameLoadSave.setStars(2, 3);
        play.Host.Quit();

        Engine.Restart();

        Assert.Equal(new[] { "Brian", "2", "0", "0", "25" }, GameLoadSave.getAllStats(3));
        Assert.Equal(2, GameLoadSave.getRank(3));
        Assert.Equal(3, GameLoadSave.getStars(2));
    }
}
