/*
 * Slot variant for the weapon select screen showing range and power, or a heal or liberate effect,
 * instead of a price; the base's price field carries the range and is -1 for empty slots.
 */
using UnityEngine;

public class WeaponShopItemForce : WeaponShopItem
{
	
	protected int force;
	protected int heal;

	public WeaponShopItemForce(MultiResSkin skin, Texture background, Texture backgroundAct, Texture textureImage, float scale, float posx, float posy, ActionClickHandler handler, int owned, int range, int forceAmount, int healAmount) : base(skin, background, backgroundAct, textureImage, scale, posx, posy, handler, owned, range, 0)
	{
		force = forceAmount;
		heal = healAmount;
		// The base constructor already built the price line through this override while force and
		// heal were still zero, so it is rebuilt once they are set.
		priceMess.updateContent (getPriceString ());
	}

	protected override string getOwnedString()
	{
		return ownedAmount != -1 ? "OWNED: " + ownedAmount : "Get more weapons in barracks";
	}

	protected override string getPriceString()
	{
		// Positive heal prints an amount, -1 a full cure, -2 liberation; any other negative value
		// falls through to range and power.
		if(heal != 0)
		{
			if(heal > 0)
				return priceAmount != -1 ? "CURE: " + heal : string.Empty;
			if(heal == -1)
				return priceAmount != -1 ? "CURES FULLY" : string.Empty;
			if(heal == -2)
				return priceAmount != -1 ? "LIBERATES PRISONERS" : string.Empty;
		}
		return priceAmount != -1 ? "RANGE: " + priceAmount + "\nPOWER: " + force : string.Empty;
	}

	
}
