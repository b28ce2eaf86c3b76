/*
 * A toggle-style slot button: a background swapping between normal and active textures, an
 * optional weapon picture, and owned and price text lines, all shown, hidden, moved and drawn
 * together. Its own press handler wraps the outside one, calling it only from the normal state and
 * then switching to active; the owner clears highlights with deactivate. Without a picture the
 * owned line covers the whole slot, and -1 for owned or price turns those lines into placeholder
 * text or nothing.
 */
using UnityEngine;

public class WeaponShopItem : ClickableImage
{
    protected Texture backgroundActive;
    protected Texture backgroundNormal;

    protected SlideMessage ownedMess;
	protected SlideMessage priceMess;
    protected ClickableImage topImage;
    /// <summary>
    /// Offset of the weapon picture from the slot corner, as fractions of screen width and height.
    /// </summary>
    Vector2 posModif = new Vector2(-0.012f, -0.08f);
    private ActionClickHandler externalHandler;
	protected ToggleState currentState;
	protected int ownedAmount;
	protected int priceAmount;
	protected int forShots;
	private Color prevColor;

	public WeaponShopItem(MultiResSkin skin, Texture background, Texture backgroundAct, Texture textureImage, float scale, float posx, float posy, ActionClickHandler handler, int owned, int price, int fShots) : base(background, scale, posx, posy)
	{
		this.handler = new ActionClickHandler(onPressed);
        if (textureImage != null)
        {
            topImage = new ClickableImage(textureImage, scale, posx + posModif.x * Screen.width, posy + posModif.y * Screen.height);
        }

        externalHandler = handler;
		backgroundNormal = background;
		backgroundActive = backgroundAct;

		// scaledHeight is in pixels, scaledWidth and vertPadding are screen fractions; the owned
		// line starts at 1/1.8 of the slot height and the price line one padding below mid-height,
		// about 0.67 of it.
		float scaledHeight = scale * background.height;
		float scaledWidth = scale * background.width / Screen.width;
		float vertPadding = scaledHeight/6.0f / Screen.height;

		// Amounts are set before the messages are built because the text methods read them; a
		// subclass override also runs here, before the subclass constructor body.
		ownedAmount = owned;
		priceAmount = price;
		forShots = fShots;

        ownedMess = new SlideMessage(new Vector2(posx / Screen.width, (posy + scaledHeight / 1.8f) / Screen.height), scaledWidth, vertPadding, getOwnedString(), skin);
        priceMess = new SlideMessage(new Vector2(posx / Screen.width, (posy + scaledHeight / 2.0f) / Screen.height + vertPadding), scaledWidth, 2.0f * vertPadding, getPriceString(), skin);
		
        if(textureImage == null)
        {
            ownedMess = new SlideMessage(new Vector2(posx / Screen.width, posy / Screen.height), scaledWidth, scaledHeight / Screen.height, getOwnedString(), skin);
        }
	}

	protected virtual string getOwnedString()
	{
		return ownedAmount != -1 ? "OWNED: " + ownedAmount : "New weapons will come\nsoon!";
	}

	protected virtual string getPriceString()
	{
		// Example: price 50 for 3 shots gives PRICE: $50 with FOR 3 SHOTS on a second line; for 1
		// shot the second line is dropped, and -1 leaves the line empty.
		return priceAmount != -1 ? "PRICE: $" + priceAmount + (forShots > 1 ? "\nFOR " + forShots + " SHOTS" : string.Empty): string.Empty;
	}

	public void setOwned(int number)
	{
		ownedAmount = number;
		ownedMess.updateContent (getOwnedString());
	}


    protected void setImageToState()
    {
		if(currentState == ToggleState.NORMAL)
        {
            setImage(backgroundNormal);
        }
        else
        {
            setImage(backgroundActive);
        }
    }

    public override void show(ShowDirection dir, bool fade = false)
    {
        base.show(dir, fade);
        if(topImage != null)
        {
            topImage.show(dir, fade);
        }
        ownedMess.show(dir, fade);
        priceMess.show(dir, fade);
    }

    public override void hide(ShowDirection dir, bool fade = false)
    {
        base.hide(dir, fade);
        if(topImage != null)
        {
            topImage.hide(dir, fade);
        }
        ownedMess.hide(dir, fade);
        priceMess.hide(dir, fade);
    }

    /// <summary>
    /// Only the background takes the fade alpha; the picture and texts draw with the current color,
    /// and an owned count of zero draws the owned line red.
    /// </summary>
    public override void renderInternal()
    {
        if (fading)
        {
            prevColor = GUI.color;
            GUI.color = new Color(prevColor.r, prevColor.g, prevColor.b, currentAlpha);
        }

        base.renderInternal();
		
        if (fading)
        {
            GUI.color = prevColor;
        }

        if(topImage != null)
        {
            topImage.render();
        }

        if (ownedAmount == 0)
        {
            prevColor = GUI.color;
            GUI.color = Color.red;
        }
		if(ownedMess != null)
        	ownedMess.render();

        if (ownedAmount == 0)
        {
            GUI.color = prevColor;
        }

        priceMess.render();

    }

    public override void updateLocation()
    {
		base.updateLocation ();
        
        if (topImage != null)
        {
            topImage.updateLocation();
        }

		ownedMess.updateLocation ();
        priceMess.updateLocation();
    }

    /// <summary>
    /// Clicking an already active slot does nothing; with no outside handler the slot never becomes
    /// active.
    /// </summary>
    protected void onPressed()
    {
		if (currentState == ToggleState.NORMAL && externalHandler != null)
        {
            externalHandler();
        }
        
        if (externalHandler != null)
        {
            currentState = ToggleState.ACTIVE;
            setImageToState();
        }
    }

    public void deactivate()
    {
        currentState = ToggleState.NORMAL;
        setImageToState();
    }

    public void activate()
    {
        currentState = ToggleState.ACTIVE;
        setImageToState();
    }
}
