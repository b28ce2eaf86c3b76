/*
 * Runs the barracks shop screen, where the player pages through the weapons of the current
 * fraction, sees details and buys units with in-game money or in-app purchases. The weapon list is
 * loaded once, in Start or lazily in initControls, and initControls must build the layout and
 * controls before show is called. Paging moves firstRendererWeaponIndex by weaponsPerPage and
 * rebuilds the weapon grid. Objects that animate out are queued in renderersToRemove and dropped
 * in removeHiddenElements when their hide finishes. Selecting a weapon shows its info and the buy
 * button, and a shortfall in money can lead through an in-app purchase to a deferred buy via
 * weaponToAdd.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
/**
 * Class rendering weapon gui and buying options.
 */
public class BarracksRenderer : GUIComplexScreen {

	/// <summary>
	/// Fraction of screen height: the Y of the page buttons and the top of the weapon grid, while
	/// the pages and money labels sit pagesLabelHeight above it.
	/// </summary>
	private float pageButtonY = 0.2f;
	private float twoButtonsY = 0.65f;
	
	private float buttonsSideMargin = 0.03f;
	
	private float topPadding = 0.03f;
	
	/// <summary>
	/// Fraction of screen height taken by the buy/return column, and with topPadding it sets each
	/// button's height and from that the column width.
	/// </summary>
	private float twoButtonsHeight = 0.35f;

	/// <summary>
	/// Reference resolution of 960x640: screens whose height/width ratio is below 640/960 are
	/// scaled by height, and all others by width.
	/// </summary>
	private float basisScaleHeight = 640.0f;
	
	private float basisScaleWidth = 960.0f;

	public MultiResSkin skin;
	public MultiResSkin downSkin;
	public MultiResSkin pagesSkin;
	public MultiResSkin moneyMessSkin;
	public MultiResSkin weaponsSkin;
	public MultiResSkin hintSkin;
	public MultiResSkin infoSkin;
	public MultiResSkin smallInfoSkin;
	public MultiResSkin purchaseSkin;
	
	public Texture barracksTitle;
	public Texture moreMoneyTxt;
	public Texture buyTxt;
	public Texture returnTxt;
	public Texture prevButtonTxt;
	public Texture nextButtonTxt;
	public Texture itemNormalBack;
	public Texture itemActiveBack;
	
	
	
	private WeaponItemsGrid weaponsGrid;
	
	private ClickableImage titleImage;
	
	private ClickableImagesGrid leftButtonsMain;
	
	private ClickableImagesGrid rightButtonsMain;
	
	private ClickableImage prevPageButton;
	
	private ClickableImage nextPageButton;
	
	private SlideMessage pagesMessage;
	
	private SlideMessage moneyMessage;
	
	private SlideMessage selectHintMessage;
	
	
	private OptionsRenderer inAppRenderer;
	
	private float twoButtonsWidth;
	
	private Vector2 firstColumnPosition;
	
	private bool inited = false;
	
	
	private Vector2 secondColumnPosition;
	
	private float titleMargin = 0.01f;
	
	private bool isShown;

	/// <summary>
	/// Background alpha, driven by Update between 0 and 1 at fadeSpeed per second, so a full fade
	/// takes about one second.
	/// </summary>
	private float currentAlpha;
	
	private float fadeSpeed = 1.0f;


	private Color enabledColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	private int currentPage = 1;
	
	private int totalPages = 3;
	
	/// <summary>
	/// Index in weaponsData of the first weapon on the current page, kept as a multiple of
	/// weaponsPerPage by showNextPage and showPrevPage.
	/// </summary>
	private int firstRendererWeaponIndex = 0;

	private float pagesLabelHeight = 0.2f;
	
	private float pagesLabelWidth = 0.3f;
	
	private float itemsHeight = 0.32f;
	
	private float itemsPadding = 0.01f;
	
	/// <summary>
	/// getNewWeaponsGrid wires exactly three slots to onWeapon0, onWeapon1 and onWeapon2, so
	/// changing this value needs matching changes there.
	/// </summary>
	private int weaponsPerPage = 3;
	
	/// <summary>
	/// Weapons of the current page by slot, with null in slots past the end of the list.
	/// </summary>
	private WeaponShopData[] currentWeaponsData;
	
	private WeaponShopData activeWeaponData;
	
	/// <summary>
	/// Grid slot selected last, used by performBuyingWeapon to update the owned count shown on that
	/// item.
	/// </summary>
	private int pressedButtonIndex;
	
	private GameManagerScript gameManager;
	
	private Rect backRect;
	
	private SlideMessage weaponInfo;
	
	private SlideMessage smallWeaponInfo;
	
	private SlideMessage infoPurchase;
	
	private ArrayList weaponsData;

	private float partialHideTimeout = 1.0f;
	
	/// <summary>
	/// Renderers that are still playing a hide animation, removed from guiObjects and
	/// clickableObjects once a hidden callback fires.
	/// </summary>
	private ArrayList renderersToRemove;
	
	private Vector2 infoLocation;
	
	private Vector2 smallInfoLocation;
	
	private GUIComplexScreen prevComplexScreen;
	
	private QuestionDialog purchaseQuestion;
	
	/// <summary>
	/// Weapon to buy automatically after a successful in-app purchase; it is cleared on success, on
	/// failure and after any buy.
	/// </summary>
	private WeaponShopData weaponToAdd;

	/**
	 * Used to init gameState and weapons data.
	 */
	private void Start() {
		gameManager = GameManagerScript.getGameManager();
		renderersToRemove = new ArrayList();
		initPossibleWeaponsData();
	}
	
	/**
	 * Inits weapons data according to the background of player.
	 */
	private void initPossibleWeaponsData() {
		// List order follows the array returned by the game manager, and this order sets which
		// weapons land on which page.
		weaponsData = new ArrayList();
		GameObject[] weaponObjects = gameManager.getWeaponShopDataForCurrentFraction();
		for (int i = 0; i < weaponObjects.Length; i++) {
			weaponsData.Add(weaponObjects[i].GetComponent<WeaponShopData>());
		}
	}
	
	/**
	 * Gets weapons data of weapons on the current page that must be represented on grid.
	 */
	private WeaponShopData[] getCurrentWeaponData() {
		// Slots past the end keep the array default of null, e.g. with 7 weapons and
		// firstRendererWeaponIndex 6 the result is [weapon 6, null, null].
		WeaponShopData[] result = new WeaponShopData[weaponsPerPage];
		for (int i = 0; i < result.Length; i++) {
			int needed = i + firstRendererWeaponIndex;
			if (needed < weaponsData.Count) {
				result[i] = (WeaponShopData)weaponsData[needed];
			} 
		}
		return result;
	}
	
	/**
	 * Initing controls for rendering.
	 */
	public void initControls(GUIComplexScreen prevScr) {
		// Loads data here as well when Start has not run yet, so initControls can be called first.
		if (gameManager == null) {
			gameManager = GameManagerScript.getGameManager();
			renderersToRemove = new ArrayList();
			initPossibleWeaponsData();
		}
		prevComplexScreen = prevScr;
		if (gameManager == null) {
			gameManager = GameManagerScript.getGameManager();
			renderersToRemove = new ArrayList();
			initPossibleWeaponsData();
		}
		defaultShowingSpeed = 1.0f;
		// Clears old renderers so that calling initControls again does not draw duplicates.
		if (guiObjects != null) {
			guiObjects.Clear();
		}
		initBackgroundRect();
		// E.g. 1136x640 gives a ratio of 0.56, below 0.67, so scaling fits height; 1024x768 gives
		// 0.75, so scaling fits width.
		if ((float)Screen.height / Screen.width < basisScaleHeight / basisScaleWidth) {
			calculateToScreenHeightScale(basisScaleHeight);
		} else {
			calculateToScreenWidthScale(basisScaleWidth);
		}
		// E.g. at a height of 640: height 224, padding 19.2 each, buttonHeight (224 - 38.4) / 2 =
		// 92.8; the buy texture scaled to that height gives the column width as a fraction of
		// screen width.
		float height = twoButtonsHeight * Screen.height;
		float buttonHeight = (height - 2 * topPadding * Screen.height) / 2.0f;
		float calcedScale = buttonHeight / buyTxt.height;
		twoButtonsWidth = calcedScale * buyTxt.width / Screen.width;
		// The width left after both columns is split 2/5 left of the first column, 1/5 between the
		// columns and 2/5 right of the second.
		buttonsSideMargin = 1.0f - twoButtonsWidth * 2;
		firstColumnPosition = new Vector2(2 * buttonsSideMargin / 5, twoButtonsY);
		secondColumnPosition = new Vector2(3 * buttonsSideMargin / 5 + twoButtonsWidth, twoButtonsY);
		// Buy is button 0 and return is button 1; index 0 is what show, showInfoForWeapon and the
		// hide/show helpers address.
		rightButtonsMain = new ClickableImagesGrid(1, 2, secondColumnPosition, twoButtonsWidth, twoButtonsHeight, topPadding);
		rightButtonsMain.addButton(buyTxt, new ActionClickHandler(onBuy),
										true);
		rightButtonsMain.addButton(returnTxt, new ActionClickHandler(onReturn),
										true);
		rightButtonsMain.setShowingSpeedFactor(defaultShowingSpeed);
		addRendererIfNeeded(rightButtonsMain);
		addClickable(rightButtonsMain);
		
		pagesMessage = new SlideMessage(new Vector2(titleMargin, pageButtonY - pagesLabelHeight), pagesLabelWidth,
			pagesLabelHeight, getCurrentPageString(), pagesSkin, false);
		addRendererIfNeeded(pagesMessage);
		titleImage = new ClickableImage(barracksTitle, scale, titleMargin * Screen.width, titleMargin * Screen.width, null, true);
		addRendererIfNeeded(titleImage);
		
		
		prevPageButton = new ClickableImage(prevButtonTxt, scale, 0.0f, pageButtonY * Screen.height, 
			new ActionClickHandler(onPrevPage), true);
		// The X subtracts prevPageButton's width, so the button sits flush right when both
		// textures are equally wide.
		nextPageButton = new ClickableImage(nextButtonTxt, scale, Screen.width - prevPageButton.getWidth(), pageButtonY * Screen.height, 
			new ActionClickHandler(onNextPage), true);
		addRendererIfNeeded(prevPageButton);
		addRendererIfNeeded(nextPageButton);
		addClickable(prevPageButton);
		addClickable(nextPageButton);
		
		moneyMessage = new SlideMessage(new Vector2(1.0f - titleMargin - pagesLabelWidth, pageButtonY - pagesLabelHeight), 
		pagesLabelWidth, pagesLabelHeight, getCurrenMoneyMessage(), moneyMessSkin, false);
		addRendererIfNeeded(moneyMessage);
		
		float sideWidth = (prevPageButton.getWidth() + titleMargin * Screen.width) / Screen.width;
		float contentWidth = 1.0f - 2 * sideWidth;
		// Must run after prevPageButton exists, because the grid's side width is read from that
		// button.
		getNewWeaponsGrid();
		
		defaultShowingSpeed = 1.0f;
		setAllShowingSpeed(defaultShowingSpeed);
		
		// Content below the grid starts at currentContentY, and the hint fills down to half the
		// button column's height above the bottom.
		float currentContentY = pageButtonY + weaponsGrid.getHeight() / Screen.height;
		float weaponInfoHeight = 1.0f - twoButtonsHeight / 2 - currentContentY;
		
		string select = "SELECT WEAPON FOR SHOWING DETAILS OR BUYING OPTION";
		selectHintMessage = new SlideMessage(new Vector2(0.0f, currentContentY), 1.0f, weaponInfoHeight, select, 
			hintSkin, false);
		addRendererIfNeeded(selectHintMessage);
		
		// The hint slides twice as fast as the other controls.
		selectHintMessage.setShowingSpeedFactor(2.0f);
		
		
		infoLocation = new Vector2(firstColumnPosition.x, currentContentY + titleMargin);
		// The small info goes right below the main info, whose height is the hint height divided
		// by 1.4.
		smallInfoLocation = new Vector2(infoLocation.x, infoLocation.y + (selectHintMessage.getHeight() / 1.4f) / Screen.height);
		
		updatePagesButtons();
	}
	
	public override void show() {
		// Button 0 (buy) stays hidden and activeWeaponData is reset, so a weapon must be selected
		// again before buying.
		weaponsGrid.show(ShowDirection.STAY, true);
		if (gameManager.hasInAppPurchases && gameManager.arePurchasesReady()) {
			leftButtonsMain.show(ShowDirection.RIGHT, false);
			leftButtonsMain.setHiddenButton(0);
		}
		rightButtonsMain.show(ShowDirection.LEFT, false);
		rightButtonsMain.setHiddenButton(0);
		pagesMessage.show(ShowDirection.RIGHT,false);
		titleImage.show(ShowDirection.RIGHT, false);
		prevPageButton.show(ShowDirection.RIGHT, false);
		nextPageButton.show(ShowDirection.LEFT, false);
		moneyMessage.show(ShowDirection.LEFT, false);
		selectHintMessage.show(ShowDirection.RIGHT, true);
		// Setting inited starts the background fade-in in Update.
		inited = true;
		active = true;
		activeWeaponData = null;
		
	}
	/**
	 * Updates pages buttons visibility - if player can see previous or next button
	 * accoriding to total number of weapons available.
	 */
	private void updatePagesButtons() {
		// E.g. 7 weapons at index 6: prev is enabled, and next is disabled since 6 + 3 is not
		// below 7.
		prevPageButton.setEnabled (firstRendererWeaponIndex != 0);
		nextPageButton.setEnabled(firstRendererWeaponIndex + weaponsPerPage < weaponsData.Count);
	}
	
	/**
	 * Shows next page - updating pages information, if it's possible to do so. 
	 */
	private void showNextPage() {
		// Same test as the next button's enabled state, so a page is never empty.
		if (firstRendererWeaponIndex  + weaponsPerPage < weaponsData.Count) {
			firstRendererWeaponIndex += weaponsPerPage;
			updateItemsGrid();
			pagesMessage.updateContent(getCurrentPageString());
		}
		
	}
	
	/**
	 * Shows previous page - updating pages information, if it's possible to do so. 
	 */
	private void showPrevPage() {
		if (firstRendererWeaponIndex - weaponsPerPage >= 0) {
			firstRendererWeaponIndex -= weaponsPerPage;
			updateItemsGrid();
			pagesMessage.updateContent(getCurrentPageString());
		}
	}
	
	/**
	 * Updates items grid with new data.
	 */
	private void updateItemsGrid() {
		// The old grid hides in place while the new one shows at the same position, and the old
		// one is removed once its hide ends.
		weaponsGrid.hide(ShowDirection.STAY, true);
		weaponsGrid.setOnHiddenCallback(new ActionClickHandler(removeHiddenElements));
		renderersToRemove.Add(weaponsGrid);
		getNewWeaponsGrid();
		weaponsGrid.show(ShowDirection.STAY, true);
		updatePagesButtons();
		
	}
	
	/**
	 * Inits weapons grid with new data.
	 */
	private void getNewWeaponsGrid() {
		float sideWidth = (prevPageButton.getWidth() + titleMargin * Screen.width) / Screen.width;
		float contentWidth = 1.0f - 2 * sideWidth;
		weaponsGrid = new WeaponItemsGrid(weaponsSkin, itemNormalBack, itemActiveBack, weaponsPerPage, 1,
			new Vector2(sideWidth, pageButtonY), contentWidth, itemsHeight, itemsPadding);
		currentWeaponsData = getCurrentWeaponData();
		// Every slot gets a button, with empty slots as placeholders of null image, null handler
		// and -1 price and owned, so grid indices always match currentWeaponsData.
		if (currentWeaponsData[0] != null) {
			weaponsGrid.addButton(currentWeaponsData[0].shopImage, new ActionClickHandler(onWeapon0), (int)currentWeaponsData[0].price, 
				currentWeaponsData[0].getOwnedNumber(), currentWeaponsData[0].forShots);
		} else {
			weaponsGrid.addButton(null, null, -1, -1, 0);
		}
		
		if (currentWeaponsData[1] != null) {
			weaponsGrid.addButton(currentWeaponsData[1].shopImage, new ActionClickHandler(onWeapon1), (int)currentWeaponsData[1].price, 
				currentWeaponsData[1].getOwnedNumber(), currentWeaponsData[1].forShots);
		} else {
			weaponsGrid.addButton(null, null, -1, -1, 0);
		}
		
		// Uses UnityEngine.Object's bool conversion, which is false for null or destroyed objects.
		if (currentWeaponsData[2]) {
			weaponsGrid.addButton(currentWeaponsData[2].shopImage, new ActionClickHandler(onWeapon2), (int)currentWeaponsData[2].price, 
				currentWeaponsData[2].getOwnedNumber(), currentWeaponsData[2].forShots);
		} else {
			weaponsGrid.addButton(null, null, -1, -1, 0);
		}
		addRendererIfNeeded(weaponsGrid);
		addClickable(weaponsGrid);
	}
	
	/**
	 * Removes elements previously shown from renderers with hiding animation.
	 */
	private void removeHiddenElements() {
		// The whole queue is emptied on the first callback, whichever object raised it.
		for (int i = 0; i < renderersToRemove.Count; i++) {
			if (guiObjects.Contains(renderersToRemove[i])) {
				guiObjects.Remove(renderersToRemove[i]);
			}
			if (clickableObjects.Contains(renderersToRemove[i])) {
				clickableObjects.Remove(renderersToRemove[i]);
			}
		}
		renderersToRemove.Clear();
	}
	
	private void onWeapon0() {
		// Deselecting the other slots keeps a single highlighted weapon.
		weaponsGrid.deselectButton(1);
		weaponsGrid.deselectButton(2);
		hideMessageAndShowButton();
		activeWeaponData = currentWeaponsData[0];
		showInfoForWeapon(activeWeaponData);
		// Recorded so that a later buy updates the owned count on this slot.
		pressedButtonIndex = 0;
	}
	
	private void onWeapon1() {
		weaponsGrid.deselectButton(0);
		weaponsGrid.deselectButton(2);
		hideMessageAndShowButton();
		activeWeaponData = currentWeaponsData[1];
		showInfoForWeapon(activeWeaponData);
		pressedButtonIndex = 1;
	}
	
	private void onWeapon2() {
		weaponsGrid.deselectButton(0);
		weaponsGrid.deselectButton(1);
		hideMessageAndShowButton();
		activeWeaponData = currentWeaponsData[2];
		showInfoForWeapon(activeWeaponData);
		pressedButtonIndex = 2;
	}
	
	
	/**
	 * Hides default message and shows buy button.
	 */
	private void hideMessageAndShowButton() {
		// The check avoids restarting a hide that has already run.
		if (!selectHintMessage.isHidden()) {
			selectHintMessage.hide(ShowDirection.LEFT, true);
		}
		rightButtonsMain.showButton(0, ShowDirection.LEFT, true);
	}
	
	/**
	 * Shows default message, hides buy button and weapon data if any was shown.
	 */
	private void hideButtonAndShowMessage() {
		if (selectHintMessage.isHidden()) {
			selectHintMessage.show(ShowDirection.RIGHT, true);
		}
		if (!rightButtonsMain.isButtonHidden(0)) {
			rightButtonsMain.hideButton(0, ShowDirection.RIGHT, true);
		}
		hideInfos();
	}
	
	/**
	 * Hides all informational messages.
	 */
	private void hideInfos() {
		if (weaponInfo != null) {
			// Old messages are queued for removal, and the fields keep pointing at them until
			// showInfoForWeapon replaces them.
			weaponInfo.hide(ShowDirection.LEFT, true);
			renderersToRemove.Add(weaponInfo);
			weaponInfo.setOnHiddenCallback(new ActionClickHandler(removeHiddenElements));
		}
		if (smallWeaponInfo != null) {
			smallWeaponInfo.hide(ShowDirection.LEFT, true);
			renderersToRemove.Add(smallWeaponInfo);
			smallWeaponInfo.setOnHiddenCallback(new ActionClickHandler(removeHiddenElements));
		}
	}
	
	/**
	 * Prepares informational massage about weapon params and shows it.
	 */
	private void showInfoForWeapon(WeaponShopData weapon) {
		hideInfos();
		
		// Both messages span from the first column to mid screen, with heights derived from the
		// hint's pixel height and turned into screen fractions.
		weaponInfo = new SlideMessage(infoLocation, 0.5f - firstColumnPosition.x, 
			(selectHintMessage.getHeight() / 1.4f) / Screen.height, weapon.weaponName + "\n" +  weapon.weaponDescription, infoSkin, false);
		addRendererIfNeeded(weaponInfo);
		weaponInfo.setShowingSpeedFactor(defaultShowingSpeed);
		weaponInfo.show(ShowDirection.RIGHT, true);
		
		smallWeaponInfo = new SlideMessage(smallInfoLocation, 0.5f - firstColumnPosition.x, 
			(selectHintMessage.getHeight() / 3f) / Screen.height, 
			getSmallWeaponInfo(weapon), smallInfoSkin, false);
		
		addRendererIfNeeded(smallWeaponInfo);
		smallWeaponInfo.setShowingSpeedFactor(defaultShowingSpeed);
		smallWeaponInfo.show(ShowDirection.RIGHT, true);
		// Buy stays enabled without enough money when in-app purchases are ready, since onBuy then
		// offers to buy money.
		rightButtonsMain.setButtonEnabled(0, (gameManager.hasInAppPurchases && gameManager.arePurchasesReady()) ||
			(gameManager.getCurrenMoney() >= weapon.price));
	}
	
	/**
	 * Returns string with small item info.
	 */
	private string getSmallWeaponInfo(WeaponShopData weapon) {
		// liberate wins over heal; heal -1 means a full restore; any other nonzero heal is a
		// count, e.g. 2 gives "RESTORES 2 HEART".
		if (weapon.heal == 0 && !weapon.liberate) {
			return "RANGE: " + weapon.range + " POWER: " + weapon.power;
		} else if (weapon.liberate) {
			return "LIBERATES ALL PRISONERS";
		} else if (weapon.heal == -1) {
			return "RESTORES TOTAL ENERGY";
		} else {
			return "RESTORES " + weapon.heal + " HEART";
		}
	}

	/**
	 * Gets current page string info.
	 */
	private string getCurrentPageString() {
		// Integer division, e.g. 7 weapons at index 6: page 1 + 6/3 = 3, total 7/3 = 2 plus 1 for
		// the remainder, giving "PAGE 3 OF 3".
		return "PAGE " + (1+ firstRendererWeaponIndex /weaponsPerPage) + " OF " + (weaponsData.Count / weaponsPerPage + 
			(weaponsData.Count % weaponsPerPage == 0? 0 : 1));
	}
	
	/**
	 * Gets info message about current money.
	 */
	private string getCurrenMoneyMessage() {
		return "MONEY: $" + gameManager.getCurrenMoney();
	}
	
	/**
	 * Callback for prev page button press.
	 */
	private void onPrevPage() {
		showPrevPage();
		// Any selection is reset, because the new page's slots hold other weapons.
		hideButtonAndShowMessage();
	}
	
	/**
	 * Callback for next page button press. 
	 */
	private void onNextPage() {
		showNextPage();
		hideButtonAndShowMessage();
	}
	
	/**
	 * Callback for more money purchase option from main menu.
	 */
	private void onMoreMoney() {
		Debug.Log("Checking products...");
		// The menu is built only for exactly four product names, matching the four handlers
		// onProduct0 to onProduct3; otherwise nothing is shown.
		if (gameManager.getProductsNames() != null && gameManager.getProductsNames().Length == 4) {
			if (inAppRenderer != null && (!inAppRenderer.isHidden())) {
				inAppRenderer.hide(ShowDirection.UP, true);
			}
			inAppRenderer = new OptionsRenderer(purchaseSkin, "PURCHASE OPTIONS", 
			1, 5, 0.1f, 0.25f, 0.02f);
			string[] names = gameManager.getProductsNames();
			inAppRenderer.addRendererAction(names[0], new ActionClickHandler(onProduct0), true);
			inAppRenderer.addRendererAction(names[1], new ActionClickHandler(onProduct1), true);
			inAppRenderer.addRendererAction(names[2], new ActionClickHandler(onProduct2), true);
			inAppRenderer.addRendererAction(names[3], new ActionClickHandler(onProduct3), true);
			inAppRenderer.addRendererAction("BACK", new ActionClickHandler(onBackTFromInApps), true);
			addRendererIfNeeded(inAppRenderer);
			
			// hidePartial hides the shop controls but keeps inited and active, so the background
			// stays drawn under the menu.
			hidePartial();
			inAppRenderer.show(ShowDirection.DOWN, true);
		
		}
	}
	
	/**
	 * Callback for back press from in-app options page - shows purchase main page.
	 */
	private void onBackTFromInApps() {
		inAppRenderer.hide(ShowDirection.UP, true);
		// show brings back every shop control hidden by hidePartial.
		show();
	}
	
	/**
	 * Hide in-app options and shows message about processing current purchase.
	 */
	private void onProductPressed() {
		if (infoPurchase != null && !infoPurchase.isHidden()) {
			infoPurchase.hide(ShowDirection.UP, true);
		}
		// A waiting message shows until onPurchaseSuccess or onPurchaseFailure replaces it.
		infoPurchase = new SlideMessage(new Vector2(0.25f, 0.25f), 0.5f, 0.5f, "Please wait...", 
			purchaseSkin, false);
		addRendererIfNeeded(infoPurchase);
		infoPurchase.show(ShowDirection.DOWN, true);
		inAppRenderer.hide(ShowDirection.UP, true);
	}

	/**
	 * Handlers for in-app options:
	 * for each product id and according handlers.
	 * And all of them call onProductPressed.
	 */
	private void onProduct0() {
		// The product index passed matches the position of its name in getProductsNames.
		gameManager.purchaseProduct(0, new ActionClickHandler(onPurchaseSuccess),
			new ActionClickHandler(onPurchaseFailure));
		onProductPressed();
	}
	
	private void onProduct1() {
		gameManager.purchaseProduct(1, new ActionClickHandler(onPurchaseSuccess),
			new ActionClickHandler(onPurchaseFailure));
		onProductPressed();
	}
	
	private void onProduct2() {
		gameManager.purchaseProduct(2, new ActionClickHandler(onPurchaseSuccess),
			new ActionClickHandler(onPurchaseFailure));
		onProductPressed();
	}
	
	private void onProduct3() {
		gameManager.purchaseProduct(3, new ActionClickHandler(onPurchaseSuccess),
			new ActionClickHandler(onPurchaseFailure));
		onProductPressed();
	}
	
	/**
	 * Callback for success payment - show success message.
	 */
	private void onPurchaseSuccess() {
		if (infoPurchase != null && !infoPurchase.isHidden()) {
			infoPurchase.hide(ShowDirection.UP, true);
		}
		infoPurchase = new SlideMessage(new Vector2(0.25f, 0.25f), 0.5f, 0.5f, "Money purchased successfully!",
			purchaseSkin, false);
		addRendererIfNeeded(infoPurchase);
		// The result message lasts 3 seconds, and showControls brings the shop back after the same
		// 3 seconds.
		infoPurchase.showTimeouted(3, ShowDirection.DOWN, ShowDirection.UP, this, true);
		
		StartCoroutine(showControls(3.0f));
		// The pending weapon is bought only if the new balance covers it, and it is cleared either
		// way.
		if (weaponToAdd != null) {
			if (gameManager.getCurrenMoney() >= weaponToAdd.price) {
				performBuyingWeapon(weaponToAdd);
			}
		}
		weaponToAdd = null;
		// The money label refreshes whether or not a weapon was bought.
		moneyMessage.updateContent(getCurrenMoneyMessage());
	}
	
	/**
	 * Callback for payment failure - show failure message.
	 */
	private void onPurchaseFailure() {
		// Cleared first so that a later, unrelated purchase does not buy this weapon.
		weaponToAdd = null;
		if (infoPurchase != null && !infoPurchase.isHidden()) {
			infoPurchase.hide(ShowDirection.UP, true);
		}
		infoPurchase = new SlideMessage(new Vector2(0.25f, 0.25f), 0.5f, 0.5f, 
		"Purchase failed,\ncheck your connection and try once more.", purchaseSkin, false);
		addRendererIfNeeded(infoPurchase);
		
		infoPurchase.showTimeouted(3, ShowDirection.DOWN, ShowDirection.UP, this, true);
		StartCoroutine(showControls(3.0f));
	}
	
	/**
	 * Async method for showing controls after timeout is elapsed. 
	 */
	IEnumerator showControls(float timeout) {
    	// WaitForSeconds counts scaled game time.
    	yield return new WaitForSeconds(timeout);
    	show();
  	}
	
	/**
	 * Performs buying for weapon provided.
	 */
	private void performBuyingWeapon(WeaponShopData weapon) {
		// Money is deducted, then the count is added and stored, then the grid item, money label
		// and buy state refresh.
		gameManager.decreaseMoney(weapon.price);
		weapon.addOwnedUnits();
		gameManager.storeWeaponsData();
		WeaponShopItem item  = (WeaponShopItem) weaponsGrid.getButton(pressedButtonIndex);
		item.setOwned(weapon.getOwnedNumber());
		moneyMessage.updateContent(getCurrenMoneyMessage());
		// Rechecks affordability for the next unit, e.g. money 100 and price 40 leave 60, so buy
		// stays enabled; another buy leaves 20, which disables it unless in-app purchases are
		// ready.
		rightButtonsMain.setButtonEnabled(0, (gameManager.hasInAppPurchases && gameManager.arePurchasesReady()) ||
			(gameManager.getCurrenMoney() >= weapon.price) );
		weaponToAdd = null;
	}
	
	/**
	 * Callback for buy button.
	 */
	private void onBuy() {
		// activeWeaponData is set, because the buy button is shown only after a weapon is
		// selected.
		if (gameManager.getCurrenMoney() >= activeWeaponData.price) {
			performBuyingWeapon(activeWeaponData);
		} else {
			if (gameManager.hasInAppPurchases && gameManager.arePurchasesReady()) {
				// E.g. price 150 with 100 money asks for $50 more.
				float needToPurchase = activeWeaponData.price - gameManager.getCurrenMoney();
				string text = "You need $" + needToPurchase + " more to buy this, do you want to purchase money?";
				if (purchaseQuestion != null && !purchaseQuestion.isHidden()) {
					purchaseQuestion.hide(ShowDirection.UP, true);
				}
				purchaseQuestion = new QuestionDialog(new ActionClickHandler(onPurchaseForWeapon),
					new ActionClickHandler(noPurchase), purchaseSkin, text);
				addRendererIfNeeded(purchaseQuestion);
				// The shop controls are hidden under the question dialog.
				hidePartial();
				purchaseQuestion.show(ShowDirection.DOWN, true);
			}
		}
		
	}
	
	/**
	 * Callback for purchasing money for current weapon.
	 */
	private void onPurchaseForWeapon() {
		if (purchaseQuestion != null && !purchaseQuestion.isHidden()) {
			purchaseQuestion.hide(ShowDirection.UP, true);
		}
		onMoreMoney();
		// Stored so that onPurchaseSuccess can complete this buy once money arrives.
		weaponToAdd = activeWeaponData;
	}
	
	/**
	 * Callback for cancelling purchase of money - shows controls.
	 */
	private void noPurchase() {
		if (purchaseQuestion != null && !purchaseQuestion.isHidden()) {
			purchaseQuestion.hide(ShowDirection.UP, true);
		}
		show();
	}
	
	/**
	 * Callback for return button.
	 */
	private void onReturn() {
		hide();
		if (prevComplexScreen != null) {
			prevComplexScreen.show();
		}
	}
	
	private void OnGUI() {
		// The background is drawn first so the controls render on top of it.
		drawBackground();
		renderGUIObjects();
	}
	/**
	 * Hides renderer.
	 */
	public override void hide() {
		isShown = false;
		// Clearing inited starts the background fade-out in Update.
		inited = false;
		active = false;
		hidePartial();
		
	}
	
	/**
	 * Partial hiding - especially for inApps shown.
	 */
	protected void hidePartial() {
		
		// The same condition as in show, so leftButtonsMain is hidden only when show displayed it.
		if (gameManager.hasInAppPurchases && gameManager.arePurchasesReady()) {
			leftButtonsMain.hide(ShowDirection.LEFT, true);
		}
		rightButtonsMain.hide(ShowDirection.RIGHT, true);
		titleImage.hide(ShowDirection.LEFT, true);
		if (weaponInfo != null && !weaponInfo.isHidden()) {
			weaponInfo.hide(ShowDirection.LEFT, true);
			// smallWeaponInfo is hidden together with weaponInfo, since showInfoForWeapon creates
			// them as a pair.
			smallWeaponInfo.hide(ShowDirection.LEFT, true);
		}
		if (selectHintMessage != null && !selectHintMessage.isHidden()) {
			selectHintMessage.hide(ShowDirection.LEFT, true);
		}
		weaponsGrid.hide(ShowDirection.STAY, true);
		prevPageButton.hide(ShowDirection.LEFT, true);
		nextPageButton.hide(ShowDirection.RIGHT, true);
		moneyMessage.hide(ShowDirection.RIGHT, true);
		pagesMessage.hide(ShowDirection.LEFT, true);
	}
	
	void Update() {
		animateGUIObjects();
		checkClickablePressed();
		// Alpha fades in while inited and not shown; once it reaches 1 the last branch pins it and
		// marks the screen shown; after hide clears both flags it fades out to 0.
		if (currentAlpha < 1.0f && inited && !isShown) {
			currentAlpha += Time.deltaTime * fadeSpeed;
		} else if (currentAlpha > 0.0f && !inited && !isShown) {
			currentAlpha -= Time.deltaTime * fadeSpeed;
			if (currentAlpha < 0.0f) {
				currentAlpha = 0.0f;
				inited = false;
				isShown = false;
			}
		} else if (inited) {
			currentAlpha = 1.0f;
			isShown = true;
		}
	}

	/**
	 * Draws texture for renderer background.
	 */
	protected void drawAlphaTexture() {
		if (currentAlpha < 1.0f) {
			// GUI.color is global, so it is restored to opaque after drawing to keep later
			// controls unfaded.
			GUI.color = new Color(1.0f, 1.0f, 1.0f, currentAlpha);
		} else {
			GUI.color = enabledColor;
		}
		GUI.DrawTexture(backgroundRect, backgroundTexture);
		GUI.color = enabledColor;
	}
	
	/**
	 * Draws background.
	 */
	protected override void drawBackground() {
		drawAlphaTexture();
	}
}
