using UnityEngine;

/// <summary>
/// The game's sounds and music. The engine's audio is a stand-in, so nothing is heard: each event
/// names the sound or the music it would play, at the volumes of the profile's sound and music
/// settings (Profile.fVolumeSound, fVolumeMusic; DebugInfo.bNoSound and bNoMusic silence them).
/// Only music changes are logged.
/// </summary>
public class SoundManager
{
	private static string sMusic;
	private static string sSoundLast;
	private static float fVolumeMusic;
	private static bool bMusicQuiet;

	public static void initialize()
	{
		sMusic = string.Empty;
		sSoundLast = string.Empty;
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
			sSoundLast = name_;
		}
	}

	static void playMusic(string name_, bool quiet_)
	{
		if (sMusic == name_ && bMusicQuiet == quiet_)
		{
			return;
		}

		sMusic = name_;
		bMusicQuiet = quiet_;
		onSliderChangedMusic();

		KitDebugInfo.d("SoundManager: music [" + sMusic + "] volume=" + fVolumeMusic);
	}

	/// <summary>
	/// The music follows the profile's music volume, at half while quiet (paused).
	/// </summary>
	public static void onSliderChangedMusic()
	{
		fVolumeMusic = DebugInfo.bNoMusic ? 0f : Profile.fVolumeMusic * (bMusicQuiet ? 0.5f : 1f);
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
