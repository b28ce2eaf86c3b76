/*
 * Base class for full-screen menus. Subclasses register GUIRendererObject items to render and
 * animate, register ClickableControl items to test against mouse clicks, and can draw a background
 * texture. Both lists are created on first add, and every helper returns quietly while a list is
 * still null. The scale helpers store a factor in the shared scale field, which subclasses use to
 * size items relative to the screen.
 */
using UnityEngine;
using System.Collections;

public abstract class GUIComplexScreen : MonoBehaviour {
    public Texture backgroundTexture;

    protected ArrayList guiObjects;
    protected Rect backgroundRect;
    protected float scale;

    protected ArrayList clickableObjects;
    protected bool active = false;
    protected float defaultShowingSpeed = 1.0f;
    public abstract void hide();
    public abstract void show();


    protected GUIComplexScreen() {
       
    }

    protected void initBackgroundRect() {
        // Covers the whole screen; this must be called before drawBackground.
        backgroundRect = new Rect(0, 0, Screen.width, Screen.height );
    }

    protected void addClickable(ClickableControl control) {
        if (clickableObjects == null) {
            clickableObjects = new ArrayList();
        }
        clickableObjects.Add(control);
    }

    protected bool checkClickablePressed() {
        // Only the frame in which the left button goes down counts. The mouse y is flipped because
        // Input counts from the bottom of the screen while GUI rectangles count from the top.
        if (Input.GetMouseButtonDown(0) && clickableObjects != null) {
            float ypos = Screen.height - Input.mousePosition.y;
            // Controls are tested in the order they were registered, and the first one that
            // reports a click ends the search, so later overlapping controls do not fire.
            for (int i = 0; i < clickableObjects.Count; i++) {
                if (((ClickableControl)clickableObjects[i]).isShown()) {
                    if (((ClickableControl)clickableObjects[i]).checkClicked(Input.mousePosition.x, ypos)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    protected float getScaledSize(float originalSize, float scale) {
        return originalSize * scale;
    }

    protected float getCenterScaledPosForObject(float width, float sc) {
        float scaledWidth = getScaledSize(width, sc);
        // For example, a 400 px wide texture at scale 0.5 on a 1000 px screen is 200 px wide and
        // starts at x 400.
        return Screen.width / 2.0f - scaledWidth / 2.0f;
    }

    protected float getCenterScaledPosForImage(Texture txt, float sc) {
        return getCenterScaledPosForObject(txt.width, sc);
    }

    protected void addRendererIfNeeded(GUIRendererObject gobj) {
        if (guiObjects == null) {
            guiObjects = new ArrayList();
        }
        // Duplicate registrations are ignored, so each object is rendered once per pass.
        if (!guiObjects.Contains(gobj)) {
            guiObjects.Add(gobj);
        }

    }

    protected void calculateToScreenWidthScale(float patternWidthScreenScale) {
        // For example, a layout designed for 1280 px width on a 640 px screen gives scale 0.5.
        scale = Screen.width / patternWidthScreenScale;
    }

    protected void calculateToScreenHeightScale(float patternHeightScreenScale) {
        scale = Screen.height / patternHeightScreenScale;
    }

    protected void renderGUIObjects() {
        if (guiObjects == null) {
            return;
        }
        for (int i = 0; i < guiObjects.Count; i++) {
            GUIRendererObject gobj = (GUIRendererObject)guiObjects[i];
            renderGUIObject(gobj);
        }
    }

    protected void setAllShowingSpeed( float ss ){
        if (guiObjects == null) {
            return;
        }
        for (int i = 0; i < guiObjects.Count; i++) {
            GUIRendererObject gobj = (GUIRendererObject)guiObjects[i];
            gobj.setShowingSpeedFactor(ss);
        }
    }

    protected void animateGUIObjects() {
        if (guiObjects == null) {
            return;
        }
        for (int i = 0; i < guiObjects.Count; i++) {
            GUIRendererObject gobj = (GUIRendererObject)guiObjects[i];
            animateGUIObject(gobj);
        }
    }

    protected void renderGUIObject(GUIRendererObject obj) {
        // Hidden objects are skipped at render time, but animateGUIObjects still calls
        // updateLocation on them.
        if (obj != null && !obj.isHidden()) {
            obj.render();
        }
    }

    protected void animateGUIObject(GUIRendererObject obj) {
        if (obj != null) {
            obj.updateLocation();
        }
    }

    protected virtual void drawBackground() {
        GUI.DrawTexture(backgroundRect, backgroundTexture);
    }

    public bool isActive() {
        return active;
    }

  
}
