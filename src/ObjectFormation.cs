/*
 * Hides every formation position marker's renderer on start and returns the positions array
 * through getFormation.
 */
using UnityEngine;

[System.Serializable]
public class ObjectFormation : MonoBehaviour {
	
	public Transform[] positions;
	
	public void Start (){
		
		for(int i=0;i<positions.Length;i++){
			positions[i].renderer.enabled=false;
		}
		
	}
	
	public Transform[] getFormation (){
		return positions;
	}
}
