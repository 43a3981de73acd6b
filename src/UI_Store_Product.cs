/*
 * Binds a store product to its button group and, for gem products, shows the count as x plus the
 * number, such as x12.
 */
using System;
using UnityEngine;

public class UI_Store_Product : MonoBehaviour
{
  // @summary カウント表記
  public UI_String ProductCount;
  
  public void SetUp( Product aProduct )
  {
    // The parameter is passed even when it is null.
    this.GetComponent<ELEZ_ButtonGroup>().SetParameter( aProduct );
    
    if ( aProduct == null )
    {
      return;
    }
    
    if ( aProduct.Type == ProductType.GEM )
    {
      this.ProductCount.SetString( string.Format( "x{0:0}", aProduct.Count ) );
    }
  }
}
