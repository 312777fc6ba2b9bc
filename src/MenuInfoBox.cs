/*
 * Shows the info board for one roster player. open loads the player's stats through GameLoadSave,
 * fills the text meshes and reveals the stat stars one at a time, while Update eases the board's
 * position and fade toward the state set by open, hide and close. The buy and reset methods write
 * new stat values through GameLoadSave and then rerun open to refresh the board. close clears the
 * player id and the stars, then has the roster menu rerun setUpPads. The help texts fade on their
 * own value, driven by hideHelpText and showHelpText.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class MenuInfoBox : MonoBehaviour {
	
	// Info sign components.
	public TextMesh nameLabel;
	public TextMesh rosterTitle;
	public TextMesh rosterInfo;
	public TextMesh rosterGreen;
	public TextMesh pointsToSpend;
	public TextMesh rank;
	public TextMesh pos;
	public TextMesh expText;
	public TextMesh swapMessage;
	public Transform background;
	
	// Starsss.
	public Transform[] strength;
	public Transform[] speed;
	public Transform[] balance;
	
	// Reference up roster menu.
	public MenuRoster rosterMenu;
	
	// State of this object.
	private bool opened;
	private bool hidden;
	/// <summary>
	/// Resting x captured in Start: an open board slides to it, a hidden one to 10 units left of
	/// it, a closed one to 10 units right of it.
	/// </summary>
	private float posGoal;
	/// <summary>
	/// Eased each frame toward 1, 0.25 or 0, and used as the current alpha of the name, position,
	/// points, rank and experience labels and as both grey level and alpha of the background.
	/// </summary>
	private float fadeGoal;
	
	// Player we're messing with.
	private int currentId;
	private int rankNumber;
	private int rankStrength;
	private int rankSpeed;
	private int rankBalance;
	
	// Alpha for help text.
	public float infoTextFade;	
	public float infoFadeGoal=1;
	
	// At start, lock in origin and hide board.
	public virtual void Start () {
		// Read before close runs, so the board's position in the scene at Start becomes its open
		// position.
		posGoal = transform.localPosition.x;
		close();
		rosterGreen.renderer.material.color = Color.green;
	}

	public virtual void Update () {
	
		Vector3 newPosition = transform.localPosition;
	
		// Transition state-dependent stuff.
		if (opened) {
			if (hidden) {
				fadeGoal = Mathf.Lerp(fadeGoal, 0.25f, Time.deltaTime*10);
				newPosition.x = Mathf.Lerp(
					transform.localPosition.x, 
					posGoal-10, 
					Time.deltaTime*5
				);
				transform.localPosition = newPosition;
				
			} else { // Fading in.
				fadeGoal = Mathf.Lerp(fadeGoal, 1, Time.deltaTime*10);
				newPosition.x = Mathf.Lerp(
					transform.localPosition.x, 
					posGoal, 
					Time.deltaTime*5
				);
				transform.localPosition = newPosition;
			}
		} else { // Fading out.
			fadeGoal = Mathf.Lerp(fadeGoal, 0, Time.deltaTime*10);
			newPosition.x = Mathf.Lerp(
				transform.localPosition.x, 
				posGoal+10, 
				Time.deltaTime*5
			);
			transform.localPosition = newPosition;
		}
		
		// Animate the help text flavor.
		infoTextFade = Mathf.Lerp(infoTextFade, infoFadeGoal, Time.deltaTime*10);
		
		
		// Apply fade to background.
		background.renderer.material.color = new Color(fadeGoal,fadeGoal,fadeGoal,fadeGoal);
		
		// Fade all text.		
		Color textColor;
		textColor = rosterTitle.renderer.material.color;
		textColor.a = infoTextFade;
		rosterTitle.renderer.material.color = textColor;
		textColor = rosterInfo.renderer.material.color;
		textColor.a = infoTextFade;
		rosterInfo.renderer.material.color = textColor;
		textColor = rosterGreen.renderer.material.color;
		textColor.a = infoTextFade;
		rosterGreen.renderer.material.color = textColor;
		
		textColor = nameLabel.renderer.material.color;
		textColor.a = fadeGoal;
		nameLabel.renderer.material.color = textColor;
		textColor = pos.renderer.material.color;
		textColor.a = fadeGoal;
		pos.renderer.material.color = textColor;
		textColor = pointsToSpend.renderer.material.color;
		textColor.a = fadeGoal;
		pointsToSpend.renderer.material.color = textColor;
		textColor = rank.renderer.material.color;
		textColor.a = fadeGoal;
		rank.renderer.material.color = textColor;
		textColor = expText.renderer.material.color;
		textColor.a = fadeGoal;
		expText.renderer.material.color = textColor;
	}
	
	// Messing with the text in the info box.
	public virtual void setName(string newName) {
		nameLabel.text = newName;
	}
	
	public virtual void hideHelpText() {
		infoFadeGoal = 0;
	}
	
	public virtual void showHelpText() {
		infoFadeGoal = 1;
	}
	
	// Allows menu to function.
 	public virtual IEnumerator open(int newId, string padName) {
		bool reset = false;
		
		// Set status.
		if (opened) {reset	= true;}
		opened = true;
		hidden = false;
        // Index 0 is the name, 1 to 3 are strength, speed and balance, and 4 is experience, as
        // read below.
        string [] statsArray = GameLoadSave.getAllStats(newId);
        currentId = newId; 
		nameLabel.text = statsArray[0];
		rankNumber = GameLoadSave.getRank(currentId);
		rank.text = rankNumber + string.Empty;
		expText.text = statsArray[4] + string.Empty;
		rankStrength = int.Parse(statsArray[1]);
		rankSpeed = int.Parse(statsArray[2]);
		rankBalance = int.Parse(statsArray[3]);
		// Unspent points are rank minus the three stat levels: rank 5 with strength 1, speed 2 and
		// balance 1 shows "1 points to spend."
		pointsToSpend.text = (rankNumber-(rankStrength+rankSpeed+rankBalance)) + " points to spend.";
        rankStrength = int.Parse(statsArray[1]);
       
        pos.text = padName;
        
        // Pop in stars real quick.
        for(int i=0;i<strength.Length;i++) {
        	// On a first open, every star slot waits 0.1 seconds, even slots beyond the stat.
        	// opened is checked again after each wait, so closing the board partway through stops
        	// any further stars from showing.
        	if (!reset) {yield return new WaitForSeconds(0.1f);}
        	if (i<rankStrength && opened) {
        		strength[i].renderer.enabled = true;
        	}
        }
        for(int i=0;i<speed.Length;i++) {
        	if (!reset) {yield return new WaitForSeconds(0.1f);}
        	if (i<rankSpeed && opened) {
        		speed[i].renderer.enabled = true;
        	}
        }
        for(int i=0;i<balance.Length;i++) {
        	if (!reset) {yield return new WaitForSeconds(0.1f);}
        	if (i<rankBalance && opened) {
        		balance[i].renderer.enabled = true;
        	}
        }
	}
	
	public virtual void hide() {
		hidden = true;
	}
	
	public virtual void close() {
		currentId = -1;
		opened = false;
		hidden = false;
		
		// Kill the stars. NEXT LEVEL.
		Transform star;
		foreach (Transform iStar in strength) {
			star = (Transform)iStar;
			star.renderer.enabled = false;
		}
		foreach (Transform iStar in speed) {
			star = (Transform)iStar;
			star.renderer.enabled = false;
		}
		foreach (Transform iStar in balance) {
			star = (Transform)iStar;
			star.renderer.enabled = false;
		}
		
		// Make sure the roster menu stays open.
		rosterMenu.StartCoroutine(rosterMenu.setUpPads());
	}
	
	// Loading/saving/resetting stats.
	public virtual void buyStrength() {
		// Needs at least one unspent point and an open board. After the stat is saved, open
		// reloads every value from GameLoadSave, so the point count updates.
		if ((rankNumber-(rankStrength+rankSpeed+rankBalance))<1 || !opened) {return;}
		GameLoadSave.setStrength(currentId, rankStrength+1);
		StartCoroutine(open(currentId, pos.text));
	}
	
	public virtual void buySpeed() {
		if ((rankNumber-(rankStrength+rankSpeed+rankBalance))<1 || !opened) {return;}
		GameLoadSave.setSpeed(currentId, rankSpeed+1);
		StartCoroutine(open(currentId, pos.text));
	}
	
	public virtual void buyBalance() {
		if ((rankNumber-(rankStrength+rankSpeed+rankBalance))<1 || !opened) {return;}
		GameLoadSave.setBalance(currentId, rankBalance+1);
		StartCoroutine(open(currentId, pos.text));
	}
	
	public virtual int findRank(int newExp) {
		// Experience over ten, rounded down, after adding 0.01: 25 gives 2.51 and rank 2, while 30
		// gives 3.01 and rank 3.
		float newRank = ((newExp/10f)+0.01f);
		return Mathf.FloorToInt(newRank);
	}
	
	public virtual void resetStats() {
		
		// Only executes if open.
		if (!opened) {return;}
		
		GameLoadSave.setStrength(currentId, 0);
		GameLoadSave.setSpeed(currentId, 0);
		GameLoadSave.setBalance(currentId, 0);
		// The board is open here, so open runs with reset and yields nothing; the whole refresh
		// finishes inside StartCoroutine, before the loops below switch every star off.
		StartCoroutine(open(currentId, pos.text));
		
		// Shut off all the stars in the display.
		Transform star;
		foreach (Transform iStar in strength) {
			star = (Transform)iStar;
			star.renderer.enabled = false;
		}
		foreach (Transform iStar in speed) {
			star = (Transform)iStar;
			star.renderer.enabled = false;
		}
		foreach (Transform iStar in balance) {
			star = (Transform)iStar;
			star.renderer.enabled = false;
		}
	}
	
	public virtual void swapPositions() {
		swapMessage.renderer.enabled = true;
	}
	
	public virtual int swapDone() {
		swapMessage.renderer.enabled = false;
		// Gives the id of the player on the board, or -1 after close.
		return currentId;
	}
	
	public virtual bool isOpened() {
		return opened;
	}
}
