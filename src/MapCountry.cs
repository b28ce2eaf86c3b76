/*
 * Tints one country on the map and shows its battles. The base color lies between the opposing
 * side's color and the player's side color, set by the share of the country's battles the player's
 * side holds. Update fades the material toward the current target color. While its flags are down,
 * the country turns gray and its guns plane fades out. An active country whose next id is still
 * locked blinks toward white every three seconds in overview.
 */
using UnityEngine;

public class MapCountry : MonoBehaviour {
	public Transform destCameraLocation;
	public GameObject[] battlesObject;
	public string countryName;
	public int id;
	private GameManagerScript gameManager;
	private Color destColor;
	private Color currentColor;
	private Color hiddenColor=new Color(1,1,1,0);
	private Color flagDestColor=Color.white;
	protected float showFlagTimeout=0.1f;
	private float lastActiveTimeout=3.0f;
	protected GameObject gunsObject;
	private bool nextActive;
	private float lastBlinkTime;
	private float blinkSpeed=5.0f;
	private Color blinkColor=new Color(1,1,1,1);
	private Color prevDestColor;
	protected bool active=true;
	private float currentLerpSpeed;
	private float changeSpeed=3.0f;
	// Use this for initialization
	void Start () {
		Shader s=new Shader();
		gameManager=GameObject.Find ("GameManager").GetComponent<GameManagerScript>();
		showCurrentColor ();
		// Setting the color directly skips the fade-in on load; showCurrentColor has already given
		// this object its own material copy, so other countries keep their tint.
		gameObject.renderer.material.color=destColor;
		active=gameManager.isCountryActive (id);
		nextActive=gameManager.isCountryActive (id+1);
		updateActiveState ();
		
		currentLerpSpeed=changeSpeed;
	}
	
	public int getMaxBattleId(){
		// Because the search starts from 0, a country with no battles, or only ids of 0 or below,
		// reports 0.
		int maxId=0;
		for(int i=0;i<battlesObject.Length;i++){
			if(battlesObject[i].GetComponent<MapBattle>().battleId>maxId){
				maxId=battlesObject[i].GetComponent<MapBattle>().battleId;
			}
		}
		return maxId;
	}
	
	protected void updateActiveState(){
		// Requires a child named GunsPlane. Its material is copied so fading it leaves other
		// objects untouched, and it is shown only on active countries.
		Transform gunsPlane=transform.Find ("GunsPlane");
		gunsObject=gunsPlane.gameObject;
		gunsObject.renderer.material=new Material(gunsObject.renderer.material);
		gunsObject.active=active;
	}
	
	public bool isActive(){
		return active;
	}
	
	private void showCurrentColor(){
		showColor (getColorForCountry());
	}
	
	private void showColor(Color cl){
		gameObject.renderer.material=new Material(gameObject.renderer.material);
		destColor=cl;
	}
	
	private Color getColorForCountry(){
		int activeBattlesCount=0;
		BelongTo fraction=gameManager.getCurrentFraction ();
		for(int i=0;i<battlesObject.Length;i++){
			BelongTo battleFraction=gameManager.getBelongToForBattle (battlesObject[i].GetComponent<MapBattle>().battleId);
			if(battleFraction==fraction){
				activeBattlesCount++;
			}
		}
		
		//counting:
		float share=battlesObject.Length==0?0:(float)activeBattlesCount/battlesObject.Length;
		
		Color fractionColor=gameManager.getCurrentFractionColor ();
		Color oppositeColor=gameManager.getOppositeColor();
		
		return Color.Lerp(oppositeColor,fractionColor,share);
	}

	// Update is called once per frame
	void Update () {
		//blinking next country;
		if(flagDestColor==Color.white && !nextActive &&
		    isActive () && (Time.time-lastBlinkTime>lastActiveTimeout)){
			// Blinking runs only in overview, where flagDestColor is white, on an active country
			// whose next country is inactive, once per lastActiveTimeout seconds. The current
			// target is saved before the color aims at white.
			lastBlinkTime=Time.time;
			prevDestColor=destColor;
			destColor=Color.white;
		}
		// When the green channel comes within 0.1 of 1, the saved target is restored, which ends
		// the blink.
		if(Mathf.Abs(gameObject.renderer.material.color.g-1)<0.1f){
			destColor=prevDestColor;
		}
		
		gameObject.renderer.material.color=Color.Lerp(gameObject.renderer.material.color,destColor,Time.deltaTime*changeSpeed);
		if(gunsObject.active){
			gunsObject.renderer.material.color=Color.Lerp(gunsObject.renderer.material.color,flagDestColor,Time.deltaTime*changeSpeed);
		}
	}
	
	public void showBattles(){
		//activating battles that we won:
		float waitTime=0;
		for(int i=0;i<battlesObject.Length;i++){
			MapBattle mb=battlesObject[i].GetComponent<MapBattle>();
			if(mb.isActive ()){
				mb.showFlag (waitTime);
				// Each active flag drops showFlagTimeout after the previous one, at 0, 0.1, 0.2
				// seconds and so on.
				waitTime+=showFlagTimeout;
			}
		}
		
		showColor (Color.gray);
		// The guns fade to transparent while the flags are down; hideBattles fades them back to
		// white.
		flagDestColor=hiddenColor;
	}
	
	public void hideBattles(){
		for(int i=0;i<battlesObject.Length;i++){
			MapBattle mb=battlesObject[i].GetComponent<MapBattle>();
			if(mb.isActive ()){
				mb.hideFlag ();
			}
		}
		
		showCurrentColor ();
		flagDestColor=Color.white;
	}
}
