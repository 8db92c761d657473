using UnityEngine;

/// <summary>
/// The UI's particle effects, held by UIManager: fireworks, confetti, checkpoint, cup fill and cup
/// appear. A set draws on the UI particle layer under or over the menus. The champion's fireworks
/// burst again and again (update) until forceEndFireworks.
/// </summary>
public class UIParticles
{
	private const float fFireworksEvery = 1.5f;

	private static bool bFireworks;
	private static float fTimeFireworks;

	static void play(ParticleSystem[] ps_, bool play_)
	{
		if (ps_ == null)
		{
			return;
		}

		foreach (ParticleSystem ps in ps_)
		{
			if (ps == null)
			{
				continue;
			}

			if (play_)
			{
				ps.Play();
			}
			else
			{
				ps.Stop();
				ps.Clear();
			}
		}
	}

	static void playAt(ParticleSystem[] ps_, Vector3 position_)
	{
		if (ps_ == null)
		{
			return;
		}

		foreach (ParticleSystem ps in ps_)
		{
			if (ps != null)
			{
				ps.transform.position = position_;
			}
		}
		play(ps_, true);
	}

	public static void initialize()
	{
		bFireworks = false;
		clearParticleSystems();
		setLayer(UIManager.pThis.psFireworks, true);
	}

	public static void setLayer(ParticleSystem[] ps_, bool under_)
	{
		if (ps_ == null)
		{
			return;
		}

		foreach (ParticleSystem ps in ps_)
		{
			if (ps != null)
			{
				ps.gameObject.layer = under_ ? Defines.nLayerUIParticlesUnder : Defines.nLayerUIParticlesOver;
			}
		}
	}

	public static void clearParticleSystems()
	{
		UIManager ui = UIManager.pThis;

		bFireworks = false;

		play(ui.psFireworks, false);
		play(ui.psConfetti, false);
		play(ui.psCheckpoint, false);
		play(ui.psCupFill, false);
		play(ui.psCupAppear, false);
	}

	public static void onChampion()
	{
		bFireworks = true;
		fTimeFireworks = Time.time;

		play(UIManager.pThis.psFireworks, true);
		play(UIManager.pThis.psConfetti, true);
	}

	public static void forceEndFireworks()
	{
		bFireworks = false;
		play(UIManager.pThis.psFireworks, false);
	}

	/// <summary>
	/// Confetti for a purchase, drawn over the menus when over_ is true.
	/// </summary>
	public static void onBuy(bool over_)
	{
		setLayer(UIManager.pThis.psConfetti, !over_);
		play(UIManager.pThis.psConfetti, true);
	}

	public static void onCupAppear(Vector3 position_)
	{
		playAt(UIManager.pThis.psCupAppear, position_);
	}

	public static void onCupFill(Vector3 position_)
	{
		playAt(UIManager.pThis.psCupFill, position_);
	}

	public static void update()
	{
		if (bFireworks && Time.time - fTimeFireworks > fFireworksEvery)
		{
			fTimeFireworks = Time.time;
			play(UIManager.pThis.psFireworks, true);
		}
	}
}
