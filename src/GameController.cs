/*
 * Runs the play loop of a football level. Start finds the collaborators and applies the level
 * settings. The class tracks the line of scrimmage, the first-down line and the down count, and
 * moves currentState from Ready through Playing to PlayOver. The play-ending coroutines
 * (incomplete, down, touchDown) show the result, wait one second, pause time and set
 * nextPlayReady. endPlay then opens the status or touchdown menu and starts reset, which clears
 * markers, places the ball and returns to Ready. Menus, experience, star saving and sound are
 * routed through this class too, and openMenu and closeMenu pause and resume time.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameController : MonoBehaviour
{
	public GameTimeControl timeController;
	public TeamController team1Controller;
	public TeamController team2Controller;
	public SoundController soundController;
	public GameCamera gameCamera;
	public GameClock gameClock;
	public SettingsContainer gameSettings;
	public CarePackageLaunch carePackageLaunch;
	public Transform ball;
	/// <summary>
	/// Field positions are z coordinates. A held ball beyond z 50 counts as a touchdown in endPlay,
	/// and so does a catch there in markPassComplete. A tackle below z -50 is a safety in down.
	/// </summary>
	public float lineOfScrimmage;
	/// <summary>
	/// The z value the ball must pass, strictly, for a new set of downs; setFirstDown places it 10
	/// beyond a spot.
	/// </summary>
	public float firstDown;
	/// <summary>
	/// Counts from 1; going past 4 without a first down ends the game.
	/// </summary>
	public int currentDown;
	public ObjectMarker markerBallDown;
	public ObjectDistanceMarker markerDistance;
	public ObjectHikeButton markerHikeButton;
	public Transform markerLOS;
	public Transform markerFirstDownLine;
	public ObjectMarker markerFirstDown;
	public ObjectMarker markerPassComplete;
	public ObjectMarker markerPassTarget;
	public ObjectMarker markerTouchDown;
	public ObjectCarrierMarker markerBallCarrier;
	public ObjectPassControl markerPassControl;
	public GameObject markerExpPrefab;
	public HelpTextControl helpTextControl;
	public float planningTime;
	public MenuInGame inGameMenu;
	/// <summary>
	/// Set by the play-ending coroutines after their one-second wait; endPlay does nothing until it
	/// is true, then clears it.
	/// </summary>
	public bool nextPlayReady;
	public bool victory;
	public PlayState currentState;
	public MenuState currentMenuState;
	public GameController()
	{
		currentState = PlayState.Ready;
		currentMenuState = MenuState.Landing;
	}
	
	/// <summary>
	/// gameClock is not looked up here, so it must already be assigned before initSettings calls
	/// it.
	/// </summary>
	public IEnumerator Start (  )
	{
		nextPlayReady = false;
		timeController = (GameTimeControl)GameObject.Find("GameController").GetComponent(typeof(GameTimeControl));
		if ( !timeController )
		{
			print("Add a Time_Control to GameController Object");
		}
		team1Controller = (TeamController)GameObject.Find("Team1").GetComponent(typeof(TeamController));
		team2Controller = (TeamController)GameObject.Find("Team2").GetComponent(typeof(TeamController));
		soundController = (SoundController)GetComponent(typeof(SoundController));
		carePackageLaunch = (CarePackageLaunch)GetComponent(typeof(CarePackageLaunch));
		gameCamera = (GameCamera)Camera.main.transform.GetComponent(typeof(GameCamera));
		GameObject settingsObj = GameObject.Find("GameSettings");
		if (settingsObj)
		{
			gameSettings = (SettingsContainer)settingsObj.GetComponent(typeof(SettingsContainer));
		}
		else
		{
			Debug.Log("No Settings!");
		}
		initSettings();
		yield return new WaitForSeconds(0.1f);
		// reset first waits for the end of the frame, so currentDown is already 1 when it builds
		// the hike marker.
		StartCoroutine(reset());
		currentDown = 1;
		// The reset closes any menu at the end of this frame, so the landing menu opens after it.
		yield return new WaitForEndOfFrame();
		openMenu(MenuState.Landing);
	}
	
	public void Update (  )
	{
	}
	
	/// <summary>
	/// Without settings, the clock gets 10 and the line is 0, and firstDown keeps its current
	/// value. With settings, a start position of -30 gives a first-down line at -20. setFirstDown
	/// also reads ball, so ball must be assigned.
	/// </summary>
	public virtual void initSettings (  )
	{
		if ( !gameSettings )
		{
			gameClock.setClock(10);
			lineOfScrimmage = 0;
		}
		else
		{
			gameClock.setClock(gameSettings.getTime());
			lineOfScrimmage = gameSettings.getStartPosition();
			setFirstDown(lineOfScrimmage + 10);
		}
	}
	
	public virtual void pauseTime (  )
	{
		timeController.pauseTime();
	}
	
	public virtual void pauseTime ( float pauseAmount, float timeAmount )
	{
		timeController.pauseTime(pauseAmount, timeAmount);
	}
	
	public virtual void resumeTime (  )
	{
		timeController.resumeTime();
	}
	
	public virtual void togglePlayerPause (  )
	{
		timeController.togglePlayerPause();
	}
	
	/// <summary>
	/// A second call after the play is over returns at once. The ball is not moved, so reset puts
	/// it back on the line of scrimmage.
	/// </summary>
	public virtual IEnumerator incomplete (  )
	{
		if ( currentState==PlayState.PlayOver )
		{
			yield break;
		}
		playSound("PassIncomplete");
		markerBallDown.showMarker(ball.position);
		currentState = PlayState.PlayOver;
		gameCamera.playOver();
		yield return new WaitForSeconds(1);
		pauseTime();
		nextPlayReady = true;
		// gameOver only opens a menu; the coroutine carries on and still counts the down.
		if ( gameClock.isGameOver() )
		{
			gameOver("Time expired! Make sure to\nkeep and eye on the clock!");
		}
		// For example, an incompletion on 4th down makes currentDown 5 and ends the game.
		currentDown++;
		if ( currentDown>4 )
		{
			gameOver("You lost possesion of the ball by\nfailing on 4th down!");
		}
		DefenseAI defenseAI = (DefenseAI)gameObject.GetComponent(typeof(DefenseAI));
		if ( defenseAI )
		{
			defenseAI.endPlay();
		}
	}
	
	/// <summary>
	/// Unlike incomplete, there is no PlayOver guard here. For example, with the line at 20 and
	/// first down at 30, a tackle at 33 resets the down to 1 and moves first down to 43. A tackle
	/// at 25 on 4th down makes currentDown 5 and ends the game.
	/// </summary>
	public virtual IEnumerator down ( Transform ballCarrier )
	{
		playSound("Sack");
		currentState = PlayState.PlayOver;
		gameCamera.playOver();
		yield return new WaitForSeconds(1);
		nextPlayReady = true;
		pauseTime();
		markerDistance.showMarker(lineOfScrimmage, ball.position, firstDown);
		if ( gameClock.isGameOver() )
		{
			gameOver("Time expired! Make sure to\nkeep and eye on the clock!");
		}
		currentDown++;
		if ( ball.position.z>firstDown )
		{
			playSound("FirstDown");
			currentDown = 1;
			setFirstDown(ball.position.z + 10);
			markFirstDown(ball.position);
		}
		else
		{
			if ( currentDown>4 )
			{
				gameOver("You lost possesion of the ball by\nfailing on 4th down!");
			}
			else
			{
				markerBallDown.showMarker(ball.position);
			}
		}
		// Checked on its own, after the down outcome, so a safety can follow a first-down or
		// down-count result.
		if ( ball.position.z<-50 )
		{
			gameOver("SAFETY!\nYou were tackled in the opponent's endzone.");
		}
		DefenseAI defenseAI = (DefenseAI)gameObject.GetComponent(typeof(DefenseAI));
		if ( defenseAI )
		{
			defenseAI.endPlay();
		}
	}
	
	/// <summary>
	/// The marker, help text, clock and hike sound run before the state check, so they happen even
	/// when the play is not Ready. The state turns to Playing only 0.3 seconds after the hike.
	/// </summary>
	public virtual IEnumerator hike (  )
	{
		markerHikeButton.hideMarker();
		helpTextControl.close();
		gameClock.startClock();
		playSound("Hike");
		if ( currentState!=PlayState.Ready )
		{
			yield break;
		}
		team1Controller.hikeBall(ball);
		yield return new WaitForSeconds(0.3f);
		currentState = PlayState.Playing;
		DefenseAI defenseAI = (DefenseAI)gameObject.GetComponent(typeof(DefenseAI));
		if ( defenseAI )
		{
			defenseAI.StartCoroutine(defenseAI.startPlay());
		}
	}
	
	public virtual void throwBall ( Transform receiver )
	{
		playSound("Pass");
		gameCamera.passCam();
		markerBallCarrier.hideMarker();
		DefenseAI defenseAI = (DefenseAI)transform.GetComponent(typeof(DefenseAI));
		if ( defenseAI )
		{
			defenseAI.ballThrown(receiver);
		}
	}
	
	public virtual void showBallCarrier ( Transform carrier )
	{
		markerBallCarrier.showMarker(carrier, getExp(carrier));
	}
	
	public virtual void runningBall (  )
	{
		gameCamera.runningCam();
	}
	
	/// <summary>
	/// A ball that still has a parent, meaning it is held, beyond z 50 marks a victory. Time is
	/// resumed here; the Touchdown menu pauses it again, while the Status menu leaves it running.
	/// </summary>
	public virtual IEnumerator endPlay (  )
	{
		if ( ball.parent )
		{
			if ( ball.position.z>50 )
			{
				victory = true;
			}
		}
		if ( !nextPlayReady )
		{
			yield break;
		}
		resumeTime();
		gameCamera.endPlayCam();
		if ( victory )
		{
			openMenu(MenuState.Touchdown);
		}
		else
		{
			openMenu(MenuState.Status);
		}
		// The flag is cleared before the wait, so a later endPlay call cannot start a second reset
		// for the same play.
		nextPlayReady = false;
		yield return new WaitForSeconds(1);
		// reset closes the menu after its end-of-frame wait, so the status menu stays up for about
		// the one-second wait above.
		StartCoroutine(reset());
		gameClock.stopClock();
	}
	
	/// <summary>
	/// Sets the same flags as the other play-ending coroutines, so endPlay will take the Touchdown
	/// branch.
	/// </summary>
	public virtual IEnumerator touchDown ( Vector3 newPos )
	{
		markerTouchDown.showMarker(newPos);
		playSound("Victory");
		victory = true;
		currentState = PlayState.PlayOver;
		gameCamera.playOver();
		yield return new WaitForSeconds(1);
		nextPlayReady = true;
		pauseTime();
		DefenseAI defenseAI = (DefenseAI)gameObject.GetComponent(typeof(DefenseAI));
		if ( defenseAI )
		{
			defenseAI.endPlay();
		}
	}
	
	/// <summary>
	/// A loose ball is moved back to the line of scrimmage. A held ball stays where it is, and its
	/// z then becomes the new line. The hike marker shows the yards to go, for example 43 - 33 =
	/// 10. Care packages are the level index divided by 4, clamped to 0..5, so level 9 gives 2.
	/// Help text opens only below level index 5.
	/// </summary>
	public virtual IEnumerator reset (  )
	{
		yield return new WaitForEndOfFrame();
		gameCamera.reset();
		GameObject[] carePackages = GameObject.FindGameObjectsWithTag("CarePackage");
		foreach ( GameObject package in carePackages )
		{
			((CarePackageControl)package.GetComponent(typeof(CarePackageControl))).killMe();
		}
		markerBallDown.hideMarker();
		markerDistance.hideMarker();
		markerFirstDown.hideMarker();
		markerPassComplete.hideMarker();
		markerPassTarget.hideMarker();
		markerBallCarrier.hideMarker();
		ObjectBall ballScript = (ObjectBall)ball.GetComponent(typeof(ObjectBall));
		if ( !ball.parent )
		{
			Vector3 ballPosition = ball.position;
			ballPosition.z = lineOfScrimmage;
			ball.position = ballPosition;
		}
		ballScript.reset(firstDown);
		closeMenu();
		team1Controller.reset();
		team2Controller.reset();
		currentState = PlayState.Ready;
		setLineOfScrimmage(ball.position.z);
		markerHikeButton.showMarker(ball.position, currentDown, firstDown - lineOfScrimmage);
		if ( gameSettings )
		{
			int careAmount = Mathf.Clamp(gameSettings.currentLevelIndex / 4, 0, 5);
			carePackageLaunch.releasePackages(lineOfScrimmage, careAmount);
		}
		if ( gameSettings && gameSettings.getCurrentLevelIndex()<5 )
		{
			helpTextControl.open(lineOfScrimmage);
		}
	}
	
	public virtual void markFirstDown ( Vector3 newPos )
	{
		markerFirstDown.showMarker(newPos);
	}
	
	/// <summary>
	/// A catch past the first-down line shows that marker. A catch beyond z 50 starts touchDown
	/// instead of showing the completion marker.
	/// </summary>
	public virtual void markPassComplete ( Vector3 newPos )
	{
		if ( newPos.z>firstDown )
		{
			markerFirstDown.showMarker(newPos);
		}
		if ( newPos.z<=50 )
		{
			markerPassComplete.showMarker(newPos);
		}
		else
		{
			StartCoroutine(touchDown(newPos));
		}
	}
	
	/// <summary>
	/// The passer's parent name picks the side, and the opposing team controller handles the block.
	/// </summary>
	public virtual void blockPass ( Transform passer )
	{
		if ( passer.parent.name=="Team1" )
		{
			team2Controller.blockPass(passer);
		}
		else
		{
			team1Controller.blockPass(passer);
		}
	}
	
	public virtual void connectPassControl ( Transform quarterback )
	{
		markerPassControl.quarterback = quarterback;
	}
	
	/// <summary>
	/// The old line is read into "to" before the field is overwritten. A new TransformAnimator is
	/// added on each call and gets both positions with a duration of 1.
	/// </summary>
	public virtual void setLineOfScrimmage ( float newPos )
	{
		Vector3 from = new Vector3(0, 0.05f, newPos);
		Vector3 to = new Vector3(0, 0.05f, lineOfScrimmage);
		lineOfScrimmage = newPos;
		TransformAnimator animator = (TransformAnimator)markerLOS.gameObject.AddComponent(typeof(TransformAnimator));
		animator.setAnimation(to, from, 1.0f, TimeType.RealTime);
	}
	
	/// <summary>
	/// The animation runs between the ball's current z and the new line.
	/// </summary>
	public virtual void setFirstDown ( float newPos )
	{
		firstDown = newPos;
		Vector3 from = new Vector3(0, 0.05f, newPos);
		Vector3 to = new Vector3(0, 0.05f, ball.position.z);
		TransformAnimator animator = (TransformAnimator)markerFirstDownLine.gameObject.AddComponent(typeof(TransformAnimator));
		animator.setAnimation(to, from, 1.0f, TimeType.RealTime);
	}
	
	/// <summary>
	/// Only opens the menu, sets the reason and plays a sound; the calling coroutine keeps running.
	/// </summary>
	public virtual void gameOver ( string reason )
	{
		openMenu(MenuState.GameOver);
		playSound("Defeat");
		inGameMenu.setLoseReason(reason);
	}
	
	/// <summary>
	/// Reads the saved experience by playerId, adds the amount and saves it back, for example 40 +
	/// 15 = 55. An existing ExpMarker child is updated; otherwise the prefab is created at the
	/// player, turned 180 degrees about Y.
	/// </summary>
	public virtual void addExp ( Transform player, int amount )
	{
		if ( !player )
		{
			print("Can't Add EXP to nooone");
		}
		else
		{
			int newExp = GameLoadSave.getExp(((UnitController)player.GetComponent(typeof(UnitController))).playerId);
			newExp += amount;
			GameLoadSave.setExp(((UnitController)player.GetComponent(typeof(UnitController))).playerId, newExp);
			Transform marker = player.Find("ExpMarker");
			ObjectExpMarker markerScript = null;
			if ( marker )
			{
				markerScript = (ObjectExpMarker)marker.GetComponent(typeof(ObjectExpMarker));
				markerScript.updateMarker(amount, newExp);
			}
			else
			{
				GameObject markerObject = (GameObject)Instantiate(markerExpPrefab, player.position, Quaternion.Euler(0, 180, 0));
				markerScript = (ObjectExpMarker)markerObject.GetComponent(typeof(ObjectExpMarker));
				markerScript.showMarker(player, amount, newExp);
			}
			playSound("ExpUp");
		}
	}
	
	public virtual int getExp ( Transform player )
	{
		return GameLoadSave.getExp(((UnitController)player.GetComponent(typeof(UnitController))).playerId);
	}
	
	/// <summary>
	/// Status is the only listed menu that does not pause time. A touchdown on the last level loads
	/// WinGame; with 8 teamData entries, that is level index 7 or higher.
	/// </summary>
	public virtual void openMenu ( MenuState newState )
	{
		currentMenuState = newState;
		switch ( currentMenuState )
		{
			case MenuState.Landing:
				pauseTime();
				break;
			case MenuState.Status:
				break;
			case MenuState.Paused:
				pauseTime();
				break;
			case MenuState.Touchdown:
				if ( gameSettings && gameSettings.currentLevelIndex>=gameSettings.teamData.Length - 1 )
				{
					Application.LoadLevel("WinGame");
				}
				pauseTime();
				break;
			case MenuState.GameOver:
				pauseTime();
				break;
		}
		inGameMenu.openMenu(newState);
	}
	
	/// <summary>
	/// Maps the back action by menu: Closed opens Paused, Paused closes, Status ignores it, and
	/// Landing and GameOver leave for the main menu. Touchdown has no case, so nothing happens
	/// there.
	/// </summary>
	public virtual void back (  )
	{
		switch ( currentMenuState )
		{
			case MenuState.Closed:
				openMenu(MenuState.Paused);
				break;
			case MenuState.Paused:
				closeMenu();
				break;
			case MenuState.Status:
				return;
			case MenuState.Landing:
				exitGame();
				break;
			case MenuState.GameOver:
				exitGame();
				break;
		}
	}
	
	/// <summary>
	/// A score above 0.5 gives 3 stars, above 0.25 gives 2, and anything else 1; for example, 0.3
	/// gives 2. Each call saves the stars for the level, and a next level still at -1 is set to 0.
	/// </summary>
	public virtual int getStars (  )
	{
		float score = gameClock.getScore();
		int score2Star;
		print("Score is " + score);
		if ( score>0.5f )
		{
			score2Star = 3;
		}
		else
		{
			if ( score<=0.5f&&score>0.25f )
			{
				score2Star = 2;
			}
			else
			{
				score2Star = 1;
			}
		}
		// Without settings there is no level to save the stars for.
		if ( !gameSettings ) return score2Star;
		int levelIndex = gameSettings.getCurrentLevelIndex();
		GameLoadSave.setStars(levelIndex, score2Star);
		if ( GameLoadSave.getStars(levelIndex + 1) ==-1 )
		{
			GameLoadSave.setStars(levelIndex + 1, 0);
		}
		return score2Star;
	}
	
	/// <summary>
	/// Always resumes time, whichever menu was open.
	/// </summary>
	public virtual void closeMenu (  )
	{
		currentMenuState = MenuState.Closed;
		inGameMenu.closeMenu();
		resumeTime();
	}
	
	/// <summary>
	/// Needs gameSettings; the next level index is set up before the Field scene loads.
	/// </summary>
	public virtual void nextLevel (  )
	{
		int levelIndex = gameSettings.getCurrentLevelIndex();
		levelIndex++;
		gameSettings.setUpLevelData(levelIndex);
		Application.LoadLevel("Field");
	}
	
	public virtual void retryLevel (  )
	{
		Application.LoadLevel("Field");
	}
	
	public virtual void exitGame (  )
	{
		resumeTime();
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// A name with no matching case plays nothing.
	/// </summary>
	public virtual void playSound ( string soundType )
	{
		switch ( soundType )
		{
			case "Hit":
				soundController.playHitSound();
				break;
			case "PassBlocked":
				soundController.playPassBlocked();
				break;
			case "Victory":
				soundController.playVictory();
				break;
			case "PassCompleted":
				soundController.playPassCompleted();
				break;
			case "FirstDown":
				soundController.playFirstDown();
				break;
			case "Hike":
				soundController.playHike();
				break;
			case "PassIncomplete":
				soundController.playPassIncomplete();
				break;
			case "Sack":
				soundController.playSack();
				break;
			case "Defeat":
				soundController.playDefeat();
				break;
			case "Pass":
				soundController.playPass();
				break;
			case "1Star":
				soundController.playStars(1);
				break;
			case "2Star":
				soundController.playStars(2);
				break;
			case "3Star":
				soundController.playStars(3);
				break;
			case "Dropped":
				soundController.playDropped();
				break;
			case "ExpUp":
				soundController.playExpUp();
				break;
		}
	}
	
}
