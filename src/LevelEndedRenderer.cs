using System.Collections;
using UnityEngine;

public class LevelEndedRenderer : GUIComplexScreen {

	#region public fields

	/// <summary>
	/// The skin.
	/// </summary>
	public MultiResSkin skin;

	/// <summary>
	/// The down skin.
	/// </summary>
	public MultiResSkin downSkin;

	/// <summary>
	/// The replay texture.
	/// </summary>
	public Texture replayTxt;

	/// <summary>
	/// The next level texture.
	/// </summary>
	public Texture nextLevelTxt;

	/// <summary>
	/// The barracks texture.
	/// </summary>
	public Texture barracksTxt;

	/// <summary>
	/// The map texture.
	/// </summary>
	public Texture mapTxt;

	/// <summary>
	/// The leaderboards texture.
	/// </summary>
	public Texture leaderboardsTxt;

	/// <summary>
	/// The medals texture.
	/// </summary>
	public Texture medalsTxt;

	/// <summary>
	/// The back texture.
	/// </summary>
	public Texture returnTxt;

	/// <summary>
	/// The medal faded texture.
	/// </summary>
	protected Texture[] medalFadedTxt;

	/// <summary>
	/// The medal normal texture.
	/// </summary>
	protected Texture[] medalNormalTxt;

	/// <summary>
	/// The medals normal allies texture.
	/// </summary>
	public Texture[] medalsNormalAliesTxt;

	/// <summary>
	/// The medals faded allies texture.
	/// </summary>
	public Texture[] medalsFadedAliesTxt;

	/// <summary>
	/// The medals normal axis texture.
	/// </summary>
	public Texture[] medalsNormalAxisTxt;

	/// <summary>
	/// The medals faded axis texture.
	/// </summary>
	public Texture[] medalsFadedAxisTxt;

	/// <summary>
	/// The second background.
	/// </summary>
	public Texture secondBackground;

	#endregion

	#region private fields

	/// <summary>
	/// The left buttons main.
	/// </summary>
	private ClickableImagesGrid leftButtonsMain;

	/// <summary>
	/// The right buttons main.
	/// </summary>
	private ClickableImagesGrid rightButtonsMain;

	/// <summary>
	/// The leaderboards button.
	/// </summary>
	private ClickableImage leaderboardsButton;

	/// <summary>
	/// The medals button.
	/// </summary>
	private ClickableImage medalsButton;

	/// <summary>
	/// The medals grid.
	/// </summary>
	private ClickableImagesGrid medalsGrid;

	/// <summary>
	/// The title message.
	/// </summary>
	private SlideMessage titleMessage;

	/// <summary>
	/// The stats message.
	/// </summary>
	private SlideMessage statsMessage;

	/// <summary>
	/// The 2 buttons Y.
	/// </summary>
	private float twoButtonsY = 0.65f;

	/// <summary>
	/// The buttons side margin.
	/// </summary>
	private float buttonsSideMargin = 0.03f;

	/// <summary>
	/// The top padding.
	/// </summary>
	private float topPadding = 0.03f;

	/// <summary>
	/// The two buttons height.
	/// </summary>
	private float twoButtonsHeight = 0.35f;

	/// <summary>
	/// The two buttons width.
	/// </summary>
	private float twoButtonsWidth;

	/// <summary>
	/// The height of the basis scale.
	/// </summary>
	private float basisScaleHeight = 640f;

	/// <summary>
	/// The width of the basis scale.
	/// </summary>
	private float basisScaleWidth = 960f;

	/// <summary>
	/// The leaderboard Y.
	/// </summary>
	private float leaderboardY = 0.2f;

	/// <summary>
	/// The first column position.
	/// </summary>
	private Vector2 firstColumnPosition;

	/// <summary>
	/// The medals margin.
	/// </summary>
	private float medalsMargin = 0.01f;

	/// <summary>
	/// The inited.
	/// </summary>
	private bool inited;

	/// <summary>
	/// The second column position.
	/// </summary>
	private Vector2 secondColumnPosition;

	/// <summary>
	/// The medals position.
	/// </summary>
	private Vector2 medalsPosition;

	/// <summary>
	/// The is shown.
	/// </summary>
	private bool isShown;

	/// <summary>
	/// The fade speed.
	/// </summary>
	private float fadeSpeed = 1f;

	/// <summary>
	/// The current alpha.
	/// </summary>
	private float currentAlpha;

	/// <summary>
	/// The enabled color.
	/// </summary>
	private Color enabledColor = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// The game manager.
	/// </summary>
	private GameManagerScript gameManager;

	/// <summary>
	/// The partial hide timeout.
	/// </summary>
	private float partialHideTimeout = 1f;

	/// <summary>
	/// The back rect.
	/// </summary>
	private Rect backRect;

	/// <summary>
	/// The barracks renderer.
	/// </summary>
	private GameObject barracksRenderer;

	/// <summary>
	/// The mode.
	/// </summary>
	private EndLevelMode mode;

	#endregion

	#region MonoBehaviour implementation

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() {
		gameManager = GameManagerScript.getGameManager();
	}

	#endregion

	#region implenetment

	/// <summary>
	/// Inits the controls.
	/// </summary>
	/// <param name="reason">Reason.</param>
	/// <param name="activeMedals">Active medals.</param>
	/// <param name="mapName">Map name.</param>
	/// <param name="score">Score.</param>
	/// <param name="time">Time.</param>
	/// <param name="endMode">End mode.</param>
	/// <param name="score2">Score2.</param>
	/// <param name="player1Name">Player1 name.</param>
	/// <param name="player2Name">Player2 name.</param>
	public void initControls(ShowReason reason,int activeMedals,string mapName,int score,float time,EndLevelMode endMode,
	                         int score2 = 0, string player1Name = "", string player2Name = "") {

		this.mode = endMode;

		gameManager = GameManagerScript.getGameManager();

		if (gameManager.getCurrentFraction() == BelongTo.ALIES) {
			medalNormalTxt = medalsNormalAliesTxt;
			medalFadedTxt = medalsFadedAliesTxt;
		} else {
			medalNormalTxt = medalsNormalAxisTxt;
			medalFadedTxt = medalsFadedAxisTxt;
		}

		defaultShowingSpeed = 1f;

		if (guiObjects != null) {
			guiObjects.Clear();
		}

		initBackgroundRect();

		if ((float)Screen.height / Screen.width < basisScaleHeight / basisScaleWidth) {
			calculateToScreenHeightScale(basisScaleHeight);
		} else {
			calculateToScreenWidthScale(basisScaleWidth);
		}

		float scaledHeight = twoButtonsHeight * Screen.height;
		float gridHeight = scaledHeight - 2f * topPadding * Screen.height;
		float txtButtonHeight = gridHeight / 2f;
		float buttonScale = (txtButtonHeight / replayTxt.height);
		twoButtonsWidth = buttonScale * replayTxt.width / Screen.width;
		buttonsSideMargin = 1f - 2f * twoButtonsWidth;

		firstColumnPosition = new Vector2(2f * buttonsSideMargin / 5f, twoButtonsY);
		float firstColumnWidth = twoButtonsWidth;

		leftButtonsMain = new ClickableImagesGrid(1, 2, firstColumnPosition, firstColumnWidth,
		                                     twoButtonsHeight,topPadding);
		leftButtonsMain.addButton(replayTxt, new ActionClickHandler(onReplay), true);

		if (reason == ShowReason.WON && endMode != EndLevelMode.MULTIPLAYER) {
			leftButtonsMain.addButton(nextLevelTxt, new ActionClickHandler(onNextLevel), true);
		}

		addRendererIfNeeded(leftButtonsMain);
		leftButtonsMain.setShowingSpeedFactor(defaultShowingSpeed);
		addClickable(leftButtonsMain);

		secondColumnPosition = new Vector2(3f * buttonsSideMargin / 5f + twoButtonsWidth, twoButtonsY);
		float secondColumnWidth = twoButtonsWidth;

		rightButtonsMain = new ClickableImagesGrid(1, 2, secondColumnPosition, secondColumnWidth, 
		                                      twoButtonsHeight, topPadding);

		Debug.Log("End mode: " + endMode);

		if (endMode == EndLevelMode.CAMPAIGN) {
			rightButtonsMain.addButton(barracksTxt, new ActionClickHandler(onBarracks), true);
			rightButtonsMain.addButton(mapTxt, new ActionClickHandler(onMap), true);
		} else {
			rightButtonsMain.addButton(returnTxt, new ActionClickHandler(onBack), true);
		}

		rightButtonsMain.setShowingSpeedFactor(defaultShowingSpeed);

		addRendererIfNeeded(rightButtonsMain);

		addClickable(rightButtonsMain);

		float currentButtonScale = leftButtonsMain.getLastButtonScale();

		float leaderboardX = (secondColumnPosition.x + secondColumnWidth) * Screen.width - currentButtonScale * leaderboardsTxt.width;

		float leaderboardY = this.leaderboardY * Screen.height;

		leaderboardsButton = new ClickableImage(leaderboardsTxt, currentButtonScale, leaderboardX, leaderboardY, 
		                                        new ActionClickHandler(onLeaderboards), true);
		addRendererIfNeeded(leaderboardsButton);
		addClickable(leaderboardsButton);

		float medalsMargin = this.medalsMargin * Screen.height;

		float medalsX = (2f * leaderboardX + leaderboardsButton.getWidth()) / 2f 
			- currentButtonScale * medalsTxt.width / 2f ;

		float medalsY = leaderboardY + medalsMargin + leaderboardsButton.getHeight();

		medalsButton = new ClickableImage(medalsTxt, currentButtonScale, medalsX, medalsY,
		                                        null, true);

		if (reason == ShowReason.WON) {
			addRendererIfNeeded(medalsButton);
		}

		medalsPosition = new Vector2(leaderboardX / Screen.width, (medalsY + medalsButton.getHeight()) / Screen.height);

		float mgHeight = (secondColumnPosition.y * Screen.height - medalsPosition.y * Screen.height) / Screen.height;

		medalsGrid = new ClickableImagesGrid(3, 1, medalsPosition, leaderboardsButton.getWidth() / Screen.width, mgHeight,0f);

		int i = 0;
		for (i = 0; i < 3; i++) {
			if (i < activeMedals) {
				medalsGrid.addButton(medalNormalTxt[i],null, true);
			} else {
				medalsGrid.addButton(medalFadedTxt[i],null, true);
			}
		}

		if (reason == ShowReason.WON) {
			addRendererIfNeeded(medalsGrid);
		}

		float backWidth = Screen.width - 2f 
			* (firstColumnPosition.x * Screen.width + 2f * medalsMargin);

		float backHeight = Screen.height - (leaderboardY + leaderboardsButton.getHeight());

		backRect = new Rect(firstColumnPosition.x * Screen.width + 2f * medalsMargin,
		                    leaderboardY + leaderboardsButton.getHeight() / 2f,
		                    backWidth,
		                    backHeight);

		Vector2 msgPos = new Vector2((backRect.x + 4 * medalsMargin) / Screen.width,
		                             (backRect.y + 2 * medalsMargin) / Screen.height);

		float mw = 0.64f * backRect.width / Screen.width;
		float mh = 0.32f * backRect.height / Screen.height;
		string txt = " FAILED!";

		if (reason == ShowReason.WON) {
			if (endMode != EndLevelMode.MULTIPLAYER) {
				txt = " COMPLETED!";
			} else {
				txt = player1Name + ": " + score + "\n" + player2Name + ": " + score2;
			}
		}

		if (mode == EndLevelMode.AIRBORNE || mode == EndLevelMode.AIRSTRIKE) {
			txt = " SCORE: " +  score;
		}

		titleMessage = new SlideMessage(msgPos,mw,mh,mapName + txt, skin, false);
		addRendererIfNeeded(titleMessage);

		Vector2 sPos = new Vector2(msgPos.x, firstColumnPosition.y - mh);

		string msTxt = string.Empty;

		if (reason == ShowReason.WON && endMode != EndLevelMode.MULTIPLAYER) {
			msTxt = "SCORE: " + score + "\nTIME: " 
				+ gameManager.formatTimeString(time);
		} else if (reason == ShowReason.WON && endMode == EndLevelMode.MULTIPLAYER) {
			msTxt = "Good job!";
		} else if (reason == ShowReason.LOST_KILLE_ALIED) {
			msTxt = "YOU SHOULDN'T KILL YOUR SOLDIERS";
		} else if (reason == ShowReason.LOST_SHOTS) {
			msTxt = "YOU USED TOO MANY SHOTS";
		} else if (reason == ShowReason.LOST_TO_MANY_MISSED) {
			msTxt = "YOU MISSED TO MANY ENEMY UNITS";
		}

		statsMessage = new SlideMessage(sPos,mw,mh,msTxt, downSkin, false);
		addRendererIfNeeded(statsMessage);

		show();
		setAllShowingSpeed(defaultShowingSpeed);
	}

	/// <summary>
	/// Ons the leaderboards.
	/// </summary>
	private void onLeaderboards() {
		if (mode == EndLevelMode.CAMPAIGN) {
			OpenFeintManager.getInstance().openLeaderboardScoreFraction(
				gameManager.getCurrentFraction()
			);
		} else if (mode == EndLevelMode.AIRBORNE) {
			OpenFeintManager.getInstance().openLeaderboardAirborne();
		} else if (mode == EndLevelMode.AIRSTRIKE) {
			OpenFeintManager.getInstance().openLeaderboardAirstrike();
        }
	}

	/// <summary>
	/// Shows the end level options.
	/// </summary>
	public void showEndLevelOptions() {
		leftButtonsMain.show(ShowDirection.RIGHT, true);
		rightButtonsMain.show(ShowDirection.LEFT, true);
	}

	/// <summary>
	/// Ons the next level.
	/// </summary>
	private void onNextLevel() {
		hidePartial();
		StartCoroutine(onLevelCompleted());
	}

	/// <summary>
	/// Ons the back.
	/// </summary>
	private void onBack() {
		hidePartial();
		StartCoroutine(onGoBack());
	}

	/// <summary>
	/// Ons the go back.
	/// </summary>
	/// <returns>The go back.</returns>
	System.Collections.IEnumerator onGoBack() {
		
		yield return new WaitForSeconds(partialHideTimeout);
		
		RaldaraCameraControl camera = getCamera();
		camera.returnToMainMenu();
	}

	/// <summary>
	/// Ons the level completed.
	/// </summary>
	/// <returns>The level completed.</returns>
	private IEnumerator onLevelCompleted() {

		yield return new WaitForSeconds(partialHideTimeout);

		RaldaraCameraControl camera = getCamera();
		camera.onLevelCompleted();
	}

	/// <summary>
	/// Ons the show map.
	/// </summary>
	/// <returns>The show map.</returns>
	private IEnumerator onShowMap() {
		
		yield return new WaitForSeconds(partialHideTimeout);
		
		RaldaraCameraControl camera = getCamera();
		camera.onReturnToMap();
	}

	/// <summary>
	/// Ons the replay.
	/// </summary>
	private void onReplay() {
		RaldaraCameraControl camera = getCamera();
		camera.restartLevel();
		hideAndDestroy();
	}

	/// <summary>
	/// Hides the and destroy.
	/// </summary>
	private void hideAndDestroy() {
		hide();
		Destroy(gameObject,3f);
	}

	/// <summary>
	/// Gets the camera.
	/// </summary>
	/// <returns>The camera.</returns>
	private RaldaraCameraControl getCamera() {
		GameObject cameraObject = GameObject.Find("Main Camera");
		return cameraObject.GetComponent<RaldaraCameraControl>();
	}

	/// <summary>
	/// Ons the barracks.
	/// </summary>
	private void onBarracks() {
		hide();

		if (barracksRenderer == null) {
			barracksRenderer = gameManager.getBarracksRenderer();
		}

		BarracksRenderer br = barracksRenderer.GetComponent<BarracksRenderer>();
		br.initControls(this);
		br.show();
	}

	/// <summary>
	/// Ons the map.
	/// </summary>
	private void onMap() {
		hidePartial();
		StartCoroutine(onShowMap());
    }

	/// <summary>
	/// Ons the GUI.
	/// </summary>
	private void OnGUI() {
		drawBackground();
		renderGUIObjects();
	}

	#endregion
	
	#region implemented abstract members of GUIComplexScreen

	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void show() {
		leaderboardsButton.show(ShowDirection.STAY, true);
		medalsButton.show(ShowDirection.STAY, true);
		medalsGrid.show(ShowDirection.LEFT, true);
		titleMessage.show(ShowDirection.RIGHT, true);
		statsMessage.show(ShowDirection.RIGHT, true);
		showEndLevelOptions();
		inited = true;
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void hide() {
		isShown = false;
		inited = false;
		hidePartial();
	}

	#endregion

	#region override members

	/// <summary>
	/// Hides the partial.
	/// </summary>
	protected void hidePartial() {
		leftButtonsMain.hide(ShowDirection.LEFT, true);
		rightButtonsMain.hide(ShowDirection.RIGHT, true);

		if (statsMessage != null) {
			statsMessage.hide(ShowDirection.LEFT, true);
		}

		titleMessage.hide(ShowDirection.LEFT, true);
		medalsGrid.hide(ShowDirection.RIGHT, true);
		medalsButton.hide(ShowDirection.RIGHT, true);
		leaderboardsButton.hide(ShowDirection.RIGHT, true);
	}

	#endregion

	#region MonoBehaviour implementation

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){
		animateGUIObjects();
		checkClickablePressed();
		if(currentAlpha < 1f && inited && !isShown){
			currentAlpha += Time.deltaTime*fadeSpeed;
		}else if(currentAlpha > 0f && !inited && !isShown){
			currentAlpha -= Time.deltaTime*fadeSpeed;
			if(currentAlpha < 0f){
				currentAlpha = 0f;
				inited = false;
				isShown = false;
			}
		}else if(inited){
			currentAlpha = 1f;
			isShown = true;
		}
	}

	/// <summary>
	/// Draws the alpha texture.
	/// </summary>
	protected void drawAlphaTexture(){
		
		if(currentAlpha < 1f){
			
			GUI.color = new Color(1f,1f,1f,currentAlpha);
		}else{
			GUI.color = enabledColor;
		}
		
		GUI.DrawTexture(backgroundRect,backgroundTexture);
		GUI.DrawTexture(backRect, secondBackground);
		GUI.color = enabledColor;
	}

	/// <summary>
	/// Draws the background.
	/// </summary>
	protected override void drawBackground(){
		drawAlphaTexture();
	}

	#endregion
}
