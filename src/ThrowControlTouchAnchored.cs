/*
 * Touch aiming where the arrow is anchored to the player rather than to the touch point. The aim
 * angle is measured from the player's screen position, the arrow is drawn from arrowStartObject,
 * and its length is scaled by the weapon's throw force. handleSinglePlayerMode drives begin, drag
 * and release for one finger, and Update eases the arrow end toward the finger each frame.
 * Optionally the previous throw is kept in world space and replayed as a growing second arrow.
 */
using UnityEngine;

public class ThrowControlTouchAnchored : ThrowControlSwipeAnchored
{
	//Prev throw tracking

	public bool hasDynamicArrowStart = false;									//Define if shoot arrow start dynamically, moving with player
	public bool hasPrevThrowTrack = false;										//Define if show show how did player previously throw
	public Texture2D prevLineTexture2;
	public Texture2D prevEndTexture2;

	protected Vector2 prevTrackStart;
	protected Vector2 prevTrackTempEnd;											//Interpolating track end
	protected Vector2 prevTrackEnd;
	protected Vector3 prevTrackStart3;
	protected Vector3 prevTrackEnd3;
	protected Rect prevEndPos;
	protected float prevAngle;
	protected float startTime = 0f;
	protected float prevSpeed = 3f;												//Previuos track drawing interpolation speed


	#region control methods

	void Update() {
		if(drawArrow) {
			slideStart = Camera.main.WorldToScreenPoint(playerObject.transform.position);
			// WorldToScreenPoint measures y from the bottom and GUI measures it from the top, so y
			// is flipped.
			slideStart = new Vector2(slideStart.x, Screen.height -  slideStart.y);

			//Update end pos
			slideEnd = Vector2.Lerp(slideEnd, tempEnd, Time.deltaTime *  approachSpeed);

            calculateAngle(out angle, out endPos, drawStart, slideStart, slideEnd, true);
			updateDrawEnd();
			drawEndPos = new Rect(drawEnd.x - halfWidth,drawEnd.y - halfHeight, endWidth, endHeight);
		} 

		//Update and redraw prev arrow
		if(drawPrevTrack) {
			updatePrevArrow();			
		}
	}
 
	protected override void updateDrawEnd() {
		drawStart = Camera.main.WorldToScreenPoint(arrowStartObject.position);
		drawStart = new Vector2(drawStart.x, Screen.height - drawStart.y);

		// Scales the arrow about its start: with lengthScale 0.5, drawStart (100,400) and slideEnd
		// (300,200), drawEnd is (200,300).
		drawEnd = slideEnd - drawStart;
		drawEnd *= lengthScale ;
		drawEnd += drawStart;
	}

	protected override InputState handleSinglePlayerMode(Vector2 mousePos, bool begin, bool drag, bool end, Rect area, int fingerId) {
		if(begin && !drawArrow  && posInRect(mousePos, area)) {
			if(arrowStartObject == null) {
				updatePlayer(null, playerIndex);
			}
			slideStart = Camera.main.WorldToScreenPoint(playerObject.transform.position);
			slideStart = new Vector2(slideStart.x, Screen.height - slideStart.y);
			drawStart = Camera.main.WorldToScreenPoint(arrowStartObject.position);
			drawStart = new Vector2(drawStart.x, Screen.height - drawStart.y);
			// The eased arrow end starts at the arrow origin and glides toward the finger.
			slideEnd = drawStart;
			tempEnd = new Vector2(mousePos.x, Screen.height - mousePos.y);
			// clampAngle returns an offset from the player's screen point, so it is added back to
			// get an absolute position.
			tempEnd = clampAngle(out angle, minAngle, maxAngle, slideStart, tempEnd)+ slideStart;
            calculateAngle(out angle, out endPos, slideStart, slideStart, tempEnd, true);

			updateDrawEnd();
			if(hasPrevThrowTrack) {
				startDrawingPrev();
			}
			// Later drag and release events are accepted only from the finger that began the aim.
			currentFingerId = fingerId;
			drawArrow = true;
			return InputState.BEGIN;
		} else if(end && drawArrow && (fingerId == currentFingerId)) {
			tempEnd = new Vector2(mousePos.x, Screen.height - mousePos.y);
			tempEnd = clampAngle(out angle, minAngle, maxAngle, slideStart, tempEnd)+ slideStart;

			drawArrow = false;
            // The throw uses the eased slideEnd through drawEnd, not the raw release point in
            // tempEnd.
            updateDrawEnd();
			throwGrenade(drawStart, drawEnd);
			if(hasPrevThrowTrack) {
				savePositions(drawStart, drawEnd);
			}
			drawPrevTrack = false;
			return InputState.THROW;	
		} else if(drawArrow && drag && (fingerId == currentFingerId)) {
			
			tempEnd = new Vector2(mousePos.x, Screen.height - mousePos.y);
			tempEnd = clampAngle(out angle, minAngle, maxAngle, slideStart, tempEnd)+ slideStart;
			
			updateDrawEnd();
			
			return InputState.DRAG;
		}	
		return InputState.NONE;
	}

	protected void savePositions(Vector2 st, Vector2 end) {
		// The camera-to-player distance is used as depth, so the saved arrow keeps its place in
		// the world when the camera moves. Both this conversion and the later WorldToScreenPoint
		// projection skip the y flip, so the round trip stays in GUI coordinates.
		float dist = Vector3.Distance(playerObject.transform.position, Camera.main.transform.position);
		prevTrackStart3 = Camera.main.ScreenToWorldPoint(new Vector3(st.x, st.y, dist));
		prevTrackEnd3 = Camera.main.ScreenToWorldPoint(new Vector3(end.x, end.y, dist));
		
	}

	protected void updatePrevArrow() {
		prevTrackStart = Camera.main.WorldToScreenPoint(prevTrackStart3);
		prevTrackEnd = Camera.main.WorldToScreenPoint(prevTrackEnd3);
		// startTime grows by prevSpeed per second and stops at 1, so with prevSpeed 3 the previous
		// arrow finishes growing in about a third of a second.
		if(startTime < 1) {
			startTime += Time.deltaTime * prevSpeed;
		} else {
			startTime = 1;
		}
		prevTrackTempEnd = Vector2.Lerp(prevTrackStart, prevTrackEnd, startTime);
		calculateAngle(out prevAngle, out  prevEndPos, prevTrackStart, prevTrackStart, prevTrackTempEnd, false);
	}

	protected void startDrawingPrev() {
		startTime = 0;
		prevTrackStart = Camera.main.WorldToScreenPoint(prevTrackStart3);
		prevTrackEnd = Camera.main.WorldToScreenPoint(prevTrackEnd3);
		prevTrackTempEnd = prevTrackEnd;
		drawPrevTrack = true;
	}

	void Start () {
		updatePlayer(null, playerIndex);
		initAdditionalValues();
		slideStart = Camera.main.WorldToScreenPoint(playerObject.transform.position);
		slideStart = new Vector2(slideStart.x, Screen.height -  slideStart.y);

		// A throw force of 1500 gives lengthScale 0.5, which halves the drawn arrow.
		lengthScale = shooter.weaponThrowForce/3000f;
	}

	#endregion

	#region gui methods

	public override void drawControlGUI () {

		//Draw prev arrow
		if(drawPrevTrack) {
			// Skipped until a throw has been saved, since both stored points start at the world
			// origin and project to the same spot.
			if(prevTrackStart != prevTrackEnd) {
				if(!stretched) {
					GuiHelper.DrawLine(prevTrackStart, prevTrackTempEnd, prevLineTexture2, lineWidth);
				} else  {
					GuiHelper.DrawLineStretched(prevTrackStart, prevTrackTempEnd, prevLineTexture2, lineWidth);
				}
				GUIUtility.RotateAroundPivot(prevAngle, prevTrackTempEnd ) ;
				GUI.DrawTexture(prevEndPos, prevEndTexture2) ;	
				// Rotating back by the same angle restores the GUI matrix for later drawing.
				GUIUtility.RotateAroundPivot(-prevAngle, prevTrackTempEnd ) ;
			}
		}

		if(drawArrow && slideStart != slideEnd && slideEnd != Vector2.zero ) {
			if(!stretched) {
				GuiHelper.DrawLine(drawStart, drawEnd, lineTexture, lineWidth);
			} else  {
				GuiHelper.DrawLineStretched(drawStart, drawEnd, lineTexture, lineWidth);
			}
			GUIUtility.RotateAroundPivot(angle, drawEnd ) ;
			GUI.DrawTexture(drawEndPos, endTexture) ;	
			GUIUtility.RotateAroundPivot(-angle, drawEnd ) ;
		}

	}

	#endregion
}
