/// <summary>
/// Rate prompt. decideIfShow chooses whether to show it after a run, and show(true) records the
/// showing in the profile and fills in the texts. Each button handler closes the prompt through
/// modulePlay.onClick and logs which button was used. Yes and Again set bRateDontShowAgain, which
/// makes decideIfShow return false from then on, and Yes also opens the store page.
/// </summary>
public class UIRate : UIBaseModule
{
	public 	UnityEngine.UI.Text textButtonYes;
	public 	UnityEngine.UI.Text textButtonNo;
	public 	UnityEngine.UI.Text textButtonAgain;
	public 	UnityEngine.UI.Text textMessage;
	public 	UnityEngine.UI.Text textTitle;
	
	public 	UnityEngine.RectTransform containerToScale;
	
	public bool bClickedAnyButton;

	
	
	//////////////////////////
	// DELEGATES   
   
   
   private void finish ()
   {
      UIManager.pThis.modulePlay.onClick();
   }
   
   
   private void scaleItemsByDevice ()
   {
   	// SCALE 
   
      float f3;
    
 		// The first matching device ratio check picks the scale, and 0.90 is used when none match;
 		// only x and y are scaled.
 		if(Device.isRatio1_iPhone5 () == true)
	   {
	   	f3 = 1.0f;
	   }
	   else if(Device.isRatio2_GS2 () == true)
	   {
	   	f3 = 0.97f;
	   }   
	   else if(Device.isRatio3_iPhone4 () == true)
	   {
	   	f3 = 0.95f;
	   }
	   else
	   {   
	      f3 = 0.90f;
	   }

      UnityEngine.Vector3 v3 = new UnityEngine.Vector3(f3, f3, 1.0f);
      containerToScale.localScale = v3;
   }
   
   
   /////////////////////////
   // Common overrides   
   
   
   public override void initialize ()
   {
      /////// ENHANCEMENTS
      
      KitUtil.enhance(textButtonYes.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.0f);
      KitUtil.enhance(textButtonNo.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.0f);
      KitUtil.enhance(textButtonAgain.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.0f);
      KitUtil.enhance(textMessage.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.0f);
      KitUtil.enhance(textTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.0f);
      
      
      scaleItemsByDevice();
   }
   
   
   public bool decideIfShow ()
   {
      /////////////
      // DEBUG

      if(DebugInfo.bShowRateAlways == true)
      {
         // The debug flag overrides every other rule, including a declined prompt.
         return true;
      }   
      
      if(Profile.bRateDontShowAgain == true)
      {
         return false;
      }

      // never show if there is no win for the player
      if(Score.hasWonCupThisRun() == false)
      {
         return false;
      }  
      
      /////////////
      // Asses
      
      int nCupsWon = Profile.getCupsWon();
         
      // FIRST
      if(Profile.nRateNumberTimesShown == 0)
      {
         // The first showing needs at least nRateCupsBeforeFirstShow cups in total.
         if(nCupsWon >= DefinesRemote.nRateCupsBeforeFirstShow)
         {
            return true;
         }  
      }
      // BETWEEN
      else
      {
         // Later showings count only cups won since the last showing. For example, with a gap
         // setting of 5 and 12 cups recorded then, 17 cups now shows the prompt and 16 does not.
         int nGap = nCupsWon - Profile.nRateCupsWhenLastShown;
         
         if(nGap >= DefinesRemote.nRateCupsBetweenShowings)
         {
            return true;
         }      
      }   

      return false;
   }
   
   
   public void onClickYes ()
   {
      // Clicks while a transition is animating are dropped, and the same guard opens each handler.
      if(KitAnimationTransitions.isAnimating() == true)
			return;
      
      SoundManager.onButton3();
      
      bClickedAnyButton = true;
      
      Profile.bRateDontShowAgain = true;
      Profile.save();

      finish();
      
      // The number passed tells which button closed the prompt: 1 for Yes, 2 for No, 3 for Again.
      PluginFlurry.logRateClosed(1);
      
      KitUtil.openURL("https://play.google.com/store/apps/details?id=com.zalrizo.vertigoracing.android.gplay");
   }
   
   
   public void onClickNo ()
   {
      if(KitAnimationTransitions.isAnimating() == true)
			return;
            
      SoundManager.onButton3();
      
      bClickedAnyButton = true;
 
      // No leaves bRateDontShowAgain unset, so the prompt can return once enough further cups are
      // won.
      finish();
      
      PluginFlurry.logRateClosed(2);
   }
   
   
   public void onClickAgain ()
   {
      if(KitAnimationTransitions.isAnimating() == true)
			return;
            
      SoundManager.onButton3();
      
      bClickedAnyButton = true;
 
      Profile.bRateDontShowAgain = true;
      Profile.save();

      finish();
      
      PluginFlurry.logRateClosed(3);
   }
   
   
   public override void show (bool show_)
   {
      if(show_)
      {
         // The count and cup total are saved when the prompt is shown, not on click, so the gap
         // rule in decideIfShow measures from this moment even if no button is pressed.
         bClickedAnyButton = false;
         
         // Save
         Profile.nRateNumberTimesShown++;
         Profile.nRateCupsWhenLastShown = Profile.getCupsWon();
         Profile.save();
         
         // UI
         textButtonYes.text = Strings.sRateYes;
         textButtonNo.text = Strings.sRateNo;
         textButtonAgain.text = Strings.sRateAgain;
         textMessage.text = Strings.sRateMessage;
      }   
      
      base.show(show_);
   }
   
};
