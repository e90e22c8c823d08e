/*
 * Maps the three compartment environment choices between list positions, rule codes and display
 * text, and builds a list of code and text pairs from them. Index and rule code are the same
 * number here, so TypeFromIndex, IndexFromType and the two ShortText overloads are casts around
 * one switch. DataSource walks indexes 0 to Count - 1 through TypeFromIndex and ShortText.
 */
namespace GALDALOR.Nauticus.Hull.Basis
{
  /// <summary>
  /// Holds one rule code with its display text; DataSource fills its list with these.
  /// </summary>
  public class CompartmentEnvironmentTypeEntry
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
    public CompartmentEnvironmentTypeEntry( int ruleCode, string displayString )
    {
      _ruleCode = ruleCode;
      _displayString = displayString;
    }
  }
  public class CompartmentEnvironment
	{
    public CompartmentEnvironment()
		{
		}
    public static int Count
    {
      // Sets how many entries DataSource makes: indexes 0, 1 and 2.
      get { return 3; }
    }
    
    public static CompartmentEnvironmentTypeEnum TypeFromIndex(int iIndex)
    {
      return (CompartmentEnvironmentTypeEnum)(RuleCodeFromIndex(iIndex));
    }
    
    // Map Rule Code for CompartmentEnvironment in MARCAD to index -----------------
    public static int RuleCodeFromIndex(int iIndex)
    {
      // The mapping is the identity, so index 2 gives rule code 2.
      return iIndex;
    }
    
    public static int IndexFromType(int dRuleCode)
    {
      return IndexFromType((CompartmentEnvironmentTypeEnum)dRuleCode);
    }
   
    public static int IndexFromType(CompartmentEnvironmentTypeEnum type)
    {
      return ((int)type);
    }
    
    
    public static string ShortText( CompartmentEnvironmentTypeEnum type )
    {
      // A value outside the three cases, such as a cast from 7, returns this single space.
      string returnValue = " ";
      
      switch( type )
      {
        case CompartmentEnvironmentTypeEnum.Corrosive:  returnValue = "Corrosive (ballast or sour crude oil)"; break;
        case CompartmentEnvironmentTypeEnum.NonCorrosive: returnValue = "Non-corrosive (sweet crude oil, dry cargo, fuel oil or void space)"; break;
        case CompartmentEnvironmentTypeEnum.Mixed:      returnValue = "Mixed"; break;
      }
      
      return returnValue;
    }
    
    public static string ShortText( int iIndex )
    {
      return ShortText((CompartmentEnvironmentTypeEnum)iIndex);
    }
    
    public static System.Collections.ArrayList DataSource
    {
      get
      {
        System.Collections.ArrayList ds = new System.Collections.ArrayList();
        
        for( int i = 0; i < Count; i++ )
        {
          CompartmentEnvironmentTypeEntry entry = new CompartmentEnvironmentTypeEntry(((int)TypeFromIndex(i)), ShortText(i));
          
          ds.Add( entry );
        }
        return ds;
      }
    }
	}
}
