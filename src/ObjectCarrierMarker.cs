/*
 * Shows a name-and-rank tag on the ball carrier, following its target each frame and easing its
 * scale toward one. The texts have left and right copies, chosen by x position: below -5 the right
 * ones show, above 5 the left ones, and between those the last side stays.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ObjectCarrierMarker : MonoBehaviour
{

	public TextMesh playerName_Right;
	public TextMesh PlayerPosition_Right;
	public TextMesh playerName_Left;
	public TextMesh PlayerPosition_Left;
	public Transform target;
	public Color nameColor;
	public Color posColor;

	public ObjectCarrierMarker()
	{
	}

	public virtual void Start()
	{
		hideMarker();
		playerName_Left.renderer.material.SetColor("_Color", nameColor);
		playerName_Right.renderer.material.SetColor("_Color", nameColor);
		PlayerPosition_Left.renderer.material.SetColor("_Color", posColor);
		PlayerPosition_Right.renderer.material.SetColor("_Color", posColor);
	}

	public virtual void Update()
	{
		base.transform.localScale = Vector3.Lerp(base.transform.localScale, Vector3.one, Time.deltaTime * 5);
		if (target) {
			base.transform.position = target.position;
		} else {
			base.transform.localPosition = Vector3.zero;
		}
		if (base.transform.position.x < -5) {
			playerName_Right.renderer.enabled = true;
			playerName_Left.renderer.enabled = false;
			PlayerPosition_Right.renderer.enabled = true;
			PlayerPosition_Left.renderer.enabled = false;
		}
		if (base.transform.position.x > 5) {
			playerName_Right.renderer.enabled = false;
			playerName_Left.renderer.enabled = true;
			PlayerPosition_Right.renderer.enabled = false;
			PlayerPosition_Left.renderer.enabled = true;
		}
	}

	public virtual void showMarker(Transform player, int totalExp)
	{
		target = player;
		base.transform.localPosition = new Vector3(0, 1, 0);
		// Rank is a tenth of the experience, rounded down; the added 0.01 guards against a
		// quotient landing just under a whole number, and 29 still gives 2.91 and rank 2.
		int rank = Mathf.FloorToInt(totalExp / 10f + 0.01f);
		playerName_Right.text = player.name;
		playerName_Left.text = player.name;
		PlayerPosition_Right.text = "Rank " + rank;
		PlayerPosition_Left.text = "Rank " + rank;
	}

	public virtual void hideMarker()
	{
		target = null;
		// With target cleared, Update pins the marker to its local origin on the next frame; the
		// texts are emptied so nothing shows.
		base.transform.position = new Vector3(100, 0, 0);
		playerName_Right.text = string.Empty;
		playerName_Left.text = string.Empty;
		PlayerPosition_Right.text = string.Empty;
		PlayerPosition_Left.text = string.Empty;
	}

}
