/*
 * Owns a rule-interface execution engine, an expression context and DesignDataTable, which starts
 * from the sample data. BuildRuleContext resets engine and context, defines interfaces, classes
 * and properties from the table, builds and saves the interface assembly, then fills context
 * objects with the table's values. UpdateContext repeats only that last step, so edits made
 * through UpdateRow reach the context only after it runs. RunJScript evaluates a script against
 * the same context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class RuleManager
    {
        public static RuleManager Manager = null;
        const string _ns = "GALDALOR.Nauticus.Hull.Model";

        public string NameSpace
        {
            get { return _ns; }
        }
        private RuleDataInterfaceExecutionEngine _interfaceExecutionEngine = null;
        private IContext _context = null;

        public DataTable DesignDataTable = RuleInterfaceHelper.CreateDefaultData();


        public RuleManager()
        {
            Init();
        }

        private void Init()
        {
            _context = new GALDALOR.BRIX.Rules.Expressions.Context();
            _interfaceExecutionEngine = new RuleDataInterfaceExecutionEngine();
        }

        public void AddToContext(string name, object obj)
        {
            _context.BindVariable(name, obj);
        }


        public RuleInterface AddInterface(string interfaceName)
        {

            RuleInterfaceManager manager = _interfaceExecutionEngine.DataInterfaceManager;

            RuleInterface ruleInterface = null;
            // An interface already registered is reused, so running the create pass twice does not
            // add a second one; a new one gets interfaceName plus .xml as its second argument, for
            // example ShipData.xml.
            if (manager.HasInterfaceType(interfaceName))
            {
                ruleInterface = GetInterface(interfaceName);
            }
            else
            {
                ruleInterface = manager.CreateInterface(interfaceName, interfaceName + ".xml");
            }

            // The namespace is set on reused and new interfaces alike.
            ruleInterface.Namespace = _ns;
            return ruleInterface;
        }

        public RuleInterface GetInterface(string interfaceName)
        {
            foreach (RuleInterface ruleInterface in this._interfaceExecutionEngine.DataInterfaceManager.Interfaces)
            {
                if (ruleInterface.Name == interfaceName)
                    return ruleInterface;
            }

            return null;
        }

        public RuleInterfaceClass AddInterfaceClass(RuleInterface ruleInterface, string className)
        {
            // The class is named inside this manager's namespace, so MainDim becomes
            // GALDALOR.Nauticus.Hull.Model.MainDim. GetInterfaceClass relies on the same prefix,
            // and each call gets a new GUID.
            string fullTypeName = _ns + "." + className;
            return ruleInterface.CreateInterfaceClass(
                                            fullTypeName /*string nameSpace \ namespace*/,
                                            System.Guid.NewGuid().ToString() /*string typeGUID*/);
        }

        public RuleInterfaceClass GetInterfaceClass(RuleInterface ruleInterface, string className)
        {
            // Uses the same namespace prefix as AddInterfaceClass; returns null when no type has
            // that name or the type is not a class.
            string fullTypeName = _ns + "." + className;
            foreach (KeyValuePair<string, RuleInterfaceType> pair in ruleInterface.Types)
            {
                if (pair.Key == fullTypeName)
                    return pair.Value as RuleInterfaceClass;

            }

            return null;
        }


        public void AddClassProperty(RuleInterfaceClass interfaceClass, string name, string typeString)
        {
            interfaceClass.AddProperty(name, typeString).IsPublic = true;
        }

        public void BuildInterfaces()
        {
            // BuildRuleContext calls this after all classes and properties are defined and before
            // the init pass resolves types by name.
            _interfaceExecutionEngine.BuildDataInterfaces("TestInterface", true);
            _interfaceExecutionEngine.SaveDataInterfaceAssemblyToFile();
        }

        public DynamicObjectAccessor NewOrExistingInterfaceClass(string fullClassName, string objectName)
        {
            Type type = _interfaceExecutionEngine.GetDataInterfaceType(fullClassName);

            object obj = null;
            // An object already bound under objectName is reused, so repeated init passes write
            // into the same instance; otherwise a new instance of the resolved type is created and
            // bound.
            if (_context.HasVariable(objectName))
            {
                obj = _context.GetValue(objectName);
            }
            else
            {
                obj = Activator.CreateInstance(type);
                _context.BindVariable(objectName, obj);
            }

            Type objType = obj.GetType();

            DynamicObjectAccessor accessor = new DynamicObjectAccessor(obj);
            return accessor;
        }


        public static void SetProperty(DynamicObjectAccessor accessor, string attribute, object value)
        {
            accessor.SetPropertyValue<object>(attribute, value);
        }

        public void RunJScript(string script, List<string> nameSpaces, object[] globals)
        {
            // Each global's runtime type is passed in parallel with the globals, so every entry
            // must be non-null.
            Type[] types = new Type[globals.Length];
            for (int i = 0; i < globals.Length; i++)
                types[i] = globals[i].GetType();

            JavaScriptExpression expression = new JavaScriptExpression(nameSpaces, types, globals);
            expression.Parse(script);
            expression.Evaluate(_context);
        }

        public void BuildRuleContext()
        {
            // Init replaces the engine and the context, so variables bound earlier are gone before
            // the table is applied again.
            Init();
            RuleInterfaceHelper.CreateOrInitFromTable(this, DesignDataTable, true);
            BuildInterfaces();
            UpdateContext();
        }

        public void UpdateContext()
        {
            RuleInterfaceHelper.CreateOrInitFromTable(this, DesignDataTable, false);
        }

        public void UpdateRow(DataRow row)
        {

            if (row == null)
                return;

            RuleInterfaceHelper.UpdateRow(DesignDataTable, row);
        }
    }

}
