/*
 * Holds the game-wide state on one Unity object that outlives scene loads: the chosen side
 * (currentFraction), money, points, weapon inventory, battle and country unlocks, music and sound
 * switches, adverts and purchase callbacks. Awake seeds money, loads stored data through a
 * PersistentDataLoader, picks the first weapon and starts adverts. Start marks the object
 * DontDestroyOnLoad, and other scripts reach it through getGameManager by the name "GameManager".
 * Most per-side lookups index arrays by the integer value of BelongTo, so those arrays must follow
 * the enum's order. Weapon shop objects are instantiated lazily per side and cached, and every
 * money change is written to the loader at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManagerScript : MonoBehaviour {

	public int mainMenuLevelId;
	
	public int[] mapLevelId; 

	
	public int[] firstGameLevel;
	public int airborneSinglePlayerGameLevel;
	public int airborneMultiplayerPlayerGameLevel; 
	public int airstrikeSinglePlayerGameLevel;
	public float gravityFactor=0.5f;

	protected float totalPoints;


	
	public MultiResSkin loadingLabelSkin;
	private GUISkin currentSkin;
	private WeaponShopData currentWeapon;
	public BelongTo currentFraction;


	
	public MultiResSkin inGameSkin;
	public MultiResSkin killedInfoSkin;
	public MultiResSkin controlsInGameSKin;
	public MultiResSkin ammoSkin;
	
	
	public Texture lorneteTxt;
	public Texture optionsTxt;
	public Texture[] weaponsTexts;
	public Texture remainingThrowsTexture;
	
	public GameObject[] possibleShooters;
	public GameObject[] possibleShootersAxis;
	
	public GameObject[] throwControls;
	public GameObject[] throwControlsAxis;
	
	public GameObject[] weaponsShopDataAlies;
	public GameObject[] weaponsShopDataAxis;
	/// <summary>
	/// Per-side cache of instantiated weapon shop objects, filled by
	/// getWeaponShopDataForCurrentFraction: slot 1 holds ALIES, slot 0 the other side, whatever the
	/// enum values are.
	/// </summary>
	protected GameObject[][] weaponsArrays; 
	public int totalNumberOfLevelsAlies=3;
	public int totalNumberOfLevelsAxis=1;
	
	
	/// <summary>
	/// -1 means no country has been chosen yet; Awake sets it.
	/// </summary>
	protected int currentCountryId;
	
	/// <summary>
	/// Indexed by (int) side; getOppositeColor uses (side+1)%2, so it only ever reaches the first
	/// two entries.
	/// </summary>
	private Color[] colors=new Color[]{Color.red, Color.blue, Color.gray};
	
	
	protected PlayMode currentPlaymode;
	
	
	
	protected PersistentDataLoader dataLoader;

	public GameObject endLevelOptionsRenderer;
	public GameObject barracksRenderer;
	public GameObject selectWeaponRenderer;

	protected float currentMoney;
	public float initialMoney=100;
	
	
	
	
	
	
	protected AudioClip currentlyPlayedClip;
	public LevelMusic[] levelMusics;
	public AudioClip lostSound;
	
	/// <summary>
	/// The stored value is 2 for on and 1 for off; a missing key reads as 0 from PlayerPrefs.GetInt
	/// and is treated as on.
	/// </summary>
	private string SOUND_KEY="SOUND";
	private string MUSIC_KEY="MUSIC";
	
	protected int prevBattleId;
	
	
	/// <summary>
	/// One row per side, picked by (int)currentFraction, and one column per country; each entry is
	/// how many passed battles it takes to get past that country. isCountryActive walks a row, and
	/// getCountriesNumber returns the column count, 10.
	/// </summary>
	protected int[,] neededBattlesForCountry=new int[,]{{6,1,1,1,1,1,1,6,6,0}, 
	{6, 6, 5,1, 4, 1, 3,1,2,2}};
	//Use this for unlocking all levels in one run:
	public bool allLevelsUnlocked=false;
	
	
	//IN APP PURCHASES:
	private string[] cachedProducts;
	private string[] cachedProductsIdentifiers;
	private bool purchasesInited;
	private ActionClickHandler purchaseSuccessHandler=null;
	private ActionClickHandler purchaseFailureHandler=null;
	
	public GameObject purchaseListener;
	public GameObject purchaseListenerPrefab;
	public GameObject purchaseManager;
	public GameObject purchaseManagerPrefab;
	
	public Texture[] prisonersFreeImage;
		
	
	public GameObject mopubPrefabIos;
	public GameObject chartboostPrefabIos;
	
	public GameObject mopubPrefabAndroid;
	public GameObject chartboostPrefabAndroid;
	
	private string chartboostId="YOUR_CHARTBOOST_APP_ID";
	private string chartboostSignature="YOUR_CHARTBOOST_APP_SIGNATURE";
	private string mopubId="YOUR_MOPUB_BANNER_AD_UNIT_ID";
	private string mopubInterstitialID="YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";
	
	
	private string productIdentifiersPaid="aww500, aww1000,aww2000, aww5000";
	/// <summary>
	/// Entry i of this table and of the free table below maps to productsValues[i], so the three
	/// arrays must stay the same length and order.
	/// </summary>
	private string[] productIdentifiersTabPaid=new string[]{"aww500","aww1000","aww2000","aww5000"};
	
	private string productIdentifiersFree="aww500free, aww1000free,aww2000free, aww5000free";
	private string[] productIdentifiersTabFree=new string[]{"aww500free","aww1000free","aww2000free","aww5000free"};
	
	
	private float[] productsValues=new float[]{500f, 1000f, 2000f, 5000f};
	
	
	protected bool bannerShown;
	
	
	
	public bool hideControlsOnThrow=true;
	
	public bool hasInAppPurchases=true;
	
	public bool hasIntersistialAdvert=true;
	public bool hasAdvert=true;
	public float advertMargin=0.1f;

	
	private static readonly Dictionary<string, string> revMobAppIds = new Dictionary<string, string>() {
		{ "Android", "YOUR_REVMOB_ANDROID_APP_ID" },
		{ "IOS", "YOUR_REVMOB_IOS_APP_ID" }
	};
	
	private RevMob revmob;
	
	protected bool shouldShowMopubInter;
	
	protected bool cachedMoreApps;
	
	
	
	public string getPurchasesStatusMessage()
	{
		// Always the fixed string "||"; no purchase state is read.
		string res="||";
			
		return res;
	}
	
	

	/// <summary>
	/// Uses the Android prefabs and plugin calls. The RevMob session and the ChartBoost manager are
	/// only created when interstitials are enabled, the MoPub manager when banners or interstitials
	/// are, while ChartBoostAndroid.init runs regardless of either flag.
	/// </summary>
	protected void initAdverts()
	{
		if(hasIntersistialAdvert)
		{
			Debug.Log("Creating RevMob Session");
			revmob = RevMob.Start(revMobAppIds);
			if(revmob!=null)
				Debug.Log("REvmob initiated");
			else
				Debug.Log("PRoblems with revmob :( ");
		}
			
		GameObject chartPref=chartboostPrefabAndroid;
		GameObject mopubPref=mopubPrefabAndroid;
		
		if(hasIntersistialAdvert)
			createObjectFromPrefabWithName(chartPref, "ChartBoostManager");
		
		if(hasAdvert || hasIntersistialAdvert)
			createObjectFromPrefabWithName(mopubPref, "MoPubManager");
		
		ChartBoostAndroid.init(chartboostId, chartboostSignature);
	}
	
	/// <summary>
	/// A null prefab is skipped without error; the clone is renamed so it drops the "(Clone)"
	/// suffix Unity appends.
	/// </summary>
	protected void createObjectFromPrefabWithName(GameObject pref, string objectName)
	{
		if(pref!=null)
		{
			//Clone the prefab
			GameObject theObject=(GameObject)Instantiate(pref);
			//Set the new created object name to match the prefab one:
			theObject.name=objectName;
		}
	}
	
	public void showBanner()
	{
		// bannerShown keeps a second call from creating another banner until hideBanner resets it.
		if(hasAdvert && !bannerShown)
		{
			MoPubAndroid.createBanner (mopubId, MoPubAdPlacement.TopLeft);
			bannerShown=true;
		}
	}
	
	public void hideBanner()
	{
			if(hasAdvert)
			{
				MoPubAndroid.destroyBanner();
				bannerShown=false;
			}
	}
	
	
	public void showAdvertIfNeeded()
	{
		if(hasIntersistialAdvert)
		{
			// A single random draw r in [0,1] decides every branch below.
			float r=Random.value;
			
			bool cachedForDefault= ChartBoostAndroid.hasCachedInterstitial("Default");
			bool cachedForNull= ChartBoostAndroid.hasCachedInterstitial(null);
			Debug.Log("CHARTBOOST: "+cachedForDefault+" "+cachedForNull);
			
			// With the null-location interstitial cached, about 80% of calls show it. Example:
			// r=0.95 with both interstitials cached and revmob running skips this, fails r<0.9 in
			// the RevMob branch, and shows the "Default" ChartBoost interstitial.
			if(cachedForNull && r<0.8f)
			{
					Debug.Log("Showing chartboost intersistial null");
					ChartBoostAndroid.showInterstitial(null);
			}
			else
			{
				if(revmob!=null)
				{
					// RevMob is used when r<0.9, or always when nothing is cached for "Default".
					// The popup form (r>0.97) can therefore only appear when "Default" is not
					// cached.
					if(r<0.9f || (!cachedForDefault))
					{
						Debug.Log("Showing revmob intersistial");
						if(r>0.97f)
							revmob.ShowPopup();
						else
							revmob.ShowFullscreen();
					}
					else if(cachedForDefault)
					{
						Debug.Log("Showing chartboost intersistial def");
						ChartBoostAndroid.showInterstitial("Default");
					}
				}
				else if(cachedForDefault)
				{
					Debug.Log("Showing chartboost intersistial def");
					ChartBoostAndroid.showInterstitial("Default");
				}
				else
				{
					// With no RevMob session and nothing cached, the more-apps page shows on
					// roughly 40% of calls.
					if(r>0.6f)
						ChartBoostAndroid.showMoreApps();
				}
			}
		}
	}
	
	public void cacheInterstitialIfNeeded()
	{
		if(hasIntersistialAdvert)
		{
			if(!ChartBoostAndroid.hasCachedInterstitial(null))
			{
				ChartBoostAndroid.cacheInterstitial(null);
			}
			
			// cachedMoreApps limits the more-apps caching request to once per lifetime of this
			// object.
			if(!cachedMoreApps)
			{
				ChartBoostAndroid.cacheMoreApps();
				cachedMoreApps=true;
				
			}
		}
	}
	
	/// <summary>
	/// Reuses scene objects with these names before instantiating the prefabs, so repeated calls or
	/// a reloaded scene do not create duplicates.
	/// </summary>
	private void initPurchaseListener()
	{
		if(purchaseListener==null)
		{
			purchaseListener=GameObject.Find("StoreKitEventListener");
			if(purchaseListener==null)
			{
				purchaseListener=(GameObject)Instantiate(purchaseListenerPrefab);
      			purchaseListener.name="StoreKitEventListener";
			}
		}
		if(purchaseManager==null)
		{
			purchaseManager=GameObject.Find("StoreKitManager");
			if(purchaseManager==null)
			{
				purchaseManager=(GameObject)Instantiate(purchaseManagerPrefab);
      			purchaseManager.name="StoreKitManager";
			}
		}
	}
	
	public void initInAppPurchases()
	{
	}	
	public bool arePurchasesReady()
	{
		return false;
	}
	
	/// <summary>
	/// Four fixed labels, one per entry of productsValues.
	/// </summary>
	public string[] getProductsNames()
	{
		return new string[]{"NO PURCHASES", "NO PURCHASES",
			 "NO PURCHASES", "NO PURCHASES"};
	}
	
	/// <summary>
	/// Picks the free table when banners are on, else the paid table, and returns the matching
	/// value. An unknown identifier yields 1000. Example: "aww2000free" with hasAdvert true gives
	/// 2000.
	/// </summary>
	private float getValueForProduct(string prod)
	{
		float res=1000;
		string[] tab=hasAdvert ? productIdentifiersTabFree : productIdentifiersTabPaid;  
		for(int i=0; i<tab.Length; i++)
 		{
			if(prod.Equals(tab[i]))
			{
				res=productsValues[i];
				return res;
			}
		}
		return res;
	}
	
	
	//StoreKitEventListener
	public void onPurchaseSuccessful( ArrayList objs )
	{
		// The listener passes product name, receipt and quantity in this order; the receipt is not
		// used.
		string nameOfTransaction = (string)objs[0];
		string transactionReceipt = (string)objs[1];
		int quantityPurchased = (int)objs[2];
		
		float unitPrice=getValueForProduct(nameOfTransaction);
		// Example: "aww500" bought twice with hasAdvert false credits 1000 to the current side's
		// money.
		float totalPrice=unitPrice*quantityPurchased;
		increaseMoney(totalPrice);
		if(purchaseSuccessHandler!=null)
			purchaseSuccessHandler();
	}
	
	public void onPurchaseFailed( ArrayList objs )
	{
		if(purchaseFailureHandler!=null)
			purchaseFailureHandler();
	}
	
	/// <summary>
	/// Stores both handlers and then invokes the failure handler at once, so a purchase request
	/// always ends in the failure path here.
	/// </summary>
	public void purchaseProduct(int index, ActionClickHandler handlerSuccess, ActionClickHandler failure)
	{
		purchaseSuccessHandler=handlerSuccess;
		purchaseFailureHandler=failure;
		failure();
	}
	
	
	
	
	
	private void Awake()
	{
			
		// Set before loadData so the stored amount replaces it only when one exists.
		currentMoney=initialMoney;
		loadData();
		
		currentCountryId=-1;
		
		currentPlaymode = PlayMode.SINGLE_PLAYER;
		
		// Instantiates the current side's weapon objects on first use and needs at least one
		// weapon prefab for that side.
		setCurrentWeaponForCurrentFraction(0);
		
		Debug.Log("Initial data set");
		initAdverts();
		Debug.Log("Adverts inited!");
	}
	
	public MultiResSkin getAmmoSkin()
	{
		return ammoSkin;
	}
	
	public int getCountriesNumber()
	{
		return neededBattlesForCountry.GetLength(1);
		
	}
	
	public bool isCountryActive(int id)
	{
		// The debug flag opens every country without reading saved progress.
		if(allLevelsUnlocked)
			return true;
		int passedLevelsCount=dataLoader.getPassedLevelsNumberForFraction(currentFraction);
		Debug.Log("PAseed levels "+passedLevelsCount);
		Debug.Log("Iterate to: "+neededBattlesForCountry.GetLength(1));
		for(int i=0; i<neededBattlesForCountry.GetLength(1); i++)
		{
			// Subtracts each country's requirement in turn; the first country whose requirement
			// cannot be covered is the last one open. Example: row {6,1,1,...} with 7 passed gives
			// 1, then 0, then -1 at i=2, so ids 0 to 2 are active.
			passedLevelsCount-=neededBattlesForCountry[(int)currentFraction,i];
			if(passedLevelsCount<0)
			{
				return id<=i;
			}
		}
		// Enough passed battles to cover every country opens all of them.
		return true;
	}
	
	
	
	//SOUND:
	public void playLevelMusic(int levelId)
	{
		if(!shouldPlayMusic())
			return;
		
		Debug.Log("Getting music for: "+levelId);
		
		AudioClip proper=getProperClipForLevel(levelId);
		// With no clip for the level the music stops; proper and currentlyPlayedClip are then both
		// null, so the block below is skipped.
		if(proper==null)
		{
			audio.Stop();
			currentlyPlayedClip=null;
			
		}
		
		// The same clip shared by two levels keeps playing without restarting.
		if(proper!=currentlyPlayedClip)
		{
			Debug.Log("Playing music!");
			audio.Stop();
			audio.clip=proper;
			audio.Play();
			currentlyPlayedClip=proper;
		}
	}
	
	/// <summary>
	/// The first LevelMusic entry with a matching id wins; null if none matches.
	/// </summary>
	private AudioClip getProperClipForLevel(int levelId)
	{
		for(int i=0; i<levelMusics.Length; i++)
		{
			if(levelMusics[i].levelId==levelId)
			{
				return levelMusics[i].clip;
			}
			
		}
		return null;
	}
	
	/// <summary>
	/// Only starts or stops when the state differs; a null source is ignored.
	/// </summary>
	public void switchSound(bool flag, AudioSource aud)
	{
		if(!flag)
		{
			if(aud!=null && aud.isPlaying)
				aud.Stop();
		}
		else
		{
			if(aud!=null && !aud.isPlaying)
				aud.Play();
		}
	}
	
	public void setPlayingSound(bool flag)
	{
			//Toggle sound
		PlayerPrefs.SetInt(SOUND_KEY, flag ? 2 : 1);
		
			GameObject[] objectsInScene = UnityEngine.Object.FindSceneObjectsOfType(typeof (GameObject)) as GameObject [];
			Debug.Log("found "+objectsInScene.Length);
			foreach( GameObject physobject in objectsInScene )
			{	
				AudioSource[] audioSources=physobject.GetComponents<AudioSource>();
      			if(audioSources!=null)
      			{
      				for(int i=0; i<audioSources.Length; i++)
      				{
      					// Skips this manager's own sources, which carry the music governed by
      					// setPlayingMusic, and only touches sources that are playing at this
      					// moment.
      					if(audioSources[i]!=null && audioSources[i].isPlaying && audioSources[i].gameObject!=this.gameObject)
	      				{
	      					audioSources[i].mute=!flag;
	      					// Turning sound on unmutes and restarts each of those sources with
	      					// Play.
	      					if(flag)
	      						audioSources[i].Play();
	      				}
      				}
      			}
			}
	}
	
	public void setPlayingMusic(bool flag)
	{
			//Toggle sound
		PlayerPrefs.SetInt(MUSIC_KEY, flag ? 2 : 1);
		switchSound(flag, audio);
		if(flag)
		{
			// The loaded scene index is the level id used to find the music clip.
			playLevelMusic(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// Formats seconds as mm:ss:mmm. Example: 75.25 gives mins 1, secs 15, ms 250, so "01:15:250".
	/// Minutes over 99 print every digit.
	/// </summary>
	public string formatTimeString(float input)
	{
		int mins=Mathf.FloorToInt(input/60f);
		int secs=Mathf.FloorToInt(input-mins*60);
		
		int ms=Mathf.FloorToInt((input-Mathf.FloorToInt(input))*1000);
		
		string result=mins<10 ? "0"+mins.ToString() : mins.ToString();
		result+=":";
		result+= secs<10 ? "0"+secs.ToString() :secs.ToString();
		result+=":";
		if(ms<10)
		{
			result+="00"+ms.ToString();
		}
		else if (ms<100)
		{
			result+="0"+ms.ToString();
		}
		else
			result+=ms.ToString();
		return result;
	}
	
	public void increasePoints(int val)
	{
		totalPoints+=val;
	}
	
	public void persistPoints()
	{
		// totalPoints is a float, so the stored value is truncated to an int.
		dataLoader.storePoints((int)totalPoints, currentFraction);
	}
	
	protected void setWeaponAmount(int weaponId, int val)
	{
		WeaponShopData weapon=getWeaponById(weaponId);
		if(weapon!=null)
			weapon.setOwnedUnits(val);
	}
	
	/// <summary>
	/// Replaces the loader with a new one on each call. A stored value of -1 means none was saved,
	/// and the current money and points stay as they are. Level data is loaded for both sides.
	/// </summary>
	private void loadData()
	{
		dataLoader=new PersistentDataLoader();
		//Money:
		float money=dataLoader.getStoredMoney(currentFraction);
		if(money!=-1)
			currentMoney=money;
		Debug.Log("Loaded moneyy: "+money);
		//Points:
		int points=dataLoader.getStoredPoints(currentFraction);
		if(points!=-1)
			totalPoints=points;
		Debug.Log("Loaded points "+points);
		loadLocations(BelongTo.ALIES);
		loadLocations(BelongTo.AXIS);
		
	}
	
	public void storeWeaponsData()
	{
		// Weapons are persisted in the cached array order of the current side.
		GameObject[] weaponObjects=getWeaponShopDataForCurrentFraction();
		
		ArrayList weapons=new ArrayList();
		
		for(int i=0; i<weaponObjects.Length; i++)
		{
			weapons.Add(weaponObjects[i].GetComponent<WeaponShopData>());
		}
		
		dataLoader.persistWeaponData(weapons, currentFraction);
	}
	
	/// <summary>
	/// No lower bound is checked; the new balance is stored right away for the current side.
	/// </summary>
	public void decreaseMoney(float value)
	{
		currentMoney-=value;
		dataLoader.storeMoney(currentMoney, currentFraction);
	}
	
	public void increaseMoney(float value)
	{
		currentMoney+=value;
		dataLoader.storeMoney(currentMoney, currentFraction);
	}
	
	/// <summary>
	/// Resets owned counts to each weapon's initial number; does nothing when that slot of the
	/// cache was never filled.
	/// </summary>
	protected void copyWeaponsFromPrefabs(BelongTo fraction)
	{
		if(weaponsArrays!=null && weaponsArrays[(int)fraction]!=null)
		{
			for(int i=0; i<weaponsArrays[(int)fraction].Length; i++)
			{
				WeaponShopData weapon=weaponsArrays[(int)fraction][i].GetComponent<WeaponShopData>();
				
				weapon.setInitialOwnedNumber();
				
				
				
			}
		}
		
	}
	
	/// <summary>
	/// Instantiates the prefabs on the first request for a side; later calls return the same
	/// objects, so ammo changes live on them.
	/// </summary>
	public GameObject[] getWeaponShopDataForCurrentFraction()
	{
		if(weaponsArrays==null)
		{
			weaponsArrays=new GameObject[2][];
		}
		
		if(currentFraction==BelongTo.ALIES)
		{
			if(weaponsArrays[1]==null)
			{
				Debug.Log("Instating alies");
				weaponsArrays[1]=new GameObject[weaponsShopDataAlies.Length];
				for(int i=0; i<weaponsShopDataAlies.Length; i++)
				{
					weaponsArrays[1][i]=(GameObject)Instantiate(weaponsShopDataAlies[i]);
				}
			}
			return weaponsArrays[1];
		}
		
		if(weaponsArrays[0]==null)
		{
			weaponsArrays[0]=new GameObject[weaponsShopDataAxis.Length];
			for(int i=0; i<weaponsShopDataAxis.Length; i++)
			{
				weaponsArrays[0][i]=(GameObject)Instantiate(weaponsShopDataAxis[i]);
			}
		}
		
		return weaponsArrays[0];
	}
	
	public GameObject getEndLevelOptionsRenderer()
	{
		return (GameObject)Instantiate(endLevelOptionsRenderer);
	}
	
	public GameObject getBarracksRenderer()
	{
		return (GameObject)Instantiate(barracksRenderer);
	}
	
	public GameObject getSelectWeaponRenderer()
	{
		return (GameObject)Instantiate(selectWeaponRenderer);
	}
	
	public PlayMode getCurrentPlaymode()
	{
		return currentPlaymode;
	}
	
	public string getPlayerTag(int playerIndex)
	{
		// Index 0 gives "Player", 1 gives "Player2", 2 gives "Player3".
		return "Player"+(playerIndex!=0 ? ""+(playerIndex+1) : "");
	}
	
	public GameObject getThrowControlPrefabForCurrentWeapon()
	{
		// Goes from the current weapon's shooterId to that shooter prefab and takes its
		// throwControlIndex, which indexes the throw control array of the current side.
		int throwId=getShooterById(currentWeapon.shooterId, getPossibleShooters(currentFraction)).GetComponent<Shooter>().throwControlIndex;
		if(getCurrentFraction()==BelongTo.ALIES)
		{
			return throwControls[throwId];
		}
		
		return throwControlsAxis[throwId];
	}
	
	public WeaponShopData getWeaponById(int id)
	{
		GameObject[] weaponObjects=getWeaponShopDataForCurrentFraction();
		for(int i=0; i<weaponObjects.Length; i++)
		{
			WeaponShopData weapon=weaponObjects[i].GetComponent<WeaponShopData>();
			if(weapon.id==id)
				return weapon;
		}
		
		return null;
	}
	
	
	/// <summary>
	/// An unknown id leaves the current weapon unchanged.
	/// </summary>
	public void setCurrentWeaponById(int id)
	{
		GameObject[] weaponObjects=getWeaponShopDataForCurrentFraction();
		for(int i=0; i<weaponObjects.Length; i++)
		{
			WeaponShopData weapon=weaponObjects[i].GetComponent<WeaponShopData>();
			if(weapon.id==id)
			{
				currentWeapon=weapon;
				return;
			}
		}
	}
	
	public Color getCurrentFractionColor()
	{
		return colors[(int)currentFraction];
	}
	
	public BelongTo getCurrentFraction()
	{
		return (currentFraction);
	}
	
	public BelongTo getOppositeFraction()
	{
		// Maps side value 0 to 1 and 1 to 0.
		return (BelongTo)(((int)currentFraction+1)%2);
	}
	
	public WeaponShopData getCurrentWeapon()
	{
		return currentWeapon;
	}
	
	protected void setCurrentWeaponForCurrentFraction(int index)
	{
		GameObject[] tab=null;
		tab=getWeaponShopDataForCurrentFraction();
		
		currentWeapon=tab[index].GetComponent<WeaponShopData>();
		
		Debug.Log("Current weapon owned: "+currentWeapon.getOwnedNumber());
	}
	
	/// <summary>
	/// Ids are looked up among the current side's weapons, so the fraction passed in should be
	/// currentFraction, as setCurrentFraction does; each stored id must match a weapon, since the
	/// lookup result is used directly.
	/// </summary>
	protected void loadWeaponsForFraction(BelongTo fraction)
	{
		GameObject[] tab=null;
		tab=getWeaponShopDataForCurrentFraction();
		
		ArrayList storedData=dataLoader.getWeaponsDataForFraction(fraction);
		
		for(int i=0; i<storedData.Count; i++)
		{
			WeaponState state=(WeaponState)storedData[i];
			WeaponShopData weaponShop=getWeaponById(state.getId());
			weaponShop.setOwnedUnits(state.getAmmo());
		}
		
		
	}
	
	public GameObject getShooterPrefabForCurrentWeapon(BelongTo fraction)
	{		
		return getShooterById(currentWeapon.shooterId, getPossibleShooters(fraction));
	}
	
	/// <summary>
	/// Picks the first weapon in array order that has ammo (an owned number above 0, or -1) and a
	/// heal of 0.
	/// </summary>
	public bool setNextAvailableWeapon()
	{
		GameObject[] all=getWeaponShopDataForCurrentFraction();
		for(int i=0; i<all.Length; i++)
		{
			WeaponShopData weapon=all[i].GetComponent<WeaponShopData>();
			if(weapon.getOwnedNumber()>0 || weapon.getOwnedNumber()==-1)
			{
				if(weapon.heal==0)
				{
					currentWeapon=weapon;
					return true;
				}
			}
		}
		return false;
		
	}
	
	public bool decreaseWeaponById(int id, int val)
	{
		GameObject[] all=getWeaponShopDataForCurrentFraction();
		for(int i=0; i<all.Length; i++)
		{
			WeaponShopData weapon=all[i].GetComponent<WeaponShopData>();
			// Only a weapon that has ammo (above 0, or -1) can be decreased; an empty or unknown
			// id returns false.
			if(weapon.getOwnedNumber()>0 || weapon.getOwnedNumber()==-1)
			{
				if(weapon.id==id)
				{
					weapon.decreaseOwnedAmmo(val);
					return true;
				}
			}
		}
		return false;
		
	}
	
	public bool decreaseCurrentWeaponAmmo()
	{
		// A count of -1 is never decreased, so such a weapon always reports more ammo. Example: 1
		// drops to 0 and the method returns false.
		if(currentWeapon.getOwnedNumber()>0)
		{
			currentWeapon.decreaseOwnedAmmo(1);
		}
		
		return currentWeapon.getOwnedNumber()!=0;
	}
	
	public bool hasMoreCurrentAmmo()
	{
		return currentWeapon.getOwnedNumber()!=0;
	}
	
	protected GameObject[] getPossibleShooters(BelongTo fraction)
	{
		
		if(fraction==BelongTo.ALIES)
			return possibleShooters;
	
		return possibleShootersAxis;
	}
	
	/// <summary>
	/// Returns the first shooter prefab whose Shooter id matches, or null.
	/// </summary>
	protected GameObject getShooterById(int id, GameObject[] shooters)
	{
		
		
		for(int i=0; i<shooters.Length; i++)
		{
			Shooter shooter=shooters[i].GetComponent<Shooter>();
			if(shooter.id==id)
				return shooters[i];
		}
		
		return null;

	}
	
	public Color getOppositeColor()
	{
		return colors[((int)currentFraction+1)%2];
	}
	
	public float getTotalPoints()
	{
		return totalPoints;
	}
	
	
	public float getCurrenMoney()
	{
		return currentMoney;
	}
	

	public int getGameLevelIndex(int levelId)
	{
		// Scene index for a battle of the current side. Example: firstGameLevel 3 and levelId 2
		// give scene 5.
		return firstGameLevel[(int)currentFraction] + levelId;
	}
	
	private void Start()
	{
		// -1 keeps the screen from dimming while the game runs.
		Screen.sleepTimeout=-1;//SleepTimeout.NeverSleep;
		
		// Scales the current gravity vector; with 0.5 the default downward 9.81 becomes 4.905.
		Physics.gravity=gravityFactor*Physics.gravity;
		
		DontDestroyOnLoad(this.gameObject);
		
		currentSkin=loadingLabelSkin.getGUISkinForScreenWidth(Screen.width);
		
		// Any exception from connecting to OpenFeint is swallowed, so startup goes on without it.
		try
		{
			OpenFeintManager.getInstance().connectToOpenFeint();
		}
		catch
		{
			//do nothing
		}
	}
	
	
	private void loadLocations(BelongTo fraction)
	{
		//Previous state restoration
		dataLoader.loadLevelsData(fraction);
		ArrayList passedLevels=dataLoader.getPassedLevels(fraction);
		
		// With no passed battles, battle 0 is marked as held by the opposite side with 0 medals
		// and not persisted, which makes the first battle playable.
		if(passedLevels.Count==0)
		{//Init for level 1
			dataLoader.setMedalsForLevel(0, fraction, getOppositeFraction(fraction), 0, false);
		}
	}
	
	/// <summary>
	/// Uses GUI calls, so it must run from OnGUI after Start has chosen currentSkin.
	/// </summary>
	public void renderLoadingLabel()
	{
			GUI.skin=currentSkin;
			
			renderLabelWithShadow(0,0,Screen.width, Screen.height, "LOADING...");
	}
	
	public bool shouldPlaySound()
	{
		int val=PlayerPrefs.GetInt(SOUND_KEY);
		
		return val==2 || val==0;
	}
	
	public bool shouldPlayMusic()
	{
		int val=PlayerPrefs.GetInt(MUSIC_KEY);
		return val==2 || val==0;
	}
	
	public Texture getPrisonersImage()
	{
		return prisonersFreeImage[(int)getCurrentFraction()];
	}

	protected void renderLabelWithShadow(float x, float y,float width, float height, string textToRender)
	{
		float shadowXDelta=3;
		float shadowYDelta=3;
		
		// A dark copy 3 pixels down and right is drawn first, then the white text on top;
		// contentColor ends as white.
		GUI.contentColor=new Color(0,0,0,0.9f);
		GUI.Label(new Rect(x+shadowXDelta,y+shadowYDelta,width,height), textToRender);
		GUI.contentColor=new Color(1,1,1,1f);
		GUI.Label(new Rect(x,y,width,height), textToRender);
	}
	
	protected void setBelongToForBattle(int id, BelongTo belongTo, int medals, bool persist)
	{
		dataLoader.setMedalsForLevel(id, currentFraction, belongTo, medals, persist);
	}
	
	public int getPrevBattleId()
	{
		return prevBattleId;
	}
	
	public void setPrevBattleId(int battleId)
	{
		prevBattleId=battleId;
	}
	
	public void setLevelCompleted(int id, int medals)
	{
		Debug.Log("Set level completed called");
		// Opens the next battle by giving it to the opposite side with no medals, only if it
		// exists and is still NOT_ACTIVE. Example: with 3 levels, completing id 2 opens nothing.
		if(id+1<getLevelNumberForCurrentFraction() && getBelongToForBattle(id+1)==BelongTo.NOT_ACTIVE)
		{
			setBelongToForBattle(id+1, getOppositeFraction(currentFraction), 0, false);
		}
		Debug.Log("Persisitng medals "+id+" "+medals);
		// The finished battle is stored as won by the current side with its medals and persisted.
		setBelongToForBattle(id, currentFraction , medals, true);
	}
	
	private BelongTo getOppositeFraction(BelongTo fr)
	{
		if(fr==BelongTo.AXIS)
			return BelongTo.ALIES;
		return BelongTo.AXIS;
	}
	
	/// <summary>
	/// A battle with no stored state counts as NOT_ACTIVE, and getMedalsToForBattle gives 0 for it.
	/// </summary>
	public BelongTo getBelongToForBattle(int id)
	{
		LevelState state=dataLoader.getLevelState(id, currentFraction);
		if(state!=null)
		{
			return state.getBelongTo();
		}
		return BelongTo.NOT_ACTIVE;
	}
	
	public int getMedalsToForBattle(int id)
	{
		LevelState state=dataLoader.getLevelState(id, currentFraction);
		if(state!=null)
		{
			return state.getMedals();
		}
		return 0;
	}
	
	
	public static GameManagerScript getGameManager()
	{
		// Requires an object named "GameManager" carrying this script in the scene.
		return GameObject.Find("GameManager").GetComponent<GameManagerScript>();
	}
	
	
	public int getCompleteness(BelongTo fraction)
	{
		// Percent of passed battles, truncated. Example: 2 of 3 passed gives 66.
		return (int)(100f*((float)dataLoader.getPassedLevelsNumberForFraction(fraction)/getLevelNumberForFraction(fraction)));
	}
	public void setCurrentCountryId(int id)
	{
		Debug.Log("Set country id called: "+id);
		currentCountryId=id;
	}
	
	public int getCurrentCountryId()
	{
		return currentCountryId;
	}
	
	

	public bool canContinueGame(BelongTo fraction)
	{
		bool res=dataLoader.isStateStoredForFraction(fraction);
		Debug.Log("CAN CONTINUE: "+res);
		return res;
	}
	
	public int getLevelNumberForCurrentFraction()
	{
		return getLevelNumberForFraction(currentFraction);
	}
	
	
	/// <summary>
	/// Points and money are reset before loadData so values of the previous side do not carry over
	/// when the new side has nothing stored.
	/// </summary>
	public void setCurrentFraction(BelongTo fraction)
	{
		currentFraction=fraction;
		//Load persistent data:
		totalPoints=0;
		currentMoney=initialMoney;
		
		loadData();
		loadWeaponsForFraction(currentFraction);
	}
	
	/// <summary>
	/// Clears the side's stored data, resets points and money in memory, reseeds the first battle
	/// and resets cached weapon counts.
	/// </summary>
	public void clearStoredData(BelongTo fraction)
	{
		dataLoader.clearData(fraction); 
		totalPoints=0;
		currentMoney=initialMoney;
		loadLocations(fraction);
		copyWeaponsFromPrefabs(fraction);
	}
	
	public int getMapLevelIdForCurrentFraction()
	{
		return mapLevelId[(int)currentFraction];
	}
	
	protected int getLevelNumberForFraction(BelongTo fraction)
	{
		if(fraction==BelongTo.ALIES)
			return totalNumberOfLevelsAlies;
		
		return totalNumberOfLevelsAxis;
	}
	
	/// <summary>
	/// Records are keyed by level id alone, not by side.
	/// </summary>
	public int getStoredBestResultForLevel(int levelId)
	{
		return dataLoader.getRecord(levelId);
	}
	
	public void setStoredBestResultForLevel(int levelId, int val)
	{
		dataLoader.setRecord(levelId, val);
	}
	
	
	
}
