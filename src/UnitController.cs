using UnityEngine;
using System.Collections;

[System.Serializable]
public class UnitController : MonoBehaviour {

	GameController gameController;	//Reference to the GameController

	public UnitMover unitMover;	//Reference to the unit's mover object
	public UnitAnimator unitAnimator;	//Reference to the unit's animator object

	public Transform unitMesh;		//Reference to the unit's mesh for LookAt adjustments
	
	public int playerId = -1;			//Player ID: which player this unit responds to
	public PlayerType playerType = PlayerType.Lineman;

	public Transform lookAtTarget = null;	//Specific target to look at (QB and other passers)
	public float lookAtGoal = 0f;	//Where we want to look at, chosen based on our backwards state

	public Transform torsoTwist;	//Reference to the rotating upper torso
	public Transform rightHand;	//Reference to the right hand, to detach the ball when catching
	public ParticleEmitter footDust;	//Run/Spin kick up dust
	public bool hasBall = false;	//Whether we have the ball or not
	public bool canThrow = false;	//Whether we can throw
	/// <summary>
	/// -1 means not tracking. readyToCatch sets it to 0, and collisions only count it upward while
	/// it is 0 or more.
	/// </summary>
	public int distraction;	//number of frames in the air (0 = ready, -1 = n/a)
	public bool playOver = false;	//Whether the current play is over or not
	
	public bool liningUp = false;	//Whether we are lining up before a play
	public bool linedUp = false;	//Whether we are lined up or not
	public float collisionTimeOut = 0f;	//Collision timeout from being hit
	
	public GameObject collisionEffect;	//Collision particle effect to instantiate when being knocked
	
	// Use this for initialization
	public virtual void  Start ()
	{
		unitMover = (UnitMover) gameObject.GetComponent(typeof(UnitMover));	//Connect up the mover

		unitAnimator = (UnitAnimator) gameObject.GetComponent(typeof(UnitAnimator));	//Grab the animator
		
		// The full path from this transform must match the rig hierarchy, or Find returns null and
		// grabBall fails when it parents the ball.
		rightHand = transform.Find("Player/Hips/TorsoTwist/Torso/RightShoulder/RightElbow/RightHand");	//Children have to be specified in order

		//Get the game controller
		gameController = (GameController) GameObject.Find("GameController").GetComponent(typeof(GameController));
		
		// Starts as not tracking, so collisions do not add distraction before a catch is set up.
		distraction = -1;
		
		//Destroy the path if we're on the second team
		if (transform.parent.name == "Team2")
		{
			// Team2 units are assumed to have a "Path" child. Without one, Destroy is handed a
			// null path.
			Transform path = transform.Find("Path");
			Destroy(path.gameObject);
		}
		
	}
	
	/// <summary>
	/// Each scale step adds 7% to the torso and removes 3% from the head. For example, scale 2
	/// gives a torso of 1.14 and a head of 0.94.
	/// </summary>
	public virtual void  setSize ( int scale  )
	{
		//Expand the torso and head for camera friendlyness
		float torsoFactor = 1f + scale * .07f;
		
		torsoTwist.localScale = new Vector3(torsoFactor, torsoFactor, torsoFactor);

		Transform head = transform.Find("Player/Hips/TorsoTwist/Torso/Head");
		
		if (!head)
			print("Cant find head!");
		else
		{
			float headFactor = 1f - scale * .03f;		
			head.localScale = new Vector3(headFactor, headFactor, headFactor);
		}
	}

	// Update is called once per frame
	public virtual void  Update ()
	{
		//Look at the target if we have one, and/or turn to face the direction we're going
		Vector2 unitPos = new Vector2(transform.position.x, transform.position.z);
		Vector2 lookAtPos;
		if (lookAtTarget)
		{
			lookAtPos = new Vector2(lookAtTarget.position.x, lookAtTarget.position.z);
		} else {
			Vector3 lookAtPos3 = transform.TransformPoint(Vector3.forward);
			lookAtPos = new Vector2(lookAtPos3.x, lookAtPos3.z);
		}
		
		//Forget about our lookAtTarget if we can throw
		if (canThrow && !lookAtTarget)
		{
			// A passer with no target aims at 0 degrees, which the torso twist in LateUpdate then
			// uses.
			lookAtGoal = 0f;
		} else {
			//Change our lookAtGoal to our forward direction
			lookAtGoal = Util.getDirection(unitPos, lookAtPos);
		}
		
		//Behavior based on players
		//Quarterback
		if (playerType == PlayerType.Quarterback)
		{
			//check if we can throw using our y position and whether we have the ball
			if (transform.position.z < gameController.lineOfScrimmage && hasBall)
				canThrow = true;
			else
				canThrow = false;
		}


		
	}
	
	//Late Update
	public virtual void  LateUpdate ()
	{
		//Twist our torso using triangles to face our goal direction
		if (canThrow || lookAtTarget)
		{		
			// Sets the world yaw, so the torso can face the goal no matter how the body is turned.
			Quaternion finalAngle = Quaternion.Euler(0f, lookAtGoal, 0f);
			torsoTwist.rotation = finalAngle;
		} else {
			torsoTwist.localRotation = Quaternion.identity;
		}

		//Animation back and forth with strafing
		float deltaAngle = Mathf.Abs(lookAtGoal - unitMover.rotGoal);
		// Backstep is set between 85 and 265 degrees and cleared under 90 or over 270, so it holds
		// its last value from 265 to 270.
		if (deltaAngle > 85 && deltaAngle < 265)
			unitAnimator.backstep = true;
		if (deltaAngle < 90 || deltaAngle > 270)
			unitAnimator.backstep = false;
	}
	
	//Set our chase target
	public virtual void  chaseMe ( Transform newTarget  )
	{
		unitMover.chaseTarget = newTarget;
	}
	
	//Tell the mover to go to a position
	public virtual void  gotoPosition ( Vector2 targetPos  )
	{
		unitMover.gotoPosition(targetPos);
	}
	
	//Stop our movement
	public virtual IEnumerator stopMoving ()
	{
		// Waits one frame for Start to assign the mover. If it is still unset after that,
		// stopMoving will fail.
		if (!unitMover)	//Just in case we run this on startup
			yield return new WaitForEndOfFrame();
			
		unitMover.stopMoving();
	}

	//Set up our ball
	public virtual void  grabBall ( Transform ball  )
	{
		gameController.showBallCarrier(transform);
		hasBall = true;
		// Parenting the ball to the hand makes it follow the hand animation.
		ball.parent = rightHand;

		//We hold it in our hand
		ball.localPosition = new Vector3(-.25f, -.25f, 0f);
		
		unitAnimator.reset();

		unitMover.chaseTarget = null;
		
		//Quarterbacks stop when they catch
		if (playerType == PlayerType.Quarterback)
			return;
		
		//Go towards the goal
		Vector2 gotoPos = new Vector2();
		// Runs straight downfield at 60 or -60 along z, keeping the current x.
		gotoPos.x = transform.position.x;
		
		if (transform.parent.name == "Team1")
			gotoPos.y = 60;
		else
			gotoPos.y = -60;
		
		gotoPosition(gotoPos);
		
		//Boost
		TeamController teamController = (TeamController) transform.parent.GetComponent(typeof(TeamController));
		teamController.endZoneRun();
		
		// Uses world z, so the sound plays for both teams whenever the catch is below 50.
		if (transform.position.z < 50)
			gameController.playSound("PassCompleted");
			
		unitMover.boostOn();
		
	}
	
	//Set our Y rotation, for use with throwing
	public virtual IEnumerator setRotation ( float newRot  )
	{
		// Same one-frame wait as in stopMoving.
		if (!unitMover)	//Just in case we run this on startup
			yield return new WaitForEndOfFrame();
			
		// The mover's goal is updated too, otherwise it would turn the unit back toward its old
		// heading.
		unitMover.rotGoal = newRot;	//Update our goal, because we might be moving already
		transform.rotation = Quaternion.Euler(0f, newRot, 0f);
	}

	//Pushed or tackled by attackers
	public virtual void  knockBack ( Vector3 dir , int attackStrength  )
	{
		//Don't get knocked back if we're a ghost
		if (rigidbody.isKinematic)
			return;
		//Check if we're pushable at all
		int delta = attackStrength - unitMover.balance;
		float rand = Random.value;
		
		// From 4 up the push lands 90% of the time, at 3 it lands 25%, and at 2 it lands 10%.
		if (delta >= 4)
		{
			if (rand > .9f)
				return;
		}
		else if (delta == 3)
		{
			if (rand > .25f)
				return;
		}
		else if (delta == 2)
		{
			if (rand > .1f)
				return;
		}
		else if (delta <= 1)
		{
			//Can't be pushed
			return;
		}
		//Collision effect
		Instantiate(collisionEffect, torsoTwist.position, Quaternion.identity);
		
		//Knockback anim
		unitAnimator.knockBackAnim();

		//Turn off motion first
		rigidbody.velocity = Vector3.zero;
		// Velocity is zeroed on the line above so the impulse replaces current motion instead of
		// adding to it. For a unit direction the result is 150 sideways plus 300 upward.
		rigidbody.AddForce(dir*150f + (Vector3.up * 300f), ForceMode.Impulse);

		// The unit faces the way it is pushed, to the left or to the right.
		float rot = Util.getDirection(dir);
		rigidbody.rotation = Quaternion.Euler(0f, rot, 0f);
	}

	//When hit, drop the ball	
	public virtual void  fumble ()
	{
		hasBall = false;
		GameObject ball = GameObject.FindWithTag("Ball");
		ball.transform.parent = null;
	}
	
	//When put into another state, drop the ball
	public virtual void  dropBall ()
	{
		hasBall = false;
		unitMover.boostOff();
	}
	
	//Turn off collision during game actions
	public virtual void  collisionOff ()
	{
		gameObject.layer = LayerMask.NameToLayer("GroundOnly");
	}
	
	//Turn collision back on, in player-affiliation specific groups
	public virtual void  collisionOn ()
	{
		if (transform.parent.name == "Team1")
			gameObject.layer = LayerMask.NameToLayer("Team1");
		else
			gameObject.layer = LayerMask.NameToLayer("Team2");
	}
	
	//Show QB ready anim
	public virtual void  QBReadyAnim ()
	{
		unitAnimator.QBReadyAnim();
	}
	
	//Show QB throw anim
	public virtual void  QBThrowAnim ()
	{
		unitAnimator.QBThrowAnim();
	}
	
	//Throw the ball to the receiver, lead the receiver's target
	public virtual IEnumerator throwBall ( Transform receiver , Vector3 targetPos  )
	{
		// A coroutine with no ball does nothing, so calling it twice is harmless.
		if (!hasBall)
			yield break;
			
		lookAtTarget = receiver;	//Look at the target
		
		//Throw the ball to the receiver's pos
		ObjectBall obBall = (ObjectBall) gameController.ball.GetComponent(typeof(ObjectBall));
		obBall.thrown(targetPos, receiver);
		gameController.throwBall(receiver);
		
		//Other guy needs to pay attention now
		UnitController otherPlayer = (UnitController) receiver.gameObject.GetComponent(typeof(UnitController));
		otherPlayer.checkPassAwareness(new Vector2(targetPos.x, targetPos.z));
		
		//Other units can't stop the play
		gameController.blockPass(transform);
		
		// Cleared after the ball is handed to ObjectBall and the receiver has been alerted.
		hasBall = false;
		
		//Look at for a few seconds
		yield return new WaitForSeconds(2f);
		
		// After two seconds the look target is dropped, even if it has been reassigned since.
		lookAtTarget = null;
		
	}
	
	//Are we charging
	public virtual bool  isCharging ()
	{
		return unitMover.currentSpeed > .9f;
	}
	
	//Collision response
	public virtual void  OnCollisionEnter ( Collision collision  )
	{
		Transform theirBody = collision.gameObject.transform;
		
		//Turn off inAir if hitting the ground
		if (unitAnimator.inAir && theirBody.tag == "Field")
			unitAnimator.StartCoroutine(unitAnimator.hitGroundAnim());

		if (theirBody.tag == "Player")
		{
			//Only react with the other team
			if (theirBody.parent != transform.parent)
			{
				//Only damage the other team
				gameController.playSound("Hit");
				
				UnitController theirUnitController = (UnitController) theirBody.gameObject.GetComponent(typeof(UnitController));
				
				//Make them distracted
				if (theirUnitController.getDistraction() >= 0)
					theirUnitController.addDistraction();				
				
				//Tackle them if they have the ball, otherwise block
				if (theirUnitController.hasBall)
				{
					//Tackle the player
					unitMover.tackle(theirBody);
				} else {
					//Get knocked back by charging players
					Vector3 pushVel = rigidbody.velocity;
					// The squared threshold of 3.2 corresponds to a speed of about 1.79.
					if (pushVel.sqrMagnitude > 3.2f)
					{
						theirUnitController.knockBack(pushVel, unitMover.strength);
					}
				}
				
			} else {
				//player is on same team
				
				//Transform our coords
				Vector3 relativePos = transform.InverseTransformPoint(theirBody.position);
				
				//Deflect right or left based on which side we ran into
				//Only if we're in front of our buddy!
				if (relativePos.z > 0)
				{
					if (relativePos.x > 0)
					{
						unitMover.deflectDirection(-45f);
					} else {
						unitMover.deflectDirection(45f);
					}
				}
			}

		}
	}
	
	//Collision response every frame until we get unstuck
	public virtual void  OnCollisionStay ( Collision collision  )
	{
		Transform theirBody = collision.gameObject.transform;
		
		if (theirBody.tag == "Player")
		{
			//Only react with the other team
			if (theirBody.parent != transform.parent)
				unitAnimator.isPushing = true;
		}

	}
	
	//End collision response
	public virtual void  OnCollisionExit ( Collision collision  )
	{
		Transform theirBody = collision.gameObject.transform;
		
		if (theirBody.tag == "Player")
		{
			// Any player exit clears the pushing state, even while still touching another
			// opponent.
			unitAnimator.isPushing = false;
		}
	}

	//Go to the stance animation
	public virtual void  setStance ()
	{
		if (unitAnimator)
			unitAnimator.currentState = AnimState.Stance;
	}
	
	//RECEIVER
	//Show that we are a reciever
	public virtual void  showReceiver ()
	{
		// Linemen and centers never show the receiver marker.
		if (playerType == PlayerType.Lineman || playerType == PlayerType.Center)
			return;
		
		UnitPathController pathController = (UnitPathController) transform.gameObject.GetComponent(typeof(UnitPathController));
		pathController.receiverMarked = true;
	}
	
	//Hide that we are a reciever
	public virtual void  hideReceiver ()
	{
		UnitPathController pathController = (UnitPathController) transform.gameObject.GetComponent(typeof(UnitPathController));
		pathController.receiverMarked = false;
	}

	//Change the lookat target to look at	
	public virtual void  setLookAt ( Transform newTarget  )
	{
		if (newTarget == lookAtTarget)
			return;
			
		lookAtTarget = newTarget;
	}
	
	//Ready to catch the ball
	public virtual void  readyToCatch ( Transform ball  )
	{
		distraction = 0;	//You can catch, and you're in the air	
		setLookAt(ball);
		unitAnimator.catchAnim();
	}
	
	//Add to the distraction frame counter
	public virtual void  addDistraction ()
	{
		distraction++;
	}

	//Get the distraction frame counter
	public virtual int  getDistraction ()
	{
		return distraction;
	}

	//Turn towards the player's path more freely after the ball is thrown
	public virtual void  checkPassAwareness ( Vector2 passLoc  )
	{
		Vector2 unitPos = new Vector2(transform.position.x, transform.position.z);

		float passAngle = Util.getDirection(unitPos, passLoc);

		//If the pass is roughly ahead of us, head for it
		if (passAngle < 45 || passAngle > 315)
		{
			gotoPosition(passLoc);
		}
	}
	
	//Jump into the air
	public virtual void  jump ()
	{
		// Strength 2 gives an upward impulse of 300.
		float randForce = 200 + unitMover.strength * 50;
		rigidbody.AddForce(Vector3.up * randForce, ForceMode.Impulse);
		unitAnimator.jumpAnim();
	}
	
	//Called before play startup
	public virtual void  reset ()
	{
		collisionOn();

		//Make sure we've stopped moving
		StartCoroutine(stopMoving());
		
		distraction = -1;
	}
}
