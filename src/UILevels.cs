/*
 * Runs the scrolling level-select screen. It builds one UILevel card per level and refreshes them,
 * and manages a single leaderboard panel that belongs to at most one level at a time. Each frame
 * on the levels screen, Update closes the leaderboard if the list has scrolled to another level
 * and turns on nearby list items at a fixed rate. It also plays one pending cup explosion at a
 * time on the current level once the list has settled. LevelCupsToExplode is the static queue of
 * cups waiting to explode. Other code adds to it, and Update drains it one cup per delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevels : UIBaseModule
{
    /// <summary>
    /// Seconds between enableItems passes, so item enabling runs at most about 20 times a second
    /// instead of every frame.
    /// </summary>
    private const float fEnableListItemsFrequency = 0.05f;
    private const float fEnableListItemsMaxDistance = 200.0f;

    /// <summary>
    /// Short wait before the first explosion after the list settles. Later explosions on the same
    /// level use the longer delay that follows.
    /// </summary>
    private const float fExplodeNewCupTimeSinceStableDelayFirst  = 0.01f;
    private const float fExplodeNewCupTimeSinceStableDelayNext   = 0.30f;  // The delay is the delay between the bx falling in to the explosion


    public RectTransform referenceEnableListItems;
    public KitScrollList list;
    public GameObject prefabLevel;

    public RectTransform leaderboardContainer;
    public UnityEngine.UI.Text leaderboardTitle;
    public UILeaderboardEntry[] mLeaderboardEntries;

    public GameObject shadow1;
    public GameObject shadow2;

    /// <summary>
    /// Time of the last enableItems pass, compared with fEnableListItemsFrequency.
    /// </summary>
    private float fTimeEnableListItems;

    /// <summary>
    /// Start time and length of the current wait before the next cup explosion. Both are reset
    /// whenever the list is moving or the screen is shown.
    /// </summary>
    private float fExplodeNewCupTimeSinceStable;
    private float fExplodeNewCupTimeSinceStableDelay;

    /// <summary>
    /// Level whose leaderboard is open, or -1 when closed. It is static, so it is shared by every
    /// instance.
    /// </summary>
    private static int nLevelIndexLeaderboardOpenedFor;



    public static class LevelCupsToExplode
    {
        /// <summary>
        /// Each entry is one level and cup packed into a byte, and add keeps each pair at most
        /// once.
        /// </summary>
        private static List<int> mCupsToExplode;

        public static void initialize()
        {
            mCupsToExplode = new List<int>();
        }

        // Use the bit fields to store both the level and the cup into a single byte
        public static byte getLevelFromTuple(byte info_)
        {
            // The level lives in the high four bits and the cup in the low four. For example,
            // level 3 and cup 7 pack to 0x37 (55), and each part reads back intact only within 0
            // to 15.
            return (byte)(info_ >> 4);
        }
        public static byte getCupFromTuple(byte info_)
        {
            return (byte)(info_ & 0xF);
        }

        // This is explicitly used for map/dictionary usage
        public static byte makeTuple(int level_, int cup_)
        {
            return (byte)((level_ << 4) | cup_);
        }


        /// <summary>
        /// Duplicate adds are ignored, so a cup queued twice still explodes only once.
        /// </summary>
        public static void add(int level_index_, int car_index_)
        {
            byte tuple = makeTuple(level_index_, car_index_);
            if (!mCupsToExplode.Contains(tuple))
            {
                mCupsToExplode.Add(tuple);
            }
        }

        public static void remove(int level_index_, int car_index_)
        {
            byte tuple = makeTuple(level_index_, car_index_);
            if (mCupsToExplode.Contains(tuple))
            {
                mCupsToExplode.Remove(tuple);
            }
        }

        public static bool contains(int level_index_, int car_index_)
        {
            byte tuple = makeTuple(level_index_, car_index_);
            return mCupsToExplode.Contains(tuple);
        }
    }


    public override void initialize()
    {
        KitUtil.enhance(leaderboardTitle.gameObject, false, false, false, UIManager.pThis.mColorText4, true);

        // The queue must be created here before any add, remove or contains call, as those use the
        // list directly.
        LevelCupsToExplode.initialize();

        float x_pos_object = 0;

        // Horizontal padding for the list items is chosen by screen ratio.
        if (Device.isRatio4_iPad())
        {
            x_pos_object = 40; // 40 padding.  Visually estimated
        }
        else if (Device.isRatio1_iPhone5())
        {
            x_pos_object = 90; // 90 padding.  Visually estimated
        }
        else
        {
            x_pos_object = 40; // 40 padding.  Visually estimated
        }

        list.initialize(Defines.nLevels, true, true, x_pos_object);
        for (int i=0;i<Defines.nLevels;i++)
        {
            GameObject gameobject = list.addItem(prefabLevel);
            gameobject.GetComponent<UILevel>().initialize(i);
        }
        // -1 is passed through to arrangeItems once all level cards exist.
        list.arrangeItems(-1);

        // Define the callback for clicking the list.
        list.setDelegateOnClick(onClickScrollList);

        // The value -2 makes the next call differ from the stored value, so showLeaderboard(-1) is
        // not skipped and really runs the hide animation.
        nLevelIndexLeaderboardOpenedFor = -2; // Uninit to hide the leaderboard initially.
        showLeaderboard(-1); // Start them all off.

        int n_leaderboard_entries = mLeaderboardEntries.Length;
        for (int i = 0; i < n_leaderboard_entries; i++)
        {
            // The leaderboard rows on this screen are set up without profile pictures.
            mLeaderboardEntries[i].initialize(false);
        }

    }


    public override void updateUI()
    {
        // Update all level items, which includes the pair cup widgets
        for (int i=0;i<Defines.nLevels;i++)
        {
            GameObject gameobject = list.getItem(i);
            UILevel level = gameobject.GetComponent<UILevel>();
            level.updateUI();
        }
    }

    public override void show(bool show_)
    {
        // Restarts the explosion wait with the short first delay each time the screen is shown or
        // hidden.
        fExplodeNewCupTimeSinceStable      = Time.time;
        fExplodeNewCupTimeSinceStableDelay = fExplodeNewCupTimeSinceStableDelayFirst;

        // Hiding the screen also closes any open leaderboard.
        if (!show_)
        {
            showLeaderboard(-1);
        }

        base.show(show_);
    }


    public void Update()
    {
        // Everything below only runs while the levels screen is the current location.
        if (UIManager.pThis.getLocation() != UILocation.Levels) { return; }

        //---

        int level_index = list.getItemIndex();
        bool level_locked = Profile.mItemLevel[level_index].isLocked();


        // Closes the leaderboard once the centred level differs from the one it was opened for.
        if (nLevelIndexLeaderboardOpenedFor != -1 && nLevelIndexLeaderboardOpenedFor != level_index) 
        {
            showLeaderboard(-1);
        }


        UIManager.pThis.updateLockedLevels(level_index, level_locked);
        UIManager.pThis.moduleTitleLevel.updateUI();

        if (Time.time -fTimeEnableListItems > fEnableListItemsFrequency)
        {
            fTimeEnableListItems = Time.time;

            list.enableItems(referenceEnableListItems, fEnableListItemsMaxDistance);
        }


        //---
        // Do not run the following block multiple times a frame or you will end up processing all cups all at once
        if (list.isStable() && !KitAnimationTransitions.isAnimating())
        {
            bool show_explosion = false;

            // Worked example: after the list settles, the first pending cup fires about 0.01 s
            // later. Each further cup on that level waits 0.30 s after the previous one.
            if (Time.time - fExplodeNewCupTimeSinceStable > fExplodeNewCupTimeSinceStableDelay)
            {
                show_explosion = true;
            }

            if (show_explosion)
            {
                // Only the first pending cup for the centred level is handled. break ends the
                // loop, so at most one explosion fires per wait.
                for (int car = 0; car < Defines.nCars; car++)
                {
                    if (LevelCupsToExplode.contains(level_index, car))
                    {
                        UILevel uilevel = getUILevel(level_index);

                        Vector3 pos = uilevel.getPairPosition(car);

                        UIParticles.onCupFill(pos);

                        LevelCupsToExplode.remove(level_index, car);

                        updateUI();  // Update so that we don't accidentially explode more than once

                        fExplodeNewCupTimeSinceStable      = Time.time;
                        fExplodeNewCupTimeSinceStableDelay = fExplodeNewCupTimeSinceStableDelayNext;

                        break;
                    }
                }
            }
        }
        else 
        {
            // Update these two variables to let to resync with the last time it was stable
            fExplodeNewCupTimeSinceStable      = Time.time;
            // While the list moves or an animation plays, the timer keeps restarting. The wait is
            // therefore counted from the moment things become stable.
            fExplodeNewCupTimeSinceStableDelay = fExplodeNewCupTimeSinceStableDelayFirst;
        }

    }

    //---------------------------
    // Leaderboard

    public int getLevelIndexLeaderboardOpenedFor()
    {
        return nLevelIndexLeaderboardOpenedFor;
    }

    public void onRankUpdate(int level_index_, int rank_)
    {
		// Only whether the rank is -1 is passed on, not the rank value itself.
		leaderboardTitle.text = Strings.getLeaderboardTitle(false, level_index_, rank_ == -1 ? false : true);
    }

    public void showLeaderboard(int level_index_)
    {
        // Asking for the state that is already set does nothing, so the panel is not animated
        // twice.
        if (nLevelIndexLeaderboardOpenedFor == level_index_) { return; }

        nLevelIndexLeaderboardOpenedFor = level_index_;

        if (level_index_ == -1)
        {
            KitAnimationTransitions.animate(UIManager.pThis.moduleLevels.leaderboardContainer.gameObject, false, 0.21f);
        }
        else
        {
            // The title is cleared when opening, and onRankUpdate fills it in later.
            leaderboardTitle.text = string.Empty;
            KitAnimationTransitions.animate(UIManager.pThis.moduleLevels.leaderboardContainer.gameObject, true, 0.21f);            
        }
    }


    public void selectLastUnlockedSelected(bool smooth_)
    {
        // Scrolls to the level returned by Profile.getLastValidSelectedLevel, eased when smooth_
        // is true.
        list.scrollToItem(Profile.getLastValidSelectedLevel(),
            LeanTweenType.easeInOutExpo, smooth_, KitScrollList.fSnapDuration);
    }

    //---

    public UILevel getUILevel(int index_)
    {
        GameObject go = list.getItem(index_);
        // An index with no list item gives null, so callers should check before use.
        if (go == null)
        {
            return null;
        }
        return go.GetComponent<UILevel>();
    }

    public void onClickScrollList()
    {
        int  nLevelIndex = list.getItemIndex();
        // Tapping the list opens the unlock dialog for a locked level or starts play for an
        // unlocked one.
        if (Profile.mItemLevel[nLevelIndex].isLocked())
        {
            UIManager.pThis.moduleUnlock.showUnlockConfirmDialog();
        }
        else 
        {
            UIManager.pThis.modulePlay.onClick();
        }
    }


    public void onButtonClose()
    {
        if (KitAnimationTransitions.isAnimating()) {return;}

        showLeaderboard(-1);
    }
}
