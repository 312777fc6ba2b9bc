/*
 * Follows the ball with a camera whose behavior depends on currentState, which playOver, reset,
 * passCam, runningCam and endPlayCam switch. Each frame it picks a desired position (a mode offset
 * plus the ball position) and a look point, then eases the camera and the smoothed lookAtGoal
 * toward them. It also slides pressToContinue to a height that depends on the mode. Timing uses
 * realtimeSinceStartup, so the camera keeps moving when Time.timeScale is 0.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameCamera : MonoBehaviour
{
  private double lastTime ;
  private double currentTime ;
  private float deltaTime ;
  public Transform ball ;
  public GameController gameController ;
  public Vector3 viewCloseUp ;
  public Vector3 viewPlay ;
  public float lookAhead ;
  public Vector3 lookAtGoal ;
  public Transform pressToContinue ;
  public ViewMode currentState = ViewMode.QBCam;

  public virtual void Start()
  {
this.lastTime = Time.realtimeSinceStartup;
this.gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
this.ball = this.gameController.ball;
this.transform.position = this.viewPlay;
  }
  public virtual void Update()
  {
this.currentTime = Time.realtimeSinceStartup;
// A real-time delta lets the easing continue while the game is paused through timeScale.
this.deltaTime = (float)(this.currentTime - this.lastTime);
this.lastTime = Time.realtimeSinceStartup;
Vector3 newCam = new Vector3();
Vector3 newLook = new Vector3();
float camHeight = -0.7F;
switch (this.currentState)
{
case ViewMode.QBCam:
newCam = (this.viewPlay + this.ball.position);
// The z position is clamped to -60..30; e.g. ball at z 45 with a viewPlay z of -10 gives 35,
// clamped to 30.
newCam.z = Mathf.Clamp(newCam.z, -60F, 30F);
// Halving x turns the camera only partly toward the sidelines, and lookAhead aims it down the
// field.
newLook = new Vector3((this.ball.position.x * 0.5F), 0, (this.ball.position.z + this.lookAhead));
this.lookAtGoal = Vector3.Lerp(this.lookAtGoal, newLook, this.deltaTime * 8F);
break;
case ViewMode.PassCam:
// Pass view uses a fifth of the play offset, so the camera sits much closer to the ball.
newCam = (this.viewPlay * 0.2F + this.ball.position);
newCam.z = Mathf.Clamp(newCam.z, -60F, 30F);
newLook = this.ball.position;
this.lookAtGoal = Vector3.Lerp(this.lookAtGoal, newLook, this.deltaTime * 5F);
break;
case ViewMode.RunningCam:
newCam = (this.viewPlay + this.ball.position);
newCam.z = Mathf.Clamp(newCam.z, -60F, 30F);
newLook = new Vector3((this.ball.position.x * 0.5F), 0, (this.ball.position.z + this.lookAhead));
this.lookAtGoal = Vector3.Lerp(this.lookAtGoal, newLook, this.deltaTime * 5F);
break;
case ViewMode.PlayOver:
newCam = (this.viewCloseUp + this.ball.position);
newLook = this.ball.position;
this.lookAtGoal = Vector3.Lerp(this.lookAtGoal, newLook, this.deltaTime * 5);
// This mode has no z clamp, and the raised height moves pressToContinue into view.
camHeight = -0.56F;
break;
case ViewMode.EndPlay:
// Four times the close-up offset, with the slowest look easing of any mode.
newCam = ((this.viewCloseUp * 4F) + this.ball.position);
newLook = this.ball.position;
this.lookAtGoal = Vector3.Lerp(this.lookAtGoal, newLook, this.deltaTime * 1);
break;
}
// Each frame the camera covers deltaTime*2 of the remaining gap, e.g. 4% at 0.02 s per frame.
this.transform.position = Vector3.Lerp(this.transform.position, newCam, this.deltaTime*2F);

//Animate my pressToContinue to fake it!
float animLo = Mathf.Lerp(pressToContinue.localPosition.y, camHeight, this.deltaTime * 5);
Vector3 localsPos = pressToContinue.localPosition;
localsPos.y = animLo;
pressToContinue.localPosition = localsPos;

// The camera looks at the smoothed point, not the raw target, so view changes do not jerk.
this.transform.LookAt(this.lookAtGoal);
  }
  public virtual void playOver()
  {
    this.currentState = ViewMode.PlayOver;
  }
  public virtual void reset()
  {
    this.currentState = ViewMode.QBCam;
    // Snaps instead of easing so a new play starts already framed on the ball.
    this.transform.position = this.viewPlay + this.ball.position;
    this.transform.LookAt(this.ball.position);
  }
  public virtual void passCam()
  {
    this.currentState = ViewMode.PassCam;
  }
  public virtual void runningCam()
  {
    this.currentState = ViewMode.RunningCam;
  }
  public virtual void endPlayCam()
  {
    this.currentState = ViewMode.EndPlay;
  }
}
