using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Camera setting class.
/// </summary>
[Serializable]
public class CameraSetting
{
	/// <summary>
	/// The route ID;
	/// </summary>
	public int RouteID;

	/// <summary>
	/// The move range minimum x.
	/// </summary>
	public float MoveRangeMinX;
	
	/// <summary>
	/// The move range minimum z.
	/// </summary>
	public float MoveRangeMinZ;
	
	/// <summary>
	/// The move range max x.
	/// </summary>
	public float MoveRangeMaxX;
	
	/// <summary>
	/// The move range max z.
	/// </summary>
	public float MoveRangeMaxZ;
	
	/// <summary>
	/// The start x.
	/// </summary>
	public float StartX;

	/// <summary>
	/// The start y.
	/// </summary>
	public float StartY;

	/// <summary>
	/// The start z.
	/// </summary>
	public float StartZ;

	/// <summary>
	/// Debug
	/// </summary>
	public float FromX;
	public float FromZ;
	public float ToX;
	public float ToZ;
}

/// <summary>
/// Camera settings.
/// </summary>
public class CameraSettings : EL_XMLImportSingleton<CameraSettings>
{
	/// <summary>
	/// The array of setting.
	/// </summary>
	public CameraSetting[] List;


	/// <summary>
	/// The shared array of setting.
	/// </summary>
	private static CameraSetting[] sCameraSettings = null;

	/// <summary>
	/// The dictionary of setting.
	/// </summary>
	private static Dictionary<int, CameraSetting> sCameraSettingMap;

	/// <summary>
	/// Gets the setting.
	/// </summary>
	/// <returns>The setting.</returns>
	/// <param name="iRouteID">The route ID.</param>
	public static CameraSetting GetSetting(int iRouteID)
	{
		if (CameraSettings.sCameraSettingMap.ContainsKey(iRouteID))
		{
			// Unknown routes return null; this throws if called before Initialize has built the
			// map.
			return CameraSettings.sCameraSettingMap[iRouteID];
		}

		return null;
	}

	/// <summary>
	/// Initialize instance.
	/// </summary>
	protected override void Initialize()
    {
		CameraSettings.sCameraSettings = this.List;

		CameraSettings.sCameraSettingMap = new Dictionary<int, CameraSetting>();
		foreach (CameraSetting aCameraSetting in CameraSettings.sCameraSettings)
		{
			// Add throws if two settings share a route ID.
			CameraSettings.sCameraSettingMap.Add(aCameraSetting.RouteID, aCameraSetting);
		}
	}
}
