/*
 * Draws a string as separate glyph prefabs loaded from Resources, one per Locators slot. SetString
 * walks the string from its last character, so slot 0 holds the last character, and it sums each
 * glyph's UIButton width plus spacing. It then clones each glyph under its locator and, with
 * IsAutoPosition, lays the glyphs out right to left from a cursor chosen by StringOrigin. Clear
 * destroys the clones, and Awake sizes the arrays from Locators, so it must run before any other
 * call.
 */
using System;
using UnityEngine;

// 文字列UI.
public class UI_String : MonoBehaviour
{
    // Reference
    //---------------------------------------------------------------------
    public enum Origin
    {
        LEFT,   // 左寄せ.
        CENTER, // 中央揃え(始点が中央).
        RIGHT,  // 右寄せ.
    }

    public Origin StringOrigin;

    // @summary 文字間隔.
    public float CharacterSpacing;

    // @summary 自動配置.
    public bool IsAutoPosition;

    // @summary リソースパス.
    public string ResourcePath;

    // @summary 文字列用ロケーター.
    public Transform[] Locators;
    //---------------------------------------------------------------------
    // Variables
    //---------------------------------------------------------------------
    // @summary 文字数.
    private int mCharacterCount;

    // @summary 文字.
    private Transform[] mCharacters;

    // @summary 文字幅.
    private float[] mWidths;

    // @summary 文字列.
    private string mString;

    // @summary 横幅.
    private float mWidth;
    //---------------------------------------------------------------------
    // Method
    //---------------------------------------------------------------------
    // @summary クリア.
    public void Clear()
    {
        for ( int i = 0; i < mCharacterCount; i++ )
        {
            if ( mCharacters[ i ] != null )
            {
                UnityEngine.Object.Destroy( mCharacters[ i ].gameObject );
                mCharacters[ i ] = null;
            }
            
            this.mWidths[ i ] = 0;
        }
        
        this.mString    = null;
        this.mWidth     = 0;
    }
    
    // @summary 文字列設定 
    public void SetString( string iString )
    {
        // Setting the same string again does nothing, so calling this every frame keeps the
        // existing clones.
        if         ( iString == this.mString ) { return; }
        
        this.Clear();
        
        this.mString    = iString;
            
        // Null leaves the display cleared.
        if ( this.mString == null ) { return; }
        
        for ( int j = iString.Length, i = 0; i < j; i++ )
        {
            // A string longer than the locators is cut; since filling starts at the end, its
            // leading characters are dropped: with 3 locators, 12345 shows as 345.
            if ( this.mCharacterCount <= i )
            {
                Debug.LogWarning( "UIString[" + ResourcePath + "]: string length is overflow." );
                break;
            }
            
            char    lChar   = iString[ j -1 - i ];
            
            
            string lPath    = this.ResourcePath + "/" + lChar;
            // The slot first holds the loaded prefab, which is replaced by its clone below.
            mCharacters[ i ]= ( Transform )Resources.Load( lPath, typeof( Transform ) );

            var lButton = mCharacters[ i ] != null ? mCharacters[ i ].GetComponent<UIButton>() : null;
            
            // A missing prefab, or one without a UIButton to give its width, leaves the slot empty
            // with width 0.
            if ( mCharacters[ i ] == null || lButton == null )
            {
                Debug.LogWarning( "UIString[" + ResourcePath + "]: character \"" + lChar + "\" is not found." );
                mCharacters[ i ] = null;
                continue;
            }
            
            this.mWidths[ i ]   = lButton.width + this.CharacterSpacing;
            this.mWidth         += this.mWidths[ i ];
        }

        // The cursor starts at the string's right edge: the full width for LEFT, so the string
        // spans 0 to mWidth; half of it for CENTER; 0 for RIGHT.
        var lCursor = Vector3.zero;
        switch (StringOrigin)
        {
        case Origin.LEFT:
            lCursor.x += mWidth;
            break;

        case Origin.CENTER:
            lCursor.x += mWidth * 0.5f;
            break;

        case Origin.RIGHT:
            break;
        }

        for ( int i = 0; i < this.mCharacterCount; i++ )
        {
            if ( this.mCharacters[ i ] == null )
            {
                continue;
            }
            
            Vector3     lPosition           = lCursor;
            // Each glyph is centered half its width left of the cursor: "12" with widths of 10
            // under LEFT puts '2' at 15 and '1' at 5.
            lPosition.x        -= this.mWidths[ i ] * 0.5f;
            
			var lCharacter       = ( Transform )UnityEngine.Object.Instantiate( this.mCharacters[ i ] );
			lCharacter.parent    = Locators[ i ];
			// Without IsAutoPosition each glyph sits at its locator's origin, and the cursor
			// values go unused.
			lCharacter.localPosition = IsAutoPosition ? lPosition : Vector3.zero;
			lCharacter.localRotation = Quaternion.identity;
			lCharacter.localScale    = mCharacters[ i ].localScale;
			mCharacters[ i ]         = lCharacter;

            lCursor.x   -= this.mWidths[ i ];
        }
    }
    //---------------------------------------------------------------------
    // @summary 初期化.
    void Awake()
    {
        // The locator count sets the longest string that can be shown.
        mCharacterCount = Locators.Length;
        mCharacters     = new Transform[ mCharacterCount ];
        mWidths         = new float[ mCharacterCount ];
        mString         = null;
        mWidth          = 0;
    }
    //---------------------------------------------------------------------
}
