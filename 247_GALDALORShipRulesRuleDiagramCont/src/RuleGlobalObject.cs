/*
 * Provides Entry as a factory for EnumEntry, a mutable record holding a name, an integer value and
 * a description.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class RuleGlobalObject
    {
        public EnumEntry Entry(string name, int value, string description)
        {
            return new EnumEntry(name, value, description);
        }
    }

    public class EnumEntry
    {
        
        private string _name   = "";
        /// <summary>
        /// The -1 and empty-string initializers are always overwritten, because the only
        /// constructor assigns all three fields.
        /// </summary>
        private int    _value  = -1;
        private string _description = "";

        public string Name 
        {
            get{ return _name;  }
            set {_name = value; }
        }

        public int Value 
        {
            get { return _value; }
            set{_value = value;}
        }
        public string Description 
        {
            get { return _description; }
            set { _description = value; }
        }

        public EnumEntry(string name, int value, string description)
        {
           _name = name;
           _value = value;
           _description = description;
        }  
    }
}
