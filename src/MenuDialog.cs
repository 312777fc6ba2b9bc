/*
 * Slides a dialog in and out along local z and fades its alpha. The open methods fill the title
 * and body from a text resource and set menuOpen, which Update reads each frame.
 */
using UnityEngine;

public class MenuDialog : MonoBehaviour {

	public bool menuOpen;
	public TextMesh title;
	public TextMesh body;
	public Transform logo;

	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (menuOpen) {
			// When open, the target is z 90 at full alpha; when closed, it is z -10 at zero alpha.
			// Both are eased at deltaTime * 10.
			float newPos = Mathf.Lerp(transform.localPosition.z, 90.0f, Time.deltaTime * 10);
			var temp = transform.localPosition;
			temp.z = newPos;
			transform.localPosition = temp;

			
			float newAlpha = Mathf.Lerp(renderer.material.color.a, 1.0f, Time.deltaTime * 10);
			var newColor = renderer.material.color;
			newColor.a = newAlpha;
			renderer.material.color = newColor; 
		}
		else {
			float newPos = Mathf.Lerp(transform.localPosition.z, -10.0f, Time.deltaTime * 10);
			var temp = transform.localPosition;
			temp.z = newPos;
			transform.localPosition = temp;
			
			
			float newAlpha = Mathf.Lerp(renderer.material.color.a, 0.0f, Time.deltaTime * 10);
			var newColor = renderer.material.color;
			newColor.a = newAlpha;
			renderer.material.color = newColor;
		}
	}

	public virtual void openCredits() {
		// The resource text is split on ':'. The part before the first colon becomes the title and
		// the next part the body; anything after a second colon is not shown.
		var textAsset = (TextAsset) Resources.Load("Text_Credits");
        var oneLine = textAsset.text.Split(char.Parse(":"));
        title.text = oneLine[0];
        body.text = oneLine[1];
		menuOpen = true;
		logo.renderer.enabled = true;
	}

	public virtual void openInstructions() {
		var textAsset = (TextAsset) Resources.Load("Text_Instructions");
        var oneLine = textAsset.text.Split(char.Parse(":"));
        title.text = oneLine[0];
        body.text = oneLine[1];
		menuOpen = true;
		logo.renderer.enabled = false;
	}
	/// <summary>
	/// Only opens the panel; title and body keep whatever text they last held.
	/// </summary>
	public virtual void openResetGame() {
		menuOpen = true;
	}

	public virtual void closeDialog() {
		menuOpen = false;
		// Checked first because an unassigned Unity reference tests false.
		if (logo)
			logo.renderer.enabled = false;
	}

}
