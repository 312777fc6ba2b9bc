/*
 * Builds a paged level-select menu from the shared settings object and slides those pages between
 * fixed slot transforms. Start finds or creates the GameSettings object, waits, then
 * generateLevelItems makes one page per group of gamesPerPage levels and fills each with items
 * whose star and lock state come from GameLoadSave. Every frame positionItems maps the fractional
 * currentPage onto the slots and expands or collapses each page, while the whole menu eases up or
 * down with menuOpen. setPos drags currentPage freely and release snaps it to a whole page in
 * range.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuLevelController : MonoBehaviour
{
	// Editor variables
	public GameObject levelItem;
	public GameObject pageGroup;
	public bool menuOpen;
	public int gamesPerPage;
	public float itemHeight;
	public Transform[] pageSlots;
	public Transform[] pages;
	public float currentPage;
	public SettingsContainer gameSettings;
	public GameObject settingsPrefab;
	public float xOffsetDecay; // Determines the non-linear scaling of the page slide

	// Use this for initialization
	public virtual IEnumerator Start()
	{
		// Looks up the shared settings object by name; if none exists one is spawned from the
		// prefab and given that name so later lookups find it.
		GameObject settingsObj = GameObject.Find("GameSettings");
		if (!settingsObj) {
			settingsObj = (GameObject)Instantiate(settingsPrefab, Vector3.zero, Quaternion.identity);
			settingsObj.transform.name = "GameSettings";
		}
		gameSettings = (SettingsContainer)settingsObj.GetComponent(typeof(SettingsContainer));
		// Pauses the coroutine before the pages are built.
		yield return typeof(WaitForEndOfFrame);
		generateLevelItems();
		// The slots are only position and rotation targets for pages, so their own renderers are
		// hidden.
		foreach(Transform loopSlot in pageSlots) loopSlot.renderer.enabled = false;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		positionItems();

		if (menuOpen) {
			// Eases local y toward 0 when open and 80 when closed, closing about deltaTime * 5 of
			// the remaining gap each frame.
			transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, 0, Time.deltaTime * 5), transform.localPosition.z);
		} else {
			transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, 80, Time.deltaTime * 5), transform.localPosition.z);
		}
	}

	public virtual void generateLevelItems()
	{
		int dataLength = gameSettings.teamData.Length;
		// Rounds up so a partial group still gets a page: 10 levels at 4 per page gives ceil(2.5)
		// = 3 pages.
		int pageCount = (int)Mathf.Ceil(dataLength / (float)gamesPerPage);
		pages = new Transform[pageCount];

		// Global level index across all pages, starting at 0; it is the ID passed to settings,
		// saves and items.
		int itemIter = 0;
		// Page numbers are 1-based for getGroupTitle and getGroupInfo and stored at pageIter - 1.
		for (int pageIter = 1;pageIter <= pageCount;pageIter++) {

			GameObject pageObj = (GameObject)Instantiate(pageGroup, transform.localPosition, Quaternion.identity);
			pageObj.transform.parent = transform;

			MenuPageController page = (MenuPageController)pageObj.GetComponent(typeof(MenuPageController));
			page.setItemHeight(itemHeight);
			page.setTitle(gameSettings.getGroupTitle(pageIter));
			page.setInfo(gameSettings.getGroupInfo(pageIter));
			pages[pageIter-1] = pageObj.transform;

			for (int itemIter2 = 1;itemIter2 <= gamesPerPage;itemIter2++) {
				GameObject obj = (GameObject)Instantiate(levelItem, transform.localPosition, Quaternion.identity);
				page.addItem(obj.transform);
				obj.transform.name = "Game " + itemIter2;

				string[] desc = gameSettings.getLevelDescription(itemIter);
				// A value of -1 means no saved entry, which MenuLevelItem treats as locked.
				int lockStars = GameLoadSave.getStars(itemIter);

				// Unlock the first level
				if (itemIter == 0 && lockStars == -1) {
					initLevelUnlock();
					lockStars = 0;
				}

				MenuLevelItem item = (MenuLevelItem)obj.GetComponent(typeof(MenuLevelItem));
				item.setStars(lockStars);
				item.setTitle(desc[0]);
				item.setDescription(desc[1]);
				item.setLevelID(itemIter);
				item.setBadge(gameSettings.getBadgeTexture(itemIter));

				itemIter++;
				// Stops once every level has an item, so the last page may hold fewer than
				// gamesPerPage; pages are placed before returning.
				if (itemIter >= dataLength) {
					positionItems();
					return;
				}
			}
		}
	}

	public virtual void initLevelUnlock()
	{
		print("Unlocking initial levels");
		// Saving 0 stars marks levels 0 to 3 as unlocked with no stars earned.
		GameLoadSave.setStars(0, 0);
		GameLoadSave.setStars(1, 0);
		GameLoadSave.setStars(2, 0);
		GameLoadSave.setStars(3, 0);
	}

	public virtual void positionItems()
	{
		for (int i = 0;i < pages.Length;i++) {
			int pageFloor = (int)Mathf.Floor(currentPage);
			// Fraction still to travel: currentPage 1.3 gives pageFloor 1 and pageAmount 0.7.
			float pageAmount = 1 - (currentPage - pageFloor);

			// Page i blends from slot i - pageFloor toward the next slot, both clamped to the slot
			// range; at currentPage 1.3 page 0 stays on slot 0, page 1 sits 70% of the way from
			// slot 0 to slot 1, and page 2 sits 70% from slot 1 to slot 2.
			int slotAmount = Mathf.Clamp(i - pageFloor, 0, pageSlots.Length - 1);
			int nextSlotAmount = Mathf.Clamp( i + 1 - pageFloor, 0, pageSlots.Length - 1);
			MenuPageController page = (MenuPageController)pages[i].GetComponent(typeof(MenuPageController));
			page.setPos(Vector3.Lerp(pageSlots[slotAmount].localPosition, pageSlots[nextSlotAmount].localPosition, pageAmount));
			page.setRot(Quaternion.Lerp(pageSlots[slotAmount].localRotation, pageSlots[nextSlotAmount].localRotation, pageAmount));

			// Pages at or before pageFloor clamp to slot 0 and expand; later pages collapse.
			if (slotAmount == 0)
				page.expandItems();
			else
				page.collapseItems();
		}
	}

	public virtual void startGame(int levelID)
	{
		// Level data is prepared in the settings object before the Field scene loads.
		gameSettings.setUpLevelData(levelID);
		((MenuCamera)Camera.main.transform.GetComponent(typeof(MenuCamera))).showLoading();
		Application.LoadLevel("Field");
	}

	public virtual void touch(){} // Triggers on menu touch

	public virtual void setPos(float amount){ // Called when the user slides something
			// Negated, so a positive slide moves toward earlier pages; the value stays unclamped
			// until release.
			this.currentPage += -amount*0.1f; // Divided to prevent hyperskipping
	}

	public virtual void release(){ // Called when user lets go of the menu item
		// Clamps and then rounds: with 3 pages, 2.6 becomes 2 and 1.4 becomes 1.
		this.currentPage = Mathf.Clamp(this.currentPage, 0, pages.Length - 1);
		this.currentPage = Mathf.Round(this.currentPage);
	}
	
	public virtual void nextPage(){} // Called when next page is chosen from menu

	public virtual void prevPage(){} // Called when previous page is chosen from menu

	public virtual void openMenu(){ // Called when the menu is chosen from the main menu
		menuOpen = true;
	}
	
	public virtual void closeMenu(){ // Called when the main menu is chosen
		this.menuOpen = false;
	}
}
