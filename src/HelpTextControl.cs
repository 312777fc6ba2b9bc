/*
 * Dims three help labels and shows or hides the help panel by moving it.
 */
using UnityEngine;

public class HelpTextControl : MonoBehaviour {

	public bool opened = false;

	public TextMesh aimText;
	public TextMesh pathText;
	public TextMesh throwText;

	// Use this for initialization
	public virtual void Start () {
		// Black at 40% alpha for all three labels.
		pathText.renderer.material.color = new Color(0,0,0, 0.4f);
		throwText.renderer.material.color = new Color(0,0,0, 0.4f);
		aimText.renderer.material.color = new Color(0,0,0, 0.4f);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}

	public virtual void open(float newPos) {
		transform.position = new Vector3(0, 0, newPos);
	}

	/// <summary>
	/// Hides the panel by pushing x to 100 while keeping y and z; open puts x and y back to 0.
	/// </summary>
	public virtual void close() {
		var temp = transform.position;
		temp.x = 100;
		transform.position = temp;
	}
}
