/*
 * Shows a spinning ring marker at a given spot. showMarker places it at y 0.05, starts it at .2
 * scale and sets the pulse ring to 5. Update then grows it toward 1 while open and shrinks it
 * toward .1 when hidden, and parks it at x 500 once its scale falls below .15.
 */
using UnityEngine;

[System.Serializable]
public class ObjectMarker : MonoBehaviour {
	
	public bool open;
	public Transform spinAnim1;
	public Transform spinAnim2;
	public Transform scaleAnim;
	
	double lastTime;
	double currentTime;
	float deltaTime;
	
	public void Start (){	
		lastTime = Time.realtimeSinceStartup;
	}
	
	public void Update (){	
		
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		
		if(open){
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1,1,1) ,deltaTime*5);
		}
		else{
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(.1f,.1f,.1f) ,deltaTime*5);
		}
		
		//spin inner circles, scale outer circle 
		if(spinAnim1){
			spinAnim1.Rotate(0,deltaTime*30,0);
		}
		if(spinAnim2){
			spinAnim2.Rotate(0,deltaTime*-30,0);
		}
		if(scaleAnim){
			// Eases the ring back down from the 5 set by showMarker, giving a shrinking pulse each
			// time the marker is shown.
			scaleAnim.localScale = Vector3.Lerp(scaleAnim.localScale, new Vector3(1,1,1) ,deltaTime*10);
		}
		
		if(transform.localScale.x < .15f){
			int newX = 500;
			transform.position = new Vector3(newX,transform.position.y,transform.position.z);
		}
	}
	
	public void showMarker ( Vector3 newPos  ){
		
		if(scaleAnim){
			scaleAnim.localScale = new Vector3(5,5,5);
		}
		
		// Starting at .2 is above the .15 parking threshold, so Update does not move the marker
		// away right after it is shown.
		transform.localScale = new Vector3(.2f,.2f,.2f);
		
		transform.position = new Vector3( newPos.x , transform.position.y,transform.position.z); //x
		
		transform.position = new Vector3(transform.position.x, 0.05f,transform.position.z); //y
		
		transform.position = new Vector3( transform.position.x , transform.position.y , newPos.z); //z
		
		open = true;
	}
	
	public void hideMarker (){
		open = false;
	}
}
