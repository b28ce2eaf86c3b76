/*
 * Shows a clickable ammo image with a text message holding the owned-ammo count laid over it. The
 * image and the message are moved, shown, hidden and rendered together, and the base image is
 * always handled first.
 */
using UnityEngine;

public class AmmoCounter : ClickableImage {

    private SlideMessage ammoInfo;
    private int ownedAmmo;
    private float widthModifier = 0.9f;

    private float heightModifier = 0.95f;
    public AmmoCounter(MultiResSkin skin, Texture txt, float scale, float posx, float posy, int ammo, ActionClickHandler handler) :
        base(txt, scale, posx, posy, handler, true) {
        ownedAmmo = ammo;
        // The message takes normalized coordinates, so the pixel position is divided by the screen
        // size; for example, posx 400 on an 800 px wide screen gives 0.5.
        float normPosx = (posx / Screen.width);
        float normPosy = (posy / Screen.height);

        // getHeight and getWidth are valid here because the base constructor has already computed
        // the scaled size. The modifiers size the message to 95% of the image height and 90% of
        // its width.
        float normHeight = (getHeight() / Screen.height)*heightModifier;
        float normWidth = (getWidth() / Screen.width)*widthModifier;
        ammoInfo = new SlideMessage(new Vector2(normPosx, normPosy), normWidth, normHeight, getMessage(), skin, false);




    }

    protected string getMessage() {
        return "" + ownedAmmo;
    }


    public void updateAmmo(int ammo) {
        ownedAmmo = ammo;
        // The new text has to be pushed to the message, because changing ownedAmmo alone does not
        // change what is drawn.
        ammoInfo.updateContent(getMessage());
    }

    public override void renderInternal() {
        base.renderInternal();
        ammoInfo.render();
    }

    public override void updateLocation() {
        base.updateLocation();
        ammoInfo.updateLocation();
    }

    public override void show(ShowDirection dir, bool fade = false) {
        base.show(dir, fade);
        ammoInfo.show(dir, fade);
    }

    public override void hide(ShowDirection dir, bool fade = false) {
        base.hide(dir, fade);
        ammoInfo.hide(dir, fade);
    }

    public void updateAmmoImage(Texture texture) {
        setImage(texture);
    }


}
