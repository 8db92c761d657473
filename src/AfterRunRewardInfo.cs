/*
 * Collects up to two post-race rewards, a won cup and a completed challenge, into two static slots
 * of coin amounts and messages that the reward popup reads. initialize() must run once to allocate
 * the slots, reset() clears them, and checkAndFillRewards() fills them from the score and the
 * active challenge. The has* queries then tell the caller whether there are rewards and how many.
 * A slot counts as filled only when its message is non-empty.
 */
using UnityEngine;

public class AfterRunRewardInfo {

	/// <summary>
	/// Parallel two-element arrays that stay null until initialize() runs. Slot 0 is filled first,
	/// and slot 1 only when both rewards apply.
	/// </summary>
	public static int[]    nReward;
	public static string[] sMessage;

	public static void initialize() {

		nReward  = new int[ 2 ];
		sMessage = new string[ 2 ];
	}

	public static void reset() {

		nReward [ 0 ] = 0;
		nReward [ 1 ] = 0;

		sMessage[ 0 ] = string.Empty;
		sMessage[ 1 ] = string.Empty;
	}

	public static bool hasReward( int index_ ) {

		// A slot counts by its message, not its amount, so a slot with text and zero coins still
		// counts.
		return ( !string.IsNullOrEmpty( sMessage[ index_ ] ) );
	}

	public static bool hasTwoRewards() {

		return ( hasReward( 0 ) && hasReward( 1 ) );
	}

	public static bool hasOneReward() {

		return (
				  ( hasReward( 0 ) && !hasReward( 1 ) ) ||
				  ( hasReward( 1 ) && !hasReward( 0 ) )
				);
	}

	public static bool hasRewards() {

		return ( hasReward( 0 ) || hasReward( 1 ) );
	}

	/// <summary>
	/// Slots not written below keep their earlier values, so reset() should run before this.
	/// </summary>
	public static void checkAndFillRewards() {

		string sMessageChallenge = string.Empty;
		string sMessageWonCup    = string.Empty;
		int nRewardWonCup        = 0;
		int nRewardChallenge     = 0;

		VRAchievement challenge = ChallengeManager.getActiveChallenge();
		if( challenge != null && challenge.isCompleted() ) {

			nRewardChallenge = Score.getChallengeReward();
			if( nRewardChallenge > 0 ) {
				sMessageChallenge = Strings.getRewardMessageChallengeCompleted( challenge );
			}
			KitDebugInfo.d( "AfterRunRewardInfo.checkAndFillRewards: COMPLETED challenge=" + challenge.getDescription() );
		}
		else {
			KitDebugInfo.d( "AfterRunRewardInfo.checkAndFillRewards: challenge none" );
		}

		if( Score.hasWonCupThisRun() ) {

			KitDebugInfo.d( "AfterRunRewardInfo.checkAndFillRewards: cup YES" );
			nRewardWonCup = Score.getCupReward();
			sMessageWonCup = Strings.getRewardMessageCupWon( Score.getCupsBeforeStarting() == 0 );
		}
		else {
			KitDebugInfo.d( "AfterRunRewardInfo.checkAndFillRewards: cup NO" );
		}

		// Each flag is true when its message is empty. Example: a won cup plus a challenge reward
		// of 40 puts the cup in slot 0 and the challenge in slot 1. A challenge reward of 0 leaves
		// its message empty, so only the cup is placed, in slot 0.
		bool bIsMessageChallenge = string.IsNullOrEmpty( sMessageChallenge );
		bool bIsMessageWonCup    = string.IsNullOrEmpty( sMessageWonCup );

		if( !bIsMessageChallenge && !bIsMessageWonCup ) {

			nReward [ 0 ] = nRewardWonCup;
			sMessage[ 0 ] = sMessageWonCup;

			nReward [ 1 ] = nRewardChallenge;
			sMessage[ 1 ] = sMessageChallenge;
		}
		else if( !bIsMessageWonCup ) {

			nReward [ 0 ] = nRewardWonCup;
			sMessage[ 0 ] = sMessageWonCup;
		}
		else if( !bIsMessageChallenge ) {

			nReward [ 0 ] = nRewardChallenge;
			sMessage[ 0 ] = sMessageChallenge;
		}
	}
}
