using UnityEngine;

[System.Serializable]
public class TransformAnimator : UnityEngine.MonoBehaviour {
	private Vector3 from;
	private Vector3 to;
	private float speed;
	public AnimationCurve curve = new AnimationCurve();
	private float timer;
	private bool local;
	private double lastTime = 0;
	private double currentTime = 0;
	private float deltaTime;
	
	public TimeType timeType= TimeType.GameTime;
	public virtual void  Start (){
		lastTime = Time.realtimeSinceStartup;
		Keyframe[] keys = new Keyframe[2];
		keys[0] = new Keyframe(0,0);
		keys[0].inTangent = 90;
		keys[1] = new Keyframe(1,1);
		keys[1].inTangent = 0;
		curve = new AnimationCurve(keys);
	}
	
	/// <summary>
	/// timer runs from 0 to 1 at speed units per second, real or game time as timeType says, so
	/// speed 2 finishes in half a second.
	/// Once timer reaches 1 the component removes itself.
	/// </summary>
	public virtual void  Update (){
		currentTime = Time.realtimeSinceStartup;
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		if(timer<1)
		{
			// Vector3.Lerp clamps timer to 1, so an overshooting last step still lands exactly on
			// to.
			timer+=(timeType == TimeType.RealTime ? deltaTime : Time.deltaTime)*speed;
			
			if(local)
				transform.localPosition = Vector3.Lerp(from,to,timer);
			else
				transform.position = Vector3.Lerp(from,to,timer);
		}
		else
			Destroy(this);
	}
	
	/// <summary>
	/// Must be called before the first Update, or speed stays zero and the object never moves.
	/// Moves the world position.
	/// </summary>
	public virtual void  setAnimation ( Vector3  newFrom ,   Vector3  newTo ,   float  newSpeed ,   TimeType  newType  ){
		from = newFrom;
		to = newTo;
		speed = newSpeed;
		timeType = newType;
		local = false;
	}
	
	/// <summary>
	/// Same as setAnimation, but moves the local position relative to the parent.
	/// </summary>
	public virtual void  setLocalAnimation ( Vector3  newFrom ,   Vector3  newTo ,   float  newSpeed ,   TimeType  newType  ){
		from = newFrom;
		to = newTo;
		speed = newSpeed;
		timeType = newType;
		local = true;
	}
}
