/*
 * Renders and hit-tests two top-screen buttons: an options button at the top left and a view-mode
 * button at the top right. The constructor fixes scale and margin from screen width, and
 * addRendererAction creates each button when given its handler. The show, hide, render, update and
 * click calls pass through to whichever buttons exist. switchMode toggles between shooting and
 * viewing and swaps the view button's image.
 */
using UnityEngine;

public class TopControlsRenderer : GUIRendererObject, ClickableControl 
{
	
	#region textures

	private Texture lorneteTexture;
	private Texture optionsTexture;
	private Texture[] weaponsTexture;
	#endregion
	//Default margin from up-left corner
	private float defMargin = 0.01f;
	//Scale factor to apply on textures
	private float scale;
	//Summ of height factors
	private float height;
	//Top Controls
	private ClickableImage toolsOption;				//Show tools button
	private ClickableImage lorneteOption;			//Show tools button
	private ViewMode currentMode;					//Current view mode

	private GameManagerScript gameManager;

	public TopControlsRenderer(Texture lrTexture, Texture optTexture, Texture[] weapTexture) {
		gameManager = GameObject.Find("GameManager").GetComponent("GameManagerScript") as GameManagerScript;
		lorneteTexture = lrTexture;
		optionsTexture = optTexture;
		weaponsTexture = weapTexture;
		// Textures are sized against a 960-pixel-wide reference: a 1920-wide screen gives scale 2
		// and a margin of 19.2 pixels.
		scale = ((float)Screen.width/960);
		showingSpeed = 0.2f;
		defMargin *= Screen.width;
		// Height is the scaled view-button texture plus one margin above and one below.
		height = scale * lorneteTexture.height + 2 * defMargin;
		currentMode = ViewMode.SHOOT;
	}

	public float getScale() {
		return scale;
	}

	public float getDefMargin() {
		return defMargin;
	}

	public ViewMode getCurrentViewMode() {
		return currentMode;
	}

	public void switchMode() {
		currentMode = currentMode == ViewMode.SHOOT? ViewMode.VIEW : ViewMode.SHOOT;
		setImageForMode();
	}

	private void setImageForMode() {
		if(lorneteOption != null ) {
			// In view mode the button shows the first weapon texture, or the lornete texture when
			// no weapon textures were given; in shoot mode it shows the lornete texture.
			Texture tex = currentMode == ViewMode.VIEW ? (weaponsTexture!=null ? weaponsTexture[0] : lorneteTexture) :  lorneteTexture;
			lorneteOption.setImage(tex);
		}
	}
	
	public override void addRendererAction(string name, ActionClickHandler handler, bool enabled = true) {	
		// Only the options button is pushed down by the advert margin, which is given as a
		// fraction of screen height.
		float advertOffset = gameManager.hasAdvert? gameManager.advertMargin * Screen.height : 0;
		// Other names are ignored, and repeating a name replaces that button.
		if(name == "OPTIONS") {
			toolsOption = new ClickableImage(optionsTexture,scale,defMargin, defMargin+advertOffset, handler, enabled);
			toolsOption.setShowingSpeedFactor(showingSpeed);
		} 
		if(name == "VIEW") {
			lorneteOption = new ClickableImage(lorneteTexture,scale,(int)(Screen.width - defMargin - (scale*lorneteTexture.width)), defMargin , handler, enabled);
			lorneteOption.setShowingSpeedFactor(showingSpeed);
		}
	}

	#region renderer methods

	public override bool isHidden() {
		// Reflects the options button only, so OPTIONS must be added before these state queries
		// are used.
		return toolsOption.isHidden();
	}

	public override bool isShown() {
		return toolsOption.isShown();
	}
	
	public override void show(ShowDirection dir, bool fade = false) {
		if(toolsOption != null) {
			toolsOption.show(dir,fade);
		}
		if(lorneteOption != null) {
			lorneteOption.show(dir, fade);
		}
	}
	
	public override void hide(ShowDirection dir, bool fade = false) {
		if(toolsOption != null) {
			toolsOption.hide(dir, fade);
		}
		if(lorneteOption != null) {
			lorneteOption.hide(dir, fade);
		}
	}

	public void hideViewButton(ShowDirection dir, bool fade) {
		if(lorneteOption != null) {
			lorneteOption.hide(dir, fade);
		}
	}
	public void showViewButton(ShowDirection dir, bool fade) {
		if(lorneteOption != null) {
			lorneteOption.show(dir, fade);
		}
	}
	
	public override void renderInternal() {
		if(toolsOption != null && !toolsOption.isHidden()) {
			toolsOption.render();
		}
		if(lorneteOption != null && !lorneteOption.isHidden()) {
			lorneteOption.render();
		}
	}

	public override void updateLocation()
	{
		if(toolsOption != null) {
			toolsOption.updateLocation();
		}
		if(lorneteOption != null) {
			lorneteOption.updateLocation();
		}
	}
	
	public override float getHeight () {
		return height;
	}

	public override float getWidth () {
		// Spans the full screen width once the view button exists at the right edge.
		return lorneteOption!=null? Screen.width: toolsOption.getWidth();
	}

	#endregion

	#region actions input

	public bool checkClicked(float cx, float cy) {

		// The options button is tested first, and the first hit ends the check.
		if(toolsOption != null && toolsOption.checkClicked(cx,cy))
			return true;
		if(lorneteOption != null && lorneteOption.checkClicked(cx,cy))
			return true;
		
		return false;
	}

	#endregion
}
