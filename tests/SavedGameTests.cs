using System.IO;
using UnityEngine;
using Xunit;

public class SavedGameTests
{
    [Fact]
    public void PlayerRecordSurvivesARestart()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Engine.Restart();
        GameLoadSave.getName(3);
        GameLoadSave.setStrength(3, 2);
        GameLoadSave.setExp(3, 25);
        GameLoadSave.saveAll();

        Engine.Restart();

        Assert.Equal(new[] { "Brian", "2", "0", "0", "25" }, GameLoadSave.getAllStats(3));
        Assert.Equal(2, GameLoadSave.getRank(3));
    }
}
