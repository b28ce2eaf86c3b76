using UnityEngine;

public class OptionsRenderer : GUIRendererObject {
	protected float topMarginPercentage = 0.25f;
	protected float marginLeftPercentage = 0.125f;
	protected float marginBottomPercentage = 0.03f;
	protected float optionsPercentHeight = 0.15f;
	
	protected string titleCaption;
	
	protected ButtonsGrid buttonsGrid;
	
	protected int labelHeight, topLabelCapt;
	

	
	public OptionsRenderer(MultiResSkin multiResSkin, string caption, int cols, int rows, float tmarg = 0.25f, float lmarg = 0.125f, float bmarg = 0.03f):base(multiResSkin){
		this.setShowingSpeedFactor(2);
		
		topMarginPercentage = tmarg;
		marginLeftPercentage = lmarg;
		marginBottomPercentage = bmarg;
		
		titleCaption = caption;
		topLabelCapt = (int)(topMarginPercentage * Screen.height);
		labelHeight = (int)(optionsPercentHeight*Screen.height);
		buttonsGrid = new ButtonsGrid(cols, rows, marginLeftPercentage, topMarginPercentage+ optionsPercentHeight, marginBottomPercentage);
		
	}
	
	public override void renderInternal(){
		renderTitleCaption();
		buttonsGrid.setXOffset(currentX);
		buttonsGrid.setYOffset(currentY);
		buttonsGrid.render();
	}// end render
	
	
	public override float getHeight()
	{
		return Screen.height;
	}
	public override float getWidth()
	{
		return Screen.width;
	}
	
	/// <summary>
	/// Sets the label of the button with the given index in this grid
	/// </summary>
	public void setButtonLabel(int index, string label){
		buttonsGrid.setButtonLabel(index, label);
	}// end setButtonLabel
	
	
	private void renderTitleCaption(){
		GUI.skin = currentSkin;
		renderLabelWithShadow(currentX, currentY + topLabelCapt, Screen.width, labelHeight, titleCaption);
	}
	
	/// <summary>
	/// Used to add an action to this rendered object by the name and a function to be invoked when it is triggered.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='handler'>
	/// Handler.
	/// </param>
	public  override void addRendererAction(string name, ActionClickHandler handler, bool enabled = true){
		buttonsGrid.addButton(name, handler, enabled);
	}// end addAction
	
}
