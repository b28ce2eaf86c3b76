/*
 * Yes/no dialog on the intro box layout: it draws the same box and message, then splits the button
 * row into two buttons that call the handlers passed to the constructor.
 */
using UnityEngine;

public class QuestionDialog : IntroInfo {
	protected ActionClickHandler onYes, onNo;
	
	protected string yesStr = "YES";
	protected string noStr = "NO";
	
	public QuestionDialog(ActionClickHandler onYesH, ActionClickHandler onNoH, MultiResSkin skin, string mess) : base(skin,mess){
		onYes = onYesH;
		onNo = onNoH;
		
		// The base constructor already computed labelHeight with the earlier margin of 3; this
		// scaled margin only changes the button layout.
		defMargin = 0.02f *Screen.height;
	}// end constructor
	
	public QuestionDialog (string yesText, string noText, ActionClickHandler onYesH, ActionClickHandler onNoH, MultiResSkin skin, string mess) : this(onYesH, onNoH, skin, mess){
		yesStr  = yesText;
		noStr = noText;
	}// end QuestionDialog
	
	protected virtual void renderContent(float xloc){
		GUI.Label(new Rect(xloc, topMargin * Screen.height, widthPerc * Screen.width, labelHeight), message);
	}// end renderContent
	
	public override void renderInternal(){
		float offsetX = (Screen.width - widthPerc*Screen.width)/2;
		// Three margins are taken from the box width and the rest is split in two: at 1000x500,
		// the box is 800 and the margin 10, so each button is (800-30)/2 = 385 wide and NO starts
		// at offsetX+405.
		float width = (widthPerc*Screen.width - 3*defMargin)/2;
		GUI.Box(new Rect(currentX +offsetX, topMargin * Screen.height, widthPerc * Screen.width, boxHeight), string.Empty);
		renderContent(currentX+offsetX);
		if(GUI.Button(new Rect(currentX+offsetX + defMargin, buttonLocY, width, buttonHeight), yesStr)){
			onYes();
		}// end if
		
		if(GUI.Button(new Rect(currentX+offsetX + width + 2*defMargin, buttonLocY, (widthPerc*Screen.width - 3*defMargin)/2, buttonHeight), noStr)){
			onNo();
		}// end if
	}// end renderInternal
	
	/// <summary>
	/// Both buttons are wired through the constructor, so added actions are ignored.
	/// </summary>
	public override void addRendererAction(string name, ActionClickHandler handler, bool enabled){
		
	}// end addRendererAction
}
