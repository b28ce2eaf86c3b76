using UnityEngine;

/*
 * The arrow head of the swipe controls. The arrow points from "from" to "to"; its head is drawn at
 * arrowStart + (to - from), so a control whose arrow is drawn from another place than the swipe
 * started (the anchored controls) keeps the swipe's direction. The live arrow (clampToShooter) keeps
 * its angle within the shooter's range, as handleInput clamps the swipe; the previous-throw track
 * is shown as it was.
 */
public partial class ThrowingControlSwipe
{
	protected void calculateAngle(out float arrowAngle, out Rect arrowEndPos, Vector2 arrowStart, Vector2 from, Vector2 to, bool clampToShooter)
	{
		float upAngle = Mathf.Atan2(from.y - to.y, to.x - from.x) * 57.29578f;
		if(clampToShooter) {
			upAngle = Mathf.Clamp(upAngle, minAngle, maxAngle);
		}
		arrowAngle = -upAngle;
		Vector2 end = arrowStart + (to - from);
		arrowEndPos = new Rect(end.x - halfWidth, end.y - halfHeight, endWidth, endHeight);
	}
}
