using UnityEngine;

// @summary UIスイッチ
public class UI_Switch : MonoBehaviour
{
  // @summary オンスイッチ
  public UIButton SwitchOn = null;
  
  // @summary オフスイッチ
  public UIButton SwitchOff = null;
  
  // @summary 値を設定するのをThumbの有無で表現
  // @param iOnOff オンオフ
  public void SetValue( bool iOnOff )
  {
    if ( null != SwitchOn )
    {
      // Each button is hidden or shown independently, so either one may be left unassigned.
      this.SwitchOn.Hide( !iOnOff );
    }

    if ( null != SwitchOff )
    {
      this.SwitchOff.Hide( iOnOff );
    }
  }
}
