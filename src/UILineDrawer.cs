/*
 * Holds waypoints and a current path transform; its per-frame update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class UILineDrawer : UnityEngine.MonoBehaviour {
	public UnityScript.Lang.Array wayPoints = new UnityScript.Lang.Array();
	public Transform currentPath;
	
	public virtual void  Update (){
	}
}
