/*
 * Fades a menu backing in or out. Update eases the background and spinner colours toward white or
 * black, and the text alpha toward 0.5 or 0, depending on visible, which show and hide set.
 */
using UnityEngine;

public class MenuBack : MonoBehaviour {

	public Transform buttonBackground;
	public Transform textField;
	public Transform spinner;

	public Color textColor;

	public bool visible = false;

	// Use this for initialization
	public virtual void Start () {
		// Sets the text's full colour once. After this, Update only changes its alpha, so the RGB
		// from textColor stays.
		textField.renderer.material.color = textColor;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (visible) {
			// A deltaTime * 10 lerp closes about a sixth of the gap per frame at 60 fps, so the
			// fade approaches its target without quite landing on it.
			buttonBackground.renderer.material.color = Color.Lerp(buttonBackground.renderer.material.color, Color.white, Time.deltaTime * 10);
			spinner.renderer.material.color = Color.Lerp(spinner.renderer.material.color, Color.white, Time.deltaTime * 10);

			float newAlpha = Mathf.Lerp(textField.renderer.material.color.a, 0.5f, Time.deltaTime * 10);
			var newColor = textField.renderer.material.color;
			newColor.a = newAlpha;
			textField.renderer.material.color = newColor;
		}
		else {
			buttonBackground.renderer.material.color = Color.Lerp(buttonBackground.renderer.material.color, Color.black, Time.deltaTime * 10);
			spinner.renderer.material.color = Color.Lerp(spinner.renderer.material.color, Color.black, Time.deltaTime * 10);

			float newAlpha = Mathf.Lerp(textField.renderer.material.color.a, 0, Time.deltaTime * 10);
			var newColor = textField.renderer.material.color;
			newColor.a = newAlpha;
			textField.renderer.material.color = newColor;
		}
	}

	public virtual void show() {
		visible = true;
	}

	public virtual void hide() {
		visible = false;
	}
}
