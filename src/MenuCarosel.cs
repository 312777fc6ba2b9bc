/*
 * A rotating carousel menu: setRot turns it while dragging, release snaps it to the nearest of
 * items equal slots, and press opens the action of the slot at the front.
 */
using UnityEngine;

public class MenuCarosel : MonoBehaviour {

	public MenuCamera menuCamera;
	public float rotGoal;
	public float shieldGoal;
	public bool touched;
	public int items;
	public Transform shield;

	public MenuDialog dialog;
	public MenuDialog smallDialog;

	// Use this for initialization
	public virtual void Start () {
		gameObject.AddComponent(typeof(BoxCollider));
	}
	
	// Update is called once per frame
	public virtual void Update () {
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0.0f, rotGoal, 0.0f), Time.deltaTime * 5);
		shield.rotation = Quaternion.Lerp(shield.rotation, Quaternion.Euler(0.0f, shieldGoal, 0.0f), Time.deltaTime * 10);
	}

	public virtual void touch() {
		touched = true;
	}

	public virtual void spin(int dir) {
	}

	public virtual void setRot(float amount) {
		rotGoal -= amount * 5;
	}

	public virtual void release(float dir) {
		touched = false;
		// 360 / items is integer division. Example with items 5: each slot is 72 degrees, and
		// rotGoal -100 gives -1.39, which rounds to -1. rotGoal becomes -72, and the shield turns
		// to 72 to stay facing forward.
		float rot = rotGoal / (360 / items);
		rot = Mathf.Round(rot);
		rotGoal = rot * (360 / items);
		rotGoal = rotGoal % 360;
		shieldGoal = -rotGoal;
	}

	public virtual void press() {
		// Negative slots wrap by adding items: -72 / 72 is -1, plus 5 gives 4, the instructions.
		// Only whole values match a case, so this relies on release having snapped rotGoal first.
		var modRot = rotGoal / (360 / items);
		if ( modRot < 0) {
			modRot += items;
		}
		if (modRot == 0)
			menuCamera.setState("LevelSelect");
		else if (modRot == 1)
			menuCamera.setState("Roster");
		else if (modRot == 2)
			smallDialog.openResetGame();
		else if (modRot == 3)
			dialog.openCredits();
		else if (modRot == 4)
			dialog.openInstructions();
	}
}
