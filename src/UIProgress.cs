/// <summary>
/// Shows the cup grid for each level. initialize hands every UIProgressLevel its index and the cup
/// prefab, and updateUI forwards to each row before the base update. It also keeps one blocked cup,
/// a level and car pair that the rows read through isCupBlocked and draw as off even if the profile
/// has that cup.
/// </summary>
public class UIProgress : UIBaseModule
{
   public UnityEngine.GameObject      prefabCup;
   public UnityEngine.RectTransform   toScale;
   public UnityEngine.RectTransform   toActivate;
   public UIProgressLevel[]           progressLevels;
   	
   private int                        nCupBlockedIndexLevel;
   private int                        nCupBlockedIndexCar;
   
   
   /// <summary>
   /// Takes the position from the level row's child cup, then sets sign_ to -1 for levels 0, 1, 4,
   /// 5 and 8 and to 1 for any other level, so level 2 gives 1.
   /// </summary>
   public UnityEngine.Vector3 getCupPosition (int index_level_, int index_car_, ref int sign_)
   {
      UnityEngine.Vector3 v3 = progressLevels[index_level_].getCupPosition(index_car_);
      
      if(index_level_ == 0 ||
         index_level_ == 1 ||
         index_level_ == 4 ||
         index_level_ == 5 ||
         index_level_ == 8)
      {
         sign_ = -1;
      }
      else
      {
         sign_ = 1;
      }
      
      return v3;
   }
   
         
   /////////////////////////
   // Common overrides  
      
   
   public override void initialize ()
   {
      int i = progressLevels.Length;
      for(int a=0; a<i; a++)
         progressLevels[a].initialize(a, prefabCup);

      // Both fields at -1 is the state that noCupBlocked tests for, and calling setCupBlocked(-1,
      // -1) restores it.
      nCupBlockedIndexLevel = -1;   
      nCupBlockedIndexCar = -1;

      toScale.localScale = new UnityEngine.Vector3(UIDefines.fScaleProgress, UIDefines.fScaleProgress, 1.0f);
   }
   
   
   public bool isCupBlocked (int level_, int car_)
   {
      return nCupBlockedIndexLevel == level_ && nCupBlockedIndexCar == car_;
   }

   
   public bool noCupBlocked ()
   {
      return nCupBlockedIndexLevel == -1 && nCupBlockedIndexCar == -1;
   }
   
   
   public void setCupBlocked (int level_, int car_)
   {
      nCupBlockedIndexLevel = level_;
      nCupBlockedIndexCar = car_;
   }
   
   
   public override void updateUI ()
   {
      for(int a=0; a<progressLevels.Length; a++)
         progressLevels[a].updateUI();
         
      base.updateUI();
         
   }
   
   
   public override void show (bool show_)
   {
      if(show_)
      {
         toActivate.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
      }   
      
      base.show(show_);
   }
   
};
