/// <summary>
/// One level row of ten cups. initialize sets the uppercase level name as the title, spawns ten cup
/// prefabs into container and arranges them in a row. updateUI turns each cup on or off from the
/// profile and the blocked cup held by moduleProgress. When all ten are on, the title switches to a
/// highlight color with its enhancements enabled.
/// </summary>
public class UIProgressLevel : UnityEngine.MonoBehaviour
{
   private	const float fSpacingX = 17.0f;
   
   public 	UnityEngine.UI.Text title;
	public 	UnityEngine.RectTransform container;
	
	private	int nLevelIndex;
   
   
   public UnityEngine.Vector3 getCupPosition (int index_car_)
   {
      return container.transform.GetChild(index_car_).transform.position;
   }

   
   // HELPERS
   
   
   private static bool[] mEnabled = null;
   
   public void initialize (int level_index_, UnityEngine.GameObject prefab_cup_)
   {
   	// mEnabled is static, so every row shares one array of ten, and updateUI rewrites all ten
   	// entries before each use.
   	if(mEnabled == null)
      {
         mEnabled = new bool[Defines.nCars];
      }
      
      nLevelIndex = level_index_;
      
      
		/////// ENHANCEMENTS   
   
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText4, true, 0.7f);
   
   
		/////// UPDATE
   
		title.text = Strings.getLevelName(level_index_, false, true, true, true).ToUpper();
      
      for(int a=0; a<Defines.nCars; a++)
         Util.attachChild(container, prefab_cup_);
         
      // getCupPosition looks cups up by child index, so child a is the cup for car a.
      KitUtil.arrangeChildren(container, 0.0f, 0.0f, 0, 9, fSpacingX, 0.0f, -1, true, true);
   }
   
   
   public void updateUI ()
   {  
   	bool bAllOn = true;
   	for(int a=0; a<Defines.nCars; a++)
      {
         // The blocked cup shows as off even when Profile.hasCup is true, and it also keeps the
         // title from being highlighted.
         if(UIManager.pThis.moduleProgress.isCupBlocked(nLevelIndex, a) == true)
         {
            mEnabled[a] = false;
         }   
         else
         {
            mEnabled[a] = Profile.hasCup(nLevelIndex, a);
         }      
         
         if(mEnabled[a] == false)
         	bAllOn = false;     
      }
      
      KitUtil.enableRankBars(mEnabled, container, UIManager.pThis.spriteCupSmallOn, UIManager.pThis.spriteCupSmallOff);
       
      if(bAllOn == true)
      {
      	title.color = UIManager.pThis.mColorText7;
         KitUtil.enableEnhancements(title.gameObject, true);
      }
      else
      {
      	title.color = UIManager.pThis.mColorText4;
         KitUtil.enableEnhancements(title.gameObject, false);
      }
   }
   
};
