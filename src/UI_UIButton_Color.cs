/*
 * Applies UIColor to the required UIButton once, in Awake; later changes to UIColor are not
 * reapplied.
 */
using UnityEngine;

[RequireComponent( typeof ( UIButton ) )]
public class UI_UIButton_Color : MonoBehaviour
{
  // @summary UI用カラー
  public Color UIColor = Color.gray;

  private void Awake()
  {
    GetComponent<UIButton>().SetColor( UIColor );
  }
}
