/*
 * Scrolls the credits upward without end. BringIn moves the scroll back to the position recorded
 * in Awake and fills each text slot from the string table. Update moves the scroll every frame and
 * wraps it to the bottom of the screen once its content has fully left the top.
 */
using UnityEngine; 

//=============================================================================
// クレジット
//=============================================================================
public class Menu_Credits : ELEZ_Menu 
{
	//---------------------------------------------------------------------------
	public Transform	Scroll;
	public float		ScrollSpeed;
	public SpriteText[]	Texts;

	/// <summary>
	/// Scroll position captured in Awake, before any scrolling, and restored each time the menu is
	/// brought in.
	/// </summary>
	private	Vector3		mOriginalPosition;

	//---------------------------------------------------------------------------
	public Menu_Credits()
	{
	}

	//---------------------------------------------------------------------------
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		// ｽｸﾛｰﾙﾘｾｯﾄ
		if( mOriginalPosition != Scroll.localPosition ){
			Scroll.localPosition = mOriginalPosition;
		}

		for( int i = 0; i < Texts.Length; ++ i ){
			// The keys are Credits_Text_000, Credits_Text_001 and so on; a slot with no string for
			// its key is hidden.
			GameString aGameString = GameStrings.GetGameString( string.Format( "Credits_Text_{0:000}", i ) );
			if( aGameString != null ){
				Texts[ i ].Hide( false );
				Texts[ i ].Text = (string)aGameString;
			}else{
				Texts[ i ].Hide( true );
			}
		}
	}


	//===========================================================================
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() ){ return; }

		if( iButton.name == "Back" ){
			SoundManager.Play( SE.BUTTON_NO );
		}

		base.OnButtonPressed( iButton );
	}

	//===========================================================================
	private void Update()
	{
		if( !IsBoot() )  { return; }
		if( !IsEnable() ){ return; }

		Vector3 aLocalPosition = Scroll.localPosition;
		// ScrollSpeed is in units per second, scaled by the frame time.
		aLocalPosition.y += ScrollSpeed * Time.deltaTime;

		UI_Area aArea = Scroll.GetComponent<UI_Area>();
		// Wraps once the scroll's bottom edge passes the top of the screen. For example, with a
		// base height of 960 (half is 480) and an area height of 2000, the scroll wraps when y
		// exceeds 2480 and restarts at y = -480.
		if( (aLocalPosition.y - aArea.Size.y) > (UI_Manager.BASED_RESOLUTION.y * 0.5f) ){
			aLocalPosition.y = -( UI_Manager.BASED_RESOLUTION.y * 0.5f );
		}

		Scroll.localPosition = aLocalPosition;
	}

	//===========================================================================
	protected override void Awake()
	{
		base.Awake();

		mOriginalPosition = Scroll.localPosition;
	}
}
