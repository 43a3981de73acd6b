/*=========================================================================================
  ライブラリ：JNI のシグネチャ文字列
=========================================================================================*/
public static class EL_JNISignature
{
	// クラス型 "Lパッケージ/クラス;"、名前はスラッシュ区切りで渡す
	public static string Class(string iClassName)
	{
		return "L" + iClassName + ";";
	}

	// 関数型 "(引数)戻り値"
	public static string Function(string iReturn, params string[] iArguments)
	{
		return "(" + string.Concat(iArguments) + ")" + iReturn;
	}
}
