/*
 * Asks a newly created player to log in with Facebook to save progress, with a "not now" option.
 * The texts are filled in each time the module is shown. Showing or hiding through show also
 * resets the pending Facebook login request. The login button then asks the UI manager for a new
 * login and closes the module. Both buttons close through base.show(false), which skips this
 * class's show override and so skips that reset.
 */
using UnityEngine;

public class UILoginDetailsFB : UIBaseModule
{
    // Expected values
    // message1     Congrats on creating your player!
    // message2     Just need a few more details
    // title        SAVE PROGRESS LOG IN
    // notNow       NOT NOW
    // buttonText   LOG IN \nwith Facebook

    public UnityEngine.UI.Text message1;
    public UnityEngine.UI.Text message2;
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text notNow;
    public UnityEngine.UI.Text buttonText;
    
    public void initialize()
    {
        // The two messages and the button label auto-size, while the title and "not now" keep a
        // fixed size and a different colour.
        KitUtil.enhance(message1.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(message2.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(title.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(notNow.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(buttonText.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
    }

    public override void show(bool show_)
    {
        // Texts are only written when showing. On hide the old strings are left in place.
        if (show_)
        {
            message1.text = Strings.sFacebookDetailsMessage1;
            message2.text = Strings.sFacebookDetailsMessage2;
            title.text = Strings.sFacebookLoginButton1;
            notNow.text = Strings.sNotNow;
            buttonText.text = Strings.sFacebookLoginButton2 + "!";
        }

        // Runs on both show and hide, so any earlier login request is dropped whenever this
        // module's show is called.
        UIManager.pThis.resetFBLoginRequest();
        base.show(show_);
    }



    public void onClickLogin()
    {
        if (KitAnimationTransitions.isAnimating()) {return;}

        SoundManager.onButton1();
        // The login request is made before closing. Closing through base.show avoids the
        // override's reset, which would otherwise drop the request just made.
        UIManager.pThis.requestFBLogin();
        base.show(false);
    }

    public void onClickNo()
    {
        if (KitAnimationTransitions.isAnimating()) {return;}

        SoundManager.onButton1();

        // "Not now" closes the module and makes no login request.
        base.show(false);
    }

}
