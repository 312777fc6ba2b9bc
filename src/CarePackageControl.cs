/*
 * A dropped pickup that gets an impulse on start and, when touched by a Player-tagged object whose
 * parent is named "Team1", gives that player 1 experience, spawns the pickup effect and removes
 * itself. killMe spawns the same effect and removes it without awarding anything.
 */
using UnityEngine;

[System.Serializable]
public class CarePackageControl : MonoBehaviour
{
  public ParticleEmitter packagePickUp ;
  public GameController gameController ;
  public virtual void  Start (  )
{
	gameController = (GameController) GameObject.Find("GameController").GetComponent(typeof(GameController));
	rigidbody.AddRelativeForce(Vector3.one* 3,ForceMode.Impulse);
}
  public virtual void  Update (  )
{	
}
  public virtual void  OnCollisionEnter ( Collision collision )
{
	Transform obj = collision.gameObject.transform ;
	if (obj.tag == "Player" && obj.parent.name == "Team1")
	{
		gameController.addExp( obj, 1 );
		GameObject.Instantiate( packagePickUp ,(transform.position),Quaternion.identity);
		GameObject.Destroy(gameObject);
	}
}
public virtual void  killMe (  )
{
	GameObject.Instantiate( packagePickUp ,(transform.position),Quaternion.identity);
	GameObject.Destroy(gameObject);
}
}
