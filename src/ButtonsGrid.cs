/*
 * Lays out text buttons in a grid with a set number of columns and rows, sized from screen
 * percentages, and draws them row by row on each GUI pass. The button size is computed once in the
 * constructor from the screen size at that moment, so it does not follow later resolution changes.
 * The offsets set through setXOffset and setYOffset shift the whole grid.
 */
using UnityEngine;
using System.Collections;

public class ButtonsGrid {
    private int columns;
    private int rows;
    private int padding;
    private float buttonMarginXPercent;
    private float buttonMarginTopPercent;
    private float buttonMarginBottomPercent;

    private ArrayList buttons;

    private int xmargin;
    private int ymargin;
    private int buttonWidth;
    private int buttonHeight;
    private float currentX;
    private float currentY;

    protected float paddingFactor = 0.015f;

    public ButtonsGrid(int cols, int rs, float margXPerc, float margTopPerc, float margBottomPerc) {
        columns = cols;
        rows = rs;
        buttonMarginXPercent = margXPerc;
        buttonMarginTopPercent = margTopPerc;
        buttonMarginBottomPercent = margBottomPerc;
        buttons = new ArrayList();

        // The padding between buttons is 1.5% of the screen height and is used both across and
        // down.
        padding = (int)( Screen.height * paddingFactor ) ;
        xmargin = (int)(buttonMarginXPercent * Screen.width);
        int availW = Screen.width - 2 * xmargin;
        // For example, on a 1000 px wide screen a 10% margin gives xmargin 100 and availW 800;
        // with padding 9 and 3 columns, buttonWidth = (800 - 18) / 3 = 260 after integer division.
        buttonWidth = (availW - (columns - 1) * padding) / columns;
        ymargin = (int)(buttonMarginTopPercent * Screen.height);
        int yMarginBottom = (int)(buttonMarginBottomPercent * Screen.height);
        int availH = Screen.height - ymargin - yMarginBottom;
        // Height is worked out the same way, subtracting the top and bottom margins and rows-1
        // paddings. rows and columns must be positive here.
        buttonHeight = (availH - (rows-1)*padding) / rows;
    }


    /// <summary>
    /// Buttons are placed in the order they are added, so the index taken by setButtonLabel and
    /// setButtonEnabled is the order of addButton calls.
    /// </summary>
    public void addButton(string name, ActionClickHandler handler, bool enabled) {

        ButtonHandled bh = new ButtonHandled(name, handler);
        bh.setEnabled(enabled);

        buttons.Add(bh);

    }

    public void setXOffset(float xx) {
        currentX = xx;
    }

    public void setYOffset(float yy) {
        currentY = yy;
    }

    public float getWidth() {
        return buttonWidth;
    }

    public float getButtonHeight() {
        return buttonHeight;
    }

    public void setButtonLabel(int index, string label) {
        ButtonHandled bh = (ButtonHandled)buttons[index];
        bh.setCaption(label);
    }

    public void setButtonEnabled(int index, bool en) {
        ButtonHandled bh = (ButtonHandled)buttons[index];
        bh.setEnabled(en);
    }

    public void render() {
        int row = 0;
        int col = 0;

        int buttonPlusPadW = buttonWidth + padding;
        int buttonPlusPadH = buttonHeight + padding;
        for (int i = 0; i < buttons.Count; i++) {
            ButtonHandled bh = (ButtonHandled)buttons[i];
            // The position is the offset plus the margin plus col or row times size-plus-padding.
            // Any buttons beyond rows*columns keep adding rows below the computed area.
            bh.render((int)currentX + xmargin + (col * buttonPlusPadW), (int)currentY+ ymargin + (row * buttonPlusPadH), buttonWidth, buttonHeight);
            col++;
            // After each full set of columns, drawing moves to the next row.
            if (col == columns) {
                col = 0;
                row++;
            }

        }
    }
}
