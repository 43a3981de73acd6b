/*
 * Maps an animal's per-level stats onto three rows of gauges; gauge l shows level l + 1, and each
 * stat is scaled by a fixed divisor to a gauge value, with interval inverted.
 */
using UnityEngine;

/// <summary>
/// ステータスゲージまとめ.
/// </summary>
public class UI_StatusGauges : MonoBehaviour
{
  /// @summary パワーのゲージ
  public UI_Gauge[] GaugePowers;

  /// @summary インターバルのゲージ
  public UI_Gauge[] GaugeIntervals;

  /// @summary レンジのゲージ
  public UI_Gauge[] GaugeRanges;

  /// <summary>
  /// 更新.
  /// </summary>
  /// <param name="iAnimal">動物データ.</param>
  public void UpdateStatus( Animal iAnimal )
  {
    // エレファント専用処理
    for ( int l = 0; l < this.GaugePowers.Length; l++ )
    {
      // ID 13 has its power tripled: power 20 reads 60 / 70 ≈ 0.86 instead of 20 / 70 ≈ 0.29.
      if ( iAnimal.ID == 13 )
      {
      this.GaugePowers[ l ].SetValue(
	            ( iAnimal.GetLevelSet(l+1).Power * 3.0f ) / 70.0f );
      }
      else
      {
        this.GaugePowers[ l ].SetValue(
	              ( iAnimal.GetLevelSet(l+1).Power ) / 70.0f );
      }
    }

    // サブステータス
    for ( int l = 0; l < this.GaugeIntervals.Length; l++ )
    {
      // インターバルは小さい方が強い
      this.GaugeIntervals[ l ].SetValue( 1.0f - iAnimal.GetLevelSet(l+1).Interval / 5.0f );
    }

    // Range 4 reads 0.4, just as interval 1 reads 1 − 1 / 5 = 0.8 above.
    for ( int l = 0; l < this.GaugeRanges.Length; l++ )
    {
      this.GaugeRanges[ l ].SetValue( iAnimal.GetLevelSet(l+1).SearchRange / 10.0f );
    }
  }
}
