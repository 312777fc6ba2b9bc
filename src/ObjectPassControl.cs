/*
 * Drives an on-field aiming control for the quarterback's pass. Each frame Update keeps the
 * control under the quarterback and turns the handle's collider on or off from the quarterback's
 * canThrow flag. The expected order of calls is touch, then setPos while dragging, then release.
 * While aiming, the handle's drag offset is mirrored into a cursor, the receiver nearest the
 * cursor is highlighted, and a timer tints the control and grows the cursor. release throws at the
 * cursor with a random spread that grows with the cursor's size, then resets the visuals.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ObjectPassControl : MonoBehaviour
{
	public Transform quarterback;
	
	public UnitController quarterbackController;
	
	public Transform currentReceiver;
	
	public float controlScale;
	
	public Material controlMat;

	/// <summary>
	/// Set by touch and cleared by release; while true, Update runs the aiming branch.
	/// </summary>
	private bool touched;

	private bool ready;
	
	private Transform handle;

	private Transform arc;

	private Transform cursor;
	
	private Transform connector;

	private BoxCollider collision;

	private Vector3 cursorGoal;

	private GameController gameController;
	
	/// <summary>
	/// touch sets this to -1, and each aiming frame adds half the elapsed real seconds, so the
	/// clamped value stays 0 for two seconds and reaches 1 after four.
	/// </summary>
	private float aimTimer;

	private double lastTime = 0;

	private double currentTime = 0;

	/// <summary>
	/// Measured with realtimeSinceStartup rather than Time.deltaTime, so these animations ignore
	/// Time.timeScale.
	/// </summary>
	private float deltaTime;

	public virtual void Start()
	{
		lastTime = Time.realtimeSinceStartup;
		gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		handle = transform.Find("Handle");
		arc = transform.Find("Arc");
		cursor = transform.Find("Cursor");
		connector = transform.Find("Connector");
		collision = (BoxCollider)handle.GetComponent(typeof(BoxCollider));
	}
	
	public virtual void Update()
	{
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		// While a quarterback is assigned, ready and the collider follow canThrow every frame,
		// which overrides any earlier show or hide call.
		if(quarterback)
		{
			if(!quarterbackController)
			{
				quarterbackController = (UnitController)quarterback.GetComponent(typeof(UnitController));
			}
			Vector3 pos = transform.position;
			pos.x = quarterback.position.x;
			transform.position = pos;
			pos = transform.position;
			pos.y = 0.01f;
			transform.position = pos;
			pos = transform.position;
			pos.z = quarterback.position.z;
			// These three assignments place the control at the quarterback's x and z, just above
			// the ground at y 0.01.
			transform.position = pos;
			if (quarterbackController.canThrow)
			{
				this.ready = true;
				collision.enabled = true;
			}
			else
			{
				this.ready = false;
				collision.enabled = false;
			}
		}
		if(this.touched == true)
		{
			currentReceiver = findIntendedTarget();
			handle.renderer.material.color = Color.Lerp(handle.renderer.material.color, Color.white, deltaTime * 10);
			Vector3 temp = handle.localPosition;
			// The cursor mirrors the handle about the control's centre, shifted forward 0.5. For
			// example, a handle at local (1, y, -2) gives (-1, 0.01, 2.5), which is then
			// multiplied by controlScale.
			cursorGoal = new Vector3(-temp.x, 0.01f, -temp.z+0.5f);
			cursorGoal *= controlScale;
			// A lerp factor of deltaTime * 10 closes about a sixth of the gap per frame at 60 fps.
			cursor.localPosition = Vector3.Lerp(cursor.localPosition, cursorGoal, deltaTime * 10);
			float lookDir = Util.getDirection(arc, cursor);
			arc.rotation = Quaternion.Euler(0, lookDir, 0);
			float arcDir = Util.getDirection(connector, handle);
			connector.rotation = Quaternion.Euler(0, arcDir + 180, 0);
			handle.rotation = Quaternion.Euler(0, arcDir + 180, 0);
			float dist = Vector3.Distance(arc.position, cursor.position);
			arc.localScale = new Vector3(1, dist, dist);
			// Connector depth is the arc length in handle units, and release checks it before
			// throwing.
			connector.localScale = new Vector3(1, dist / controlScale, dist / controlScale);
			this.aimTimer += 0.5f* deltaTime;
			float aimTimerTrim = Mathf.Clamp01 (aimTimer);
			// timerDist runs from 0 to 2. The colour fades green to yellow over the third second
			// after touch, then yellow to red over the fourth.
			float timerDist = aimTimerTrim * 2;
			// Aims of 3 units or less are shown in black.
			if (dist > 3)
			{
				if (timerDist < 1)
				{
					controlMat.color = Color.Lerp(Color.green, Color.yellow, timerDist);
				}
				else
				{
					controlMat.color = Color.Lerp(Color.yellow, Color.red, timerDist - 1);
				}
			}
			else
			{
				controlMat.color = Color.black;
			}
			aimTimerTrim *= 3;
			aimTimerTrim += 1;
			// The cursor scale grows from 1 to 4 as the timer fills.
			cursor.localScale = new Vector3(aimTimerTrim,aimTimerTrim,aimTimerTrim);
		}
		else
		{
			// When not aiming, the handle eases back to local (0, 0, -2) with zero yaw.
			handle.localPosition = Vector3.Lerp(handle.localPosition, new Vector3(0, 0, -2), deltaTime * 10);
			float newAngle = Mathf.LerpAngle(handle.eulerAngles.y, 0, deltaTime * 10);
			Vector3 handleAngles = handle.eulerAngles;
			handleAngles.y = newAngle;
			handle.eulerAngles = handleAngles;
		}
		// This runs after the aiming branch, so on aiming frames the handle colour is blended
		// twice.
		if(ready)
		{
			handle.renderer.material.color = Color.Lerp(handle.renderer.material.color, new Color(0.4f, 0.4f, 0.4f), deltaTime * 10);
		}
		else
		{
			handle.renderer.material.color = Color.Lerp(handle.renderer.material.color, Color.black, deltaTime * 10);
		}
	}
	
	public virtual void show()
	{
		ready = true;
		collision.enabled = true;
	}
	
	public virtual void hide()
	{
		ready = false;
		collision.enabled = false;
	}

	/// <summary>
	/// Stops the quarterback, makes him face the cursor, and starts the aim timer below zero to
	/// give a grace period.
	/// </summary>
	public virtual void touch()
	{
		touched = true;
		quarterbackController.StartCoroutine(quarterbackController.stopMoving());
		quarterbackController.setLookAt(cursor);
		aimTimer = -1;
		quarterbackController.QBReadyAnim();
	}

	public virtual IEnumerator release()
	{
		this.touched = false;
		// A throw happens only if the arc is at least one controlScale long. For example, with
		// controlScale 2 the cursor must be at least 2 units from the arc.
		if (connector.localScale.z >= 1 )
		{
			Vector3 targetOffset = new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f);
			// Each axis is offset by up to half the cursor scale either way, so up to ±2 units at
			// the full scale of 4.
			targetOffset *= cursor.localScale.x;
			Vector3 targetPos = cursor.position + targetOffset;
			((UnitController)quarterback.GetComponent(typeof(UnitController))).StartCoroutine(((UnitController)quarterback.GetComponent(typeof(UnitController))).throwBall(currentReceiver, targetPos));
			gameController.resumeTime();
			controlMat.color = Color.black;
			arc.rotation = Quaternion.identity;
			arc.localScale = Vector3.one;
			connector.rotation = Quaternion.identity;
			connector.localScale = Vector3.one;
			cursor.localPosition = Vector3.zero;
			cursor.rotation = Quaternion.identity;
			cursor.localScale = Vector3.one;
			((UnitController)currentReceiver.GetComponent(typeof(UnitController))).hideReceiver();
			quarterbackController.QBThrowAnim();
			// WaitForSeconds uses scaled time, so this delay runs after resumeTime.
			yield return new WaitForSeconds(1);
			quarterbackController.setLookAt(null);
		}
	}

	public virtual void setPos(Vector2 touchPos)
	{
		// Moves the handle in world space: touch x becomes world x and touch y becomes world z,
		// and height is unchanged.
		float x = touchPos.x;
		Vector3 handlePos = handle.position;
		handlePos.x = x;
		handle.position = handlePos;
		float y = touchPos.y;
		handlePos = handle.position;
		handlePos.z = y;
		handle.position = handlePos;
	}

	/// <summary>
	/// Among running backs, wide receivers and tight ends, returns the one whose aim point is
	/// nearest the cursor. It hides every candidate's marker and then shows only the winner's.
	/// </summary>
	public virtual Transform findIntendedTarget()
	{
		Transform closestTarget = null;
		float smallestDist = Mathf.Infinity;
		var receivers = GameObject.FindGameObjectsWithTag("Player");
		UnitController receiverController = null;
		foreach(GameObject receiver in receivers)
		{
			receiverController = (UnitController)receiver.GetComponent(typeof(UnitController));
			if (receiverController.playerType == PlayerType.Runningback || receiverController.playerType == PlayerType.WideReceiver || receiverController.playerType == PlayerType.TightEnd)
			{
				receiverController.hideReceiver();
				// The aim point is 3 units ahead of the receiver in the receiver's local space.
				Vector3 relativePos = receiver.transform.TransformPoint(new Vector3(0, 0, 3));
				Vector3 distanceVect = cursor.position - relativePos;
				// Squared distance orders candidates the same way as true distance, without a
				// square root.
				float distance = distanceVect.sqrMagnitude;
				if (distance < smallestDist)
				{
					closestTarget = receiver.transform;
					smallestDist = distance;
				}
			}
		}
		receiverController = (UnitController)closestTarget.GetComponent(typeof(UnitController));
		receiverController.showReceiver();
		return closestTarget;
	}
}
