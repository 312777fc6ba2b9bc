/*
 * Spawns care packages at random spots ahead of a given z position, but only when that position is
 * at most 30.
 */
using UnityEngine;

[System.Serializable]
public class CarePackageLaunch : MonoBehaviour
{
  public GameObject packagePrefab ;
  public virtual void  Start (  )
{	
}
public virtual void  Update (  )
{
}
  public virtual void  releasePackages ( float loc, int amount )
{
	if (loc <= 30)
	{
		for (var i = 0; i < amount; i ++)
		{
			// The x range uses the int overload, so x is a whole number from -10 to 9; z is a
			// float from loc+10 to 50, e.g. loc 20 gives z between 30 and 50.
			var pos = new Vector3(Random.Range(-10,10),10,Random.Range(loc + 10, 50));
			var rot = Quaternion.Euler(Random.Range(-90,90),Random.Range(-90,90),Random.Range(-90,90));
			var go = (GameObject) GameObject.Instantiate(packagePrefab, pos,rot);
		}
	}
}
}
