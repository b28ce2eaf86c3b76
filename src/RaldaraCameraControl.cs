/*
 * Runs the camera and in-level HUD for one battle. A CameraState value chooses in LateUpdate where
 * the camera eases to: the placed start view, the player, a flying weapon, or a wide view of
 * still-moving rigidbodies. Update routes escape, GUI clicks and throw input, then moves between
 * states. OnGUI watches the GameEngine for win or loss and opens the end screen once, guarded by
 * the levelCompleted latch. Start must run in order: getPlayMode, then initialSets, whose
 * initScene spawns players and fetches gameEngine before initTopControls and initRemainingRenderer
 * read it. Shared state such as shotsNumber, moveCamera and canMakeNextThrow ties throws, ammo and
 * camera movement together.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
public class RaldaraCameraControl : GUIComplexScreen
{
    /// <summary>
    /// LateUpdate picks the camera movement from these values. SHOW_TARGET and SLOW_BACK_TO_TARGET
    /// both ease back to initialCameraPosition, only at different speeds. FREE has no LateUpdate
    /// branch, so in that state the camera moves only through the free-mode lerp in Update.
    /// </summary>
    public enum CameraState
    {
        SHOW_TARGET = 0,
        SLOW_BACK_TO_TARGET = 1,
        APPROACHING_PLAYER = 2,
        CHECKING_GO_BACK = 3,
        FREE = 4,
        FOLLOW_WEAPON = 5
    }

    /// <summary>
    /// World units per pixel of drag in handleMoveCamera. Dragging 100 px to the left moves the
    /// target 100 * 0.01 = 1 unit toward +x.
    /// </summary>
    public float cameraSpeed = 0.01f;
    /// <summary>
    /// Vector2.zero serves as the "no drag in progress" marker, so a touch landing exactly on pixel
    /// (0,0) reads as no drag.
    /// </summary>
    private Vector2 prevPos = Vector2.zero;
    
    /// <summary>
    /// Clamp limits for the free-mode camera target. moveMaxX is also the x beyond which a followed
    /// weapon stops being tracked.
    /// </summary>
    public float moveMinX = -85f;	
    public float moveMaxX = 100f;	
    public float moveMinY = -12.0f;	
    public float moveMaxY = -4.0f;
    /// <summary>
    /// Offsets of the most recent drag sample, already scaled by cameraSpeed.
    /// </summary>
    private float prevXDelta;
    private float prevYDelta;
	
    /// <summary>
    /// moveDestPosition is the target of the free-mode lerp in Update. initialMovePosition is the
    /// camera position taken at the previous drag sample.
    /// </summary>
    private Vector3 moveDestPosition;
    private Vector3 initialMovePosition;
	
    private Transform thisTransform;
    /// <summary>
    /// True while the HUD is in view mode. It blocks throw input and throw GUI drawing and enables
    /// free camera movement.
    /// </summary>
    protected bool moveCamera;
    protected ThrowControl[] throwControl;
    protected GameObject[] playerObject; 
    
    /// <summary>
    /// Sizes the arrays built in initArrays.
    /// </summary>
    protected int maxPlayersNumber = 2;
	
    //show player
    protected Vector3 playerShowDelta = new Vector3(5f, 2f, -10f);
    /// <summary>
    /// Direction and minimum distance used by checkGoBack to frame the moving bodies.
    /// </summary>
    protected Vector3 sceneShowDelta = new Vector3(5f, 2f, -15f);
    /// <summary>
    /// Replaced by the spawned shooter's weaponShowDelta in updateThrowControlAndPlayer.
    /// </summary>
    protected Vector3 weaponShowDelta = new Vector3(5f, -5f, -12f);
    protected float lerpSpeed = 1f;
    protected float showTargetLerpSpeed = 0.8f;
    protected float slowBackSpeed = 0.8f;
    /// <summary>
    /// Seconds spent in SLOW_BACK_TO_TARGET before the state switches itself to APPROACHING_PLAYER.
    /// </summary>
    protected float slowBackTimeout = 3.2f;
    protected float weaponLerpSpeed = 3.0f;
    /// <summary>
    /// Rigidbodies at or below both speeds count as at rest in canGoBack.
    /// </summary>
    private float maxAllowedVelocity = .2f;
    private float maxAllowedAngularVelocity = 0.2f;
    /// <summary>
    /// Interval in seconds between rest checks in checkGoBack. This is not the frame
    /// Time.deltaTime.
    /// </summary>
    private float deltaTime = 0.5f;
    /// <summary>
    /// Seconds after which CHECKING_GO_BACK returns to the player even if bodies are still moving.
    /// </summary>
    private float maxShowTime = 8f;
    /// <summary>
    /// These start as fractions of the screen. initialSets multiplies them by the screen size in
    /// place, turning them into pixels.
    /// </summary>
    private float buttonWidth = 0.3f;
    private float buttonHeight = 0.1f;
    private float defMargin = 0.01f;
    protected Transform followedWeapon;
    protected Vector3 tempPos;
    protected GameEngine gameEngine;
    /// <summary>
    /// Snapshot of scene rigidbodies taken by updateRigidbodies. Entries can turn null once their
    /// objects are destroyed, which is why canGoBack checks them.
    /// </summary>
    protected ArrayList allRigidbodies;
    /// <summary>
    /// Time reference for both the SHOW_TARGET timeout and the CHECKING_GO_BACK checks.
    /// </summary>
    protected float startCheckTime;
    protected MultiResSkin inGameSkin;
    protected MultiResSkin killedSkin;
    protected MultiResSkin controlsSkin;
    private GUISkin inGameCurrentSkin;
    private Rect moveCameraRect;
    private Rect restartLevelRect;
    private Rect killedRect;
    private float cameraSceneDistance = 20f;
    /// <summary>
    /// Target of handleCheckingGoBack, recomputed by each rest check.
    /// </summary>
    private Vector3 showScenePos = Vector3.zero;
    /// <summary>
    /// Latch that makes OnGUI's end-of-level handling run only once. initScene clears it on
    /// restart.
    /// </summary>
    private bool levelCompleted;
    protected GameManagerScript gameManager;
    public AudioClip victorySound;
    public AudioClip startSound;
    /// <summary>
    /// Camera pose as placed in the scene, taken before showTargetApproachModifier is added. Both
    /// SHOW_TARGET and SLOW_BACK_TO_TARGET ease back to it.
    /// </summary>
    private Vector3 initialCameraPosition;
    public string levelTitle;
    public string date;
    protected SlideMessage levelTitleRenderer;
    public int levelId;
    /// <summary>
    /// Seconds spent in SHOW_TARGET before the camera heads to the player without any tap.
    /// </summary>
    protected float initialCameraTimeout = 5f;
    /// <summary>
    /// Added once at start, so the camera begins displaced and drifts back onto
    /// initialCameraPosition.
    /// </summary>
    public Vector3 showTargetApproachModifier = new Vector3(0f, 0f, -10f);
    /// <summary>
    /// True when levelId is below the last index of the current fraction's levels. With 10 levels,
    /// levelId 9 gives false.
    /// </summary>
    private bool hasNextLevel;
    /// <summary>
    /// Set by loadLevel. From then on OnGUI only draws the loading label.
    /// </summary>
    private bool loading;
    protected SlideMessage activeMessage;
    protected float firstShowTitleDelay = 2f;
    public string firstMessageHint = "Now you are in a shoot mode.\nDrag your finger in some direction to shoot.";
		
    //gui rendering
    protected Texture lorneteTxt;
    protected Texture optionsTxt;
    protected Texture[] weaponsTexts;
    protected TopControlsRenderer topOptionsRenderer;
    protected AmmoCounter ammoCounter;
    protected float messageTopMargin;
    protected OptionsRenderer options;
    protected SlideMessage killedInfo;
    private float maxSpeedWeapon = 10f;
	
    /// <summary>
    /// Selects which player the APPROACHING_PLAYER lerp aims at. This class never assigns it, so it
    /// stays 0 unless a subclass sets it.
    /// </summary>
    protected int currentPlayerIndex;
    /// <summary>
    /// Throws made in the current attempt. Remaining throws are getAllowedThrows() minus this
    /// value, and heal lowers it.
    /// </summary>
    protected int shotsNumber;
    protected Rect throwsRectangle;
    protected RemainingThrowsRender remainingThrowsRender;
    protected Texture remainingThrowsTexture;
    /// <summary>
    /// Elapsed time since startCheckTime at which checkGoBack runs its next rest check. Each check
    /// advances it by deltaTime.
    /// </summary>
    protected float nextCheckTime;
	
    protected CameraZoomPinch pinchZoomHandler;
    protected ClickableImage prisonersFreeImage;
    protected CameraState currentState;
	
    //throw controls
    protected GameObject[] throwControlPrefab;
    /// <summary>
    /// Read from getPlayMode in Start. It decides whether a second player and throw control are
    /// spawned.
    /// </summary>
    protected PlayMode currentPlaymode;
	
    protected GameObject endLevelRenderer;
    protected GameObject selectWeaponRender;
    protected GameObject barracksRenderer;
    /// <summary>
    /// Total points at level start or restart. The end screen score is total points minus this
    /// value.
    /// </summary>
    protected int startScore;
    protected int prefWeaponId;
	
    protected float startTime;
    /// <summary>
    /// Spawn pose of each player, recorded the first time it is spawned. Vector3.zero means not yet
    /// recorded. Both arrays are fixed at two entries in Awake.
    /// </summary>
    protected Vector3[] initialPlayerPosition;
    protected Quaternion[] initialPlayerRotation;
    /// <summary>
    /// Cleared after a throw and set again whenever APPROACHING_PLAYER is entered, so only one
    /// throw is possible per return to the player.
    /// </summary>
    protected bool canMakeNextThrow;
    protected float endLevelTimeout = 2.0f;
    protected bool needToShowInitialInfo = true;
    
    /// <summary>
    /// Scales every camera offset. updateDistance eases it toward destDistanceModifier. initialSets
    /// scales the min and max by the starting value, so a start of 1.5 gives the range 0.75 to 3.
    /// </summary>
    public float levelDistanceModifier = 1f;
    public float minLevelDistanceModifier = 0.5f;
    public float maxLevelDistanceModifier = 2f;
    
    /// <summary>
    /// Target that levelDistanceModifier eases toward. It is set equal to levelDistanceModifier at
    /// start.
    /// </summary>
    public float destDistanceModifier = 1f;
    public bool limitedAmmo = true;
    /// <summary>
    /// Rate factor for the easing in updateDistance.
    /// </summary>
    protected float pinchSpeed = 8f;
    /// <summary>
    /// -1 means no free-mode depth has been captured yet. The first switch to view mode stores the
    /// camera z, and free mode then uses z = freeModeZValue * levelDistanceModifier, so -20 with
    /// 1.5 gives -30.
    /// </summary>
    protected float freeModeZValue = -1f;
    
    void Awake()
    {
        // The arrays must exist before Start, because initScene writes into them.
        initArrays();
        initialPlayerPosition = new Vector3[2];
        initialPlayerRotation = new Quaternion[2];
        // The pinch handler is given this camera control so it can act on it.
        pinchZoomHandler = new CameraZoomPinch(this);
    }
	
    protected void initArrays()
    {
        throwControl = new ThrowControl[maxPlayersNumber];
        playerObject = new GameObject[maxPlayersNumber];
        throwControlPrefab = new GameObject[maxPlayersNumber];
    }
	
    // Use this for initialization
    void Start () 
    {
        // currentPlaymode has to be set before initialSets, because initScene reads it to decide
        // whether to spawn player 2.
        currentPlaymode = getPlayMode();
        initialSets();
    }

    protected void playLostSound()
    {
        // The lost sound plays only when sound is enabled and an AudioSource is attached.
        if (gameManager.shouldPlaySound() && audio != null)
        {
            audio.clip = gameManager.lostSound;
            audio.Play();
        }		
    }

    /// <summary>
    /// Brings the kill counter, top bar and ammo widgets back, for example after an overlay screen
    /// has hidden them.
    /// </summary>
    public override void show()
    {
        killedInfo.show(ShowDirection.LEFT);
        topOptionsRenderer.show(ShowDirection.DOWN);
        showAmmoCounter();
    }

    public override void hide()
    {
        // Each element is checked for null and shown state, so only visible, created widgets are
        // slid out.
        if (options != null && options.isShown())
        {
            options.hide(ShowDirection.UP);
        }
        if (topOptionsRenderer != null && topOptionsRenderer.isShown())
        {
            topOptionsRenderer.hide(ShowDirection.UP);
        }
        if (activeMessage != null && activeMessage.isShown())
        {
            activeMessage.hide(ShowDirection.LEFT);
        }
        if (killedInfo != null && killedInfo.isShown())
        {
            killedInfo.hide(ShowDirection.RIGHT);
        }
        hideAmmoCounter();
    }
	
    protected virtual PlayMode getPlayMode()
    {
        return PlayMode.SINGLE_PLAYER;
    }

    /**
     * initialSets
     * 
     * method which sets all dependecies   
	 */
    protected void initialSets()
    {
        // Requires a scene object named GameManager carrying GameManagerScript. Most of the
        // textures and skins below come from it.
        gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
        gameManager.setPrevBattleId( levelId );
        lorneteTxt = gameManager.lorneteTxt;
        optionsTxt = gameManager.optionsTxt;
		
        weaponsTexts = gameManager.weaponsTexts;
		
        controlsSkin =  gameManager.controlsInGameSKin;
        killedSkin = gameManager.killedInfoSkin;
        inGameSkin = gameManager.inGameSkin;

        // Level ids are zero-based within the current fraction.
        hasNextLevel = levelId < gameManager.getLevelNumberForCurrentFraction() - 1;

        levelTitleRenderer = new SlideMessage(new Vector2(0f,0f) ,1f,1f,levelTitle+"\n"+date, inGameSkin);
        levelTitleRenderer.setWithShadow(true);
        // initScene must run before initTopControls, because initRemainingRenderer reads
        // gameEngine, which initScene fetches.
        initScene();
        buttonWidth *= Screen.width;
        buttonHeight *= Screen.height;
        defMargin *= Screen.width;
        float advertMargin = gameManager.hasAdvert?gameManager.advertMargin * Screen.height:0;
        // Three rects in pixels: a button at the bottom-left, one at the bottom-right, and a
        // two-thirds-width box at the top-right.
        moveCameraRect = new Rect (0f, Screen.height - buttonHeight, buttonWidth, buttonHeight);
        restartLevelRect =  new Rect ( Screen.width - buttonWidth, Screen.height - buttonHeight, buttonWidth , buttonHeight);
        killedRect = new Rect(Screen.width - 2 * buttonWidth / 3f, 0 , 2 * buttonWidth / 3f, buttonHeight);
        inGameCurrentSkin = inGameSkin.getGUISkinForScreenWidth(Screen.width);
        // The placed pose is recorded first; the camera is then pushed away by
        // showTargetApproachModifier and drifts back in SHOW_TARGET.
        initialCameraPosition = transform.position;
        transform.position += showTargetApproachModifier;
        initTopControls();
        // Top margin for hints, as a fraction of screen height, so hints sit just below the top
        // bar.
        messageTopMargin = topOptionsRenderer.getHeight()/Screen.height;
        initOptions();
        float killedInfoW = 0.27f;
        // Keeps the box at 0.382 of its width in pixels. On 960x640 this gives 0.382 * 0.27 * 960
        // / 640 ≈ 0.155 of the height.
        float killedInfoH = 0.382f * killedInfoW * Screen.width / Screen.height;
        Debug.Log(" H is: " + killedInfoH);
        killedInfo = new SlideMessage(new Vector2(1f - killedInfoW, 1f - killedInfoH), killedInfoW, killedInfoH, getCurrentMessage(), killedSkin);

        addRendererIfNeeded(killedInfo);
        // Baseline for the points scored in this attempt.
        startScore = (int)gameManager.getTotalPoints();
        startTime = Time.time;
        gameManager.playLevelMusic(Application.loadedLevel);
        addRendererIfNeeded(levelTitleRenderer);
        // The title appears after the delay only if the camera is still showing the target.
        StartCoroutine(showInitialTitle(firstShowTitleDelay));
        initInAppPurchases();
        // The first rest check happens deltaTime seconds after a throw check starts.
        nextCheckTime = deltaTime;
        destDistanceModifier = levelDistanceModifier;
        minLevelDistanceModifier *= levelDistanceModifier;
        maxLevelDistanceModifier *= levelDistanceModifier;
	
        // Images are sized against a 960 px wide layout, so a 1920 px screen gives a scale of 2.
        float bScale = Screen.width/960f;
	
        Texture bTxt = gameManager.getPrisonersImage();
        float bH = getScaledSize(bTxt.height, bScale);
        // Centres the image vertically; the horizontal centre comes from
        // getCenterScaledPosForImage.
        float bY = Screen.height/2f - bH/2f;
	
        float bX = getCenterScaledPosForImage(bTxt, bScale);
        prisonersFreeImage = new ClickableImage(bTxt, bScale, bX, bY);
       	
        addRendererIfNeeded(prisonersFreeImage);
    }

    protected void showPrisonersImage()
    {
        // The prisoners image stays on screen for three seconds, after which the coroutine hides
        // it.
        prisonersFreeImage.show(ShowDirection.STAY);
        StartCoroutine( hidePrisoners(3f));
    }

    private IEnumerator hidePrisoners(float delay)
    {
        yield return new WaitForSeconds(delay);
        prisonersFreeImage.hide(ShowDirection.STAY, true);
    }

    protected void initInAppPurchases()
    {
        if (gameManager.hasInAppPurchases)
        {
            gameManager.initInAppPurchases();
        }
    }
	
    protected IEnumerator showInitialTitle(float t)
    {
        yield return new WaitForSeconds(t);
        // Skipped if the player has already tapped or timed out of SHOW_TARGET during the delay.
        if (currentState == CameraState.SHOW_TARGET)
        {
            levelTitleRenderer.show(ShowDirection.STAY);
        }
    }

    /**
     * initTopControls
     * 
     * initializes top controls ( options rendering )
     */
    protected virtual void initTopControls()
    {
        // Each top button label maps to a click handler. The renderer is both drawn and checked
        // for clicks.
        topOptionsRenderer = new TopControlsRenderer(lorneteTxt, optionsTxt, weaponsTexts);
        topOptionsRenderer.addRendererAction("OPTIONS", new ActionClickHandler(onShowOptions));
        topOptionsRenderer.addRendererAction("VIEW", new ActionClickHandler(onViewSwitch));
        addRendererIfNeeded(topOptionsRenderer);
        addClickable(topOptionsRenderer);

        WeaponShopData currentWeapon = gameManager.getCurrentWeapon();
        float ammoMargin = topOptionsRenderer.getDefMargin();
        // Places the ammo counter at the bottom of the screen, in a strip as tall as the top bar.
        float ammoY = Screen.height - topOptionsRenderer.getHeight();
        ammoCounter = new AmmoCounter(gameManager.getAmmoSkin(),
                                      currentWeapon.ammoTexture,
                                      topOptionsRenderer.getScale(),
                                      ammoMargin,
                                      ammoY,
                                      currentWeapon.getOwnedNumber(),
                                      new ActionClickHandler(onChangeWeapon)
                                      );
        addClickable(ammoCounter);
        addRendererIfNeeded(ammoCounter);
        ammoCounter.setShowingSpeedFactor(0.2f);
        // Must run after the ammo counter exists, because it is positioned to the right of it.
        initRemainingRenderer();
		
    }

    /**
     * initRemainingRenderer
     * 
     * initializes remaining throws renderer ( renders a number near the throw )
     * 
	 */
    protected void initRemainingRenderer()
    {
        remainingThrowsTexture = gameManager.remainingThrowsTexture;
        // Sets the inherited scale field for a 960 px wide layout; it is used below.
        calculateToScreenWidthScale(960f);
        float x = ammoCounter != null ?ammoCounter.getXLocation() + ammoCounter.getWidth() : 0;
        float xr = x + defMargin;
        // Centres the texture vertically within the ammo counter: y + (h - scaledTextureHeight) /
        // 2. A counter at y 580 with height 60 and a 40 px texture at scale 1 gives 590. Without a
        // counter it sits at the bottom edge.
        float yr = ammoCounter != null ? ammoCounter.getYLocation()  + (ammoCounter.getHeight() - scale * remainingThrowsTexture.height)/2 : Screen.height - scale * remainingThrowsTexture.height;
        remainingThrowsRender = new RemainingThrowsRender(remainingThrowsTexture, scale, xr, yr, gameEngine.getAllowedThrows(), gameEngine.getRemainingThrows());
        addRendererIfNeeded(remainingThrowsRender);
		
    }

    /**
     * initOptions
     * 
     * initializes options rendering. actions are handled here as well
     * */
    protected virtual void initOptions()
    { 
        // The options menu holds five actions, each wired to one handler below.
        options = new OptionsRenderer(inGameSkin, "OPTIONS", 1, 5, 0.1f, 0.25f, 0.02f);
        options.addRendererAction("USE WEAPON", new ActionClickHandler(onChangeWeapon));
        options.addRendererAction("BARRACKS", new ActionClickHandler(onBarracks));
        options.addRendererAction("RESTART LEVEL",new ActionClickHandler(restartLevelWithHide));
        options.addRendererAction("RETURN TO MAP",new ActionClickHandler(onReturnToMap));
        options.addRendererAction("BACK TO GAME", new ActionClickHandler(onBackToGame));
        addRendererIfNeeded(options);
    }

    protected void onBarracks()
    {
        // The HUD is hidden first. The barracks renderer is fetched from gameManager only once and
        // reused; setBarracksRenderer can replace it.
        hide();
        if (barracksRenderer == null)
        {
            barracksRenderer = gameManager.getBarracksRenderer();
        }
        BarracksRenderer renderer = barracksRenderer.GetComponent<BarracksRenderer>();
        renderer.initControls(this); 
        renderer.show();
    }

    protected void onChangeWeapon()
    {
        // The current weapon id is recorded before selection, so onWeaponChanged can tell whether
        // the choice actually changed. The old selector is destroyed each time and a fresh one is
        // created.
        prefWeaponId = gameManager.getCurrentWeapon().id;
        if (selectWeaponRender != null) 
        {
            Destroy(selectWeaponRender);
        }
        selectWeaponRender = gameManager.getSelectWeaponRenderer();
        SelectWeaponRenderer currentRenderer = selectWeaponRender.GetComponent<SelectWeaponRenderer>();
        currentRenderer.initControls(this);
		
        currentRenderer.show();
        hide();
    }

    /**
     * handles weapon change callback. weapon change is handled in SelectWeaponMenu and then handled here
     */
    public void onWeaponChanged()
    {
        WeaponShopData currentWeapon = gameManager.getCurrentWeapon();
        // Players are respawned only when the weapon id differs. Respawning rebuilds each shooter
        // and throw control for the new weapon. The ammo count is refreshed in every case.
        if (prefWeaponId != gameManager.getCurrentWeapon().id)
        {
            updateThrowControlAndPlayer(0, "Player");
            if (currentPlaymode == PlayMode.MULTIPLAYER_ONE_SCREEN)
            {
                updateThrowControlAndPlayer(1, "Player2");
            }
            if (ammoCounter != null)
            {
                ammoCounter.updateAmmoImage(currentWeapon.ammoTexture);
            }
        }
        updateCurrentAmmoInfo();
    }

    private void  updateCurrentAmmoInfo()
    {
        if (ammoCounter != null) 
        {
            WeaponShopData currentWeapon = gameManager.getCurrentWeapon();
            ammoCounter.updateAmmo(currentWeapon.getOwnedNumber());
        }
    }

    /**
     * restartLevelWithHide
     * 
     * callback, which is called when player hits restart level button
     * 
	 */
    protected void restartLevelWithHide()
    {
        // Slides the HUD out before resetting; restartLevel itself does not bring it back.
        hide();
        restartLevel();
    }
	
    protected void onBackToGame()
    {
        options.hide(ShowDirection.UP, false);
    }
	
	
    public void onReturnToMap()
    {
        loadLevel(gameManager.getMapLevelIdForCurrentFraction());
    }

    /**
     * shows options ( called when options btn hit )
	 */
    protected void onShowOptions()
    {
        options.show(ShowDirection.DOWN);
    }

    /**
     * handles whether to switch to shoot mode or to switch to view mode
     */
    private void onViewSwitch()
    {
        // Toggles between shoot and view mode. Entering shoot mode sends the camera back to the
        // player and rearms the throw. Entering view mode freezes the target at the current
        // position so the camera does not jump.
        topOptionsRenderer.switchMode();
        ViewMode newMode = topOptionsRenderer.getCurrentViewMode();
		
        moveCamera = (newMode == ViewMode.VIEW);
        showHint(getMessageForMode(newMode), 5f, false);
        if (!moveCamera)
        {
            setCurrentState(CameraState.APPROACHING_PLAYER);
        }
        else
        {
            if (freeModeZValue == -1f)
            {
                freeModeZValue = transform.position.z;
            }	
            moveDestPosition = transform.position;
        } 			
    }
    /**
     * sets current camera state
     */
    public void setCurrentState( CameraState state)
    {
        // Every entry into APPROACHING_PLAYER reruns the ammo check, refreshes the counter and
        // allows one more throw. Entering SLOW_BACK_TO_TARGET starts the timer that later switches
        // to APPROACHING_PLAYER. followObject, showPlayer and handleMoveCamera assign currentState
        // directly, so they skip these side effects.
        currentState = state;
        if (currentState == CameraState.APPROACHING_PLAYER)
        {
            handleAmmoNumberCheck();
            updateCurrentAmmoInfo();
            canMakeNextThrow = true;
        }
        else if (currentState == CameraState.SLOW_BACK_TO_TARGET)
        {
            StartCoroutine(approachTimedPlayer(slowBackTimeout));
        }
    }

    /**
     * sets camera state to approaching player with the given delay
     */
    private IEnumerator approachTimedPlayer(float timeout)
    {
        yield return new WaitForSeconds(timeout);
        setCurrentState(CameraState.APPROACHING_PLAYER);
        // Restores the HUD if it was hidden during the throw.
        if (topOptionsRenderer.isHidden())
        {
            topOptionsRenderer.show(ShowDirection.DOWN);
            showAmmoCounter();
        }
    }

    /**
     * returns message according to the current mode ( camera or shoot )
     */
    private string getMessageForMode( ViewMode mode )
    {
        if (mode == ViewMode.SHOOT)
        {
            return "Shoot mode active,\nSlide over the screen to kill the ENEMY.";
        }	
        return "Now you are in a view mode.\nDrag your finger to watch the battle field";
    }

    /**
     * heals the player by increasing remaining throws by h. 
     */
    public void heal(int h)
    {
        // h lowers the count of used shots, and h == -1 clears it. With 3 used, heal(2) leaves 1
        // and heal(5) clamps to 0. heal(-1) first gives 4, then resets to 0.
        shotsNumber -= h;
        if (shotsNumber < 0 || h == -1)
        {
            shotsNumber = 0;
        }
        updateRemainingShots(gameEngine.getAllowedThrows() - shotsNumber);
    }

    /**
     * liberates prisoners
     */
    public void liberatePrisoners()
    {
        gameEngine.liberatePrisoners();
        showPrisonersImage();
    }

    private void showHint(string hint, float time, bool fullScreen)
    {
        // The previous hint is removed from guiObjects, so only one hint is rendered at a time.
        // The new one slides in and hides itself after the given time.
        if (activeMessage != null && guiObjects.Contains(activeMessage))
        {
            guiObjects.Remove(activeMessage);
        }
        activeMessage = new SlideMessage(new Vector2(0f, messageTopMargin), 0.35f, 0.22f, hint, controlsSkin, fullScreen);
        activeMessage.showTimeouted(time, ShowDirection.RIGHT, ShowDirection.LEFT, this);
        addRendererIfNeeded(activeMessage);
    }
	
    /**
     * inits   playerIndex player with all throw controls according to the playerTag
     */
    public void updateThrowControlAndPlayer(int playerIndex, string playerTag)
    {
        // Finds the current object with the tag, records its pose the first time, destroys it,
        // then spawns the shooter prefab for the current weapon at the recorded pose.
        playerObject[playerIndex] = GameObject.FindGameObjectWithTag(playerTag);
        if (initialPlayerPosition[playerIndex] == Vector3.zero)
        {
            initialPlayerPosition[playerIndex] = playerObject[playerIndex].transform.position;
            initialPlayerRotation[playerIndex] = playerObject[playerIndex].transform.rotation;
        }
        Destroy(playerObject[playerIndex]);
        BelongTo playerfraction = gameManager.getCurrentFraction();
        if (currentPlaymode == PlayMode.MULTIPLAYER_ONE_SCREEN)
        {
            // In one-screen multiplayer, player 0 is always AXIS and player 1 ALIES, whatever the
            // current fraction is.
            playerfraction = (playerIndex == 0)?BelongTo.AXIS:BelongTo.ALIES;
        }
        GameObject playerPrefab = gameManager.getShooterPrefabForCurrentWeapon(playerfraction);
        GameObject player = (GameObject)Instantiate(playerPrefab, initialPlayerPosition[playerIndex], initialPlayerRotation[playerIndex]);
        player.name = "Player"+(playerIndex + 1)+"Soldier";
        player.tag = gameManager.getPlayerTag(playerIndex);
        WeaponShopData currentWeapon = gameManager.getCurrentWeapon();
        Shooter shooter = player.GetComponent<Shooter>();
        // The weapon shop values are scaled here: range 2 gives a throw force of 200, and power
        // 1.5 gives a weapon force of 1500.
        shooter.weaponThrowForce = 100f * currentWeapon.range;
        GenericWeapon weapon = shooter.grenadePrefab.GetComponent<GenericWeapon>();
        weapon.setForce(currentWeapon.power * 1000f);
        // The previous throw control is destroyed first, so only one exists per player.
        if (throwControlPrefab[playerIndex] != null) 
        {
            Destroy(throwControlPrefab[playerIndex]);
        }
        throwControlPrefab[playerIndex] = (GameObject)Instantiate(gameManager.getThrowControlPrefabForCurrentWeapon());	
        throwControlPrefab[playerIndex].name = "ThrowControl"+(playerIndex + 1);
        throwControl[playerIndex] = throwControlPrefab[playerIndex].GetComponent<ThrowControl>();
        throwControl[playerIndex].updatePlayer(player, playerIndex);
        throwControl[playerIndex].setCurrentPlayMode(currentPlaymode);
        playerObject[playerIndex] = player;
        // Camera offsets come from the spawned shooter. When two players are spawned, player 2's
        // call runs last, so its values are the ones kept.
        playerShowDelta = shooter.cameraLocationDelta;
        weaponShowDelta = shooter.weaponShowDelta;
    }

    public virtual void handleShootDone()
    {
        // Uses up one round of ammo and one throw, then refreshes the counter.
        gameManager.decreaseCurrentWeaponAmmo();
        shotsNumber ++;
        updateCurrentAmmoInfo();
    }

    /**
     * handleAmmoNumberCheck  handles whether player has more weapons of 
     * the given type. if no, the current weapon is changed to the
     * next available weapon and message is shown that the weapon is
     * changed. Hint for showNoMoreWeaponHint method is generated if
     * the player does not have any more weapons of all types
     */
    protected void handleAmmoNumberCheck()
    {
        // Runs only on levels with limited ammo and when the current weapon is empty. If
        // setNextAvailableWeapon returns false, the no-ammo hint is shown. If it returns true, the
        // switch hint is shown and onWeaponChanged respawns the players. prefWeaponId is recorded
        // first so that respawn sees a different id.
        if (levelHasLimitedAmmo() && !gameManager.hasMoreCurrentAmmo())
        {
            prefWeaponId = gameManager.getCurrentWeapon().id;
            bool noMoreWeapons = gameManager.setNextAvailableWeapon();
            if (!noMoreWeapons)
            {
                showNoMoreWeaponHint(false);
            }
            else
            {
                showHint("No more ammo,\nWeapon switched", 5f, false);
                onWeaponChanged();
            }
        }
    }

    /**
     * returns whether the ammo is limited on this level
     */
    public bool levelHasLimitedAmmo()
    {
        return limitedAmmo;
    }

    /**
     * shows that there is no ammo anymore
     */
    public virtual void showNoMoreWeaponHint(bool showToControls)
    {
        showHint("You don't have any more ammo\nVisit barracks to buy some", 7f, false);
        // The top bar and ammo widgets are forced visible, so the player can reach the barracks.
        topOptionsRenderer.show(ShowDirection.DOWN);
        showAmmoCounter();
    }

    protected virtual void initScene()
    {
        // Used both at start and by restartCurrentLevel.
        thisTransform = GetComponent<Transform>();
        updateThrowControlAndPlayer(0, "Player");
        if (currentPlaymode == PlayMode.MULTIPLAYER_ONE_SCREEN)
        {
            updateThrowControlAndPlayer(1, "Player2");
        }
        startCheckTime = Time.time;
        // SHOW_TARGET has no side effects in setCurrentState, so it is safe to set here before
        // gameEngine is fetched below.
        setCurrentState(CameraState.SHOW_TARGET); 
        levelCompleted = false;
        followedWeapon = null;
        // The GameEngine must sit on the same GameObject as this component.
        gameEngine = GetComponent<GameEngine>();

        // Takes a fresh snapshot, so restarts see the level's current bodies.
        updateRigidbodies();
        if (gameManager.shouldPlaySound() && audio != null) {
            audio.clip = startSound;
            audio.Play();
        }	
    }
	
    /**
     * updates all rigidbodies in the scene. used on level load and whenever needed
     */
    public void updateRigidbodies()
    {
        // Scans every GameObject in the scene once. Bodies created later are not included until
        // this is called again.
        object[] sceneObjects = FindSceneObjectsOfType(typeof(GameObject));
        allRigidbodies = new ArrayList();
        foreach (object item in sceneObjects)
        {
            GameObject sceneObject = (GameObject)item;
            if (sceneObject != null && sceneObject.rigidbody != null)
            {	
                allRigidbodies.Add(sceneObject.rigidbody);
            }
        }    	
    }

    /**
     * canGoBack
     * 
     * checks whether it is possible to go back to first position
     */
    private bool canGoBack(out Vector3 minPos, out Vector3 maxPos)
    {
        // Returns true when no rigidbody at y >= 0 moves faster than either threshold. Otherwise
        // it returns false, with minPos and maxPos set to the leftmost and rightmost such moving
        // bodies by x. Moving bodies at x = 4, -2 and 10 give minPos at -2 and maxPos at 10.
        // firstX stays true until the first moving body is found.
        bool firstX = true;
        float minX = 0f;
        float maxX = 0f;
        minPos = Vector3.zero;
        maxPos = Vector3.zero;
        for (int i = 0 ; i < allRigidbodies.Count; i++)
        {
            if (allRigidbodies[i] != null)
            {
                Rigidbody r = (Rigidbody)allRigidbodies[i];
                if (r != null)
                {
                    if (r.velocity.magnitude > maxAllowedVelocity || r.angularVelocity.magnitude > maxAllowedAngularVelocity){	
                        if (r.transform!= null)
                        {
                            // Bodies below y = 0 are ignored.
                            if (r.transform.position.y >= 0)
                            {
                                if (firstX && r.transform != null)
                                {
                                    minX = r.transform.position.x;
                                    minPos = r.transform.position;
                                    maxX = r.transform.position.x;
                                    maxPos = r.transform.position;
                                }
                                firstX = false;
                                if (r.transform != null)
                                {
                                    if (r.transform.position.x < minX)
                                    {
                                        minX = r.transform.position.x;
                                        minPos = r.transform.position;
                                    } else if (r.transform.position.x > maxX)
                                    {
                                        maxX = r.transform.position.x;
                                        maxPos = r.transform.position;
                                    }
                                }
                            }
                        }
                    }					
                }		
            }
        }
        return firstX;
    }

    protected void updateRemainingShots(int remainingShots)
    {
        // Writes the count to the engine and updates the on-screen gauge.
        gameEngine.updateRemainingThrows(remainingShots);
        if (remainingThrowsRender != null)
        {
            remainingThrowsRender.updateFactor(remainingShots);
        }
    }

    /**
     * restartLevel resets all data and restarts level
     */
    public void restartLevel()
    {
        // Resets the level in place, without reloading the scene. throwControl[1] is null-checked
        // because it exists only in one-screen multiplayer.
        restartCurrentLevel();
        needToShowInitialInfo = true;
        throwControl[0].resetState();
        if (throwControl[1] != null)
        {
            throwControl[1].resetState();
        }
        shotsNumber = 0;
        ViewMode currentMode = topOptionsRenderer.getCurrentViewMode();
        // A restart always returns to shoot mode.
        if (currentMode == ViewMode.VIEW)
        {
            topOptionsRenderer.switchMode();
        }
        moveCamera = false;
        // Read after the engine has reset, so the gauge shows a fresh allowance.
        updateRemainingShots(gameEngine.getRemainingThrows());	
        startScore = (int)gameManager.getTotalPoints();
        updateCurrentAmmoInfo();
    }
	
    /**
     * called when options 'return to main menu' is hit
     */
    public void returnToMainMenu()
    {
        loadLevel(gameManager.mainMenuLevelId);
    }
	
    /**
     * shows end screen after the given timeout
     */
    private IEnumerator showEndScreen( ShowReason reason, int medals, int score, float time, float timeout)
    {
        yield return new WaitForSeconds(timeout);
        displayEndScreen(reason, medals, score, time);
    }

    /**
     * call back which gets end level mode. can be overriden in subclasses to return challenge or campaign levels
     */
    protected virtual EndLevelMode getLevelType()
    {
        return EndLevelMode.CAMPAIGN;
    }

    /**
     * displayEndScreen
     * 
     * instantiates and shows end screen 
     */
    protected virtual void displayEndScreen(ShowReason reason, int medals, int score, float time)
    {
        // Any previous end screen is destroyed before a new one is created.
        if (endLevelRenderer != null)
        {
            Destroy(endLevelRenderer);
        }
        endLevelRenderer = gameManager.getEndLevelOptionsRenderer();
        
        LevelEndedRenderer renderer = endLevelRenderer.GetComponent<LevelEndedRenderer>();
        renderer.initControls(reason, medals, levelTitle, score, time, getLevelType(), 0, string.Empty, string.Empty);
		
        if ( ! topOptionsRenderer.isHidden())
        {
            topOptionsRenderer.hide(ShowDirection.UP);
        }	
        // Weapon data and records are stored at every end of level, won or lost.
        gameManager.storeWeaponsData();
        storeRecord(reason, medals, score, time);	
        gameManager.showAdvertIfNeeded();
    }
    /**
     * stores record to player properties. used in subclasses. e.g. endless mode
     */
    protected virtual void storeRecord(ShowReason reason, int medals, int score, float time)
    {
        
    }
	
    /**
     * called when level is completed
     */
    public void onLevelCompleted()
    {
        loadLevel(gameManager.getMapLevelIdForCurrentFraction());
    }

    /**
     * loads the given level
     */	
    protected void loadLevel(int lev)
    {
        // From here on, OnGUI draws only the loading label until the new scene replaces this one.
        loading = true;
        Application.LoadLevel(lev);	
    }

    /**
     * gets medals number for the current level
     * */
    private int getMedalsForLevel()
    {
        // No medals unless the engine reports the level completed.
        return gameEngine.isLevelCompleted()?gameEngine.getMedalsNumber(shotsNumber):0;
    }

    protected virtual string getCurrentMessage()
    {
        // For example "3 OF 5\n1200": enemies killed out of required, then total points.
        return string.Empty
            + gameEngine.getKilledEnemiesNumber() 
            + " OF " + gameEngine.enemiesToKill 
            + "\n"+gameManager.getTotalPoints();
    }
	
    public void setBarracksRenderer(GameObject barracks)
    {
        barracksRenderer = barracks;
    }
    /**
     * additionalRendererActive
     * 
     * called in update and handles whether any other renderer is active ( barracks, select weapon )
     * 
	 */
    protected bool additionalRendererActive()
    {
        // While the weapon selector or barracks reports active, Update skips camera and throw
        // handling.
        if (selectWeaponRender != null && selectWeaponRender.GetComponent<SelectWeaponRenderer>().isActive())
        {
            return true;
        }
        else if (barracksRenderer != null && barracksRenderer.GetComponent<BarracksRenderer>().isActive())
        {
            return true;
        }
        return false;
    }
    //gui controls, rendering etc.

    /**
     * OnGUI
     * 
     * hanldes whether the end screen is shown
     * renders gui and gui controls
	 */
    void OnGUI()
    {
        // Checks run in order. A loss by killing an ally or missing too often shows the end screen
        // after endLevelTimeout. Completion starts the delayed success check. A loss by running
        // out of shots waits until the camera is back at the player and then shows immediately.
        // Only while none of these holds are the HUD and throw GUI drawn.
        if (loading)
        {
            gameManager.renderLoadingLabel();
            return;
        }
        if (gameEngine.isLevelLost() == ShowReason.LOST_KILLE_ALIED || gameEngine.isLevelLost() == ShowReason.LOST_TO_MANY_MISSED)
        {
            if (!levelCompleted){
                levelCompleted = true;
                hide();
                playLostSound();
                StartCoroutine(showEndScreen(gameEngine.isLevelLost(), 0, (int)gameManager.getTotalPoints() - startScore, Time.time - startTime, endLevelTimeout));
            }
        } 
        else if (gameEngine.isLevelCompleted()) {
            if (!levelCompleted){
                hide();
                levelCompleted = true;
                handleLevelSuccessful();
            }
        } else if (gameEngine.isLevelLost() == ShowReason.LOST_SHOTS && currentState == CameraState.APPROACHING_PLAYER) {
            if (!levelCompleted){
                levelCompleted = true;
                hide();
                playLostSound();
                displayEndScreen(gameEngine.isLevelLost(), 0, (int)gameManager.getTotalPoints() - startScore, Time.time - startTime);
            }			
        } else {
            if (!moveCamera)
            {
                // Throw GUI is drawn only in shoot mode.
                for (int i = 0 ; i < throwControl.Length; i++)
                {
                    if (throwControl[i] != null)
                    {
                        throwControl[i].drawControlGUI();
                    }
                }
            }
            renderGUIObjects();
            // The skin is set after renderGUIObjects, so only drawGUIControls uses it.
            GUI.skin = inGameCurrentSkin;
            drawGUIControls();
        }
    }

    /**
     * handleLevelSuccessful
     * 
     * checks for level success 
	 */
    protected virtual void handleLevelSuccessful()
    {
        StartCoroutine(doFinalSuccessCheck(endLevelTimeout));
    }
	
    /**
     * doFinalSuccessCheck
     * 
     * gets a timeout. after the given timer and level completed showed - rewards are calculated
	 */
    protected virtual IEnumerator doFinalSuccessCheck( float timeout)
    {
        // The state is read again after the wait. If a loss happened during the delay, rs carries
        // that reason and no reward is given.
        yield return new WaitForSeconds(timeout);
        ShowReason rs = gameEngine.isLevelLost();
        int medals = 0;
        float elapsedTime = Time.time - startTime;
        if (rs == ShowReason.IN_GAME)
        {
            if (audio != null && gameManager.shouldPlaySound())
            {
                audio.clip = victorySound;
                audio.Play();
            }
            rs = ShowReason.WON;
            Debug.Log("Number of  shots: "+shotsNumber);
            // The same amount is added to both money and points.
            int points = gameEngine.getPointsNumber(shotsNumber, elapsedTime);
            gameManager.increaseMoney(points);
            gameManager.increasePoints(points);
            gameManager.persistPoints();
            OpenFeintManager.getInstance().postScoreResult(gameManager.getCurrentFraction(), (int)gameManager.getTotalPoints());
            medals = getMedalsForLevel();
            Debug.Log("Number of medals: "+medals);
            gameManager.setLevelCompleted(levelId, medals);
            // startTime is reset only after elapsedTime has been taken for the end screen.
            startTime = Time.time;		
        }
        displayEndScreen (rs, medals, (int)gameManager.getTotalPoints() - startScore, elapsedTime);	
    }
	
    /**
     * drawGUIControls. renders complex gui controls in subclasses
     */
    protected virtual void drawGUIControls()
    {
    }

    /**
     * restartCurrentLevel
     * restarts current level without loding it again.
     * 
	 */
    private void restartCurrentLevel()
    {
        // The engine resets first. initScene then respawns players at their recorded poses and
        // returns to SHOW_TARGET, and the title is shown right away.
        gameEngine.restartLevel();
        initScene();
        levelTitleRenderer.show(ShowDirection.STAY);
    }
    /**
     * Update
     * 
     * handles update of camera
	 */ 
    void Update()
    {
        // Escape toggles the options menu and consumes the rest of the frame.
        if ( Input.GetKeyDown(KeyCode.Escape) )
        {
            //if escape key -> handle show/hide options
            if (options.isHidden())
            {
                onShowOptions();
            } else if (options.isShown())
            {
                onBackToGame();
            }		
            return;
        }
		
        // A click handled by a GUI control, or an active overlay screen, takes priority over
        // camera and throw input.
        if ( handleGUIControls() || additionalRendererActive() )
        {
            return;
        }
		
        if (options != null && !options.isHidden())
        {			
            return;
        }
		
        // Once the level is won or lost, the camera is pinned to SHOW_TARGET every frame.
        if (gameEngine.isLevelCompleted() || gameEngine.isLevelLost() != ShowReason.IN_GAME)
        {
            setCurrentState(CameraState.SHOW_TARGET);
            return;
        }
		
        // Each throw control reads input, and its result drives HUD hiding and shot counting in
        // onInputHandled.
        if (canHandleInput())
        {
            for (int i = 0 ; i < throwControl.Length; i++)
            {
                if (throwControl[i] != null)//throw control which handles player message may be nill as well
                {
                    onInputHandled(throwControl[i].handleInput());
                }
            }
        }
		
        if (currentState == CameraState.CHECKING_GO_BACK)
        {
            checkGoBack();
        } else if (currentState == CameraState.SHOW_TARGET) {
            // The camera goes to the player after the timeout or on the first tap.
            if (Time.time - startCheckTime > initialCameraTimeout || Input.GetMouseButtonDown(0)){
                handleOnNeedToShowPlayer();			
            }
        }	
        if (moveCamera)
        {
            updateDistance();
            // A pinch takes priority over a drag. Depth is forced every frame, and the fixed
            // factor of 0.1 makes the easing depend on frame rate.
            if (!pinchZoomHandler.handleUpdatePinchZoom())
            {
                handleMoveCamera();
            }
            moveDestPosition = new Vector3(moveDestPosition.x, moveDestPosition.y, freeModeZValue * levelDistanceModifier);
            transform.position = Vector3.Lerp(transform.position, moveDestPosition, 0.1f);
        }
        handleAdditionalActions();
    }

    protected virtual void handleOnNeedToShowPlayer()
    {
        setCurrentState(CameraState.APPROACHING_PLAYER);
        // The HUD and first hint appear only the first time after start or restart.
        if (needToShowInitialInfo)
        {							
            topOptionsRenderer.show(ShowDirection.DOWN);
            showAmmoCounter();
            killedInfo.show(ShowDirection.LEFT);
            showHint(firstMessageHint, 7f, false);
            needToShowInitialInfo = false;
        }
        if (!levelTitleRenderer.isHidden())
        {
            levelTitleRenderer.hide(ShowDirection.STAY, true);
        }
    }

    private void showAmmoCounter()
    {
        if (ammoCounter != null)
        {
            ammoCounter.show(ShowDirection.STAY, true);
        }
        if (remainingThrowsRender != null)
        {
            remainingThrowsRender.show(ShowDirection.UP);
        }
    }

    private void hideAmmoCounter()
    {
        if (ammoCounter != null)
        {
            ammoCounter.hide(ShowDirection.DOWN);
        }
        if (remainingThrowsRender != null)
        {
            remainingThrowsRender.hide(ShowDirection.DOWN);
        }
    }

    protected virtual void handleAdditionalActions()
    {

    }

    protected virtual void handleApproachingPlayer()
    {
        // Target = player position + playerShowDelta * levelDistanceModifier. A player at the
        // origin with (5,2,-10) and 1.5 gives (7.5, 3, -15).
        updateDistance();
        transform.position = Vector3.Lerp(transform.position, playerObject[currentPlayerIndex].transform.position + playerShowDelta * levelDistanceModifier, Time.deltaTime * lerpSpeed);
    }

    private void updateDistance()
    {
        // Eases the zoom factor toward its target each frame.
        levelDistanceModifier = Mathf.Lerp(levelDistanceModifier, destDistanceModifier, Time.deltaTime * pinchSpeed);
    }

    protected virtual void handleFollowWeapon()
    {
        if (followedWeapon == null)
        {
            return;
        }
        // A weapon flying past the right limit ends tracking. The camera then slowly returns and
        // the HUD comes back.
        if (followedWeapon.position.x > moveMaxX)
        {
            setCurrentState(CameraState.SLOW_BACK_TO_TARGET);
            updateRemainingShots(gameEngine.getAllowedThrows() - shotsNumber);
            if (topOptionsRenderer.isHidden())
            {
                topOptionsRenderer.show(ShowDirection.DOWN);
                showAmmoCounter(); 
            }
            return;
        }
        Vector3 wDelta;
        if (followedWeapon.rigidbody != null && !followedWeapon.rigidbody.isKinematic)
        {
            // The x offset grows with forward speed. A velocity of 5 gives 0.5 * 5 = 2.5. Negative
            // speed clamps to 0, and speeds of 20 or more give twice weaponShowDelta.x.
            wDelta = new Vector3(Mathf.Clamp(followedWeapon.rigidbody.velocity.x / maxSpeedWeapon, 0f, 2f) * weaponShowDelta.x, weaponShowDelta.y, weaponShowDelta.z);
        }
        else
        {
            wDelta = weaponShowDelta;
        }
        updateDistance();
        tempPos = followedWeapon.position + wDelta * levelDistanceModifier;
        // The camera target never drops below moveMinY.
        tempPos = new Vector3(tempPos.x, Mathf.Max(moveMinY, tempPos.y), tempPos.z);
        transform.position = Vector3.Lerp(transform.position, tempPos, Time.deltaTime * weaponLerpSpeed);
    }

    protected virtual void handleCheckingGoBack()
    {
        transform.position = Vector3.Lerp(transform.position, showScenePos, Time.deltaTime * 0.5f);	
    }
	
    /**
     * LateUpdate
     * 
     * handles the actual camera movement
     */
    void LateUpdate()
    {
        // Runs after Update's state changes, so movement follows this frame's state.
        if (currentState == CameraState.APPROACHING_PLAYER)
        {
            handleApproachingPlayer();
        }
        else if (currentState == CameraState.FOLLOW_WEAPON) { 
            handleFollowWeapon();	
        } else if (currentState == CameraState.CHECKING_GO_BACK)
        {
            handleCheckingGoBack();	
        }
        else if (currentState == CameraState.SHOW_TARGET)
        {
            transform.position = Vector3.Lerp(transform.position, initialCameraPosition, Time.deltaTime * showTargetLerpSpeed);	
        }
        else if (currentState == CameraState.SLOW_BACK_TO_TARGET)
        {
            transform.position = Vector3.Lerp(transform.position, initialCameraPosition, Time.deltaTime * slowBackSpeed);
        }
    }
	

    /**
     * checkGoBack
     * 
     * checks whether its possible to return back after the player has thrown weapon
     */
    protected virtual void checkGoBack ()
    {
        // A tap returns to the player at once.
        if (Input.GetMouseButtonDown(0))
        {
            letGoBack();
        }
        else if (Time.time - startCheckTime > nextCheckTime){
            nextCheckTime += deltaTime; 
            Debug.Log("Check go back...");
            Vector3 minPos, maxPos;
            bool canGoBack = this.canGoBack(out minPos, out maxPos);			
            Debug.Log("after check go back...");
            if (!canGoBack)
            {
                Vector3 midPos = (minPos + maxPos)*0.5f;
                // Height needed so that half the spread fits in view: half-width / sin(fov in
                // radians). With a fov of 60 and a half-width of 8.66 this gives 10. It is then
                // raised to the sceneShowDelta length, about 15.9.
                float h = (maxPos - midPos).magnitude /Mathf.Sin(Camera.main.fieldOfView/180*Mathf.PI);
                h = Mathf.Max (h, sceneShowDelta.magnitude);
                showScenePos = midPos + sceneShowDelta.normalized * h;
            } else {
                // When everything is at rest, the target stays where the camera already is.
                showScenePos = transform.position;	
            }
            // Returns when bodies have settled or after maxShowTime seconds.
            if (canGoBack || Time.time - startCheckTime > maxShowTime)
            {
                Debug.Log("let go back...");
                letGoBack();
            }
        } else if (Time.time - startCheckTime < deltaTime)
        {
            showScenePos = transform.position;
        }
    }

    /**
     * letGoBack sets current camera state to approaching player
	 */
    private void letGoBack()
    {
        // Restores the remaining-throw gauge and the HUD after a throw.
        setCurrentState(CameraState.APPROACHING_PLAYER);
        updateRemainingShots(gameEngine.getAllowedThrows()-shotsNumber);
        if (topOptionsRenderer.isHidden())
        {
            topOptionsRenderer.show(ShowDirection.DOWN);
            showAmmoCounter(); 
        }
    }

    /**
     * handles whether player can handle input ( if not in move camera mode,no other renders active etc. )
     * */
    protected virtual bool canHandleInput()
    {
        // activeMessage must exist, so throwing stays blocked until the first hint has been
        // created in handleOnNeedToShowPlayer.
        return !moveCamera && activeMessage != null && canMakeNextThrow && currentState == CameraState.APPROACHING_PLAYER && gameEngine.isLevelLost() == ShowReason.IN_GAME && ! gameEngine.isLevelCompleted();
    }
	
    protected virtual void onInputHandled( InputState st )
    {
        // BEGIN optionally hides the HUD and dismisses the hint. THROW counts the shot and blocks
        // further throws until APPROACHING_PLAYER is entered again.
        if (st == InputState.BEGIN)
        {
            if (gameManager.hideControlsOnThrow)
            {
                topOptionsRenderer.hide(ShowDirection.UP, false);
                hideAmmoCounter();
            }
            if (activeMessage != null && ! activeMessage.isHidden())
            {
                activeMessage.hide(ShowDirection.LEFT);
            }
        }else if (st == InputState.THROW)
        {
            handleShootDone();
            canMakeNextThrow = false;
        }
    }

    /**
     * not used
	 */
    private string getCurrentWeaponHint()
    {
        return "Drag your finger in some direction to shoot.";
    }

    /**
     * handleGUIControlS loop 
     * handles update of all controls, renderers
     * interrupts other camera update if a renderer has processed click on control
     * 
     * @return if a control has handled the click
	 */
    protected virtual bool handleGUIControls()
    {
        // Animates widgets and refreshes the kill counter each frame, then reports whether a
        // clickable took the press.
        animateGUIObjects();
        if (killedInfo != null)
        {
            killedInfo.updateContent(getCurrentMessage());
        }
        return checkClickablePressed(); 
    }

    /**
     * handles camera movement
     */
    private void handleMoveCamera()
    {
        if (Input.GetMouseButtonUp(0)) 
        {
            // Releasing the touch clears the drag marker.
            prevPos = Vector2.zero;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A press starts a drag and takes the camera out of its automatic state.
            prevPos = Input.mousePosition;
            currentState = CameraState.FREE;
            initialMovePosition = transform.position;
        } else if (Input.GetMouseButton(0)) 
        {
            currentState = CameraState.FREE;
            if (prevPos != Vector2.zero)
            {
                // Movement since the last sample, scaled into world units.
                prevXDelta = (prevPos.x - Input.mousePosition.x) * cameraSpeed;
                prevYDelta = (prevPos.y - Input.mousePosition.y) * cameraSpeed;
                float newX = prevXDelta+initialMovePosition.x;
                float newY = prevYDelta + initialMovePosition.y;
                // The absolute position is clamped, then turned back into an offset. From x 95, a
                // drag of 1000 px left gives 105, which clamps to 100, an offset of 5.
                newX = Mathf.Clamp(newX, moveMinX, moveMaxX) - initialMovePosition.x;	
                newY = Mathf.Clamp(newY, moveMinY, moveMaxY) - initialMovePosition.y;
                moveDestPosition = initialMovePosition + new Vector3(newX, newY, 0f);
                moveDestPosition = new Vector3(moveDestPosition.x, moveDestPosition.y, freeModeZValue * levelDistanceModifier);
                prevPos = Input.mousePosition;
                // The base is the lagging camera position, not the previous target.
                initialMovePosition = transform.position;
            }
        }		
    }
	
	
    /**
     * camera goes to player's position (e.g. when weapon flies to not accessible location) 
	 */
    public virtual void showPlayer()
    {
        // Ignored while already approaching the player. It resets the check timer and switches
        // state directly, bypassing setCurrentState.
        if (currentState != CameraState.APPROACHING_PLAYER)
        {
            followedWeapon = null;
            startCheckTime = Time.time;
            currentState = CameraState.CHECKING_GO_BACK;
            nextCheckTime = deltaTime;			
        }
    }
	
    /**
     * make the camera to follow the given weapon
	 */ 
    public void followObject(GameObject weapon)
    {
        // State is assigned directly, so no setCurrentState side effects run.
        followedWeapon = weapon.transform;
        currentState = CameraState.FOLLOW_WEAPON;
    }
	
	
	
    /**
     * renderLabelWithShadow 
     * 
     * used in subclasses
	 */
    protected void renderLabelWithShadow(float x, float y, float width, float height, string textToRender)
    {
        // A dark copy is drawn 3 px down-right first, then the white text on top. contentColor is
        // left white afterward.
        float shadowXDelta = 3f;
        float shadowYDelta = 3f;
        GUI.contentColor = new Color(0f, 0f, 0f, 0.9f);
        GUI.Label(new Rect(x + shadowXDelta, y + shadowYDelta, width, height), textToRender);
        GUI.contentColor = new Color(1f, 1f, 1f, 1f);
        GUI.Label(new Rect(x, y, width, height), textToRender);
    }
}
