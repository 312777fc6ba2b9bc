using UnityEngine;

[System.Serializable]
public class ObjectExpMarker : MonoBehaviour {
	public TextMesh playerName;
	public TextMesh message;
	
	public Transform levelMeter; //the animated marker over the counter
	public Transform[] rankNumbers; //numbers 1-10 animated
	
	public float numberUVOffset; //current number offset
	public float meterGoal; //current level-ness 0-1
	
	int lastAward;
	
	float timer; //death time for the marker
	
	double lastTime;
	double currentTime;
	float deltaTime;
	
	public void Start (){
		
		lastTime = Time.realtimeSinceStartup;
		
		// Other code can find this object by this name.
		transform.name = "ExpMarker"; //so we don't destroy... when walking into one...
	}
	
	public void Update (){	
		
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		
		// Billboards toward the main camera each frame.
		transform.LookAt(Camera.main.transform);
		
		// Eases scale toward 1 at rate deltaTime*5, so a marker spawned at another scale grows or
		// shrinks in.
		transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one,deltaTime*5);
		
		float newOffset = Mathf.Lerp(levelMeter.renderer.material.mainTextureOffset.x,meterGoal,deltaTime*5);
		Vector2 copy = levelMeter.renderer.material.mainTextureOffset;
		copy.x = newOffset;
		levelMeter.renderer.material.mainTextureOffset = copy;
	}
	
	public void showMarker (Transform player , int expAward , int totalExp ){
		transform.parent = player;
		transform.localPosition = new Vector3(0,1,0);
		playerName.text = player.name+" earns:";
		message.text = "+"+expAward+" Exp.";
		
		lastAward = expAward;
		
		//how far until next level   : level add one for bar; bar is out of 100 :: 1/10 the level 
		float levelf = (totalExp/10f) + .01f; //add 0.01 to level up on the 10th
		// Example: totalExp 23 gives levelf 2.31, index 2, fill 0.31, meterGoal 0.155.
		int levelMarker = Mathf.FloorToInt(levelf); //this is the UV texture INDEX not actual LEVEL marker (bar out of 100)
		
		float levelLoc = levelf-levelMarker; //this gives us the bar amount for the number displayed
		//0-.99       20.99%/100
		
		meterGoal = levelLoc/2; //the texture is only half full (voltage 50%) so we divide by 2
		
		// Clamped to 0-9 so it stays within the ten number graphics.
		levelMarker = Mathf.Clamp(levelMarker,0,9); // 0-9
		
		for(int i=0;i<rankNumbers.Length;i++){ //turn on/off number graphics (there is a bug where when player levels its goes wrong, so we'll reset all transforms here)
			if(i==levelMarker){
				rankNumbers[i].renderer.enabled=true;
			}
			else{
				rankNumbers[i].renderer.enabled=false;
			}
		}
	}
	
	public void updateMarker (int expAward , int totalExp){
		// Awards stack on the open marker, so repeated awards show one running total.
		lastAward = lastAward+expAward;
		message.text = "+"+lastAward+" Exp.";
		
		//how far until next level   : level add one for bar; bar is out of 100 :: 1/10 the level 
		float levelf = (totalExp/10f) + .01f; //add 0.01 to level up on the 10th
		int levelMarker = Mathf.FloorToInt(levelf); //this is the UV texture INDEX not actual LEVEL marker (bar out of 100)
		
		float levelLoc = levelf-levelMarker; //this gives us the bar amount for the number displayed
		//0-.99       20.99%/100
		
		meterGoal = levelLoc/2; //the texture is only half full (voltage 50%) so we divide by 2
		
		levelMarker = Mathf.Clamp(levelMarker,0,9); // 0-9
		
		for(int i=0;i<rankNumbers.Length;i++){ //turn on/off number graphics (there is a bug where when player levels its goes wrong, so we'll reset all transforms here)
			if(i==levelMarker){
				rankNumbers[i].renderer.enabled=true;
			}
			else{
				rankNumbers[i].renderer.enabled=false;
			}
		}
	}
	
	public void killMarker (){
		Destroy( gameObject );
	}
}
