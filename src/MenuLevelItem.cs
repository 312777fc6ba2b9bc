/*
 * One level entry whose text, background and badge fade, and whose title and separator slide,
 * according to two flags: collapsed, set by its page, and locked, set from the star count. The
 * setters only record state or text, and Update eases every visual toward the open or the faded
 * look a little each frame.
 */
using UnityEngine;

[System.Serializable]
public class MenuLevelItem : MonoBehaviour
{
	// Editor variables
	public Transform banner;
	public TextMesh title;
	public TextMesh description;
	public int levelID;
	public Transform[] stars;
	public Transform separator;
	public Transform background;

	/// <summary>
	/// Shared alpha between 0 and 1 applied to title, description and background, and with an
	/// offset to the banner.
	/// </summary>
	private float fadeAmount;
	private float textOffset;
	private bool collapsed;
	private bool locked;

	// Use this for initialization
	public virtual void Start()
	{
		textOffset = title.transform.localPosition.x;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		// Either flag gives the faded look: alpha toward 0, separator x scale toward 0.4, title x
		// toward 0; otherwise alpha toward 1, scale 1 and title x -23.5.
		if (collapsed || locked) {
			fadeAmount = Mathf.Lerp(fadeAmount, 0, Time.deltaTime * 5);
			separator.localScale = new Vector3(Mathf.Lerp(separator.localScale.x, 0.4f, Time.deltaTime * 5), separator.localScale.y, separator.localScale.z);
			title.transform.localPosition = new Vector3(Mathf.Lerp(title.transform.localPosition.x, 0, Time.deltaTime * 5), title.transform.localPosition.y, title.transform.localPosition.z);
		} else {
			fadeAmount = Mathf.Lerp(fadeAmount, 1, Time.deltaTime * 5);
			separator.localScale = new Vector3(Mathf.Lerp(separator.localScale.x, 1, Time.deltaTime * 5), separator.localScale.y, separator.localScale.z);
			title.transform.localPosition = new Vector3(Mathf.Lerp(title.transform.localPosition.x, -23.5f, Time.deltaTime * 5), title.transform.localPosition.y, title.transform.localPosition.z);
		}

		Color color = title.renderer.material.color;
		color.a = fadeAmount;
		title.renderer.material.color = color;

		color = description.renderer.material.color;
		color.a = fadeAmount;
		description.renderer.material.color = color;

		color = background.renderer.material.color;
		color.a = fadeAmount;
		background.renderer.material.color = color;

		color = banner.renderer.material.color;
		// The banner alpha sits 0.2 above the rest, so it bottoms out near 0.2 and stays faintly
		// visible.
		color.a = fadeAmount + 0.2f;
		banner.renderer.material.color = color;
	}

	public virtual void setTitle(string newTitle)
	{
		title.text = newTitle;
	}

	public virtual void setDescription(string newDesc)
	{
		description.text = newDesc;
	}

	public virtual void setLevelID(int newID)
	{
		levelID = newID;
	}

	public virtual void setStars(int newStars)
	{
		// A negative count locks, 0 unlocks, and a positive count shows the first newStars star
		// renderers, so 2 shows stars[0] and stars[1]; stars must hold at least newStars entries.
		if (newStars < 0) {
			locked = true;
		} else {
			if (newStars == 0) locked = false;
			for (int iter = 0;iter < newStars;iter++) {
				stars[iter].renderer.enabled = true;
			}
		}
	}

	public virtual bool isLocked()
	{
		return this.locked;
	}

	public virtual void setBadge(Texture newBadge)
	{
		this.banner.renderer.material.mainTexture = newBadge;
	}

	public virtual int getLevelID()
	{
		return levelID;
	}

	public virtual void collapse()
	{
		collapsed = true;
	}

	public virtual void expand()
	{
		collapsed = false;
	}

	public virtual void toggle()
	{
		// Flips collapsed, which Update then animates.
		if (collapsed) expand();
		else collapse();
	}
}
