// Stand-in for EZ GUI (third-party Unity asset): SpriteText, a text label.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	private bool mHidden;

	public string Text { get { return text; } set { text = value; } }

	// corners of the text block, centred on the object; a character and a line are 1 unit
	public Vector3 TopLeft { get { Vector2 lSize = Size(); return new Vector3( -lSize.x / 2f, lSize.y / 2f, 0f ); } }
	public Vector3 BottomRight { get { Vector2 lSize = Size(); return new Vector3( lSize.x / 2f, -lSize.y / 2f, 0f ); } }

	public void Hide( bool iHide )
	{
		mHidden = iHide;
		if ( renderer != null ) renderer.enabled = !iHide;
	}

	public bool IsHidden() { return mHidden; }

	public void SetColor( Color iColor ) { color = iColor; }

	Vector2 Size()
	{
		string[] lLines = ( text ?? "" ).Split( '\n' );
		int lLongest = 0;
		foreach ( string lLine in lLines ) lLongest = Mathf.Max( lLongest, lLine.Length );
		return new Vector2( lLongest, lLines.Length );
	}
}
