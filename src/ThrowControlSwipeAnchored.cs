using UnityEngine;

public class ThrowControlSwipeAnchored : ThrowingControlSwipe {
	
	protected Transform arrowStartObject;
	protected Camera camera;
	protected Vector2 drawStart, drawEnd;
	protected Rect drawEndPos;
	protected Vector2 toClampPos;

	public Texture2D lineTexture2;
	public Texture2D endTexture2;
	
	protected Rect singleModeRect = new Rect( 0, 0, Screen.width, Screen.height);
	protected Rect[] playerRects = {
		new Rect (0,0,Screen.width/2, Screen.height),
		new Rect(Screen.width /2, 0, Screen.width/2, Screen.height )
	};
	
	//Defines a percentage in length that controls grenade thrust
	protected float lengthScale = 2f;
	
	//used for multitouch rendering to control the finger currently drawing the arrow
	protected int currentFingerId = -1;
	
	public ThrowControlSwipeAnchored () {
		
	}// end ThrowControlSwipeAnchored
	
	public override void updatePlayer(GameObject player, int pInd){
		base.updatePlayer(player, pInd);
		
		if(shooter != null){
			arrowStartObject = shooter.grenadeSpawnPoint.transform;
			lengthScale = shooter.weaponThrowForce / 3000;
		}// end if
		
		if(pInd != 0){
			lineTexture = lineTexture2;
			endTexture = endTexture2;	
		}// end if
		
	}// end updatePlayer
	
	protected virtual void updateDrawEnd(){
		//Retrieve the drawstart position on screen on the weapon shooter object position.
		drawStart = Camera.main.WorldToScreenPoint(arrowStartObject.position);
		drawStart = new Vector2(drawStart.x, Screen.height - drawStart.y);
		
			//Effectively calculate where to draw the endpoint from the current slideentpoints and trajectory vectors
		drawEnd = slideEnd - slideStart;
		drawEnd *= lengthScale;
		drawEnd +=drawStart; //Translate poin to real start
	}// end updateDrawEnd
	
	public override InputState handleInput(){
		InputState toRet = InputState.NONE;
		
		if(currentPlayMode == PlayMode.SINGLE_PLAYER){
			return handleSinglePlayerMode(Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0), singleModeRect, 0);
		}else if (currentPlayMode == PlayMode.MULTIPLAYER_ONE_SCREEN){
			if(Input.multiTouchEnabled){
				for(int i=0;i < Input.touches.Length;i++){
					if(Input.touches[i].phase != TouchPhase.Canceled){	
						
						toRet = handleSinglePlayerMode(Input.touches[i].position,  Input.touches[i].phase == TouchPhase.Began,  Input.touches[i].phase == TouchPhase.Moved || Input.touches[i].phase == TouchPhase.Stationary,  Input.touches[i].phase == TouchPhase.Ended,  playerRects[playerIndex], Input.touches[i].fingerId);
						if(toRet!= InputState.NONE)
							return toRet; //Play mode permits only one active player at one time!
					}// end if
				}// end for
			}else{
				return handleSinglePlayerMode(Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0), playerRects[playerIndex], 0);
			}// end if (else)
		}// end if
		return toRet;
	}// end handleInput
	
	/// <summary>
	/// Indicates wheter or not the location of mouse pos is in the given area
	/// </summary>
	/// <returns>
	/// The in rect.
	/// </returns>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='area'>
	/// Area.
	/// </param>
	protected bool posInRect(Vector2 pos, Rect area){
		return area.Contains(pos);
	}// end posInRect	
	
	
	
	protected virtual InputState handleSinglePlayerMode(Vector2 mousePos,bool begin,  bool drag, bool end, Rect area, int fingerId){
			if(begin && !drawArrow) {
				
				if (posInRect(mousePos, area)){
					//Ensure that there's the shooter
					if(arrowStartObject == null){
						updatePlayer(null, playerIndex); //Weapon shooter, update null player, update master shooter reference		
					}// end if
					
					
					slideStart.x = mousePos.x; slideStart.y = (Screen.height - mousePos.y); 
					slideEnd = slideStart;
					updateDrawEnd();
					currentFingerId = fingerId;
					drawArrow = true;
					return InputState.BEGIN;
				}// end if
			}// end if
			else if(end && drawArrow && fingerId == currentFingerId){
				if(posInRect(mousePos, area)){
					tempEnd.x = mousePos.x; tempEnd.y = Screen.height - mousePos.y;
					tempEnd = clampAngle(out angle, minAngle, maxAngle, slideStart, tempEnd)+slideStart;
				}//end if
				
				drawArrow = false;
				updateDrawEnd();

				
				/* Commiting the throw */
				throwGrenade(drawStart, drawEnd);
				return InputState.THROW;
			}// end else if
			else if(drawArrow && drag && fingerId == currentFingerId){
				if(posInRect(mousePos, area)){
					tempEnd.x = mousePos.x; tempEnd.y = Screen.height - mousePos.y;
					tempEnd = clampAngle(out angle, minAngle, maxAngle, slideStart, tempEnd)+slideStart;
					updateDrawEnd();
				}// end if
				return InputState.DRAG;
			}// end if else
			return InputState.NONE;
		
	}// end handleSinglePlayerMode
		
	
	void Update(){
		if(drawArrow){
			slideEnd = Vector2.Lerp(slideEnd, tempEnd, Time.deltaTime * approachSpeed);
			calculateAngle(out angle, out endPos, slideStart, slideStart, slideEnd, true);
			updateDrawEnd();
				drawEndPos = new Rect(drawEnd.x - halfWidth, drawEnd.y - halfHeight, endWidth, endHeight);
		}// end if
	}// end Update
	
	
	public override void drawControlGUI(){
			if(drawArrow && slideStart != slideEnd && slideEnd != Vector2.zero){
			
			if(!stretched){
				GuiHelper.DrawLine(drawStart, drawEnd, lineTexture, lineWidth);
			}else{
				GuiHelper.DrawLineStretched(drawStart, drawEnd, lineTexture, lineWidth);
			}// end if
			
			GUIUtility.RotateAroundPivot(angle, drawEnd);
			GUI.DrawTexture(drawEndPos, endTexture);
			GUIUtility.RotateAroundPivot(-angle,drawEnd);
		}// end if
	}// end drawControlGUI
}// end ThrowControlsSwipeAnchored
