/*
 * Runs the boot scene. Over successive fixed steps it fades the splash, starts loading scene 1 in
 * the background, keeps the splash shown, then notifies GameManager. Alongside this, static
 * age-gate callbacks arm timestamps that FixedUpdate turns into one-shot follow-up calls 0.25 s
 * later. Those follow-ups hide the splash, restore the saved resolution and show the splash again.
 * pThis lets the static callbacks reach the live instance.
 */
using UnityEngine;


public class Booter : MonoBehaviour {
	const float fTimerBeforeAgeGateMax						= 0.25f;
	const float fTimerAfterAgeGateMax						= 0.25f;
	const float fTimerAfterEnableSplashMax					= 0.25f;

	const float fWaitBeforeLoadingLevelMax					= 0.5f;
	const float fDisplaySplashMax							= 3f;

	public GameObject splash;
	public GameObject ledOn;
	public GameObject ledOff;
	public Camera booterCamera;
	public Renderer splashRenderer;
	AudioClip delayDefault;
	AudioClip delay1;
	AudioClip delay2;
	

	enum State {
		None=0,
		WaitBeforeLoadingLevel,
		DisplaySplash,
		WaitFinish,
	}
	State mState;
	float fTimeReference;

	/// <summary>
	/// Timestamps of armed one-shot timers, where 0 means not armed. Each timer is reset to 0
	/// before its callback runs, so the callback fires once.
	/// </summary>
	static float fTimerBeforeAgeGate;
	static float fTimerAfterAgeGate;
	static float fTimerAfterEnableSplash;
	static int nSavedWidth					= 0;
	static int nSavedHeight					= 0;
	static bool bAgeGatePassed				= false;


	public static Booter pThis = null;

	/// <summary>
	/// Maps core count to extra clips: 4 cores gives 1, 6 cores gives 2, and 2 cores gives 0.
	/// </summary>
	static int getDelayFilesToLoad() {	// 0, 1 ,2
		int n = SystemInfo.processorCount;
		if (n > 4) { return 2; }
		if (n > 2) { return 1; }
		return 0;
	}
	void delaySplash(int files_) {
		delayDefault = (AudioClip) Resources.Load("Sounds/delay splash default", typeof(AudioClip));
		if (files_ == 2) {
			delay1 = (AudioClip) Resources.Load("Sounds/delay splash 1", typeof(AudioClip));
			delay2 = (AudioClip) Resources.Load("Sounds/delay splash 2", typeof(AudioClip));
		}
		else if (files_ == 1) {
			delay1 = (AudioClip) Resources.Load("Sounds/delay splash 1", typeof(AudioClip));
		}
	}

	public void Awake() {
		KitDebugInfo.d("Booter.Awake");

		nSavedWidth = 0;
		nSavedHeight = 0;
		Device.getResolution(ref nSavedWidth, ref nSavedHeight);
		// The adjusted size is written back into the saved fields, so later restores use the
		// corrected resolution.
		Device.forceResolution(nSavedWidth, nSavedHeight, /*bBooter*/true, ref nSavedWidth, ref nSavedHeight, "Booter.Awake");	// adjust bad resolutions

		pThis = this;

		delaySplash(getDelayFilesToLoad());
		fTimeReference = 0f;
		mState = State.None;

		fTimerBeforeAgeGate = 0f;
		fTimerAfterAgeGate = 0f;
		fTimerAfterEnableSplash = 0f;
		bAgeGatePassed = false;

	}

	public void Start() {
		KitDebugInfo.d("Booter.Start");

		// move leds
		if (ledOn != null && ledOff != null) {
			Vector3 pos = booterCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 130f));
			ledOn.transform.position = pos;
			ledOff.transform.position = pos;
		}

		fTimeReference = Time.time;
		mState = State.WaitBeforeLoadingLevel;
	}


// ---------------------------


	public static void onAgeGateRequestDisplay() {
		
		// Remembers the current size so onTimerAfterAgeGate can force it back after the age gate
		// closes.
		nSavedWidth = Screen.width;
		nSavedHeight = Screen.height;
		KitDebugInfo.d("Booter.onAgeGateRequestDisplay: deactivating splash and requesting callback to Offers (res is "+nSavedWidth+"x"+nSavedHeight+")...");
		if (Booter.pThis != null && Booter.pThis.splash != null) {
			Booter.pThis.splash.gameObject.SetActive(false);
		}

		fTimerBeforeAgeGate = Time.time;
	}

	public static void onTimerBeforeAgeGate() {
		KitDebugInfo.d("Booter.onTimerBeforeAgeGate");
		// call back to age gate
		PluginPopTheOffer.onSplashDisabled();
	}

	public static void onAgeGateClosed(bool age_gate_passed_) {
		KitDebugInfo.d("Booter.onAgeGateClosed");
		bAgeGatePassed = age_gate_passed_;
		fTimerAfterAgeGate = Time.time;
	}

	public static void onTimerAfterAgeGate() {
		KitDebugInfo.d("Booter.onTimerAfterAgeGate: resetting res to "+nSavedWidth+"x"+nSavedHeight);
		int width = 0, height = 0;
		Device.forceResolution(nSavedWidth, nSavedHeight, /*bBooter*/false, ref width, ref height, "Booter.onTimerAfterAgeGate");	// force previous resolution (zero bad resolutions)

		if (Booter.pThis != null && Booter.pThis.splash != null) {
			Booter.pThis.splash.gameObject.SetActive(true);
		}

		fTimerAfterEnableSplash = Time.time;
	}

	public static void onTimerAfterEnableSplash() {

		// check return of the callback
		KitDebugInfo.d("Booter.onTimerAfterEnableSplash");
		PluginPopTheOffer.onSplashEnabled(bAgeGatePassed);
	}

	public static void destroyAll() {

		// Returns early once already destroyed, so repeated calls do nothing.
		if (pThis == null) { return; }
		
		pThis.booterCamera.enabled = false;
		pThis.delayDefault = null;
		pThis.delay1 = null;
		pThis.delay2 = null;
		pThis.splashRenderer = null;
		Destroy(pThis.gameObject);

		pThis = null;
	}

	private void flashLed() {
		if (ledOn != null && ledOff != null) {
			// The LED state is chosen anew on every fixed step.
			bool led_on_ = (KitRand.randChance() < 60f) ? true : false;
			ledOn.SetActive(led_on_);
			ledOff.SetActive(!led_on_);
		}
	}

	public void FixedUpdate() {

		if (fTimerBeforeAgeGate > 0 && Time.time-fTimerBeforeAgeGate > fTimerBeforeAgeGateMax) {
			fTimerBeforeAgeGate = 0f;
			onTimerBeforeAgeGate();
		}

		if (fTimerAfterAgeGate > 0 && Time.time-fTimerAfterAgeGate > fTimerAfterAgeGateMax) {
			fTimerAfterAgeGate = 0f;
			onTimerAfterAgeGate();
		}

		if (fTimerAfterEnableSplash > 0 && Time.time-fTimerAfterEnableSplash > fTimerAfterEnableSplashMax) {
			fTimerAfterEnableSplash = 0f;
			onTimerAfterEnableSplash();
		}


	
		if (mState == State.WaitBeforeLoadingLevel) {

			// display splash
			if (splashRenderer != null && splashRenderer.material != null) {
				// Alpha falls linearly from 1 to 0 over 0.5 s after Start; for example, 0.25 s in
				// gives 0.5. Clamping covers steps that arrive late.
				float o = 1.0f - (Time.time-fTimeReference)/fWaitBeforeLoadingLevelMax;
				if (o < 0) { o = 0f; }
				if (o > 1) { o = 1f; }
				splashRenderer.material.color = new Color(1f, 1f, 1f, o);
			}

			if (Time.time-fTimeReference > fWaitBeforeLoadingLevelMax) {
				fTimeReference = Time.time;
				mState = State.DisplaySplash;
				// The load is started once, on entering DisplaySplash. The 3 s display wait begins
				// at the same moment because fTimeReference was just reset.
				Application.LoadLevelAdditiveAsync(1);	// use Async version as this scene is big and we have delay to play with
			}
		}
		else if (mState == State.DisplaySplash) {

			if (Time.time-fTimeReference > fDisplaySplashMax) {
				mState = State.WaitFinish;
			}
		}
		else if (mState == State.WaitFinish) {
			// Setting the state to None first ensures onBooterFinished is called only once.
			mState = State.None;
			GameManager.onBooterFinished();
		}


		flashLed();
	}
} // Booter
