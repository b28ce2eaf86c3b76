/*
 * Holds a grid of ClickableImage buttons that fill a screen-relative area left to right, then top
 * to bottom. Each image is scaled so its width matches the column width, and its position is
 * computed from its index at the moment it is added. Show, hide, location updates, rendering and
 * clicks are passed on to every child. The grid's own hidden and shown state is read from the last
 * button added.
 */
using UnityEngine;
using System.Collections;

public class ClickableImagesGrid : GUIRendererObject, ClickableControl {

    protected int columns;
    protected int rows;
    protected float padding;
    protected Vector2 position;

    protected ArrayList buttons;

    private float buttonWidth;
    private float buttonHeight;

    protected float scale;

    protected int currentButtonIndex;

    protected float lastScale;

    public ClickableImagesGrid(int cols, int rs, Vector2 pos, float width, float height, float paddingFactor) {
        columns = cols;
        rows = rs;
        buttons = new ArrayList();

        // width, height and pos arrive as fractions of the screen and are converted to pixels
        // here; height is not used after this point.
        width *= Screen.width;
        height *= Screen.height;

        this.padding = Screen.height*paddingFactor;
        // For example, width 0.5 on a 1000 px screen, with padding 10 and 4 columns, gives (500 -
        // 30) / 4 = 117.5 px per column.
        buttonWidth = (width - (columns - 1) * padding) / columns;
        position = new Vector2(Screen.width * pos.x, Screen.height * pos.y);
        // The inherited currentX/currentY fields are reused here to hold the placement of the next
        // button.
        currentY = position.y;
        currentX = position.x;

        currentButtonIndex = 0;

    }

    protected void updateCurrentPosAndScale(Texture txt) {
        // The scale is chosen per texture so that its width fills the column, and lastScale keeps
        // it for callers.
        scale = buttonWidth / txt.width;
        lastScale = scale;
        currentX = position.x + (currentButtonIndex % columns) * (buttonWidth + padding);
        // Integer division of the index gives the row; for example, index 5 with 4 columns lands
        // in column 1, row 1. Row height uses this texture's scaled height, so rows line up only
        // when every texture has the same aspect ratio.
        currentY = position.y + (currentButtonIndex / columns) * (txt.height * scale + padding);
    }


    public void addButton(Texture txt, ActionClickHandler handler, bool enabled = true) {
        updateCurrentPosAndScale(txt);
        ClickableImage ci = new ClickableImage(txt, scale, currentX, currentY, handler, enabled);
        buttons.Add(ci);
        currentButtonIndex++;
    }

    public float getLastButtonScale() {
        return lastScale;
    }

    public override void setShowingSpeedFactor(float sp) {
        for (int i = 0; i < buttons.Count; i++) {
            ((GUIRendererObject)(buttons[i])).setShowingSpeedFactor(sp);
        }
    }
    
    
    
    public override void show(ShowDirection dir, bool fade = false) {
        for (int i = 0; i < buttons.Count; i++) {
            ((GUIRendererObject)(buttons[i])).show(dir,fade);
        }
    }

    public override void hide(ShowDirection dir, bool fade = false) {
        for (int i = 0; i < buttons.Count; i++) {
            ((GUIRendererObject)(buttons[i])).hide(dir, fade);
        }
    }

    public override void updateLocation() {
        for (int i = 0; i < buttons.Count; i++) {
            ((GUIRendererObject)(buttons[i])).updateLocation();
        }
    }

    public void hideButton(int index, ShowDirection dir, bool fade = false) {
        
        // A button that is already hidden is skipped, so its animation is not started again.
        if (!((GUIRendererObject)(buttons[index])).isHidden()) {
            
            ((GUIRendererObject)(buttons[index])).hide(dir, fade);
            
        }
    }

    public ClickableImage getButton(int index) {
        return (ClickableImage)buttons[index];
    }

    public void setHiddenButton(int index) {
        ((GUIRendererObject)(buttons[index])).setHidden();
    }

    public void showButton(int index, ShowDirection dir, bool fade = false) {
        // Likewise, a button is shown only if it is not already fully shown.
        if (!((GUIRendererObject)(buttons[index])).isShown()) {
            ((GUIRendererObject)(buttons[index])).show(dir, fade);
        }
    }

    public override bool isHidden() {
        // With no buttons, the grid counts as hidden and as not shown.
        return buttons.Count > 0 ? ((GUIRendererObject)(buttons[buttons.Count - 1])).isHidden() : true;
    }

    public override bool isShown() {
        return buttons.Count > 0 ? ((GUIRendererObject)(buttons[buttons.Count - 1])).isShown() : false;
    }

    public override void renderInternal() {
        for (int i = 0; i < buttons.Count; i++) {
            ((GUIRendererObject)(buttons[i])).renderInternal();
        }
    }


    public override float getWidth() {
        // The width is all the column widths plus columns-1 paddings.
        return buttonWidth + (buttonWidth + padding) * (columns - 1);
    }

    public override float getHeight() {
        // The height assumes every row is as tall as the last button and counts every row, whether
        // or not it is filled.
        float hh = buttons.Count > 0 ? rows * ((GUIRendererObject)(buttons[buttons.Count - 1])).getHeight() : 0;
        hh += (rows - 1) * padding;
        return hh;
    }

    public void setButtonEnabled(int index, bool en) {
        ClickableImage bh = (ClickableImage)buttons[index];
        bh.setEnabled(en);
    }
    
    
    /// <summary>
    /// The grid ignores renderer actions; handlers are given per button through addButton.
    /// </summary>
    public override void addRendererAction(string name, ActionClickHandler handler, bool enabled) {
        
    }
    
    
    public bool checkClicked(float xx, float yy) {
        
        bool toRet = false;
        for (int i = 0; i < buttons.Count; i++) {
            
            // The code uses |= rather than returning early, so every button gets the click test
            // and overlapping buttons can all fire.
            toRet|=((ClickableImage)buttons[i]).checkClicked(xx, yy);
        }
        return toRet;
    }

    public bool isButtonHidden(int index) {
        return ((GUIRendererObject)(buttons[index])).isHidden();
    }

    
    
    
}
