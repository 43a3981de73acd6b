/*
 * Popup shown after a battle releases an animal. BringIn spawns an effect that lasts two seconds,
 * plays music, loads the released animal's model from the battle result and fades in. Update then
 * waits for a finished touch, and Terminate fades the popup out while shrinking the model to zero
 * width and height.
 */
using UnityEngine;
using System.Collections;

public class Menu_ReleaseAnimal : ELEZ_Menu
{
	public UI_AnimalModel UIAnimalModel;
	public SpriteText Message;
	public Transform EffLocator;
	public Transform CenterLocator;

	private bool mIsTerminate;
	private float mSeconds;

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		mIsTerminate	= false;
		mSeconds		= 0.0f;

		Transform aEff	= UI_Manager.CreateUI<Transform>( EffLocator, "UI_AnimalRelease" );
		Destroy( aEff.gameObject, 2.0f );

		SoundManager.Play( BGM.NEW_ANIMAL, 0.3f );
		UpdateStatus();

		Hashtable args	= iTween.Hash();
		args.Add( "from", 0.0f );
		args.Add( "to", 1.0f );
		args.Add( "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		args.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, args );

		Message.Text	= GameStrings.GetString( "PurchaseUnit_PurchaseFinish" );
	}

	public override void Terminate()
	{
		base.Terminate();

		Hashtable args	= iTween.Hash();
		args.Add( "from", 1.0f );
		args.Add( "to", 0.0f );
		args.Add( "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		args.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, args );

		args = iTween.Hash( "x", 0.0f, "y", 0.0f, "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		iTween.ScaleTo( UIAnimalModel.gameObject, args ); 
	}

	private void UpdateStatus()
	{
		BattleResult			aBattleResult	= BattleManager.GetBattleResult();
		Animal					aAnimal			= aBattleResult.GetReleaseAnimal();
		UIAnimalModel.UpdateModel( aAnimal, 1 );

		Vector3 aPosition	= Vector3.zero;
		// Moves down by two-thirds of the ad height when ads are not released; x is kept.
		aPosition.y 		= Game.IsReleaseAd() ? 0f : -( UI_Manager.AD_VIEW_SIZE.y * ( 2.0f / 3.0f ) );
		aPosition.x 		= CenterLocator.localPosition.x;
		CenterLocator.localPosition = aPosition;
	}

	private void OnUpdateAlpha( float iAlpha )
	{
		UI_Color aUIColor = GetComponent<UI_Color>();
		aUIColor.SetAlpha( iAlpha );
	}

	private void Update()
	{
		if( SceneManager.IsChangeScene() )			return;
		if( IsBoot() == false )						return;
		if( mIsTerminate )							return;
		// iTween adds an iTween component while a tween runs on this object, so input waits until
		// the fade has finished.
		if( GetComponent<iTween>() != null )		return;

		EL_InputManager.Touch aTouch = new EL_InputManager.Touch();
		// mSeconds only grows once the checks above pass, so a touch counts only after the popup
		// has been fully shown for one second.
		if( mSeconds >= 1.0f && EL_InputManager.GetTouch( out aTouch )
			&& aTouch.phase == TouchPhase.Ended )
		{
			SoundManager.Play( SE.BUTTON_YES );
			// Set before Terminate so Update stops handling touches during the fade-out.
			mIsTerminate = true;
			Terminate();
		}
		mSeconds += Time.deltaTime;
	}

	protected override void Start()
	{
		base.Start();
		
		OnUpdateAlpha( 0.0f );
	}
}
