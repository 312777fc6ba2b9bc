/*
 * Checks that setting up level index 0 fills the settings component from two text resources. The
 * team file splits on colons into a team name, eleven comma-separated players, a time and a start
 * position. The description file must equal the title and description joined by a colon.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelDataTests
{
    [Fact]
    public void LevelOneIsReadFromItsFiles()
    {
        Engine.Restart();
        var settings = new GameObject("GameSettings").AddComponent<SettingsContainer>();
        settings.teamData = new TextAsset[5];
        settings.AINames = new string[11];
        settings.AIStats = new Vector3[11];
        settings.uniformTextures = new Texture[2];
        settings.badgeTextures = new Texture[2];
        // Runs one frame so the new component has started before the level data is set up over the
        // empty arrays sized above.
        Engine.Frame();

        settings.setUpLevelData(0);

        string[] file = File.ReadAllText(Path.Combine(Resources.Folder, "Team_Game1.txt")).Split(':');
        Assert.Equal(file[0], settings.AITeamName);
        for (int i = 0; i < 11; i++)
        {
            // Each entry is a name followed by three integers, and those integers must match the
            // stats vector in order.
            string[] player = file[i + 1].Split(',');
            Assert.Equal(player[0], settings.getAIName(i));
            Assert.Equal(new Vector3(int.Parse(player[1]), int.Parse(player[2]), int.Parse(player[3])), settings.getAIStats(i));
        }
        Assert.Equal(int.Parse(file[12]), settings.getTime());
        Assert.Equal(int.Parse(file[13]), settings.getStartPosition());
        Assert.Equal(File.ReadAllText(Path.Combine(Resources.Folder, "Desc_Game1.txt")), settings.levelTitle + ":" + settings.levelDescription);
        // The defense uniform is picked by name: "Uniform_" followed by the team name from the
        // file.
        Assert.Equal("Uniform_" + file[0], settings.getUniformTextures(TeamType.Defense).name);
        Assert.Equal("Preseason", settings.getGroupTitle(1));
    }
}
