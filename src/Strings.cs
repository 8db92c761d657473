/*
 * Holds the game's user-facing texts as public static fields and builds combined messages from
 * them. onLanguageUpdate fills the fields: English gets English texts and any other language
 * blanks them. Until it runs, most fields keep their empty initializers. The get methods read
 * whatever the fields hold at call time and join them with numbers, separators and level or car
 * names. Some fill the <1> placeholder with string.Replace, and others return the template still
 * containing <1> for the caller to fill. All state is static, so a language change affects every
 * later call from anywhere in the program.
 */
using UnityEngine;

public class Strings
{
    /// <summary>
    /// Starts as English. onLanguageUpdate takes its language as a parameter and neither reads nor
    /// writes this field, so the two can differ.
    /// </summary>
    public static SystemLanguage mDeviceLanguage = SystemLanguage.English;

    public static string sMoreTitle = "";

    public static string sPurchased = "";
    public static string s2XCoins = "";
    public static string sEarn2XCoinsForever = "";
    public static string sNoAds = "";
    public static string sRemoveAdsForever = "";
    public static string sYouHave = "";
    public static string sYouNeed = "";
    public static string sMoreToUnlockCar = "";
    public static string sMoreToUnlockLevel = "";
    public static string sMoreToUpgrade = "";
    public static string sMoreToChangeColor = "";
    public static string sThankYouWatchRewardCoins = "";

    public static string sSuccess = "";
    public static string sThankYou = "";
    public static string sDoubleCoinsOn = "";
    public static string sNoAdsOn = "";
    public static string sYouGotCoins = "";
    public static string sPackOn = "";

    public static string sBest = "";
    /// <summary>
    /// Has no initializer, unlike its neighbours, so it holds null rather than "" until
    /// onLanguageUpdate assigns it in either branch.
    /// </summary>
    public static string sNewBest;
    /// <summary>
    /// Four entries, one per upgrade title. onLanguageUpdate swaps in a new array rather than
    /// editing this one, so any caller holding the old reference keeps seeing the old texts.
    /// </summary>
    public static string[] sCarUpgradeTitles = { "", "", "", "" };
    public static string sAcc = "";
    public static string sBrake = "";
    public static string sLevel = "";
    public static string sCar = "";
    public static string sSale = "";
    public static string sRank = "";
    /// <summary>
    /// Ten entries indexed by zero-based level index; getLevelName and getLevelNameShort index it
    /// directly, so an index outside 0 to 9 throws IndexOutOfRangeException.
    /// </summary>
    public static string[] sLevelNames = { "", "", "", "", "", "", "", "", "", "" };
    public static string sFull = "";
    public static string sGames = "";
    public static string sSound = "";
    public static string sMusic = "";
    public static string sLegal = "";
    public static string sMinimap = "";
    public static string sWhoMade = "";
    public static string sRestore = "";
    public static string sLegalMessage = "";
    public static string sLegalUser = "";
    public static string sLegalPrivacy = "";
    public static string sLegalTerms = "";
    public static string sAttribution = "";
    /// <summary>
    /// onLanguageUpdate never assigns this field, so it keeps its initializer in every language.
    /// </summary>
    public static string sPackDiscount = "-20%";
    public static string sDetails = "";

    /// <summary>
    /// Ten entries indexed by zero-based car index, read by getCarName and getCarNameShort and by
    /// the colour-achievement texts built in onLanguageUpdate.
    /// </summary>
    public static string[] sCarNames = { "", "", "", "", "", "", "", "", "", "" };
    public static string sTutorialBrake = "";
    public static string sTutorialGas = "";
    public static string sTutorialUpgrades = "";
    public static string sTutorialCup = "";
    public static string sTutorialUnlockCar = "";
    public static string sTutorialUnlockLevel = "";
    public static string sUnlock = "";

    public static string sYes = "";
    public static string sNo = "";
    public static string sOk = "";

    public static string sCups = "";
    public static string sCreditsInfo = "";
    public static string sOpenBrowser = "";
    public static string sExit = "";
    public static string sProgressMid = "";
    public static string sProgressEnd = "";
    public static string sYourFirstCup = "";
    public static string sNewCup = "";
    public static string sWinThisCupFirst = "";
    public static string sWinThisCup = "";
    public static string sCupAlreadyWon = "";

    public static string sYourBest = "";

    public static string sIAPInfo = "";
    public static string sGet = "";
    public static string sCancel = "";

    public static string sChangeColor = "";
    public static string sTapToChoose = "";

    public static string sAdsInfoBottom = "";
    public static string sWatchTitle = "";
    public static string sWatchPrice = "";

    public static string sYouReached = "";
    public static string sYouEarned = "";

    public static string sOn = "";
    public static string sFriends = "";
    public static string sGlobal = "";
    public static string sInvite = "";

    public static string sOff = "";
    public static string sWatchToGet = "";
    public static string sGetPermanent = "";
    public static string sWatchNotAvailable = "";

    public static string sUnlockCupsCarMoreMany = "";
    public static string sUnlockCupsCarMoreOne = "";
    public static string sUnlockCupsCarFirstMany = "";
    public static string sUnlockCupsCarFirstOne = "";

    public static string sUnlockCupsLevelMoreMany = "";
    public static string sUnlockCupsLevelMoreOne = "";
    public static string sUnlockCupsLevelFirstMany = "";
    public static string sUnlockCupsLevelFirstOne = "";

    public static string sAchievementDescriptionUpgrade = "";
    public static string sAchievementDescriptionUnlock = "";
    public static string sAchievementDescriptionCups = "";
    public static string sAchievementDescriptionDrift = "";
    public static string sAchievementDescriptionJump = "";
    public static string sAchievementDescriptionCredits = "";
    public static string sAchievementDescriptionChangeCarColor = "";
    public static string sAchievementDescriptionBlackCar = "";
    public static string sAchievementDescriptionWhiteCar = "";
    public static string sAchievementDescriptionRedCar = "";

    public static string sDrift = "";
    public static string sJump = "";
    public static string sTipChallenge = "";

    public static string sCompleted = "";

    public static string sAchievements = "";
    public static string sReward = "";

    public static string sSave = "";

    public static string sNotNow = "";

    public static string sGetAllNowFor = "";

    public static string sStarterPack = "";
    public static string sLimited = "";

    public static string sAutoSelectMessageCombo = "";
    public static string sAutoSelectMessageCar = "";
    public static string sAutoSelectMessageLevel = "";
    public static string sRewardMessageWonCup = "";

    public static string sRateMessage = "";
    public static string sRateYes = "";
    public static string sRateNo = "";
    public static string sRateAgain = "";

    public static string sIAPFailure = "";
    public static string sPurchasing = "";
    public static string sShowingAd = "";

    public static string sFacebookResultLoginInfo = "";
    public static string sFacebookLoginInfo2 = "";
    public static string sFacebookResultInviteInfo = "";

    public static string sFacebookLoginButton1 = "";
    public static string sFacebookLoginButton2 = "";
    public static string sFacebookLoginFailed = "";

    public static string sFacebookDetailsMessage1 = "";
    public static string sFacebookDetailsMessage2 = "";
    public static string sFacebookDetailsNotNow = "";
    public static string sFacebookLogout = "";
    public static string sFacebookLogoutConfirm = "";
    public static string sGoogleLogoutConfirm = "";
    public static string sLogoutSuccess = "";

    public static string sCloudSynched_iOS = "";
    public static string sCloudSynched_Android = "";

    public static string sLeaderboardTitleWorldRankYes = "";
    public static string sLeaderboardTitleWorldRankNo = "";
    public static string sLeaderboardTitleFB = "";

    /// <summary>
    /// Ten per-level track descriptions, parallel to sLevelNames by the same index.
    /// </summary>
    public static string[] sLevelsTrackInfo = { "", "", "", "", "", "", "", "", "", "" };

    public static string sLoading = "";

    public static string sGoogleLogout = "";
    public static string sGoogleLogin = "";

    public static string sCoins = "";

    /// <summary>
    /// Reassigns the text fields in one pass. English gets readable text, and any other
    /// SystemLanguage value, including null-like defaults, takes the else branch and sets the
    /// fields to "", so screens then show blank labels. Templates keep &lt;1&gt; or &lt;2&gt;
    /// markers that the get methods or other callers replace with numbers or names.
    /// </summary>
    public static void onLanguageUpdate(SystemLanguage lang_)
    {
        // Only an exact match with SystemLanguage.English selects the English texts; there is no
        // per-language table.
        if (lang_ == SystemLanguage.English)
        {
            sMoreTitle = "Try this free game";

            sPurchased = "Purchased";
            s2XCoins = "Double Coins";
            sEarn2XCoinsForever = "Double Your Coins Forever";
            sNoAds = "No Ads";
            sRemoveAdsForever = "Stop Ads Forever";
            sYouHave = "You have";
            sYouNeed = "You need";
            sMoreToUnlockCar = "to unlock the car";
            sMoreToUnlockLevel = "to unlock the level";
            sMoreToUpgrade = "to upgrade";
            sMoreToChangeColor = "to change the color";
            sThankYouWatchRewardCoins = "Reward for watching video";
            sSuccess = "Success!";
            sThankYou = "Thank you!";
            sDoubleCoinsOn = "Double Coins activated.";
            sNoAdsOn = "Ads are now disabled.";
            sYouGotCoins = "You received the coins.";
            // <1> is filled by getMessagePurchaseSuccessPack with the formatted coin amount of the
            // first coin pack item.
            sPackOn = "Ads are now disabled, Double Coins is activated and you got <1> coins.";

            sBest = "Best";
            sNewBest = "New Best!";
            // A new array, so references taken before this call still point at the previous
            // array's contents.
            sCarUpgradeTitles = new string[] { "Speed", "Fuel", "Acceleration", "Damage" };
            sAcc = "Acc";
            sBrake = "Brake";
            sLevel = "Level";
            sCar = "Car";
            sSale = "Bonus";
            sRank = "Rank";
            // Order matters: position i is the name for level index i, and getLevelName adds 1 to
            // show it, so index 0 displays as level 1.
            sLevelNames = new string[] { "Mediterana", "Botanica", "Nordpeaks", "Dusklane", "Evergreen", "Desertpass", "Moonroad", "Riviera", "Glacier", "Palmvale" };
            sFull = "Full";
            sGames = "MORE";
            // <1> here and in sMusic is left in place for the caller to replace with a percentage
            // value.
            sSound = "Sound <1>%";
            sMusic = "Music <1>%";
            sLegal = "Legal";
            sMinimap = "Minimap: <1>";
            sWhoMade = "Who Made Vertigo Racing?";
            sRestore = "Restore Purchases";
            sLegalMessage = "By purchasing and/or using this application, you agree to the terms of the following:";
            sLegalUser = "End User License Agreement";
            sLegalPrivacy = "Privacy and Cookie";
            sLegalTerms = "Terms of Service";
            sAttribution = "Some assets used with attribution";
            sDetails = "Details";
            
            sCarNames = new string[] { "Voyage", "Peggy Sue", "Siciliana", "Oliva", "Royale", "Ruby", "Prestige", "Piccola", "Aqua", "Fantasma" };
            sTutorialBrake = "Brake";
            sTutorialGas = "Gas";
            sTutorialUpgrades = "Upgrade Your Car";
            // From here on several texts begin with U+200B, a zero-width space. It is invisible on
            // screen but counts toward Length and affects exact string comparisons.
            sTutorialCup = "\u200BReach <1> to win the first Cup!";
            sTutorialUnlockCar = "\u200BUnlock new cars and levels to win Cups!";
            sTutorialUnlockLevel = "\u200BUnlock new levels and cars to win Cups!";
            sUnlock = "\u200BUnlock";

            sYes = "\u200BYes";
            sNo = "\u200BNo";
            sOk = "\u200BOK";

            sCups = "\u200BCups";
            sCreditsInfo = "Developed by Larkspur Interactive\nPublished by Bramblegate Media";
            sOpenBrowser = "Open in browser?";
            sExit = "Exit Vertigo Racing?";
            sProgressMid = "Win all Cups to become the Champion!";
            sProgressEnd = "You are the Champion!";
            sYourFirstCup = "Your first Cup!";
            sNewCup = "New Cup!";
            sWinThisCupFirst = "Win this Cup at <1>";
            sWinThisCup = "Win this Cup at <1>";
            sCupAlreadyWon = "Already won this Cup!";

            sYourBest = "Your Best";

            sIAPInfo = "You can earn coins by playing or you can buy some here";
            sGet = "Get ";
            sCancel = "Cancel";

            sChangeColor = "Change Color";
            sTapToChoose = "Tap to choose color";

            sAdsInfoBottom = "If you stop ads you can still choose to watch videos to get extra coins!";
            sWatchTitle = "Stop Ads for <1> Min";
            sWatchPrice = "video";
            
            sYouReached = "You Reached";
            sYouEarned = "You Earned";
            
            sOn = "On";
            sFriends = "Friends";
            sGlobal = "World";
            sInvite = "Invite!";
            
            sOff = "Off";
            sWatchToGet = "watch to get";
            sGetPermanent = "get permanent";
            sWatchNotAvailable = "Ad not available to watch, try later!";

            // The four car variants and the four level variants that follow are selected by
            // getCupsMessage; <1> is left for the caller to replace with the cup count.
            sUnlockCupsCarMoreMany = "Win <1> more Cups to unlock this car";
            sUnlockCupsCarMoreOne = "Win <1> more Cup to unlock this car";
            sUnlockCupsCarFirstMany = "Win <1> Cups to unlock this car";
            sUnlockCupsCarFirstOne = "Win <1> Cup to unlock this car";

            sUnlockCupsLevelMoreMany = "Win <1> more Cups to unlock this level";
            sUnlockCupsLevelMoreOne = "Win <1> more Cup to unlock this level";
            sUnlockCupsLevelFirstMany = "Win <1> Cups to unlock this level";
            sUnlockCupsLevelFirstOne = "Win <1> Cup to unlock this level";

            sAchievementDescriptionUpgrade = "Fully upgrade <1>";
            sAchievementDescriptionUnlock = "Unlock <1>";
            sAchievementDescriptionCups = "Win <1> Cups";
            // Two placeholders: <1> and <2> are separate markers, so a caller must replace each
            // one.
            sAchievementDescriptionDrift = "Drift for <1>s in <2>";
            sAchievementDescriptionJump = "Jump for <1>s in <2>";
            sAchievementDescriptionCredits = "Visit the credits";
            sAchievementDescriptionChangeCarColor = "Change the color of your car";
            // Reads sCarNames after it was reassigned above in this same branch. Moving these
            // lines above that assignment would build the texts from the previous language's
            // names, or from empty strings.
            sAchievementDescriptionBlackCar = "Own a black " + sCarNames[9];
            sAchievementDescriptionWhiteCar = "Own a white " + sCarNames[4];
            sAchievementDescriptionRedCar = "Own a red " + sCarNames[6];

            sDrift = "Drift";
            sJump = "Jump";
              
            sTipChallenge = "Challenge: <1> for <2>s";

            sCompleted = "Completed";

            sAchievements = "Achievements";
            sReward = "Reward";

            sSave = "Save";

            sNotNow = "Not now";

            sGetAllNowFor = "Buy now";

            sStarterPack = "Starter Pack";
            sLimited = "Available for a limited time:";
            
            sAutoSelectMessageCombo = "Win a new Cup with another car and level";
            sAutoSelectMessageCar = "Win new Cups with a new car";
            sAutoSelectMessageLevel = "Win new Cups on a new level";
            sRewardMessageWonCup = "You won a new Cup";

            // Plain text with no placeholder; shown as-is.
            sRateMessage = "If you like Vertigo Racing you can help us by rating on the App Store.";
            sRateYes = "Yes, rate now";
            sRateNo = "Not now";
            sRateAgain = "Don't show again";

            sIAPFailure = "Unable to connect to store - please try again!";
            sPurchasing = "One moment, please...";
            sShowingAd = "...please wait...";

            sFacebookLoginButton1 = "Facebook";
            sFacebookLoginButton2 = "Log In";
            sFacebookLoginFailed = "Error logging in – please try again!";
            sFacebookDetailsMessage1 = "Log into Facebook to invite your friends to play, then see and share progress!";
            sFacebookDetailsMessage2 = "You can log out via the Settings menu anytime.";
            sFacebookResultInviteInfo = "None of your friends are playing yet - invite them now!";
            sFacebookResultLoginInfo = "Compare progress with your friends!";
            sFacebookDetailsNotNow = "Not Now";
            sFacebookLogout = "Facebook Log Out";
            sFacebookLogoutConfirm = "Log out of Facebook?";
            sGoogleLogoutConfirm = "Log out of GPGS?";
            sLogoutSuccess = "You logged out.";
            
            sCloudSynched_iOS = "Game save loaded from iCloud.";
            sCloudSynched_Android = "Game save loaded from Cloud.";
            
            sLeaderboardTitleWorldRankYes = "Your World Rank on <1>";
            sLeaderboardTitleWorldRankNo = "World Ranks on <1>";
            sLeaderboardTitleFB = "Facebook friends Cups won";
            
            // Entry i describes the track for level index i, matching sLevelNames.
            sLevelsTrackInfo = new string[] { "Small Hills, Stone",
                                              "Long Hills, Stone", 
                                              "Plateaus, Snow", 
                                              "Hills and Flat, Tarmac",
                                              "Mountains, Dirt",
                                              "Hills and Flat, Dirt",
                                              "Mountains, Dirt",
                                              "Valleys and Flat, Stone",
                                              "Hills, Snow",
                                              "Flat and Hills, Stone"};

            sLoading = "Loading...";
            sGoogleLogout = "Log Out of GPGS";
            sGoogleLogin = "You logged in.";

            sCoins = "Coins";
        }
        else
        {
            // Blanks every text the English branch sets, so switching away from English leaves no
            // stale English text behind in these fields.
            sMoreTitle = "";
            sShowingAd = "";
            sPurchased = "";
            s2XCoins = "";
            sEarn2XCoinsForever = "";
            sNoAds = "";
            sRemoveAdsForever = "";
            sYouHave = "";
            sYouNeed = "";
            sMoreToUnlockCar = "";
            sMoreToUnlockLevel = "";
            sMoreToUpgrade = "";
            sMoreToChangeColor = "";
            sThankYouWatchRewardCoins = "";
            sSuccess = "";
            sThankYou = "";
            sDoubleCoinsOn = "";
            sNoAdsOn = "";
            sYouGotCoins = "";
            sPackOn = "";

            sBest = "";
            sNewBest = "";
            // Keeps the four-entry length so index-based lookups stay in range after a switch.
            sCarUpgradeTitles = new string[] { "", "", "", "" };
            sAcc = "";
            sBrake = "";
            sLevel = "";
            sCar = "";
            sSale = "";
            sRank = "";
            // Still ten entries, so getLevelName with index 0 to 9 keeps working and just yields
            // empty names.
            sLevelNames = new string[] { "", "", "", "", "", "", "", "", "", "" };
            sFull = "";
            sGames = "";
            sSound = "";
            sMusic = "";
            sLegal = "";
            sMinimap = "";
            sWhoMade = "";
            sRestore = "";
            sLegalMessage = "";
            sLegalUser = "";
            sLegalPrivacy = "";
            sLegalTerms = "";
            sAttribution = "";
            sDetails = "";

            // Kept at ten entries for the same reason as sLevelNames; the car getters index it
            // directly.
            sCarNames = new string[] { "", "", "", "", "", "", "", "", "", "" };
            sTutorialBrake = "";
            sTutorialGas = "";
            sTutorialUpgrades = "";
            sTutorialCup = "";
            sTutorialUnlockCar = "";
            sTutorialUnlockLevel = "";
            sUnlock = "";

            sYes = "";
            sNo = "";
            sOk = "";

            sCups = "";
            sCreditsInfo = "";
            sOpenBrowser = "";
            sExit = "";
            sProgressMid = "";
            sProgressEnd = "";
            sYourFirstCup = "";
            sNewCup = "";
            sWinThisCupFirst = "";
            sWinThisCup = "";
            sCupAlreadyWon = "";

            sYourBest = "";

            sIAPInfo = "";
            sGet = "";
            sCancel = "";

            sChangeColor = "";
            sTapToChoose = "";

            sAdsInfoBottom = "";
            sWatchTitle = "";
            sWatchPrice = "";

            sYouReached = "";
            sYouEarned = "";

            sOn = "";
            sFriends = "";
            sGlobal = "";
            sInvite = "";

            sOff = "";
            sWatchToGet = "";
            sGetPermanent = "";
            sWatchNotAvailable = "";

            sUnlockCupsCarMoreMany = "";
            sUnlockCupsCarMoreOne = "";
            sUnlockCupsCarFirstMany = "";
            sUnlockCupsCarFirstOne = "";

            sUnlockCupsLevelMoreMany = "";
            sUnlockCupsLevelMoreOne = "";
            sUnlockCupsLevelFirstMany = "";
            sUnlockCupsLevelFirstOne = "";

            sAchievementDescriptionUpgrade = "";
            sAchievementDescriptionUnlock = "";
            sAchievementDescriptionCups = "";
            sAchievementDescriptionDrift = "";
            sAchievementDescriptionJump = "";
            sAchievementDescriptionCredits = "";
            sAchievementDescriptionChangeCarColor = "";
            sAchievementDescriptionBlackCar = "";
            sAchievementDescriptionWhiteCar = "";
            sAchievementDescriptionRedCar = "";

            sDrift = "";
            sJump = "";

            sTipChallenge = "";

            sCompleted = "";

            sAchievements = "";
            sReward = "";

            sSave = "";

            sNotNow = "";

            sGetAllNowFor = "";

            sStarterPack = "";
            sLimited = "";

            sAutoSelectMessageCombo = "";
            sAutoSelectMessageCar = "";
            sAutoSelectMessageLevel = "";
            sRewardMessageWonCup = "";

            sRateMessage = "";
            sRateYes = "";
            sRateNo = "";
            sRateAgain = "";

            sIAPFailure = "";
            sPurchasing = "";

            sFacebookResultLoginInfo = "";
            sFacebookLoginInfo2 = "";
            sFacebookResultInviteInfo = "";

            sFacebookLoginButton1 = "";
            sFacebookLoginButton2 = "";
            sFacebookLoginFailed = "";

            sFacebookDetailsMessage1 = "";
            sFacebookDetailsMessage2 = "";
            sFacebookDetailsNotNow = "";
            sFacebookLogout = "";
            sFacebookLogoutConfirm = "";
            sGoogleLogoutConfirm = "";
            sLogoutSuccess = "";
            
            sCloudSynched_iOS = "";
            sCloudSynched_Android = "";
            
            sLeaderboardTitleWorldRankYes = "";
            sLeaderboardTitleWorldRankNo = "";
            sLeaderboardTitleFB = "";

            sLevelsTrackInfo = new string[] { "", "", "", "", "", "", "", "", "", "" };

            sLoading = "";

            sGoogleLogout = "";
            sGoogleLogin = "";

            sCoins = "";
        }
    }

    public static string getCloudSynchMessage()
    {
        // Returns sCloudSynched_Android; sCloudSynched_iOS is not read here.
        return sCloudSynched_Android;
    }

    /// <summary>
    /// fb_ wins over games_services_rank_: when it is true the Facebook title is returned and the
    /// other two arguments are ignored. Otherwise the world-rank template is chosen by
    /// games_services_rank_, and its &lt;1&gt; is replaced with the level name.
    /// </summary>
    public static string getLeaderboardTitle(bool fb_, int level_index_, bool games_services_rank_)
    {
        if (fb_)
            return sLeaderboardTitleFB;

        // Uses the short name with spaces kept. For level index 1 with a rank, the English result
        // is "Your World Rank on Botanica".
        if (games_services_rank_)
            return sLeaderboardTitleWorldRankYes.Replace("<1>", getLevelNameShort(level_index_, false));
        else
            return sLeaderboardTitleWorldRankNo.Replace("<1>", getLevelNameShort(level_index_, false));
    }

    /// <summary>
    /// Builds the label piece by piece from four switches. With prefix_, index_ and dots_ false and
    /// name_ true, index 0 gives " Mediterana" with a leading space. With name_ false, the result
    /// ends in a space. sLevelNames is only indexed when name_ is true.
    /// </summary>
    public static string getLevelName(int level_index_, bool prefix_, bool index_, bool name_, bool dots_) // "Level 1: Mediterana"
    {
        string str = "";

        if (prefix_)
            str = sLevel + " ";

        if (index_)
            str += (level_index_ + 1).ToString();

        if (dots_)
            str += ":";

        // Added unconditionally, so every result, even one with all switches false, contains at
        // least this one space.
        str += " ";

        if (name_)
            str += sLevelNames[level_index_];

        return str;
    }

    /// <summary>
    /// Returns just the level name from sLevelNames. With no_spaces_ true the name is first passed
    /// through KitUtil.removeSpaces; with false it is returned unchanged.
    /// </summary>
    public static string getLevelNameShort(int level_index_, bool no_spaces_)
    {
        string str = sLevelNames[level_index_];

        if (no_spaces_)
            str = KitUtil.removeSpaces(str);

        return str;
    }

    /// <summary>
    /// Always starts with sCar and the one-based number. For car_index_ 0 in English, dots_ true
    /// gives "Car 1: Voyage" and dots_ false gives "Car 1 Voyage".
    /// </summary>
    public static string getCarName(int car_index_, bool dots_)
    {
        // Adds 1 so the shown number is one-based while the index used for sCarNames stays
        // zero-based.
        string str = sCar + " " + (car_index_ + 1).ToString();

        if (dots_)
            str += ":";

        str += " ";
        str += sCarNames[car_index_];
        return str;
    }

    /// <summary>
    /// Same pattern as getLevelNameShort but reads sCarNames; no_spaces_ routes the name through
    /// KitUtil.removeSpaces.
    /// </summary>
    public static string getCarNameShort(int car_index_, bool no_spaces_)
    {
        string str = sCarNames[car_index_];

        if (no_spaces_)
            str = KitUtil.removeSpaces(str);

        return str;
    }

    /// <summary>
    /// Requests every part of the level label. For index 2 in English the result is the zero-width
    /// space, then "Unlock Level 3: Nordpeaks?".
    /// </summary>
    public static string getConfirmUnlockLevel(int level_index_)
    { 
        return sUnlock + " " + getLevelName(level_index_, true, true, true, true) + "?";
    }

    /// <summary>
    /// car_index_ is passed to getCarName as the car index. 1 gives "Unlock Car 2:
    /// Peggy Sue?" after the zero-width space.
    /// </summary>
    public static string getConfirmUnlockCar(int car_index_)
    {
        return sUnlock + " " + getCarName(car_index_, true) + "?";
    }

    /// <summary>
    /// Picks one of eight templates by target type (car or level), first versus more, and singular
    /// versus plural. Only cups_ == 1 counts as singular, so 0 or negative counts take the plural
    /// text. The returned string still contains &lt;1&gt;; the caller must replace it with the
    /// count. For example, 3, true, false gives "Win &lt;1&gt; more Cups to unlock this car".
    /// </summary>
    public static string getCupsMessage(int cups_, bool cars_, bool first_)
    {
        string message_ = "";
        
        if (cars_)
        {
            if (first_)
                message_ = cups_ == 1 ? sUnlockCupsCarFirstOne : sUnlockCupsCarFirstMany;
            else
                message_ = cups_ == 1 ? sUnlockCupsCarMoreOne : sUnlockCupsCarMoreMany;
        }
        else
        {
            if (first_)
                message_ = cups_ == 1 ? sUnlockCupsLevelFirstOne : sUnlockCupsLevelFirstMany;
            else
                message_ = cups_ == 1 ? sUnlockCupsLevelMoreOne : sUnlockCupsLevelMoreMany;
        }

        return message_;
    }

    /// <summary>
    /// first_ only chooses which template to start from. Both get their &lt;1&gt; replaced by the
    /// distance text from Util.getDistanceFormattedKM, called with false as its second argument.
    /// </summary>
    public static string getCupMessage(int distance_, bool first_)
    {
        string message_ = "";

        if (first_)
            message_ = sWinThisCupFirst;
        else
            message_ = sWinThisCup;

        message_ = message_.Replace("<1>", Util.getDistanceFormattedKM(distance_, false));

        return message_;
    }

    /// <summary>
    /// Three lines joined by newlines. The middle line here is followed by a space before the
    /// newline, so English gives "Success!\nDouble Coins activated. \nThank you!".
    /// </summary>
    public static string getMessagePurchaseSuccessDoubleCoins()
    {
        return sSuccess + "\n" + sDoubleCoinsOn + " \n" + sThankYou;
    }

    public static string getMessagePurchaseSuccessNoAds()
    {
        return sSuccess + "\n" + sNoAdsOn + "\n" + sThankYou;
    }

    /// <summary>
    /// Same three-line shape as the two methods above, with the coins-received text in the middle.
    /// </summary>
    public static string getMessagePurchaseSuccessCoins()
    {
        return sSuccess + "\n" + sYouGotCoins + "\n" + sThankYou;
    }

    /// <summary>
    /// The amount is read live from the first entry of Profile.mItemCoinPack, so that list must
    /// have at least one item when this is called. It is formatted with
    /// KitUtil.getNumberFormattedPlus, then put into the &lt;1&gt; of sPackOn. Success and the pack
    /// text are joined by a space, not a newline; only the thank-you goes on its own line.
    /// </summary>
    public static string getMessagePurchaseSuccessPack()
    {
        int pack_coins_ = Profile.mItemCoinPack[0].getCurrencyAmount();
        string str_pack_coins_ = KitUtil.getNumberFormattedPlus(pack_coins_);
        string pack_on_ = sPackOn.Replace("<1>", str_pack_coins_);
        return sSuccess + " " + pack_on_ + "\n" + sThankYou;
    }

    /// <summary>
    /// Prefixes the achievement's own description with the completed label and a colon.
    /// </summary>
    public static string getRewardMessageChallengeCompleted(VRAchievement challenge_)
    {
        // A null challenge yields "" instead of throwing, so callers can test for an empty result.
        if (challenge_ == null)
            return "";

        return sCompleted + ": " + challenge_.getDescription();
    }

    /// <summary>
    /// first_ true uses the first-cup text; otherwise the generic won-cup text follows the
    /// "Completed: " prefix.
    /// </summary>
    public static string getRewardMessageCupWon(bool first_)
    {
        return sCompleted + ": " + (first_ ? sYourFirstCup : sRewardMessageWonCup);
    }

    /// <summary>
    /// Fills three separate parts for the caller to lay out, and writes all three on every call.
    /// s1_ is the "you need" label, s2_ is the coin amount formatted by
    /// KitUtil.getNumberFormattedPlus, and s3_ is the reason text. Incoming values of the ref
    /// arguments are never read.
    /// </summary>
    public static void getYouNeedInfo(ref string s1_, ref string s2_, ref string s3_, UICurrencyOpen.NeedReason reason_, int coins_)
    {
        s1_ = sYouNeed;
        s2_ = KitUtil.getNumberFormattedPlus(coins_);
        switch (reason_)
        {
            case UICurrencyOpen.NeedReason.Car:
                s3_ = sMoreToUnlockCar;
                break;
            case UICurrencyOpen.NeedReason.Level:
                s3_ = sMoreToUnlockLevel;
                break;
            case UICurrencyOpen.NeedReason.Upgrade:
                s3_ = sMoreToUpgrade;
                break;
            case UICurrencyOpen.NeedReason.CarCustomize:
                s3_ = sMoreToChangeColor;
                break;
            // Any NeedReason without its own case gets an empty third part rather than keeping the
            // caller's previous value.
            default:
                s3_ = "";
                break;
        }
    }

    /// <summary>
    /// The minute count comes from DefinesRemote.getAdsExplainedWithoutAds at call time and is
    /// inserted as a plain integer. If it returns 5, the English title becomes "Stop Ads for 5
    /// Min".
    /// </summary>
    public static string getAdsExplainedWatchTitle()
    {
        int minutes_ = DefinesRemote.getAdsExplainedWithoutAds();
        return sWatchTitle.Replace("<1>", minutes_.ToString());
    }
}
