/*
 * Drives the world map screen. The camera eases toward either a fixed overview point or the chosen
 * country's camera anchor. Clicking an active country zooms in, and clicking a battle flag loads
 * that battle's level. The chosen country's id is kept in the game manager, so Start can reopen
 * that country after a battle. The top bar is built before the sliding hint message because the
 * message is placed just below the bar's height.
 */
using UnityEngine;

public class MainMapMenu : GUIComplexScreen {
	private float cameraSpeed=1;
	private float buttonWidth=0.3f;
	private float buttonHeight=0.15f;
	private GameObject[] mapCountries;
	public Transform overviewPosition;
	public Texture lorneteTxt,optionsTxt;
	private MapCountry currentCountry;
	private Rect overviewRect,topLabelRect;
	private GameManagerScript gameManager;
	public MultiResSkin mapSkin;
	private GUISkin currentSkin;
	private float labelNameMargin;
	private bool loading;
	/// <summary>
	/// OVERVIEW_MODE aims the camera at overviewPosition; SHOW_COUNTRY aims it at currentCountry's
	/// destCameraLocation, so currentCountry must be non-null in that state.
	/// </summary>
	private enum CameraState{
		OVERVIEW_MODE,SHOW_COUNTRY
	}
	private CameraState currentState;
	
	private float messageTopMargin;
	private float advertHeightDelta=2.0f;
	
	private SlideMessage message;
	
	private TopControlsRenderer topOptionsRenderer;
	
	void Start () {
		gameManager=GameObject.Find ("GameManager").GetComponent<GameManagerScript>();
		currentState=CameraState.OVERVIEW_MODE;
		currentSkin=mapSkin.getGUISkinForScreenWidth(Screen.width);
	
		initMapCountries();
		
		//checking if there any battle was passed
		int currentCountryId=gameManager.getCurrentCountryId ();
		int battleId=gameManager.getPrevBattleId ();
		
		Debug.Log ("Current country id: "+currentCountryId);
		// -1 means no country is stored. The country is reopened unless the next country is
		// already active and either no battle was recorded or the recorded battle is this
		// country's highest id. For example, with battles 5, 6 and 7 and country id+1 active, a
		// previous battle of 7 leaves the overview and a previous battle of 6 zooms back in.
		if(currentCountryId!=-1){
			MapCountry c=getMapCountryById (currentCountryId);
			if(c!=null){
				int maxBattleId=c.getMaxBattleId ();
				int nextCountryId=c.id+1;
				bool stayInOverview=false;
				if(gameManager.isCountryActive (nextCountryId)){
					if(battleId==-1){
						stayInOverview=true;
					}else{
						if(maxBattleId==battleId){
							stayInOverview=true;
						}
					}
				}
				
				if(!stayInOverview){
					showCountry (c);
					// Clears the onMessHidden callback that initMessage registered inside
					// showCountry, so hiding the first message does not also bring up the country
					// text.
					message.setOnHiddenCallback (null);
				}
			}
		}
		
		initOverviewButton();
		initMessage();
		
		//start music:
		gameManager.playLevelMusic (gameManager.getMapLevelIdForCurrentFraction());
		
		// Raises the overview target and pulls it back by advertHeightDelta; because Update lerps
		// toward this transform every frame, moving it is enough.
		if(gameManager.hasAdvert){
			overviewPosition.position=
				new Vector3(overviewPosition.position.x,overviewPosition.position.y+advertHeightDelta,overviewPosition.position.z-advertHeightDelta);
		}
	}
	private void initOverviewButton(){
		if(topOptionsRenderer==null){
			topOptionsRenderer=new TopControlsRenderer(lorneteTxt,optionsTxt,null);
			topOptionsRenderer.addRendererAction ("OPTIONS",new ActionClickHandler(onShowOptions),true);
			topOptionsRenderer.addRendererAction ("VIEW",new ActionClickHandler(onViewSwitch),true);
			addRendererIfNeeded (topOptionsRenderer);
			addClickable (topOptionsRenderer);
			
			// The bar slides in while the view button stays hidden, because that button only
			// applies in country mode; showCountry reveals it.
			topOptionsRenderer.show (ShowDirection.DOWN,true);
			topOptionsRenderer.hideViewButton (ShowDirection.UP,true);
			
			// Kept as a fraction of screen height so the message sits under the bar; initMessage
			// must run after this.
			messageTopMargin=topOptionsRenderer.getHeight ()/Screen.height;
		}
	}
	
	private void onShowOptions(){
		loadLevel (gameManager.mainMenuLevelId);
	}
	
	private void onViewSwitch(){
		onOverviewPressed ();
			
		topOptionsRenderer.hideViewButton (ShowDirection.UP,true);
	}
	
	private void initMessage(){
		if(message==null){
			float iconWideWidth=(1.0f-buttonWidth)/2.0f;
			//message is showed;
			message=new SlideMessage(new Vector2(0,messageTopMargin),0.35f,0.22f,getMessageForMode(),mapSkin,false);
			addRendererIfNeeded (message);
			message.showTimeouted (5.0f,ShowDirection.RIGHT,ShowDirection.LEFT,this,true);
			message.setOnHiddenCallback (new ActionClickHandler(onMessHidden));
		
			message.setShowingSpeedFactor (defaultShowingSpeed);
		}
	}
	
	public override void show (){
	}
	
	public override void hide (){
	}
	
	private void initMapCountries(){
		mapCountries=GameObject.FindGameObjectsWithTag ("MapObject");
	}
	
	private MapCountry getMapCountryById(int id){
		for(int i=0;i<mapCountries.Length;i++){
			MapCountry mc=mapCountries[i].GetComponent<MapCountry>();
			if(mc.id==id){
				return mc;
			}
		}
		return null;
	}
	
	// Update is called once per frame
	void Update () {
		// Escape steps back one level: from a country to the overview, and from the overview to
		// the main menu. Returning here skips camera and click handling for that frame.
		if(Input.GetKeyDown (KeyCode.Escape)){
			if(currentState==CameraState.SHOW_COUNTRY){
				onViewSwitch();
			}else{
				onShowOptions ();
			}
			return;
		}
		if(currentState==CameraState.OVERVIEW_MODE){
			// Lerping by Time.deltaTime*cameraSpeed moves a share of the remaining distance each
			// frame, about 1.7% at 60 fps with speed 1, so the camera slows as it nears the
			// target.
			transform.position=Vector3.Lerp(transform.position,
			overviewPosition.position,Time.deltaTime*cameraSpeed);
		}else if(currentState==CameraState.SHOW_COUNTRY){
			transform.position=Vector3.Lerp(transform.position,
			currentCountry.destCameraLocation.position,Time.deltaTime*cameraSpeed);
		}
		animateGUIObjects ();
		
		// A click taken by the top bar stops here so it does not also hit a country or flag behind
		// it.
		if(checkClickablePressed ()){
			return;
		}
		
		handleRayCast ();
	}

	private void onOverviewPressed(){
		Debug.Log ("OVerview presseD");
		currentState=CameraState.OVERVIEW_MODE;
		if(currentCountry!=null){
			currentCountry.hideBattles ();
		}
		currentCountry=null;
		Debug.Log ("Setting ccantry -1");
		// Resetting the stored id makes the next visit to this screen start in overview mode.
		gameManager.setCurrentCountryId (-1);
		if(message.isShown ()){
			message.hide(ShowDirection.LEFT,true);
		}
	}
		
	void OnGUI(){
		// Once a level load has started, only the loading label is drawn.
		if(loading){
			gameManager.renderLoadingLabel ();
			return;
		}
		renderGUIObjects ();
	}
	
	private string getMessageForMode(){
		if(currentState==CameraState.SHOW_COUNTRY && currentCountry!=null){
			return currentCountry.countryName+"\nPress one of the flags";
		}
		return "Press one of the active\ncountries";
	}
	
	private void handleRayCast(){
		if(Input.GetMouseButtonDown (0)){
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
         	RaycastHit hitInfo;
			
			if (Physics.Raycast (ray, out hitInfo, 10000f)) {
				if(hitInfo.transform.tag=="MapObject"){
					GameObject go=hitInfo.transform.gameObject;
					MapCountry cc=go.GetComponent<MapCountry>();
					// Clicks on inactive countries are ignored.
					if(cc!=null && cc.isActive ()){
						showCountry(cc);
					
					}
				}else if(hitInfo.transform.tag=="BattleObject"){
					// The hit collider sits two levels below the object that carries MapBattle,
					// hence parent.parent.
					GameObject go=hitInfo.transform.parent.parent.gameObject;
					Debug.Log (hitInfo.transform.gameObject);
					MapBattle battle=go.GetComponent<MapBattle>();
					int index=gameManager.getGameLevelIndex (battle.battleId);
					loadLevel (index);
				}
			}
		}
	}
	
	private void showCountry(MapCountry cc){
		// Choosing the current country again does nothing, so its flags are not dropped a second
		// time.
		if(cc==currentCountry){
			return;
		}
		if(currentCountry!=null){
			currentCountry.hideBattles ();
		}
		currentCountry=cc;
		currentState=CameraState.SHOW_COUNTRY;
		currentCountry.showBattles ();
		
		Debug.Log ("Setting ccantry");
		gameManager.setCurrentCountryId (currentCountry.id);
		initOverviewButton ();
		
		if(message==null){
			initMessage ();
		}
		// A shown message slides out and, if onMessHidden is still registered, is replaced by the
		// country text once hidden. An already hidden message gets the text at once. While the
		// message is between the two states, neither branch runs.
		if(message.isShown ()){
			message.hide(ShowDirection.LEFT,true);
		}else if(message.isHidden ()){
			message.setOnHiddenCallback(null);
			showCountryMessage ();
		}
			
		topOptionsRenderer.showViewButton (ShowDirection.DOWN,true);
	}
	
	private void onMessHidden(){
		if(currentState==CameraState.SHOW_COUNTRY){
			showCountryMessage ();
			// Clearing the callback makes this happen only once, so later hides don't bring the
			// text back.
			message.setOnHiddenCallback (null);
		}
	}
	
	private void showCountryMessage(){
		message.updateContent (getMessageForMode());
		message.showTimeouted (6.0f,ShowDirection.RIGHT,ShowDirection.LEFT,this,true);
	}
	
	private void loadLevel(int id){
		// Set before LoadLevel so that OnGUI switches to the loading label.
		loading=true;
		Application.LoadLevel (id);
	}
}
