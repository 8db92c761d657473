/*
 * Shows the legal screen's texts and lets the player open the terms, privacy or user agreement
 * pages in a browser. Each of the three buttons is ignored while a transition animation is
 * running. Otherwise it plays the button sound and asks for confirmation through the shared
 * confirm dialog. Only the Yes callback opens the matching address, which it gets from
 * PluginPopTheOffer.
 */
using UnityEngine;


public class UILegalOpen : UIBaseModule
{
    public UnityEngine.UI.Text message;
    public UnityEngine.UI.Text userInfo;
    public UnityEngine.UI.Text privacyInfo;
    public UnityEngine.UI.Text termsInfo;

    public UILegalOpen()
    {
    }

    public override void initialize()
    {
        // Only the main message is set up to auto-size and best-fit. The three link labels keep a
        // fixed size and a different colour.
        KitUtil.enhance(message.gameObject, false, true, true, UIManager.pThis.mColorText1, true);
        KitUtil.enhance(termsInfo.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(userInfo.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
        KitUtil.enhance(privacyInfo.gameObject, false, false, false, UIManager.pThis.mColorText4, true);
    }


    /// <summary>
    /// Texts come from Strings on every refresh, so a change of language shows up the next time
    /// this is called.
    /// </summary>
    public override void updateUI()
    {
        message.text    = Strings.sLegalMessage;
        userInfo.text   = Strings.sLegalUser;
        privacyInfo.text = Strings.sLegalPrivacy;
        termsInfo.text  = Strings.sLegalTerms;
    }

    public void onClickTerms()
    {
        // Clicks during a transition are dropped so a dialog cannot open mid-animation.
        if (KitAnimationTransitions.isAnimating()) {return;}

        KitDebugInfo.d("onClickTerms");

        SoundManager.onButton1();

        // No callback is passed for No, so declining just closes the dialog.
        UIManager.pThis.moduleConfirm.showConfirm(Strings.sOpenBrowser, UIConfirm.eConfirmMessageSize.SINGLE_LINE, false, onConfirmOpenTerms, null, Strings.sYes, Strings.sNo);
    }

    public void onClickPrivacy()
    {
        if (KitAnimationTransitions.isAnimating()) {return;}

        KitDebugInfo.d("onClickPrivacy");

        SoundManager.onButton1();

        UIManager.pThis.moduleConfirm.showConfirm(Strings.sOpenBrowser, UIConfirm.eConfirmMessageSize.SINGLE_LINE, false, onConfirmOpenPrivacy, null, Strings.sYes, Strings.sNo);
    }

    public void onClickUser()
    {
        if (KitAnimationTransitions.isAnimating()) {return;}

        KitDebugInfo.d("onClickUser");

        SoundManager.onButton1();

        UIManager.pThis.moduleConfirm.showConfirm(Strings.sOpenBrowser, UIConfirm.eConfirmMessageSize.SINGLE_LINE,
            false, onConfirmOpenUser, null, Strings.sYes, Strings.sNo);
    }


    public void onConfirmOpenTerms()
    {
        KitDebugInfo.d("onConfirmOpenTerms");
        // Opens the terms address only after the player confirms in the dialog.
        KitUtil.openURL(PluginPopTheOffer.getURL_TOS());
    }

    public void onConfirmOpenPrivacy()
    {
        KitDebugInfo.d("onConfirmOpenPrivacy");
        KitUtil.openURL(PluginPopTheOffer.getURL_PrivacyPolicy());
    }

    public void onConfirmOpenUser()
    {
        KitDebugInfo.d("onConfirmOpenUser");
        KitUtil.openURL(PluginPopTheOffer.getURL_EULA());
    }
}
