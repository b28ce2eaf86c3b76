/*
 * Shows a paged list of the weapons the player owns for the current fraction, three per page, and
 * lets the player pick one to equip or use. initControls must run before show: it builds the
 * layout, the page buttons and the first grid, while show slides them in and jumps to the page of
 * the game manager's current weapon. Clicking a slot fills two info boxes and records
 * selectedWeapon, which the select button applies through the previous screen. Paging and info
 * changes replace controls instead of editing them, queuing the old ones in renderersToRemove
 * until their hide animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectWeaponRenderer : GUIComplexScreen
{
    public MultiResSkin skin;
    public MultiResSkin downSkin;
	public MultiResSkin pagesSkin;
	public MultiResSkin weaponsSkin;
	public MultiResSkin infoSkin;
	public MultiResSkin smallInfoSkin;
    public Texture barracksTitle;
    public Texture selectTxt;
    public Texture returnTxt;
    public Texture prevButtonTxt;
    public Texture nextButtonTxt;
    
    
    public Texture itemNormalBack;
    public Texture itemActiveBack;

    private WeaponItemsGrid weaponsGrid;

    private ClickableImage titleImage;
    private ClickableImagesGrid rightButtonsMain;
    private ClickableImage prevPageButton;
    private ClickableImage nextPageButton;

    private SlideMessage pagesMessage;

    /// <summary>
    /// Layout values below are fractions of the screen size, not pixels; pageButtonY is the top
    /// edge of both the weapon grid and the page buttons.
    /// </summary>
    private float pageButtonY = 0.2f;
    private float twoButtonsY = 0.65f;
    private float twoButtonsWidth;
    private float buttonsSideMargin = 0.03f;
    private float topPadding = 0.03f;
    private float twoButtonsHeight = 0.35f;

    private Vector2 firstColumnPosition;
    /// <summary>
    /// Reference resolution 960x640; its height-to-width ratio of about 0.667 decides whether
    /// controls scale to the screen height or to the width.
    /// </summary>
    private float basisScaleHeight = 640.0f;
    private float basisScaleWidth = 960.0f;
    private float fadeSpeed = 1.0f;
    private bool inited = false;
    private Vector2 secondColumnPosition;

    private Color enabledColor = new Color(1f, 1f, 1f, 1f);

    private float partialHideTimeout = 1.0f;

    private bool isShown = false;
    private float currentAlpha = 0.0f;

    private float titleMargin = 0.01f;

    private int currentPage = 1;
    private int totalPages = 3;
    /// <summary>
    /// Index in weaponsData of the weapon in the first slot of the visible page; it only changes in
    /// steps of weaponsPerPage or by rounding down to a multiple of it, so it also gives the page
    /// number.
    /// </summary>
    private int firstRendererWeaponIndex = 0;
    private float pagesLabelHeight = 0.2f;
    private float pagesLabelWidth = 0.3f;
    private float itemsHeight = 0.32f;
    private float itemsPadding = 0.01f;
    /// <summary>
    /// getNewWeaponsGrid fills exactly three slots by hand, so this count and that code have to
    /// change together.
    /// </summary>
    private int weaponsPerPage = 3;

    /// <summary>
    /// Weapons in the visible slots, null where the page runs past the end of weaponsData; the slot
    /// handlers read it by position.
    /// </summary>
    private WeaponShopData[] currentWeaponsData;
    /// <summary>
    /// Weapon whose info is on screen, set by showInfoForWeapon and read by onSelect when the
    /// player confirms.
    /// </summary>
    protected WeaponShopData selectedWeapon;
    private WeaponShopData activeWeaponData;
    private int pressedButtonIndex = 0;

    private GameManagerScript gameManager;

    private Rect backRect;

    private SlideMessage weaponInfo;
    private SlideMessage smallWeaponInfo;
    /// <summary>
    /// Owned weapons only, in the order the game manager returned them.
    /// </summary>
    private ArrayList weaponsData;
    /// <summary>
    /// Controls that are fading out and must leave guiObjects and clickableObjects once hidden;
    /// emptied by removeHiddenElements.
    /// </summary>
    private ArrayList renderersToRemove;
    private Vector2 infoLocation;
    private Vector2 smallInfoLocation;
    private GameObject barracksRenderer;
    /// <summary>
    /// Screen to reopen on return; it is also handed on to the barracks screen.
    /// </summary>
    private GUIComplexScreen prevComplexScreen;
    // Use this for initialization
    void Start()
    {
        gameManager = GameManagerScript.getGameManager();

        renderersToRemove = new ArrayList();
        initPossibleWeaponsData();
    }

    /// <summary>
    /// Keeps only shop entries with an owned count above zero, so a weapon with none owned never
    /// gets a slot.
    /// </summary>
    private void initPossibleWeaponsData()
    {
        weaponsData = new ArrayList();
        GameObject[] possibleWeaponData = gameManager.getWeaponShopDataForCurrentFraction();
        
        for(int i = 0; i < possibleWeaponData.Length; i++)
        {
			WeaponShopData currentWeapon = possibleWeaponData[i].GetComponent<WeaponShopData>();

			Debug.Log ("Select : " + currentWeapon.getOwnedNumber ());
			if( currentWeapon.getOwnedNumber() > 0)
			{
				weaponsData.Add (possibleWeaponData [i].GetComponent<WeaponShopData> ());
			}
        }

        
    }

    /// <summary>
    /// Cuts one page out of weaponsData starting at firstRendererWeaponIndex. With 7 owned weapons
    /// and index 6 the result is [w6, null, null]; the nulls become placeholder slots.
    /// </summary>
    private WeaponShopData[] getCurrentWeaponData()
    {
        WeaponShopData[] weapons = new WeaponShopData[weaponsPerPage];
     
        for(int i = 0; i < weapons.Length; i++)
        {
			int needWeaponDataIndex = i + firstRendererWeaponIndex;
			if( needWeaponDataIndex < weaponsData.Count)
			{
				weapons[i] = (WeaponShopData)weaponsData[needWeaponDataIndex];
			}
        }
        
        return weapons;
    }

    public void initControls(GUIComplexScreen prevScr)
    {
        prevComplexScreen = prevScr;
        // Builds the same state Start builds, for the case where initControls runs before Start
        // has.
        if(gameManager == null)
        {
            gameManager = GameManagerScript.getGameManager();

            renderersToRemove = new ArrayList();

            initPossibleWeaponsData();
        }

        // Clearing the renderers lets initControls run again without the old controls still
        // drawing.
        if (guiObjects != null)
        {
            guiObjects.Clear();
        }

        initBackgroundRect();
        
        // Example: 1920x1080 gives 0.5625, below 640/960, so a wide screen scales by height and a
        // taller one by width.
        if ((float)Screen.height / Screen.width < basisScaleHeight / basisScaleWidth)
        {
            calculateToScreenHeightScale(basisScaleHeight);
        }
        else
        {
            calculateToScreenWidthScale(basisScaleWidth);
        }

        // Sizes the select button from its texture: two stacked slots share twoButtonsHeight minus
        // padding. At 1080 px tall that is (378 - 64.8) / 2 ≈ 156 px per slot, and the width keeps
        // the texture's aspect ratio, stored as a screen fraction.
        float necessaryButtonHeight = twoButtonsHeight * Screen.height;
        float containerAvailableHeight = (necessaryButtonHeight - 2.0f * topPadding * Screen.height) / 2.0f;
        float containerScale = containerAvailableHeight / selectTxt.height;

        twoButtonsWidth = containerScale * selectTxt.width / Screen.width;
        // The width left after two columns, m, is split 2/5 left, 1/5 between and 2/5 right:
        // column one starts at 0.4m, column two at 0.6m + w and ends at 1 - 0.4m.
        buttonsSideMargin = 1.0f - 2.0f * twoButtonsWidth;
        firstColumnPosition = new Vector2(2.0f * buttonsSideMargin / 5.0f, twoButtonsY);
        secondColumnPosition = new Vector2(3.0f * buttonsSideMargin / 5.0f + twoButtonsWidth, twoButtonsY);
        rightButtonsMain = new ClickableImagesGrid(1, 2, secondColumnPosition, twoButtonsWidth, twoButtonsHeight, topPadding);
        rightButtonsMain.addButton(selectTxt, new ActionClickHandler(onSelect));
        rightButtonsMain.setShowingSpeedFactor(defaultShowingSpeed);

        addRendererIfNeeded(rightButtonsMain);
        addClickable(rightButtonsMain);

        pagesMessage = new SlideMessage(new Vector2(titleMargin, pageButtonY - pagesLabelHeight), pagesLabelWidth, pagesLabelHeight, getCurrentPageString(), pagesSkin);
        addRendererIfNeeded(pagesMessage);

        titleImage = new ClickableImage(barracksTitle, this.scale, titleMargin * Screen.width, titleMargin * Screen.width);
        addRendererIfNeeded(titleImage);
        
        // The page buttons sit at the left and right screen edges; prevPageButton has to exist
        // before getNewWeaponsGrid, which sizes the grid from its width.
        prevPageButton = new ClickableImage(prevButtonTxt, this.scale, 0.0f, pageButtonY * Screen.height, new ActionClickHandler(onPrevPage));
        nextPageButton = new ClickableImage(nextButtonTxt, this.scale, Screen.width - prevPageButton.getWidth(), pageButtonY * Screen.height, new ActionClickHandler(onNextPage));
        addRendererIfNeeded(prevPageButton);
        addRendererIfNeeded(nextPageButton);
        
        addClickable(prevPageButton);
        addClickable(nextPageButton);
        
        float horizMargin = (prevPageButton.getWidth() + titleMargin * Screen.width) / Screen.width;
        float resultWidth = 1.0f - 2.0f * horizMargin;
        
        getNewWeaponsGrid();
        
        defaultShowingSpeed = 1.0f;
        setAllShowingSpeed(defaultShowingSpeed);
        
        float bottomInfoY = pageButtonY + weaponsGrid.getHeight() / Screen.height;
        float infoHeightPart = 1.0f - twoButtonsHeight / 2.0f - bottomInfoY;

        string barracksInfoMessage = "SELECT WEAPON FOR SHOWING DETAILS OR BUYING OPTION";
        
        // Info boxes start just under the weapon grid, aligned with the first button column.
        infoLocation = new Vector2(firstColumnPosition.x, bottomInfoY + titleMargin);

        updatePagesButtons();
    }

    /// <summary>
    /// Animates the controls built by initControls, so that must run first. selectCurrentWeapon
    /// always rebuilds the grid, so the grid shown here fades out again at once.
    /// </summary>
    public override void show()
    {
        weaponsGrid.show(ShowDirection.STAY, true);
        rightButtonsMain.show(ShowDirection.LEFT, false);
        pagesMessage.show(ShowDirection.RIGHT, false);
        titleImage.show(ShowDirection.RIGHT, false);
        prevPageButton.show(ShowDirection.RIGHT, false);
        nextPageButton.show(ShowDirection.LEFT, false);
        selectCurrentWeapon();
        
        // Setting inited starts the background fade-in in Update.
        inited = true;
        active = true;
    }

    /// <summary>
    /// Handler for empty slots: hides this screen and opens the barracks screen, passing on
    /// prevComplexScreen rather than this screen. The barracks renderer is fetched once and cached.
    /// </summary>
    protected void onBarracks()
    {
        hide();

        if (barracksRenderer == null)
        {
            barracksRenderer = gameManager.getBarracksRenderer();
        }
        BarracksRenderer br = barracksRenderer.GetComponent<BarracksRenderer>();
        br.initControls(prevComplexScreen);

        GameObject mainCamera = GameObject.Find("Main Camera");
        if (mainCamera != null)
        {
            RaldaraCameraControl cameraControl = mainCamera.GetComponent<RaldaraCameraControl>();
            cameraControl.setBarracksRenderer(barracksRenderer);
        }
        br.show();
    }

    /// <summary>
    /// Finds the game manager's current weapon by id and moves to its page: index 7 gives 7 / 3 * 3
    /// = 6 as first index and slot 1. If the id is not among owned weapons the page stays, no slot
    /// is highlighted, and the info boxes still describe the game manager's weapon.
    /// </summary>
    private void selectCurrentWeapon()
    {
        WeaponShopData current = gameManager.getCurrentWeapon();
        int indexForCurrentGrid = -1;
        for(int i = 0; i < weaponsData.Count; i++)
        {
            WeaponShopData candidate = (WeaponShopData)weaponsData[i];
            Debug.Log(candidate.id);
            if (current.id == candidate.id)
            {
                firstRendererWeaponIndex = i / weaponsPerPage * weaponsPerPage;
                indexForCurrentGrid = i - firstRendererWeaponIndex;
                // Uses the list's own instance so selectedWeapon is the same object the grid slots
                // hold.
                current = candidate;
                break;
            }
        }

        updateItemsGrid();
        if(indexForCurrentGrid != -1) weaponsGrid.selectButton(indexForCurrentGrid);

        pagesMessage.updateContent(getCurrentPageString());
        updatePagesButtons();
        showInfoForWeapon(current);
    }

    /// <summary>
    /// Previous is enabled on every page but the first, next only while another page follows: with
    /// the first index at 3, 6 weapons disable next and 7 enable it.
    /// </summary>
    private void updatePagesButtons()
    {
        prevPageButton.setEnabled(!(firstRendererWeaponIndex == 0));
        nextPageButton.setEnabled((firstRendererWeaponIndex + weaponsPerPage) < weaponsData.Count);
    }

    /// <summary>
    /// Both paging methods ignore a step that would leave weaponsData; the page buttons are
    /// refreshed inside updateItemsGrid.
    /// </summary>
    private void showNextPage()
    {
        if( firstRendererWeaponIndex + weaponsPerPage < weaponsData.Count)
        {
            firstRendererWeaponIndex += weaponsPerPage;
            updateItemsGrid();
            pagesMessage.updateContent(getCurrentPageString());
        }
    }

    private void showPrevPage()
    {
        if (firstRendererWeaponIndex - weaponsPerPage >= 0)
        {
            firstRendererWeaponIndex -= weaponsPerPage;
            updateItemsGrid();
            pagesMessage.updateContent(getCurrentPageString());
        }
    }

    /// <summary>
    /// Grids are replaced, not refilled: the old one fades out and is queued for removal, while a
    /// fresh grid for the current page fades in, so both draw during the crossfade.
    /// </summary>
    private void updateItemsGrid()
    {
        weaponsGrid.hide(ShowDirection.STAY, true);
        // Once this grid's hide ends, removeHiddenElements drops every queued control at once.
        weaponsGrid.setOnHiddenCallback(new ActionClickHandler(removeHiddenElements));

        renderersToRemove.Add(weaponsGrid);

        getNewWeaponsGrid();
        weaponsGrid.show(ShowDirection.STAY, true);
        
        updatePagesButtons();
    }

    /// <summary>
    /// Lays out one row of weaponsPerPage slots between the page buttons, leaving the button width
    /// plus titleMargin free at each side.
    /// </summary>
    private void getNewWeaponsGrid()
    {
        float horizMargin = (prevPageButton.getWidth() + titleMargin * Screen.width) / Screen.width;
        float resultWidth = 1.0f - 2.0f * horizMargin;
        
        weaponsGrid = new WeaponItemsGrid(weaponsSkin, itemNormalBack, itemActiveBack, weaponsPerPage,
                                                     1, new Vector2(horizMargin, pageButtonY), resultWidth,
                                                     itemsHeight, itemsPadding);


        currentWeaponsData = getCurrentWeaponData();

        // A filled slot shows the weapon and selects it on click; a null slot gets a placeholder
        // with no picture and -1 values, which the item turns into a barracks prompt, and clicking
        // it opens the barracks.
        if (currentWeaponsData[0] != null)
        {
            weaponsGrid.addButtonForce(currentWeaponsData[0].shopImage, new ActionClickHandler(onWeapon0),
                                        currentWeaponsData[0].getOwnedNumber(), (int)currentWeaponsData[0].range, (int)currentWeaponsData[0].power, currentWeaponsData[0].heal);
        }
        else
        {
            weaponsGrid.addButtonForce(null, new ActionClickHandler(onBarracks),
                                        -1, -1, -1, -1);
        }
        
        if (currentWeaponsData[1] != null)
        {
            weaponsGrid.addButtonForce(currentWeaponsData[1].shopImage, new ActionClickHandler(onWeapon1),
                                                currentWeaponsData[1].getOwnedNumber(), (int)currentWeaponsData[1].range, (int)currentWeaponsData[1].power, currentWeaponsData[1].heal);
        }
        else
        {
            weaponsGrid.addButtonForce(null, new ActionClickHandler(onBarracks), -1, -1, -1, -1);
        }

        if (currentWeaponsData[2] != null)
        {
            weaponsGrid.addButtonForce(currentWeaponsData[2].shopImage, new ActionClickHandler(onWeapon2),
                                                        currentWeaponsData[2].getOwnedNumber(), (int)currentWeaponsData[2].range, (int)currentWeaponsData[2].power, currentWeaponsData[2].heal);
        }
        else
        {
            weaponsGrid.addButtonForce(null, new ActionClickHandler(onBarracks), -1, -1, -1, -1);
        }

        addRendererIfNeeded(weaponsGrid);
        addClickable(weaponsGrid);
    }

    /// <summary>
    /// Leaves this screen first, then acts only if the previous screen is the camera control and a
    /// weapon is selected. heal 0 marks a plain weapon, which becomes current; a positive heal or
    /// -1 heals, -2 frees prisoners, and every nonzero heal spends one item, so other negative
    /// values only spend it.
    /// </summary>
    private void onSelect()
    {
        onReturn();

        if (prevComplexScreen is RaldaraCameraControl)
        {
            if (selectedWeapon != null && selectedWeapon.heal == 0)
            {
                gameManager.setCurrentWeaponById(selectedWeapon.id);
                ((RaldaraCameraControl)prevComplexScreen).onWeaponChanged();
                
            }
            else if (selectedWeapon != null && selectedWeapon.heal != 0)
            {
                if (selectedWeapon.heal > 0 || selectedWeapon.heal == -1)
                {
                    ((RaldaraCameraControl)prevComplexScreen).heal(selectedWeapon.heal);
                }
                else if (selectedWeapon.heal == -2)
                {
                    ((RaldaraCameraControl)prevComplexScreen).liberatePrisoners();                    
                }
                gameManager.decreaseWeaponById(selectedWeapon.id, 1);
                
            }
        }

    }

    /// <summary>
    /// Removes every queued control from both lists, whichever hide finished, then empties the
    /// queue; the Contains checks cover controls that were only in one list.
    /// </summary>
    private void removeHiddenElements()
    {
        for(int i = 0; i < renderersToRemove.Count; i++)
        {
            if(guiObjects.Contains(renderersToRemove[i]))
            {
                guiObjects.Remove(renderersToRemove[i]);
            }

            if(clickableObjects.Contains(renderersToRemove[i]))
            {
                clickableObjects.Remove(renderersToRemove[i]);
            }
        }
        renderersToRemove.Clear();
    }

    /// <summary>
    /// Slot handlers clear the other two highlights; the clicked item highlights itself in its own
    /// press handler. They are only wired to filled slots, so the slot data is not null.
    /// </summary>
    private void onWeapon0()
    {
        weaponsGrid.deselectButton(1);
        weaponsGrid.deselectButton(2);
        
        activeWeaponData = currentWeaponsData[0];
        showInfoForWeapon(activeWeaponData);
        pressedButtonIndex = 0;

    }

    private void onWeapon1()
    {
        weaponsGrid.deselectButton(0);
        weaponsGrid.deselectButton(2);

        activeWeaponData = currentWeaponsData[1];
        showInfoForWeapon(activeWeaponData);
        pressedButtonIndex = 1;
    }

    private void onWeapon2()
    {
        weaponsGrid.deselectButton(0);
        weaponsGrid.deselectButton(1);

        activeWeaponData = currentWeaponsData[2];
        showInfoForWeapon(activeWeaponData);
        pressedButtonIndex = 2;
    }

    /// <summary>
    /// Fades out the current info boxes and queues them for removal; the fields keep pointing at
    /// them until showInfoForWeapon replaces them.
    /// </summary>
    private void hideInfos()
    {
        if(weaponInfo != null)
        {
            weaponInfo.hide(ShowDirection.LEFT, true);
            renderersToRemove.Add(weaponInfo);
            weaponInfo.setOnHiddenCallback(new ActionClickHandler(removeHiddenElements));
        }

        if (smallWeaponInfo != null)
        {
            smallWeaponInfo.hide(ShowDirection.LEFT, true);
            renderersToRemove.Add(smallWeaponInfo);
            smallWeaponInfo.setOnHiddenCallback(new ActionClickHandler(removeHiddenElements));
        }

    }

    /// <summary>
    /// Builds two fresh boxes stacked under the grid: name and description get half the height left
    /// below it, the stats line a third. At 1000 px tall with a 320 px grid that is (1000 - 320 -
    /// 200) / 2 / 1000 = 0.24 of the screen, and 0.16 for the small box at the big box's bottom.
    /// </summary>
    private void showInfoForWeapon(WeaponShopData weapon)
    {
        hideInfos();

        weaponInfo = new SlideMessage(infoLocation, 0.5f - firstColumnPosition.x, (Screen.height - weaponsGrid.getHeight() - pageButtonY * Screen.height) / 2.0f / Screen.height, weapon.weaponName + "\n" + weapon.weaponDescription, infoSkin);
        addRendererIfNeeded(weaponInfo);
        weaponInfo.setShowingSpeedFactor(defaultShowingSpeed);

        weaponInfo.show(ShowDirection.RIGHT, true);

        smallInfoLocation = new Vector2(infoLocation.x, infoLocation.y + weaponInfo.getHeight() / Screen.height);
        smallWeaponInfo = new SlideMessage(smallInfoLocation, 0.5f - firstColumnPosition.x, (Screen.height - weaponsGrid.getHeight() - pageButtonY * Screen.height) / 3.0f / Screen.height, getSmallInfoMessage(weapon), smallInfoSkin);
        addRendererIfNeeded(smallWeaponInfo);
        smallWeaponInfo.setShowingSpeedFactor(defaultShowingSpeed);

        smallWeaponInfo.show(ShowDirection.RIGHT, true);

        // Set last, so onSelect acts on the weapon shown most recently, including the one
        // preselected in show.
        selectedWeapon = weapon;
    }

    /// <summary>
    /// heal 0 means a weapon with stats; otherwise the liberate flag comes before heal, -1 means a
    /// full restore, and any other value is printed as hearts.
    /// </summary>
    private string getSmallInfoMessage(WeaponShopData w)
    {
        if (w.heal == 0)
        {
            return "RANGE: " + w.range + " POWER: " + w.power;
        }else if (w.liberate)
        {
            return "LIBERATES ALL PRISONERS";
        }else if (w.heal == -1)
        {
            return "RESTORES TOTAL ENERGY";
        }else
        {
            return "RESTORES " + w.heal + " HEART";
        }
    }

    /// <summary>
    /// Pages are counted rounding up: 7 weapons give 7 / 3 = 2 plus 1 for the remainder, so first
    /// index 6 reads PAGE 3 OF 3.
    /// </summary>
    private string getCurrentPageString()
    {
		return "PAGE " + (1 + firstRendererWeaponIndex / weaponsPerPage) + " OF " + (weaponsData.Count / weaponsPerPage + ((weaponsData.Count % weaponsPerPage == 0) ? 0 : 1));
    }

    private void onPrevPage()
    {
        showPrevPage();

    }

    private void onNextPage()
    {
        showNextPage();
    }

    private void onReturn()
    {
        hide();

        if (prevComplexScreen != null)
        {
            prevComplexScreen.show();
        }
    }

    void OnGUI()
    {
        drawBackground();

        renderGUIObjects();
    }

    /// <summary>
    /// Clearing inited and isShown makes Update fade the background out; the controls slide out in
    /// hidePartial.
    /// </summary>
    public override void hide()
    {
        isShown = false;
        inited = false;
        active = false;

        hidePartial();
    }

    protected void hidePartial()
    {
        rightButtonsMain.hide(ShowDirection.RIGHT, true);
        titleImage.hide(ShowDirection.LEFT, true);
        
        // smallWeaponInfo is created together with weaponInfo in showInfoForWeapon, so checking
        // one covers both.
        if(weaponInfo != null && !weaponInfo.isHidden())
        {
            weaponInfo.hide(ShowDirection.LEFT, true);
            smallWeaponInfo.hide(ShowDirection.LEFT, true);
        }

        weaponsGrid.hide(ShowDirection.STAY, true);
        
        prevPageButton.hide(ShowDirection.LEFT, true);
        nextPageButton.hide(ShowDirection.RIGHT, true);
        
        pagesMessage.hide(ShowDirection.LEFT, true);
    }
    
    // Update is called once per frame
    void Update()
    {
        animateGUIObjects();
        checkClickablePressed();

        // After show, alpha rises by fadeSpeed per second, one second from 0 to 1, then the last
        // branch pins it to 1 and sets isShown; after hide it falls and is clamped at 0.
        if (currentAlpha < 1.0f && inited && !isShown)
        {
            currentAlpha += Time.deltaTime * fadeSpeed;
        }
        else if (currentAlpha > 0.0f && !inited && !isShown)
        {
            currentAlpha -= Time.deltaTime * fadeSpeed;
            if (currentAlpha < 0.0f)
            {
                currentAlpha = 0.0f;
                inited = false;
                isShown = false;
            }
        }else if(inited)
        {
            currentAlpha = 1.0f;
            isShown = true;
        }
    }

    /// <summary>
    /// Only the background texture fades; GUI.color is reset afterwards so controls drawn later are
    /// not tinted.
    /// </summary>
    protected void drawAlphaTexture()
    {
        if (currentAlpha < 1.0f)
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, currentAlpha);
        }
        else
        {
            GUI.color = enabledColor;
        }

        GUI.DrawTexture(backgroundRect, backgroundTexture);

        GUI.color = enabledColor;
    }

    protected override void drawBackground()
    {
        drawAlphaTexture();
    }
}
