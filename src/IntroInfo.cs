using UnityEngine;

public class IntroInfo : GUIRendererObject {
	
	protected float topMargin = 0.24f;
	
	protected float widthPerc = 0.8f;
	protected float buttonLocY, boxHeight, labelHeight;
	
	protected float defMargin = 3;
	protected float buttonWidthPerc = 0.5f;
	protected float buttonHeightPerc = 0.12f;
	protected float buttonHeight;
	protected float marginBot = 0.03f;
	
	
	protected float buttonsRows = 1;
	/**
	 * Name of the button to show in the interface
	 * */
	protected string buttonLabel;
	protected string message;
	protected ActionClickHandler handlerOnConfirm;
	
	/**
	 * This instance serves as an intro message to be displayed to the user. All positions are calculated
	 * dynamically to be proportioned based on the screen resolution.
	 * */
	public IntroInfo(MultiResSkin multiResS, string mes) : base(multiResS){
		buttonsRows = this.getButtonsRowsNumber();
		
		currentSkin = multiResSkin.getGUISkinForScreenWidth(Screen.width);
		buttonHeight = buttonHeightPerc * Screen.height;
		boxHeight = (1-topMargin) * Screen.height;
		
		labelHeight = boxHeight - buttonsRows * (buttonHeight + defMargin);
		
		message = mes;
		buttonLocY = Screen.height - marginBot * Screen.height - buttonHeight; 
		 
	}// end constructor
	
	public IntroInfo(MultiResSkin multiResS, string mes, string label, ActionClickHandler handler) : this(multiResS, mes) {
			this.addRendererAction(label, handler, true);
	}
	
	public override float getHeight() {
		return Screen.height;
	}// end getheight
	public override float getWidth() {
		return Screen.width;
	}// end getWidth
	
	
	protected virtual float getButtonsRowsNumber(){
		return 1;
	}// end getButtonsRowsNumber
	
	
	public override void renderInternal(){
		GUI.Box(new Rect(currentX +(Screen.width - widthPerc * Screen.width)/2, topMargin * Screen.height, widthPerc * Screen.width, boxHeight), string.Empty);
		GUI.Label (new Rect(currentX+(Screen.width - widthPerc * Screen.width)/2, topMargin * Screen.height, widthPerc * Screen.width, labelHeight), message);
		if(GUI.Button (new Rect(currentX+(Screen.width - buttonWidthPerc * Screen.width)/2, buttonLocY, buttonWidthPerc * Screen.width, buttonHeight), buttonLabel)){
			handlerOnConfirm();
		}// end if
	}// end renderInternal
	
	void Start () {
	
	}// end Start
	
	void Update () {
	
	}// end Update
	
	public override void addRendererAction(string name, ActionClickHandler handler, bool enabled){
		this.buttonLabel = name;
		this.handlerOnConfirm = handler;
	}// end addRendererAction
}
