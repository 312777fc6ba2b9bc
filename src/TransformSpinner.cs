/*
 * Rotates its object each frame by spinSpeed degrees per second around each axis, timed by
 * unscaled wall-clock time, so it keeps spinning when the time scale is zero.
 */
using UnityEngine;

[System.Serializable]
public class TransformSpinner : UnityEngine.MonoBehaviour {
	private double lastTime = 0;
	private double currentTime = 0;
	private float deltaTime;
	public Vector3 spinSpeed;
	
	public virtual void  Start (){
		lastTime = Time.realtimeSinceStartup;
	}
	
	public virtual void  Update (){
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		
		transform.Rotate(deltaTime*spinSpeed);
	}
}
