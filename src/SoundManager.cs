/*
 * Plays background music and sound effects by instantiating prefabs from Resources. Each prefab
 * carries a Sound component that runs its own volume fades and destroys itself. SoundManager keeps
 * static state: an on/off flag and a volume per category, one parent object each for BGM and SE
 * instances, and the current track with its Sound. A Sound's output volume is the category master
 * volume times the AudioSource's original volume times a fade value that Update moves linearly.
 * Changing a category flag or volume pushes the new master value into every live Sound under that
 * parent.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class Sound : MonoBehaviour {

	//----------------------------------------
	// ローカルプロパティ
	//----------------------------------------
	private float mMasterVolume;
	
	//----------------------------------------
	// ローカルフィールド
	//----------------------------------------
	private AudioSource	mAudio;

	private float	mLength;
	/// <summary>
	/// Holds the AudioSource volume read in Awake, used as a fixed per-prefab scale so that later
	/// writes to mAudio.volume do not compound.
	/// </summary>
	private float	mVolume;

	/// <summary>
	/// Fade state: the volume moves from mVolumeFrom to mVolumeTo while mVolumeSeconds climbs to
	/// mVolumeToSeconds. When mIsStop is set, the fade ends by stopping the AudioSource.
	/// </summary>
	private bool	mIsChangeVolume;
	private float	mVolumeFrom;
	private float	mVolumeTo;
	private float	mVolumeSeconds;
	private float	mVolumeToSeconds;

	private bool	mIsPlay;

	private bool	mIsStop;
	private bool	mIsDestroy;
	private float	mDestroySeconds;

	public float GetLength() {
		return mLength;
	}

	public void Play() {
		Play(1.0f, 0.0f);
	}

	public void Play(float iVolume) {
		Play(iVolume, 0.0f);
	}

	public void Play(float iVolume, float iSeconds) {
		// Resetting to zero first makes a timed call fade in from silence rather than from the
		// level left before. With iSeconds 0, the second call jumps straight to iVolume.
		SetVolume(0.0f, 0.0f);
		SetVolume(iVolume, iSeconds);
		mAudio.Play();
		mIsPlay = true;
	}

	public void Stop() {
		Stop(0.0f);
	}

	public void Stop(float iSeconds) {
		// Fades to zero over iSeconds, after which Update stops the AudioSource. The GameObject is
		// removed only by Destroy or when a non-looping clip finishes.
		SetVolume(0.0f, iSeconds, true);
	}

	public void Destroy() {
		Destroy(0.0f);
	}

	public void Destroy(float iSeconds) {
		if (mIsDestroy == true) {
			return;
		}
		mDestroySeconds	= iSeconds;
		mIsDestroy		= true;
	}

	public void SetMasterVolume(float iVolume) {
		mMasterVolume = Mathf.Clamp(iVolume, 0.0f, 1.0f);
		UpdateVolume();
	}

	public void SetVolume(float iVolume, float iSeconds) {
		SetVolume(iVolume, iSeconds, false);
	}

	public void SetVolume(float iVolume, float iSeconds, bool iIsStop) {
		// The fade restarts from the level currently heard, so a new fade issued mid-fade carries
		// on from that level instead of jumping.
		mVolumeFrom			= CalculateVolume();
		mVolumeTo			= Mathf.Clamp(iVolume, 0.0f, 1.0f);
		mVolumeSeconds		= 0.0f;
		mVolumeToSeconds	= Mathf.Max(iSeconds, 0.0f);
		mIsChangeVolume		= true;
		mIsStop				= iIsStop;
		// A zero or negative duration applies the target at once and leaves no fade running.
		if (mVolumeToSeconds == 0.0f) {
			mVolumeFrom = mVolumeTo;
			mIsChangeVolume = false;
			UpdateVolume();
		}
	}

	private float CalculateVolume() {
		var aVolume = mVolumeFrom;
		if (mIsChangeVolume == true) {
			// Linear interpolation: fading from 1 to 0 over 2 seconds gives 1 + (0 - 1) * (0.5 /
			// 2) = 0.75 after 0.5 seconds.
			aVolume += (mVolumeTo - mVolumeFrom) * (mVolumeSeconds / mVolumeToSeconds);
		}
		return aVolume;
	}

	private void UpdateVolume() {
		mAudio.volume = mMasterVolume * mVolume * CalculateVolume();
	}

	//----------------------------------------
	// ローカルメソッド
	//----------------------------------------
	private void Awake() {
		mMasterVolume = 1.0f;
		mAudio = audio;
		mLength = mAudio.clip.length;
		mVolume = mAudio.volume;
		
		mIsChangeVolume = false;
		mVolumeFrom = 1.0f;
		mVolumeTo = 1.0f;
		mVolumeSeconds = 0.0f;
		mVolumeToSeconds = 0.0f;

		mIsPlay = false;
		
		mIsStop = false;
		mIsDestroy = false;
		mDestroySeconds = 0.0f;
	}

	//====================================================================
	// Updateメソッド
	//====================================================================
	private void Update() {
		if (mIsPlay == true) {
			if (mAudio.loop == false) {
				// A non-looping clip that has finished playing removes its GameObject. Looping
				// clips remain until destroyed explicitly.
				if (mAudio.isPlaying == false) {
					Destroy(gameObject);
					return;
				}
			}
		}
		
		if (mIsDestroy == true) {
			if (mDestroySeconds == 0.0f) {
				Destroy(gameObject);
				return;
			}
		}
		
		if (mIsChangeVolume == true) {
			UpdateVolume();
			// Exact equality is reached because the elapsed time below is clamped to
			// mVolumeToSeconds. The return skips advancing the timers for this frame.
			if (mVolumeSeconds == mVolumeToSeconds) {
				mVolumeFrom = mVolumeTo;
				mVolumeTo = 0.0f;
				mVolumeSeconds = 0.0f;
				mVolumeToSeconds = 0.0f;
				if (mIsStop == true) {
					mAudio.Stop();
					mIsStop = false;
				}
				mIsChangeVolume = false;
				return;
			}
		}
		
		mVolumeSeconds = Mathf.Min(mVolumeSeconds + Time.deltaTime, mVolumeToSeconds);
		// Counts down toward the destroy check above and stops at zero. Destruction happens on the
		// first frame that reads zero.
		mDestroySeconds = Mathf.Max(mDestroySeconds - Time.deltaTime, 0.0f);
	}
}

public class SoundManager : EL_Singleton<SoundManager> {

	//----------------------------------------
	// ローカルプロパティ
	//----------------------------------------
	private const string RESOURCE_PATH_FORMAT_BGM = "Sounds/BGM_{0:000}";
	private const string RESOURCE_PATH_FORMAT_SE = "Sounds/SE_{0:000}";

	//----------------------------------------
	// ローカルフィールド
	//----------------------------------------
	private static bool sIsBGM;
	private static bool sIsSE;

	private static float sVolumeBGM = 1.0f;
	private static float sVolumeSE = 1.0f;

	/* private */
	private static Transform sBGMs;
	private static Transform sSEs;

	private static BGM sCurrentBGM;
	private static Sound sCurrentBGMSound;

	protected override void Initialize() {
		sIsBGM = true;
		sIsSE = true;
		sVolumeBGM = 1.0f;
		sVolumeSE = 1.0f;

		sBGMs = new GameObject().transform;
		sSEs = new GameObject().transform;

		sCurrentBGM = BGM.NONE;
		sCurrentBGMSound = null;

		sBGMs.name = "BGM";
		sSEs.name = "SE";

		sBGMs.parent = transform;
		sSEs.parent = transform;
	}

	//====================================================================
	// staticメソッド
	//====================================================================
	public static bool IsBGM() {
		return sIsBGM;
	}

	public static void SetIsBGM(bool iIs) {
		sIsBGM = iIs;
		UpdateMasterVolumeBGM();
	}

	public static bool IsSE() {
		return sIsSE;
	}

	public static void SetIsSE(bool iIs) {
		sIsSE = iIs;
		UpdateMasterVolumeSE();
	}

	public static float GetVolumeBGM() {
		return sVolumeBGM;
	}

	public static void SetVolumeBGM(float iVolume) {
		sVolumeBGM = Mathf.Clamp(iVolume, 0.0f, 1.0f);
		UpdateMasterVolumeBGM();
	}

	public static float GetVolumeSE() {
		return sVolumeSE;
	}

	public static void SetVolumeSE(float iVolume) {
		sVolumeSE = Mathf.Clamp(iVolume, 0.0f, 1.0f);
		UpdateMasterVolumeSE();
	}

	public static float GetMasterVolumeBGM() {
		return (sIsBGM == true) ? sVolumeBGM : 0.0f;
	}

	public static float GetMasterVolumeSE() {
		return (sIsSE == true) ? sVolumeSE : 0.0f;
	}

	public static BGM GetCurrentBGM() {
		return sCurrentBGM;
	}

	public static bool IsPlayingBGM() {
		return (sBGMs.childCount > 0);
	}

	public static void Play(BGM iBGM) {
		Play(iBGM, 0.0f);
	}

	public static void Play(BGM iBGM, float iSeconds) {
		// Requesting the track that is already current does nothing, so scenes can call this on
		// every fade-in without restarting the music.
		if (iBGM == sCurrentBGM) {
			return;
		}
		Stop();
		// Track values map to zero-padded paths; for example, BGM value 7 loads Sounds/BGM_007. If
		// the prefab is missing, sCurrentBGM stays NONE from the Stop above.
		sCurrentBGMSound = Load(sBGMs, GetResourcePath(iBGM));
		if (sCurrentBGMSound == null) {
			return;
		}
		sCurrentBGMSound.SetMasterVolume(GetMasterVolumeBGM());
		sCurrentBGMSound.Play(1.0f, iSeconds);
		sCurrentBGM = iBGM;
	}

	public static void Stop() {
		Stop(0.0f);
	}

	public static void Stop(float iSeconds) {
		if (sCurrentBGMSound != null) {
			sCurrentBGMSound.Stop(iSeconds);
			// The Sound destroys itself after the same delay as its fade. The reference is dropped
			// at once, so a following Play does not touch the fading track.
			sCurrentBGMSound.Destroy(iSeconds);
			sCurrentBGMSound = null;
		}
		sCurrentBGM = BGM.NONE;
	}

	public static void CrossFade(BGM iBGM, float iSeconds) {
		if (iBGM == sCurrentBGM) {
			return;
		}
		Stop(iSeconds);
		// Stop has already cleared sCurrentBGMSound, so the Stop inside Play finds nothing. The
		// old track keeps fading out while the new one fades in over the same time.
		Play(iBGM, iSeconds);
	}

	public static Sound Play(SE iSE) {
		var aSound = Load(sSEs, GetResourcePath(iSE));
		if (aSound == null) {
			return null;
		}
		aSound.SetMasterVolume(GetMasterVolumeSE());
		aSound.Play();
		// Each effect is destroyed after its clip length. The returned Sound lets the caller stop
		// or adjust it sooner.
		aSound.Destroy(aSound.GetLength());
		return aSound;
	}

	private static void UpdateMasterVolumeBGM() {
		UpdateMasterVolume(sBGMs, GetMasterVolumeBGM());
	}

	private static void UpdateMasterVolumeSE() {
		UpdateMasterVolume(sSEs, GetMasterVolumeSE());
	}

	private static void UpdateMasterVolume(Transform iSounds, float iVolume) {
		foreach (var aSound in iSounds.GetComponentsInChildren<Sound>()) {
			aSound.SetMasterVolume(iVolume);
		}
	}

	private static Sound Load(Transform iParent, string iResourcePath) {
		var aPrefab = GetResource<Transform>(iResourcePath);
		if (aPrefab == null) {
			return null;
		}
		var aSound = (Transform)Instantiate(aPrefab);
		aSound.parent = iParent;
		aPrefab = null;
		var aSoundScript = aSound.GetComponent<Sound>();
		if (aSoundScript == null) {
			// A prefab without a Sound component gets one added, so every loaded sound is faded
			// and destroyed the same way.
			aSoundScript = aSound.gameObject.AddComponent<Sound>();
		}
		return aSoundScript;
	}

	private static T_TYPE GetResource<T_TYPE>(string iResourcePath) where T_TYPE : Component {
		return Resources.Load(iResourcePath, typeof(T_TYPE)) as T_TYPE;
	}

	private static string GetResourcePath(BGM iBGM) {
		return string.Format(RESOURCE_PATH_FORMAT_BGM, (int) iBGM);
	}

	private static string GetResourcePath(SE iSE) {
		return string.Format(RESOURCE_PATH_FORMAT_SE, (int) iSE);
	}
}
