/*
 * Draws a texture at a fixed pixel position, scaled by a factor, dims it to 30% alpha when
 * disabled, and calls a handler when a click lands inside its rectangle. The drawn rectangle adds
 * the base class offset currentX/currentY, but the click test uses only the fixed position.
 */
using UnityEngine;

/**
 * Note: texture passed in constructor can't be NULL.
 * */
public class ClickableImage : GUIRendererObject, ClickableControl {
    protected Texture gtexture;
    protected float scale;
    protected int posxint;
    protected int posyint;

    protected float destW;
    protected float destH;

    protected ActionClickHandler handler;
    protected bool enabled;

    protected Rect destRect;

    protected Color savedColor;
    protected Color disabledColor = new Color( 1f, 1f, 1f, 0.3f );
    protected Color enabledColor = new Color( 1f, 1f, 1f, 1f );
	
    
    public ClickableImage(Texture texture, float scale, float posx, float posy, ActionClickHandler handler = null, bool enabled = true) {
        
        
        gtexture = texture;
        this.scale = scale;
        this.posxint = (int)posx;
        this.posyint = (int)posy;
        // The size has to be set here because getWidth and getHeight depend on it, and AmmoCounter
        // calls them in its own constructor.
        updateSize();
        this.handler = handler;
        this.enabled = enabled;
    }

    protected void updateSize() {
        // For example, a 200x100 texture at scale 0.5 is drawn at 100x50.
        destW = scale * gtexture.width;
        destH = scale * gtexture.height;
    }

    public override float getXLocation() {
        return posxint;
    }

    public override float getYLocation() {
        return posyint;
    }

    
    
    public override void addRendererAction(string name, ActionClickHandler handler, bool enab) {
        this.handler = handler;
        this.enabled = enab;
    }


    public override void renderInternal() {

        // GUI.color is global, so the previous color is saved and restored after drawing;
        // otherwise every control drawn later would also be dimmed.
        if( !enabled ){
            savedColor = GUI.color;
            GUI.color = disabledColor;
        }


        // The rectangle is rebuilt from the current offset unless the image was already shown on
        // the previous frame, so it stays fixed while the image rests in place.
        if (prevShowState != ShowState.SHOWN && !isHidden()) {
            destRect = new Rect(currentX + posxint, currentY + posyint, destW, destH);
            
            
        }
        prevShowState = currShowState;
        GUI.DrawTexture(destRect, gtexture,ScaleMode.ScaleToFit);

        if( !enabled ){
            GUI.color = savedColor;
        }

    }


    public override float getHeight() {
        return destH;
    }

    public override float getWidth() {
        return destW;
    }

    public void setEnabled(bool enabled) {
        this.enabled = enabled;
    }

    /// <summary>
    /// setImage does not call updateSize, so a new texture is drawn inside the old rectangle;
    /// ScaleToFit keeps its aspect ratio within it.
    /// </summary>
    public void setImage(Texture texture) {
        this.gtexture = texture;
    }


    public Vector2 getPosition() {
        return new Vector2(posxint, posyint);
    }



    public bool checkClicked(float cx, float cy) {
        // The hit test includes all four edges and ignores the slide offset. When it passes, the
        // handler is called, so an enabled image needs a non-null handler.
        if (enabled && !isHidden() && cx >= posxint && cx <= posxint + destW &&
            cy >= posyint && cy <= posyint + destH) {
            handler();
            return true;
        }
        return false;
    }
}
