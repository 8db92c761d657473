/*
 * Shows a Facebook "like" button only to players who meet the age-verification rule, unless a
 * debug flag forces it. Tapping it records the like in the profile, logs it and opens the page.
 */
using UnityEngine;

public class UILike : UIBaseModule
{

    public UILike()
    {
    }

    public override void initialize()
    {

    }

    public override void show(bool show_)
    {
        // Only showing is blocked by the age check. Hiding always goes through.
        if (show_  && !DebugInfo.bShowLikeAlways && (!PluginPopTheOffer.bAgeVerificationCriteriaMet))
        {
            return;
        }

        base.show(show_);
    }

    public void onClick()
    {
        if (KitAnimationTransitions.isAnimating()) {return;}

        // The profile flag is set before the page opens, so it is recorded even if the player
        // never finishes liking.
        Profile.bLikedFacebook = true;

        SoundManager.onButton1();

        PluginFlurry.logFBButton();

        KitUtil.openURL("https://www.facebook.com/ExampleGameStudio/");
    }
}
