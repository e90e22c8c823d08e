/*
 * Holds the settings and type mappings used when generating C++ source for rule interfaces.
 * Construction loads an XML template embedded in this class's assembly into TemplateHandler.
 * NewPropElement later picks a property template from it based on the property's type. Setting
 * Namespace also stores its "::" form, ClassIndentString derives tab indentation from namespace
 * depth, and GetTypeId and GetUnmanagedTypeId map rule type names to managed and unmanaged C++
 * spellings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Design
{
    public class InterfaceCodeGenContextCpp : SourceCodeGenContext
    {
        private string               _extDataTypeIncludeFile;
        private TextWriter              _utilityWriter;
        private List<string>         _includeFiles;
        private string               _unmanagedNamespace = "GALDALORUnmanaged";
        /// <summary>
        /// Default used until Namespace is set; the setter replaces it with the converted form.
        /// </summary>
        private string               _cppNamespace = "::";
        private string               _classIndentString = "";
        private bool                 _mustComputeIndentString = true;
        private string               _transformerFileName = "";
        private RuleInterfaceManager _interfaceManager;

        public InterfaceCodeGenContextCpp(RuleInterfaceManager interfaceManager)
        {
            _interfaceManager = interfaceManager;
            _includeFiles = new List<string>();

            // Looked up by this full manifest resource name in the assembly that contains this
            // class.
            const string sEmbeddedResource = "GALDALOR.BRIX.Rules.Design.InterfaceCodeGeneration.Cpp.CppTemplate.xml";

            Assembly assembly = Assembly.GetExecutingAssembly();
            TemplateHandler.LoadEmbeddedXMLTemplate(sEmbeddedResource, assembly);
        }

        public RuleInterfaceManager InterfaceManager
        {
            get { return _interfaceManager; }
        }

        public string ExtDataTypeHeaderFile
        {
            get { return _extDataTypeIncludeFile; }
            set { _extDataTypeIncludeFile = value; }
        }

        public override string Namespace
        {
            get { return base.Namespace; }
            set
            {
                base.Namespace = value;
                string ns = value;
                // Dots become the C++ scope operator, so "Rules.Data" is stored as "Rules::Data".
                // The dotted form stays in base.Namespace.
                _cppNamespace = ns.Replace(".", "::");
            }
        }
        public string NamespaceCpp
        {
            get { return _cppNamespace; }
        }

        public string TransformerFileName
        {
            get { return _transformerFileName; }
            internal set { _transformerFileName = value; }
        }

        internal override CodeGenType GetCodeGenType(string typeName)
        {
            return new CodeGenTypeCpp(typeName);
        }

        public override string GetTypeId(string typeName)
        {
            string sTypeName = "";

            string sVarName;
            int rank;
            // Only the parsed rank is used; the switch below still tests the full typeName rather
            // than the parsed name.
            Vardec.ParseTypeName(typeName, out rank, out sVarName);
            // A negative rank takes neither branch, so the result stays an empty string.
            if(rank == 0)
            {
                switch (typeName)
                {
                    case "string":
                    case "String":
                    case "System.String":
                        // Managed strings are handle types, hence the caret; "RuleString" maps the
                        // same way.
                        sTypeName = "System::String^";
                        break;
                    case "RuleString":
                        sTypeName = "System::String^";
                        break;
                    case "char":
                    case "Char":
                        sTypeName = "System::Char";
                        break;
                    default:
                        sTypeName = typeName;
                        break;
                }
            }
            else if(rank > 0)
            {
                // Array types have no single id, so callers have to pass element types.
                throw new NotSupportedException("Unable to give a unique type id for an array type: " + typeName);
            }

            return sTypeName;
        }
        
        public string GetUnmanagedTypeId(string typeName)
        {
            string sTypeName = "";
            
            string sVarName;
            int rank;
            Vardec.ParseTypeName(typeName, out rank, out sVarName);
            if(rank == 0)
            {
                // Matching is case-sensitive and narrower than in GetTypeId. Only "string" and
                // "RuleString" become "wstring", while "String" and "System.String" pass through
                // unchanged.
                switch (typeName)
                {
                    case "string":
                        sTypeName = "wstring";
                        break;
                    case "RuleString":
                        sTypeName = "wstring";
                        break;
                    default:
                        sTypeName = typeName;
                        break;
                }
            }
            else if(rank > 0)
            {
                throw new NotSupportedException("Unable to give a unique type id for an array type: " + typeName);
            }

            return sTypeName;
        }

        public IList<string> IncludeFiles
        {
            // Returns the list itself, so callers add include files to it directly.
            get { return _includeFiles; }
        }

        public override string ClassIndentString
        {
            get
            {
                // Computed on the first read and then cached, with one tab per namespace segment:
                // "Rules.Data.Model" gives three tabs. The Namespace setter does not reset the
                // flag, so the value reflects the namespace at first read.
                if (_mustComputeIndentString)
                {
                    int indent = Namespace.Split(new[]{'.'}).Length;
                    _classIndentString = "";
                    for (int i = 0; i < indent; i++)
                    {
                        _classIndentString += "\t";
                    }
                    _mustComputeIndentString = false;
                }
                return _classIndentString;
            }
        }

        public string UnmanagedNamespace
        {
            get { return _unmanagedNamespace; }
            set { _unmanagedNamespace = value; }
        }

        public TextWriter UtilityWriter
        {
            get { return _utilityWriter; }
            set { _utilityWriter = value; }
        }
        
        public override XmlElement NewPropElement(Vardec prop)
        {
            XmlElement templateElement = null;

            // Looks up the property's declared type across all interfaces. The checks below run in
            // order and the first match wins: interface class, then array, then string, and
            // otherwise the plain property template.
            RuleInterfaceType type = _interfaceManager.GetInterfaceType(prop.VarTypeName);
            if (type is RuleInterfaceClass)
            {
                templateElement = TemplateHandler.InstantiateTemplateElement("PublicInterfaceProperty");
            }
            else if (prop.IsArray)
            {
                templateElement = TemplateHandler.InstantiateTemplateElement("PublicArrayProperty");
            }
            else if (prop.IsString)
            {
                templateElement = TemplateHandler.InstantiateTemplateElement("PublicStringProperty");
            }
            else
            {
                templateElement = TemplateHandler.InstantiateTemplateElement("PublicProperty");
            }

            return templateElement; 

        }
    }
}
