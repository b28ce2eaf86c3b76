using UnityEngine;

public class QuestionDialog : IntroInfo {
	protected ActionClickHandler onYes, onNo;
	
	protected string yesStr = "YES";
	protected string noStr = "NO";
	
	public QuestionDialog(ActionClickHandler onYesH, ActionClickHandler onNoH, MultiResSkin mSki, string mess) : base(mSki,mess){
		onYes = onYesH;
		onNo = onNoH;
		
		defMargin = 0.02f *Screen.height;
	}// end constructor
	
	public QuestionDialog (string yess, string nos, ActionClickHandler onYesH, ActionClickHandler onNoH, MultiResSkin mSki, string mess) : this(onYesH, onNoH, mSki, mess){
		yesStr  = yess;
		noStr = nos;
	}// end QuestionDialog
	
	protected virtual void renderContent(float xloc){
		GUI.Label(new Rect(xloc, topMargin * Screen.height, widthPerc * Screen.width, labelHeight), message);
	}// end renderContent
	
	public override void renderInternal(){
		float yess = (Screen.width - widthPerc*Screen.width)/2;
		float width = (widthPerc*Screen.width - 3*defMargin)/2;
		GUI.Box(new Rect(currentX +yess, topMargin * Screen.height, widthPerc * Screen.width, boxHeight), string.Empty);
		renderContent(currentX+yess);
		if(GUI.Button(new Rect(currentX+yess + defMargin, buttonLocY, width, buttonHeight), yesStr)){
			onYes();
		}// end if
		
		if(GUI.Button(new Rect(currentX+yess + width + 2*defMargin, buttonLocY, (widthPerc*Screen.width - 3*defMargin)/2, buttonHeight), noStr)){
			onNo();
		}// end if
	}// end renderInternal
	
	public override void addRendererAction(string name, ActionClickHandler handler, bool enabled){
		
	}// end addRendererAction
}
