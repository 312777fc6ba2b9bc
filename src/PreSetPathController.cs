/*
 * Builds a 2D route on the x/z plane: the first point is this object's own position, followed by
 * one point per path node. Reading the path also hides each node's renderer.
 */
using UnityEngine;

[System.Serializable]
public class PreSetPathController : MonoBehaviour
{
	public Transform[] pathNodes;
	
	private LineRenderer pathLine;
	
	public virtual void Start()
	{
	}
	
	public virtual Vector2[] getPath()
	{
		var i = 0;
		// One slot more than the nodes. For example, 3 nodes give 4 points.
		Vector2[] path = new Vector2[pathNodes.Length + 1];
		path[0] = new Vector2(transform.position.x, transform.position.z);
		for (i = 1; i < path.Length; i++)
		{
			path[i] = new Vector2(pathNodes[i - 1].position.x, pathNodes[i - 1].position.z);
			pathNodes[i - 1].renderer.enabled = false;
		}
		return path;
	}
}
