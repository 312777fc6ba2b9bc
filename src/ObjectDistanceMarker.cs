/*
 * Shows the yardage of a play. showMarker places the marker at the line of scrimmage, picks the
 * gain or the loss text set and turns the marker to match. Update then slides the end transform
 * along z from the line to the ball's new z over about two seconds, shaped by slideCurve. Update
 * also spins the two field discs and writes 50 minus the end's absolute z into both yardage texts.
 * Once the end passes z 50 it switches to the touchdown label with a one-time sound, and
 * hideMarker only moves the marker aside along x.
 */
using UnityEngine;

[System.Serializable]
public class ObjectDistanceMarker : MonoBehaviour {

	double lastTime;
	double currentTime;
	float deltaTime;
	
	public GameController gameController;
	
	public Transform end;
	
	public Transform spinner1; //green markings rotate
	public Transform spinner2; //red markings rotate
	
	public TextMesh lossText;
	public TextMesh yardage2Text;
	public TextMesh lossLabel;
	
	public TextMesh gainText;
	public TextMesh yardage1Text;
	public TextMesh gainLabel;
	
	public TextMesh touchdownLabel;
	public bool touchdownPrimed;
	
	/// <summary>
	/// Target z for the end transform; Start seeds it with the end's own z, so nothing slides
	/// before the first showMarker.
	/// </summary>
	float endGoal; //transform animates between current position and target yardage
	float nextFirst; //not yet implemented..
	
	bool markerVisible;
	public AnimationCurve slideCurve; //used to animate slide over time
	float slideTimer;
	
	public void Start (){
		
		gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		
		lastTime = Time.realtimeSinceStartup;
		endGoal = end.position.z;
		
		// 4000 is Unity's Overlay render queue, so these texts draw after ordinary geometry and
		// can show over the field.
		lossText.renderer.material.renderQueue=4000;
		yardage2Text.renderer.material.renderQueue=4000;
		lossLabel.renderer.material.renderQueue=4000;
		
		gainText.renderer.material.renderQueue=4000;
		yardage1Text.renderer.material.renderQueue=4000;
		gainLabel.renderer.material.renderQueue=4000;
		
		touchdownLabel.renderer.material.renderQueue=4000;
		
		touchdownPrimed=true;
	}
	
	public void Update (){	

		currentTime = Time.realtimeSinceStartup;
		// Real time rather than Time.deltaTime, so the animations keep running whatever
		// Time.timeScale is set to.
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		
		if(slideTimer<1){ //slide animate width of field
			// Adding half the elapsed time makes the slide run about two seconds before slideTimer
			// stops growing at or just past 1.
			slideTimer += deltaTime*0.5f;
		}
		
		// Lerps from this transform's z, which showMarker set to the line, not from the end's
		// current z, so the curve alone shapes the motion.
		float zTo = Mathf.Lerp(transform.position.z,endGoal,slideCurve.Evaluate(slideTimer));
		end.position = new Vector3(end.position.x,end.position.y,zTo);
		
		// Past z 50 the touchdown label replaces the gain texts on every frame; touchdownPrimed is
		// set only in Start, so the sound plays only once.
		if(end.position.z > 50){ //touchdowns back
			if(touchdownPrimed==true){
				touchdownPrimed=false;
				gameController.playSound("Victory");
			}
			touchdownLabel.renderer.enabled=true;
			
			gainLabel.renderer.enabled=false;
			yardage1Text.renderer.enabled=false;
			gainText.renderer.enabled=false;
		}
		
		if(spinner1){ //spin the field markings, animated discs in world 
			spinner1.Rotate(deltaTime*30,0,0);
		}
		if(spinner2){
			spinner2.Rotate(deltaTime*-30,0,0);
		}
		
		// The sign of z is dropped, so an end at z 20 or at z -20 both show "30".
		yardage1Text.text = (50-Mathf.Abs(end.position.z))+"";
		yardage2Text.text = (50-Mathf.Abs(end.position.z))+"";
		
	}
	
	public void showMarker (float LoS,  Vector3 newPos , float firstDown){
		
		float signedYardage = newPos.z-LoS;

		touchdownLabel.renderer.enabled = false;
		
		if(signedYardage < 0){ //this NEGATIVE yards...
			// Ceil before Abs rounds a loss toward zero, so -3.4 yards shows "3".
			lossText.text = Mathf.Abs(Mathf.Ceil( signedYardage ))+"";
			
			int y=0;
			Vector3 eulerCopy = transform.eulerAngles;
			eulerCopy.y = y;
			transform.eulerAngles = eulerCopy;
			
			lossText.renderer.enabled = true;
			yardage2Text.renderer.enabled = true;
			lossLabel.renderer.enabled = true;

			gainText.renderer.enabled = false;
			yardage1Text.renderer.enabled = false;
			gainLabel.renderer.enabled = false;			
		}
		else{ //this POSITIVE yards...
			// Zero yards also lands in this branch; a gain of 3.4 rounds up to "4".
			gainText.text = Mathf.Ceil( signedYardage )+"";
			
			// 180 degrees turns the marker around for a gain, while the loss branch keeps it at 0.
			int y=180;
			Vector3 eulerCopy = transform.eulerAngles;
			eulerCopy.y = y;
			transform.eulerAngles = eulerCopy;
			
			lossText.renderer.enabled = false;
			yardage2Text.renderer.enabled = false;
			lossLabel.renderer.enabled = false;

			gainText.renderer.enabled = true;
			yardage1Text.renderer.enabled = true;
			gainLabel.renderer.enabled = true;
		}
		
		
		transform.position = new Vector3(newPos.x,transform.position.y,LoS); //place at the line
		
		end.position = new Vector3(end.position.x,end.position.y,LoS); //red across the field!
		
		endGoal = newPos.z;
		
		// Resetting the timer makes Update replay the slide from the line to endGoal.
		slideTimer=0;
	}
	
	public void hideMarker (){
		transform.position = new Vector3(100,transform.position.y,transform.position.z);
	}
}
