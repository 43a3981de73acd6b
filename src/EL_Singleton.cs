/*
 * A base for components that registers the first instance of each type T in a static field. Later
 * instances are left unregistered and never initialized.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：シングルトン
=========================================================================================*/
public class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T sInstance = null;

	// インスタンスの取得、無いとき（破棄後も）は null
	public static T GetInstance()
	{
		// A destroyed instance compares equal to null through Unity's object equality, so this
		// returns null after destruction.
		if (sInstance == null) return null;
		return sInstance;
	}

	// 初期化、登録されたインスタンスで一度だけ呼ばれる
	protected virtual void Initialize()
	{
	}

	// 最初のインスタンスだけ登録して初期化、二つ目は置き換えない
	protected virtual void Awake()
	{
		if (sInstance != null) return;

		// T is constrained to derive from this class, so each subclass names itself as T and the
		// cast succeeds.
		sInstance = (T)this;
		Initialize();
	}
}
