/*
 * Tracks the one challenge active for the current level in a static field. onPlay picks it through
 * determineActiveChallenge and passes the result to the HUD. That pick uses nForceChallenge if it
 * is set, or otherwise the level's stored challenge index. increaseActiveChallenge later advances
 * that stored index once the active challenge reports completion, and it unblocks the next
 * challenge. initialize clears the field, and a level of -1 yields no challenge.
 */
using UnityEngine;

public class ChallengeManager {
  /// <summary>
  /// Set only by onPlay and initialize; increaseActiveChallenge leaves it alone, so after advancing
  /// it still holds the completed challenge until the next onPlay.
  /// </summary>
  private static VRAchievement pChallengeActive;

  public ChallengeManager() {
  }

  private static VRAchievement determineActiveChallenge(int level_) {
    if (level_ == -1) {
      return null;
    }
    VRAchievement challenge;
    // A forced index skips both the profile index and the unlocked-car check below, and the forced
    // challenge goes through debug_forceReset before it is returned.
    if (DebugInfo.nForceChallenge != -1) {
      challenge = AchievementsManager.getChallenge(level_, DebugInfo.nForceChallenge);
      if (challenge != null) {
        challenge.debug_forceReset();
      }
      KitDebugInfo.d("ChallengeManager.determineActiveChallenge: debug forced");
      return challenge;
    }
    int nIndexChallengeActive = Profile.mItemLevel[level_].getIndexChallengeActive();
    challenge = AchievementsManager.getChallenge(level_, nIndexChallengeActive);
    if (challenge == null) {
      // All challenges done.
      KitDebugInfo.d("ChallengeManager.determineActiveChallenge: none (finished them?)");
      return null;
    }
    // With 0 or 1 unlocked cars no challenge is active even when one is pending at the stored
    // index.
    int unlockedCars = Profile.getUnlockedCars();
    if (unlockedCars < 2) {
      KitDebugInfo.d("ChallengeManager.determineActiveChallenge: none, not enough cups (2)");
      return null;
    }
    KitDebugInfo.d("ChallengeManager.determineActiveChallenge: description=" + challenge.getDescription() + ", completed=" + challenge.getAmountCompleted());
    return challenge;
  }

  public static void increaseActiveChallenge(int level_) {
    if (level_ == -1) {
      return;
    }
    // The index moves only on completion, so an unfinished challenge stays at the same index. For
    // example, completing index 2 stores 3 and unblocks challenge 3.
    if (pChallengeActive != null && pChallengeActive.isCompleted()) {
      KitDebugInfo.d("ChallengeManager.increaseActiveChallenge: level=" + level_);
      int nIndexChallengeActive = Profile.mItemLevel[level_].getIndexChallengeActive();
      KitDebugInfo.d("ChallengeManager.increaseActiveChallenge: index_challenge=" + nIndexChallengeActive);
      nIndexChallengeActive++;
      Profile.mItemLevel[level_].setIndexChallengeActive(nIndexChallengeActive);
      KitDebugInfo.d("ChallengeManager.increaseActiveChallenge SET: index_challenge=" + nIndexChallengeActive);
      VRAchievement challenge = AchievementsManager.getChallenge(level_, nIndexChallengeActive);
      // Possible that it is null, that is no further challenges can be unlocked.
      if (challenge != null) {
        challenge.unblock();
      }
      KitDebugInfo.d("ChallengeManager.increaseActiveChallenge next challenge = " + challenge + ", desc=" + ((challenge != null) ? challenge.getDescription() : "null"));
    }
  }

  public static void initialize() {
    pChallengeActive = null;
  }

  public static VRAchievement getActiveChallenge() {
    return pChallengeActive;
  }

  public static bool isChallengeNotYetCompleted() {
    if (pChallengeActive != null) {
      KitDebugInfo.d("ChallengeManager.isChallengeNotYetCompleted: Active challenge: " + pChallengeActive.getDescription() + ", completed=" + pChallengeActive.isCompleted());
    } else {
      KitDebugInfo.d("ChallengeManager.isChallengeNotYetCompleted: Active challenge: none");
    }
    return (pChallengeActive != null && !pChallengeActive.isCompleted()) ? true : false;
  }

  public static void onPlay(int level_) {
    pChallengeActive = determineActiveChallenge(level_);
    // The HUD is notified even when the result is null.
    UIManager.pThis.moduleHUD.onChallengeStarted(pChallengeActive);
  }
}
