/*
 * Builds and drives the game's start menu as a set of screens drawn through the GUIComplexScreen
 * base: a main menu, a single-player submenu, a campaign side-selection screen and an options
 * panel. Start scales every texture to a 960x640 basis and builds each screen's images and button
 * grids in a set order, since later layouts reuse positions and widths computed earlier. Button
 * handlers switch screens by hiding one group of elements and showing another, or hand off to the
 * game manager and load a scene. Update runs animation and click checks each frame, and OnGUI
 * draws everything unless a scene load has begun.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainMenu : GUIComplexScreen {

    public Texture topLogoTexture;
    public Texture singlePlayerButton;
    public Texture multiPlayerButton;
    public Texture optionsButton;
    public Texture leaderboardButton;
    public Texture airboneButton;
    public Texture airstrikeButton;
    public Texture returnButton;
    public Texture campaignButton;
    public Texture continueGameButton;
    public Texture newGameButton;
    public Texture aliedLogo;
    public Texture axisLogo;
    public Texture likeButtonTexture;
    public Texture fullVersionButtonTexture;
    public Texture singlePlayerText;
    public Texture selectCampaignText;

    protected ClickableImage topBigLogo;

    protected ClickableImage topSinglePlayerLogo;
    protected ClickableImage topSinglePlayerText;

    protected ClickableImage topAliesLogo;
    protected ClickableImage topAxisLogo;
    protected ClickableImage topSelectCampaign;

    protected ClickableImage likeButton;
    protected ClickableImage fullVersionButton;

    protected ClickableImagesGrid leftButtonsMain;
    protected ClickableImagesGrid rightButtonsMain;

    protected ClickableImagesGrid leftButtonsSinglePlayer;
    protected ClickableImagesGrid rightButtonsSinglePlayer;

    protected ClickableImagesGrid leftButtonsCampaignPlayer;
    protected ClickableImagesGrid rightButtonsCampaignPlayer;

    protected SlideMessage completedAxis;
    protected SlideMessage completedAlied;
    public MultiResSkin completedLabelsSkin;

    /// <summary>
    /// Starts as a fraction of screen height; Start turns it into pixels in place, so Start must
    /// run only once.
    /// </summary>
    protected float topLogoMargin = 0.1f;

    /// <summary>
    /// Width of one button column as a fraction of screen width, set in Start and reused by every
    /// later grid and label.
    /// </summary>
    private float twoButtonsWidth;

    private float twoButtonsY = 0.65f;
    /// <summary>
    /// Read as a fraction of screen height when placing the single-player caption, then overwritten
    /// in Start with the spare horizontal width left by the two columns.
    /// </summary>
    private float buttonsSideMargin = 0.03f;
    private float topPadding = 0.03f;
    private float twoButtonsHeight = 0.35f;

    private float threeButtonsY = 0.49f;
    private float threeButtonsHeight = 0.5f;

    private float logosFractionMargin = 0.25f;
    private float logosTopMargin = 0.06f;

    /// <summary>
    /// 960x640 reference resolution whose aspect ratio picks the scaling axis in Start.
    /// </summary>
    private float basisScaleHeight = 640.0f;
    private float basisScaleWidth = 960.0f;

    private float smallerLogoScaleFactor = 0.8f;
    private float likeButtonX = 0.8f;

    /// <summary>
    /// Set by loadLevel; from then on OnGUI draws only the background and the loading label.
    /// </summary>
    private bool loading = false;
    /// <summary>
    /// No code in this class changes it, so every show and hide here animates.
    /// </summary>
    private bool showingAnimation = true;

    private Vector2 firstColumnPosition;
    private Vector2 secondColumnPosition;

    private GameManagerScript gameManager;

    private OptionsRenderer options;

    private void Start() {


        // Set first, because every setShowingSpeedFactor call below reads it.
        defaultShowingSpeed = 0.75f;
        gameManager = GameManagerScript.getGameManager();
        gameManager.setPrevBattleId(-1);

        // Screens wider than 3:2 scale to height, others to width. For example 1920x1080 gives
        // 0.5625, which is below 0.667, so height scaling is used.
        if((float)Screen.height / Screen.width < basisScaleHeight / basisScaleWidth) {
            calculateToScreenHeightScale(basisScaleHeight);
        } else {
            calculateToScreenWidthScale(basisScaleWidth);
        }
        initBackgroundRect();

        // Converts the fraction to pixels; the big logo, the smaller logo and the caption below
        // all use the pixel value.
        topLogoMargin = topLogoMargin * Screen.height;
        float x = getCenterScaledPosForImage(topLogoTexture, scale);
        topBigLogo = new ClickableImage(topLogoTexture,scale,x, topLogoMargin, null);

        // With an advert, the full-version button is pushed down by the advert's margin so the two
        // do not overlap.
        float fvmargin = gameManager.hasAdvert ? gameManager.advertMargin * Screen.height : 0.0f;
        likeButton = new ClickableImage(likeButtonTexture, scale, likeButtonX * Screen.width, 0.00f, new ActionClickHandler(onLike));
        fullVersionButton = new ClickableImage(fullVersionButtonTexture, scale, 0.01f * Screen.width, fvmargin,  new ActionClickHandler(onFull));

        // The like and full-version buttons are registered but not shown here; the showFBButton
        // coroutine reveals them later.
        addRendererIfNeeded(topBigLogo);
        addRendererIfNeeded(likeButton);
        addClickable(likeButton);
        addRendererIfNeeded(fullVersionButton);
        addClickable(fullVersionButton);

        topBigLogo.setShowingSpeedFactor(defaultShowingSpeed);

        float smallerScale = smallerLogoScaleFactor * scale;
        x = getCenterScaledPosForImage(topLogoTexture, smallerScale);
        topSinglePlayerLogo = new ClickableImage(topLogoTexture, smallerScale, x, topLogoMargin);
        topSinglePlayerLogo.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(topSinglePlayerLogo);

        // The caption sits below the smaller logo, separated by the original 0.03 side margin, so
        // this line has to run before buttonsSideMargin is reassigned.
        float topSinglePlayerMargin = topSinglePlayerLogo.getHeight();
        x = getCenterScaledPosForImage(singlePlayerText, scale);
        topSinglePlayerText = new ClickableImage(singlePlayerText, scale, x, topSinglePlayerMargin + topLogoMargin + buttonsSideMargin * Screen.height);
        topSinglePlayerText.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(topSinglePlayerText);

        initFractionLogos(scale);

        // Shadows the field to give a pixel value, while the grids below are still passed the
        // field's fraction.
        float twoButtonsHeight = this.twoButtonsHeight * Screen.height;
        // Height of one button: the block height less two paddings, split in two. At 640 px, (224
        // - 38.4) / 2 = 92.8 px.
        float twoButtonGridHeight = (twoButtonsHeight - 2.0f * topPadding * Screen.height) / 2.0f;
        // The scale needed for a single-player button texture to fill that height; its scaled
        // width then gives the column width as a fraction of screen width.
        float twoButtonScale = twoButtonGridHeight / singlePlayerButton.height;
        twoButtonsWidth = (twoButtonScale * singlePlayerButton.width) / Screen.width;

        // The horizontal space left over by the two columns, shared out between the gaps below.
        buttonsSideMargin = 1.0f - 2.0f * twoButtonsWidth;

        // The left gap gets 2/5 of the spare space, the middle gap 1/5 and the right gap 2/5. With
        // a column width of 0.3 the spare space is 0.4, the first column starts at 0.16, the
        // second at 0.54, and the right edge lands at 0.84.
        firstColumnPosition = new Vector2(2.0f * buttonsSideMargin / 5.0f, twoButtonsY);
        leftButtonsMain = new ClickableImagesGrid(1, 2, firstColumnPosition, twoButtonsWidth, this.twoButtonsHeight, topPadding);
        leftButtonsMain.addButton(singlePlayerButton, new ActionClickHandler(onSinglePlayer));
        leftButtonsMain.addButton(optionsButton, new ActionClickHandler(onOptions));
        addRendererIfNeeded(leftButtonsMain);
        leftButtonsMain.setShowingSpeedFactor(defaultShowingSpeed);
        addClickable(leftButtonsMain);

        secondColumnPosition = new Vector2(3.0f * buttonsSideMargin / 5.0f + twoButtonsWidth, twoButtonsY);
        rightButtonsMain = new ClickableImagesGrid(1, 2, secondColumnPosition, twoButtonsWidth, this.twoButtonsHeight, topPadding);
        rightButtonsMain.addButton(multiPlayerButton, new ActionClickHandler(onMultiPlayer));
        rightButtonsMain.addButton(leaderboardButton, new ActionClickHandler(onLeaderboard));
        rightButtonsMain.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(rightButtonsMain);
        addClickable(rightButtonsMain);

        // The later init calls depend on the column positions, twoButtonsWidth and, for the
        // labels, the side logos, so this order must hold.
        initSinglePlayerMenu();

        initCampaignMenu();
        initCompletedLabels();

        initOptions();

        showMainMenu();

        gameManager.playLevelMusic(gameManager.mainMenuLevelId);

        // Runs in the background and does not delay the rest of Start.
        StartCoroutine(showFBButton());

        showAdvert();
        gameManager.cacheInterstitialIfNeeded();
    }

    protected void showAdvert() {
        gameManager.showBanner();
    }

    private void onLike() {
        Application.OpenURL("http://www.facebook.com/plugins/like.php?href=http%3A%2F%2Fgame-page.example%2F");
    }

    private void onFull() {
        Application.OpenURL("market://details?id=com.example.fullgame");
    }

    /// <summary>
    /// After a 3 second delay the like button slides in. The full-version button appears only when
    /// adverts are on, and on about 60% of menu loads an advert is requested.
    /// </summary>
    private IEnumerator showFBButton() {
        yield return new WaitForSeconds(3.0f);
        likeButton.show(ShowDirection.DOWN, true);
        if(gameManager.hasAdvert) {
            fullVersionButton.show(ShowDirection.DOWN, true);
        }
        if(UnityEngine.Random.value < 0.6f) {
            gameManager.showAdvertIfNeeded();
        }
    }

    /// <summary>
    /// Button indices follow the order of the addRendererAction calls: 0 is sound, 1 is music, 2 is
    /// back.
    /// </summary>
    private void initOptions() {
        options = new OptionsRenderer(gameManager.inGameSkin, "OPTIONS", 1, 3);
        options.addRendererAction("SOUND", new ActionClickHandler(onSound));
        options.addRendererAction("MUSIC", new ActionClickHandler(onMusic));
        options.addRendererAction("BACK TO GAME", new ActionClickHandler(onBackToGame));
        options.setButtonLabel(0,getSoundLabel());
        options.setButtonLabel(1,getMusicLabel());
        addRendererIfNeeded(options);
    }

    /// <summary>
    /// Flips the stored sound preference. The label is refreshed by onSound, not here.
    /// </summary>
    private void onSwitchSound() {
        if(gameManager.shouldPlaySound()) {
            gameManager.setPlayingSound(false);
        } else {
            gameManager.setPlayingSound(true);
        }
    }

    private void onSwitchMusic() {
        if(gameManager.shouldPlayMusic()) {
            gameManager.setPlayingMusic(false);
        } else {
            gameManager.setPlayingMusic(true);
        }
    }

    /// <summary>
    /// Toggles first, then relabels, so the text describes the action the next press will take.
    /// </summary>
    private void onSound() {
        onSwitchSound();
        options.setButtonLabel(0,getSoundLabel());
    }

    private void onMusic() {
        onSwitchMusic();
        options.setButtonLabel(1,getMusicLabel());
    }

    /// <summary>
    /// Reverses onOptions: the panel leaves upward and the main menu returns.
    /// </summary>
    private void onBackToGame() {
        options.hide(ShowDirection.UP, true);
        showMainMenu();
    }

    private string getMusicLabel() {
        if (gameManager.shouldPlayMusic()) {
            return "TURN OFF THE MUSIC";
        } else {
            return "TURN ON THE MUSIC";
        }
    }

    private string getSoundLabel() {
        if (gameManager.shouldPlaySound()) {
            return "TURN OFF THE SOUND";
        } else {
            return "TURN ON THE SOUND";
        }
    }

    /// <summary>
    /// The base-class show and hide act only on the main-menu group, not on the submenus or the
    /// options panel.
    /// </summary>
    public override void show() {
        showMainMenu();
    }

    public override void hide() {
        hideMainMenu();
    }

    /// <summary>
    /// Each label sits under its column at 90% of the allied logo's height. Both labels use the
    /// allied logo's y, which equals the axis logo's because both share logosTopMargin. The
    /// percentage is read once, when the label is built.
    /// </summary>
    private void initCompletedLabels() {
        float height = 0.1f;
        float posMargin = 0.9f;
        float width = twoButtonsWidth;
        // Divided by Screen.height because SlideMessage takes its position as a fraction, while
        // the logo reports pixels.
        Vector2 pos = new Vector2(firstColumnPosition.x, (topAliesLogo.getPosition().y + posMargin * topAliesLogo.getHeight()) / Screen.height );
        completedAlied = new SlideMessage(pos, width, height, "COMPLETED " + gameManager.getCompleteness(BelongTo.ALIES) + "%" ,completedLabelsSkin,false);
        addRendererIfNeeded(completedAlied);
        pos = new Vector2(secondColumnPosition.x, (topAliesLogo.getPosition().y + posMargin * topAliesLogo.getHeight()) / Screen.height);
        completedAxis = new SlideMessage(pos, width, height, "COMPLETED " + gameManager.getCompleteness(BelongTo.AXIS) + "%",completedLabelsSkin,false);
        addRendererIfNeeded(completedAxis);
    }

    /// <summary>
    /// Centres the two side logos with a gap of 25% of the screen width. At 960 px wide with two
    /// 200 px logos, the gap is 240, the total is 640, the allied logo starts at 160 and the axis
    /// logo starts at 600.
    /// </summary>
    private void initFractionLogos(float scale) {
        float alliedLogoWidth = getScaledSize(aliedLogo.width, scale);
        float axisLogoWidth = getScaledSize(axisLogo.width, scale);
        float logosGap = logosFractionMargin * Screen.width;
        float width = alliedLogoWidth + axisLogoWidth + logosGap;
        float x = (Screen.width - width) / 2.0f;
        topAliesLogo = new ClickableImage(aliedLogo,scale,x, logosTopMargin * Screen.height);
        topAliesLogo.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(topAliesLogo);
        x += (alliedLogoWidth + logosGap);
        topAxisLogo = new ClickableImage(axisLogo,scale,x, logosTopMargin * Screen.height);
        topAxisLogo.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(topAxisLogo);
        x = getCenterScaledPosForImage(selectCampaignText, scale);
        // The campaign caption sits near the top edge, above the side logos.
        topSelectCampaign = new ClickableImage(selectCampaignText, scale, x, topPadding * Screen.height );
        topSelectCampaign.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(topSelectCampaign);
    }

    /// <summary>
    /// Shares the main menu's column positions and sizes, so it replaces the main grids in the same
    /// place when the screens switch.
    /// </summary>
    private void initSinglePlayerMenu() {
        leftButtonsSinglePlayer = new ClickableImagesGrid(1, 2, firstColumnPosition, twoButtonsWidth, twoButtonsHeight, topPadding);
        leftButtonsSinglePlayer.addButton(campaignButton, new ActionClickHandler(onCampaign));
        leftButtonsSinglePlayer.addButton(airstrikeButton,new ActionClickHandler(onAirstrike));
        leftButtonsSinglePlayer.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(leftButtonsSinglePlayer);
        addClickable(leftButtonsSinglePlayer);

        rightButtonsSinglePlayer = new ClickableImagesGrid(1, 2, secondColumnPosition, twoButtonsWidth, twoButtonsHeight, topPadding);
        rightButtonsSinglePlayer.addButton(airboneButton, new ActionClickHandler(onAirborne));
        rightButtonsSinglePlayer.addButton(returnButton, new ActionClickHandler(onBackToMain));
        rightButtonsSinglePlayer.setShowingSpeedFactor(defaultShowingSpeed);

        addRendererIfNeeded(rightButtonsSinglePlayer);
        addClickable(rightButtonsSinglePlayer);
    }

    private void onAirstrike() {
        loadLevel(gameManager.airstrikeSinglePlayerGameLevel);
    }

    private void initCampaignMenu() {
        // Three-row grids placed higher and taller than the two-row ones; the left grid gets only
        // two buttons.
        leftButtonsCampaignPlayer = new ClickableImagesGrid(1,3, 
                                                             new Vector2(firstColumnPosition.x,threeButtonsY),
                                                             twoButtonsWidth, threeButtonsHeight,topPadding);
        // The third argument comes from canContinueGame for the allied side and is read once, when
        // the menu is built.
        leftButtonsCampaignPlayer.addButton(continueGameButton, new ActionClickHandler(onContinueAlies), gameManager.canContinueGame(BelongTo.ALIES));
        leftButtonsCampaignPlayer.addButton(newGameButton,      new ActionClickHandler(onNewGameAlies));
        leftButtonsCampaignPlayer.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(leftButtonsCampaignPlayer);
        addClickable(leftButtonsCampaignPlayer);

        rightButtonsCampaignPlayer = new ClickableImagesGrid(1,3,
                                                             new Vector2(secondColumnPosition.x,threeButtonsY),
                                                             twoButtonsWidth, threeButtonsHeight,topPadding);
        rightButtonsCampaignPlayer.addButton(continueGameButton, new ActionClickHandler(onContinueAxis), gameManager.canContinueGame(BelongTo.AXIS));
        rightButtonsCampaignPlayer.addButton(newGameButton,      new ActionClickHandler(onNewGameAxis));
        rightButtonsCampaignPlayer.addButton(returnButton,       new ActionClickHandler(onBackToSinglePlayer));

        rightButtonsCampaignPlayer.setShowingSpeedFactor(defaultShowingSpeed);
        addRendererIfNeeded(rightButtonsCampaignPlayer);
        addClickable(rightButtonsCampaignPlayer);
    }

    private void onBackToSinglePlayer() {
        showSinglePlayerMenu();
        hideCampaignPlayerMenu();
    }

    /// <summary>
    /// The side must be set before getMapLevelIdForCurrentFraction, which reads it. A new game
    /// clears that side's stored data first, unlike continue.
    /// </summary>
    private void onNewGameAlies() {
        gameManager.setCurrentCountryId(-1);

        gameManager.setCurrentFraction(BelongTo.ALIES);
        gameManager.clearStoredData(BelongTo.ALIES);
        gameManager.setNextAvailableWeapon();
        loadLevel(gameManager.getMapLevelIdForCurrentFraction());
    }

    private void onNewGameAxis() {
        gameManager.setCurrentCountryId(-1);

        gameManager.setCurrentFraction(BelongTo.AXIS);
        gameManager.clearStoredData(BelongTo.AXIS);
        gameManager.setNextAvailableWeapon();
        loadLevel(gameManager.getMapLevelIdForCurrentFraction());
    }

    /// <summary>
    /// Same as starting a new game, but keeps the side's stored progress.
    /// </summary>
    private void onContinueAlies() {
        gameManager.setCurrentCountryId(-1);

        gameManager.setCurrentFraction(BelongTo.ALIES);
        gameManager.setNextAvailableWeapon();
        loadLevel(gameManager.getMapLevelIdForCurrentFraction());
    }

    private void onContinueAxis() {
        gameManager.setCurrentCountryId(-1);

        gameManager.setCurrentFraction(BelongTo.AXIS);
        gameManager.setNextAvailableWeapon();
        loadLevel(gameManager.getMapLevelIdForCurrentFraction());
    }

    private void onAirborne() {
        Debug.Log("airbone map: " + gameManager.airborneSinglePlayerGameLevel);
        loadLevel(gameManager.airborneSinglePlayerGameLevel);
    }

    private void onBackToMain() {
        hideSinglePlayerMenu();
        showMainMenu();
    }

    private void onCampaign() {
        showCampaignPlayerMenu();
        hideSinglePlayerMenu();
    }

    /// <summary>
    /// Sets the flag before loading so that OnGUI stops drawing menu elements while the scene
    /// changes.
    /// </summary>
    private void loadLevel(int id) {
        loading = true;
        Application.LoadLevel(id);
    }

    /// <summary>
    /// Elements enter from the side they slid out to, so the screen switches look like a swap.
    /// </summary>
    private void showMainMenu() {
        topBigLogo.show(ShowDirection.DOWN,showingAnimation);
        leftButtonsMain.show(ShowDirection.RIGHT, showingAnimation);
        rightButtonsMain.show(ShowDirection.LEFT, showingAnimation);
    }

    private void showSinglePlayerMenu() {
        topSinglePlayerLogo.show(ShowDirection.DOWN, showingAnimation);
        topSinglePlayerText.show(ShowDirection.DOWN, showingAnimation);
        leftButtonsSinglePlayer.show(ShowDirection.RIGHT, showingAnimation);
        rightButtonsSinglePlayer.show(ShowDirection.LEFT, showingAnimation);
    }

    /// <summary>
    /// Shows both side logos, the caption, both progress labels and both campaign grids.
    /// </summary>
    private void showCampaignPlayerMenu() {
        topAliesLogo.show(ShowDirection.DOWN, showingAnimation);
        topAxisLogo.show(ShowDirection.DOWN, showingAnimation);
        topSelectCampaign.show(ShowDirection.DOWN, showingAnimation);
        completedAxis.show(ShowDirection.DOWN, showingAnimation);
        completedAlied.show(ShowDirection.DOWN, showingAnimation);

        leftButtonsCampaignPlayer.show(ShowDirection.RIGHT, showingAnimation);
        rightButtonsCampaignPlayer.show(ShowDirection.LEFT, showingAnimation);
    }

    /// <summary>
    /// Each hide leaves in the direction opposite to how the element came in: logos go up, the left
    /// grid goes left and the right grid goes right.
    /// </summary>
    private void hideSinglePlayerMenu() {
        topSinglePlayerLogo.hide(ShowDirection.UP,showingAnimation);
        topSinglePlayerText.hide(ShowDirection.UP,showingAnimation);
        leftButtonsSinglePlayer.hide(ShowDirection.LEFT,showingAnimation);
        rightButtonsSinglePlayer.hide(ShowDirection.RIGHT,showingAnimation);
    }

    private void hideMainMenu() {
        topBigLogo.hide(ShowDirection.UP,showingAnimation);
        leftButtonsMain.hide(ShowDirection.LEFT,showingAnimation);
        rightButtonsMain.hide(ShowDirection.RIGHT,showingAnimation);
    }

    private void hideCampaignPlayerMenu() {
        topAliesLogo.hide(ShowDirection.UP,showingAnimation);
        topAxisLogo.hide(ShowDirection.UP,showingAnimation);
        topSelectCampaign.hide(ShowDirection.UP, showingAnimation);
        completedAxis.hide(ShowDirection.UP, showingAnimation);
        completedAlied.hide(ShowDirection.UP, showingAnimation);
        leftButtonsCampaignPlayer.hide(ShowDirection.LEFT, showingAnimation);
        rightButtonsCampaignPlayer.hide(ShowDirection.RIGHT, showingAnimation);
    }

    /// <summary>
    /// Screen switches hide one group and show the next in the same frame, so both animations play
    /// at once.
    /// </summary>
    private void onSinglePlayer() {

        hideMainMenu();
        showSinglePlayerMenu();
    }

    /// <summary>
    /// Multiplayer always starts with the allied side set as current.
    /// </summary>
    private void onMultiPlayer() {
        gameManager.setCurrentFraction(BelongTo.ALIES);
        loadLevel(gameManager.airborneMultiplayerPlayerGameLevel);
    }

    /// <summary>
    /// The options panel always animates in, regardless of showingAnimation.
    /// </summary>
    private void onOptions() {
        options.show(ShowDirection.DOWN, true);
        hideMainMenu();
    }

    /// <summary>
    /// Opens the leaderboard dashboard through the manager's shared instance.
    /// </summary>
    private void onLeaderboard() {
        OpenFeintManager.getInstance().openDashboard();
    }

    /// <summary>
    /// The Escape key, which is the back key on Android, quits from any screen in this menu.
    /// Animation runs before the click check each frame.
    /// </summary>
    private void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
        animateGUIObjects();
        checkClickablePressed();
    }

    /// <summary>
    /// The background is drawn every frame, even while loading.
    /// </summary>
    private void OnGUI() {
        drawBackground();
        if(loading) {
            gameManager.renderLoadingLabel();
            return;
        }
        renderGUIObjects();
    }
}
