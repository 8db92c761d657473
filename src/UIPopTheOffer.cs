/// <summary>
/// The offers bubble on the result screen (PluginPopTheOffer): after the first DefinesRemote count
/// of deaths, then every further count, while the remote master switch is on and the age gate was
/// passed. Leaving the result hides it.
/// </summary>
public class UIPopTheOffer
{
	private static int nDeaths;
	private static int nDeathsLastBubble;
	private static bool bShown;

	public static void initialize()
	{
		nDeaths = 0;
		nDeathsLastBubble = -1;
		bShown = false;
	}

	public static void decideIfShowBubble()
	{
		nDeaths++;

		if (DefinesRemote.nPopTheOfferMaster == 0 || !PluginPopTheOffer.bAgeVerificationCriteriaMet)
		{
			return;
		}

		if (nDeathsLastBubble == -1 ?
			nDeaths < DefinesRemote.nPopTheOfferDeathsBeforeFirstBubble :
			nDeaths - nDeathsLastBubble < DefinesRemote.nPopTheOfferDeathsBeforeFutureBubbles)
		{
			return;
		}

		nDeathsLastBubble = nDeaths;
		bShown = true;
		PluginPopTheOffer.showBubble(true);
	}

	public static void hideBubble()
	{
		if (!bShown)
		{
			return;
		}

		bShown = false;
		PluginPopTheOffer.showBubble(false);
	}
}
