/*
 * Moves a physics-driven unit by choosing a heading in Update and applying it in FixedUpdate.
 * Update takes its heading from the current waypoint of a path given to setPath, or else from a
 * goto point or a chase target; with none of these, speed drops to zero. While play is not over, a
 * dead unit also runs this goto and chase logic. FixedUpdate pushes the rigidbody forward and
 * turns it toward rotGoal, or pins a tackler to its victim's head. Each tackler raises the
 * victim's tackledCount, and after more than a second held, the victim is sacked, dropping any
 * ball it carries.
 */
using UnityEngine;

[System.Serializable]
public class UnitMover : MonoBehaviour {

	public UnitAnimator unitAnimator;
	public GameController gameController;

	private Vector2[] currentPath;
	/// <summary>
	/// When true, the three-second step timeout never skips waypoints, so a preset path is followed
	/// point by point.
	/// </summary>
	private bool pathPreSet;

	/// <summary>
	/// Index into currentPath; -1 means no path is being followed, which lets Update fall through
	/// to goto or chase.
	/// </summary>
	public int currentStep;
	private float currentStepTime;
	public float rotGoal;
	public float rotOffset;
	public float currentSpeed;
	public float baseSpeed;
	public bool boost;
	public int strength;
	public int speed;
	public int balance;

	public float sprintGoal;
	public float sprintBonus;
	public float maxBonus;

	public bool gotoControl;
	public Vector2 gotoGoal;
	public Transform chaseTarget;
	public Transform tackleTarget;
	public int tackledCount;
	public Vector3 tackledOffset;
	public float sackTimer = 0f;

	public void Start() {

		gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		unitAnimator = (UnitAnimator)gameObject.GetComponent(typeof(UnitAnimator));
		
		currentStep = -1;
	
	}

	public void Update() {

		if (gameController.currentState == PlayState.Ready) return;

		Vector2 targetPos;
		Vector2 unitPos;
		currentSpeed = baseSpeed;
		// Boost adds speed * 0.075, so speed 4 raises currentSpeed by 0.3.
		if (boost) currentSpeed += speed * 0.075f;
		float checkTackled;

		if (currentStep != -1 && !gotoControl) {
			targetPos = currentPath[currentStep];
			unitPos = new Vector2(transform.position.x, transform.position.z);
			// Time on the current waypoint, reset by setWayPoint, feeds the timeout below.
			currentStepTime += Time.deltaTime;
			rotGoal = Util.getDirection(unitPos, targetPos);

			//check arrival
			if ((unitPos - targetPos).sqrMagnitude < 0.5f) setWayPoint();
			// A waypoint counts as reached at a squared distance under 0.5, about 0.71 units.
			// Otherwise a non-preset path advances after more than 3 seconds on one step.
			if (currentStepTime > 3 && !pathPreSet) setWayPoint();
			
		} else if (gameController.currentState != PlayState.PlayOver || unitAnimator.currentState == AnimState.Dead) {
		
			if (gotoControl) {
				unitPos = new Vector2(transform.position.x, transform.position.z);
				rotGoal = Util.getDirection(unitPos, gotoGoal) + rotOffset;
				// Same arrival radius as path waypoints; reaching it hands control back through
				// gotoEnd.
				if ((unitPos - gotoGoal).sqrMagnitude < 0.5f) gotoEnd();

			} else if (chaseTarget && !gotoControl) {
				targetPos = new Vector2(chaseTarget.position.x, chaseTarget.position.z);
				unitPos = new Vector2(transform.position.x, transform.position.z);
				rotGoal = Util.getDirection(unitPos, targetPos) + rotOffset;
				
			} else {
				currentSpeed = 0;
				sprintGoal = 0;
			}

		} 

		//check if tackled
		if (tackledCount > 0) {
			checkTackled = (Random.value + strength * 0.1f) * 0.5f;
			// The timer runs only while at least one tackler holds on; passing one second resets
			// it and sacks the unit, and sacked() clears the count.
			sackTimer += Time.deltaTime;
			if (sackTimer > 1f) {
				sackTimer = 0;
				sacked();
			}
		}

		// The deflection from deflectDirection decays toward zero at a frame-rate-scaled rate, so
		// a shove bends the heading only briefly.
		rotOffset = Mathf.Lerp(rotOffset, 0f, Time.deltaTime);
	}
	
	public void FixedUpdate() {
		
		if (gameController.currentState == PlayState.Ready) {

			// Before the snap the unit faces rotGoal exactly with no force applied, so lined-up
			// units hold their facing.
			rigidbody.rotation = Quaternion.Euler(0f, rotGoal, 0f);
			return;
		}

		if (!unitAnimator.inAir && !tackleTarget) {
			//walk / run
			rigidbody.AddRelativeForce(Vector3.forward * currentSpeed * 300f);
			rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, Quaternion.Euler(0f, rotGoal, 0f), 0.3f);
			
		} else if (tackleTarget) {
			rigidbody.rotation = tackleTarget.rotation;
			// The tackler moves at most 0.2 per physics step toward the victim's head plus its
			// seat offset.
			rigidbody.position = Vector3.MoveTowards(rigidbody.position, tackleTarget.position + tackledOffset, 0.2f);
		
		} else {
			sprintGoal = 0;
		}
	
	}

	public void setBaseSpeed(float newSpeed) {
		baseSpeed = newSpeed;
	}

	public void tackle(Transform newTarget) {
		// If the head bone path is missing, tackleTarget stays null and the tackle has no effect.
		tackleTarget = newTarget.Find("Player/Hips/TorsoTwist/Torso/Head");
		if (!tackleTarget) return;

		UnitMover enemyMover = (UnitMover)newTarget.GetComponent(typeof(UnitMover));
		enemyMover.tackled();

		// The first tackler sits directly on the head, the second and third to either side; later
		// tacklers keep whatever offset they last had. tackled() has already counted this one.
		switch (enemyMover.tackledCount - 1) {
			case 0 :
				tackledOffset = new Vector3(0f, 0f, 0f);
				break;

			case 1 : 
				tackledOffset = new Vector3(0.25f, 0.1f, 0.05f);
				break;

			case 2 : 
				tackledOffset = new Vector3(-0.25f, 0.1f, 0.05f);
				break;

			default :
				break;
		}

		// The tackler is made kinematic so physics forces no longer move it while it follows the
		// head.
		rigidbody.isKinematic = true;
		((UnitController)transform.GetComponent(typeof(UnitController))).collisionOff();
	}

	public void deflectDirection(float amount) {
		rotOffset += amount;
	}

	public void tackled() {
		tackledCount++;
		sprintGoal = 0;
	}

	public void sacked() {

		tackledCount = 0;
		UnitController unitController = (UnitController)gameObject.GetComponent(typeof(UnitController));

		if (unitController.hasBall) {
			unitController.dropBall();
			gameController.StartCoroutine(gameController.down(transform));
		}

		unitAnimator.sackedAnim();
	}

	public void setPath(Vector2[] newPath, bool preset) {
		pathPreSet = preset;
		gotoControl = false;
	
		// The path is copied element by element, so later changes to the caller's array do not
		// affect following.
		currentPath = new Vector2[newPath.Length];
		int i;
		Vector2 pos;
		for (i = 0; i < newPath.Length; i++) {
			pos = newPath[i];
			currentPath[i] = pos;
		}

		// Following starts at index 1, not 0.
		if (currentPath.Length > 0) currentStep = 1;
		else currentStep = -1;
	}

	public void setWayPoint() {
		currentStepTime = 0;
		
		// On the last two points the sprint bonus is dropped.
		if (currentStep >= currentPath.Length - 2)
			sprintGoal = 0;
		
		if (currentStep >= currentPath.Length - 1) {
			//end
			rotGoal = transform.eulerAngles.y;
			stopMoving();
				
		} else {
			currentStep++;

			if (maxBonus > 0) {
				Vector2 nextPoint = currentPath[currentStep];
				Vector2 currentPoint = new Vector2(transform.position.x, transform.position.z);
				rotGoal = Util.getDirection(currentPoint, nextPoint);
				float rotDif = Mathf.Clamp(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, rotGoal)), 0f, 50f);
				// Straight runs build the bonus and sharp turns cost it. A 0° turn adds 0.15, 15°
				// adds 0, and 50° or more subtracts 0.35. The result is clamped to 0..maxBonus.
				sprintGoal += 0.15f - rotDif / 50 * 0.5f;
				sprintGoal = Mathf.Clamp(sprintGoal, 0f, maxBonus);
			}
		}
	}

	public void gotoPosition(Vector2 targetPos) {
		gotoControl = true;
		gotoGoal = targetPos;
	}

	public void gotoEnd() {
		gotoControl = false;

		if (currentPath != null) {
			if (gameController.currentState == PlayState.Playing) {
				int step = currentStep;
				stopMoving();
				int endPos = currentPath.Length - 1;
				// After a goto during play the step index jumps three points ahead of where the
				// unit left its path, clamped to the last point, and following resumes there.
				currentStep = Mathf.Clamp(step + 3, 0, endPos);
			}
		}

		UnitController unitController = (UnitController)gameObject.GetComponent(typeof(UnitController));
		// A unit that was lining up ends its goto in stance, facing rotation 0.
		if (unitController.liningUp) {
			unitController.liningUp = false;
			unitAnimator.enterStance();
			rotGoal = 0;
		}
	}

	public void setChaseTarget(Transform newTarget) {
		chaseTarget = newTarget;
	}

	public void stopMoving() {
		currentStep = -1;
		gotoControl = false;
		currentSpeed = 0;
		// currentStep -1 stops path following in Update.
		unitAnimator.currentState = AnimState.Idle;
	}

	public void boostOn() {
		boost = true;
	}

	public void boostOff() {
		boost = false;
	}

}
