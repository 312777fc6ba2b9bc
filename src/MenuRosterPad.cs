/*
 * Drives one roster pad in the menu. The pad slides between its home spot and its parent roster's
 * open spot, fades its label, and spins its player model while open. It tells the shared info box
 * to open once the pad has nearly arrived. Start must run first, because it reads the open spot
 * and info box from the MenuRoster on the parent and finds the label's four text meshes. Other
 * code fills the texts through the setters, parents a model with setPlayerModel, and switches
 * state with open, close or toggle; Update then eases toward whatever posGoal and fadeGoal those
 * calls leave.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MenuRosterPad : MonoBehaviour
{

	private int playerId;
	public Transform playerLabel;
	public TextMesh playerName;
	public TextMesh teamPosition;
	public TextMesh rank;
	public TextMesh exp;
	public Transform menuPlayer;
	private float fadeGoal;
	private bool opened;
	private bool openInfoBox;
	private float timer;
	private Vector3 posGoal;
	private Vector3 openGoal;
	private Vector3 homeGoal;
	private MenuInfoBox infoBox;
	private bool rankFlashing;
	private float flashTimer;

	public MenuRosterPad()
	{
	}

	public virtual void Start()
	{
		posGoal = homeGoal = base.transform.localPosition;
		this.openGoal = ((MenuRoster)base.transform.parent.GetComponent(typeof(MenuRoster))).getOpenPos();
		this.infoBox = ((MenuRoster)base.transform.parent.GetComponent(typeof(MenuRoster))).getInfoBox();
		// The collider lets touch raycasts hit the pad, and the "Pad" tag is what the tap handler
		// checks before asking the roster to open it.
		CapsuleCollider capsuleCollider = (CapsuleCollider)this.gameObject.AddComponent(typeof(CapsuleCollider));
		capsuleCollider.radius = 8;
		capsuleCollider.height = 28;
		Vector3 center = capsuleCollider.center;
		center.y = 8;
		capsuleCollider.center = center;
		base.transform.tag = "Pad";
		this.playerLabel = base.transform.Find("Label");
		this.playerName = (TextMesh)this.playerLabel.Find("Name").GetComponent(typeof(TextMesh));
		this.teamPosition = (TextMesh)this.playerLabel.Find("Pos").GetComponent(typeof(TextMesh));
		this.rank = (TextMesh)this.playerLabel.Find("Rank").GetComponent(typeof(TextMesh));
		this.exp = (TextMesh)this.playerLabel.Find("Exp").GetComponent(typeof(TextMesh));
	}

	public virtual void Update()
	{
		// A sawtooth from 0 to 1 that restarts each second; it drives the green-to-white rank
		// flash.
		flashTimer += Time.deltaTime;
		if (flashTimer > 1) {
			flashTimer = 0;
		}
		if (opened) {
			menuPlayer.Rotate(0, 100 * Time.deltaTime, 0);
			fadeGoal = Mathf.Lerp(fadeGoal, 0, Time.deltaTime * 10);
			if (openInfoBox) {
				// This fires once per open: with openGoal.y at 50, the box opens as the pad passes
				// y 40, and clearing openInfoBox stops any repeat.
				if (base.transform.localPosition.y > this.openGoal.y - 10) {
					openInfoBox = false;
					infoBox.StartCoroutine(infoBox.open(playerId, base.transform.name));
				}
			}
		}
		else
		{
			fadeGoal = Mathf.Lerp(fadeGoal, 1, Time.deltaTime * 10);
			menuPlayer.localRotation = Quaternion.Lerp(menuPlayer.localRotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 5);
			if (rankFlashing) {
				rank.renderer.material.color = Color.Lerp(Color.green, Color.white, flashTimer);
			}
			else
			{
				rank.renderer.material.color = Color.white;
			}
		}
		// fadeGoal eases toward 0 while open and 1 while closed, so the label dims as the pad
		// opens; only alpha is copied into the four texts, so their own colours stay.
		playerLabel.renderer.material.color = new Color(fadeGoal, fadeGoal, fadeGoal, fadeGoal);
		Color rankColor = rank.renderer.material.color;
		rankColor.a = this.fadeGoal;
		rank.renderer.material.color = rankColor;
		Color nameColor = this.playerName.renderer.material.color;
		nameColor.a = this.fadeGoal;
		this.playerName.renderer.material.color = nameColor;
		Color positionColor = this.teamPosition.renderer.material.color;
		positionColor.a = this.fadeGoal;
		this.teamPosition.renderer.material.color = positionColor;
		Color expColor = this.exp.renderer.material.color;
		expColor.a = this.fadeGoal;
		this.exp.renderer.material.color = expColor;
		base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, posGoal, Time.deltaTime * 5);
		// menuPlayer must already be set by setPlayerModel; a newly parented model slides to the
		// pad's origin.
		menuPlayer.localPosition = Vector3.Lerp(menuPlayer.localPosition, Vector3.zero, Time.deltaTime * 3);
	}

	public virtual void setName(string newName)
	{
		this.playerName.text = newName;
	}

	public virtual void setPlayerId(int newId)
	{
		this.playerId = newId;
	}

	public virtual int getPlayerId()
	{
		return this.playerId;
	}

	public virtual void setTeamPosition(string newTeamPosition)
	{
		this.teamPosition.text = newTeamPosition;
	}

	public virtual void setUpgradePossible()
	{
		this.rankFlashing = true;
	}

	public virtual void noUpgradePossible()
	{
		this.rankFlashing = false;
	}

	public virtual void setRank(int newExp)
	{
		this.exp.text = newExp + string.Empty;
		// Rank is a tenth of the experience, rounded down by integer division: 47 shows "47" and
		// rank "4".
		this.rank.text = Mathf.Floor(newExp / 10) + string.Empty;
	}

	public virtual void open()
	{
		this.openInfoBox = true;
		this.posGoal = this.openGoal;
		opened = true;
	}

	public virtual void close()
	{
		if (this.opened) {
			// The info box is closed only if this pad had opened it.
			infoBox.close();
		}
		this.openInfoBox = false;
		this.posGoal = this.homeGoal;
		opened = false;
	}

	public virtual void setPlayerModel(Transform newModel)
	{
		this.menuPlayer = newModel;
		newModel.parent = base.transform;
	}

	public virtual void toggle()
	{
		if (this.opened) {
			close();
		} else {
			open();
		}
	}

}
