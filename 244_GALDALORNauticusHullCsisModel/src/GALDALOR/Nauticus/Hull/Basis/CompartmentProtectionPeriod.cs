/*
 * Lists the coating and corrosion protection period choices and converts between list indexes,
 * rule codes and display text. Indexes and rule codes are offset: RuleCodeFromIndex never produces
 * code 1 or code 3, and IndexFromType undoes that shift. The ShortText overloads label a type
 * either directly or after mapping an index. DataSource and DataSourceNewer build fixed lists of
 * code and label pairs, and the second has one more entry.
 */
namespace GALDALOR.Nauticus.Hull.Basis
{
  /// <summary>
  /// Code and label pair used as the items of both lists built below.
  /// </summary>
  public class CompartmentProtectionPeriodTypeEntry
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
    public CompartmentProtectionPeriodTypeEntry( int ruleCode, string displayString )
    {
      _ruleCode = ruleCode;
      _displayString = displayString;
    }
  }
  public class CompartmentProtectionPeriod
	{
    public CompartmentProtectionPeriod()
		{
		}
    public static int Count
    {
      // Six indexes, 0 to 5, which RuleCodeFromIndex turns into codes 0, 2, 4, 5, 6 and 7.
      get { return 6; }
    }
    
    public static CompartmentProtectionPeriodTypeEnum TypeFromIndex(int iIndex)
    {
      return (CompartmentProtectionPeriodTypeEnum)(RuleCodeFromIndex(iIndex));
    }
    
    // Map Rule Code for CompartmentProtectionPeriod in MARCAD to index -----------------
    public static int RuleCodeFromIndex(int iIndex)
    {
      // Index 1 is the only value in this range and becomes 2; index 0 and negatives fall through
      // to the last return unchanged.
      if( ( iIndex > 0 ) && ( iIndex < 2 ) ) return (iIndex + 1);
      // From index 2 up the shift is 2, so index 2 gives 4 and index 5 gives 7.
      if( ( iIndex > 1 ) ) return (iIndex + 2);
      
      return iIndex;
    }
    
    public static int IndexFromType(int dRuleCode)
    {
      // Takes a rule code, not an index, unlike ShortText(int), which takes an index.
      return IndexFromType((CompartmentProtectionPeriodTypeEnum)dRuleCode);
    }
   
    /// <summary>
    /// Removes the offsets that RuleCodeFromIndex applies to an index, so for
    /// example code 2 returns 1.
    /// </summary>
    public static int IndexFromType(CompartmentProtectionPeriodTypeEnum type)
    {
      var iRuleCode = (int)type;

      // Codes 1 and 2 both land here, so code 1, which RuleCodeFromIndex never produces, also
      // reads back as index 0.
      if( ( iRuleCode > 0 ) && ( iRuleCode < 3 ) ) return (iRuleCode - 1);
      // Code 3 likewise reads back as index 1, the same as code 2; code 4 gives 2 and code 7 gives
      // 5.
      if( ( iRuleCode > 2 ) ) return (iRuleCode - 2);

      return iRuleCode;
    }
    
    
    public static string ShortText( CompartmentProtectionPeriodTypeEnum type )
    {
      // Types without a case return a single space.
      string returnValue = " ";
      
      switch( type )
      {
        case CompartmentProtectionPeriodTypeEnum.Uncoated:  returnValue = "Uncoated"; break;
        case CompartmentProtectionPeriodTypeEnum.FiveYears: returnValue = "Effective corr prot: Design life - 5 yrs (CN 30.7 Oct 2008 default)"; break;
        case CompartmentProtectionPeriodTypeEnum.TenYears:  returnValue = "Coating life: 10 years (15 years effective protection)"; break;
        case CompartmentProtectionPeriodTypeEnum.TventyYears:  returnValue = "Coating life: 20 years (25 years effective protection)"; break;
        case CompartmentProtectionPeriodTypeEnum.ThirtyYears:  returnValue = "Coating life: 30 years (35 years effective protection)"; break;
        case CompartmentProtectionPeriodTypeEnum.User:  returnValue = "User specified"; break;
      }
      
      return returnValue;
    }
    
    public static string ShortText( int iIndex )
    {
      // The argument is a list index that is mapped to a code before the switch, so ShortText(1)
      // labels the type whose value is 2.
      return ShortText((CompartmentProtectionPeriodTypeEnum)RuleCodeFromIndex(iIndex));
    }

    public static System.Collections.ArrayList DataSource
    {
      get
      {
        // Five entries in fixed order, with FiveYears left out; each RuleCode is the enum value,
        // not a list index.
        var list = new System.Collections.ArrayList() 
        {
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.Uncoated), ShortText(CompartmentProtectionPeriodTypeEnum.Uncoated)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.TenYears), ShortText(CompartmentProtectionPeriodTypeEnum.TenYears)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.TventyYears), ShortText(CompartmentProtectionPeriodTypeEnum.TventyYears)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.ThirtyYears), ShortText(CompartmentProtectionPeriodTypeEnum.ThirtyYears)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.User), ShortText(CompartmentProtectionPeriodTypeEnum.User)),
        };

        return list;
      }
    }
    
    public static System.Collections.ArrayList DataSourceNewer
    {
      get
      {
        // Same as DataSource but with FiveYears placed second, giving six entries.
        var list = new System.Collections.ArrayList
        {
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.Uncoated), ShortText(CompartmentProtectionPeriodTypeEnum.Uncoated)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.FiveYears), ShortText(CompartmentProtectionPeriodTypeEnum.FiveYears)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.TenYears), ShortText(CompartmentProtectionPeriodTypeEnum.TenYears)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.TventyYears), ShortText(CompartmentProtectionPeriodTypeEnum.TventyYears)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.ThirtyYears), ShortText(CompartmentProtectionPeriodTypeEnum.ThirtyYears)),
          new CompartmentProtectionPeriodTypeEntry(((int)CompartmentProtectionPeriodTypeEnum.User), ShortText(CompartmentProtectionPeriodTypeEnum.User)),
        };

        return list;
      }
    }
	}
}
