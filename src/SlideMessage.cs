/*
 * Screen-relative text label that slides with the base show/hide animation, drawn with or without
 * a shadow.
 */
using UnityEngine;

public class SlideMessage : GUIRendererObject {
	
	protected string message;
	protected Rect locationRect, destRect;
	protected bool fullScreen;
	protected bool withShadow;
	public SlideMessage(Vector2 loc, float ww, float hh, string mess, MultiResSkin skin, bool fs = false) : base(skin){
		message = mess;
		fullScreen = fs;
		// Fractions of the screen: loc.x 0.1 and ww 0.5 at 800 wide give x 80 and width 400.
		locationRect = new Rect(Screen.width * loc.x, Screen.height *loc.y, Screen.width * ww, Screen.height * hh);
	}// end constructor
	
	public void updateContent(string str){
		message = str;
	}// end updateContent
	
	public override float getHeight(){
		return locationRect.height;
	}// end getHeight
	public override float getWidth(){
		return fullScreen ? Screen.width : locationRect.width;
	}// end getWidth
	
	
	public override void addRendererAction(string name, ActionClickHandler handler, bool enabled){
		
	}// end addRendererAction
	
	public override void renderInternal(){
		
		// prevShowState is stored after this check, so the first shown frame still updates, fixing
		// the label at its final position.
		if(prevShowState != ShowState.SHOWN && !isHidden()){
			destRect = new Rect(locationRect.x + currentX, locationRect.y + currentY, locationRect.width, locationRect.height);
		}// end if
		prevShowState = currShowState;
		
		renderInternalControl();
	}// end renderInternal
	
	public void setWithShadow(bool flag){
		withShadow = flag;
	}// end setWithShadow
	
	
	protected virtual void renderInternalControl(){
		if(withShadow)
		renderLabelWithShadow(destRect.x, destRect.y, destRect.width, destRect.height, message);
		else
		GUI.Label(destRect, message);
	}
}
