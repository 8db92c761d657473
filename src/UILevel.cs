/*
 * One level card in the level list. It shows the track picture, title, info, the player's best
 * distance, the world rank and a column of car/cup pairs. initialize builds the pair widgets from
 * a prefab and styles the texts. updateUI then reads the level's profile entry and refreshes
 * everything, hiding the detail panels while the level is locked. Tapping the world rank either
 * starts game-service sign-in or toggles the shared leaderboard panel of the levels screen for
 * this card's level.
 */
using UnityEngine;

public class UILevel : MonoBehaviour
{
    public GameObject prefabPairCarCup;
    public RectTransform pairs;
    public RectTransform infoPanel;
    public UnityEngine.UI.Image picture;
    public UnityEngine.UI.Image background;
    public UnityEngine.UI.Image buttonLeaderboardBackground;
    public RectTransform bestContainer;
    public UnityEngine.UI.Text bestPersonalAmount;
    public UnityEngine.UI.Text bestPersonalLabel;
    public UnityEngine.UI.Text trackTitle;
    public UnityEngine.UI.Text trackTitleSizer;
    public UnityEngine.UI.Text trackInfo;
    public UnityEngine.UI.Text worldRank;
    public UnityEngine.UI.Text worldRankLabel;


    /// <summary>
    /// Level index for this card. It selects the profile entry, picture and names, and is set once
    /// in initialize.
    /// </summary>
    private int nIndex;

    private void giveTintToTextures()
    {
        picture.color = UIManager.pThis.imagesTint;
        background.color = UIManager.pThis.imagesTint;
        // The picture, background and leaderboard button all share the global image tint.
        buttonLeaderboardBackground.color = UIManager.pThis.imagesTint;
    }

    public void initialize(int index_)
    {
        giveTintToTextures();

        const bool shadow      = false;
        const bool autosize    = true;
        const bool best_fit    = true;
        float      scaleForAll = 1.0f;

        KitUtil.enhance(trackTitle.gameObject,          shadow, autosize, best_fit, UIManager.pThis.mColorText1, true, scaleForAll);
        KitUtil.enhance(trackInfo.gameObject,           shadow, autosize, best_fit, UIManager.pThis.mColorText5, true, scaleForAll);

        KitUtil.enhance(bestPersonalLabel.gameObject,   shadow, autosize, best_fit, UIManager.pThis.mColorText1, true, scaleForAll);
        KitUtil.enhance(bestPersonalAmount.gameObject,  shadow, autosize, best_fit, UIManager.pThis.mColorText2, true, scaleForAll);
        KitUtil.enhance(worldRank.gameObject,           shadow, autosize, best_fit, UIManager.pThis.mColorText2, true, scaleForAll);
        KitUtil.enhance(worldRankLabel.gameObject,      shadow, autosize, best_fit, UIManager.pThis.mColorText1, true, scaleForAll);

        // One pair widget is created per car and then laid out in a single column by
        // arrangeChildren.
        for (int i = 0; i < Defines.nCars; i++)
        {
            Util.attachChild(pairs, prefabPairCarCup);
        }
        KitUtil.arrangeChildren(pairs, 0, 0, 0, 9, 63, 0, -1, false, true);

        foreach (RectTransform pair in pairs)
        {
            pair.gameObject.GetComponent<UIPairCarCup>().initialize();
        }

        nIndex = index_;

        // Starts with the placeholder rank "---" until a real rank arrives.
        onRankUpdate(-1);
        worldRankLabel.text = Strings.sRank;
    }


    public Vector3 getPairPosition(int index_)
    {
        // Children are stored with the top cup first, as updateUI assigns cup indexes counting
        // down. A car index is therefore mirrored: with 10 cars, car 0 maps to child 9.
        index_ = Defines.nCars - index_ - 1;
        return pairs.transform.GetChild(index_).transform.position;
    }


    public void updateUI()
    {
        LevelItem levelItem = Profile.mItemLevel[nIndex];
        bool locked = levelItem.isLocked();

        picture.sprite = UIManager.pThis.getSpriteLevelPicture(nIndex);

        float best = levelItem.getBest();

        // The best, info and pairs panels are animated out while the level is locked and back in
        // when unlocked.
        KitAnimationTransitions.animate(bestContainer.gameObject, !locked);
        KitAnimationTransitions.animate(infoPanel.gameObject, !locked);
        KitAnimationTransitions.animate(pairs.gameObject, !locked);


	    // A debug setting replaces the best value with a fixed number so the best display can be
	    // checked.
	    if (DebugInfo.nUIForceBestPair != -1)
	    {
	        best = 12349;
	    }

        bestPersonalLabel.text  = Strings.sYourBest;
        string str  = "---";
        // A best of zero or less counts as "no result" and shows "---".
        if (best > 0)
        {
            str = Util.getDistanceFormatted(best);
        }
        bestPersonalAmount.text = str;

        // Top cup is the 10th cup, but the other list is zero based.
        int cup_index = Defines.nCars - 1;
        foreach (RectTransform pair in pairs)
        {
            pair.gameObject.GetComponent<UIPairCarCup>().updateUI(nIndex, cup_index, UIManager.pThis.spriteCupMediumOff, false, false);
            cup_index--;
        }

        trackTitle.text = Strings.getLevelName(nIndex, true, true, true, true);
        trackInfo.text  = Strings.sLevelsTrackInfo[nIndex].ToLower();

        // The hidden sizer text copies the title, presumably so layout can size to it; only the
        // copy is shown here.
        trackTitleSizer.text = trackTitle.text;
    }

    public void onRankUpdate(int rank_)
    {
        // -1 is the "no rank" value and shows "---". Any other value shows as "#" plus the
        // formatted number.
        worldRank.text = rank_ == -1 ? "---" : "#" + KitUtil.getNumberFormatted(rank_);
    }

    public void onClickWorldRank()
    {
        if (KitAnimationTransitions.isAnimating()) {return;}

        SoundManager.onButton1();

        // The shared leaderboard rows are emptied first, so old scores from another level are
        // never shown while new ones load.
        UILeaderboardEntry.clearLeaderboardEntries(UIManager.pThis.moduleLevels.mLeaderboardEntries);

        // Without sign-in, both platform sign-in calls are made and no leaderboard is opened.
        if (!PluginGameServices.isAuthenticated())
        {
            PluginGameServices.authenticate_iOS();
            PluginGameServices.authenticate_Android(true);
        }
        else
        {
            // Tapping the rank of the level whose leaderboard is already open closes it. Otherwise
            // scores are requested and the panel is opened for this level.
            if (UIManager.pThis.moduleLevels.getLevelIndexLeaderboardOpenedFor() == nIndex)
            {
                UIManager.pThis.moduleLevels.showLeaderboard(-1);
            }
            else
            {
                UIManager.requestScoresGameServices(nIndex);
                UIManager.pThis.moduleLevels.showLeaderboard(nIndex);
            }
        }
    }

}
