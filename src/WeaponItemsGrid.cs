using System;
using UnityEngine;

public class WeaponItemsGrid : ClickableImagesGrid
{
    protected Texture normalBackTxt;
    protected Texture activeBackTxt;
	protected MultiResSkin itemsSkin;
    public WeaponItemsGrid(MultiResSkin itSkin, Texture normalBack, Texture activeBack, int cols, int rs, Vector2 pos, float width, float height, float paddingg) : base(cols, rs, pos, width, height, paddingg)
    {
		normalBackTxt = normalBack;
		activeBackTxt = activeBack;

		itemsSkin = itSkin;
    }

	public void addButton(Texture topTxt, ActionClickHandler handler, int price, int owned, int forShots = 0)
	{
		updateCurrentPosAndScale(normalBackTxt);
		
		WeaponShopItem itemBut = new WeaponShopItem(itemsSkin, normalBackTxt, activeBackTxt, topTxt, scale, currentX, currentY, handler, owned, price, forShots);
		buttons.Add(itemBut);
		currentButtonIndex++;
	}

	public void addButtonForce(Texture topTxt, ActionClickHandler handler, int owned, int range, int force, int heal)
	{
		updateCurrentPosAndScale(normalBackTxt);
		
		WeaponShopItemForce itemBut = new WeaponShopItemForce(itemsSkin, normalBackTxt, activeBackTxt, topTxt, scale, currentX, currentY, handler, owned, range, force, heal);
		buttons.Add(itemBut);
		currentButtonIndex++;
	}

    public void deselectButton(int index)
    {
        ((WeaponShopItem)buttons[index]).disactivate();
    }

    public void selectButton(int index)
    {
        if(index < buttons.Count)
        {
			((WeaponShopItem)buttons[index]).activate();
        }
    }

}
