/*
 * A ground shadow that detaches from its parent at start and then follows that former parent's x
 * and z at height 0.01. Once the target is gone, alpha eases toward zero each frame and the object
 * destroys itself below 0.05.
 */
using UnityEngine;

[System.Serializable]
public class EffectShadow : MonoBehaviour
{
  public Transform shadowTarget ;
  public virtual void  Start (  )
{
	shadowTarget = transform.parent;
	transform.parent = null;
	transform.rotation = Quaternion.identity;
}
public virtual void  Update (  )
{
	if (!shadowTarget)
	{
		var newAlph = Mathf.Lerp(renderer.material.color.a, 0, (Time.deltaTime*8));
		var newCol = renderer.material.color;
		newCol.a = newAlph;
		renderer.material.color = newCol;
		if (renderer.material.color.a < 0.05F)
			Destroy(gameObject);
	}else
	{
		var position = transform.position;
		position.x = shadowTarget.position.x;
		position.y = 0.01f;
		position.z = shadowTarget.position.z;
		transform.position = position;
	}
}
}
