/*
 * Describes the thirty compartment types: how a list index maps to a rule code, how a code maps
 * back, the label for each type, and two ways to list them. Indexes 0 to 23 equal their codes and
 * indexes 24 to 29 stand for codes 100 to 105, so RuleCodeFromIndex applies that offset and
 * IndexFromType undoes it. DataSource walks every index through TypeFromIndex and ShortText.
 * DataSourceFilter is a fixed list headed by an "<all>" entry. The entry classes pair a rule code
 * with its text.
 */
namespace GALDALOR.Nauticus.Hull.Basis
{
  /// <summary>
  /// Code and label pair that DataSource and DataSourceFilter put into their lists.
  /// </summary>
  public class CompartmentTypeEntry
  {
    private int _ruleCode;
    public int RuleCode
    {
      get { return _ruleCode; }
      set { _ruleCode = value; }
    }
    private string _displayString;
    public string DisplayString
    {
      get { return _displayString; }
      set { _displayString = value; }
    }
    public CompartmentTypeEntry( int ruleCode, string displayString )
    {
      _ruleCode = ruleCode;
      _displayString = displayString;
    }
  }
	public class CompartmentType
	{
    /// <summary>
    /// Aliases of two enum members, so callers can write CompartmentType.HoldArea; being const,
    /// their values are copied into callers at compile time.
    /// </summary>
    public const CompartmentTypeEnum WeatherDeckArea = CompartmentTypeEnum.WeatherDeckArea;
    public const CompartmentTypeEnum HoldArea = CompartmentTypeEnum.HoldArea;

    public CompartmentType()
		{
		}

    public static int Count
    {
      // Covers indexes 0 to 29: 24 direct codes plus six codes from 100 upward; DataSource makes
      // exactly this many entries.
      get { return 30; }
    }
    
    public static CompartmentTypeEnum TypeFromIndex(int iIndex)
    {
      // Casts the mapped code, so TypeFromIndex(25) is the type whose value is 101.
      return (CompartmentTypeEnum)(RuleCodeFromIndex(iIndex));
    }
    
		// Map Rule Code for Compartment Type in MARCAD to index -----------------
    public static int RuleCodeFromIndex(int iIndex)
    {
			// Index 24 becomes 100 and index 29 becomes 105; indexes from 30 on keep going, so 30
			// gives 106, beyond Count.
			if( iIndex >= 24 )
			{
				return iIndex + 100 - 24;
			}
      // Indexes below 24, negatives included, are returned unchanged.
      return iIndex;
    }
    
    public static int IndexFromType(int dRuleCode)
    {
      // Takes a rule code and casts it; index and code only differ from code 100 up.
      return IndexFromType((CompartmentTypeEnum)dRuleCode);
    }
   
    public static int IndexFromType(CompartmentTypeEnum type)
    {
			int iTypeInt = (int)type;

			// Reverses the offset: code 100 gives index 24 and code 105 gives 29.
			if( iTypeInt >= 100 )
			{
				return 24 + iTypeInt - 100;
			}

			// Codes 24 to 99 are returned as they are, so they come back as indexes that
			// RuleCodeFromIndex would map to 100 and above; code 24 gives index 24, which maps
			// forward to 100.
			return ((int)type);
    }
    
    
    public static string ShortText( CompartmentTypeEnum type )
    {
      // Types without a case here keep this label.
      string returnValue = "Undefined";
      
      switch( type )
      {
        case CompartmentTypeEnum.CentreTank:  returnValue = "Centre tank"; break;
        case CompartmentTypeEnum.WingTank:    returnValue = "Wing tank"; break;
        case CompartmentTypeEnum.CargoTank:   returnValue = "Cargo tank"; break;
        case CompartmentTypeEnum.DBTank:      returnValue = "Double bottom tank"; break;
        case CompartmentTypeEnum.HopperTank:  returnValue = "Hopper tank"; break;
        case CompartmentTypeEnum.TopWingTank: returnValue = "Top wing tank"; break;
        case CompartmentTypeEnum.PeakTank:    returnValue = "Peak tank"; break;

        case CompartmentTypeEnum.CargoHold:           returnValue = "Dry cargo hold"; break;
        case CompartmentTypeEnum.BulkCargoHold:       returnValue = "Bulk cargo hold"; break;
        case CompartmentTypeEnum.BulkCargoLiquidHold: returnValue = "Bulk cargo & liquids"; break;
        case CompartmentTypeEnum.OtherTank: returnValue = "Other tanks"; break;
        case CompartmentTypeEnum.DBDSTank: returnValue = "Double bottom & side tank"; break;
        case CompartmentTypeEnum.DSTank:   returnValue = "Double side tank"; break;
        case CompartmentTypeEnum.LStoolTankLbhd:  returnValue = "Lower stool tank, Lbhd"; break;
        case CompartmentTypeEnum.UStoolTankLbhd:  returnValue = "Upper stool tank, Lbhd"; break;
        case CompartmentTypeEnum.LStoolTankTbhd:  returnValue = "Lower stool tank, Tbhd"; break;
        case CompartmentTypeEnum.UStoolTankTbhd:  returnValue = "Upper stool tank, Tbhd"; break;
        case CompartmentTypeEnum.BulcCargoWBHold: returnValue = "Bulk & ballast hold"; break;

        case CompartmentTypeEnum.FuelOilTank:    returnValue = "Fuel oil tank"; break;
        case CompartmentTypeEnum.HeavyFuelOilTank: returnValue = "Heavy fuel oil tank"; break;
        case CompartmentTypeEnum.FreshWaterTank: returnValue = "Fresh water tank"; break;
        case CompartmentTypeEnum.LubeOilTank:    returnValue = "Lube oil tank"; break;
        case CompartmentTypeEnum.DeepTank:       returnValue = "Deep tank"; break;


        case CompartmentTypeEnum.VoidSpace:    returnValue = "Void space"; break;
        case CompartmentTypeEnum.DrySpace:       returnValue = "Dry space"; break;
        case CompartmentTypeEnum.Cofferdam:       returnValue = "Cofferdam"; break;
        case CompartmentTypeEnum.PeakDry:       returnValue = "Peak dry"; break;
        case CompartmentTypeEnum.PipeTunnel:       returnValue = "Pipe Tunnel"; break;
        case CompartmentTypeEnum.MachinerySpace:       returnValue = "Machinery space"; break;
      }
      
      return returnValue;
    }
    
    public static string ShortText( int iIndex )
    {
      // Maps the index first, so ShortText(24) labels code 100, not code 24.
      return ShortText((CompartmentTypeEnum)RuleCodeFromIndex(iIndex));
    }

    public static System.Collections.ArrayList DataSource
    {
      get
      {
        // Walks indexes 0 to Count - 1, so entries come in index order with codes 0 to 23 and then
        // 100 to 105; codes with no case in ShortText show "Undefined".
        var ds = new System.Collections.ArrayList();
        
        for( int i = 0; i < Count; i++ )
        {
          // Each entry's RuleCode comes from TypeFromIndex, so index 26 yields RuleCode 102 with
          // the label ShortText(26) gives for that code.
          var entry = new CompartmentTypeEntry(((int)TypeFromIndex(i)), ShortText(i));
          
          ds.Add( entry );
        }

        return ds;
      }
    }

    public static System.Collections.ArrayList DataSourceFilter
    {
      get
      {
        // The first entry uses code 0 with the label "<all>", then each listed type follows with
        // its enum value as RuleCode and its ShortText label, in the order written here and
        // independent of Count and RuleCodeFromIndex. MachinerySpace has a label in ShortText but
        // no entry in this list.
        var list = new System.Collections.ArrayList()
        {
          new CompartmentTypeEntry(0,"<all>"),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.CentreTank, ShortText(CompartmentTypeEnum.CentreTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.WingTank, ShortText(CompartmentTypeEnum.WingTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.CargoTank, ShortText(CompartmentTypeEnum.CargoTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.DBTank, ShortText(CompartmentTypeEnum.DBTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.HopperTank, ShortText(CompartmentTypeEnum.HopperTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.TopWingTank, ShortText(CompartmentTypeEnum.TopWingTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.PeakTank, ShortText(CompartmentTypeEnum.PeakTank)),

          new CompartmentTypeEntry((int)CompartmentTypeEnum.CargoHold, ShortText(CompartmentTypeEnum.CargoHold)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.BulkCargoHold, ShortText(CompartmentTypeEnum.BulkCargoHold)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.BulkCargoLiquidHold, ShortText(CompartmentTypeEnum.BulkCargoLiquidHold)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.OtherTank, ShortText(CompartmentTypeEnum.OtherTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.DBDSTank, ShortText(CompartmentTypeEnum.DBDSTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.DSTank, ShortText(CompartmentTypeEnum.DSTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.LStoolTankLbhd, ShortText(CompartmentTypeEnum.LStoolTankLbhd)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.UStoolTankLbhd, ShortText(CompartmentTypeEnum.UStoolTankLbhd)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.LStoolTankTbhd, ShortText(CompartmentTypeEnum.LStoolTankTbhd)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.UStoolTankTbhd, ShortText(CompartmentTypeEnum.UStoolTankTbhd)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.BulcCargoWBHold, ShortText(CompartmentTypeEnum.BulcCargoWBHold)),

          new CompartmentTypeEntry((int)CompartmentTypeEnum.FuelOilTank, ShortText(CompartmentTypeEnum.FuelOilTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.HeavyFuelOilTank, ShortText(CompartmentTypeEnum.HeavyFuelOilTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.FreshWaterTank, ShortText(CompartmentTypeEnum.FreshWaterTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.LubeOilTank, ShortText(CompartmentTypeEnum.LubeOilTank)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.DeepTank, ShortText(CompartmentTypeEnum.DeepTank)),
          
          
          new CompartmentTypeEntry((int)CompartmentTypeEnum.VoidSpace, ShortText(CompartmentTypeEnum.VoidSpace)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.DrySpace, ShortText(CompartmentTypeEnum.DrySpace)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.Cofferdam, ShortText(CompartmentTypeEnum.Cofferdam)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.PeakDry, ShortText(CompartmentTypeEnum.PeakDry)),
          new CompartmentTypeEntry((int)CompartmentTypeEnum.PipeTunnel, ShortText(CompartmentTypeEnum.PipeTunnel))
        };
        
        return list;
      }
    }
	}
  /// <summary>
  /// Same code and label pair shape as CompartmentTypeEntry, declared as a separate type.
  /// </summary>
  public class CSRCompartmentTypeEntry
  {
    private int _ruleCode;
    public int RuleCode
    {
      get { return _ruleCode; }
      set { _ruleCode = value; }
    }
    private string _displayString;
    public string DisplayString
    {
      get { return _displayString; }
      set { _displayString = value; }
    }
    public CSRCompartmentTypeEntry( int ruleCode, string displayString )
    {
      _ruleCode = ruleCode;
      _displayString = displayString;
    }
  }
}
