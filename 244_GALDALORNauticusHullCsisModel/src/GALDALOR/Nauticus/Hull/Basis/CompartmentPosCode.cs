/*
 * Translates between positions in a 16-entry list of compartment position codes and the rule codes
 * they stand for, and gives each code a display label. RuleCodeFromIndex holds the only table.
 * TypeFromIndex casts its result, IndexFromType finds an index by scanning that table from the
 * start, and ShortText(int) goes from index to code to label. Unlike the other lists here, the
 * codes are neither contiguous nor in index order.
 */
using System;

namespace GALDALOR.Nauticus.Hull.Basis
{
	public class CompartmentPosCode
	{
		public CompartmentPosCode()
		{
		}
    public static int Count
    {
      // IndexFromType scans indexes 0 to 15, so an index added to RuleCodeFromIndex is only found
      // in reverse if this number grows too.
      get { return 16; }
    }
    
    public static CompartmentPosCodeEnum TypeFromIndex(int iIndex)
    {
      return (CompartmentPosCodeEnum)(RuleCodeFromIndex(iIndex));
    }
    
    // Map Rule Code for Pos Code in MARCAD to index -----------------
    public static int RuleCodeFromIndex(int iIndex)
    {
      // Any index outside 0 to 15, including negatives, falls through the switch and returns 0,
      // the same code as index 0.
      int returnValue = 0;
      
      switch( iIndex )
      {
        case 0: 
          returnValue = 0; break;

        case 1: 
          returnValue = 1; break;

        case 2: 
          returnValue = 2; break;

        case 3: 
          returnValue = 4; break;

        case 4: 
          returnValue = 13; break;

        case 5: 
          returnValue = 12; break;

        case 6: 
          returnValue = 5; break;

        case 7: 
          returnValue = 6; break;

        case 8: 
          returnValue = 7; break;

        case 9: 
          returnValue = 14; break;

        case 10: 
          returnValue = 15; break;

        case 11: 
          // Indexes 11 and 12 both give code 16, so IndexFromType for 16 stops at 11 and never
          // returns 12.
          returnValue = 16; break;

        case 12: 
          returnValue = 16; break;

        case 13: 
          returnValue = 100; break;

        case 14: 
          returnValue = 11; break;

        case 15: 
          returnValue = 104; break;
      }
    
      return returnValue;
    }
    
    public static int IndexFromRuleCode(int dRuleCode)
    {
      // Takes a rule code, not an index: code 104 gives index 15, and a code that no index
      // produces, such as 3, gives -1.
      return IndexFromType((CompartmentPosCodeEnum)dRuleCode);
    }
   
    public static int IndexFromType(CompartmentPosCodeEnum type)
    {
      for( int i = 0; i < Count; i++ )
      {
        if( TypeFromIndex(i) == type )
        {
          return i;
        }
      }
      
      return -1;
    }
    
    public static string ShortText( CompartmentPosCodeEnum type )
    {
      // Types with no case below return this label.
      string returnValue = "Undefined";
      
      switch( type )
      {
        case CompartmentPosCodeEnum.CentreTank:  returnValue = "Centre tank"; break;
        case CompartmentPosCodeEnum.WingTank:    returnValue = "Wing tank"; break;
        case CompartmentPosCodeEnum.DBTank:    returnValue = "Double bottom tank"; break;
        case CompartmentPosCodeEnum.HopperTank:  returnValue = "Hopper tank"; break;
        case CompartmentPosCodeEnum.TopWingTank:  returnValue = "Top wing tank"; break;
        case CompartmentPosCodeEnum.PeakTank:    returnValue = "Peak tank"; break;
        case CompartmentPosCodeEnum.OtherTank:    returnValue = "Other tanks"; break;
        case CompartmentPosCodeEnum.DBDSTank:    returnValue = "Double bottom & side tank"; break;
        case CompartmentPosCodeEnum.DSTank:    returnValue = "Double side tank"; break;
        case CompartmentPosCodeEnum.LStoolTankLbhd:    returnValue = "Lower stool, long bhd"; break;
        case CompartmentPosCodeEnum.UStoolTankLbhd:    returnValue = "Upper stool, long bhd"; break;
        case CompartmentPosCodeEnum.LStoolTankTbhd:    returnValue = "Lower stool, trans bhd"; break;
        case CompartmentPosCodeEnum.UStoolTankTbhd:    returnValue = "Upper stool, trv bhd"; break;
        case CompartmentPosCodeEnum.VoidSpace:    returnValue = "Void space"; break;
        case CompartmentPosCodeEnum.PipeTunnel:    returnValue = "Pipe tunnel"; break;

      }
      
      return returnValue;
    }
    
    public static string ShortText( int iIndex )
    {
      return ShortText(TypeFromIndex(iIndex));
    }
	}
}
