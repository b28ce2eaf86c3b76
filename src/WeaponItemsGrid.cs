/*
 * Grid of weapon slot buttons built on ClickableImagesGrid, holding the skin and the normal and
 * highlighted backgrounds each slot uses. Both add methods place the new item at the base's
 * currentX, currentY and scale after updateCurrentPosAndScale, then advance currentButtonIndex;
 * addButtonForce builds the stats variant the weapon select screen uses.
 */
using System;
using UnityEngine;

public class WeaponItemsGrid : ClickableImagesGrid
{
    protected Texture normalBackTxt;
    protected Texture activeBackTxt;
	protected MultiResSkin itemsSkin;
    public WeaponItemsGrid(MultiResSkin itSkin, Texture normalBack, Texture activeBack, int cols, int rows, Vector2 pos, float width, float height, float paddingFactor) : base(cols, rows, pos, width, height, paddingFactor)
    {
		normalBackTxt = normalBack;
		activeBackTxt = activeBack;

		itemsSkin = itSkin;
    }

	public void addButton(Texture topTxt, ActionClickHandler handler, int price, int owned, int forShots = 0)
	{
		updateCurrentPosAndScale(normalBackTxt);
		
		WeaponShopItem item = new WeaponShopItem(itemsSkin, normalBackTxt, activeBackTxt, topTxt, scale, currentX, currentY, handler, owned, price, forShots);
		buttons.Add(item);
		currentButtonIndex++;
	}

	public void addButtonForce(Texture topTxt, ActionClickHandler handler, int owned, int range, int force, int heal)
	{
		updateCurrentPosAndScale(normalBackTxt);
		
		WeaponShopItemForce item = new WeaponShopItemForce(itemsSkin, normalBackTxt, activeBackTxt, topTxt, scale, currentX, currentY, handler, owned, range, force, heal);
		buttons.Add(item);
		currentButtonIndex++;
	}

    /// <summary>
    /// Both methods cast to WeaponShopItem, which also covers WeaponShopItemForce; selectButton
    /// ignores an index past the added buttons.
    /// </summary>
    public void deselectButton(int index)
    {
        ((WeaponShopItem)buttons[index]).deactivate();
    }

    public void selectButton(int index)
    {
        if(index < buttons.Count)
        {
			((WeaponShopItem)buttons[index]).activate();
        }
    }

}
