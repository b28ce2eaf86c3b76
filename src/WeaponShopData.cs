/*
 * The shop record for one weapon: its price, stats, images and how many shots the player owns. The
 * object persists across scene loads. ownedNumber starts from startOwnedNumber in Awake and then
 * changes as shots are bought and used.
 */
using UnityEngine;

public class WeaponShopData : MonoBehaviour {

    public int id;
    public Texture shopImage;
    public Texture ammoTexture;
    public float range;
    public float price = 100f;
    public float power;
    public int forShots = 10;
    public int heal;
    public bool liberate;
    public int startOwnedNumber;
    public string weaponName;

    public string weaponDescription;

    public int shooterId ;
    protected int ownedNumber;

    private void Awake() {
        setInitialOwnedNumber();
    }
    void Start () 
	{
        DontDestroyOnLoad(gameObject);
    }

    public void setInitialOwnedNumber() {
        ownedNumber = startOwnedNumber;
    }
    public void decreaseOwnedAmmo(int amount) 
	{
		ownedNumber-= amount;
	}

    public int getOwnedNumber() 
	{
        return ownedNumber;
    }

    public void addOwnedUnits() 
	{
        // Each purchase adds forShots units, 10 by default.
        ownedNumber += forShots;
    }

    public void setOwnedUnits(int val) 
	{
        ownedNumber = val;
    }
}
