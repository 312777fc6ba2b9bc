/*
 * A page holding a vertical stack of level items. It eases toward the position and rotation goals
 * set by the level controller and fades and slides its title and info text by its collapsed flag.
 * collapseItems and expandItems set that flag and pass the same state to every item's
 * MenuLevelItem.
 */
using UnityEngine;

[System.Serializable]
public class MenuPageController : MonoBehaviour
{
	// Editor variables
	public Transform[] items;
	public float itemHeight;
	public TextMesh title;
	public TextMesh info;
	public float titleOpen;
	public float titleClosed;

	private bool collapsed;
	private Vector3 posGoal;
	private Quaternion rotGoal;

	// Use this for initialization
	public virtual void Start()
	{
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		// Move towards the given coordinates
		transform.localPosition = Vector3.Lerp(transform.localPosition, this.posGoal, Time.deltaTime * 8);
		// Position and rotation chase their goals at rate 8, faster than the text fades at rate 5.
		transform.localRotation = Quaternion.Lerp(transform.localRotation, this.rotGoal, Time.deltaTime * 8);

		if (collapsed) {
			// Collapsed: title alpha toward 0.2, info alpha toward 0, title y toward titleClosed;
			// expanded: both alphas toward 1 and title y toward titleOpen.
			title.renderer.material.color = new Color(title.renderer.material.color.r, title.renderer.material.color.g, title.renderer.material.color.b, Mathf.Lerp(title.renderer.material.color.a, 0.2f, Time.deltaTime * 5));
			info.renderer.material.color = new Color(info.renderer.material.color.r, info.renderer.material.color.g, info.renderer.material.color.b, Mathf.Lerp(info.renderer.material.color.a, 0, Time.deltaTime * 5));
			title.transform.localPosition = new Vector3( title.transform.localPosition.x, Mathf.Lerp(title.transform.localPosition.y, this.titleClosed, Time.deltaTime * 5), title.transform.localPosition.z);
		} else {
			title.renderer.material.color = new Color(title.renderer.material.color.r, title.renderer.material.color.g, title.renderer.material.color.b, Mathf.Lerp(title.renderer.material.color.a, 1, Time.deltaTime * 5));
			info.renderer.material.color = new Color(info.renderer.material.color.r, info.renderer.material.color.g, info.renderer.material.color.b, Mathf.Lerp(info.renderer.material.color.a, 1, Time.deltaTime * 5));
			title.transform.localPosition = new Vector3( title.transform.localPosition.x, Mathf.Lerp(title.transform.localPosition.y, this.titleOpen, Time.deltaTime * 5), title.transform.localPosition.z);
		}
	}

	public virtual void addItem(Transform newItem)
	{
		// Make it a child of this transform
		newItem.parent = transform;
		// Only x is zeroed here; positionItems then overwrites y.
		newItem.localPosition = new Vector3(0, newItem.localPosition.y, newItem.localPosition.z);

		// Appends by wrapping the current items and the new one in a UnityScript array and
		// converting back, so every add builds a new Transform array.
		items = (Transform[])new UnityScript.Lang.Array(items){newItem.transform}.ToBuiltin(typeof(Transform));
		positionItems();
	}

	public virtual void positionItems()
	{
		// Stacks items downward from y 0: with itemHeight 30 they sit at 0, -30 and -60.
		float yOffset = 0;
		for (int i = 0;i < items.Length;i++) {
			items[i].localPosition = new Vector3(items[i].localPosition.x, yOffset, items[i].localPosition.z);
			yOffset -= itemHeight;
		}
	}

	public virtual void setItemHeight(float newHeight)
	{
		itemHeight = newHeight;
	}

	public virtual void setPos(Vector3 newPos)
	{
		posGoal = newPos;
	}

	public virtual void setRot(Quaternion newRot)
	{
		rotGoal = newRot;
	}

	public virtual void setTitle(string newTitle)
	{
		title.text = newTitle;
		// The GameObject is renamed to the title too.
		transform.name = newTitle;
	}

	public virtual void setInfo(string newInfo)
	{
		info.text = newInfo;
	}

	public virtual void collapseItems()
	{
		for(int i = 0;i < items.Length;i++) {
			((MenuLevelItem)items[i].GetComponent(typeof(MenuLevelItem))).collapse();
		}
		this.collapsed = true;
	}

	public virtual void expandItems()
	{
		for(int i = 0;i < items.Length;i++) {
			((MenuLevelItem)items[i].GetComponent(typeof(MenuLevelItem))).expand();
		}
		this.collapsed = false;
	}
}
