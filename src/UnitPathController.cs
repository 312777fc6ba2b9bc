using UnityEngine;

[System.Serializable]
public class UnitPathController : MonoBehaviour {

	public GameController gameController;
	public UnitMover unitMover;
	
	public Vector2[] currentNodes;
	public UnityScript.Lang.Array newNodes = new UnityScript.Lang.Array();
	public int currentStep;
	
	public int touchId;	//id of the touch initiating path change
	
	//Draw pathing
	public LineRenderer pathLine;
	public Transform selector;
	public Vector2 selectorPos;
	
	public bool receiverMarked;
	public Transform receiverIcon;
	
	double lastTime;
	/// <summary>
	/// Uses real time because play is paused while paths are drawn, so fades keep running at the
	/// same speed.
	/// </summary>
	double currentTime;
	float deltaTime;

	// Use this for initialization
	public virtual void  Start ()
	{
		//Init the time
		lastTime = Time.realtimeSinceStartup;

		//Get the game controller
		gameController = (GameController) GameObject.Find("GameController").GetComponent(typeof(GameController));
		
		if (!gameController)
			print("Cant find GameController");
		
		unitMover = (UnitMover) gameObject.GetComponent(typeof(UnitMover));
		
		if (!unitMover)
			print("Cant find Mover");
		
		// Unparented so the marker stays where the finger is and does not move with the unit.
		selector.parent = null;
		selector.position = new Vector3(selector.position.x, 0f, selector.position.z);
		
		// -1 means no touch is drawing a path.
		touchId = -1;
		
	}
	
	//Update everything
	public virtual void  Update ()
	{
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;

		//Fade out if we're not active
		Color newColor = selector.renderer.material.GetColor("_TintColor");
		if (touchId == -1)
			newColor.a = Mathf.Lerp(newColor.a, 0f, deltaTime*5);
		else
			newColor.a = Mathf.Lerp(newColor.a, 1f, deltaTime*5);
			
		selector.renderer.material.SetColor("_TintColor", newColor);
		
		//Only render as we see the color
		if (newColor.a < .1f)
		{
			selector.renderer.enabled = false;
		} else {
			selector.renderer.enabled = true;
		}
		
		//Hide/show Receiver marker
		if (receiverMarked)
		{
			receiverIcon.localScale = Vector3.Lerp(receiverIcon.localScale, new Vector3(1f,1f,1f), deltaTime*5);
		} else {
			receiverIcon.localScale = Vector3.Lerp(receiverIcon.localScale, new Vector3(.1f,.1f,.1f), deltaTime*5);
		}
		
		//Hide the receiver icon if we're not opaque
		if (receiverIcon.localScale.x < .1f)
		{
			receiverIcon.renderer.enabled = false;
		} else {
			receiverIcon.renderer.enabled = true;
		}
			
	}
	
	//Drag the path with movements
	public virtual void  dragPath ( Vector2 touchPosition , int newId  )
	{
		//Start a new path if we're inactive
		if (touchId == -1)
		{		
			//clear the path
			newNodes.Clear();
			
			//initialize at the object's current pos
			newNodes.Add(new Vector2(transform.position.x, transform.position.z));
			
			//Put the first node at the finger starting point
			newNodes.Add(new Vector2(transform.position.x, transform.position.z));
			
			//Only respond to this path now
			touchId = newId;
			
			//Pause time while people are drawing paths
			gameController.pauseTime();
		}

		//Don't continue drawing if we're a different touch
		if (newId != touchId)
			return;
		
		Vector2 newPoint = touchPosition;

		//Set our last node to the touch
		newNodes[newNodes.length-1] = newPoint;
			
		Vector2 lastPoint = (Vector2) newNodes[newNodes.length-2];
		
		//Create a new node iff distance to the new touch position is large enough
		float delta = (lastPoint - newPoint).sqrMagnitude;
		// A new node is added once the finger has moved more than the square root of 2 (about
		// 1.41) from the previous one, which limits how many nodes the path has.
		if (delta > 2)
		{
			newNodes.Add(newPoint);
		}
		
		int x = 0;
		Vector2 thisNode = new Vector2();
		
		//Hack, update our position marker
		selectorPos = newPoint;

		selector.position = selector.position = new Vector3(newPoint.x, selector.position.y, newPoint.y);

		//draw the line
		pathLine.SetVertexCount(newNodes.length);
		for (x = 0; x < newNodes.length; x++)
		{
			thisNode = (Vector2) newNodes[x];
			// Path points are stored with y as field z, and the line is drawn at height 0.3 so it
			// shows above the ground.
			pathLine.SetPosition(x, new Vector3(thisNode.x, .3f, thisNode.y));
		}
		
		
	}
	
	//Accept and deploy the path, sending it to mover
	public virtual void  endPath ( int newId  )
	{
		//Only respond to the first touch that made the path
		if (newId != touchId)
			return;
		
		//Send over to the mover
		currentNodes = new Vector2[newNodes.length];
		
		int i = 0;
		for (i = 0; i < newNodes.length; i++)
		{
			currentNodes[i] = (Vector2) newNodes[i];
		}
		
		touchId = -1;

		//Resume time when finished drawing with whatever device we're using
		gameController.resumeTime();
		
		// The mover gets a separate array, so the next drag can clear newNodes without changing
		// the route.
		unitMover.setPath(currentNodes, false);
		
	}
	
	//Draw a path
	public virtual void  drawLine ( Vector2[] nodes  )
	{
		pathLine.SetVertexCount(nodes.Length);
		for (int i = 0; i < nodes.Length; i++)
		{
			pathLine.SetPosition(i, new Vector3(nodes[i].x, .3f, nodes[i].y));
		}
	}
	
	//Reset our path
	public virtual void  clearPath ()
	{
		if (unitMover)
			unitMover.setPath(new Vector2[0], false);
	}

}
