/*
 * Fills the left or right half of the screen with a background texture for one player, with the
 * player's name in the top fifth and a hint in the band just below it. The rectangles are built in
 * updateInternal from the base class offset currentX/currentY, so the whole panel moves with that
 * offset.
 */
using UnityEngine;

public class ColorPlayerRenderer : GUIRendererObject {

    private Texture backgroundTexture;
    private string playerName;
    private string hintText;
    private Rect drawRect;
    private Rect labelRect;
    private Rect hintRect;

    private int playerId;

    private float halfScreenWidth;
    private float halfScreenHeight;

    private float speedFactor = 2f;
    private float heightTitleFactor = 0.2f;

    public ColorPlayerRenderer(Texture texture, string name, string hint, MultiResSkin skin, int playerId)
        : base(skin) 
        {
        

        
        // The half-screen sizes are taken once, at construction.
        halfScreenWidth = Screen.width / 2.0f;
        halfScreenHeight = Screen.height / 2.0f;
        this.playerId = playerId;
        playerName = name;
        hintText = hint;
        backgroundTexture = texture;
        updateInternal();
    }

    public override void addRendererAction(string name, ActionClickHandler handler, bool enabled) {

    }

    protected override void updateInternal() {
        // Player 0 gets the left half, and any other id gets the right half.
        if (playerId == 0) {
            drawRect = new Rect(currentX, currentY, halfScreenWidth, Screen.height);
        }
        else {
            drawRect = new Rect(currentX + halfScreenWidth, currentY, halfScreenWidth, Screen.height);
        }

        // The label takes 20% of the panel height, and the hint rectangle is the same size
        // directly beneath it; on a 600 px screen the label spans 0 to 120 and the hint 120 to
        // 240.
        labelRect = new Rect(drawRect.x, drawRect.y, drawRect.width, drawRect.height * heightTitleFactor);
        hintRect = new Rect(labelRect.x, labelRect.y + labelRect.height, labelRect.width, labelRect.height);
    }

    public override float getWidth() {
        return drawRect.width;
    }

    public override float getHeight() {
        return drawRect.height;
    }

    public override void renderInternal() {
        GUI.DrawTexture(drawRect, backgroundTexture);
        GUI.Label(labelRect, playerName);
        GUI.Label(hintRect, hintText);
    }
}
