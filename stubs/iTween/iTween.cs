// Stand-in for iTween (third-party Unity asset): tweens as a component on the target, run in the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs each tween as a component on its target: Launch adds it with lowercased arguments and
/// registers it in a shared list, Update advances it each frame, Begin takes the start values after
/// the delay and stops an older started tween of the same kind, and Finish removes it and sends
/// oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only a few of iTween's ease types.
	/// </summary>
	public enum EaseType { linear, easeInOutCubic, easeInOutSine, easeInQuad, easeInSine, easeOutQuad }
	public enum LoopType { none, loop, pingPong }

	static readonly List<iTween> sTweens = new List<iTween>();

	private string mType;
	private Hashtable mArgs;
	private float mTime = 1f;
	private float mDelay;
	/// <summary>
	/// Linear by default, unlike iTween, whose default ease type is easeOutExpo.
	/// </summary>
	private EaseType mEase = EaseType.linear;
	private LoopType mLoop = LoopType.none;
	private bool mLocal;
	private float mElapsed;
	private bool mStarted;
	private bool mDone;
	private Vector3 mFrom;
	private Vector3 mTo;
	private Renderer[] mRenderers;
	private float[] mAlphas;

	public static Hashtable Hash( params object[] iArgs )
	{
		Hashtable lHash = new Hashtable();
		// An odd trailing argument is dropped silently, unlike iTween, which logs an error and
		// returns null.
		for ( int i = 0; i + 1 < iArgs.Length; i += 2 ) lHash[ iArgs[ i ] ] = iArgs[ i + 1 ];
		return lHash;
	}

	public static void MoveTo( GameObject iTarget, Hashtable iArgs ) { Launch( iTarget, "move", iArgs ); }

	// jumps to "position" now and moves back to where it was
	public static void MoveFrom( GameObject iTarget, Hashtable iArgs )
	{
		Hashtable lArgs = Clean( iArgs );
		bool lLocal = lArgs.ContainsKey( "islocal" ) && (bool)lArgs[ "islocal" ];
		Vector3 lHome = lLocal ? iTarget.transform.localPosition : iTarget.transform.position;
		Vector3 lFrom = Point( lArgs[ "position" ] );
		if ( lLocal ) iTarget.transform.localPosition = lFrom; else iTarget.transform.position = lFrom;
		lArgs[ "position" ] = lHome;
		Launch( iTarget, "move", lArgs );
	}

	public static void MoveAdd( GameObject iTarget, Hashtable iArgs ) { Launch( iTarget, "moveadd", iArgs ); }
	public static void RotateTo( GameObject iTarget, Hashtable iArgs ) { Launch( iTarget, "rotate", iArgs ); }
	public static void ScaleTo( GameObject iTarget, Hashtable iArgs ) { Launch( iTarget, "scale", iArgs ); }
	public static void FadeTo( GameObject iTarget, Hashtable iArgs ) { Launch( iTarget, "fade", iArgs ); }
	public static void ValueTo( GameObject iTarget, Hashtable iArgs ) { Launch( iTarget, "value", iArgs ); }

	// removes every tween on the object
	public static void Stop( GameObject iTarget )
	{
		foreach ( iTween lTween in sTweens.ToArray() ) {
			if ( lTween != null && lTween.gameObject == iTarget ) lTween.Finish( false );
		}
	}

	static Hashtable Clean( Hashtable iArgs )
	{
		Hashtable lArgs = new Hashtable();
		foreach ( DictionaryEntry lEntry in iArgs ) lArgs[ ( (string)lEntry.Key ).ToLowerInvariant() ] = lEntry.Value;
		return lArgs;
	}

	static Vector3 Point( object iValue ) { return iValue is Transform ? ( (Transform)iValue ).position : (Vector3)iValue; }

	static void Launch( GameObject iTarget, string iType, Hashtable iArgs )
	{
		sTweens.RemoveAll( zT => zT == null );
		Hashtable lArgs = Clean( iArgs );
		iTween lTween = iTarget.AddComponent<iTween>();
		lTween.mType = iType;
		lTween.mArgs = lArgs;
		if ( lArgs.ContainsKey( "time" ) ) lTween.mTime = Convert.ToSingle( lArgs[ "time" ] );
		if ( lArgs.ContainsKey( "delay" ) ) lTween.mDelay = Convert.ToSingle( lArgs[ "delay" ] );
		if ( lArgs.ContainsKey( "islocal" ) ) lTween.mLocal = (bool)lArgs[ "islocal" ];
		object lEase = lArgs[ "easetype" ];
		if ( lEase != null ) lTween.mEase = lEase is EaseType ? (EaseType)lEase : (EaseType)Enum.Parse( typeof( EaseType ), (string)lEase, true );
		object lLoop = lArgs[ "looptype" ];
		if ( lLoop != null ) lTween.mLoop = lLoop is LoopType ? (LoopType)lLoop : (LoopType)Enum.Parse( typeof( LoopType ), (string)lLoop, true );
		sTweens.Add( lTween );
	}

	void Update()
	{
		if ( mDone ) return;
		mElapsed += Time.deltaTime;
		if ( mElapsed < mDelay ) return;
		if ( !mStarted ) Begin();
		float lRun = mElapsed - mDelay;
		if ( mLoop == LoopType.none ) {
			Apply( Ease( Mathf.Min( lRun / mTime, 1f ) ) );
			if ( lRun >= mTime ) Finish( true );
			return;
		}
		float lCycle = mTime > 0f ? lRun / mTime : 0f;
		float lT = lCycle - (float)Math.Floor( lCycle );
		if ( mLoop == LoopType.pingPong && ( (int)Math.Floor( lCycle ) & 1 ) == 1 ) lT = 1f - lT;
		Apply( Ease( lT ) );
	}

	// takes the start values once the delay is over; a newer tween of the same kind replaces a running one
	void Begin()
	{
		mStarted = true;
		foreach ( iTween lTween in sTweens.ToArray() ) {
			if ( lTween != this && lTween != null && lTween.mStarted && lTween.gameObject == gameObject && lTween.mType == mType ) lTween.Finish( false );
		}
		Transform lT = transform;
		switch ( mType ) {
		case "move":
			mFrom = mLocal ? lT.localPosition : lT.position;
			mTo = Point( mArgs[ "position" ] );
			break;
		case "moveadd":
			mFrom = lT.position;
			mTo = mFrom + lT.TransformDirection( Axes( Vector3.zero ) );
			break;
		case "rotate":
			mFrom = lT.rotation.eulerAngles;
			mTo = Axes( mFrom );
			break;
		case "scale":
			mFrom = lT.localScale;
			mTo = mArgs.ContainsKey( "scale" ) ? (Vector3)mArgs[ "scale" ] : Axes( mFrom );
			break;
		case "fade":
			mRenderers = GetComponentsInChildren<Renderer>();
			mAlphas = new float[ mRenderers.Length ];
			for ( int i = 0; i < mRenderers.Length; i++ ) mAlphas[ i ] = mRenderers[ i ].material.color.a;
			mTo.x = Convert.ToSingle( mArgs[ "alpha" ] );
			break;
		case "value":
			mFrom.x = Convert.ToSingle( mArgs[ "from" ] );
			mTo.x = Convert.ToSingle( mArgs[ "to" ] );
			break;
		}
	}

	// iBase with "x"/"y"/"z" replaced where given
	Vector3 Axes( Vector3 iBase )
	{
		if ( mArgs.ContainsKey( "x" ) ) iBase.x = Convert.ToSingle( mArgs[ "x" ] );
		if ( mArgs.ContainsKey( "y" ) ) iBase.y = Convert.ToSingle( mArgs[ "y" ] );
		if ( mArgs.ContainsKey( "z" ) ) iBase.z = Convert.ToSingle( mArgs[ "z" ] );
		return iBase;
	}

	void Apply( float iT )
	{
		Transform lT = transform;
		switch ( mType ) {
		case "move":
			if ( mLocal ) lT.localPosition = Vector3.Lerp( mFrom, mTo, iT ); else lT.position = Vector3.Lerp( mFrom, mTo, iT );
			break;
		case "moveadd":
			lT.position = Vector3.Lerp( mFrom, mTo, iT );
			break;
		case "rotate":
			// each angle the short way round
			lT.rotation = Quaternion.Euler( new Vector3( Angle( mFrom.x, mTo.x, iT ), Angle( mFrom.y, mTo.y, iT ), Angle( mFrom.z, mTo.z, iT ) ) );
			break;
		case "scale":
			lT.localScale = Vector3.Lerp( mFrom, mTo, iT );
			break;
		case "fade":
			for ( int i = 0; i < mRenderers.Length; i++ ) {
				if ( mRenderers[ i ] == null ) continue;
				Color lColor = mRenderers[ i ].material.color;
				lColor.a = mAlphas[ i ] + ( mTo.x - mAlphas[ i ] ) * iT;
				mRenderers[ i ].material.color = lColor;
			}
			break;
		case "value":
			// Only float values, sent to the tweened object itself; iTween also tweens vectors and
			// colours and honours onupdatetarget.
			if ( mArgs.ContainsKey( "onupdate" ) ) gameObject.SendMessage( (string)mArgs[ "onupdate" ], mFrom.x + ( mTo.x - mFrom.x ) * iT, SendMessageOptions.DontRequireReceiver );
			break;
		}
	}

	static float Angle( float iFrom, float iTo, float iT )
	{
		float lDelta = ( iTo - iFrom ) % 360f;
		if ( lDelta > 180f ) lDelta -= 360f;
		if ( lDelta < -180f ) lDelta += 360f;
		return iFrom + lDelta * iT;
	}

	float Ease( float iT )
	{
		switch ( mEase ) {
		case EaseType.easeInQuad: return iT * iT;
		case EaseType.easeOutQuad: return -iT * ( iT - 2f );
		case EaseType.easeInSine: return 1f - (float)Math.Cos( iT * Math.PI / 2 );
		case EaseType.easeInOutSine: return ( 1f - (float)Math.Cos( iT * Math.PI ) ) / 2f;
		case EaseType.easeInOutCubic: return iT < 0.5f ? 4f * iT * iT * iT : 1f - (float)Math.Pow( -2f * iT + 2f, 3 ) / 2f;
		}
		return iT;
	}

	void Finish( bool iComplete )
	{
		mDone = true;
		sTweens.Remove( this );
		Destroy( this );
		if ( !iComplete || !mArgs.ContainsKey( "oncomplete" ) ) return;
		GameObject lTarget = mArgs.ContainsKey( "oncompletetarget" ) ? (GameObject)mArgs[ "oncompletetarget" ] : gameObject;
		// Sent without oncompleteparams, which iTween would pass along.
		lTarget.SendMessage( (string)mArgs[ "oncomplete" ] );
	}
}
