using UnityEngine;
using System.Collections;

[System.Serializable] // Embed fields in inspector.
public class MenuInGame : MonoBehaviour {
	
	// Graphics.
	public Transform menuBackground;
	public Transform menuGlobe;
	public Camera inGameCamera;
	
	// Fade goal.
	public float backgroundFade;
	
	// To send sounds to play.
	public GameController gameController;
	
	// Landing menu components.
	public bool landingOpen;
	public Transform landingRoot;
	public Transform landingBadgeOffense;
	public Transform landingBadgeDefense;	
	public TextMesh landingLevelTitle;
	public TextMesh landingLevelDesc;
	public TextMesh landingMissionText;
	
	// Victory menu components.
	public bool victoryOpen;
	public Transform victoryRoot;
	public Transform victoryLogo;
	public Transform[] victoryStars;
	public Transform[] victoryStarGoals;
	public float starTimer;
	public int starsUp;
	public int starsEarned;
	
	// Losing menu components.
	public bool gameOverOpen;
	public Transform gameOverRoot;
	public TextMesh gameOverReason;
	
	// Pausing menu components.
	public bool pauseOpen;
	public Transform pauseRoot;
	
	// For deltaTime.
	private double lastTime;
	private double currentTime;
	private float deltaTime;
	
	public virtual IEnumerator Start() {
		
		// Don't show stars yet.
		starTimer = -1;
		
		// Set deltaTime.
		lastTime = Time.realtimeSinceStartup;
		
		// Wait a frame to get reference to GameController in scene.
		yield return typeof(WaitForEndOfFrame);
		gameController = (GameController)GameObject.Find("GameController").GetComponent(typeof(GameController));
		
		// Get a reference to the SettingsContainer object, if it exists.
		SettingsContainer settingsContainer = gameController.gameSettings;
		
		// If there was no SettingsContainer found in the level, then keep the default
		// values and don't update the HUD. 
		// If there was one found, then report the settings for it to the player.
		if (settingsContainer) {
			Texture[] badgeTextures = settingsContainer.getBadgeTextures();
			// getBadgeTextures must return at least two textures: offense first, then defense.
			landingBadgeOffense.renderer.material.mainTexture = badgeTextures[0];
			landingBadgeDefense.renderer.material.mainTexture = badgeTextures[1];
			landingLevelTitle.text = settingsContainer.levelTitle;
			landingLevelDesc.text = settingsContainer.levelDescription;
			landingMissionText.text = "Touchdown within\n" + settingsContainer.clockSetting + " seconds";
		}
	}

	public virtual void Update () {
		
		// Set deltaTime.
		currentTime = Time.realtimeSinceStartup;
		// Measured with realtimeSinceStartup rather than Time.deltaTime, so menus keep fading and
		// sliding while Time.timeScale is zero during a pause.
		deltaTime = (float)(currentTime - lastTime);
		lastTime = Time.realtimeSinceStartup;
		
		// Fade menu background.
		Color backgroundColor = menuBackground.renderer.material.color;
		// Lerp by deltaTime*3 eases about 3/60 of the remaining gap per frame at 60 fps, so the
		// fade slows as it nears its goal and only approaches it.
		backgroundColor.a = Mathf.Lerp(
			backgroundColor.a, 
			backgroundFade, 
			deltaTime*3
		);
		menuBackground.renderer.material.color = backgroundColor;
		
		// Turn off inGameCameraif no menus are up.
		if (menuBackground.renderer.material.color.a > 0.01f) {			
			inGameCamera.enabled = true;
		} else {
			inGameCamera.enabled = false;
		}
		
		// Slide menus.
		if (inGameCamera.enabled) {
			
			Vector3 newPosition;
			
			// Globe goes up when there's a menu up.
			if (landingOpen || pauseOpen || victoryOpen || gameOverOpen) {
				newPosition = menuGlobe.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					1.5f,
					deltaTime*10
				);
				menuGlobe.localPosition = newPosition;
			} else {
				newPosition = menuGlobe.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					10,
					deltaTime*10
				);
				menuGlobe.localPosition = newPosition;
			}
					
			// Landing menu.
			if (landingOpen) {
				newPosition = landingRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					1.5f,
					deltaTime*10
				);
				landingRoot.localPosition = newPosition;
			
				newPosition = landingBadgeOffense.localPosition;
				newPosition.x = Mathf.Lerp (
					newPosition.x,
					12f,
					deltaTime*5
				);
				landingBadgeOffense.localPosition = newPosition;
				
				newPosition = landingBadgeDefense.localPosition;
				newPosition.x = Mathf.Lerp (
					newPosition.x,
					-12f,
					deltaTime*5
				);
				landingBadgeDefense.localPosition = newPosition;
			} else {
				newPosition = landingRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					10,
					deltaTime*10
				);
				landingRoot.localPosition = newPosition;
				
				newPosition = landingBadgeOffense.localPosition;
				newPosition.x = Mathf.Lerp (
					newPosition.x,
					60,
					deltaTime*10
				);
				landingBadgeOffense.localPosition = newPosition;
				
				newPosition = landingBadgeDefense.localPosition;
				newPosition.x = Mathf.Lerp (
					newPosition.x,
					-60,
					deltaTime*10
				);
				landingBadgeDefense.localPosition = newPosition;
			}
			
			// Pause Menu.	
			if (pauseOpen) {
				newPosition = pauseRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					1.5f,
					deltaTime*10
				);
				pauseRoot.localPosition = newPosition;
			} else {
				newPosition = pauseRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					10,
					deltaTime*10
				);
				pauseRoot.localPosition = newPosition;
			}
					
			// Victory Menu.
			if (victoryOpen) {
				newPosition = victoryRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					1.5f,
					deltaTime*10
				);
				victoryRoot.localPosition = newPosition;
			} else {
				newPosition = victoryRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					10,
					deltaTime*10
				);
				victoryRoot.localPosition = newPosition;
			}
			
			// Game Over Menu.
			if (gameOverOpen) {
				newPosition = gameOverRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					1.5f,
					deltaTime*10
				);
				gameOverRoot.localPosition = newPosition;
			} else {
				newPosition = gameOverRoot.localPosition;
				newPosition.y = Mathf.Lerp(
					newPosition.y,
					10,
					deltaTime*10
				);
				gameOverRoot.localPosition = newPosition;
			}
		}
				
		// Flare up each star.
		if (starsEarned > 0) {
			// Adds one star every half second of real time. addStar keeps being called after all
			// earned stars are up, but its starsUp check stops it from doing anything more.
			starTimer+=deltaTime;
			if (starTimer > 0.5f) {
				starTimer = 0;
				addStar();
			}
		}
	}
	
	public virtual void openMenu(MenuState newState) {
		
		// Change fade
		backgroundFade = 1f;	
		
		// Open menu according to state.
		if (newState == MenuState.Landing) {
			landingOpen = true;
		} else if (newState == MenuState.Status) {
			// Status mode handled elsewhere...because they're a pain.
		} else if (newState == MenuState.Touchdown) {
			
			// Get number of stars from GameController
			starsEarned = gameController.getStars();
			// The sound name is built from the star count, so three stars plays "3Star". There
			// must be a sound with that name for each possible count.
			gameController.playSound(starsEarned + "Star"); // Play a fanfare!
			
			// Open victory menu.
			victoryOpen = true;
				
			// Animate the logo.
			TransformAnimator logoBounce = (TransformAnimator)victoryLogo.gameObject.AddComponent(typeof(TransformAnimator));
			logoBounce.setLocalAnimation(
				victoryLogo.localPosition, 
				new Vector3(0,-15,0), 
				1.0f, 
				TimeType.RealTime // Use unscaled time.
			);
				
		} else if (newState == MenuState.Paused) {
			
			// Dim background, open pause menu.
			backgroundFade = 0.9f;
			pauseOpen = true;
		} else if (newState == MenuState.GameOver) {
			
			// Open lose reason menu.
			gameOverOpen = true;
		}
	}
	
	public virtual void closeMenu() {
		
		// Fade menu.
		backgroundFade = 0;		
	
		// Close all menus.
		landingOpen = false;
		pauseOpen = false;
	}
	
	public virtual void flashMenu() {
		
		// Start solid.
		float alpha = 1f;
		Color newColor = menuBackground.renderer.material.color;
		newColor.a = alpha;
		menuBackground.renderer.material.color = newColor;
	}
	
	public virtual void crossFade(float newTime) {
		
		// Start fading in the background.
		backgroundFade = 1;
	}
	
	public virtual void addStar() {
		starsUp++;
		if (starsUp <= starsEarned) {
			
			// Set lerp.
			TransformAnimator starLerp = (TransformAnimator)victoryStars[starsUp-1].gameObject.AddComponent(typeof(TransformAnimator));
			starLerp.setAnimation(
				victoryStars[starsUp-1].position, 
				victoryStarGoals[starsUp-1].position,
				3,
				TimeType.RealTime // Use unscaled time.
			);
		}
	}
	
	public virtual void setLoseReason(string reason) {
		
		// Update the HUD to match the lose reason.
		gameOverReason.text = reason;
	}
}
