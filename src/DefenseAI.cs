/*
 * Steers the defensive team during a play. startPlay arms a countdown and gives an initial forward
 * shove. While playing, Update reruns giveCommands every thinkTime seconds, and ballThrown forces
 * an immediate rerun with the receiver stored as passTarget. Each cycle first refreshes shared
 * state in setUpStates (player lists, the opposing quarterback and whether he can throw), then
 * sends every unit to a role routine by its PlayerType, or to blitzCommand when blitz is set.
 * Roles pick targets with the find helpers and a line-of-sight test, and act through UnitMover
 * chase targets or UnitController positions; endPlay stops the cycle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DefenseAI : MonoBehaviour
{
  public GameController gameController;
  public float timer;
  public float thinkTime;
  public float playTime;
  public bool playing;

  public TeamController teamController;
  public TeamController opponentController;
  public Transform[] team;
  public Transform[] opponents;

  public bool blitz;
  public Transform passTarget;
  public Transform testMarker;
  public Transform quarterback;
  public bool QBCanThrow;
  public bool ballInAir;
  public bool coverReceivers;

public virtual void Start ()
{
	// GameController is read from this same GameObject, so both components must sit on one object.
	gameController = (GameController) GetComponent(typeof(GameController));
	// teamController and opponentController must be assigned before Start runs.
	setTeam(teamController.players);
	setOpponents(opponentController.players);
}

public virtual void Update ()
{
	if (playing)
	{timer -= Time.deltaTime;
	playTime += Time.deltaTime;
	if (timer < 0)
	cycleAI();
	}
}

public virtual void cycleAI ()
{
	giveCommands();
	// Resetting here means a forced cycle from ballThrown also restarts the wait before the next
	// one.
	timer = thinkTime;
}

public virtual void setTeam ( Transform[] newTeam )
{
	team = new Transform[newTeam.Length];
	// team now refers to the caller's array itself.
	team = newTeam;
}

public virtual void setOpponents ( Transform[] newTeam )
{
	opponents = new Transform[newTeam.Length];
	opponents = newTeam;
}

public virtual IEnumerator startPlay ()
{
	playTime = 0;
	// The first command cycle comes about 0.1 s after the play starts.
	timer = 0.1f;
	playing = true;
	// About one play in ten is a blitz; in either case the shove waits 0.2 s.
	if(Random.value < 0.1f)
	{
		print("BlitzOn");
		blitz = true;
		yield return new WaitForSeconds(0.2f);
		boostEveryone();
	}else
	{
		yield return new WaitForSeconds(0.2f);
		boostLinemen();
	} 
}

public virtual void endPlay ()
{
 playing = false;
 passTarget = null;
 blitz = false;
}

public virtual void ballThrown (Transform receiver)
{
 passTarget = receiver;
 cycleAI();
}

public virtual void boostLinemen ()
{
	foreach (Transform unit in team)
	{
		UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController)); 
		UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover)); 
		if (controller.playerType == PlayerType.Lineman)
			unit.rigidbody.AddRelativeForce(0,0,mover.speed*100,ForceMode.Impulse);
	}
}

public virtual void boostEveryone ()
{
	foreach (Transform unit in team)
	{
		UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover)); 
		unit.rigidbody.AddRelativeForce(0,0,mover.speed*100,ForceMode.Impulse);
	}
}

//Sort of controls each player
public virtual void giveCommands ()
{
	setUpStates();
	foreach (Transform unit in team)
	{
		// A blitz overrides every role, so the role checks below are skipped.
		if(blitz)
		{
			blitzCommand(unit);
			continue;
		}
		
		UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController)); 
		PlayerType modifier = controller.playerType;
		
		// Types not listed here get no command this cycle.
		if (modifier == PlayerType.Lineman)
		lineman (unit);
		else if (modifier == PlayerType.Cornerback)
		cornerback (unit);
		else if (modifier == PlayerType.Linebacker)
		linebacker (unit);
		else if (modifier == PlayerType.MiddleLinebacker)
		middleLinebacker (unit);
		else if (modifier == PlayerType.Safety)
		safety (unit);
	}
}

public virtual void lineman (Transform unit)
{
	//For now just rush the QB
	UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover)); 
	mover.setChaseTarget(gameController.ball);
}

public virtual void cornerback (Transform unit)
{
	// Nearest opposing wide receiver, or null if there is none.
	Transform target = findClosest(unit, PlayerType.WideReceiver);
	
	UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController));
	
	UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover));
	mover.boostOn();
	
	// Once a chase target is set, this unit makes no further decisions in later cycles; boostOn
	// has still run.
	if (mover.chaseTarget)
 return;
 
 if (!passTarget)
 { 
 // With the quarterback in sight, chase him; otherwise stand 80% of the way from him to the
 // receiver, e.g. QB at z 0 and receiver at z 20 gives z 16.
 if(checkQBVisibility(unit))
 	mover.setChaseTarget(quarterback);
 else
 {
    var tLoc = target.position;
 	var loc = Vector3.Lerp(quarterback.position, tLoc, 0.8f);
 	// gotoPosition takes world x and z packed as a Vector2.
 	controller.gotoPosition(new Vector2(loc.x,loc.z));
 }
 }else
 {
 	mover.setChaseTarget(passTarget);
 }
 }
 
 
public virtual void linebacker (Transform unit)
{
	// Prefer the deepest receiver or tight end on this unit's side of x = 0, else the nearest wide
	// receiver.
	Transform target = findDeepestInZone(unit);
	
	if(!target)
		target = findClosest(unit, PlayerType.WideReceiver);
	
	UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController)); 
	UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover));
	 mover.boostOn();
	
	if (mover.chaseTarget)
 return;
 
 if (!passTarget)
 { 
 	if(checkQBVisibility(unit))
 		mover.setChaseTarget(gameController.ball);
 	else
 	{
 		var tLoc = target.position;
 		// Set up 5 units beyond the target along z, e.g. receiver at z 12 puts the linebacker at z
 		// 17; testMarker must be assigned.
 		tLoc.z += 5;
 		controller.gotoPosition(new Vector2(tLoc.x,tLoc.z));
 		testMarker.position = tLoc;
 	}
 }
else
 {
 	mover.setChaseTarget(passTarget);
 }
}

public virtual void middleLinebacker (Transform unit)
{
	Transform target = quarterback;
	UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController));
	UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover));
	
	float lineOfScrimmage = gameController.lineOfScrimmage;
	
	// A thrown-ball target takes over, and the branch below then clears the look-at.
	if (passTarget)
 		mover.setChaseTarget(passTarget);
	 
	if (mover.chaseTarget)
 		controller.setLookAt(null);
	else if(QBCanThrow)
	{
		if(checkQBVisibility(unit))
 		{
 			mover.setChaseTarget(quarterback);
			controller.setLookAt(null);
		}
		else
		{
			Vector3 targetPosition = target.position;
			// Matches the quarterback's x at six beyond the line, e.g. line at 10 and QB at x 3
			// gives (3, 16).
			var posTarg = new Vector2(targetPosition.x, lineOfScrimmage + 6); //Stay 6 away from LOS
			controller.setLookAt(target);
			controller.gotoPosition(posTarg);
		}
	}
 	else
 	{
 		controller.setLookAt(null);
 		mover.setChaseTarget(gameController.ball);
 	}
}

public virtual void safety (Transform unit)
{
	Transform target = findDeepest();
 	UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController));
 	UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover));

	if(QBCanThrow)
	{
		Vector2 tTarg = new Vector2(target.position.x, target.position.z);
		var posTarg = tTarg;
		// posTarg.y holds world z; the int overload adds 5 to 9 units of depth beyond the deepest
		// opponent.
		posTarg.y += Random.Range(5,10);
		controller.setLookAt(target);
		controller.gotoPosition(posTarg);
	}
 	else
 	{
 		controller.setLookAt(null);
 		mover.setChaseTarget(gameController.ball);
 	}
}

public virtual void blitzCommand (Transform unit)
{
	float lineOfScrimmage = gameController.lineOfScrimmage;
	UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController));
 	UnitMover mover = (UnitMover) unit.GetComponent(typeof(UnitMover));
	mover.boostOn();
	
	if(QBCanThrow)
	{
		if (unit.position.z > lineOfScrimmage -1)
		{
		var target = new Vector2(unit.position.x, lineOfScrimmage-5);
		controller.gotoPosition(target);
		}
		else
		{
			mover.setChaseTarget(gameController.ball);
		}
	}
 	else
 	{
 		mover.setChaseTarget(gameController.ball);
 	}
}

public virtual Transform findClosest (Transform unit, PlayerType type)
{
	Transform closest = null;
	// Starting at infinity lets the first matching opponent win; the result is null when no
	// opponent has the type.
	float minDist = Mathf.Infinity;
	
	foreach (Transform other in opponents)
	{
		UnitController controller = (UnitController) other.GetComponent(typeof(UnitController));
		var dist = (other.position - unit.position);
		var distSqrd = dist.sqrMagnitude;
		// Squared distances keep the same order as true distances without a square root.
		if(distSqrd < minDist && controller.playerType == type)
		{
			closest = other;
			minDist = distSqrd;
		}
	}
		return closest;
}

public virtual Transform findDeepest ()
{
	Transform deepest = null;
	// Opponents at z of -50 or below are never picked, so null comes back if all are there.
	float maxDist = -50;
	
	foreach (Transform other in opponents)
	{
		if(other.position.z > maxDist)
			{
				maxDist = other.position.z;
				deepest = other;
			}
	}
		return deepest;
}

public virtual Transform findDeepestInZone (Transform unit)
{
	Transform deepest = null;
	float maxDist = -50;

	bool noZone; //1 means left of center unit, 0 right of center unit.
	bool plZone;
	
	foreach (Transform other in opponents)
	{
		noZone = false;
		plZone = false;
		// Same side means both x values are below 0, or both are 0 or above; e.g. unit at x -3 and
		// receiver at x -8 match, while a receiver at x 0 counts as the other side.
		if(unit.position.x < 0)
			noZone = true;
		if(other.position.x < 0)
			plZone = true;
		
		if(plZone == noZone)
		{
			UnitController controller = (UnitController) other.transform.GetComponent(typeof(UnitController));
			
			// Only wide receivers and tight ends count as deep threats here.
			if(controller.playerType == PlayerType.WideReceiver || controller.playerType == PlayerType.TightEnd)
				if(other.position.z > maxDist)
				{
					maxDist = other.position.z;
					deepest = other;
				}
		}
	}
		return deepest;
}

public virtual bool checkQBVisibility (Transform unit)
{
	RaycastHit hit;
	var start = unit.position;
	// Both ends are lifted to height 1 so the line runs at body height rather than along the
	// ground.
	start.y = 1f;
	var end = quarterback.position;
	end.y = 1f;
	// Visible only if the first collider hit belongs to the quarterback; anything between blocks
	// the view.
	if (Physics.Linecast(start, end, out hit))
	{
		UnitController controller = (UnitController) hit.transform.GetComponent(typeof(UnitController));
		if (controller && controller.playerType == PlayerType.Quarterback)
			return true;
		else return false;
	} 
	return false;
}

public virtual void setUpStates()
{
    // Lists are reloaded from the team controllers whenever either one is empty.
    if(team.Length < 1 || opponents.Length < 1)
 	{
 	setTeam(teamController.players);
	setOpponents(opponentController.players);
	}
	
	// A ball with no parent is treated as in the air.
	if(gameController.ball.parent == null)
		ballInAir = true;
	else ballInAir = false;
 	
 	foreach (Transform unit in opponents)
	{
		UnitController controller = (UnitController) unit.GetComponent(typeof(UnitController));
 		// If several quarterbacks exist, the last one wins; if none, quarterback and QBCanThrow
 		// keep their previous values.
 		if (controller.playerType == PlayerType.Quarterback)
 		{
 			quarterback = unit;
 			//Check if can throw;
			if (controller.canThrow)
				QBCanThrow = true;
			else QBCanThrow = false;
 		}
	} 	
}
}
