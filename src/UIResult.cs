/*
 * Shows the result screen after a run. It counts up the distance and the coins earned, shows the
 * cup for the level and car, reveals up to two after-run rewards, and fills a leaderboard section
 * with friends and global tabs. show(true) starts a one-shot leaderboard poll and calls
 * startSequence. startSequence resets the run state and picks one of six prebuilt KitTimedStates
 * scripts, which FixedUpdate then advances, and the scripts fire the delegate_* steps. endSequence
 * runs on hide or force end: it stops the tweens and the script, credits any coins not yet added,
 * and saves the profile. bSequenceStartedAfterLastRun, which onPlay clears, makes a second showing
 * for the same run restore the final numbers instead of replaying the sequence and crediting
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResult:UIBaseModule
{
    /// <summary>
    /// Distances below this are not counted up from zero. startTweenDistance starts the tween at
    /// the final value instead, so a distance of 10 is shown at once while 120 counts up from 0.
    /// </summary>
    private const float fMinDistanceCount = 15f;
    /// <summary>
    /// Final scale of the flying cup copy. onTweenCupUpdate shrinks it linearly from 1 to this as
    /// the tween goes from 0 to 1.
    /// </summary>
    private const float fCupMoveScaleEnd = 0.2f;
    private const float fCupMoveDuration = 1.25f;
    /// <summary>
    /// Degrees. startTweenCup tilts the copy by this at the start, and each cup tween update adds a
    /// rotation proportional to how much the cup has shrunk.
    /// </summary>
    private const float fCupRotationStep = 7f;

    /// <summary>
    /// Number of periodic leaderboard requests per showing before the poll stops. FixedUpdate
    /// compares the int counters with it, so 1 means a single request per source.
    /// </summary>
    private const float nRequestLeaderboardDataCounterMax = 1;
    /// <summary>
    /// Seconds FixedUpdate waits after a poll starts before it sends a leaderboard request. The
    /// same value appears as an entry in the two-reward scripts built in initialize.
    /// </summary>
    private const float fRequestLeaderboardDataAfter = 2.5f;
    
    /// <summary>
    /// Only its Length is used. setRewardText copies this placeholder into the sizer text whenever
    /// the message is shorter, so the sizer never measures less than it.
    /// </summary>
    private const string sRewardSizerMinLengthText = "AAAAAAAAAAAAAAAAA";
    
    /// <summary>
    /// Duration of each reward container grow or collapse, and of the other containers' grow in
    /// delegate_AppearOther.
    /// </summary>
    private const float fDurationRewardScale = 0.42f;
    /// <summary>
    /// Duration of the reward count tween, and also the duration passed to Profile.addCoins for
    /// that reward, so both run over the same time.
    /// </summary>
    private const float fDurationRewardCoins = 1.4f;
    
    /// <summary>
    /// The six scripts are built once in initialize. startSequence picks one by two facts: whether
    /// this run won a new cup, and whether there are two, one or no rewards. They are static, so
    /// all instances share them.
    /// </summary>
    static KitTimedStates mTimedStates_TwoRewardsCup;
    static KitTimedStates mTimedStates_OneRewardCup;
    static KitTimedStates mTimedStates_NoRewardsCup;
    
    static KitTimedStates mTimedStates_TwoRewardsNoCup;
    static KitTimedStates mTimedStates_OneRewardNoCup;
    static KitTimedStates mTimedStates_NoRewardsNoCup;
    
    /// <summary>
    /// The script FixedUpdate currently advances. startSequence sets it to null and endSequence
    /// stops it and clears it. On a repeat showing for the same run it stays null, so nothing
    /// plays.
    /// </summary>
    static KitTimedStates mTimedStateActive;
    
    /// <summary>
    /// Handles of running tweens, or null when none is running. stopTweens cancels the distance,
    /// earned, cup and reward-count tweens. The scale handles are only stored.
    /// </summary>
    LTDescr pTweenDistance;
    LTDescr pTweenEarned;
    LTDescr pTweenCup;
    LTDescr pTweenRewardScale;
    LTDescr pTweenRewardCount;
    LTDescr pTweenOtherScale1;
    LTDescr pTweenOtherScale2;
    LTDescr pTweenOtherScale3;
    
    static LeanTweenType mCupMoveType = LeanTweenType.easeInCubic;
    
    /// <summary>
    /// Root of the result info area. initialize scales and offsets it, startSequence shows it, and
    /// the champion branch of onTweenCupComplete hides it.
    /// </summary>
    public RectTransform toScale;
    
    public RectTransform cupContainer;
    public RectTransform reachedContainer;
    public RectTransform earnedContainer;
    public RectTransform leaderboardContainer;
    public RectTransform backgroundContainer;
    public RectTransform cupRaysContainer;
    public RectTransform buttonWatch;
    public RectTransform buttonDoubleCoins;
    public RectTransform watchNotAvailableTransform;
    public RectTransform anchorWatch2XCoinsOn;
    public RectTransform anchorWatch2XCoinsOff;
    public RectTransform background;
    public RectTransform backgroundBar1;
    public RectTransform backgroundBar2;
    /// <summary>
    /// The shared reward panel. It is collapsed with mScale0 and unfolded with mScale1 for each
    /// reward in turn.
    /// </summary>
    public RectTransform rewardContainer;
    /// <summary>
    /// These optional containers may be left unassigned. setOtherScale and delegate_AppearOther
    /// skip any that are null.
    /// </summary>
    public RectTransform rewardOtherContainer1;
    public RectTransform rewardOtherContainer2;
    public RectTransform rewardOtherContainer3;
    public RectTransform rewardContainerToScale;

    public Image cup;
    public Image cupToMove;
    public Image car;
    public Image level;
    public Image backgroundButtonWatch;
    public Image backgroundButton2XCoins;
    public Image backgroundButtonLeaderboard1;
    public Image backgroundButtonLeaderboard2;
    public Image backgroundButtonLeaderboard3;
    public Image backgroundButtonsLeaderboard;
    public Text cupMessage;
    public Text reachedLabel;
    public Text earnedLabel;
    public Text watchToGet;
    public Text getPermanent;
    public Text doubleCoinsTitle;
    public Text watchAmount;
    public Text watchNotAvailable;
    public Text reached;
    public Text best;
    public Text friends;
    public Text global;
    public Text invite1;
    public Text invite2;
    public Text earned;
    public Text doubleCoinsActive;
    public Text champion;
    public Text rewardTitle;
    public Text rewardAmount;
    public Text rewardMessage;
    /// <summary>
    /// setRewardText gives this text either the real message or the placeholder, whichever is
    /// longer.
    /// </summary>
    public Text rewardMessageSizer;

    public Text loginInfoText1;
    public Text loginButtonText1;
    public Text loginButtonText2;
    
    public Text infoInvite;
    public Text infoInvitePanel;
    
    public Text leaderboardTitleFB;
    public Text leaderboardTitleGamesServices;
    
    public RectTransform leaderboardLogin;
    public RectTransform leaderboardEntriesFriends;
    public RectTransform leaderboardEntriesGlobal;
    public RectTransform leaderboardButtonFriends;
    public RectTransform leaderboardButtonInvite;
    public RectTransform leaderboardButtonGlobal;
    public RectTransform anchorButton1;
    public RectTransform anchorButton2;
    public RectTransform anchorButton3;
    public RectTransform anchorLoginPanel1;
    public RectTransform anchorLoginPanel2;

    /// <summary>
    /// initialize initializes these rows, updateLeaderboardSection clears them, and
    /// updateLeaderboardEntryPicture updates their pictures by user id.
    /// </summary>
    public UILeaderboardEntry[] mLeaderboardEntriesFriends;
    public UILeaderboardEntry[] mLeaderboardEntriesGlobal;
    
    /// <summary>
    /// mScale0 zeroes only Y, with X and Z kept at 1, so animating to mScale1 unfolds a container
    /// vertically.
    /// </summary>
    private static Vector3 mScale0 = new Vector3(1f, 0f, 1f);
    private static Vector3 mScale1 = new Vector3(1f, 1f, 1f);
    
    /// <summary>
    /// True from startSequence until endSequence. It keeps either method from running twice, and it
    /// gates FixedUpdate, startTweenEarnedInRun and updateVisibilityInEarnedContainer.
    /// </summary>
    private bool bActive;
    
    /// <summary>
    /// World positions between which onTweenCupUpdate interpolates the flying cup.
    /// </summary>
    Vector3 mCupPosStart;
    Vector3 mCupPosEnd;
    
    /// <summary>
    /// getCupPosition sets this through ref. onTweenCupUpdate multiplies the rotation step by it,
    /// so its sign picks the spin direction.
    /// </summary>
    int nCupPositionSign;
    /// <summary>
    /// -1 means no level or car. showCup then hides the matching picture.
    /// </summary>
    int nIndexLevel;
    int nIndexCar;
    
    /// <summary>
    /// True only while stopTweens runs. onTweenCupComplete reads it to skip particles and jiggle.
    /// </summary>
    bool bTemporaryDisableEffects;
    /// <summary>
    /// nEarnedInRun is the run's coins from Score. nEarnedInRunAndAds is the running total shown in
    /// the earned text; it grows by every amount passed to startTweenEarnedInRun.
    /// </summary>
    int nEarnedInRun;
    int nDistanceNow;
    int nEarnedInRunAndAds;
    
    /// <summary>
    /// Set on the first showing after a run and cleared by onPlay. While it is set, startSequence
    /// neither refills rewards nor resets the credit flags nor starts a script.
    /// </summary>
    bool bSequenceStartedAfterLastRun;
    
    /// <summary>
    /// One flag per coin source, so each source is credited exactly once, either by its count
    /// delegate or later by makeSureWeAddedAllCoins.
    /// </summary>
    bool bAddedCoinsReward1;
    bool bAddedCoinsReward2;
    bool bAddedCoinsEarnedInRun;
    
    /// <summary>
    /// Which leaderboard tab is selected: true for friends, false for global. initialize sets it to
    /// false.
    /// </summary>
    static bool bLeaderboardTabFriendsSelected;
    
    /// <summary>
    /// Time the poll started or last sent a request. FixedUpdate treats a value that is not above
    /// zero as stopped, which is why the stop methods write -1.
    /// </summary>
    static float fRequestLeaderboardDataTimeGameServices;
    static int nRequestLeaderboardDataCounterGameServices;

    static float fRequestLeaderboardDataTimeFacebook;
    static int nRequestLeaderboardDataCounterFacebook;
    
    /// <summary>
    /// The visible message always gets the real text. The sizer gets the longer of the message and
    /// the placeholder, so short messages still get the placeholder's width.
    /// </summary>
    void setRewardText(string message_)
    {
        rewardMessage.text = message_;
        if(message_.Length < sRewardSizerMinLengthText.Length)
        {
            rewardMessageSizer.text = sRewardSizerMinLengthText;
        }else
        {
            rewardMessageSizer.text = message_;
        }
    }

    /// <summary>
    /// Gives the cup, car, level pictures and button backgrounds the shared tint from UIManager.
    /// </summary>
    void giveTintToTextures()
    {
        cup.color = UIManager.pThis.imagesTint;
        cupToMove.color = UIManager.pThis.imagesTint;
        car.color = UIManager.pThis.imagesTint;
        level.color = UIManager.pThis.imagesTint;

        backgroundButtonWatch.color = UIManager.pThis.imagesTint;
        backgroundButton2XCoins.color = UIManager.pThis.imagesTint;
        backgroundButtonLeaderboard1.color = UIManager.pThis.imagesTint;
        backgroundButtonLeaderboard2.color = UIManager.pThis.imagesTint;
        backgroundButtonLeaderboard3.color = UIManager.pThis.imagesTint;
    }

    static bool bGameServicesLoggedInBeforeShowingInterstitial = false;
    
    /// <summary>
    /// With neither Facebook initialized nor game services logged in, the leaderboard background is
    /// hidden and the earned and reached blocks move to x = 18. Otherwise the background shows and
    /// they sit at x = 215. Their y and z are kept.
    /// </summary>
    void arrangeContainers(bool init_fb_, bool logged_gs_)
    {
        float x;
        if(!init_fb_ && !logged_gs_)
        {
            x = 18f;
            backgroundContainer.gameObject.SetActive(false);
        }else
        {
            x = 215f;
            backgroundContainer.gameObject.SetActive(true);
        }
        
        earnedContainer.localPosition = new Vector3(x, earnedContainer.localPosition.y, earnedContainer.localPosition.z);
        reachedContainer.localPosition = new Vector3(x, reachedContainer.localPosition.y, reachedContainer.localPosition.z);
    }
    
    /// <summary>
    /// Starts a jiggle on the progress module, the cup, the earned block and the reached block.
    /// onTweenCupComplete calls it when the cup lands.
    /// </summary>
    void jiggle()
    {
        UIManager.pThis.mJiggle1.startJiggle(UIManager.pThis.moduleProgress.GetComponent<RectTransform>());
        UIManager.pThis.mJiggle2.startJiggle(cupContainer);
        UIManager.pThis.mJiggle3.startJiggle(earnedContainer);
        UIManager.pThis.mJiggle4.startJiggle(reachedContainer);
    }

    /// <summary>
    /// Counts the reached text from 0, or from the value itself when it is below fMinDistanceCount,
    /// up to distance_now_. It uses the same duration and ease as the coin count.
    /// </summary>
    void startTweenDistance(float distance_now_)
    {
        float distance_start = 0f;
        if(distance_now_ < fMinDistanceCount)
        {
            distance_start = distance_now_;
        }
        
        pTweenDistance = LeanTween.value(gameObject, distance_start, distance_now_, UIDefines.fResultIncrementDuration);
        pTweenDistance.setEase(UIDefines.mCoinIncrementEase);
        pTweenDistance.setOnUpdate(onTweenDistanceUpdate);
        pTweenDistance.setOnComplete(onTweenDistanceComplete);
    }
    /// <summary>
    /// The cast truncates, so 12.7 shows as 12.
    /// </summary>
    void onTweenDistanceUpdate(float f_)
    {
        reached.text = Util.getDistanceFormatted((int)f_);
    }
    void onTweenDistanceComplete()
    {
        // Finishes on Score.getDistance() instead of the tween's last float, so the text ends on
        // the exact distance.
        onTweenDistanceUpdate(Score.getDistance());
        pTweenDistance = null;
    }
    void cancelTweenEarned()
    {
        if(pTweenEarned != null)
        {
            // Passing true makes LeanTween run onComplete. The earned text therefore jumps to the
            // full total, and the coin sound plays if that total is above zero.
            LeanTween.cancel(pTweenEarned.id, true);
        }
    }
    void onTweenEarnedInRunUpdate(float f_)
    {
        earned.text = KitUtil.getNumberFormattedPlus((int)f_);
    }
    /// <summary>
    /// Ends on nEarnedInRunAndAds, which startTweenEarnedInRun has already raised to the target, so
    /// the text shows the exact total.
    /// </summary>
    void onTweenEarnedInRunComplete()
    {
        if(nEarnedInRunAndAds > 0)
        {
            SoundManager.onCoinsReceiveResult();
        }
        onTweenEarnedInRunUpdate(nEarnedInRunAndAds);
        pTweenEarned = null;
    }
    /// <summary>
    /// Flies a copy of the cup from its place to the matching cup slot in the progress module over
    /// fCupMoveDuration. The copy starts at full size and tilted by -fCupRotationStep, then shrinks
    /// and spins on the way.
    /// </summary>
    void startTweenCup()
    {
        pTweenCup = LeanTween.value(gameObject, 0f, 1f, fCupMoveDuration);
        pTweenCup.setEase(mCupMoveType);
        pTweenCup.setOnUpdate(onTweenCupUpdate);
        pTweenCup.setOnComplete(onTweenCupComplete);
        
        // The copy is first placed over the static cup so that its world position, read below,
        // becomes the start point.
        cupToMove.rectTransform.localPosition = cup.transform.localPosition;
        cupToMove.rectTransform.localScale = new Vector3(1f, 1f, 1f);
        cupToMove.transform.rotation = Quaternion.identity;
        cupToMove.transform.Rotate(0f, 0f, -fCupRotationStep);
        cupToMove.enabled = true;
        
        // Defaults to 1 before getCupPosition can change it through ref.
        nCupPositionSign = 1;
        mCupPosStart = cupToMove.transform.position;
        mCupPosEnd = UIManager.pThis.moduleProgress.getCupPosition(nIndexLevel, nIndexCar, ref nCupPositionSign);
        
        SoundManager.onCupProgress2();
    }
    /// <summary>
    /// Linear interpolation from mCupPosStart to mCupPosEnd with the eased f_. For f_ = 0.5 the
    /// scale is 1 + (0.2 - 1) * 0.5 = 0.6.
    /// </summary>
    void onTweenCupUpdate(float f_)
    {
        Vector3 pos = mCupPosStart + (mCupPosEnd - mCupPosStart) * f_;
        cupToMove.transform.position = pos;

        float amount = 1 + (fCupMoveScaleEnd - 1) * f_;
        cupToMove.rectTransform.localScale = new Vector3(amount, amount, 1f);
        
        // Rotate is relative, so the spin adds up over the updates, and each step grows as the cup
        // shrinks. At f_ = 0.5 with sign 1 the step is -1 * 7 * (1 - 0.6) = -2.8 degrees; at f_ =
        // 0 it is 0.
        cupToMove.transform.Rotate(0f, 0f, -nCupPositionSign * fCupRotationStep * (1f - amount));
    }
    void onTweenCupComplete()
    {
        // Read before the UI refresh. It is compared with the total below to detect that every cup
        // has been won.
        int cups_won = Profile.getCupsWon();
        
        pTweenCup = null;
        cupToMove.enabled = false;
        if(!bTemporaryDisableEffects)
        {
            UIParticles.onCupFill(cupToMove.transform.position);
            jiggle();
        }
        // Clears the block that startSequence set for a new cup, so the progress module now draws
        // that cup as won.
        UIManager.pThis.moduleProgress.setCupBlocked(-1, -1);
        UIManager.pThis.moduleProgress.updateUI();
        UIManager.pThis.moduleGameTitle1.updateUI();
        
        // When every cup is won, the currency bar and the info area are hidden, the cup is hidden,
        // and the champion text and fireworks are shown instead.
        if(cups_won == Profile.getCupsTotal())
        {
            UIManager.pThis.moduleCurrency.show(false, false, false);

            champion.enabled = true;
            UIParticles.setLayer(UIManager.pThis.psFireworks, false);
            UIParticles.onChampion();

            toScale.gameObject.SetActive(false);
            showCup(false, false, false, 0);
        }
    }
    
    void onTweenCountRewardUpdate(float f_)
    {
        rewardAmount.text = KitUtil.getNumberFormattedPlus((int)f_);
    }
    void onTweenCountRewardComplete()
    {
        SoundManager.onCoinsReceiveResult();
    }
    /// <summary>
    /// show_ toggles the whole cup block. cup_on_ picks the won or unwon sprite and message.
    /// cup_new_ adds rays, particles and sound. cup_distance_ is used only for the unwon message.
    /// </summary>
    void showCup(bool show_, bool cup_on_, bool cup_new_, int cup_distance_)
    {
        cupContainer.gameObject.SetActive(show_);
        // Rays appear only for a newly won cup.
        cupRaysContainer.gameObject.SetActive(show_ && cup_new_);
        // The flying copy is hidden on every call. Only startTweenCup enables it.
        cupToMove.enabled = false;
        
        if(!show_)
        {
            return;
        }

        if(cup_new_)
        {
            UIParticles.onCupAppear(cup.transform.position);
            SoundManager.onCupProgress1();
        }
        
        if(cup_on_)
        {
            KitUtil.setImageSpriteWithSize(cup, UIManager.pThis.spriteCupMediumOn, 0.5f);
        }else
        {
            KitUtil.setImageSpriteWithSize(cup, UIManager.pThis.spriteCupBigOff, 0.5f);
        }

        if(cup_on_)
        {
            if(cup_new_)
            {
                // A cup won on a run that began with zero cups gets the first-cup message.
                if(Score.getCupsBeforeStarting() == 0)
                {
                    cupMessage.text = Strings.sYourFirstCup;
                }else
                {
                    cupMessage.text = Strings.sNewCup;
                }
            }else
            {
                cupMessage.text = Strings.sCupAlreadyWon;
            }
        }else
        {
            // An unwon cup shows the distance it needs, with different wording when the player had
            // no cups before the run.
            cupMessage.text = Strings.getCupMessage(cup_distance_, (Score.getCupsBeforeStarting() == 0));
        }
        
        if(nIndexLevel != -1)
        {
            level.sprite = UIManager.pThis.getSpriteLevelPictureSmall(nIndexLevel);
            level.enabled = true;
        }else
        {
            level.enabled = false;
        }
        if(nIndexCar != -1)
        {
            car.sprite = UIManager.pThis.getSpriteCar(nIndexCar);
            car.enabled = true;
        }else
        {
            car.enabled = false;
        }
    }
    /// <summary>
    /// Prepares the screen for the last run and, on the first showing for that run, starts the
    /// timed script. Calling it again while active does nothing.
    /// </summary>
    void startSequence()
    {
        if(bActive == true)
        {
            return;
        }
        
        bActive = true;
        
        // Drops handles that may remain from an earlier showing.
        pTweenDistance = null;
        pTweenEarned = null;
        pTweenCup = null;
        pTweenRewardScale = null;
        pTweenRewardCount = null;
        pTweenOtherScale1 = null;
        pTweenOtherScale2 = null;
        pTweenOtherScale3 = null;
        
        mTimedStateActive = null;
        
        // The reward info is reset on every call, but it is refilled only inside the first-showing
        // branch below.
        AfterRunRewardInfo.reset();
        // First showing for this run: no coin source has been credited yet and the displayed total
        // starts at zero.
        if(bSequenceStartedAfterLastRun == false)
        {
            bAddedCoinsReward1 = false;
            bAddedCoinsReward2 = false;
            bAddedCoinsEarnedInRun = false;
            
            nEarnedInRunAndAds = 0;
            
            AfterRunRewardInfo.checkAndFillRewards();

            // With rewards, the other containers start collapsed so that delegate_AppearOther can
            // grow them at the end of the script. Without rewards they appear at full size at
            // once.
            if(AfterRunRewardInfo.hasRewards() == true)
            {
                KitDebugInfo.d("AfterRunRewardInfo: hasRewards YES");
                // The other reward containers collapse to zero height so delegate_AppearOther can
                // grow them. Without rewards they are shown at full height.
                setOtherScale(mScale0);
            }else
            {
                KitDebugInfo.d("AfterRunRewardInfo: hasRewards NO");
                setOtherScale(mScale1);
            }

            // last level - update counter
            ChallengeManager.increaseActiveChallenge(Profile.getLastLevelLoaded());
        }
        
        // The reward panel always starts collapsed. The appear delegates unfold it.
        setRewardScale(mScale0);
        
        toScale.gameObject.SetActive(true);
        
        friends.text = Strings.sFriends;
        global.text = Strings.sGlobal;
        invite1.text = Strings.sInvite;
        invite2.text = Strings.sInvite;

        nIndexLevel = Profile.getLastValidSelectedLevel();
        nIndexCar = Profile.getLastValidSelectedCar();
        champion.enabled = false;
        // This works here because bActive was set above; updateVisibilityInEarnedContainer returns
        // early when inactive.
        updateVisibilityInEarnedContainer();
        
        LevelItem level = Score.getLevelInfo();
        nDistanceNow = Score.getDistance();
        int nDistanceBestNew = level.getBest();
        int nDistanceBesetOld = level.getBestOld();
        
        nEarnedInRun = Score.getEarnedInRun();

        // A run that set the best distance shows the new-best text in highlight color. For
        // example, new best 500 and old best 420 give the new-best text plus "+" and the formatted
        // 80. With no old best, the plus part is left out.
        if(nDistanceNow == nDistanceBestNew)
        {
            best.color = UIManager.pThis.mColorText3;
            if(nDistanceBesetOld == 0)
            {
                best.text = Strings.sNewBest;
            }else
            {
                best.text = Strings.sNewBest + " +" + Util.getDistanceFormatted(nDistanceBestNew - nDistanceBesetOld);
            }
        }else
        {
            best.color = UIManager.pThis.mColorText5;
            best.text = Strings.sBest + " " + Util.getDistanceFormatted(nDistanceBestNew);
        }
        
        // Cast to int before it is passed to showCup as the distance the cup needs.
        int nCup = (int)DefinesRemote.getDistanceRequiredForCup(nIndexLevel, nIndexCar);
        bool bHasCup = Profile.hasCup(nIndexLevel, nIndexCar);
        // A new cup is one that was not held before the run but is held now.
        bool bNewCup = (Score.hadCupBeforeStarting() == false) && (bHasCup == true);
        
        reachedLabel.text = Strings.sYouReached;
        earnedLabel.text = Strings.sYouEarned;
        watchToGet.text = Strings.sWatchToGet.ToUpper();
        getPermanent.text = Strings.sGetPermanent.ToUpper();
        doubleCoinsTitle.text = Strings.s2XCoins;
        watchNotAvailable.text = Strings.sWatchNotAvailable;
        
        // A new cup is first shown unwon and blocked on the progress module. delegate_CupApear
        // later switches it on, and onTweenCupComplete removes the block.
        if(bNewCup)
        {
            UIManager.pThis.moduleProgress.setCupBlocked(nIndexLevel, nIndexCar);
            UIManager.pThis.moduleProgress.updateUI();
            UIManager.pThis.moduleGameTitle1.updateUI();

            showCup(true, false, false, nCup);
        }else if(bHasCup)
        {
            showCup(true, true, false, 0);
        }else
        {
            showCup(true, false, false, nCup);
        }
        
        // A repeat showing for the same run sets the texts straight to their final values and
        // starts no script.
        if(bSequenceStartedAfterLastRun == true)
        {
            KitDebugInfo.d("Already ran sequence, updating reached and earned: reached=" + nDistanceNow + ", earned=" + nEarnedInRunAndAds);
            onTweenDistanceUpdate(nDistanceNow);
            onTweenEarnedInRunUpdate(nEarnedInRunAndAds);
        }else
        {
            // First showing: the texts start at zero and the script counts them up.
            bSequenceStartedAfterLastRun = true;
            onTweenDistanceUpdate(0);
            onTweenEarnedInRunUpdate(0);
            if(bNewCup)
            {
                if(AfterRunRewardInfo.hasTwoRewards() == true)
                {
                    mTimedStateActive = mTimedStates_TwoRewardsCup;
                }else if(AfterRunRewardInfo.hasOneReward() == true)
                {
                    mTimedStateActive = mTimedStates_OneRewardCup;
                }else
                {
                    mTimedStateActive = mTimedStates_NoRewardsCup;
                }
            }else if(AfterRunRewardInfo.hasTwoRewards() == true)
            {
                mTimedStateActive = mTimedStates_TwoRewardsNoCup;
            }else if(AfterRunRewardInfo.hasOneReward() == true)
            {
                mTimedStateActive = mTimedStates_OneRewardNoCup;
            }else
            {
                mTimedStateActive = mTimedStates_NoRewardsNoCup;
            }
            mTimedStateActive.start();
        }
    }
    /// <summary>
    /// Tears the screen down in order: the polls and the script stop first so no further step or
    /// request fires, then the tweens are cut, then the remaining coins are credited and the
    /// profile is saved. A second call does nothing.
    /// </summary>
    void endSequence()
    {
        if(bActive == false)
        {
            return;
        }
        bActive = false;

        KitDebugInfo.d("UIResult.endSequence()");
        
        requestLeaderboardDataLoopStopGameServices();
        requestLeaderboardDataLoopStopFacebook();
        
        if(mTimedStateActive != null)
        {
            mTimedStateActive.stop();
            mTimedStateActive = null;
        }
        
        // stopTweens runs first, so the earned tween completes and the ad total is in place before
        // the credit below adds coins not yet added.
        stopTweens();
        makeSureWeAddedAllCoins();
        
        UIParticles.forceEndFireworks();
        UIParticles.setLayer(UIManager.pThis.psFireworks, true);
        
        // Removes the progress-module block in case the cup tween was cut before
        // onTweenCupComplete could remove it.
        UIManager.pThis.moduleProgress.setCupBlocked(-1, -1);
        
        SoundManager.onResultEnd();

        KitAnimationTransitions.animate(gameObject, false);

        KitUtil.cleanUpMemory();
        Storage.saveProfile();
        
        // hide bubble
        UIPopTheOffer.hideBubble();
    }
    /// <summary>
    /// Credits every source whose flag is still false, in a single addCoins call with zero
    /// duration. For example, reward 0 = 30 not yet credited and nEarnedInRun = 40 not yet credited
    /// give to_add = 70.
    /// </summary>
    void makeSureWeAddedAllCoins()
    {
        int to_add = 0;
        if(bAddedCoinsReward1 == false)
        {
            if(AfterRunRewardInfo.hasReward(0) == true)
            {
                to_add += AfterRunRewardInfo.nReward[0];
                bAddedCoinsReward1 = true;
            }
        }
        if(bAddedCoinsReward2 == false)
        {
            if(AfterRunRewardInfo.hasReward(1) == true)
            {
                to_add += AfterRunRewardInfo.nReward[1];
                bAddedCoinsReward2 = true;
            }
        }
        if(bAddedCoinsEarnedInRun == false)
        {
            to_add += nEarnedInRun;
            // The run's coins also join the displayed total, so it matches what the player got.
            nEarnedInRunAndAds += nEarnedInRun;
            bAddedCoinsEarnedInRun = true;
        }
        if(to_add > 0)
        {
            Profile.addCoins(to_add, 0f);
        }
        
        KitDebugInfo.d("UIResult.makeSureWeAddedAllCoins: to_add=" + to_add);
    }
    void stopTweens()
    {
        // The flag is up only for the duration of these cancels.
        bTemporaryDisableEffects = true;
        
        if((pTweenDistance != null) && LeanTween.isTweening(pTweenDistance.id))
        {
            // Cancelled with false, so onComplete is not called. The distance text stays where it
            // was, and the cup completion step is not run.
            LeanTween.cancel(pTweenDistance.id, false);
        }
        cancelTweenEarned();
        if((pTweenCup != null) && LeanTween.isTweening(pTweenCup.id))
        {
            LeanTween.cancel(pTweenCup.id, false);
        }
        // The reward-count handle is cleared here as well, unlike the distance and cup handles.
        if(pTweenRewardCount != null)
        {
            if(LeanTween.isTweening(pTweenRewardCount.id))
            {
                LeanTween.cancel(pTweenRewardCount.id, false);
            }
            pTweenRewardCount = null;
        }
        UIAnimationCoins.stopTween();
        
        bTemporaryDisableEffects = false;
    }

    /// <summary>
    /// Sets the reward panel's scale directly, with no animation.
    /// </summary>
    void setRewardScale(Vector3 scale_)
    {
        rewardContainer.localScale = scale_;
    }
    /// <summary>
    /// Sets the scale of whichever optional containers are assigned.
    /// </summary>
    void setOtherScale(Vector3 scale_)
    {
        if(rewardOtherContainer1 != null)
        {
            rewardOtherContainer1.localScale = scale_;
        }
        if(rewardOtherContainer2 != null)
        {
            rewardOtherContainer2.localScale = scale_;
        }
        if(rewardOtherContainer3 != null)
        {
            rewardOtherContainer3.localScale = scale_;
        }
    }
    /// <summary>
    /// Fills the panel with reward 0's title, a zero amount and its message, then unfolds it over
    /// fDurationRewardScale.
    /// </summary>
    void delegate_AppearReward1()
    {
        rewardTitle.text = Strings.sReward;
        rewardAmount.text = "0";
        setRewardText(AfterRunRewardInfo.sMessage[0]);
        pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale1, fDurationRewardScale);

        SoundManager.onSwoosh();
    }
    /// <summary>
    /// Counts reward 0 up from 0. The coins are credited here at the start, with a duration
    /// matching the count, and the flag stops makeSureWeAddedAllCoins from crediting them again.
    /// </summary>
    void delegate_CountReward1()
    {
        pTweenRewardCount = LeanTween.value(gameObject, 0, AfterRunRewardInfo.nReward[0], fDurationRewardCoins);
        pTweenRewardCount.setEase(UIDefines.mCoinIncrementEase);
        pTweenRewardCount.setOnUpdate(onTweenCountRewardUpdate);
        pTweenRewardCount.setOnComplete(onTweenCountRewardComplete);
        
        Profile.addCoins(AfterRunRewardInfo.nReward[0], fDurationRewardCoins);
        bAddedCoinsReward1 = true;
    }
    /// <summary>
    /// Folds the panel back to zero height so that reward 1 can reuse it.
    /// </summary>
    void delegate_HideReward1()
    {
        pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale0, fDurationRewardScale);

        SoundManager.onSwoosh();
    }
    /// <summary>
    /// Same as delegate_AppearReward1 but for index 1; it reuses the panel that
    /// delegate_HideReward1 collapsed.
    /// </summary>
    void delegate_AppearReward2()
    {
        rewardTitle.text = Strings.sReward;
        rewardAmount.text = "0";
        setRewardText(AfterRunRewardInfo.sMessage[1]);
        pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale1, fDurationRewardScale);

        SoundManager.onSwoosh();
    }
    /// <summary>
    /// Same crediting rule as delegate_CountReward1, for index 1.
    /// </summary>
    void delegate_CountReward2()
    {
        pTweenRewardCount = LeanTween.value(gameObject, 0, AfterRunRewardInfo.nReward[1], fDurationRewardCoins);
        pTweenRewardCount.setEase(UIDefines.mCoinIncrementEase);
        pTweenRewardCount.setOnUpdate(onTweenCountRewardUpdate);
        pTweenRewardCount.setOnComplete(onTweenCountRewardComplete);
        
        Profile.addCoins(AfterRunRewardInfo.nReward[1], fDurationRewardCoins);
        bAddedCoinsReward2 = true;
    }
    void delegate_HideReward2()
    {
        pTweenRewardScale = KitAnimation.animateScale(rewardContainer.gameObject, mScale0, fDurationRewardScale);

        SoundManager.onSwoosh();
    }
    /// <summary>
    /// Unfolds each assigned other container. Only the one- and two-reward scripts call it, as
    /// their final step.
    /// </summary>
    void delegate_AppearOther()
    {
        if(rewardOtherContainer1 != null)
        {
            pTweenOtherScale1 = KitAnimation.animateScale(rewardOtherContainer1.gameObject, mScale1, fDurationRewardScale);
        }

        if(rewardOtherContainer2 != null)
        {
            pTweenOtherScale2 = KitAnimation.animateScale(rewardOtherContainer2.gameObject, mScale1, fDurationRewardScale);
        }

        if(rewardOtherContainer3 != null)
        {
            pTweenOtherScale3 = KitAnimation.animateScale(rewardOtherContainer3.gameObject, mScale1, fDurationRewardScale);
        }
    }
    
    /// <summary>
    /// The first step of every script. It counts the distance and the run coins, credits
    /// nEarnedInRun to the profile over the same duration, and marks the run coins as added.
    /// </summary>
    void delegate_CountDistanceAndEarned()
    {
        startTweenDistance(nDistanceNow);
        startTweenEarnedInRun(nEarnedInRun);
        Profile.addCoins(nEarnedInRun, UIDefines.fResultIncrementDuration);
        bAddedCoinsEarnedInRun = true;
    }
    /// <summary>
    /// Turns the cup on as newly won, with rays, particles and sound.
    /// </summary>
    void delegate_CupApear()
    {
        showCup(true, true, true, 0);
    }
    /// <summary>
    /// Starts the cup flight that ends in onTweenCupComplete.
    /// </summary>
    void delegate_CupMove()
    {
        startTweenCup();
    }
    
    /// <summary>
    /// Scales the reward panel per screen ratio: 1 for the iPhone5 and GS2 ratios, 0.78 for the
    /// iPhone4 ratio, and 0.75 for any other ratio.
    /// </summary>
    void scaleItemsByDevice()
    {
        float scale = 0.75f;
        if(Device.isRatio1_iPhone5() == true)
        {
            scale = 1f;
        }else
        if(Device.isRatio2_GS2() == true)
        {
            scale = 1f;
        }else
        if(Device.isRatio3_iPhone4() == true)
        {
            scale = 0.78f;
        }
        
        rewardContainerToScale.localScale = new Vector3(scale, scale, 1f);
    }

    /// <summary>
    /// Highlights a tab label when on_ is true (text color 1 with shadow) and dims it otherwise
    /// (text color 4, no shadow). A missing object or component is skipped.
    /// </summary>
    void enableEnhancements(GameObject o_, bool on_)
    {
        if(o_ == null)
        {
            return;
        }

        Shadow shadow = o_.GetComponent<Shadow>();
        Text text = o_.GetComponent<Text>();

        if(on_ == true)
        {
            if(text != null)
            {
                text.color = UIManager.pThis.mColorText1;
            }
            if(shadow != null)
            {
                shadow.enabled = true;
            }
        }else
        {
            if(text != null)
            {
                text.color = UIManager.pThis.mColorText4;
            }
            if(shadow != null)
            {
                shadow.enabled = false;
            }
        }
    }

    /// <summary>
    /// Starts the game services poll only when authenticated. Otherwise the timer stays as it was:
    /// stopped by initialize or endSequence.
    /// </summary>
    void requestLeaderboardDataLoopStartGameServices()
    {
        if(PluginGameServices.isAuthenticated() == false)
        {
            return;
        }
        
        fRequestLeaderboardDataTimeGameServices = UnityEngine.Time.time;
        nRequestLeaderboardDataCounterGameServices = 0;
    }

    /// <summary>
    /// Same as the game services start, gated on a Facebook login with permissions in this game
    /// session.
    /// </summary>
    static void requestLeaderboardDataLoopStartFacebook()
    {
        if(PluginFB.isLoggedInAndHasPermissionsThisGameSession() == false)
        {
            return;
        }
        
        fRequestLeaderboardDataTimeFacebook = UnityEngine.Time.time;
        nRequestLeaderboardDataCounterFacebook = 0;
    }
    
    /// <summary>
    /// Any value not above zero stops the poll in FixedUpdate.
    /// </summary>
    static void requestLeaderboardDataLoopStopGameServices()
    {
        fRequestLeaderboardDataTimeGameServices = -1;
    }
    
    static void requestLeaderboardDataLoopStopFacebook()
    {
        fRequestLeaderboardDataTimeFacebook = -1;
    }
    
    static void requestLeaderboardDataFacebook()
    {
        KitDebugInfo.d("UIResult.requestLeaderboardDataFacebook");
        PluginFB.startGetFriendsData();
    }
    
    /// <summary>
    /// Requests scores for the last level loaded.
    /// </summary>
    static void requestLeaderboardDataGameServices()
    {
        KitDebugInfo.d("UIResult.requestLeaderboardDataGameServices");

        UIManager.requestScoresGameServices(Profile.getLastLevelLoaded());
    }
    
    /// <summary>
    /// One-time setup: styles the texts, builds the six timed scripts, resets the run state, lays
    /// out the info area, and prepares the leaderboard rows.
    /// </summary>
    public override void initialize()
    {
        giveTintToTextures();
        
        KitUtil.enhance(watchNotAvailable.gameObject, false, true, false, UIManager.pThis.mColorText6);
        KitUtil.enhance(reachedLabel.gameObject, false, true, false, UIManager.pThis.mColorText1);
        KitUtil.enhance(earnedLabel.gameObject, false, true, false, UIManager.pThis.mColorText1);
        KitUtil.enhance(doubleCoinsActive.gameObject, false, true, false, UIManager.pThis.mColorText1);
        KitUtil.enhance(best.gameObject, false, true, false, UIManager.pThis.mColorText5);
        KitUtil.enhance(reached.gameObject, false, true, false, UIManager.pThis.mColorText1);
        KitUtil.enhance(earned.gameObject, false, true, false, UIManager.pThis.mColorText2);
        KitUtil.enhance(earnedContainer.gameObject, false, true, false, UIManager.pThis.mColorText3);
        KitUtil.enhance(champion.gameObject, false, true,true, UIManager.pThis.mColorText2);
        
        KitUtil.enhance(friends.gameObject, false, true, false, UIManager.pThis.mColorText4);
        KitUtil.enhance(global.gameObject, false, true, false, UIManager.pThis.mColorText4);
        KitUtil.enhance(invite1.gameObject, false, false, false, UIManager.pThis.mColorText4);
        KitUtil.enhance(invite2.gameObject, false, false, false, UIManager.pThis.mColorText4);
            
        KitUtil.enhance(leaderboardTitleFB.gameObject, false, true, false, UIManager.pThis.mColorText1);
        KitUtil.enhance(leaderboardTitleGamesServices.gameObject, false, true, false, UIManager.pThis.mColorText1);

        // Passed as the last enhance argument for the four watch and double-coins texts; the
        // reward texts use 1.3 instead.
        float middlesize = 1.6f;
		
		KitUtil.enhance(watchToGet.gameObject, false, true, true, UIManager.pThis.mColorText1, true, middlesize);
        KitUtil.enhance(getPermanent.gameObject, false, true, true, UIManager.pThis.mColorText1, true, middlesize);
        KitUtil.enhance(doubleCoinsTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, middlesize);
        KitUtil.enhance(watchAmount.gameObject, false, true, true, UIManager.pThis.mColorText2, true, middlesize);
		
		KitUtil.enhance(rewardTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.3f);
    KitUtil.enhance(rewardAmount.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.3f);
    
    KitUtil.enhance(loginInfoText1.gameObject, false, true, false, UIManager.pThis.mColorText1);
    KitUtil.enhance(loginButtonText1.gameObject, false, true, false, UIManager.pThis.mColorText1);
    KitUtil.enhance(loginButtonText2.gameObject, false, true, false, UIManager.pThis.mColorText1);
    
    KitUtil.enhance(infoInvite.gameObject, false, true, false, UIManager.pThis.mColorText1);
        
        // In each script below, the float array has as many entries as the delegate array, and
        // both go in the same order to KitTimedStates.
        float fDelayBeforeCount = 0.5f;
        {
            // New cup and two rewards: count, cup appears, cup flies, then reward 0 and reward 1
            // each appear, count and hide, and finally the other containers appear.
            float[] aParams =
            {
                fDelayBeforeCount,
                fDurationRewardCoins,
                1f,
                1.8f,
                0.4f,
                fRequestLeaderboardDataAfter,
                0.4f,
                0.4f,
                3.5f,
                0.01f
            };
            KitTimedStatesDelegateEnd[] aDelegates = new KitTimedStatesDelegateEnd[]
            {
                delegate_CountDistanceAndEarned,
                delegate_CupApear,
                delegate_CupMove,
                delegate_AppearReward1,
                delegate_CountReward1,
                delegate_HideReward1,
                delegate_AppearReward2,
                delegate_CountReward2,
                delegate_HideReward2,
                delegate_AppearOther
            };
            mTimedStates_TwoRewardsCup = new KitTimedStates(aParams, aDelegates);
        }
        
        {
            // New cup and one reward: like the script above without the three reward-1 steps.
            float[] aParams = 
            {
                fDelayBeforeCount,
                fDurationRewardCoins,
                1f,
                1.8f,
                0.4f,
                3.5f,
                0.01f
            };
            KitTimedStatesDelegateEnd[] aDelegates = new KitTimedStatesDelegateEnd[]
            {
                delegate_CountDistanceAndEarned,
                delegate_CupApear,
                delegate_CupMove,
                delegate_AppearReward1,
                delegate_CountReward1,
                delegate_HideReward1,
                delegate_AppearOther
            };
            mTimedStates_OneRewardCup = new KitTimedStates(aParams, aDelegates);
        }
        
        {
            // New cup and no rewards: count, cup appears, cup flies.
            float[] aParams = 
            {
                fDelayBeforeCount,
                fDurationRewardCoins,
                1f,
            };
            KitTimedStatesDelegateEnd[] aDelegates = new KitTimedStatesDelegateEnd[]
            {
                delegate_CountDistanceAndEarned,
                delegate_CupApear,
                delegate_CupMove
            };
            mTimedStates_NoRewardsCup = new KitTimedStates(aParams, aDelegates);
        }
        
        {
            // No new cup and two rewards: the cup steps are left out, so the reward steps follow
            // the count directly.
            float[] aParams =
            {
                fDelayBeforeCount,
                2f,
                0.4f,
                fRequestLeaderboardDataAfter,
                0.4f,
                0.4f,
                3.5f,
                0.01f
            };
            KitTimedStatesDelegateEnd[] aDelegates = new KitTimedStatesDelegateEnd[]
            {
                delegate_CountDistanceAndEarned,
                delegate_AppearReward1,
                delegate_CountReward1,
                delegate_HideReward1,
                delegate_AppearReward2,
                delegate_CountReward2,
                delegate_HideReward2,
                delegate_AppearOther
            };
            mTimedStates_TwoRewardsNoCup = new KitTimedStates(aParams, aDelegates);
        }
        
        {
            // No new cup and one reward.
            float[] aParams =
            {
                fDelayBeforeCount,
                2f,
                0.4f,
                3.5f,
                0.01f
            };
            KitTimedStatesDelegateEnd[] aDelegates = new KitTimedStatesDelegateEnd[]
            {
                delegate_CountDistanceAndEarned,
                delegate_AppearReward1,
                delegate_CountReward1,
                delegate_HideReward1,
                delegate_AppearOther
            };
            mTimedStates_OneRewardNoCup = new KitTimedStates(aParams, aDelegates);
        }
        
        {
            // No new cup and no rewards: only the count step.
            float[] aParams =
            {
                fDelayBeforeCount
            };
            KitTimedStatesDelegateEnd[] aDelegates = new KitTimedStatesDelegateEnd[]
            {
                delegate_CountDistanceAndEarned
            };
            mTimedStates_NoRewardsNoCup = new KitTimedStates(aParams, aDelegates);
        }
        
        // Resets the run state. The -1 indexes hide the level and car pictures until startSequence
        // reads the real ones.
        pTweenDistance = null;
        pTweenEarned = null;
        bActive = false;
        nIndexLevel = -1;
        nIndexCar = -1;
        bTemporaryDisableEffects = false;
        nEarnedInRunAndAds = 0;
        nEarnedInRun = 0;
        nDistanceNow = 0;
        
        bSequenceStartedAfterLastRun = false;
        
        toScale.localScale = new Vector3(UIDefines.fScaleResultInfoArea, UIDefines.fScaleResultInfoArea, 1f);
        toScale.localPosition = new Vector3(0f, UIDefines.fDeltaYResultInfoArea, 0f);
        
        scaleItemsByDevice();
        
        loginInfoText1.text = Strings.sFacebookResultLoginInfo;
        loginButtonText1.text = Strings.sFacebookLoginButton1;
        loginButtonText2.text = Strings.sFacebookLoginButton2;
        infoInvite.text = Strings.sFacebookResultInviteInfo;
        
        // The global tab is selected by default.
        bLeaderboardTabFriendsSelected = false;
        
        // Lays out the leaderboard for the current login state, with both row lists cleared.
        updateLeaderboardSection(true, true);

        // Both polls begin stopped; show(true) starts them.
        requestLeaderboardDataLoopStopGameServices();
        requestLeaderboardDataLoopStopFacebook();
        
        leaderboardTitleFB.text = Strings.getLeaderboardTitle(true, -1, false);
        leaderboardTitleGamesServices.text = string.Empty;
        
        int nCount;
        int i;

        // Friends rows get initialize(true) and global rows get initialize(false).
        nCount = mLeaderboardEntriesFriends.Length;
        for(i=0; i<nCount; ++i)
        {
            mLeaderboardEntriesFriends[i].initialize(true);
        }

        nCount = mLeaderboardEntriesGlobal.Length;
        for(i=0; i<nCount; ++i)
        {
            mLeaderboardEntriesGlobal[i].initialize(false);
        }

    }

    /// <summary>
    /// On show, base.show(true) runs before the leaderboard layout, the polls and the sequence
    /// start. On hide, endSequence credits and saves before base.show(false).
    /// </summary>
    public override void show(bool show_)
    {
        if(show_ == true)
        {
            Profile.incDisplayedResult();  // increase counter
            
            base.show(true);
            
            updateLeaderboardSection(true, true);
            
            requestLeaderboardDataLoopStartGameServices();
            requestLeaderboardDataLoopStartFacebook();

            startSequence();
        }else
        {
            endSequence();
            
            base.show(false);
        }
    }
    
    /// <summary>
    /// Sets the picture on every row of the chosen list whose user id matches, not only the first.
    /// A null list is skipped.
    /// </summary>
    public void updateLeaderboardEntryPicture(bool friends_or_global_, string user_id_, Sprite sprite_)
    {
        UILeaderboardEntry[] entries;
        if(friends_or_global_ == true)
        {
            entries = mLeaderboardEntriesFriends;
        }else
        {
            entries = mLeaderboardEntriesGlobal;
        }
        if(entries == null)
        {
            return;
        }
        
        int nCount = entries.Length;
        for(int i=0; i<nCount; ++i)
        {
            if(entries[i].getUserID() == user_id_)
            {
                entries[i].updatePicture(sprite_);
            }
        }
    }
    
    /// <summary>
    /// Sets the global title for the last level loaded and makes it visible.
    /// </summary>
    public void updateLeaderboardTitleGameServices()
    {
        leaderboardTitleGamesServices.text = Strings.getLeaderboardTitle(false, Profile.getLastLevelLoaded(), true);
        leaderboardTitleGamesServices.enabled = true;
    }
    
    /// <summary>
    /// The captured value lets updateLeaderboardSection treat game services as logged in even when
    /// isAuthenticated reports false later.
    /// </summary>
    public static void storeIfLoggedIntoGameServicesBeforeShowingInterstitial()
    {
        bGameServicesLoggedInBeforeShowingInterstitial = PluginGameServices.isAuthenticated();
    }

    /// <summary>
    /// Lays out the leaderboard buttons, the login panel, the invite info and the row lists from
    /// the Facebook and game services state and the selected tab. It optionally clears either list
    /// first.
    /// </summary>
    public void updateLeaderboardSection(bool clear_entries_friends_, bool clear_entries_global_)
    {
        bool is_gs = PluginGameServices.isInitialized();
        bool is_fb_init = PluginFB.isInitialized();
        bool is_fb_logged_in = PluginFB.isLoggedInAndHasPermissionsThisGameSession();
        // Game services count as logged in if authenticated now or if they were authenticated
        // before the interstitial.
        bool is_gs_logged_in = (PluginGameServices.isAuthenticated() == true)||bGameServicesLoggedInBeforeShowingInterstitial;

        arrangeContainers(is_fb_init, is_gs_logged_in);

        if(clear_entries_friends_ == true)
        {
            UILeaderboardEntry.clearLeaderboardEntries(mLeaderboardEntriesFriends);
        }
        
        if(clear_entries_global_ == true)
        {
            UILeaderboardEntry.clearLeaderboardEntries(mLeaderboardEntriesGlobal);
            // Clearing the global rows also sets the global title to the loading text until
            // updateLeaderboardTitleGameServices replaces it.
            leaderboardTitleGamesServices.text = Strings.sLoading;
        }
        
        // With Facebook initialized, the buttons pack into the anchors in order. Invite appears
        // only when logged into Facebook, and Global only when logged into game services. With
        // neither, the buttons hide and the login panel moves to its second anchor.
        if(is_fb_init == true)
        {
            if((is_fb_logged_in == true)&&(is_gs_logged_in == true))
            {
                leaderboardButtonFriends.localPosition = anchorButton1.localPosition;
                leaderboardButtonInvite.localPosition = anchorButton2.localPosition;
                leaderboardButtonGlobal.localPosition = anchorButton3.localPosition;
                leaderboardButtonFriends.gameObject.SetActive(true);
                leaderboardButtonInvite.gameObject.SetActive(true);
                leaderboardButtonGlobal.gameObject.SetActive(true);
                leaderboardLogin.localPosition = anchorLoginPanel1.localPosition;
            }else if((is_fb_logged_in == true)&&(is_gs_logged_in == false))
            {
                leaderboardButtonFriends.localPosition = anchorButton1.localPosition;
                leaderboardButtonInvite.localPosition = anchorButton2.localPosition;
                leaderboardButtonFriends.gameObject.SetActive(true);
                leaderboardButtonInvite.gameObject.SetActive(true);
                leaderboardButtonGlobal.gameObject.SetActive(false);
                leaderboardLogin.localPosition = anchorLoginPanel1.localPosition;
            }else if((is_fb_logged_in == false)&&(is_gs_logged_in == true))
            {
                leaderboardButtonFriends.localPosition = anchorButton1.localPosition;
                leaderboardButtonGlobal.localPosition = anchorButton2.localPosition;
                leaderboardButtonFriends.gameObject.SetActive(true);
                leaderboardButtonInvite.gameObject.SetActive(false);
                leaderboardButtonGlobal.gameObject.SetActive(true);
                leaderboardLogin.localPosition = anchorLoginPanel1.localPosition;
            }else
            {
                leaderboardButtonFriends.gameObject.SetActive(false);
                leaderboardButtonInvite.gameObject.SetActive(false);
                leaderboardButtonGlobal.gameObject.SetActive(false);
                leaderboardLogin.localPosition = anchorLoginPanel2.localPosition;
            }
            
            // The login panel shows on the friends tab only when not logged into Facebook; the
            // friends rows show only when logged in.
            leaderboardLogin.gameObject.SetActive((is_fb_logged_in == false)&&(bLeaderboardTabFriendsSelected == true));
            leaderboardEntriesFriends.gameObject.SetActive((is_fb_logged_in == true)&&(bLeaderboardTabFriendsSelected == true));
            // The invite hint shows on the friends tab when logged in and the cached user count
            // for the app is exactly 1.
            infoInvitePanel.gameObject.SetActive((bLeaderboardTabFriendsSelected == true)&&(is_fb_logged_in == true)&&(PluginFB.getCachedNumberOfUsersForApp() == 1));
            
            enableEnhancements(friends.gameObject, (bLeaderboardTabFriendsSelected == true));
            enableEnhancements(global.gameObject, (bLeaderboardTabFriendsSelected == false));
            
            // The global rows sit at y = -35 below the tab buttons when Facebook is initialized,
            // and at y = 29 when the buttons are hidden.
            leaderboardEntriesGlobal.localPosition = new Vector3(leaderboardEntriesGlobal.localPosition.x, -35f, leaderboardEntriesGlobal.localPosition.z);
        }else
        {
            leaderboardButtonFriends.gameObject.SetActive(false);
            leaderboardButtonInvite.gameObject.SetActive(false);
            leaderboardButtonGlobal.gameObject.SetActive(false);
            leaderboardLogin.gameObject.SetActive(false);
            leaderboardEntriesFriends.gameObject.SetActive(false);
            infoInvitePanel.gameObject.SetActive(false);
            
            leaderboardEntriesGlobal.localPosition = new Vector3(leaderboardEntriesGlobal.localPosition.x, 29f, leaderboardEntriesGlobal.localPosition.z);
        }

        // The global rows show only on the global tab with game services logged in, in either
        // Facebook state.
        leaderboardEntriesGlobal.gameObject.SetActive((is_gs_logged_in == true)&&(bLeaderboardTabFriendsSelected == false));
        
        // A debug switch forces the login panel on the friends tab whenever Facebook is not logged
        // in.
        if((DebugInfo.bForceLoginButton == true)&&(is_fb_logged_in == false)&&(bLeaderboardTabFriendsSelected == true))
        {
            leaderboardLogin.gameObject.SetActive(true);
        }
        
        leaderboardTitleGamesServices.enabled = is_gs_logged_in;
    }

    
    /// <summary>
    /// Counts the earned text from the current total to total + add_. For example, a total of 50
    /// and add_ = 100 tween from 50 to 150, and the field becomes 150 at once. The earlier tween is
    /// first cancelled with completion, so two counts never overlap.
    /// </summary>
    public void startTweenEarnedInRun(int add_)
    {
        cancelTweenEarned();
        
        // When inactive, the earlier tween is still cancelled, but no tween starts and the total
        // does not change.
        if(bActive == false)
        {
            return;
        }
        
        pTweenEarned = LeanTween.value(gameObject, nEarnedInRunAndAds, nEarnedInRunAndAds + add_, UIDefines.fResultIncrementDuration);
        pTweenEarned.setEase(UIDefines.mCoinIncrementEase);
        pTweenEarned.setOnUpdate(onTweenEarnedInRunUpdate);
        pTweenEarned.setOnComplete(onTweenEarnedInRunComplete);
        
        nEarnedInRunAndAds += add_;
        
        KitDebugInfo.d("startTweenEarnedInRun: add=" + add_ + ", nCoinsEarned=" + nEarnedInRunAndAds);
    }
    
    /// <summary>
    /// Refreshes the 2X coins status and the watch button. It does nothing while the screen is
    /// inactive.
    /// </summary>
    public void updateVisibilityInEarnedContainer()
    {
        if(bActive == false)
        {
            return;
        }

        // The watch button shows when an on-demand coins ad is available, with the reward amount.
        // Otherwise the not-available text takes its place.
        bool show = PluginFuse.isAdAvailable_OnDemand_Coins();
        bool show2X = Profile.isDoubleCoinsOn();
        
        if(show2X == true)
        {
            doubleCoinsActive.text = Strings.s2XCoins + (" " + Strings.sOn);
            doubleCoinsActive.color = UIManager.pThis.mColorText5;
            buttonDoubleCoins.gameObject.SetActive(false);
        }else
        {
            doubleCoinsActive.text = Strings.s2XCoins + (" " + Strings.sOff);
            doubleCoinsActive.color = UIManager.pThis.mColorText6;
            buttonDoubleCoins.gameObject.SetActive(true);
        }
        
        if(show == true)
        {
            PluginFlurry.Info.onResultAdAvailable();
            buttonWatch.gameObject.SetActive(true);
            watchNotAvailable.enabled = false;
            watchAmount.text = KitUtil.getNumberFormattedPlus(Prices.getWatchRewardAmount_OnDemand());
        }else
        {
            buttonWatch.gameObject.SetActive(false);
            watchNotAvailable.enabled = true;
        }
        
        // Both the watch button and its not-available text move to the anchor for the current 2X
        // state, so they share one position.
        if(show2X == true)
        {
            buttonWatch.anchoredPosition = anchorWatch2XCoinsOn.anchoredPosition;
            watchNotAvailableTransform.anchoredPosition = anchorWatch2XCoinsOn.anchoredPosition;
        }else
        {
            buttonWatch.anchoredPosition = anchorWatch2XCoinsOff.anchoredPosition;
            watchNotAvailableTransform.anchoredPosition = anchorWatch2XCoinsOff.anchoredPosition;
        }
    }

    /************* onClick functions here *************/
    
    public void onClickDoubleCoins()
    {
        // Every click handler ignores input while a transition is animating.
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }
        
        UIManager.pThis.moduleCurrencyOpen.onClickDoubleCoins();

        PluginFlurry.Info.onResultClickDoubleCoins();
    }
    
    public void onClickWatch()
    {
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }

        PluginFuse.event_CoinBoost(Profile.getLastLevelLoaded());

        PluginFuse.showAd_OnDemand_Coins();
        
        PluginFlurry.Info.onResultClickAd();
    }

    /// <summary>
    /// Shows and then hides at once. startSequence starts a script, and endSequence stops it at
    /// once, credits every coin source through makeSureWeAddedAllCoins and saves.
    /// </summary>
    public void bypass()
    {
        KitDebugInfo.d("UIResult.bypass()");
        
        show(true);
        show(false);
    }
    
    /// <summary>
    /// Ends the sequence directly. When show(false) runs later, endSequence finds bActive false and
    /// returns without repeating the work.
    /// </summary>
    public void onClickForceEnd()
    {
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }
        
        PluginFlurry.logResultClosed();
        
        endSequence();
        
        UIManager.pThis.showOffersBeforeGarage();
    }
    
    /// <summary>
    /// Selects the friends tab without clearing rows, then requests friends data at once.
    /// </summary>
    public void onClickFriends()
    {
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }
        
        SoundManager.onButton1();

        bLeaderboardTabFriendsSelected = true;
        updateLeaderboardSection(false, false);

        requestLeaderboardDataFacebook();
    }
    
    /// <summary>
    /// Selects the global tab. Without game services authentication it starts a login on both
    /// platforms; otherwise it requests scores at once.
    /// </summary>
    public void onClickGlobal()
    {
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }

        SoundManager.onButton1();

        bLeaderboardTabFriendsSelected = false;
        updateLeaderboardSection(false, false);
        
        if(PluginGameServices.isAuthenticated() == false)
        {
            // login
            PluginGameServices.authenticate_iOS();
            PluginGameServices.authenticate_Android(true);
        }else
        {
            requestLeaderboardDataGameServices();
        }
    }

    public void onClickInvite()
    {
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }

        SoundManager.onButton1();

        PluginFB.showInvite();
        
        PluginFlurry.Info.onResultClickInvite();
    }
    
    public void onClickShare()
    {
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }

        SoundManager.onButton1();

        PluginFB.showShare();
    }
    
    public void onClickLogin()
    {
        if(KitAnimationTransitions.isAnimating() == true)
        {
            return;
        }
        
        SoundManager.onButton1();

        UIManager.pThis.moduleLoginDetailsFB.show(true);
    }
    
    /// <summary>
    /// Called before a new run; the next showing then plays the full sequence and credits again.
    /// </summary>
    public void onPlay()
    {
        bSequenceStartedAfterLastRun = false;
    }

    /// <summary>
    /// Advances the active script while it is unfinished, and runs the two leaderboard polls, all
    /// only while the screen is active.
    /// </summary>
    public void FixedUpdate()
    {
        if(bActive == false)
        {
            return;
        }
        
        if((mTimedStateActive != null)&&(mTimedStateActive.finished() == false))
        {
            mTimedStateActive.update();
        }

        // A poll started at t = 10 sends its request on the first step after t = 12.5. The counter
        // then reaches 1, which equals the max, so the poll stops.
        if((fRequestLeaderboardDataTimeGameServices > 0)&&(UnityEngine.Time.time - fRequestLeaderboardDataTimeGameServices > fRequestLeaderboardDataAfter))
        {
            fRequestLeaderboardDataTimeGameServices = UnityEngine.Time.time;
            requestLeaderboardDataGameServices();
            
            ++nRequestLeaderboardDataCounterGameServices;
            
            KitDebugInfo.d("UIresult.FixedUpdate: nRequestLeaderboardDataCounterGameServices=" + nRequestLeaderboardDataCounterGameServices);
            
            if(nRequestLeaderboardDataCounterGameServices == nRequestLeaderboardDataCounterMax)
            {
                requestLeaderboardDataLoopStopGameServices();
            }
        }

        // The Facebook poll follows the same rule with its own timer and counter.
        if((fRequestLeaderboardDataTimeFacebook > 0)&&(UnityEngine.Time.time - fRequestLeaderboardDataTimeFacebook > fRequestLeaderboardDataAfter))
        {
            fRequestLeaderboardDataTimeFacebook = UnityEngine.Time.time;
            requestLeaderboardDataFacebook();
            
            ++nRequestLeaderboardDataCounterFacebook;
            
            KitDebugInfo.d("UIresult.FixedUpdate: nRequestLeaderboardDataCounterFacebook=" + nRequestLeaderboardDataCounterFacebook);
            
            if(nRequestLeaderboardDataCounterFacebook == nRequestLeaderboardDataCounterMax)
            {
                requestLeaderboardDataLoopStopFacebook();
            }
        }
    }
}
