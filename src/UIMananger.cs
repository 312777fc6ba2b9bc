/*
 * Turns touch events into game actions through the GameController found by name at Start. Dragging
 * a rocket's Handle or a Team1 player drives that object's controller, and touch-up releases it or
 * ends its path. Taps press menu buttons or start play actions. Most handlers do nothing without
 * the controller or once the play is over. Drags cast a ray onto layer 10, and the hit point's x
 * and z become the 2D drag point.
 */
using UnityEngine;

[System.Serializable]
public class UIMananger : UnityEngine.MonoBehaviour {
	public GameController gameController;
	
	public virtual void  Start (){
		// If no object is named GameController, the field keeps its assigned value, and touchDown,
		// touchDrag and touchUp return early while it is unset.
		if(GameObject.Find("GameController"))
			gameController = (GameController) GameObject.Find("GameController").GetComponent(typeof(GameController));
	}
	
	public virtual void  Update (){
		
	}
	
	public virtual void  touchDown ( Transform  touchTarget ,   int  fingerID  ){
		if(!gameController) return;
		if(!touchTarget || gameController.currentState == PlayState.PlayOver) return;
		
		// A touched Handle's parent must carry an ObjectPassControl, which is told that the touch
		// began.
		if(touchTarget.name == "Handle")
		{
			ObjectPassControl rocketControl = (ObjectPassControl) touchTarget.parent.gameObject.GetComponent(typeof(ObjectPassControl));
			rocketControl.touch();
		}
	}
	
	public virtual void  longTouched (  Transform  touchTarget  ){}
	
	public virtual void  touchDrag ( 
		Vector2  touchDelta , 
		Vector2  touchDistance , 
		Vector2  touchPosition , 
		Transform  touchTarget , 
		Transform  startTarget , 
		int  fingerID 
		){
		Ray ray;
		
		RaycastHit hit;
		LayerMask hitMask = new LayerMask();
		// dragPos stays at zero when the ray hits nothing on layer 10, so the handle or path is
		// then dragged to the origin.
		Vector2 dragPos = Vector2.zero;
		
				if(!gameController) return;
		
				if(!touchTarget || gameController.currentState == PlayState.PlayOver) return;
		
				// This branch checks the object where the drag started, not the one under the
				// finger now, so a drag that wanders off the handle still moves it.
				if(startTarget && startTarget.name == "Handle")
				{
					ObjectPassControl rocketControl = (ObjectPassControl) startTarget.parent.gameObject.GetComponent(typeof(ObjectPassControl));
				
					ray = Camera.main.ScreenPointToRay(touchPosition);
					// The mask 1<<10 limits the ray to layer 10; the hit point's x and z map the
					// ground plane onto the 2D drag point.
					hitMask.value = 1<<10;
					if (Physics.Raycast (ray, out hit,Mathf.Infinity , hitMask ))
					{
						dragPos.x = hit.point.x;
						dragPos.y = hit.point.z;
					}
			
					rocketControl.setPos(dragPos);
				}
				else
				{
					if(gameController.currentMenuState != MenuState.Closed) return;
					// Drags with a squared length under 25 are ignored; a distance of (3, 4) has a
					// squared length of exactly 25 and passes.
					if(touchDistance.sqrMagnitude < 25) return;
					// Only Player-tagged objects whose parent is named Team1 get paths, and the
					// finger ID is passed on to the path controller.
					if(startTarget && startTarget.tag == "Player" && startTarget.parent.name == "Team1")
					{
							UnitPathController line = (UnitPathController) startTarget.gameObject.GetComponent(typeof(UnitPathController));
				
							ray = Camera.main.ScreenPointToRay(touchPosition);
							hitMask.value = 1<<10;
							if (Physics.Raycast (ray, out hit,Mathf.Infinity , hitMask ))
							{
								dragPos.x = hit.point.x;
								dragPos.y = hit.point.z;
							}
					
							line.dragPath(dragPos, fingerID);
					}
				}
	}
	
	public virtual void  touchUp ( 
	Transform  touchTarget , 
	Transform  startTarget , 
	int  fingerID  
	){
		
		if(!gameController) return;
		// The handle is released before the play-over and menu checks, so a drag that began on it
		// runs release() as a coroutine on the rocket's component even after the play ends.
		if(startTarget && startTarget.name == "Handle")
		{
		ObjectPassControl rocketControl = (ObjectPassControl) startTarget.parent.gameObject.GetComponent(typeof(ObjectPassControl));
		rocketControl.StartCoroutine_Auto(rocketControl.release());

		}
		if(!touchTarget || gameController.currentState == PlayState.PlayOver) return;
		
		if(gameController.currentMenuState != MenuState.Closed) return;
				// Ends the path that touchDrag extended with the same finger ID.
				if(startTarget && startTarget.tag == "Player" && startTarget.parent.name == "Team1")
				{
						UnitPathController line = (UnitPathController) startTarget.gameObject.GetComponent(typeof(UnitPathController));
						line.endPath(fingerID);
				}

		
		
	}
	
	public virtual void  tap ( Transform  touchTarget ,   int  fingerID  ){
		if(gameController)
		{
			// Menu buttons respond only to taps with finger ID -1, which is the ID
			// UISimpleTouchControl sends.
			if(gameController.currentMenuState != MenuState.Closed && fingerID == -1)
			{
				switch(gameController.currentMenuState)
				{
					case MenuState.Status:
						break;
					case MenuState.Paused:
						if(!touchTarget) return;
						if(touchTarget.name == "ResumeButton") gameController.closeMenu();
						if(touchTarget.name == "MainMenu") gameController.exitGame();
						break;
					case MenuState.Touchdown:
						if(!touchTarget) return;
						if(touchTarget.name == "NextGameButton") gameController.nextLevel();
						if(touchTarget.name == "ReplayButton") gameController.retryLevel();
						if(touchTarget.name == "MainMenu") gameController.exitGame();
						// The play already ended; going on would end it again with the next level's index.
						return;
					case MenuState.GameOver:
						if(!touchTarget) return;
						if(touchTarget.name == "ReplayButton") gameController.retryLevel();
						if(touchTarget.name == "MainMenu") gameController.exitGame();
						break;
					case MenuState.Landing:
						// Any tap closes the landing menu, whatever it hit.
						gameController.closeMenu();
						break;
					default:
						print("other menus");
						break;
				}
			}
			// The Paused, Status, Landing and other menu cases fall through to these checks; with
			// the game-over menu open, no tap reaches the play controls.
			if(gameController.currentMenuState == MenuState.GameOver) return;
			
			// A tap after the play is over starts endPlay as a coroutine and consumes the tap.
			if(gameController.currentState == PlayState.PlayOver)
			{
				gameController.StartCoroutine_Auto(gameController.endPlay());
				return;
			}
		}
		if(!touchTarget) return;
		// Hike starts the hike coroutine only while the play is Ready.
		if(touchTarget.name == "Hike" && gameController.currentState == PlayState.Ready) gameController.StartCoroutine_Auto(gameController.hike());
		if(touchTarget.name == "TimeDial")gameController.back();
		if(touchTarget.name == "WinGameMenu")Application.LoadLevel("MainMenu");
	}
	
	public virtual void  swipeLeft (  Transform  startTarget ,   Transform  endTarget ,   int  fingerID  ){}
	
	public virtual void  swipeRight (  Transform  startTarget ,   Transform  endTarget ,   int  fingerID  ){}
	
	public virtual void  swipeDown (  Transform  startTarget ,   Transform  endTarget ,   int  fingerID  ){}
	
	public virtual void  swipeUp (  Transform  startTarget ,   Transform  endTarget ,   int  fingerID  ){}
	
	public virtual void  backPressed (){
	gameController.back();
	}
	
	public virtual void  menuPressed (){}
}
