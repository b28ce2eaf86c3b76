/*
 * Shows remaining throws as a texture bar whose visible width is the current/max ratio of its full
 * scaled width, following the slide offset while it moves.
 */
using UnityEngine;

public class RemainingThrowsRender : ClickableImage {
	

	private float factor;

	private int maxThrows, currentThrows;
		
	private Rect remainingThrowsRectangle;
	
	public RemainingThrowsRender(Texture txt, float scale, float posx, float posy, int mThrows, int currentTh) : base(txt, scale, posx, posy, null, true) {
		maxThrows = mThrows;
		updateFactor(currentTh);
		destRect = new Rect(0,0, destW, destH);
	}// end RemainingThrowsRender
	
	public void updateFactor(int newVal){
		if(currentThrows != newVal){
			currentThrows = newVal;
			// For 3 of 4 throws the factor is 0.75, so the clip rect is 0.75*destW wide. The rect
			// is rebuilt only when the count changes.
			factor = (float)currentThrows / maxThrows;
			remainingThrowsRectangle = new Rect(currentX+posxint, currentY + posyint, factor * destW, destH);
		}// end if
		
	}// end updateFactor
	
	public override void renderInternal(){
		
		if(!enabled) {
			savedColor = GUI.color;	
			GUI.color = disabledColor;
		}// end if
		
		// Recomputed while sliding in, so the bar follows currentX/currentY until the frame after
		// it becomes shown.
		if(prevShowState != ShowState.SHOWN && !isHidden()){
			remainingThrowsRectangle = new Rect(currentX+posxint, currentY + posyint, factor * destW, destH);
		}// end if
		
		prevShowState = currShowState;

		// The group clips the full-size texture, cutting it off rather than squeezing it.
		GUI.BeginGroup (remainingThrowsRectangle);
		GUI.DrawTexture(destRect, gtexture, ScaleMode.StretchToFill);
		GUI.EndGroup();

	
				if(!enabled) {
					GUI.color = savedColor;
				}// end if
	
	}// end renderInternal
	
}
