/*
 * An immediate-mode GUI button that keeps a caption, a click callback and an enabled flag, and
 * calls the callback when it is clicked during render.
 */
using UnityEngine;

public class ButtonHandled {
    private string caption;
    private ActionClickHandler clickHandler;
    private bool enabled = false;

    public ButtonHandled(string c, ActionClickHandler ch) {
        caption = c;
        clickHandler = ch;
        enabled = true;
    }

    public void setEnabled(bool flag) {
        enabled = flag;
    }

    public void setCaption(string capt) {
        caption = capt;
    }

    public void render(int xx, int yy, int ww, int hh) {
        // GUI.enabled is global, so it is reset to true afterwards; otherwise every control drawn
        // later in the same pass would also be disabled.
        GUI.enabled = enabled;
        if (GUI.Button(new Rect(xx, yy, ww, hh), caption)) {
            clickHandler();
        }
        GUI.enabled = true;
    }

}
