/*
 * Generates the source text of an interface class file and a matching interface file from a rule
 * interface by filling XML template elements. Generate checks that the context is a
 * SourceCodeGenContext, lets InitializeCodeGenContext create both template elements and three type
 * builders, then walks each type of the rule interface. Class types feed the class and interface
 * builders, and enum types feed the enum builder. The built text is then substituted into the
 * "ManagedTypeDefs" and "EnumDefs" placeholders of both file elements, so enum definitions land in
 * both files. Subclasses supply the text for each property and enum member through three abstract
 * methods, which the Expand helpers call while filling one template element per type.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// A base class which allows generation of source given Xml template resources.
    /// </summary>
    public abstract class InterfaceClassSourceCodeGenerator : InterfaceClassCodeGenerator
    {
        #region Private Fields

        // the xml elements represent the templates with substitutions applied
        // so accumulated element values from the properties can be substituted
        // into parent template elements
        XmlElement _interfaceClassFileElement = null;
        /// <summary>
        /// Holds the interface file template. Like the class file element above, it is replaced on
        /// each Generate call, and subclasses read both through the protected properties.
        /// </summary>
        XmlElement _interfaceFileElement = null;

        /// <summary>
        /// These builders collect generated type text across all types of one rule interface. They
        /// are created in InitializeCodeGenContext and stay null until then, so Build calls on them
        /// fail if that step has not run.
        /// </summary>
        SourceTypeBuilder _classBuilder = null;
        SourceTypeBuilder _interfaceBuilder = null;
        SourceTypeBuilder _enumBuilder = null;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="interfaceManager"></param>
        protected InterfaceClassSourceCodeGenerator(RuleInterfaceManager interfaceManager) : base(interfaceManager) { }

        /// <summary>
        /// Generates an interface class given the rule interface
        /// </summary>
        /// <param name="context"></param>
        /// <param name="ruleInterface"></param>
        public void Generate(CodeGenContext context, RuleInterface ruleInterface)
        {
            // The "as" cast yields null instead of throwing for any other context type. The check
            // below turns that null into a logged error and an ArgumentException naming the
            // "context" parameter.
            SourceCodeGenContext cgContext = context as SourceCodeGenContext;
            
            if (cgContext == null)
            {
                string message = "Context must be a SourceCodeGenContext";
                LogUtility.Error(message, ruleInterface, LogEventTypes.VSIX);

                throw new ArgumentException(message, "context");
            }

            // This must run before the type loop, because it creates the three builders that the
            // class, interface and enum generators append to.
            InitializeCodeGenContext(cgContext, ruleInterface);
            
            // Instantiates fresh template elements, replacing the ones set during initialization,
            // and stamps the current date in the current culture's short date format.
            this._interfaceClassFileElement = cgContext.TemplateHandler.InstantiateTemplateElement("interfaceClassFile");
            cgContext.TemplateHandler.ElementSubstitution(
                this._interfaceClassFileElement, "date", DateTime.Now.ToShortDateString());

            this._interfaceFileElement = cgContext.TemplateHandler.InstantiateTemplateElement("interfaceInterfaceFile");

            // Runs once, before any type is generated.
            InitializeInterface(cgContext, ruleInterface);

            // A type that is neither a RuleInterfaceClass nor a RuleInterfaceEnum produces no
            // output. Each class yields two pieces of text: a class definition and an interface
            // definition.
            foreach (RuleInterfaceType type in ruleInterface.Types.Values)
            {
                if (type is RuleInterfaceClass)
                {
                    RuleInterfaceClass ruleInterfaceClass = type as RuleInterfaceClass;
                    GenerateInterfaceClass(cgContext, ruleInterface, ruleInterfaceClass, this._classBuilder);
                    GenerateInterface(cgContext, ruleInterface, ruleInterfaceClass, this._interfaceBuilder);
                }
                else if (type is RuleInterfaceEnum)
                {
                    RuleInterfaceEnum ruleInterfaceEnum = type as RuleInterfaceEnum;
                    GenerateEnum(cgContext, ruleInterface, ruleInterfaceEnum, this._enumBuilder);
                }
            }

            // The enum builder's text goes into both file elements, so the same enum definitions
            // appear in the class file and in the interface file.
            cgContext.TemplateHandler.ElementSubstitution(this._interfaceClassFileElement, "ManagedTypeDefs", this._classBuilder.Build());            
            cgContext.TemplateHandler.ElementSubstitution(this._interfaceClassFileElement, "EnumDefs", this._enumBuilder.Build());
            
            cgContext.TemplateHandler.ElementSubstitution(this._interfaceFileElement, "ManagedTypeDefs", this._interfaceBuilder.Build());
            cgContext.TemplateHandler.ElementSubstitution(this._interfaceFileElement, "EnumDefs", this._enumBuilder.Build());

            CompleteInterface(cgContext, ruleInterface);
        }

        #endregion

        #region InterfaceClassCodeGenerator abstract support

        /// <summary>
        /// Each factory returns a new SourceTypeBuilder. InitializeCodeGenContext casts the results
        /// with "as", so an override that returns a different builder type would leave the matching
        /// field null.
        /// </summary>
        protected override InterfaceTypeBuilder NewClassBuilder(RuleInterface ruleInterface)
        {            
            return new SourceTypeBuilder();
        }

        protected override InterfaceTypeBuilder NewEnumBuilder(RuleInterface ruleInterface)
        {
            return new SourceTypeBuilder();
        }

        protected override InterfaceTypeBuilder NewInterfaceBuilder(RuleInterface ruleInterface)
        {
            return new SourceTypeBuilder();
        }

        #endregion InterfaceClassCodeGenerator abstract support

        #region Protected properties

        /// <summary>
        /// Returns the current class file element with all substitutions applied so far. It is null
        /// until a context has been initialized.
        /// </summary>
        protected XmlElement InterfaceClassFileElement
        {
            get { return this._interfaceClassFileElement;  }
        }

        protected XmlElement InterfaceFileElement
        {
            get { return this._interfaceFileElement; }
        }

        #endregion

        #region CodeGenBase implementation

        public override CodeGenContext CodeGenContext
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// The cast must succeed for TemplateHandler to be reached; any other context type leaves
        /// cgContext null and the next line throws a NullReferenceException. The method
        /// instantiates both file templates and then creates one builder each for classes,
        /// interfaces and enums.
        /// </summary>
        protected override void InitializeCodeGenContext(CodeGenContext context, RuleInterface ruleInterface)
        {
            SourceCodeGenContext cgContext = context as SourceCodeGenContext;

            this._interfaceClassFileElement = cgContext.TemplateHandler.InstantiateTemplateElement("interfaceClassFile");
            cgContext.TemplateHandler.ElementSubstitution(
                this._interfaceClassFileElement, "date", DateTime.Now.ToShortDateString());

            this._interfaceFileElement = cgContext.TemplateHandler.InstantiateTemplateElement("interfaceInterfaceFile");

            this._classBuilder = NewClassBuilder(ruleInterface) as SourceTypeBuilder;
            this._interfaceBuilder = NewInterfaceBuilder(ruleInterface) as SourceTypeBuilder;
            this._enumBuilder = NewEnumBuilder(ruleInterface) as SourceTypeBuilder;
        }

        protected override void CompleteInterface(CodeGenContext context, RuleInterface ruleInterface)
        {
            // Any SourceCodeGenContext gets through this cast; any other context leaves
            // cgContext null and the next line throws a NullReferenceException.
            SourceCodeGenContext cgContext = context as SourceCodeGenContext;

            // Each Build call turns the text accumulated across all types into one string for its
            // placeholder, so this runs only after every type has been generated.
            cgContext.TemplateHandler.ElementSubstitution(this._interfaceClassFileElement, "ManagedTypeDefs", this._classBuilder.Build());
            cgContext.TemplateHandler.ElementSubstitution(this._interfaceClassFileElement, "EnumDefs", this._enumBuilder.Build());

            cgContext.TemplateHandler.ElementSubstitution(this._interfaceFileElement, "ManagedTypeDefs", this._interfaceBuilder.Build());
            cgContext.TemplateHandler.ElementSubstitution(this._interfaceFileElement, "EnumDefs", this._enumBuilder.Build());
        }

        #endregion

        #region Protected and internal methods

#region Element Expanders

        /// <summary>
        /// Expands the common placeholders of an interface class template element:
        /// type name, description, formatting, properties, base class and interface name.
        /// </summary>
        /// <param name="cgContext"></param>
        /// <param name="ruleInterfaceClass"></param>
        internal protected void ExpandCommonClassElements(SourceCodeGenContext cgContext, RuleInterfaceClass ruleInterfaceClass, StringBuilder classBuilder, XmlElement interfaceClassElement)
        {                        
            // Fills the placeholders of one class template element from the rule class: names,
            // description, indentation, the property block and the inheritance list.
            cgContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "TypeName", ruleInterfaceClass.TypeName);
            cgContext.TemplateHandler.ElementSubstitution(
                interfaceClassElement, "InterfaceDescription", ruleInterfaceClass.Description);

            // The context's ClassIndentString is the base indentation from which the t1 to t3
            // indent levels are derived.
            ExpandFormattingElements(cgContext, cgContext.ClassIndentString, interfaceClassElement);
            
            // The subclass renders each property into propBuilder in the order of
            // Properties.Values, and the result is inserted as one block. A class with no
            // properties gets an empty string.
            StringBuilder propBuilder = new StringBuilder();
            foreach (Vardec prop in ruleInterfaceClass.Properties.Values)
            {
                GenerateInterfaceClassProperty(cgContext, ruleInterfaceClass, prop, propBuilder);
            }

            cgContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "PublicProperties", propBuilder.ToString());            

            // For example, base class "RuleBase" gives " : RuleBase, ", and a null or empty base
            // class gives " : ".
            string baseClass = ruleInterfaceClass.BaseClass;
            if (!String.IsNullOrEmpty(baseClass))
                cgContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "BaseClass", 
                    String.Format(" : {0}, ", baseClass));
            else
                cgContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "BaseClass", " : ");

            cgContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "InterfaceName", ruleInterfaceClass.InterfaceTypeName);              
        }

        internal protected void ExpandCommonInterfaceElements(SourceCodeGenContext cgContext, 
                RuleInterfaceClass ruleInterfaceClass, StringBuilder classBuilder, XmlElement interfaceElement)
        {            
            // Fills one interface template element. Its properties come from
            // GenerateInterfaceProperty rather than the class property generator.
            cgContext.TemplateHandler.ElementSubstitution(interfaceElement, "InterfaceName", ruleInterfaceClass.InterfaceTypeName);
            cgContext.TemplateHandler.ElementSubstitution(interfaceElement, "InterfaceDescription", ruleInterfaceClass.Description);

            ExpandFormattingElements(cgContext, cgContext.ClassIndentString, interfaceElement);          

            StringBuilder propBuilder = new StringBuilder();
            foreach (Vardec prop in ruleInterfaceClass.Properties.Values)
            {
                GenerateInterfaceProperty(cgContext, prop, propBuilder);                
            }

            cgContext.TemplateHandler.ElementSubstitution(interfaceElement, "InterfaceProperties", propBuilder.ToString());

            // For example, base class "RuleBase" gives " : IRuleBase ". With a null or empty base
            // class, the BaseInterface placeholder is not substituted here.
            string baseClass = ruleInterfaceClass.BaseClass;
            if (!String.IsNullOrEmpty(baseClass))
                cgContext.TemplateHandler.ElementSubstitution(interfaceElement, "BaseInterface",
                    String.Format(" : I{0} ", baseClass));
        }

        internal protected void ExpandCommonEnumElements(SourceCodeGenContext cgContext,
                RuleInterfaceEnum interfaceEnum, StringBuilder enumBuilder, XmlElement enumElement)
        {
            cgContext.TemplateHandler.ElementSubstitution(enumElement, "TypeName", interfaceEnum.TypeName);
            cgContext.TemplateHandler.ElementSubstitution(
                enumElement, "EnumDescription", interfaceEnum.Description);

            ExpandFormattingElements(cgContext, cgContext.ClassIndentString, enumElement);

            StringBuilder memberBuilder = new StringBuilder();
            // Members are emitted in the order of Symbols, and each symbol's integer value is
            // looked up in EnumValues by the same key.
            foreach (string key in interfaceEnum.Symbols)
            {
                int value = interfaceEnum.EnumValues[key];
                GenerateEnumMember(cgContext, interfaceEnum, key, value, memberBuilder);
            }

            cgContext.TemplateHandler.ElementSubstitution(enumElement, "EnumMembers", memberBuilder.ToString());
        }

        internal protected void ExpandCommonInterfacePropertyElements(
            SourceCodeGenContext cgContext, Vardec prop,
            StringBuilder propBuilder, XmlElement propElement)
        {
            // Expands the indentation and line-break placeholders of one property element before
            // its description and name are filled in.
            ExpandFormattingElements(cgContext, cgContext.ClassIndentString, propElement);

            // newlines in the comment are kept, each continued as a new documentation comment line
            string sReplaceLF = char.ConvertFromUtf32(10);
            string sReplaceCR = char.ConvertFromUtf32(13);
            
            // For example, the comment "First\r\nSecond" first loses its CR, giving
            // "First\nSecond", and then becomes "First\r\n\t///Second". A null Comment makes the
            // Replace call throw.
            string propDesc = prop.Comment.Replace(sReplaceCR, "");
            propDesc = propDesc.Replace(sReplaceLF, "\r\n\t///");

            cgContext.TemplateHandler.ElementSubstitution(propElement, "PropertyDescription", propDesc);
            cgContext.TemplateHandler.ElementSubstitution(propElement, "VarName", prop.VarName);

            // 'r' is expanded to a carriage return for formatting by the templates
            cgContext.TemplateHandler.ElementSubstitution(propElement, "r", "\r\n");
        }

        #region Protected steps
        
        /// <summary>
        /// Derives three indent levels from baseIndent by appending tabs. For example, baseIndent
        /// "\t" gives t1 = "\t", t2 = "\t\t" and t3 = "\t\t\t". The method depends only on its
        /// arguments.
        /// </summary>
        protected static void ExpandFormattingElements(SourceCodeGenContext cgContext, string baseIndent, XmlElement docElement)
        {
            string t2 = baseIndent + "\t";
            string t3 = t2 + "\t";

            cgContext.TemplateHandler.ElementSubstitution(docElement, "t1", baseIndent);
            cgContext.TemplateHandler.ElementSubstitution(docElement, "t2", t2);
            cgContext.TemplateHandler.ElementSubstitution(docElement, "t3", t3);

            // 'r' is expanded to a carriage return for formatting by the templates
            cgContext.TemplateHandler.ElementSubstitution(docElement, "r", "\r\n");
        }

        #endregion

        #endregion

        #endregion Protected and internal methods

        #region abstract methods

        /// <summary>
        /// Called once for each property of a class while its class element is expanded, and
        /// appends that property's class text to propBuilder.
        /// </summary>
        protected abstract void GenerateInterfaceClassProperty(CodeGenContext cgContext,
                RuleInterfaceClass ruleInterfaceClass, Vardec prop, StringBuilder propBuilder);

        /// <summary>
        /// Called once for each property of a class while its interface element is expanded, and
        /// appends the interface member text to propBuilder.
        /// </summary>
        protected abstract void GenerateInterfaceProperty(CodeGenContext cgContext,
                Vardec prop, StringBuilder propBuilder);

        /// <summary>
        /// Called once for each enum symbol, with the symbol and its integer value, and appends the
        /// member text to memberBuilder.
        /// </summary>
        protected abstract void GenerateEnumMember(CodeGenContext cgContext,
                RuleInterfaceEnum ruleInterfaceEnum, string key, int value,
                StringBuilder memberBuilder);

        #endregion abstract methods
    }
}
