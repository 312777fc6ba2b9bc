/*
 * Plays the game end to end through a scripted harness and checks what a player would see and
 * hear. Each test builds a Play, sometimes with a setup action on the save data, then feeds it
 * text steps such as tap, wait, drag and key, or raw touch frames through play.Host. Results come
 * back through Look, a collection of shown strings matched whole, and Log, a string in which
 * sounds appear as lines beginning with ♪ and scene loads as "== scene Name ==". State is also
 * read directly through Play.Game, Play.Get<T> by object path, Play.Player by unit name, and
 * GameLoadSave for saved stars, strength and experience. Level, Do and PassToTightEnd return the
 * Play, so steps chain, and each assert depends on the scene left by the steps before it in the
 * same test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FieldJobTests
{
    [Fact]
    public void LevelStartsWithItsLandingMenuAndATapRunsTime()
    {
        var play = new Play().Do("tap Items", "wait 1", "tap LevelSelect/Levels/Preseason/Game 1", "wait 2.5");
        var shown = play.Look();
        Assert.Contains("Opening Day", shown);
        Assert.Contains("A slow line and a soft secondary. Learn the snap.", shown);
        Assert.Contains("Touchdown within 90 seconds", shown);
        Assert.Contains("Drag from a player to draw his route", shown);
        Assert.Contains("1:31", shown);
        // The first-down marker sits 10 units ahead of the line: -30 + 10 = -20.
        Assert.Equal(-30, Play.Game.lineOfScrimmage);
        Assert.Equal(-20, Play.Game.firstDown);
        Assert.Equal(MenuState.Landing, Play.Game.currentMenuState);
        // The landing menu holds time scale at 0, so the clock does not run while it is open.
        // Tapping the level title closes the menu and sets the scale back to 1.
        Assert.Equal(0, Time.timeScale);

        play.Do("tap InGameMenu/Landing/LevelTitle", "wait 1");
        Assert.Equal(MenuState.Closed, Play.Game.currentMenuState);
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Opening Day", play.Look());
    }

    [Fact]
    public void TeamsSpawnOnTheirFormationsWithTheirNamesAndStats()
    {
        // The setup sets saved strength 3 at index 1 before the level loads. The asserts below
        // expect that value on Mark, while an untouched Team2 player keeps strength 1.
        new Play(() => { GameLoadSave.getName(1); GameLoadSave.setStrength(1, 3); }).Level(1);
        var team1 = Play.Get<TeamController>("Team1");
        var team2 = Play.Get<TeamController>("Team2");
        Assert.Equal(11, team1.players.Length);
        Assert.Equal(11, team2.players.Length);
        Assert.Equal("Billy", team1.players[0].name);
        Assert.Equal(PlayerType.Quarterback, Play.Player("Billy").playerType);
        Assert.Equal(new[] { "Abe", "Bo", "Cy" }, team2.players.Take(3).Select(p => p.name));
        Assert.Equal(1, team2.players[3].GetComponent<UnitMover>().strength);
        Assert.Equal(3, Play.Player("Mark").unitMover.strength);
        Assert.Equal(1.21f, Play.Player("Mark").torsoTwist.localScale.x, 3);
        Assert.Equal("Uniform_Home", team1.uniform.mainTexture.name);
        Assert.Equal("Uniform_Badgers", team2.uniform.mainTexture.name);
        // Only the rounded height is compared, so a small lift from ground contact still passes. z
        // -35 puts the quarterback 5 units behind the -30 line of scrimmage.
        Assert.Equal(new Vector3(0, 0, -35), new Vector3(0, Mathf.Round(team1.players[0].position.y), team1.players[0].position.z));
        Assert.Equal(3, Play.Get<UnitPathController>("Team1/Wayne").pathLine.positions.Length);
        // The teams face each other, home at yaw 0 and away at 180, each checked to one decimal
        // place.
        Assert.All(team1.players, p => Assert.Equal(0, p.eulerAngles.y, 1));
        Assert.All(team2.players, p => Assert.Equal(180, p.eulerAngles.y, 1));
    }

    [Fact]
    public void DrawnRouteIsRunAfterTheSnap()
    {
        var play = new Play().Level(1);
        // Touches that start off the field, over nothing, and end on a player are let go.
        Vector2 sky = new Vector2(5, Screen.height - 1), wayne = Camera.main.WorldToScreenPoint(GameObject.Find("Team1/Wayne").transform.position);
        // The first touch jumps straight from Began to Ended on Wayne with no Moved frame in
        // between.
        play.Host.Frame(Host.Finger(sky, Vector2.zero, TouchPhase.Began));
        play.Host.Frame(Host.Finger(wayne, wayne - sky, TouchPhase.Ended));
        play.Host.Frame(Host.Finger(sky, Vector2.zero, TouchPhase.Began));
        // Each Moved frame goes a tenth of the way, with that tenth as its delta. At i = 5 the
        // finger is at sky + (wayne - sky) * 0.5.
        for (int i = 1; i <= 10; i++) play.Host.Frame(Host.Finger(sky + (wayne - sky) * (i / 10f), (wayne - sky) * 0.1f, TouchPhase.Moved));
        play.Host.Frame(Host.Finger(wayne, Vector2.zero, TouchPhase.Ended));
        // Engine.Errors staying 0 shows that neither of these touches made any script fail.
        Assert.Equal(0, Engine.Errors);

        play.Do("drag Team1/Wayne -20 0 -10");
        Vector2[] route = Play.Get<UnitPathController>("Team1/Wayne").currentNodes;
        Assert.True(route.Length > 3);
        // Route nodes are field (x, z) pairs, so a drag ending at world (-20, 0, -10) should end
        // the route within 1.5 units of (-20, -10).
        Assert.True((route.Last() - new Vector2(-20, -10)).magnitude < 1.5f);

        play.Do("tap HikeButton/Hike", "wait 1.5");
        // Sent somewhere else and arrived, he takes up his route three points on.
        UnitMover mover = Play.Player("Wayne").unitMover;
        int step = mover.currentStep;
        Assert.InRange(step, 1, route.Length - 1);
        Vector3 at = GameObject.Find("Team1/Wayne").transform.position;
        Play.Player("Wayne").gotoPosition(new Vector2(at.x, at.z));
        play.Do("wait 0.02");
        // The new step is capped at the last node. With 8 nodes, step 2 moves to 5, and step 6
        // gives min(9, 7) = 7.
        Assert.Equal(Math.Min(step + 3, route.Length - 1), mover.currentStep);

        play.Do("wait 1.5");
        at = GameObject.Find("Team1/Wayne").transform.position;
        // After 1.5 more seconds he should be near the route's end, past z -25 and left of x -15.
        Assert.True(at.z > -25 && at.x < -15, "Wayne at " + at);
    }

    [Fact]
    public void HikeSnapsTheBallAndStartsThePlay()
    {
        var play = new Play().Level(1).Do("tap HikeButton/Hike", "wait 1.5");
        Assert.Contains("♪ Hike", play.Log);
        Assert.Equal(PlayState.Playing, Play.Game.currentState);
        Assert.True(Play.Player("Billy").hasBall);
        Assert.True(Play.Get<DefenseAI>("GameController").playing);
        Assert.Contains("1:29", play.Look());
    }

    [Fact]
    public void PassIsThrownAndCaught()
    {
        var play = new Play().Level(4).PassToTightEnd();
        Assert.Contains("♪ Pass", play.Log);
        Assert.Contains("♪ PassCompleted", play.Log);
        Assert.True(Play.Player("John").hasBall);
        Assert.Equal(ViewMode.RunningCam, Play.Get<GameCamera>("Main Camera").currentState);
        Assert.Contains("Complete", play.Look());
    }

    [Fact]
    public void CarrierIsTackledAndTheDownsCount()
    {
        // Billy is sent toward z -24 and brought down behind the defense, which plays the sack
        // sound and uses up the first down.
        var play = new Play().Level(1).Do("drag Team1/Billy 0 0 -24", "tap HikeButton/Hike", "wait 5");
        Assert.Contains("♪ Sack", play.Log);
        Assert.Equal(2, Play.Game.currentDown);
        var shown = play.Look();
        Assert.Contains("Yards gained", shown);
        Assert.Contains("Down", shown);

        play.Do("tap Ball", "wait 2");
        Assert.Contains("2nd", play.Look());
        Assert.Equal(PlayState.Ready, Play.Game.currentState);
        // After the sack the line of scrimmage has moved forward from its starting -30.
        Assert.True(Play.Game.lineOfScrimmage > -30);
    }

    [Fact]
    public void DefenseRushesAndReactsToTheThrow()
    {
        var play = new Play().Level(4).Do("tap HikeButton/Hike", "wait 0.8");
        var ai = Play.Get<DefenseAI>("GameController");
        var team2 = Play.Get<TeamController>("Team2");
        Assert.All(team2.players.Take(4), p => Assert.Equal(Play.Game.ball, p.GetComponent<UnitMover>().chaseTarget));

        Play.Get<UnitController>("Team1/Billy").StartCoroutine(Play.Player("Billy").throwBall(GameObject.Find("Team1/John").transform, new Vector3(8, 0, 28)));
        // This check comes straight after StartCoroutine with no wait, so throwBall must set
        // passTarget before its first yield.
        Assert.Equal(GameObject.Find("Team1/John").transform, ai.passTarget);
        Assert.Equal(ai.passTarget, team2.players[6].GetComponent<UnitMover>().chaseTarget);

        // A blitz lasts one play; when the pass falls, the defense's play ends with it.
        ai.blitz = true;
        // Eight seconds lets the thrown ball fall incomplete. That must also clear blitz and
        // passTarget.
        play.Do("wait 8");
        Assert.Contains("♪ PassIncomplete", play.Log);
        Assert.False(ai.blitz);
        Assert.Null(ai.passTarget);
    }

    [Fact]
    public void TouchdownGivesStarsAndUnlocksTheNextLevel()
    {
        var play = new Play().Level(4).PassToTightEnd().Do("wait 4", "tap Ball", "wait 3");
        Assert.True(Play.Game.victory);
        Assert.Contains("♪ Victory", play.Log);
        Assert.Contains("Next game", play.Look());
        Assert.Equal(3, play.Look().Count(t => t == "*"));
        // Level 4 saves its stars under index 3, so index 4 stays 0 until the next level is won.
        // Experience slot 6 holds 10, twice the 5 that the catch alone gives in
        // ExperienceIsSavedAndShownOverThePlayer.
        Assert.Equal(3, GameLoadSave.getStars(3));
        Assert.Equal(0, GameLoadSave.getStars(4));
        Assert.Equal(10, GameLoadSave.getExp(6));

        play.Do("tap InGameMenu/Victory/NextGameButton", "wait 1");
        // The next-game button moves currentLevelIndex from 3 to 4, which loads level 5's landing
        // menu.
        Assert.Equal(4, Play.Get<SettingsContainer>("GameSettings").currentLevelIndex);
        Assert.Contains("Care Packages", play.Look());
    }

    [Fact]
    public void TouchdownOnTheLastLevelLoadsTheWinScreen()
    {
        // The setup clears level 5's saved stars at index 4, so the 3 checked at the end can only
        // come from this win.
        var play = new Play(() => GameLoadSave.setStars(4, 0)).Level(5)
            .Do("tap HikeButton/Hike", "wait 0.8", "drag PassControl/Handle -3 0 15", "wait 8", "tap Ball", "wait 1");
        Assert.Contains("== scene WinGame ==", play.Log);
        Assert.Contains("You won the season! Tap to go on.", play.Look());
        Assert.Equal(3, GameLoadSave.getStars(4));
    }

    [Fact]
    public void PlaysEndPauseAndGameOverOffersAReplay()
    {
        var play = new Play().Level(1).Do("tap HikeButton/Hike", "wait 0.8", "drag PassControl/Handle -7 0 -35", "wait 4");
        Assert.Contains("♪ PassIncomplete", play.Log);
        Assert.Equal(PlayState.PlayOver, Play.Game.currentState);
        play.Do("tap Ball", "wait 0.5");
        Assert.Equal(MenuState.Status, Play.Game.currentMenuState);
        play.Do("wait 1.5");
        Assert.Equal(PlayState.Ready, Play.Game.currentState);
        Assert.Contains("2nd", play.Look());

        play.Do("tap Clock/TimeDial", "wait 1");
        Assert.Contains("Resume", play.Look());
        // Resuming and then pressing Escape must open the pause menu again.
        play.Do("tap InGameMenu/Pause/ResumeButton", "wait 1", "key Escape", "wait 1");
        Assert.Equal(MenuState.Paused, Play.Game.currentMenuState);
        play.Do("tap InGameMenu/Pause/ResumeButton", "wait 1");

        // Forcing 4th down makes the failed pass that follows end the game instead of starting a
        // new down.
        Play.Game.currentDown = 4;
        play.Do("tap HikeButton/Hike", "wait 0.8", "drag PassControl/Handle -7 0 -35", "wait 4");
        Assert.Contains("You lost possesion of the ball by failing on 4th down!", play.Look());
        play.Do("tap InGameMenu/GameOver/ReplayButton", "wait 1");
        // Replay reloads the field scene, so its load line appears twice: once for the level start
        // and once for the replay.
        Assert.Equal(2, play.Log.Split('\n').Count(l => l == "== scene Field =="));
        Assert.Equal(MenuState.Landing, Play.Game.currentMenuState);
    }

    [Fact]
    public void ExperienceIsSavedAndShownOverThePlayer()
    {
        var play = new Play().Level(4).PassToTightEnd();
        Assert.Equal(5, GameLoadSave.getExp(6));
        var shown = play.Look();
        Assert.Contains("John earns:", shown);
        Assert.Contains("+5 Exp.", shown);
        Assert.Contains("Rank 0", shown);
        Assert.Contains("♪ ExpUp", play.Log);
    }

    [Fact]
    public void CarePackagesDropAndPayTheirFinder()
    {
        var play = new Play(() => GameLoadSave.setStars(4, 0)).Level(5).Do("wait 2");
        GameObject first = GameObject.FindWithTag("CarePackage");
        Vector3 at = first.transform.position;
        // The first package lands between z 35 and 50 and comes to rest below height 1.
        Assert.True(at.z >= 35 && at.z <= 50 && at.y < 1, "package at " + at);

        play.Do("tap HikeButton/Hike", "wait 5", "tap Ball", "wait 2");
        // A destroyed object compares false, so this checks that the package was removed when the
        // play ended.
        Assert.False(first);
        GameObject second = GameObject.FindWithTag("CarePackage");
        Assert.NotNull(second);

        // Placed 3 units over Wayne, the package falls onto him. He picks it up, it is destroyed,
        // and experience slot 8 rises to 1.
        second.transform.position = GameObject.Find("Team1/Wayne").transform.position + new Vector3(0, 3, 0);
        play.Do("wait 1");
        Assert.False(second);
        Assert.Equal(1, GameLoadSave.getExp(8));
    }

    [Fact]
    public void ClockCountsDownFlashesAndWarnsWhileTimeStands()
    {
        var play = new Play().Do("tap Items", "wait 1", "tap LevelSelect/Levels/Preseason/Game 4", "wait 1");
        var clock = Play.Get<GameClock>("Clock");
        // The pause warning shows while the landing menu holds time still and hides once the menu
        // closes.
        Assert.True(clock.pauseWarning.renderer.enabled);
        play.Do("tap InGameMenu/Landing/LevelTitle", "wait 1");
        Assert.False(clock.pauseWarning.renderer.enabled);
        play.Do("tap HikeButton/Hike", "wait 0.5");
        Assert.Equal("1:00", clock.timeText.text);

        // With 2 seconds left, after 1.1 seconds of passing the dial is tinted: red stays at 1
        // while blue no longer equals 1.
        clock.setClock(2);
        play.Do("drag PassControl/Handle -3 0 10", "wait 1.1");
        Assert.Equal(1, clock.dial.renderer.material.color.r);
        Assert.NotEqual(1, clock.dial.renderer.material.color.b);
    }

    [Fact]
    public void CamerasFollowThePlay()
    {
        var play = new Play().Level(4);
        var camera = Play.Get<GameCamera>("Main Camera");
        Assert.Equal(ViewMode.QBCam, camera.currentState);
        play.Do("tap HikeButton/Hike", "wait 0.8", "drag PassControl/Handle -3 0 10");
        Assert.Equal(ViewMode.PassCam, camera.currentState);
        play.Do("wait 7");
        Assert.Equal(ViewMode.PlayOver, camera.currentState);
        play.Do("tap Ball");
        Assert.Equal(ViewMode.EndPlay, camera.currentState);
        // After the play ends, the camera stays within 20 units of the ball along z.
        Assert.True(Mathf.Abs(camera.transform.position.z - Play.Game.ball.position.z) < 20);
    }

    [Fact]
    public void EachEventPlaysItsClip()
    {
        var play = new Play().Level(1);
        var sounds = new[] { ("Hit", "Hit"), ("PassBlocked", "PassBlocked"), ("Victory", "Victory"), ("PassCompleted", "PassCompleted"),
            ("FirstDown", "FirstDown"), ("Hike", "Hike"), ("PassIncomplete", "PassIncomplete"), ("Sack", "Sack"), ("Defeat", "Defeat"),
            ("Pass", "Pass"), ("1Star", "OneStar"), ("2Star", "TwoStars"), ("3Star", "ThreeStars"), ("Dropped", "Dropped"), ("ExpUp", "ExpUp") };
        foreach (var (sound, clip) in sounds)
        {
            // Only the log written after this point is checked, so each sound must log its own
            // clip first. For example, "1Star" must log "♪ OneStar".
            int before = play.Log.Length;
            Play.Game.playSound(sound);
            Assert.StartsWith("♪ " + clip, play.Log.Substring(before));
        }
    }

    [Fact]
    public void UnitsAnimateTheirStates()
    {
        var play = new Play().Level(4);
        Assert.True(GameObject.Find("Team1/Mark/Player").GetComponent<Animation>().IsPlaying("Anim_Stance"));
        play.Do("tap HikeButton/Hike", "wait 0.8");
        var qb = GameObject.Find("Team1/Billy/Player").GetComponent<Animation>();
        Assert.True(qb.IsPlaying("Anim_QBIdle"));
        var receiver = GameObject.Find("Team1/Wayne/Player").GetComponent<Animation>();
        Assert.True(receiver.IsPlaying("Anim_Run") || receiver.IsPlaying("Anim_Sprint"));
        Assert.Contains(Play.Get<TeamController>("Team2").players, p => p.GetComponent<UnitController>().footDust.emit);
        play.Do("drag PassControl/Handle -3 0 10");
        Assert.True(qb.IsPlaying("Anim_QBThrow"));
        var john = GameObject.Find("Team1/John/Player").GetComponent<Animation>();
        bool ready = false;
        // This polls up to 20 times at 0.1 seconds, giving the catch up to 2 seconds to start its
        // animation.
        for (int i = 0; i < 20 && !ready; i++)
        {
            play.Do("wait 0.1");
            ready = john.IsPlaying("Anim_Catch");
        }
        Assert.True(ready);

        // A unit put down stays down while the others run.
        UnitAnimator zeke = Play.Player("Zeke").unitAnimator;
        zeke.dieAnim();
        play.Do("wait 0.1");
        Assert.Equal(AnimState.Dead, zeke.currentState);
    }

    [Fact]
    public void EffectsFollowScrollSpinAndOrder()
    {
        var play = new Play().Level(1).Do("tap HikeButton/Hike", "wait 2");
        Transform billy = GameObject.Find("Team1/Billy").transform;
        Transform shadow = GameObject.Find("Shadow").transform;
        // Several objects are named Shadow, so this searches every scene object for the one whose
        // target is Billy.
        GameObject shadowOfBilly = Engine.SceneObjects.First(o => o.name == "Shadow" && o.GetComponent<EffectShadow>().shadowTarget == billy);
        Assert.Equal(billy.position.x, shadowOfBilly.transform.position.x, 3);
        Assert.Equal(billy.position.z, shadowOfBilly.transform.position.z, 3);
        // The shadow follows Billy in x and z but stays at height 0.01 above the ground.
        Assert.Equal(0.01f, shadowOfBilly.transform.position.y, 3);
        Assert.NotEqual(Vector2.zero, GameObject.Find("FieldLines").GetComponent<Renderer>().material.mainTextureOffset);
        Assert.NotEqual(0, GameObject.Find("Sky").transform.eulerAngles.y);
        Assert.Equal(-30, GameObject.Find("LineOfScrimmage").transform.position.z, 3);
        Assert.Equal(3000, GameObject.Find("Field").GetComponent<Renderer>().material.renderQueue);
        Assert.Contains("50.00", play.Look());
    }
}
