using UnityEngine;

[System.Serializable]
public class EffectShadow : MonoBehaviour
{
  public Transform shadowTarget ;
  public virtual void  Start (  )
{
	// The shadow detaches from its parent so the parent's rotation and height do not carry over;
	// it only copies x and z.
	shadowTarget = transform.parent;
	transform.parent = null;
	transform.rotation = Quaternion.identity;
}
public virtual void  Update (  )
{
	if (!shadowTarget)
	{
		// Once the target is gone the shadow fades at a frame-rate-scaled rate and is destroyed
		// below 5% alpha.
		var newAlph = Mathf.Lerp(renderer.material.color.a, 0, (Time.deltaTime*8));
		var newCol = renderer.material.color;
		newCol.a = newAlph;
		renderer.material.color = newCol;
		if (renderer.material.color.a < 0.05F)
			Destroy(gameObject);
	}else
	{
		var pos = shadowTarget.position.x;
		var select = transform.position;
		select.x = pos;
		transform.position = select;
		
		// Kept just above the ground to avoid z-fighting with the field.
		var height = 0.01f;
		var select1 = transform.position;
		select1.y = height;
		transform.position = select1;
		
		var pose = shadowTarget.position.z;
		var select2 = transform.position;
		select2.z = pose;
		transform.position = select2;
	}
}
}
