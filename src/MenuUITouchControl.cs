/*
 * Reads mouse input in the macOS editor and player, and touch input everywhere else, raycasts from
 * the main camera and reports each step of a press to MenuUIMananger. A press sends touchDown,
 * then touchDrag on every held frame, may send one swipe or long touch, and ends with touchUp,
 * plus a tap if no gesture fired. gestureArmed lets only the first gesture of a press through and
 * stops the tap after it. Escape maps to back, and the A or Menu keys map to menu.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MenuUITouchControl : MonoBehaviour
{

	public MenuUIMananger uiManager;
	public Vector2 touchDistance;
	public Transform[] startTargets;
	public bool[] gestureArmed;
	public float[] touchTime;
	public float tapTime;
	/// <summary>
	/// Timing uses realtimeSinceStartup, so hold times keep counting even when Time.timeScale is 0.
	/// </summary>
	private double lastTime;
	private double currentTime;
	private float deltaTime;

	public MenuUITouchControl()
	{
	}

	public virtual void Start()
	{
		this.lastTime = Time.realtimeSinceStartup;
		// Each per-press array holds ten slots; a touch's slot is its index in Input.touches,
		// which is also the fingerID passed on.
		this.startTargets = new Transform[10];
		this.gestureArmed = new bool[10];
		this.touchTime = new float[10];
	}

	public virtual void Update()
	{
		this.currentTime = Time.realtimeSinceStartup;
		this.deltaTime = (float)(this.currentTime - this.lastTime);
		this.lastTime = Time.realtimeSinceStartup;
		if ((Application.platform == RuntimePlatform.OSXEditor) || (Application.platform == RuntimePlatform.OSXPlayer)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit = default(RaycastHit);
			Vector2 touchDelta = default(Vector2);
			// Mouse X is doubled here and touch deltas are quartered below; both feed the same ±5
			// swipe thresholds.
			touchDelta.x = Input.GetAxis("Mouse X") * 2;
			touchDelta.y = Input.GetAxis("Mouse Y");
			Vector3 touchPosition = Input.mousePosition;
			touchPosition.z = Camera.main.transform.position.z;
			if (Input.GetMouseButtonDown(0)) {
				// The first frame reports no movement and restarts the distance and the hold time.
				touchDelta = Vector2.zero;
				this.touchDistance = Vector2.zero;
				touchTime[0] = 0;
				Physics.Raycast(ray, out raycastHit);
				this.uiManager.touchDown(raycastHit.transform, 0);
				this.startTargets[0] = raycastHit.transform;
				gestureArmed[0] = true;
			}
			if (Input.GetMouseButton(0)) {
				Physics.Raycast(ray, out raycastHit);
				this.uiManager.touchDrag(touchDelta, this.touchDistance, touchPosition, raycastHit.transform, this.startTargets[0], 0);
				// touchDrag sees the distance from before this frame's delta is added.
				this.touchDistance += touchDelta;
				touchTime[0] = touchTime[0] + this.deltaTime;
				if (gestureArmed[0]) {
					// Distance sums the deltas over the press: after x drags of -3 and -3 it
					// reaches -6, which fires swipeLeft and disarms, so no further swipe, long
					// touch or tap follows.
					if (this.touchDistance.x < -5) {
						this.uiManager.swipeLeft(this.startTargets[0], raycastHit.transform, 0);
						gestureArmed[0] = false;
					}
					if (this.touchDistance.x > 5) {
						this.uiManager.swipeRight(this.startTargets[0], raycastHit.transform, 0);
						gestureArmed[0] = false;
					}
					if (this.touchDistance.y < -5) {
						this.uiManager.swipeDown(this.startTargets[0], raycastHit.transform, 0);
						gestureArmed[0] = false;
					}
					if (this.touchDistance.y > 5) {
						this.uiManager.swipeUp(this.startTargets[0], raycastHit.transform, 0);
						gestureArmed[0] = false;
					}
					if (this.touchTime[0] > this.tapTime) {
						// A long touch needs the hold to pass tapTime while still over the start
						// object, with x plus y distance under 3; otherwise longTouched gets null.
						// Either way the press is disarmed.
						if ((this.startTargets[0] == raycastHit.transform) && this.touchDistance.x + this.touchDistance.y < 3) {
							this.uiManager.longTouched(this.startTargets[0]);
							gestureArmed[0] = false;
						}
						else
						{
							this.uiManager.longTouched(null);
							gestureArmed[0] = false;
						}
					}
				}
			}
			if (Input.GetMouseButtonUp(0)) {
				Physics.Raycast(ray, out raycastHit);
				this.uiManager.touchUp(raycastHit.transform, this.startTargets[0], touchDelta, 0);
				this.startTargets[0] = null;
				// A tap is sent on the release target only if no swipe or long touch fired during
				// the press.
				if (gestureArmed[0]) {
					this.uiManager.tap(raycastHit.transform, 0);
				}
			}
		}
		else
		{
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++)
			{
				Touch item = touches[i];
				Ray ray = Camera.main.ScreenPointToRay(item.position);
				RaycastHit raycastHit = default(RaycastHit);
				Vector2 touchDelta = item.deltaPosition * 0.25f;
				Vector3 touchPosition = item.position;
				touchPosition.z = Camera.main.transform.position.z;
				if (item.phase == TouchPhase.Began) {
					touchDelta = Vector2.zero;
					this.touchDistance = Vector2.zero;
					// Touch distance is a single shared value, so with several fingers its readings
					// mix; each finger keeps its own time.
					touchTime[i] = 0;
					Physics.Raycast(ray, out raycastHit);
					this.uiManager.touchDown(raycastHit.transform, i);
					this.startTargets[i] = raycastHit.transform;
					gestureArmed[i] = true;
				}
				if (touches.Length > 0) {
					Physics.Raycast(ray, out raycastHit);
					this.uiManager.touchDrag(touchDelta, this.touchDistance, touchPosition, raycastHit.transform, this.startTargets[i], i);
					this.touchDistance += touchDelta;
					touchTime[i] = touchTime[i] + this.deltaTime;
					if (gestureArmed[i]) {
						if (this.touchDistance.x < -5) {
							this.uiManager.swipeLeft(this.startTargets[i], raycastHit.transform, i);
							gestureArmed[i] = false;
						}
						if (this.touchDistance.x > 5) {
							this.uiManager.swipeRight(this.startTargets[i], raycastHit.transform, i);
							gestureArmed[i] = false;
						}
						if (this.touchDistance.y < -5) {
							this.uiManager.swipeDown(this.startTargets[i], raycastHit.transform, i);
							gestureArmed[i] = false;
						}
						if (this.touchDistance.y > 5) {
							this.uiManager.swipeUp(this.startTargets[i], raycastHit.transform, i);
							gestureArmed[i] = false;
						}
						if (this.touchTime[i] > this.tapTime) {
							if ((this.startTargets[i] == raycastHit.transform) && this.touchDistance.x + this.touchDistance.y < 3) {
								this.uiManager.longTouched(this.startTargets[i]);
								gestureArmed[i] = false;
							}
							else
							{
								this.uiManager.longTouched(null);
								gestureArmed[i] = false;
							}
						}
					}
				}
				if (item.phase == TouchPhase.Ended) {
					Physics.Raycast(ray, out raycastHit);
					this.uiManager.touchUp(raycastHit.transform, this.startTargets[i], touchDelta, i);
					this.startTargets[i] = null;
					if (gestureArmed[i]) {
						this.uiManager.tap(raycastHit.transform, i);
					}
				}
			}
		}
		if (Input.GetKeyUp(KeyCode.Escape)) {
			this.uiManager.backPressed();
		}
		// Both A and Menu reach menuPressed, which has an empty body in the manager.
		if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.Menu)) {
			this.uiManager.menuPressed();
		}
	}

}
