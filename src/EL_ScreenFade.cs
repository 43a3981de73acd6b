/*
 * Runs a timed fade on one object that is created on first use and kept across scene loads. The
 * static Fade creates or reuses that object and restarts its timer. Its Update waits FADE_SECONDS
 * of real time and then sends the callback message once. A Fade started while another is running
 * replaces the earlier callback, which is then never sent.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：画面フェード
  true でフェードイン（黒から絵へ）、false でフェードアウト（黒へ）
  覆う絵は無いので、どちらも同じ時間が経つだけ
  時間は実時間（timeScale が 0 でも進む）
=========================================================================================*/
public class EL_ScreenFade : MonoBehaviour
{
	private const float FADE_SECONDS = 0.3f;

	private static EL_ScreenFade sInstance = null;

	private bool mIsFading = false;
	private float mStartTime;
	private GameObject mCallbackObject;
	private string mCallbackMessage;

	public static void Fade(bool iIsFadeIn)
	{
		Fade(iIsFadeIn, null, null);
	}

	// 終わったら iCallbackObject に iCallbackMessage を一度だけ送る
	public static void Fade(bool iIsFadeIn, GameObject iCallbackObject, string iCallbackMessage)
	{
		if (sInstance == null)
		{
			GameObject zObject = new GameObject("EL_ScreenFade");
			DontDestroyOnLoad(zObject);
			sInstance = zObject.AddComponent<EL_ScreenFade>();
		}
		sInstance.mIsFading = true;
		sInstance.mStartTime = Time.realtimeSinceStartup;
		sInstance.mCallbackObject = iCallbackObject;
		sInstance.mCallbackMessage = iCallbackMessage;
	}

	public static bool IsFading()
	{
		return sInstance != null && sInstance.mIsFading;
	}

	void Update()
	{
		if (!mIsFading) return;
		// Example: for a fade started at 5.0, the callback goes out on the first frame at 5.3 or
		// later.
		if (Time.realtimeSinceStartup - mStartTime < FADE_SECONDS) return;

		mIsFading = false;

		// 送る前に消しておく、受け取り側が次のフェードを始めても一度だけ
		GameObject zObject = mCallbackObject;
		mCallbackObject = null;
		// The one-argument SendMessage uses RequireReceiver, so the target must have a method with
		// this name.
		if (zObject != null) zObject.SendMessage(mCallbackMessage);
	}
}
