/*
 * Roster screen of player pads. setUpPads waits a frame, then loads rank, stats, name and
 * experience for 11 players from GameLoadSave into the pads. open toggles the touched pad and
 * closes the rest; after startSwap, the next open call finishes a swap instead, exchanging the two
 * players' models and saved stats and reloading the pads. closeMenu leaves swap mode, closes
 * everything and saves.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuRoster : MonoBehaviour
{
	// Editor variables
	public MenuRosterPad[] pads;
	public Vector3 openPos;
	public MenuInfoBox infoBox;
	public Transform rosterTitle;
	public Transform rosterInfo;
	public float infoPosGoal;

	public bool swapMode;

	// Use this for initialization
	public virtual void Start()
	{
		StartCoroutine_Auto(setUpPads());
	}

	public virtual void Update()
	{
		// The title eases toward infoPosGoal, 17 when open and -40 when closed.
		float currentRosterPos = Mathf.Lerp(rosterTitle.localPosition.y, infoPosGoal, Time.deltaTime * 5);
		rosterTitle.localPosition = new Vector3(rosterTitle.localPosition.x, currentRosterPos, rosterTitle.localPosition.z);

		// The info box shows only while every pad is at or below y -190; any pad above it hides
		// the box.
		infoBox.infoFadeGoal = 1;
		foreach(MenuRosterPad loopPad in pads) {
			if (loopPad.transform.localPosition.y > -190)
				infoBox.infoFadeGoal = 0;
		}
	}

	public virtual IEnumerator setUpPads()
	{
		yield return new WaitForEndOfFrame();
		// A fixed count of 11, so pads needs at least 11 entries.
		for (int padIter = 0;padIter < 11;padIter++) {
			int rankNumber = GameLoadSave.getRank(padIter);
			string[] statsArray = GameLoadSave.getAllStats(padIter);
			// With no saved stats, a placeholder whose entries 1 to 3 are "0" parses to zero
			// strength, speed and balance.
			if (statsArray == null) {
				statsArray = new string[10];
				statsArray[1] = "0";
				statsArray[2] = "0";
				statsArray[3] = "0";
			}
			int rankStrength = int.Parse(statsArray[1]);
			int rankSpeed = int.Parse(statsArray[2]);
			int rankBalance = int.Parse(statsArray[3]);

			// An upgrade is possible when rank exceeds the stat sum: rank 5 with stats 1, 2 and 1
			// leaves 1, so the pad is marked upgradable.
			if (rankNumber - (rankStrength + rankSpeed + rankBalance) > 0)
				pads[padIter].setUpgradePossible();
			else
				pads[padIter].noUpgradePossible();
			pads[padIter].setName(GameLoadSave.getName(padIter));
			// The team position label is taken from the pad object's name.
			pads[padIter].setTeamPosition(pads[padIter].transform.name);
			pads[padIter].setRank(GameLoadSave.getExp(padIter));
			pads[padIter].setPlayerId(padIter);
		}
	}

	public virtual void open(Transform target)
	{
		if (swapMode) {
			this.swapSelected(target);
		} else {
			foreach(MenuRosterPad loopPad in pads) {
				if (loopPad.transform == target)
					loopPad.toggle();
				else
					loopPad.close();
			}
		}
	}
	
	public virtual Vector3 getOpenPos()
	{
		return openPos;
	}
	
	public virtual MenuInfoBox getInfoBox()
	{
		return infoBox;
	}

	public virtual void startSwap()
	{
		// Swapping starts only while the info box is open.
		if (!infoBox.isOpened()) return;

		infoBox.hide();
		swapMode = true;
		infoBox.swapPositions();
	}

	public virtual void swapSelected(Transform target)
	{
		swapMode = false;
		// swapDone returns the index of the pad chosen as the swap source.
		int sourceId = infoBox.swapDone();
		MenuRosterPad sourcePad = pads[sourceId];
		MenuRosterPad targetPad = (MenuRosterPad)target.GetComponent(typeof(MenuRosterPad));
		int targetId = targetPad.getPlayerId();
		Transform sourceModel = sourcePad.menuPlayer;
		Transform targetModel = targetPad.menuPlayer;
		sourcePad.setPlayerModel(targetModel);
		targetPad.setPlayerModel(sourceModel);
		// Both stat sets are read before either is written, so neither overwrites the other before
		// it is copied.
		string[] tempStats = GameLoadSave.getAllStats(sourceId);
		string[] tempStats2 = GameLoadSave.getAllStats(targetId);
		GameLoadSave.setAllStats(sourceId, tempStats2);
		GameLoadSave.setAllStats(targetId, tempStats);

		foreach(MenuRosterPad loopPad in pads) {
			loopPad.close();
		}

		// The pads are reloaded so they reflect the swapped data.
		StartCoroutine_Auto(setUpPads());
	}

	public virtual void openMenu()
	{
		infoPosGoal = 17;
	}
	
	public virtual void closeMenu()
	{
		swapMode = false;
		// swapDone is called every time, so leaving the menu mid-swap ends it.
		infoBox.swapDone();
		infoBox.close();
		infoPosGoal = -40;

		// Close all the pads and save the stats data
		foreach(MenuRosterPad loopPad in pads) {
			loopPad.close();
		}
		GameLoadSave.saveAll();
	}
}
