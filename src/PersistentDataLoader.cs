/*
 * Saves and restores per-side progress in PlayerPrefs: money, points, weapon ammo, per-level
 * results and per-level records. WeaponState and LevelState each turn one entry into a
 * colon-joined string and back. PersistentDataLoader joins those entries with '|' under a key
 * suffixed with the side's enum name. Level results live in an in-memory list per side that starts
 * empty and is filled from storage only by loadLevelsData. setMedalsForLevel edits that list, and
 * storePassedLevels writes it back. Reading money or points also records whether a side has saved
 * data, which isStateStoredForFraction reports.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One weapon's id and ammo count, stored as "id:ammo", for example 3:12.
/// </summary>
public class WeaponState
{
    private static char[] internalSeparator = new char[] { ':' };
    
    private int id;
    private int ammo;

    public WeaponState(int idd, int am)
    {
        id = idd;
        ammo = am;
    }

    public int getId()
    {
        return id;
    }

    public int getAmmo()
    {
        return ammo;
    }

    /// <summary>
    /// Returns null unless the string splits into exactly two fields, so "3:12" parses but "3" or
    /// "3:12:1" gives null. int.Parse throws on a non-numeric field instead of returning null.
    /// </summary>
    public static WeaponState parse(string str)
    {
        string[] elements = str.Split(internalSeparator);
        if (elements.Length == 2)
        {
            int id = int.Parse(elements[0]);
            int ammo = int.Parse(elements[1]);

            return new WeaponState(id, ammo);
        }

        return null;
    }

    public string toString()
    {
        return string.Empty + id + ":" + ammo;
    }
}

/// <summary>
/// A level's id, the side now holding it and its medal count, stored as "id:side:medals". For
/// example, 4:1:2 means level 4 is held by ALIES with 2 medals.
/// </summary>
public class LevelState
{
    private static char[] internalSeparator = new char[] { ':' };

    private BelongTo belongTo;
    private int id;
    private int medals;

    public LevelState(int idd, BelongTo bTo, int med)
    {
        id = idd;
        belongTo = bTo;
        medals = med;
    }

    public static LevelState parse(string str)
    {
        string[] elements = str.Split(internalSeparator);
        if (elements.Length == 3)
        {
            int id = int.Parse(elements[0]);
            // The numeric side is cast straight to BelongTo, the reverse of the (int) cast in
            // toString.
            BelongTo belongTo = (BelongTo)int.Parse(elements[1]);
            int medals = int.Parse(elements[2]);

            return new LevelState(id, belongTo, medals);
        }

        return null;
    }

    public int getMedals()
    {
        return medals;
    }

    public BelongTo getBelongTo()
    {
        return belongTo;
    }

    public void setMedals(int meds)
    {
        medals = meds;
    }

    public void setBelongTo(BelongTo fraction)
    {
        belongTo = fraction;
    }

    public string toString()
    {
        return string.Empty + id + ":" + (int)belongTo + ":" + medals;
    }

    public int getId()
    {
        return id;
    }
}

public class PersistentDataLoader
{
    /// <summary>
    /// Each key is concatenated with a side or a level id, and a BelongTo value joins by its name,
    /// so money for AXIS lives under MONEY_KEYAXIS.
    /// </summary>
    private string MONEY_KEY = "MONEY_KEY";
    private string POINTS_KEY = "POINTS_KEY";
    private string LEVELS_DATA_KEY = "LEVELS_DATA_KEY";
    private string WEAPONS_KEY = "WEAPONS_KEY";
    private string RECORD_KEY = "RECORD_KEY";
    /// <summary>
    /// Joins the entries of a list; the entries themselves use ':' inside, so the two separators
    /// never clash.
    /// </summary>
    private char[] separator = new char[] { '|' };
    /// <summary>
    /// One slot per side, indexed by (int)BelongTo, so only AXIS and ALIES are valid arguments;
    /// NOT_ACTIVE (2) lies outside both two-slot arrays.
    /// </summary>
    private ArrayList[] levelLists = null; 
    /// <summary>
    /// Set by getStoredMoney or getStoredPoints when they find a saved value other than -1, and
    /// cleared only by clearData.
    /// </summary>
    private bool[] hasStoredData;

	/// <summary>
	/// The money and points reads run only for their side effect of filling hasStoredData. The
	/// level lists stay empty until loadLevelsData is called.
	/// </summary>
	public PersistentDataLoader()
	{
        // init levels
        levelLists = new ArrayList[2];
        levelLists[0] = new ArrayList();
        levelLists[1] = new ArrayList();

        // init
        hasStoredData = new bool[2];

        // load initial values number of money
        getStoredMoney(BelongTo.ALIES);
        getStoredMoney(BelongTo.AXIS);
        // number of points value
        getStoredPoints(BelongTo.ALIES);
        getStoredPoints(BelongTo.AXIS);
	}

    /// <summary>
    /// -1 means no record has been saved for that level id. Keys are per level, such as
    /// RECORD_KEY4, and are shared by both sides.
    /// </summary>
    public int getRecord(int lid)
    {
        return PlayerPrefs.GetInt(RECORD_KEY + lid, -1);
    }

    public void setRecord(int lid, int val)
    {
        PlayerPrefs.SetInt(RECORD_KEY + lid, val);
    }

    /// <summary>
    /// Resets a side to the "no data" state. -1 is the same default the getters use for absent
    /// values, so afterwards getStoredMoney and getStoredPoints no longer mark the side as stored.
    /// An empty level list is saved, and the cached list is replaced so later edits start fresh.
    /// </summary>
    public void clearData(BelongTo fraction)
    {
        levelLists[(int)fraction] = new ArrayList();
        storePassedLevels(levelLists[(int)fraction], fraction);
        storeMoney(-1, fraction);
        storePoints(-1, fraction);
        hasStoredData[(int)fraction] = false;

        // Clear the stored weapons
        PlayerPrefs.SetString(WEAPONS_KEY + fraction, string.Empty);
    }

    /**
     * Weapons will be stored as ID:AMMO
     */ 
    public void persistWeaponData(ArrayList shopWeaponDatas, BelongTo currentFraction)
    {
        string data = string.Empty;

        // Builds "id:owned|id:owned...". For example, weapons 3 and 7 owning 5 and 0 give
        // "3:5|7:0". Every element must be a WeaponShopData, or the cast throws.
        for (int i = 0; i < shopWeaponDatas.Count; i++)
        {
            WeaponShopData shopData = (WeaponShopData)shopWeaponDatas[i];
            WeaponState st = new WeaponState(shopData.id, shopData.getOwnedNumber());

            if (i != 0)
            {
                data += separator[0];
            }
            data += st.toString();
        }

        PlayerPrefs.SetString(WEAPONS_KEY + currentFraction, data);
    }

    /// <summary>
    /// Get the stored fraction weapons
    /// </summary>
    public ArrayList getWeaponsDataForFraction(BelongTo currentFraction)
    {
        ArrayList data = new ArrayList();

        string weapString = PlayerPrefs.GetString(WEAPONS_KEY + currentFraction, string.Empty);
        // An absent or empty string yields an empty list, and entries that do not split into two
        // fields are skipped.
        if (weapString != string.Empty)
        {
            string[] weaponsArray = weapString.Split(separator);
            for (int i = 0; i < weaponsArray.Length; i++)
            {
                WeaponState state = WeaponState.parse(weaponsArray[i]);
                if (state != null)
                {
                    data.Add(state);
                }
            }
        }

        return data; 
    }

    public bool isStateStoredForFraction(BelongTo fraction)
    {
        ArrayList levels = getArrayListForFraction(fraction);

        // True when money or points were found saved for this side, or when the cached level list
        // holds more than one entry. That list only has entries after loadLevelsData or
        // setMedalsForLevel.
        return this.hasStoredData[(int)fraction] || levels.Count > 1;
    }

    public float getStoredMoney(BelongTo fraction)
    {
        float storedMoney = PlayerPrefs.GetFloat(MONEY_KEY + fraction, -1);

        // Any saved value other than -1, including 0, marks the side as having stored data.
        if (storedMoney != -1)
        {
            hasStoredData[(int)fraction] = true;
        }
    
        return storedMoney;
    }

    public int getStoredPoints(BelongTo fraction)
    {
        int storedPoints = PlayerPrefs.GetInt(POINTS_KEY + fraction, -1);

        if (storedPoints != -1)
        {
            hasStoredData[(int)fraction] = true;
        }

        return storedPoints;
    }

    public void storeMoney(float money, BelongTo fraction)
    {
        PlayerPrefs.SetFloat( MONEY_KEY + fraction, money );
    }

    public void storePoints(int points, BelongTo fraction)
    {
        PlayerPrefs.SetInt( POINTS_KEY + fraction, points );
    }

    /// <summary>
    /// Serializes the given list, which need not be the cached one, as "id:side:medals" entries
    /// joined by '|' and overwrites the side's saved string. An empty list saves an empty string.
    /// </summary>
    public void storePassedLevels(ArrayList levelsDataList, BelongTo fraction)
    {
        string passedLevelsStored = string.Empty;

        for (int i = 0; i < levelsDataList.Count; i++)
        {
            if (i != 0)
            {
                passedLevelsStored = passedLevelsStored + separator[0];
            }
            passedLevelsStored += ((LevelState)levelsDataList[i]).toString();
        }

        PlayerPrefs.SetString(LEVELS_DATA_KEY + fraction, passedLevelsStored);

    }

    /// <summary>
    /// Returns the live cached list, so edits made by callers change what later saves write.
    /// </summary>
    public ArrayList getPassedLevels(BelongTo fraction)
    {
        return getArrayListForFraction(fraction);
    }

    /// <summary>
    /// Replaces the side's cached list with what is saved. Unsaved edits made through
    /// setMedalsForLevel with persist false are lost.
    /// </summary>
    public void loadLevelsData(BelongTo fraction)
    {
        levelLists[(int)fraction] = loadStoredPassedLevels(fraction);
    }

    protected ArrayList loadStoredPassedLevels(BelongTo fraction)
    {
        string passedLevels = PlayerPrefs.GetString(LEVELS_DATA_KEY + fraction, string.Empty);

        ArrayList levelsData = new ArrayList();
        // Next deserialize the data
        if (passedLevels != string.Empty)
        {
            string[] passedLevelsMetadata = passedLevels.Split(separator);

            for (int i = 0; i < passedLevelsMetadata.Length; i++)
            {
                Debug.Log( passedLevelsMetadata[i] );
                // Malformed entries are logged and dropped instead of stopping the load.
                LevelState state = LevelState.parse(passedLevelsMetadata[i]);
                
                if (state != null)
                {
                    Debug.Log("Loaded " + state.toString());
                    levelsData.Add( state );
                }
            }
        }

        return levelsData;
    }

    protected ArrayList getArrayListForFraction(BelongTo fraction)
    {
        return levelLists[(int)fraction];
    }

    /// <summary>
    /// Counts the entries in this side's list that are held by that same side, so a level recorded
    /// as held by the other side is not counted.
    /// </summary>
    public int getPassedLevelsNumberForFraction(BelongTo fraction)
    {
        int passedLevelsNum = 0;

        ArrayList levels = getArrayListForFraction(fraction);

        for (int i = 0; i < levels.Count; i++)
        {
            LevelState state = (LevelState)levels[i];

            if (state.getBelongTo() == fraction)
            {
                passedLevelsNum += 1;
            }
        }

        return passedLevelsNum;
    }

    /// <summary>
    /// currentFraction picks the list to edit and save, and fraction is the side to record as
    /// holding the level. Every entry with a matching id is updated, not just the first.
    /// </summary>
    public void setMedalsForLevel(int levelId, BelongTo currentFraction, BelongTo fraction, int medals, bool persist)
    {
        bool updated = false;
        bool levelFound = false;

        Debug.Log("Calling set medals");

        ArrayList levelsData = getArrayListForFraction(currentFraction);
        
        for (int i = 0; i < levelsData.Count; i++)
        {
            LevelState state = (LevelState)levelsData[i];
            if (state.getId() == levelId)
            {
                levelFound = true;
                // Medals only ever rise: an existing 2 with a new 1 stays 2, while a new 3
                // replaces it.
                if (state.getMedals() < medals)
                {
                    state.setMedals(medals);
                    updated = true;
                }

                if (state.getBelongTo() != fraction)
                {
                    state.setBelongTo(fraction);
                    updated = true;
                }
            }
        }

        // Not found so it should be created
        if (!levelFound)
        {
            // A missing level is appended with the given medals, even when that count is 0.
            LevelState newState = new LevelState(levelId, fraction, medals);
            updated = true;
            levelsData.Add(newState);
        }

        // Without persist, changes stay only in the cached list until a later storePassedLevels
        // call saves them or loadLevelsData discards them.
        if (updated && persist)
        {
            Debug.Log("Storing levels");
            storePassedLevels(levelsData, currentFraction);
        }
    }

    /// <summary>
    /// Returns the first matching entry from the cached list, or null. The returned object is
    /// shared with the list, so calling its setters changes cached data without saving it.
    /// </summary>
    public LevelState getLevelState( int id, BelongTo currentFraction )
    {
        ArrayList levelsData = getArrayListForFraction(currentFraction);
        for (int i = 0; i < levelsData.Count; i++)
        {
            LevelState state = (LevelState)levelsData[i];
            if (state.getId() == id)
            {
                return state;
            }
        }

        return null;
    }
}
