/*
 * Mouse swipe aiming. Pressing records the start point, dragging sets a target clamped to the
 * shooter's angle range, and releasing throws along the arrow from the start to its eased end.
 * Update moves slideEnd toward the target each frame, and drawControlGUI draws the line plus a
 * rotated end texture while aiming. Points are kept in GUI coordinates, with y measured down from
 * the top.
 */
using UnityEngine;


public partial class ThrowingControlSwipe : ThrowControl
{
	
	#region additinal input tracking 

	protected Vector2 slideStart = Vector2.zero;									//Arrow start input pos
	protected Vector2 slideEnd = Vector2.zero;										//Aarrow end input pos			
	protected bool drawArrow = false;												//Arrow need to be drwn
	#endregion

	#region additional drawing value

	protected int lineWidth = 0;													//Line width
	protected float angle = 0;														//Last calculated arrow end angle
	protected Rect endPos;															//Last calculated arrow end gizmo pos
	protected float halfWidth;
	protected float halfHeight;
	protected float endWidth;
	protected float endHeight;
	public Texture2D lineTexture;
	public Texture2D endTexture;
	public bool stretched;

	#endregion

	#region control editor values

	//Tracking additional info
	protected Vector2 tempEnd;
	protected float minAngle;
	protected float maxAngle;
	protected float approachSpeed = 5;

	#endregion
	


	void Start () {
		updatePlayer(null, playerIndex);
		initAdditionalValues();
	}
	
	#region control methods

	protected void initAdditionalValues() {
		// On a 1280x720 screen with a 64x32 end texture, lineWidth is 18, the end size is 128x64
		// and the half sizes used for centring are 64x32.
		lineWidth = Screen.height / 40;
		halfWidth = (Screen.width/10f);
		float wFactor = halfWidth / endTexture.width ;
		halfHeight = wFactor * endTexture.height;
		endWidth = halfWidth;
		endHeight = halfHeight;
		halfWidth /= 2 ;
		halfHeight /= 2 ;
	}

	void Update()
	{
		if(drawArrow)
		{
			// deltaTime*approachSpeed is the fraction of the remaining gap closed this frame, so
			// the end follows the pointer smoothly.
			slideEnd = Vector2.Lerp(slideEnd, tempEnd, Time.deltaTime *  approachSpeed);
            calculateAngle(out angle, out endPos, slideStart, slideStart, slideEnd, true);
		}
	}
	
	public override void resetState()
	{
		drawArrow = false;
		slideEnd = Vector2.zero;
	}
	
	public override InputState handleInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			slideStart = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			slideEnd = slideStart;
			drawArrow = true;
			return InputState.BEGIN;
		}
		else if(Input.GetMouseButtonUp(0)&& drawArrow)
		{
			tempEnd = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			tempEnd = clampAngle(out angle, minAngle, maxAngle, slideStart, tempEnd)+slideStart;
			
			drawArrow = false;
			// Throws with the eased slideEnd rather than the release point just stored in tempEnd.
			throwGrenade(slideStart, slideEnd);
			return InputState.THROW;
		}
		else if(drawArrow && Input.GetMouseButton(0))
		{
			tempEnd = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			tempEnd = clampAngle(out angle, minAngle, maxAngle, slideStart, tempEnd)+slideStart;
			
			return InputState.DRAG;
		}
		return InputState.NONE;
	}

	public override void updatePlayer(GameObject player, int pInd)  {
		base.updatePlayer(player, pInd);
		// For the second player the range is mirrored about 90 degrees: a shooter range of 10 to
		// 60 becomes 120 to 170.
		minAngle = playerIndex ==0? shooter.minAngle: 180-shooter.maxAngle;
		maxAngle = playerIndex ==0? shooter.maxAngle: 180-shooter.minAngle;
	}
	
	protected Vector2 clampAngle(out float newAng, float angMin, float angMax, Vector2 pointStart, Vector2 pointEnd) {
		// The y difference is start minus end because GUI y grows downward, so an upward drag
		// gives a positive angle; the next line converts radians to degrees.
		newAng = Mathf.Atan2(pointStart.y - pointEnd.y, (pointEnd.x - pointStart.x));
		newAng = newAng * 57.29578f;
		Vector2 newPoint = pointEnd - pointStart;
		float clamped = Mathf.Clamp(newAng, angMin, angMax);
		if(newAng != clamped)
		{
			newAng = clamped;
			float length = newPoint.magnitude;
			newAng = newAng *  Mathf.Deg2Rad;
			// Rebuilds the offset at the clamped angle with the original length, negating sine to
			// return to downward GUI y. For example, offset (100,-100) is 45 degrees; with a
			// maximum of 30 it becomes about (122.5,-70.7).
			newPoint = new Vector2(Mathf.Cos(newAng), -Mathf.Sin(newAng));
			newPoint *= length;
		}
		return newPoint;
	}
	
	protected Vector3 getDestDirection(Vector2 vectStart, Vector2 vectEnd) {
		// Flips both points back to bottom-origin y so an upward swipe gives an upward direction.
		vectEnd = new Vector2(vectEnd.x, Screen.height - vectEnd.y);
		vectStart = new Vector2(vectStart.x, Screen.height - vectStart.y);
		Vector2 destDirVector = vectEnd  - vectStart;
		
		float len = destDirVector.magnitude;
		Vector2 direction = destDirVector.normalized;
		// Strength is the swipe length as a fraction of screen height: 360 pixels on a 720 screen
		// gives 0.5. Equal points give a zero vector, which throwGrenade ignores.
		float scale = len/(Screen.height);
		return new Vector3(direction.x,direction.y, 0) * scale;
	}

	protected void throwGrenade(Vector2 vectStart, Vector2 vectEnd) {
		Vector3 moveVect = getDestDirection(vectStart, vectEnd);
		if(moveVect != Vector3.zero) {
			if(shooter == null) {
				updatePlayer(null, playerIndex);
			}
			shooter.shoot(moveVect);
		}		
		slideStart = Vector2.zero;
		// Zeroing slideEnd also keeps drawControlGUI from drawing until the next press.
		slideEnd = Vector2.zero;
	}
	#endregion
	
	#region gui methods

	public override void drawControlGUI () {
		if (drawArrow && slideStart != slideEnd && slideEnd != Vector2.zero) {
			if(!stretched) {
				GuiHelper.DrawLine(slideStart, slideEnd, lineTexture, lineWidth);
			} else  {
				GuiHelper.DrawLineStretched(slideStart, slideEnd, lineTexture, lineWidth);
			}

			GUIUtility.RotateAroundPivot(angle, slideEnd ) ;
			GUI.DrawTexture (endPos, endTexture) ;	
			GUIUtility.RotateAroundPivot(-angle, slideEnd ) ;
		}
	}


	#endregion

}
