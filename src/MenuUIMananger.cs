/*
 * Turns the gestures reported by the touch layer into menu actions, choosing the receiver by the
 * hit object's tag or name. While the camera is in "LevelSelect", drags and releases scroll the
 * level list, and they spin the carousel when the press began on it. Taps open pads, start
 * unlocked levels, press the carousel and run the info-box, roster and dialog buttons, each found
 * on the tapped object's parent.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MenuUIMananger : MonoBehaviour
{

	public MenuCamera MenuCamera;
	public MenuLevelController menuLevelController;
	public MenuCarosel menuCarosel;

	public MenuUIMananger()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void touchDown(Transform touchTarget, int fingerID)
	{
		if (!touchTarget) {
			return;
		}
		if (touchTarget.tag == "Carosel") {
			this.menuCarosel.touch();
		}
	}

	public virtual void longTouched(Transform touchTarget)
	{
	}

	public virtual void touchDrag(Vector2 touchDelta, Vector2 touchDistance, Vector2 touchPosition, Transform touchTarget, Transform startTarget, int fingerID)
	{
		// Level scrolling depends only on the current menu, not on what was touched, so it runs
		// even when there is no start target.
		if (this.MenuCamera.currentMenu == "LevelSelect") {
			this.menuLevelController.setPos(touchDelta.x);
		}
		if (!startTarget) {
			return;
		}
		if (startTarget.tag == "Carosel") {
			this.menuCarosel.setRot(touchDelta.x);
		}
	}

	public virtual void touchUp(Transform touchTarget, Transform startTarget, Vector2 touchDelta, int fingerID)
	{
		if (this.MenuCamera.currentMenu == "LevelSelect") {
			this.menuLevelController.release();
		}
		if (!startTarget) {
			return;
		}
		if (startTarget.tag == "Carosel") {
			this.menuCarosel.release(touchDelta.x);
		}
	}

	public virtual void tap(Transform touchTarget, int fingerID)
	{
		if (!touchTarget) {
			return;
		}
		// These checks are separate ifs, so one tap can trigger more than one action when a
		// target's name and tag both match.
		if (touchTarget.name == "Items") {
			this.menuCarosel.press();
		}
		if (touchTarget.tag == "LevelItem") {
			MenuLevelItem menuLevelItem = (MenuLevelItem)touchTarget.GetComponent(typeof(MenuLevelItem));
			// A locked level returns here, before any later check runs.
			if (menuLevelItem.isLocked()) {
				return;
			}
			this.menuLevelController.startGame(menuLevelItem.getLevelID());
		}
		if (touchTarget.tag == "Pad") {
			((MenuRoster)touchTarget.parent.GetComponent(typeof(MenuRoster))).open(touchTarget);
		}
		if (touchTarget.name == "Back") {
			this.MenuCamera.setState("Carosel");
		}
		if (touchTarget.name == "BuyStrength") {
			((MenuInfoBox)touchTarget.parent.GetComponent(typeof(MenuInfoBox))).buyStrength();
		}
		if (touchTarget.name == "BuySpeed") {
			((MenuInfoBox)touchTarget.parent.GetComponent(typeof(MenuInfoBox))).buySpeed();
		}
		if (touchTarget.name == "BuyBalance") {
			((MenuInfoBox)touchTarget.parent.GetComponent(typeof(MenuInfoBox))).buyBalance();
		}
		if (touchTarget.name == "ResetStats") {
			((MenuInfoBox)touchTarget.parent.GetComponent(typeof(MenuInfoBox))).resetStats();
		}
		if (touchTarget.name == "SwapPosition") {
			((MenuRoster)touchTarget.parent.GetComponent(typeof(MenuRoster))).startSwap();
		}
		if (touchTarget.name == "CloseDialog") {
			((MenuDialog)touchTarget.parent.GetComponent(typeof(MenuDialog))).closeDialog();
		}
		// Deletes the save data through GameLoadSave, then reloads the MainMenu scene so the menu
		// is built again from the scene.
		if (touchTarget.name == "ResetGame") {
			((MenuDialog)touchTarget.parent.GetComponent(typeof(MenuDialog))).closeDialog();
			GameLoadSave.deleteAll();
			Application.LoadLevel("MainMenu");
		}
	}

	public virtual void swipeLeft(Transform startTarget, Transform endTarget, int fingerID)
	{
	}

	public virtual void swipeRight(Transform startTarget, Transform endTarget, int fingerID)
	{
	}

	public virtual void swipeDown(Transform startTarget, Transform endTarget, int fingerID)
	{
	}

	public virtual void swipeUp(Transform startTarget, Transform endTarget, int fingerID)
	{
	}

	/// <summary>
	/// Back from the touch layer always returns the camera to the carousel menu.
	/// </summary>
	public virtual void backPressed()
	{
		this.MenuCamera.setState("Carosel");
	}

	public virtual void menuPressed()
	{
	}

}
