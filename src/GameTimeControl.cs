/*
 * Eases Unity's Time.timeScale toward a target rate each frame. It can also hold a reduced rate
 * for a set number of real seconds before returning to normal speed. Callers set the target
 * through pauseTime, resumeTime or setTime, and Update does the easing and the countdown.
 */
using UnityEngine;

public class GameTimeControl : MonoBehaviour {

	public bool paused = false;
	/// <summary>
	/// playerPause is only toggled by the player pause methods and is separate from paused; nothing
	/// in this class lets it affect the time scale.
	/// </summary>
	public bool playerPause = false;

	/// <summary>
	/// currentRate is the rate actually applied; goalRate is the rate it is heading toward.
	/// </summary>
	private float currentRate;
	public float goalRate;
	public float pauseTimer;
	
	private double lastTime;
	private double currentTime;
	
	private float deltaTime;

	// Use this for initialization
	public virtual void Start () {
		lastTime = Time.realtimeSinceStartup;
		resumeTime();
	}

	// Update is called once per frame
	public virtual void Update () {
		// Real time is used because Time.deltaTime shrinks with timeScale, which this class
		// changes. At scale 0, a scaled delta would stop both the easing and the countdown.
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float) (currentTime - lastTime);
		
		lastTime = Time.realtimeSinceStartup;
		
		// The countdown runs in real seconds and restores normal speed once it drops below zero.
		if (pauseTimer > 0) {
			pauseTimer -= deltaTime;
			if (pauseTimer < 0) 
				resumeTime();
		}
		// Each frame closes a deltaTime * 8 share of the gap, then snaps to the goal once within
		// 0.01. Example: easing from 0 toward 1 over a 0.016 s frame gives 0.128.
		if ( Mathf.Abs(currentRate - goalRate) > 0.01f ) 
			currentRate = Mathf.Lerp(currentRate, goalRate, deltaTime * 8);
		else {
			currentRate = goalRate ;
		}
		Time.timeScale = currentRate;
	}

	// Pauses Game Thread
	public virtual void pauseTime() {
		goalRate = 0;
		paused = true;
	}

	public virtual void pauseTime(float pauseAmount, float timeAmount) {
		goalRate = pauseAmount;
		pauseTimer = timeAmount;
		paused = true;
		print("pausing for " + timeAmount + " seconds");
	}

	public virtual void resumeTime() {
		goalRate = 1;
		paused = false;
	}

	// Toggles the player's pause
	public virtual void togglePlayerPause() {
		if(playerPause) 
			playerPauseOff();
		else
			playerPauseOn();
	}
	public virtual void playerPauseOn() {
		playerPause = true;
	}
	public virtual void playerPauseOff() {
		playerPause = false;
	}

	public virtual void setTime(float scale) {
		goalRate = scale;
		// Scale 0 sets the paused flag and any other scale clears it.
		if (scale == 0)
			paused = true;
		else 
		paused = false;
	}
}
