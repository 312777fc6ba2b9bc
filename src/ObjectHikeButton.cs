/*
 * Animates a down-and-distance panel that showMarker places at a given spot and fills with the
 * down and the yards to go. Update eases toward an open or closed pose chosen by the open flag.
 * Opening runs in stages: the text field slides out only once the button is nearly full size, and
 * the text fades in only once the field is past x -3. Closing runs every part at once and then
 * parks the object at x 500. The spinner turns at 90 degrees a second in both states.
 */
using UnityEngine;

[System.Serializable]
public class ObjectHikeButton : MonoBehaviour {
	
	public bool open;
	
	public Transform button;
	public Transform spinner;
	public Transform arc;
	public Transform textFieldSize;
	
	public TextMesh downs;
	public TextMesh downLabel;
	public TextMesh yardsToGo;
	public TextMesh yardLabel;
	
	public float textFade;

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
			
			// A Lerp by deltaTime times a rate closes a share of the remaining gap each frame; at
			// 60 fps a rate of 10 moves about a sixth of the way.
			button.localScale = Vector3.Lerp(button.localScale, new Vector3(1,1,1) ,deltaTime*10);
			button.localRotation =  Quaternion.Lerp( button.localRotation , Quaternion.Euler(-30,-30,100), deltaTime*2 );
			
			if(button.localScale.x > .99f){
				float localPosX = Mathf.Lerp(textFieldSize.localPosition.x,-4.35f,deltaTime*10);
				Vector3 copy = textFieldSize.localPosition;
				copy.x = localPosX;
				textFieldSize.localPosition = copy;
				
				float arcZ = Mathf.Lerp(arc.localEulerAngles.z, 180 ,deltaTime*10);
				Vector3 arcRot = arc.localEulerAngles;
				arcRot.z = arcZ;
				arc.localEulerAngles = arcRot;
			}
			if(textFieldSize.localPosition.x < -3){
				textFade = Mathf.Lerp(textFade,1,deltaTime*5);
				
				// Each alpha is written into a copy of the material color and then assigned back,
				// because material.color returns a struct copy.
				Color downsColor = downs.renderer.material.color;
				downsColor.a = textFade;
				downs.renderer.material.color = downsColor;
				
				Color downLabelColor = downLabel.renderer.material.color;
				downLabelColor.a = textFade;
				downLabel.renderer.material.color = downLabelColor;
				
				Color yardsToGoColor = yardsToGo.renderer.material.color;
				yardsToGoColor.a = textFade;
				yardsToGo.renderer.material.color = yardsToGoColor;
				
				Color yardLabelColor = yardLabel.renderer.material.color;
				yardLabelColor.a = textFade;
				yardLabel.renderer.material.color = yardLabelColor;
			}			
		}
		else{
			
			button.localScale = Vector3.Lerp(button.localScale, new Vector3(.1f,.1f,.1f) ,deltaTime*5);
			button.localRotation =  Quaternion.Lerp( button.localRotation , Quaternion.Euler(0,0,90), deltaTime*5 );
			
			float localPosX = Mathf.Lerp(textFieldSize.localPosition.x,-1.2f,deltaTime*10);
			Vector3 copy = textFieldSize.localPosition;
			copy.x = localPosX;
			textFieldSize.localPosition = copy;
			
			float arcZ = Mathf.Lerp(arc.localEulerAngles.z, 10 ,deltaTime*10);
			Vector3 arcRot = arc.localEulerAngles;
			arcRot.z = arcZ;
			arc.localEulerAngles = arcRot;
			
			textFade = Mathf.Lerp(textFade,0,deltaTime*5);
			
			Color downsColor = downs.renderer.material.color;
			downsColor.a = textFade;
			downs.renderer.material.color = downsColor;
			
			Color downLabelColor = downLabel.renderer.material.color;
			downLabelColor.a = textFade;
			downLabel.renderer.material.color = downLabelColor;
			
			Color yardsToGoColor = yardsToGo.renderer.material.color;
			yardsToGoColor.a = textFade;
			yardsToGo.renderer.material.color = yardsToGoColor;
			
			Color yardLabelColor = yardLabel.renderer.material.color;
			yardLabelColor.a = textFade;
			yardLabel.renderer.material.color = yardLabelColor;
			
			// With the target at .1 and a rate of 5, a button shrinking from full size drops below
			// .2 after about 0.44 seconds, then moves to x 500.
			if(button.localScale.x < .2f){
				int newX = 500;
				transform.position = new Vector3(newX,transform.position.y,transform.position.z);
			}
		}
	
		
		spinner.Rotate(0,0,deltaTime*90);
		
	}
	
	
	
	public void showMarker (Vector3 newPos ,int newDowns , float newYards){
		
		open = true;
		
		transform.position = new Vector3(newPos.x,transform.position.y,transform.position.z);
		
		// Y is fixed at 0.05 and newPos.y is ignored, so the final position is (newPos.x, 0.05,
		// newPos.z).
		transform.position = new Vector3(transform.position.x,0.05f,transform.position.z);
		
		transform.position = new Vector3(transform.position.x,transform.position.y,newPos.z);
		
		string nDowns=null; switch(newDowns){
			// Both 0 and 1 show "1st"; any value outside 0 to 4 shows "ERR".
			case 0: nDowns="1st"; break;
			case 1: nDowns="1st"; break;
			case 2: nDowns="2nd"; break;
			case 3: nDowns="3rd"; break;
			case 4: nDowns="4th"; break;
			default: nDowns="ERR"; break;
		}
		
		downs.text = nDowns;
		// Yards are rounded up, so 2.3 shows "3".
		yardsToGo.text = Mathf.Ceil(newYards)+"";
	}
	
	
	
	public void hideMarker (){
		open = false;
	}
}
