/// <summary>
/// Overlay for the purchasing notice. initialize styles message1 and sets the default purchasing
/// text, and setMessage later replaces the text and turns the background image on or off.
/// </summary>
public class UIPurchasing : UIBaseModule
{
	public 	UnityEngine.UI.Text message1;
	public 	UnityEngine.UI.Image background;
	
	
	// HELPERS
	
	
	public void setMessage (string message_, bool background_)
	{
		message1.text = message_;
		background.enabled = background_;
	}
	
	
	/////////////////////////
   // Common overrides  
         
   
   public override void initialize ()
   {
		/////// ENHANCEMENTS   
   
      KitUtil.enhance(message1.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.0f);
   
		
		
		/////// UPDATE
      		
		message1.text = Strings.sPurchasing;
   }
   
};
