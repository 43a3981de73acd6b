/*=========================================================================================
  ライブラリ：ダイアログの結果（GetResult と比べる）
=========================================================================================*/
public static class GARRILIX_DialogResult
{
	/// <summary>
	/// Equals DIALOG_YES rather than DIALOG_OK, so a dialog closed with its Yes button compares
	/// equal to OK.
	/// </summary>
	public const int OK = UI_Manager.DIALOG_YES;			// 肯定の答え（はい）
	public const int RESTORE = UI_Manager.DIALOG_RESTORE;
}
