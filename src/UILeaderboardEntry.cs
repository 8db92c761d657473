/*
 * Drives one row of a leaderboard list and the static routines that fill a whole array of such
 * rows from parallel name, score and ID lists. initialize sets the row layout once, and each later
 * updateUI call fills in the text, visibility and highlight colour. updateLeaderboardEntries finds
 * the local user's entry and picks a window of entries around it when there are more entries than
 * rows. It writes that window into the rows from the top and then blanks or hides the rows that
 * are left. clearLeaderboardEntries resets every row to an empty, inactive state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UILeaderboardEntry : MonoBehaviour
{
    /// <summary>
    /// Upper bound for a shown score. Negative scores are also mapped to it by validateScore.
    /// </summary>
    private const int nScoreMax = 999999;

    public UnityEngine.UI.Text position;
    public UnityEngine.UI.Text username;
    public UnityEngine.UI.Text score;
    public UnityEngine.UI.Image background;
    public UnityEngine.UI.Image picture;
    public UnityEngine.UI.Image picture_background;

    /// <summary>
    /// Set on every updateUI call, so it holds the ID of whatever entry the row last showed, or an
    /// empty string after a clear.
    /// </summary>
    private string sUserID;
    /// <summary>
    /// Set by initialize. It decides whether updateUI also toggles the picture images.
    /// </summary>
    private bool bUsePicture;



    // Tells us which entry belongs to the user based on user ID
    private static int getIndexMe(List<string> user_ids_, string user_id_me_)
    {
        // A null list or an empty user ID both mean "not found", the same as a list with no match.
        if (user_ids_ == null)
        {
            return -1;
        }

        if (string.IsNullOrEmpty(user_id_me_))
        {
            return -1;
        }

        int i = 0;
        // Returns the index of the first matching ID, so if the user's ID appears more than once,
        // only the earliest entry counts.
        foreach (string id_ in user_ids_)
        {
            if (id_ == user_id_me_)
            {
                return i;
            }
            i++;
        }
        return -1;
    }

    public void initialize(bool use_picture_)
    {
        // Clears the remembered ID so getUserID returns empty until the first updateUI.
        sUserID = string.Empty;
        bUsePicture = use_picture_;
        picture_background.enabled = use_picture_;
        picture.enabled = use_picture_;

        // Without a picture, the rank and name texts are shifted 65 units left to fill the space.
        // This is a relative move, so calling initialize(false) twice shifts them twice.
        if (!use_picture_)
        {
            var reposition = new Vector3(-65, 0, 0);
            var position_rt = position.GetComponent<RectTransform>();
            var username_rt = username.GetComponent<RectTransform>();

            position_rt.localPosition += reposition;
            username_rt.localPosition += reposition;
        }
    }

    /// <summary>
    /// Clamps the score into 0..nScoreMax, but sends negatives to the maximum rather than to zero.
    /// For example, the -1 passed by the clearing calls becomes 999999, which is not shown because
    /// those calls also pass active_ false.
    /// </summary>
    private int validateScore(int score_in_)
    {
        if (score_in_ < 0)
        {
            score_in_ = nScoreMax;
        }
        if (score_in_ > nScoreMax)
        {
            score_in_ = nScoreMax;
        }

        return score_in_;
    }

    public void updateUI(string user_id_, bool active_, int position_, string name_, int score_, bool distance_, bool selected_)
    {
        KitDebugInfo.d("UILeaderboardEntry.updateUI: user_id=" + user_id_ + ", active=" + active_ + ", position=" + position_+ ", name=" + name_+ ", score=" + score_+ ", distance=" + distance_ + ", selected="+selected_);


        score_ = validateScore(score_);

        sUserID = user_id_;

        // The texts are disabled rather than emptied when inactive, so their old strings remain
        // but are not drawn.
        position.enabled = active_;
        username.enabled = active_;
        score.enabled = active_;
        // Picture images are only touched when the row was initialized with a picture, so rows set
        // up without one stay hidden.
        if (bUsePicture)
        {
            picture.enabled = active_;
            picture_background.enabled = active_;
        }

        if (active_)
        {
            // The shown rank is whatever position_ the caller passes. updateLeaderboardEntries
            // passes first_rank_ plus the list index.
            position.text = "#" + KitUtil.getNumberFormatted(position_);
            username.text = name_;
            // Scores are shown either as a formatted distance or as a number followed by the cups
            // label.
            if (distance_)
            {
                score.text = Util.getDistanceFormatted(score_);
            }
            else
            {
                score.text = score_ + " " + Strings.sCups;
            }
        }

        // Only an active, selected row gets the highlight colour. Every other row, including
        // cleared ones, is reset to the normal colour.
        if (active_ && selected_)
        {
            background.color = UIManager.pThis.mColorLeaderboardEntryOn;
        }
        else
        {
            background.color = UIManager.pThis.mColorLeaderboardEntryOff;
        }

    }


    public void updatePicture(Sprite sprite_)
    {
        // A null sprite falls back to the shared empty profile image, so the row never keeps the
        // previous user's picture.
        if (sprite_ == null)
        {
            picture.sprite = UIManager.pThis.leaderboardProfileEmpty;
        }
        else
        {
            picture.sprite = sprite_;
        }

    }

    public string getUserID()
    {
        return sUserID;
    }


    public static void clearLeaderboardEntries(UILeaderboardEntry[] list_)
    {
        KitDebugInfo.d("UIResult.clearLeaderboardEntries");

        if (list_ == null)
        {
            return;
        }

        // Each row gets the empty picture and is marked inactive. Rows are not deactivated, so
        // they stay in the layout.
        for (int i = 0; i < list_.Length; i++ )
        {
            list_[i].updatePicture(UIManager.pThis.leaderboardProfileEmpty);
            list_[i].updateUI(string.Empty,
                    false,
                    -1,
                    string.Empty,
                    -1, false, false);
        }
    }

    public static void updateLeaderboardEntries(bool is_FB_leaderboard_, UILeaderboardEntry[] list_, int first_rank_, List<string> names_,
            List<int> scores_, List<string> ids_, bool distance_, string user_id_me_)
    {
        KitDebugInfo.d("UILeaderboardEntry.updateLeaderboardEntries: BEGIN, user_id_me_=" + user_id_me_);


        //-------
        // Sanity checks FIRST - we don't want to set up null pointers to the children.

        if (list_ == null)
        {
            return;
        }
        // The number of rows available also sets how many entries fit before windowing is needed.
        int n_list_entry_max = list_.Length;

        // The three lists are parallel by index, so all must exist and have the same length;
        // otherwise nothing is changed.
        if (names_ == null || scores_ == null || ids_ == null)
        {
            return;
        }

        if (names_.Count != scores_.Count || scores_.Count != ids_.Count)
        {
            return;
        }


        //-------

        const int n_above = 2;
        // Together with n_above, this makes a window of four entries: two above the user, the
        // user, and one below.
        const int n_below = 1;

        //-------

        int n_list_entries = names_.Count;

        int index_me = getIndexMe(ids_, user_id_me_);

        bool match = false;

        // If the user is not in the list, the window is anchored at the top and match stays false,
        // so no row is highlighted.
        if (index_me == -1)
        {
            KitDebugInfo.d("index_me = -1, setting 0");
            index_me = 0;
            match = false;
        }
        else
        {
            match = true;
        }

        // If we have one entry, it's us, and it's a Facebook leaderboard, then we hide all the entries.
        bool b_hide_all = false;
        // With a single entry on a Facebook board, that entry is still written to the first row.
        // Only the unused rows are deactivated instead of blanked.
        if (is_FB_leaderboard_ && n_list_entries == 1)
        {
            b_hide_all = true;
        }

        //-------
        // Initialize the index for start and end.  This will center the selected by default.
        int index_start = 0;
        int index_end = 0;

        // Worked examples with 10 entries and 4 rows. User at 5 gives 3..6. User at 0 gives -2..1,
        // which is shifted to 0..3. User at 9 gives 7..10, which is shifted to 6..9.
        if (n_list_entries > n_list_entry_max)
        {
            index_start = index_me - n_above;
            index_end = index_me + n_below;

            if (index_start < 0)
            {
                int index_diff = -index_start;
                index_start = 0;
                index_end += index_diff;
            }
            else if (index_end > n_list_entries - 1)
            {
                int index_diff = index_end - (n_list_entries - 1);
                index_start -= index_diff;
                index_end = n_list_entries - 1;
            }
        }
        else
        {
            // When everything fits, all entries are shown from the top. With zero entries,
            // index_end is -1 and the loop below does not run.
            index_start = 0;
            index_end = n_list_entries - 1;
        }

        KitDebugInfo.d("   index_me=" + index_me + ", index_start=" + index_start + ", index_end=" + index_end + ", n_list_entries=" + n_list_entries);

        //-------
        int pos_insert = 0;
        int i;
        for (i = index_start; i <= index_end; i++)
        {
            // Only the user's own entry is highlighted, and only if the user was really found.
            var match_this = (index_me == i && match);
            list_[pos_insert].gameObject.SetActive(true);
            list_[pos_insert].updateUI(ids_[i], true, first_rank_ + i, names_[i], scores_[i], distance_, match_this);
            pos_insert++;
        }

        if (b_hide_all)
        {
            for (i = pos_insert; i < n_list_entry_max; i++)
            {
               list_[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Unused rows are blanked and kept active, so the list keeps a fixed number of visible
            // slots.
            for (i = pos_insert; i < n_list_entry_max; i++)
            {
                list_[i].updateUI(string.Empty,
                false,
                -1,
                string.Empty,
                -1, false, false);
                list_[i].gameObject.SetActive(true);
            }
        }

        if (is_FB_leaderboard_)
        {
            // Reports the full entry count, not just the number of rows shown.
            PluginFlurry.Info.onResultFBLeaderboardUpdate(n_list_entries);
        }

        KitDebugInfo.d("UILeaderboardEntry.updateLeaderboardEntries: END");
    }

}
