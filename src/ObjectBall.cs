/*
 * Moves the football through a play: it rides to the player it is hiked to, flies under physics
 * when thrown, and settles catches, drops, deflections and incompletions on collision. While the
 * ball is parented during Playing, its z is checked against the next first-down line and a goal
 * line at z 50, and GameController is called for markers, sounds and experience. reset sets the
 * first-down line and makes the ball kinematic and unparented again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectBall : MonoBehaviour
{

	private GameController gameController;
	private TeamController team1Controller;
	private TeamController team2Controller;
	private SphereCollider ballCollision;
	private bool ballDown;
	private bool ballLoose;
	private bool lockedOn;
	private AnimationCurve throwCurve;
	private Transform hikeTarget;
	private Transform intendedTarget;
	private float nextFirst;
	private bool firstReady;
	private bool touchDown;
	private bool deflected;

	public ObjectBall()
	{
		throwCurve = new AnimationCurve();
	}

	public virtual void Start()
	{
		this.gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		this.team1Controller = (TeamController)GameObject.Find("Team1").GetComponent(typeof(TeamController));
		this.team2Controller = (TeamController)GameObject.Find("Team2").GetComponent(typeof(TeamController));
		// The collider stays off and the body kinematic until a throw, so the ball hits nothing
		// while held or hiked.
		ballCollision = (SphereCollider)GetComponent(typeof(SphereCollider));
		ballCollision.enabled = false;
		this.rigidbody.isKinematic = true;
	}

	public virtual IEnumerator initBall()
	{
		// The lock is cleared at the throw, so a close receiver is locked onto only once.
		this.lockedOn = false;
		// After a throw the ball flies for 0.25 s without collisions before catches and bounces
		// can register.
		yield return new WaitForSeconds(0.25f);
		ballCollision.enabled = true;
		this.rigidbody.isKinematic = false;
	}

	public virtual void Update()
	{
		if (this.hikeTarget) {
			Vector3 hikeGoal = this.hikeTarget.position;
			hikeGoal.y = hikeGoal.y + 1;
			base.transform.position = Vector3.MoveTowards(base.transform.position, hikeGoal, Time.deltaTime * 10);
			// The ball moves 10 units a second toward a point one unit above the target and is
			// handed over once within about 0.32 units (square 0.1).
			if ((base.transform.position - hikeGoal).sqrMagnitude < 0.1f) {
				((UnitController)this.hikeTarget.GetComponent(typeof(UnitController))).grabBall(base.transform);
				this.hikeTarget = null;
			}
		}
		if (this.intendedTarget && !this.lockedOn) {
			float sqrDistance = (this.intendedTarget.position - base.transform.position).sqrMagnitude;
			// Locks on within about 7.07 units (square 50), alerting GameController and readying
			// the receiver to catch.
			if (sqrDistance < 50) {
				this.lockedOn = true;
				this.gameController.blockPass(this.intendedTarget);
				UnitController unitController = (UnitController)this.intendedTarget.GetComponent(typeof(UnitController));
				unitController.readyToCatch(base.transform);
			}
		}
		// The scoring checks run only while the ball has a parent; thrown and reset both clear it.
		if (this.gameController.currentState == PlayState.Playing && base.transform.parent) {
			if (this.firstReady) {
				if (base.transform.position.z > this.nextFirst) {
					this.firstReady = false;
					// Past z 50 the first-down sound is skipped, but the marker and the 5
					// experience still apply.
					if (base.transform.position.z < 50) {
						gameController.playSound("FirstDown");
					}
					this.gameController.markFirstDown(base.transform.position);
					gameController.addExp(team1Controller.getBallCarrier(), 5);
				}
			}
			// touchDown stays true until reset, so the touchdown and its experience are given once
			// per play: 20 for a quarterback carrier, 5 otherwise.
			if (base.transform.position.z > 50 && !touchDown) {
			this.gameController.StartCoroutine(this.gameController.touchDown(base.transform.position));
			Transform ballCarrier = team1Controller.getBallCarrier();
			UnitController unitController = (UnitController)ballCarrier.GetComponent(typeof(UnitController));
			if (unitController.playerType == PlayerType.Quarterback) {
				gameController.addExp(team1Controller.getBallCarrier(), 20);
			} else {
				gameController.addExp(team1Controller.getBallCarrier(), 5);
			}
			this.touchDown = true;
			}
		}
	}

	public virtual void hiked(Transform newTarget)
	{
		this.hikeTarget = newTarget;
	}

	public virtual void thrown(Vector3 throwTarget, Transform targetPlayer)
	{
		this.gameController.markerPassTarget.showMarker(throwTarget);
		base.transform.parent = null;
		this.rigidbody.isKinematic = false;
		this.rigidbody.velocity = Util.BallisticVel(base.transform.position, throwTarget);
		StartCoroutine(initBall());
		this.intendedTarget = targetPlayer;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		Transform hit = collision.gameObject.transform;
		// Any collision ends the lock and frees the intended receiver's animation and look target.
		this.lockedOn = false;
		if (this.intendedTarget) {
			((UnitAnimator)this.intendedTarget.GetComponent(typeof(UnitAnimator))).reset();
			((UnitController)this.intendedTarget.GetComponent(typeof(UnitController))).setLookAt(null);
			this.intendedTarget = null;
		}
		if (hit.tag == "Field") {
			if (ballLoose) {
				print("looseBall");
			} else {
				this.gameObject.layer = LayerMask.NameToLayer("GroundOnly");
				this.gameController.StartCoroutine(this.gameController.incomplete());
			}
		}
		if (hit.tag == "Player") {
			// A player outside Team1 blocks the pass: the ball keeps flying, and deflected makes a
			// later Team1 catch worth 10 experience.
			if (hit.parent.name != "Team1") {
				gameController.playSound("PassBlocked");
				deflected = true;
				return;
			}
			UnitController unitController = (UnitController)hit.GetComponent(typeof(UnitController));
			UnitAnimator unitAnimator = (UnitAnimator)hit.GetComponent(typeof(UnitAnimator));
			int distraction = unitController.getDistraction();
			float chance = UnityEngine.Random.value;
			// A distraction above 1 always misses, and exactly 1 drops half the time; both leave
			// the ball free. At 0 or below the catch always succeeds.
			if (distraction > 1) {
				unitAnimator.missAnim();
				return;
			} else if (distraction == 1) {
				if (chance > 0.5f) {
					gameController.playSound("Dropped");
					unitAnimator.missAnim();
					return;
				}
			}
			ballCollision.enabled = false;
			this.rigidbody.isKinematic = true;
			ballLoose = false;
			unitController.grabBall(base.transform);
			if (deflected) {
				gameController.addExp(hit, 10);
			}
			if (!ballLoose) {
				gameController.markPassComplete(base.transform.position);
			}
			gameController.runningBall();
		}
	}

	public virtual void reset(float newFirst)
	{
		this.nextFirst = newFirst;
		this.firstReady = true;
		this.touchDown = false;
		this.gameObject.layer = LayerMask.NameToLayer("Default");
		ballCollision.enabled = false;
		base.transform.parent = null;
		this.rigidbody.isKinematic = true;
		Vector3 position = base.transform.position;
		// Only x and height are reset; z is kept, so the ball stays at its current downfield spot.
		position.x = 0;
		position.y = 0.2f;
		base.transform.position = position;
		intendedTarget = null;
		deflected = false;
	}
}
