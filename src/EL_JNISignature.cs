/*=========================================================================================
  ライブラリ：JNI のシグネチャ文字列
=========================================================================================*/
public static class EL_JNISignature
{
	// クラス型 "Lパッケージ/クラス;"、名前はスラッシュ区切りで渡す
	public static string Class(string iClassName)
	{
		// Example: Class("java/lang/String") gives "Ljava/lang/String;".
		return "L" + iClassName + ";";
	}

	// 引数の無い関数型 "()戻り値"
	public static string Function(string iReturn)
	{
		// Example: Function("V") gives "()V". The argument must already be a signature, such as
		// one returned by Class.
		return "()" + iReturn;
	}
}
