/*
 * Holds the C++-specific generation state: the C++ template loaded at construction, the header
 * file name, an optional header writer, the include files, and the lists of generated file paths
 * that ClassBuilderCpp.Complete adds to as it writes. GetTypeId turns rule type names into C++
 * type text.
 */
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Reflection;
using GALDALOR.BRIX.Rules.Runtime;
using System.IO;

namespace GALDALOR.BRIX.Rules.Design
{
    public class CodeGenContextCpp : SourceCodeGenContext
    {
        private string _parentType;
        private string[] _interfaceTypes;
        /// <summary>
        /// An empty string means no name has been set. ClassBuilderCpp then uses ClassName + ".h".
        /// </summary>
        private string _headerFileName = "";
        /// <summary>
        /// When set, the header is written to this writer instead of a file in the target folder.
        /// </summary>
        private TextWriter _headerWriter;
        private List<string> _includeFiles;
        private List<string> _generatedCppFiles;
        private List<string> _generatedHeaderFiles;

        public CodeGenContextCpp(string parentType, string[] interfaceTypes)
        {
            this._generatedCppFiles = new List<string>();
            this._generatedHeaderFiles = new List<string>();
            _parentType = parentType;
            _interfaceTypes = interfaceTypes;
            _includeFiles = new List<string>();
            // The template is loaded from a resource embedded in this assembly, so each new
            // context can provide template elements right away.
            this.TemplateHandler.LoadEmbeddedXMLTemplate("GALDALOR.BRIX.Rules.Design.RuleCodeGeneration.CppCodeGen.CPPTemplate.xml", Assembly.GetExecutingAssembly());
        }

        public IList<string> GeneratedCppFiles
        {
            get { return this._generatedCppFiles; }
        }

        public void RegisterGeneratedCppFile(string path)
        {
            this._generatedCppFiles.Add(path);
        }

        public IList<string> GeneratedHeaderFiles
        {
            get { return this._generatedHeaderFiles; }
        }

        public void RegisterGeneratedHeaderFile(string path)
        {
            this._generatedHeaderFiles.Add(path);
        }

        internal override CodeGenType GetCodeGenType(string typeName)
        {
            return new CodeGenTypeCpp(typeName);
        }

        public TextWriter HeaderWriter
        {
            get { return _headerWriter; }
            set { _headerWriter = value; }
        }

        public IList<string> IncludeFiles
        {
            get { return _includeFiles; }
        }

        public string HeaderFileName
        {
            get
            {
                return _headerFileName;
            }
            set
            {
                _headerFileName = value;
            }
        }

        /// <summary>
        /// Scalar names pass through unchanged, except string, which becomes wstring. Arrays become
        /// the element type plus one [] per rank, so a rank-2 int array gives int[][].
        /// </summary>
        public override string GetTypeId(string typeName)
        {
            string typeId = "";
            string elementType;
            int rank = 0;
            Vardec.ParseTypeName(typeName, out rank, out elementType);
            if (rank == 0)
            {
                switch (typeName)
                {
                    case "string":
                        typeId = "wstring";
                        break;
                    default:
                        typeId = typeName;
                        break;
                }
            }
            else if (rank > 0)
            {
                typeId = elementType;
                for (int i = 0; i < rank; i++)
                    typeId += "[]";
            }
            return typeId;
        }

    }
}
