/*
 * Drives the main menu through the host's text commands, such as tap, drag, key and wait, on a
 * fresh temporary save for each test. Each test then checks the camera's current menu, the saved
 * records, the scene lines in the log or the visible texts. A leftward drag of 2.6 on Items turns
 * the carousel one slot, and its multiples turn it further.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobTests
{
    [Fact]
    public void CarouselTurnsSnapsAndOpensItsScreens()
    {
        // The opening wait lets the menu settle before anything is checked; by then the fade
        // renderer is off.
        var play = new Play().Do("wait 1.5");
        var camera = Play.Get<MenuCamera>("Main Camera");
        Assert.False(GameObject.Find("Main Camera/Fade").GetComponent<Renderer>().enabled);

        // One slot left puts rotGoal at 72, and tapping that slot opens the roster and moves the
        // camera to within one unit of rosterGoal.
        play.Do("drag Items -2.6 0 0");
        Assert.Equal(72, Play.Get<MenuCarosel>("Items").rotGoal);
        play.Do("tap Items", "wait 1");
        Assert.Equal("Roster", camera.currentMenu);
        Assert.True(Vector3.Distance(camera.transform.position, camera.rosterGoal) < 1);

        // Escape returns to the carousel, and dragging back by the same 2.6 reaches the first
        // slot, which opens level select.
        play.Do("key Escape", "wait 1");
        Assert.Equal("Carosel", camera.currentMenu);
        play.Do("drag Items 2.6 0 0", "tap Items", "wait 1");
        Assert.Equal("LevelSelect", camera.currentMenu);
        play.Do("tap LevelSelect/Back", "wait 1");
        Assert.Equal("Carosel", camera.currentMenu);
        Assert.True(Vector3.Distance(camera.transform.position, camera.caroselGoal) < 1);
    }

    [Fact]
    public void LevelSelectPagesLockAndStartALevel()
    {
        // On a fresh save, index 4 (the first Playoffs game) reports -1 stars, and tapping it
        // after paging must not log a Field scene load.
        var play = new Play().Do("tap Items", "wait 1");
        Assert.Contains("Red Zone", play.Look());
        Assert.Equal(-1, GameLoadSave.getStars(4));

        // A 192-unit leftward drag on a Preseason game moves to page 1; the 208-unit rightward
        // drag below brings it back to page 0.
        play.Do("drag LevelSelect/Levels/Preseason/Game 2 192 -8 0", "wait 1", "tap LevelSelect/Levels/Playoffs/Game 1", "wait 1");
        Assert.Equal(1, Play.Get<MenuLevelController>("LevelSelect/Levels").currentPage);
        Assert.DoesNotContain("== scene Field ==", play.Log);

        play.Do("drag LevelSelect/Levels/Playoffs/Game 1 208 0 0", "wait 1", "tap LevelSelect/Levels/Preseason/Game 2");
        // Preseason Game 2 starts the Field scene with level index 1 and the Hornets as the
        // opponent.
        Assert.Contains("== scene Field ==", play.Log);
        var settings = Play.Get<SettingsContainer>("GameSettings");
        Assert.Equal(1, settings.currentLevelIndex);
        Assert.Equal("Hornets", settings.AITeamName);
    }

    [Fact]
    public void RosterShowsPlayersSpendsPointsAndSwaps()
    {
        // The setup action runs on a restarted engine and is saved before the host starts, so the
        // roster shows John, the tight end at index 6, with exp 12 and rank 1.
        var play = new Play(() => { GameLoadSave.getName(6); GameLoadSave.setExp(6, 12); })
            .Do("drag Items -2.6 0 0", "tap Items", "wait 1.5");
        Assert.Equal(new[] { "Tight End", "Label", "Name: John", "Pos: Tight End", "Rank: 1", "Exp: 12", "Model" },
                     play.Look("RosterArea/Roster/Tight End"));
        // The tight end's rank label has a red channel below 1, while the quarterback's is exactly
        // 1.
        Assert.True(GameObject.Find("RosterArea/Roster/Tight End/Label/Rank").GetComponent<Renderer>().material.color.r < 1);
        Assert.Equal(1, GameObject.Find("RosterArea/Roster/Quarterback/Label/Rank").GetComponent<Renderer>().material.color.r);

        // On this save a strength buy leaves the quarterback at 0, but the tight end has one
        // point, so the speed buy raises index 6 to 1 until ResetStats returns it to 0.
        play.Do("tap RosterArea/Roster/Quarterback", "wait 2", "tap RosterArea/Roster/InfoBox/BuyStrength", "wait 1");
        Assert.Equal(0, GameLoadSave.getStrength(0));
        play.Do("tap RosterArea/Roster/Tight End", "wait 2");
        Assert.Contains("pointsToSpend: 1 points to spend.", play.Look("RosterArea/Roster/InfoBox"));
        play.Do("tap RosterArea/Roster/InfoBox/BuySpeed", "wait 1");
        Assert.Equal(1, GameLoadSave.getSpeed(6));
        Assert.Contains("Speed1", play.Look("RosterArea/Roster/InfoBox"));
        play.Do("tap RosterArea/Roster/InfoBox/ResetStats", "wait 1");
        Assert.Equal(0, GameLoadSave.getSpeed(6));

        // Swap mode followed by the quarterback exchanges records 0 and 6: John moves to index 0
        // and Billy to index 6.
        play.Do("tap RosterArea/Roster/SwapPosition", "tap RosterArea/Roster/Quarterback", "wait 1.5");
        Assert.Equal("John", GameLoadSave.getName(0));
        Assert.Equal("Billy", GameLoadSave.getName(6));
        Assert.Contains("Name: John", play.Look("RosterArea/Roster/Quarterback"));
    }

    [Fact]
    public void DialogsShowTheirTextsAndResetWipesTheSave()
    {
        // Three slots left (3 × 2.6) opens the Credits dialog; the setup stores 2 stars for index
        // 3 so the reset has something to wipe.
        var play = new Play(() => GameLoadSave.setStars(3, 2)).Do("drag Items -7.8 0 0", "wait 1", "tap Items", "wait 1");
        Assert.Contains("title: Credits", play.Look("Dialog"));
        play.Do("tap Dialog/CloseDialog", "wait 1");
        Assert.False(Play.Get<MenuDialog>("Dialog").menuOpen);

        // One slot back right opens the small dialog, and ResetGame reloads the main menu, so the
        // log holds two MainMenu scene lines. Index 3 drops to 0 stars and index 4 returns to -1.
        play.Do("drag Items 2.6 0 0", "wait 1", "tap Items", "wait 1", "tap SmallDialog/ResetGame", "wait 1.5");
        Assert.Equal(2, play.Log.Split('\n').Count(l => l == "== scene MainMenu =="));
        Assert.Equal(-1, GameLoadSave.getStars(4));
        Assert.Equal(0, GameLoadSave.getStars(3));
    }

    [Fact]
    public void WinScreenTapReturnsToTheMainMenu()
    {
        var play = new Play();
        // The win scene is loaded directly, and one tap must make MainMenu the last scene line and
        // bring the carousel back.
        Engine.LoadNow("WinGame");
        play.Do("wait 0.5", "tap WinGameMenu", "wait 0.5");
        Assert.EndsWith("== scene MainMenu ==", play.Log.Trim().Split('\n').Last(l => l.StartsWith("==")));
        Assert.NotNull(GameObject.Find("Items"));
    }
}
