using System;
using UnityEngine;

/// <summary>
/// Turns touches on the Field and the win screen into down, drag, up and tap calls on the
/// in-game router; the back key calls backPressed.
/// </summary>
[System.Serializable]
public class UITouchControl : MonoBehaviour
{

	public UIMananger uiManager;
	public Vector2 touchDistance;
	public Transform[] startTargets;
	public bool[] gestureArmed;
	public float[] touchTime;
	public float tapTime = .5f;
	private double lastTime;
	private double currentTime;
	private float deltaTime;

	public virtual void Start()
	{
		// Real time is used so gesture timing keeps running while the game is paused.
		this.lastTime = Time.realtimeSinceStartup;
		this.uiManager = (UIMananger)GameObject.Find("UIController").GetComponent(typeof(UIMananger));
		// Up to ten fingers are tracked, indexed by position in the touch list.
		this.startTargets = new Transform[10];
		this.gestureArmed = new bool[10];
		this.touchTime = new float[10];
	}

	public virtual void Update()
	{
		this.currentTime = Time.realtimeSinceStartup;
		this.deltaTime = (float)(this.currentTime - this.lastTime);
		this.lastTime = Time.realtimeSinceStartup;
		Touch[] touches = Input.touches;
		for (int i = 0; i < touches.Length; i++)
		{
			Touch item = touches[i];
			Ray ray = Camera.main.ScreenPointToRay(item.position);
			RaycastHit raycastHit = default(RaycastHit);
			// Touch movement is scaled to a quarter, as in the menu's touch control.
			Vector2 touchDelta = item.deltaPosition * 0.25f;
			if (item.phase == TouchPhase.Began) {
				touchDelta = Vector2.zero;
				this.touchDistance = Vector2.zero;
				touchTime[i] = 0;
				Physics.Raycast(ray, out raycastHit);
				this.uiManager.touchDown(raycastHit.transform, i);
				this.startTargets[i] = raycastHit.transform;
				gestureArmed[i] = true;
			}
			Physics.Raycast(ray, out raycastHit);
			this.uiManager.touchDrag(touchDelta, this.touchDistance, item.position, raycastHit.transform, this.startTargets[i], i);
			this.touchDistance += touchDelta;
			touchTime[i] = touchTime[i] + this.deltaTime;
			// Movement past 5 units either way on an axis, or a press longer than tapTime, is no
			// longer a tap.
			if (this.touchDistance.x < -5 || this.touchDistance.x > 5 || this.touchDistance.y < -5 || this.touchDistance.y > 5 || this.touchTime[i] > this.tapTime) {
				gestureArmed[i] = false;
			}
			if (item.phase == TouchPhase.Ended) {
				Physics.Raycast(ray, out raycastHit);
				this.uiManager.touchUp(raycastHit.transform, this.startTargets[i], i);
				this.startTargets[i] = null;
				if (gestureArmed[i]) {
					this.uiManager.tap(raycastHit.transform, i);
				}
			}
		}
		if (Input.GetKeyUp(KeyCode.Escape)) {
			this.uiManager.backPressed();
		}
	}

}
