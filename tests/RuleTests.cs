/*
 * Drives levels through the Play helper, then sets game state directly and checks the rules that
 * follow. These rules cover downs, stars from the clock, stat points from rank, catches and
 * deflections, knock-back odds, quarterback visibility, menu snapping and time scale. Most tests
 * set fields or start coroutines on the live GameController and wait so that they run. Saves made
 * in setup actions are written before the host starts, so the rules read them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Reads the game-over text from the in-game menu; only rows that expect a reason look at it.
    /// </summary>
    static string Reason => Play.Get<MenuInGame>("InGameMenu").gameOverReason.text;

    [Theory]
    [InlineData(1, -15f, false, 1, -5f, "")]
    [InlineData(2, -25f, false, 3, -20f, "")]
    [InlineData(4, -25f, false, 5, -20f, "You lost possesion of the ball by\nfailing on 4th down!")]
    [InlineData(1, -52f, false, 2, -20f, "SAFETY!\nYou were tackled in the opponent's endzone.")]
    [InlineData(1, -25f, true, 2, -20f, "Time expired! Make sure to\nkeep and eye on the clock!")]
    public void DownsFirstDownsAndLosses(int down, float ballZ, bool clockOut, int nextDown, float firstDown, string reason)
    {
        var play = new Play().Level(1);
        var game = Play.Game;
        game.currentDown = down;
        game.ball.position = new Vector3(0, 0.2f, ballZ);
        // A clock set below zero makes the down end as time expired, whatever the ball's place.
        if (clockOut) game.gameClock.setClock(-0.5f);
        // The down coroutine is started directly with Billy as the tackled carrier, and the
        // 1.2-second wait lets it finish before the state is read.
        game.StartCoroutine(game.down(GameObject.Find("Team1/Billy").transform));
        play.Do("wait 1.2");
        Assert.Equal(nextDown, game.currentDown);
        Assert.Equal(firstDown, game.firstDown);
        Assert.Equal(reason, reason == "" ? "" : Reason);
        Assert.Equal(reason == "" ? MenuState.Closed : MenuState.GameOver, game.currentMenuState);
    }

    [Fact]
    public void StarsComeFromTheClockAndKeepTheNextLevelsStars()
    {
        // Level index 0 starts with 0 stars and index 1 with 2, so the test can see which record
        // the clock's result is written to.
        var play = new Play(() => { GameLoadSave.setStars(0, 0); GameLoadSave.setStars(1, 2); }).Level(1);
        var game = Play.Game;
        // From 4 seconds, the star count reads 3 after 1 s, 2 after 2.5 s and 1 after 3.5 s. The
        // last value is saved to index 0 while index 1 keeps its 2.
        game.gameClock.setClock(4);
        game.gameClock.startClock();
        play.Do("wait 1");
        Assert.Equal(3, game.getStars());
        play.Do("wait 1.5");
        Assert.Equal(2, game.getStars());
        play.Do("wait 1");
        Assert.Equal(1, game.getStars());
        Assert.Equal(1, GameLoadSave.getStars(0));
        Assert.Equal(2, GameLoadSave.getStars(1));
    }

    [Fact]
    public void StatPointsComeFromRankLessWhatIsSpent()
    {
        // The quarterback gets exp 30 with one point already in strength and one in speed, and
        // record 1 gets exp 29, which ranks 2.
        var play = new Play(() =>
        {
            GameLoadSave.getName(0);
            GameLoadSave.setExp(0, 30);
            GameLoadSave.setStrength(0, 1);
            GameLoadSave.setSpeed(0, 1);
            GameLoadSave.getName(1);
            GameLoadSave.setExp(1, 29);
        }).Do("drag Items -2.6 0 0", "tap Items", "wait 1.5", "tap RosterArea/Roster/Quarterback", "wait 2");
        Assert.Equal(2, GameLoadSave.getRank(1));
        Assert.Contains("pointsToSpend: 1 points to spend.", play.Look("RosterArea/Roster/InfoBox"));
        // With one point left, only the first of the two balance buys lands, so balance ends at 1
        // and 0 points remain.
        play.Do("tap RosterArea/Roster/InfoBox/BuyBalance", "wait 1", "tap RosterArea/Roster/InfoBox/BuyBalance", "wait 1");
        Assert.Equal(1, GameLoadSave.getBalance(0));
        Assert.Contains("pointsToSpend: 0 points to spend.", play.Look("RosterArea/Roster/InfoBox"));
    }

    [Fact]
    public void DistractedReceiversMissAndDeflectedCatchesEarnMore()
    {
        var play = new Play().Level(4).Do("tap HikeButton/Hike", "wait 0.8");
        var ball = Play.Game.ball.GetComponent<ObjectBall>();
        UnitController john = Play.Player("John"), wayne = Play.Player("Wayne");
        // Builds a collision carrying only the hit collider, so the ball's handler can be called
        // without physics.
        Collision Hit(string name) => new Collision { collider = GameObject.Find(name).GetComponent<Collider>() };

        // A distraction of 2 makes Wayne miss the ball, and a touch by Team2's player 7 logs the
        // PassBlocked sound.
        wayne.distraction = 2;
        ball.OnCollisionEnter(Hit("Team1/Wayne"));
        Assert.False(wayne.hasBall);

        ball.OnCollisionEnter(Hit("Team2/" + Play.Get<TeamController>("Team2").players[7].name));
        Assert.Contains("♪ PassBlocked", play.Log);
        // After that deflection an undistracted John catches, and record 6 has exp 10.
        john.distraction = 0;
        ball.OnCollisionEnter(Hit("Team1/John"));
        Assert.True(john.hasBall);
        Assert.Equal(10, GameLoadSave.getExp(6));
    }

    [Theory]
    [InlineData(1, 0, 0)]
    [InlineData(2, 20, 60)]
    [InlineData(3, 70, 130)]
    [InlineData(4, 330, 390)]
    public void KnockBackOddsFollowStrengthOverBalance(int attack, int least, int most)
    {
        new Play().Level(1);
        var unit = Play.Get<TeamController>("Team2").players[0].GetComponent<UnitController>();
        unit.unitMover.balance = 0;
        int pushed = 0;
        for (int i = 0; i < 400; i++)
        {
            // Resetting the animator before each try makes inAir reflect only that try's
            // knockBack.
            unit.unitAnimator.reset();
            unit.knockBack(Vector3.forward, attack);
            if (unit.unitAnimator.inAir) pushed++;
        }
        Assert.InRange(pushed, least, most);
    }

    [Fact]
    public void AFallingPackageHidesTheQuarterbackFromADefender()
    {
        // Stars for index 4 are set to 0 so that level 5, the first Playoffs game, can be entered.
        new Play(() => GameLoadSave.setStars(4, 0)).Level(5).Do("wait 2", "tap HikeButton/Hike", "wait 0.6");
        Transform corner = Play.Get<TeamController>("Team2").players[7], qb = GameObject.Find("Team1/Billy").transform;
        // The package sits one unit above the midpoint between corner and quarterback, so the
        // check from the corner must return false.
        GameObject.FindWithTag("CarePackage").transform.position = Vector3.Lerp(corner.position, qb.position, 0.5f) + Vector3.up;
        Assert.False(Play.Get<DefenseAI>("GameController").checkQBVisibility(corner));
    }

    [Fact]
    public void AFieldStartedWithoutSettingsOpensItsVictoryMenu()
    {
        var play = new Play();
        // Field is loaded with no GameSettings object, yet a touchdown at z 55 and a tap on the
        // ball must reach a "Next game" screen with no engine errors.
        Engine.Restart();
        Engine.LoadNow("Field");
        play.Do("wait 1.5", "tap InGameMenu/Landing/LevelTitle", "wait 1");
        Play.Game.StartCoroutine(Play.Game.touchDown(new Vector3(0, 0, 55)));
        play.Do("wait 1.5", "tap Ball", "wait 2");
        Assert.Equal(0, Engine.Errors);
        Assert.Contains("Next game", play.Look());
    }

    [Fact]
    public void CarouselAndPagesSnapToWholeSlots()
    {
        new Play();
        var wheel = Play.Get<MenuCarosel>("Items");
        // release(0) snaps rotGoal to a whole slot: 100 gives 72, 430 gives 72 as well, and -100
        // gives -72.
        wheel.rotGoal = 100;
        wheel.release(0);
        Assert.Equal(72, wheel.rotGoal);
        wheel.rotGoal = 430;
        wheel.release(0);
        Assert.Equal(72, wheel.rotGoal);
        wheel.rotGoal = -100;
        wheel.release(0);
        Assert.Equal(-72, wheel.rotGoal);
        // Pressing at -72 opens the "How to play" dialog.
        wheel.press();
        Assert.Equal("How to play", Play.Get<MenuDialog>("Dialog").title.text);

        var levels = Play.Get<MenuLevelController>("LevelSelect/Levels");
        // Pages snap down in both cases shown: 1.7 gives page 1 and 0.4 gives page 0.
        levels.currentPage = 1.7f;
        levels.release();
        Assert.Equal(1, levels.currentPage);
        levels.currentPage = 0.4f;
        levels.release();
        Assert.Equal(0, levels.currentPage);
    }

    [Fact]
    public void TimeEasesAndTimedPausesResume()
    {
        var play = new Play().Level(1);
        // pauseTime(0.2, 1) holds the scale near 0.2 at 0.6 s and brings it back to 1 a second
        // later, while the call with no arguments leaves it at 0.
        Play.Game.pauseTime(0.2f, 1);
        play.Do("wait 0.6");
        Assert.Equal(0.2f, Time.timeScale, 2);
        play.Do("wait 1");
        Assert.Equal(1, Time.timeScale);
        Play.Game.pauseTime();
        play.Do("wait 1");
        Assert.Equal(0, Time.timeScale);
    }
}
