/*
 * Moves the menu camera between preset positions, drives which menu panels are shown, and fades in
 * a full-screen cover after startup. setState picks a target position and tilt and opens or closes
 * the roster and level menus, while Update eases the camera toward that target. Start waits one
 * second, then flashMenu makes the cover opaque and sets menuActive. After that, Update fades the
 * cover out and disables it.
 */
using UnityEngine;
using System.Collections;

public class MenuCamera : MonoBehaviour {

	public Vector3 posGoal;
	public Vector3 rotGoal;

	public Vector3 caroselGoal;
	public Vector3 levelSelectGoal;
	public Vector3 rosterGoal;

	public MenuBack backRoster;
	public MenuBack backLevelSelect;
	public MenuRoster menuRoster;
	public MenuLevelController menuLevelSelect;

	public Transform loadingPanel;
	public Transform menuFade;

	public bool menuActive;
	
	public string currentMenu;

	// Use this for initialization
	public virtual void Start () {
		menuFade.renderer.enabled = true;
		posGoal = caroselGoal;
		// Restores normal time speed when the menu starts.
		Time.timeScale = 1;
		menuActive = false;
		StartCoroutine_Auto(pauseMenu());
	}

	// Update is called once per frame
	public virtual void Update () {
		// Both eases use deltaTime * 8, so the camera settles quickly instead of jumping.
		transform.position = Vector3.Lerp(transform.position, posGoal, Time.deltaTime * 8);
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotGoal), Time.deltaTime * 8);
		
		if (menuActive) {
			float newAlpha = Mathf.Lerp(menuFade.renderer.material.color.a, 0.0f, Time.deltaTime * 3);
			var newColor = menuFade.renderer.material.color;
			newColor.a = newAlpha;
			menuFade.renderer.material.color = newColor;
			// Disabling the renderer below 0.01 alpha stops the nearly clear cover from being
			// drawn.
			if (menuFade.renderer.material.color.a < 0.01f)
				menuFade.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Unknown state names are stored in currentMenu but change nothing, and "Play" is accepted but
	/// does nothing either. Only the x of rotGoal is set here; 30 degrees tilts the camera down for
	/// the roster.
	/// </summary>
	public virtual void setState(string newState) {
		currentMenu = newState;
		switch (currentMenu) {
			case "Carosel":
				posGoal = caroselGoal;
				rotGoal.x = 0;

				backRoster.hide();
				backLevelSelect.hide();
				menuRoster.closeMenu();
				menuLevelSelect.closeMenu();
				break;
			case "LevelSelect":
				posGoal = levelSelectGoal;
				rotGoal.x = 0;

				backLevelSelect.show();
				menuRoster.closeMenu();
				menuLevelSelect.openMenu();
				break;
			case "Roster":
				posGoal = rosterGoal;
				rotGoal.x = 30;

				backRoster.show();
				menuRoster.openMenu();
				menuLevelSelect.closeMenu();
				break;
			case "Play":
				break;
		}
	}
	
	public virtual void showLoading() {
		loadingPanel.renderer.enabled = true;
	}
	
	public virtual IEnumerator pauseMenu() {
		yield return new WaitForSeconds(1.0f);
		flashMenu();
	}
	
	/// <summary>
	/// Forces alpha to 1, so the fade in Update starts from fully opaque whatever alpha the
	/// material had before.
	/// </summary>
	public virtual void flashMenu() { // Useful to get rid of any flashes early loading paints
		menuActive = true;
		menuFade.renderer.enabled = true;
		
		float newAlpha = 1.0f;
		var newColor = menuFade.renderer.material.color;
		newColor.a = newAlpha;
		menuFade.renderer.material.color = newColor;
	}
}
