/*
 * After a 0.1 second delay, assigns render queue values to the listed items' materials. Every item
 * gets the same value when flat is set; otherwise the items are layered in list order.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SceneCompositor : MonoBehaviour
{
	public int startValue;
	
	public Transform[] sceneItems;
	
	public bool flat;
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(0.1f);
		for(var i = 0; i < sceneItems.Length; i++)
		{
			if(flat)
			{
				sceneItems[i].renderer.material.renderQueue = startValue;
			}
			else
			{
				// For example, with startValue 3000 the items get 3000, 3001, 3002 and so on.
				sceneItems[i].renderer.material.renderQueue = startValue + i;
			}
		}
	}
	
	public virtual void Update()
	{
	}
}
