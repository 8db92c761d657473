using UnityEngine;

/// <summary>
/// The game's sounds and music, played through the engine's audio: two sources on
/// Defines.instancesSingleSounds, one looping the music, one for the sounds. Clips are loaded by
/// name from Resources (sPathSounds). The music plays at the profile's music volume, at half while
/// quiet (paused); each sound at the profile's sound volume as it starts (Profile.fVolumeSound,
/// fVolumeMusic; DebugInfo.bNoSound and bNoMusic silence them). Music changes are logged.
/// </summary>
public class SoundManager
{
	const string sPathSounds = "Sounds/";

	public static AudioSource pMusic;
	public static AudioSource pSound;
	private static string sMusic;
	private static bool bMusicQuiet;

	public static void initialize()
	{
		pMusic = Defines.pThis.instancesSingleSounds.AddComponent<AudioSource>();
		pMusic.loop = true;
		pSound = Defines.pThis.instancesSingleSounds.AddComponent<AudioSource>();
		sMusic = string.Empty;
		bMusicQuiet = false;
		onSliderChangedMusic();
	}

	static float getVolumeSound()
	{
		return DebugInfo.bNoSound ? 0f : Profile.fVolumeSound;
	}

	static void playSound(string name_)
	{
		if (getVolumeSound() > 0f)
		{
			pSound.clip = Resources.Load<AudioClip>(sPathSounds + name_);
			pSound.volume = getVolumeSound();
			pSound.Play();
		}
	}

	/// <summary>
	/// An empty name_ stops the music.
	/// </summary>
	static void playMusic(string name_, bool quiet_)
	{
		if (sMusic == name_ && bMusicQuiet == quiet_)
		{
			return;
		}

		if (name_.Length == 0)
		{
			pMusic.Stop();
		}
		else if (sMusic != name_)
		{
			pMusic.clip = Resources.Load<AudioClip>(sPathSounds + name_);
			pMusic.Play();
		}
		sMusic = name_;
		bMusicQuiet = quiet_;
		onSliderChangedMusic();

		KitDebugInfo.d("SoundManager: music [" + sMusic + "] volume=" + pMusic.volume);
	}

	/// <summary>
	/// The music follows the profile's music volume, at half while quiet (paused).
	/// </summary>
	public static void onSliderChangedMusic()
	{
		pMusic.volume = DebugInfo.bNoMusic ? 0f : Profile.fVolumeMusic * (bMusicQuiet ? 0.5f : 1f);
	}

	public static void onButton1()					{ playSound("button1"); }
	public static void onButton3()					{ playSound("button3"); }
	public static void onSwoosh()					{ playSound("swoosh"); }
	public static void onCoinsReceiveResult()		{ playSound("coins"); }
	public static void onCupProgress1()				{ playSound("cup1"); }
	public static void onCupProgress2()				{ playSound("cup2"); }
	public static void onShowTutorialUpgrade()		{ playSound("tutorial"); }

	public static void onMain()						{ playMusic("menu", false); }
	public static void onGarage()					{ playMusic("menu", false); }
	public static void onResultEnd()				{ playMusic("menu", false); }
	public static void onPlay()						{ playMusic("race", false); playSound("start"); }
	public static void onPause()					{ playMusic(sMusic, true); }
	public static void onResume()					{ playMusic(sMusic, false); }

	public static void onDeathBegin()
	{
		playMusic(string.Empty, false);
		playSound("death");
	}

	/// <summary>
	/// The result music, or straight back to the menu music after a quit.
	/// </summary>
	public static void onDeathEnd(bool quit_, bool result_)
	{
		playMusic((quit_ || !result_) ? "menu" : "result", false);
	}
}
