using System.IO;
using System.Reflection;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;

#pragma warning disable 1591
namespace GALDALOR.BRIX.Rules.Design
{
	public class CodeGenTypeCSharp : CodeGenType
	{
	    private string _typeName;
		public CodeGenTypeCSharp(string typeName) : base(typeName) { _typeName = typeName; }
	}

	/// <summary>
	/// Loads the C# XML template from this assembly's embedded resources on construction, so every
	/// context instance carries its own template handler ready for substitution.
	/// </summary>
	public class CodeGenContextCSharp : SourceCodeGenContext
	{
		private string _parentType;
		private string [] _interfaceTypes;
		private TextWriter _codeWriter;
		private int _generatorVersion = 1;

		public CodeGenContextCSharp(string parentType, string[] interfaceTypes)
		{
			_parentType = parentType;
			_interfaceTypes = interfaceTypes;
			TemplateHandler.LoadEmbeddedXMLTemplate("GALDALOR.BRIX.Rules.Design.RuleCodeGeneration.CSharpCodeGen.CSharpTemplate.xml", System.Reflection.Assembly.GetExecutingAssembly());
		}
		internal override CodeGenType GetCodeGenType(string typeName)
		{
			return new CodeGenTypeCSharp(typeName);
		}

	    /// <summary>
	    /// Setting this to 2 makes MethodBuilderCSharp emit out parameters as "out"; any other
	    /// value keeps "ref".
	    /// </summary>
	    public int GeneratorVersion
	    {
	       get { return _generatorVersion; }
           set { _generatorVersion = value; }
	    }
	}

	public class CodeGeneratorCSharp : CodeGenerator
	{
		private string _parentType;
		private string[] _interfaceTypes;

        private CodeGenContextCSharp _codeGenContext;

		public CodeGeneratorCSharp(string parentType, string[] interfaceTypes)
		{
			_parentType = parentType;
			_interfaceTypes = interfaceTypes;
            // One context is created here and shared by every class builder this generator
            // returns, while NewContext hands out a fresh one each call.
            _codeGenContext = new CodeGenContextCSharp(parentType, interfaceTypes);
		}

        /// <summary>
        /// returns a class builder
        /// </summary>
        protected override RulebaseClassBuilder NewClassBuilder()
        {
            return new ClassBuilderCSharp(_codeGenContext);
        }

        /// <summary>
        /// returns a cgcontext
        /// </summary>
        protected override CodeGenContext NewContext()
        {
            return new CodeGenContextCSharp(_parentType, _interfaceTypes);
        }

	    public override CodeGenContext CodeGenContext
	    {
	        get { return _codeGenContext; }
	        // The getter always returns the context built in the constructor; replacing it is
	        // rejected.
	        set { throw new System.NotSupportedException("The code generation context cannot be replaced."); }
	    }

	}
}
#pragma warning restore 1591
