/*
 * Abstract base for the class, interface and enum builders that generators create. It holds only
 * an interface type and an interface manager, both null until set through internal setters.
 */
namespace GALDALOR.BRIX.Rules.Design
{
    public abstract class InterfaceTypeBuilder
    {
        private RuleInterfaceType _ruleInterfaceType = null;
        private RuleInterfaceManager _interfaceManager = null;

        protected InterfaceTypeBuilder() {}

        internal RuleInterfaceType InterfaceType
        {
            get { return _ruleInterfaceType; }
            set { _ruleInterfaceType = value; }
        }
        
        internal RuleInterfaceManager InterfaceManager
        {
            get { return _interfaceManager; }
            set { _interfaceManager = value; }
        }

    }
}
