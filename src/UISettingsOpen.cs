/*
 * Runs the settings panel: sound and music sliders tied to the profile volumes, a minimap toggle,
 * legal and credits screens, purchase restore, and game-service logout with confirmation.
 * show(true) syncs the sliders from the profile and refreshes all texts. Each change handler
 * writes the profile and then calls updateUI(), which rebuilds the labels. updateUI() also re-runs
 * updateButtons(), which lays out the optional restore and logout buttons and moves the
 * sound/music block to the matching anchor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettingsOpen : UIBaseModule {

	public RectTransform containerSoundMusic;
	public RectTransform containerSoundMusicAnchoriOS;
	public RectTransform containerSoundMusicAnchorRest;

	public RectTransform buttonRestorePurchases;

	public Text   volumeSound;
	public Text   volumeMusic;
	public Text   legal;
	public Text   credits;
	public Text   minimap;
	public Text   restore;
	public Text   logout;
	public Slider sliderSound;
	public Slider sliderMusic;

	public RectTransform buttonLogout;

	/// <summary>
	/// Maps a 0..1 volume to a whole percent; for example, 0.347 gives 35.
	/// </summary>
	private int  getPercent( float f01_ ) {

		return Mathf.RoundToInt( f01_ * 100.0f );
	}

	private void updateButtons( bool force_hide_logout_ ) {

		// With two buttons they sit at -214 and +214; a single button is centred at 0.
		float fMoveX = 214.0f;

		string strLogout    = string.Empty;
		bool   bHasLogout   = false;
		bool   bHasRestore  = false;

		// Restore stays false here, so only the logout-only and no-button layouts are reached.
		bHasRestore = false;

		// force_hide_logout_ skips the authentication query and hides logout regardless.
		if( force_hide_logout_ ) {

			bHasLogout = false;
		}
		else {
			bHasLogout = PluginGameServices.isAuthenticated();
		}

		strLogout = Strings.sGoogleLogout;

		if( bHasLogout ) {

			logout.text = strLogout;
		}

		// With neither button shown, the sound/music block uses the Rest anchor; otherwise it uses
		// the iOS anchor.
		if( !bHasRestore && !bHasLogout ) {

			containerSoundMusic.localPosition = containerSoundMusicAnchorRest.localPosition;
		}
		else {
			containerSoundMusic.localPosition = containerSoundMusicAnchoriOS.localPosition;
		}

		if( bHasRestore && bHasLogout ) {

			buttonLogout.localPosition = new Vector3 ( fMoveX,
													   buttonLogout.localPosition.y,
													   buttonLogout.localPosition.z
													 );
			buttonLogout.gameObject.SetActive( true );

			buttonRestorePurchases.localPosition = new Vector3 ( -fMoveX,
																  buttonRestorePurchases.localPosition.y,
																  buttonRestorePurchases.localPosition.z
															   );
			buttonRestorePurchases.gameObject.SetActive( true );
		}
		else
		if( bHasRestore && !bHasLogout ) {

			buttonLogout.gameObject.SetActive( false );

			buttonRestorePurchases.localPosition = new Vector3 ( 0.0f,
																  buttonRestorePurchases.localPosition.y,
																  buttonRestorePurchases.localPosition.z
															   );
			buttonRestorePurchases.gameObject.SetActive( true );
		}
		else
		if( !bHasRestore && bHasLogout ) {

			buttonLogout.localPosition = new Vector3 ( 0.0f,
													   buttonLogout.localPosition.y,
													   buttonLogout.localPosition.z
													 );
			buttonLogout.gameObject.SetActive( true );

			buttonRestorePurchases.gameObject.SetActive( false );
		}
		else {

			buttonLogout.gameObject.SetActive( false );

			buttonRestorePurchases.gameObject.SetActive( false );
		}
	}

	public override void initialize() {

		KitUtil.enhance( volumeSound.gameObject,  false, true,  false, UIManager.pThis.mColorText1, true, 1.0f );
		KitUtil.enhance( volumeMusic.gameObject,  false, true,  false, UIManager.pThis.mColorText1, true, 1.0f );
		KitUtil.enhance( legal      .gameObject,  false, false, false, UIManager.pThis.mColorText4, true, 1.0f );
		KitUtil.enhance( credits    .gameObject,  false, true,  false, UIManager.pThis.mColorText1, true, 1.0f );
		KitUtil.enhance( minimap    .gameObject,  false, false, false, UIManager.pThis.mColorText4, true, 1.0f );
		KitUtil.enhance( restore    .gameObject,  false, false, false, UIManager.pThis.mColorText4, true, 1.0f );
		KitUtil.enhance( logout     .gameObject,  false, false, false, UIManager.pThis.mColorText4, true, 1.0f );
	}

	public override void updateUI() {

		// Each string carries a <1> placeholder that is replaced by the value; a sound volume of
		// 0.7 puts 70 in the label.
		volumeSound.text = Strings.sSound.Replace( "<1>", getPercent( Profile.fVolumeSound ).ToString() );
		volumeMusic.text = Strings.sMusic.Replace( "<1>", getPercent( Profile.fVolumeMusic ).ToString() );

		minimap.text = Strings.sMinimap.Replace( "<1>", ( Profile.bMinimap ? Strings.sOn : Strings.sOff ) );

		legal .text = Strings.sLegal;
		credits.text = Strings.sWhoMade;
		restore.text = Strings.sRestore;

		updateButtons( false );
	}

	public void onClickLegal() {

		if( KitAnimationTransitions.isAnimating() ) return;

		UIManager.pThis.showScreenLegal();

		SoundManager.onButton1();
	}

	public void onClickCredits() {

		if( KitAnimationTransitions.isAnimating() ) return;

		UIManager.pThis.showScreenCredits();

		SoundManager.onButton1();

		AchievementsManager.onVisitCredits();
	}

	public void onClickMinimap() {

		if( KitAnimationTransitions.isAnimating() ) return;

		// The toggle is written straight to the profile, and updateUI redraws the On/Off label.
		Profile.bMinimap = !Profile.bMinimap;

		updateUI();

		SoundManager.onButton1();
	}

	public void onClickRestore() {

		if( KitAnimationTransitions.isAnimating() ) return;

		SoundManager.onButton1();

		PluginIAP.restorePurchases_iOS();
	}

	public void onClickLogout() {

		if( KitAnimationTransitions.isAnimating() ) return;

		SoundManager.onButton1();

		// Only an authenticated user gets the yes/no prompt. Otherwise the success message appears
		// at once with no action attached.
		if( PluginGameServices.isAuthenticated() ) {

			UIManager.pThis.moduleConfirm.showConfirm( Strings.sGoogleLogoutConfirm, 0, false, onLogoutConfirm, null, Strings.sYes, Strings.sNo );
		}
		else {
			UIManager.pThis.moduleConfirm.showConfirm( Strings.sLogoutSuccess, 0, false, null, null, Strings.sOk, string.Empty );
		}
	}

	public void onLogoutConfirm() {

		PluginGameServices.logout();
		PluginGameServices.onUserSignedOut();

		UIManager.pThis.moduleConfirm.showConfirm( Strings.sLogoutSuccess, 0, false, null, null, Strings.sOk, string.Empty );

		// Passing true hides the logout button without asking the service for its authentication
		// state again.
		updateButtons( true );
	}

	public void onSliderChangedSound( float f_ ) {

		// The stored volume is the slider value divided by ten; a slider value of 7 stores 0.7,
		// shown as 70 percent.
		Profile.fVolumeSound = f_ / 10.0f;

		updateUI();
	}

	public void onSliderChangedMusic( float f_ ) {

		Profile.fVolumeMusic = f_ / 10.0f;

		updateUI();

		// Unlike the sound slider, the music slider also notifies SoundManager after the profile
		// changes.
		SoundManager.onSliderChangedMusic();
	}

	public override void show( bool show_ ) {

		if( show_ ) {

			// The sliders are set from the profile, as ten times the volume, before updateUI.
			// updateUI then runs updateButtons a second time.
			updateButtons( false );

			sliderSound.value = Profile.fVolumeSound * 10.0f;
			sliderMusic.value = Profile.fVolumeMusic * 10.0f;

			updateUI();
		}

		base.show( show_ );
	}
}
