/*
 * Tests whether a screen point lies inside a rectangle set by this object's position and Size in
 * the reference resolution, scaled to the actual screen. The origin settings decide which corner
 * or edge the position marks.
 */
using UnityEngine;

public class UI_Area : MonoBehaviour
{
	public OriginTypeX OriginX;
	public OriginTypeY OriginY;
	public Vector2     Size;

	public enum OriginTypeX
	{
		LEFT,
		CENTER,
		RIGHT
	}
	
	public enum OriginTypeY
	{
		TOP,
		CENTER,
		BOTTOM
	}
	
	private struct ScreenArea
	{
		public float Left;
		public float Top;
		public float Right;
		public float Bottom;
	}

	public bool IsArea( Vector2 iPoint )
	{
		ScreenArea iArea = GetScreenArea();
		if (iPoint.x < iArea.Left) return false;
		if (iPoint.x > iArea.Right) return false;
		// Y grows upward here, so Top is the larger bound and Bottom the smaller.
		if (iPoint.y > iArea.Top) return false;
		if (iPoint.y < iArea.Bottom) return false;
		return true;
	}

	private ScreenArea GetScreenArea()
	{
		Transform iTransform = transform;
		
		Vector2 ResolutionSize = UI_Manager.BASED_RESOLUTION;
		Vector3 iPos = iTransform.position;
		Vector2 iScale = iTransform.localScale;
		iScale.x *= Size.x * ((float)Screen.width / ResolutionSize.x);
		iScale.y *= Size.y * ((float)Screen.height / ResolutionSize.y);
 
		ScreenArea iArea;
		// Position is measured from the reference center: with a reference width of 960 and a
		// 480-pixel screen, x 0 maps to (0+480)*0.5 = 240.
		iArea.Left = (iPos.x + ResolutionSize.x * 0.5f) * ((float)Screen.width / ResolutionSize.x);
		iArea.Top = (iPos.y + ResolutionSize.y * 0.5f) * ((float)Screen.height / ResolutionSize.y);

		switch( OriginX ) {
		case OriginTypeX.LEFT:	iArea.Left -= iScale.x*0.0f;	break;
		case OriginTypeX.CENTER:iArea.Left -= iScale.x*0.5f;	break;
		case OriginTypeX.RIGHT: iArea.Left -= iScale.x*1.0f;	break;
		}

		switch( OriginY ) {
		case OriginTypeY.TOP:	iArea.Top += iScale.y*0.0f;		break;
		// Unlike Left, Top is raised, so a CENTER origin puts half the height above the position.
		case OriginTypeY.CENTER:iArea.Top += iScale.y*0.5f;		break;
		case OriginTypeY.BOTTOM:iArea.Top += iScale.y*1.0f;		break;
		}

		iArea.Right = iArea.Left + iScale.x;
		iArea.Bottom = iArea.Top - iScale.y;
		return iArea;
	}
}
