/*
 * Detects taps on menu objects while a landing, game-over, touchdown or pause menu is open. It
 * casts a ray from the camera on its own object and passes the hit transform to UIMananger.tap
 * with finger ID -1. A press counts as a tap only if it is released within tapTime seconds of
 * wall-clock time. Start finds GameController and UIController by name.
 */
using UnityEngine;

[System.Serializable]
public class UISimpleTouchControl : UnityEngine.MonoBehaviour {
	private UIMananger uiManager;
	private GameController gameController;
	private Camera menuCamera;
	/// <summary>
	/// This is the longest press in seconds that still counts as a tap; with 0.5, a release after
	/// 0.4 s taps and one after 0.6 s does not.
	/// </summary>
	public float tapTime = .5f;
	private float touchTime = 0;
	private double lastTime = 0;
	private double currentTime = 0;
	private float deltaTime;
	
	public virtual void  Start (){
		lastTime = Time.realtimeSinceStartup;
		menuCamera = (Camera) transform.GetComponent(typeof(Camera));
		
		gameController = (GameController) GameObject.Find("GameController").GetComponent(typeof(GameController));
		uiManager = (UIMananger) GameObject.Find("UIController").GetComponent(typeof(UIMananger));
	}
	
	public virtual void  Update (){
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		if(gameController.currentMenuState == MenuState.Landing || gameController.currentMenuState == MenuState.GameOver || gameController.currentMenuState == MenuState.Touchdown || gameController.currentMenuState == MenuState.Paused)
		{
			if (Application.platform != RuntimePlatform.Android || Application.platform != RuntimePlatform.IPhonePlayer)
			{
			Ray ray = menuCamera.ScreenPointToRay(Input.mousePosition);		
			RaycastHit hit = new RaycastHit();
				if ( Input.GetMouseButtonDown(0) )
				{
				// The timer resets on press and grows every frame, so the release compares the
				// whole hold time.
				touchTime = 0;
				Physics.Raycast (ray, out hit);
				}
				
				touchTime += deltaTime;
			
				if ( Input.GetMouseButtonUp(0) )
				{
					Physics.Raycast (ray, out hit);
					// hit.transform is null when the ray misses; tap then still closes a landing
					// menu.
					if(touchTime < tapTime) uiManager.tap(hit.transform,-1);
				}

			
			}
			else
			{
			Touch finger = Input.touches[0];
			Ray ray2 = menuCamera.ScreenPointToRay(finger.position);
			RaycastHit hit2;
				if(finger.phase == TouchPhase.Began)
				{
				touchTime = 0;
				Physics.Raycast (ray2, out hit2);
				}
				
				touchTime += deltaTime;
				
				if (finger.phase == TouchPhase.Ended)
				{
					Physics.Raycast (ray2, out hit2);
					if(touchTime < tapTime) uiManager.tap(hit2.transform,-1);
				}
			}
		}
	}
}
