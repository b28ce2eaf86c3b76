/*
 * A slide-animated GUI button built on SlideMessage. It uses the inherited message string as its
 * caption and the inherited destRect as its area.
 */
using UnityEngine;

public class ButtonRenderer : SlideMessage {

    protected ActionClickHandler clickHandler;
    protected bool enabled = false;

    

    public ButtonRenderer(Vector2 position, float ww, float hh, string caption, ActionClickHandler ch, MultiResSkin skin) :
        base(position, ww, hh, caption, skin, false) {
        clickHandler = ch;
        enabled = true;
    }

    /*
     * Important: Renderer uses message as caption 
     * */
    public override void addRendererAction(string name, ActionClickHandler handler, bool enabled) {
        // Rebinds the whole button at once, replacing the caption, the enabled state and the click
        // handler.
        message = name;
        this.enabled = enabled;
        clickHandler = handler;
    }

    public void setEnabled(bool flag) {
        enabled = flag;
    }

    public void setCaption(string capt) {
        message = capt;
    }

    protected override void renderInternalControl() {
        GUI.enabled = enabled;
        // enabled is checked here as well as through GUI.enabled, and a null handler is skipped,
        // so clicking a disabled or unbound button does nothing.
        if (GUI.Button(destRect, message) && enabled) {
            if (clickHandler != null) {
                clickHandler();
            }
        }
        GUI.enabled = true;
    }
}
