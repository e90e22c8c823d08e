/*
 * Turns a rule interface into C++ header text built from XML templates. Each interface class gets
 * a managed C++/CLI class and an unmanaged type with MSXML streaming code. Each enum gets an
 * unmanaged enum, and a separate transformer header holds per-class routines that copy between
 * managed, unmanaged and COM wrappers and the data types. InitializeCodeGenContext opens the two
 * writers and prepares the transformer template, and InitializeInterface clears the per-interface
 * text. Each class or enum is then rendered and appended to shared builders, and CompleteInterface
 * substitutes those builders into the templates and writes both files. Per-class builders are
 * recreated in GenerateInterfaceClass and filled by CompleteProperty before CompleteClass reads
 * them, so that order must hold.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Text;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Design
{
	#region Generator Class

	/// <summary>
	/// Generator state lives in StringBuilder fields shared across overrides, so one instance
	/// serves one generation run at a time; the builders are replaced at interface, class or enum
	/// boundaries.
	/// </summary>
	public class InterfaceClassCodeGeneratorCpp : InterfaceClassSourceCodeGenerator
    {
	 	/// <summary>
	 	/// Public name constants; the generated casts below spell these namespaces literally
	 	/// instead of reading them from here.
	 	/// </summary>
	 	public const string UnmanagedNamespace = "GALDALORUnmanaged";
    	public const string UnmanagedDataNamespace = "GALDALORUnmanagedData";
        #region Field Data

		// managed
		StringBuilder _managedArrayDeclarationBuilder;		// array member declarations
		/// <summary>
		/// Recreated for each class in GenerateInterfaceClass, appended to by CompleteProperty, and
		/// read into the PropInits placeholder of the managed class by CompleteClass.
		/// </summary>
		StringBuilder _managedArrayInitializationBuilder;	// array member initializations
		/// <summary>
		/// Starts each class with a line break so the first release statement begins on its own
		/// line in the PropRelease placeholder.
		/// </summary>
		StringBuilder _managedDestructorBuilder;			// array member releases
		
		// unmanaged
		StringBuilder _unmanagedPropertyDeclarationBuilder;	// unmanaged array member declarations
		/// <summary>
		/// Holds initializers for scalar members only; class, enum and array members add nothing
		/// here.
		/// </summary>
		StringBuilder _unmanagedPropertyInitializationBuilder;	// unmanaged array member initializations
		/// <summary>
		/// Accumulates every unmanaged class of the current interface; CompleteInterface writes it
		/// into UnmanagedTypeDefs.
		/// </summary>
		StringBuilder _unmanagedClassBuilder;					// code for all unmanaged types
		
		// via
		StringBuilder _managedEnumDeclarationBuilder;		// enum declarations
		/// <summary>
		/// Accumulates all unmanaged enums of the current interface for the UnmanagedEnumDefs
		/// placeholder.
		/// </summary>
		StringBuilder _unmanagedEnumDeclarationBuilder;		// enum declarations
		StringBuilder _managedEnumMemberBuilder;			// enums members
		/// <summary>
		/// Recreated per enum; GenerateEnumMember appends each member here and CompleteEnum reads
		/// it into the unmanaged enum template.
		/// </summary>
		StringBuilder _unmanagedEnumMemberBuilder;			// enum members
			
		/// <summary>
		/// Created once in the constructor and passed to _BuildTransformerClass, which writes its
		/// output to _transformerBuilder.
		/// </summary>
		StringBuilder _transformerClassBuilder;
		/// <summary>
		/// Collects one rendered transformer class per interface class; recreated by
		/// _InitializeTransformerFile and read by _CompleteTransformerFile.
		/// </summary>
		StringBuilder _transformerBuilder;

		StringBuilder _xmlClassSerializationBuilder;			// XML class streaming 
		StringBuilder _xmlClassDeserializationBuilder;			// XML class streaming 

		/// <summary>
		/// Transformer file template: created in _InitializeTransformerFile, filled with
		/// transformer classes in _CompleteTransformerFile, and written to the utility writer in
		/// CompleteInterface.
		/// </summary>
		XmlElement _transformerElement;
		#endregion

		/// <summary>
		/// Only three builders exist after construction; the per-class, per-enum and transformer
		/// builders stay null until their Generate or initialize methods first run.
		/// </summary>
		public InterfaceClassCodeGeneratorCpp(RuleInterfaceManager interfaceManager) :base(interfaceManager)
		{
			this._unmanagedClassBuilder = new StringBuilder();
			this._unmanagedEnumDeclarationBuilder = new StringBuilder();
			this._transformerClassBuilder = new StringBuilder();
		}

		#region UpFront

		/// <summary>
		/// The unmanaged type text and the unmanaged enum declarations are reset per interface.
		/// Transformer classes are reset elsewhere: _InitializeTransformerFile resets the
		/// transformer text.
		/// </summary>
		protected override void InitializeInterface(CodeGenContext cgContext, RuleInterface ruleInterface)
		{
			// Setup Data Lists needed
			this._unmanagedClassBuilder = new StringBuilder();
			this._unmanagedEnumDeclarationBuilder = new StringBuilder();
		}

		/// <summary>
		/// Finalises the interface header and the transformer header. It resolves the namespace,
		/// includes and accumulated unmanaged types and enums, then writes the interface file
		/// before completing the transformer file.
		/// </summary>
		protected override void CompleteInterface(CodeGenContext cgContext, RuleInterface ruleInterface)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;

			cppContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "UnmanagedNamespace", cppContext.UnmanagedNamespace);

			// Namespace handling 
			this._BuildNamespace(cppContext);

			// build includes
			StringBuilder includes = new StringBuilder();
			// Each include becomes a quoted #include line; an empty IncludeFiles list leaves the
			// placeholder empty.
			foreach(string includeFile in cppContext.IncludeFiles)
			{
				includes.AppendLine("#include \"" + includeFile + "\"");
			}
			cppContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "includeFiles", includes.ToString());
			
			// Substituted only here, after every class and enum has appended its unmanaged text,
			// so every type of the interface lands in one block.
			cppContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "UnmanagedTypeDefs", this._unmanagedClassBuilder.ToString());
			cppContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "UnmanagedEnumDefs", this._unmanagedEnumDeclarationBuilder.ToString());

			// The interface file is written before the transformer template receives its classes;
			// the two outputs do not depend on each other's text.
			cppContext.TemplateHandler.Write(InterfaceClassFileElement, cppContext.CodeWriter);

			// _transformerBuilder is read here, so all calls to _BuildTransformerClass must
			// already have run for this interface.
			this._CompleteTransformerFile(cppContext, ruleInterface);

			// UtilityWriter is opened in InitializeCodeGenContext; the check skips the transformer
			// file when no writer is set.
			if(cppContext.UtilityWriter != null)
			{
				cppContext.TemplateHandler.Write(this._transformerElement, cppContext.UtilityWriter);
			}
		}

		/// <summary>
		/// Fills the managed class template from the builders CompleteProperty filled, then builds
		/// the matching unmanaged type. The unmanaged text is appended to _unmanagedClassBuilder
		/// for the interface file, and the managed class text goes to the caller's type builder.
		/// </summary>
		protected override void CompleteClass(
			CodeGenContext cgContext,
			RuleInterfaceClass ruleInterfaceClass,
			XmlElement interfaceClassElement,
			InterfaceTypeBuilder typeBuilder)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;
			SourceTypeBuilder sourceBuilder = typeBuilder as SourceTypeBuilder;
			StringBuilder ifaceBuilder = sourceBuilder.Builder;
			//need an element to hold the namespace
			cppContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "UnmanagedNamespace", cppContext.UnmanagedNamespace);
			cppContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "ArrayMembers", this._managedArrayDeclarationBuilder.ToString());
			cppContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "PropInits", this._managedArrayInitializationBuilder.ToString());
			cppContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "PropRelease", this._managedDestructorBuilder.ToString());

			// COM visibility attributes are emitted only when the class has an Oid; with an empty
			// Oid the COMwrappingAttributes placeholder gets no substitution here.
			if (ruleInterfaceClass.Oid != "")
			{
				StringBuilder COMwrappingAttributes = new StringBuilder();
				COMwrappingAttributes.AppendFormat("[ComVisibleAttribute(true),\r\n");
				// The indent string plus a tab lines the attribute continuation lines up under the
				// opening bracket, e.g. "[ComVisibleAttribute(true)," then the indented
				// GuidAttribute line.
				COMwrappingAttributes.AppendFormat("{0}	GuidAttribute(\"{1}\"),\r\n", cppContext.ClassIndentString, ruleInterfaceClass.Oid);
				COMwrappingAttributes.AppendFormat("{0}	ClassInterface(ClassInterfaceType::AutoDual)]", cppContext.ClassIndentString);
				cppContext.TemplateHandler.ElementSubstitution(interfaceClassElement, "COMwrappingAttributes", COMwrappingAttributes.ToString());
			}

			// _BuildUnmanagedType fills TypeName, streaming and XML methods, and the two property
			// placeholders are filled afterwards from the per-class builders.
			XmlElement unmanagedClassElement = cppContext.TemplateHandler.InstantiateTemplateElement("UnmanagedClassDef");
			this._BuildUnmanagedType(cppContext, ruleInterfaceClass, unmanagedClassElement);
			cppContext.TemplateHandler.ElementSubstitution(unmanagedClassElement, "PublicProperties", this._unmanagedPropertyDeclarationBuilder.ToString());
			cppContext.TemplateHandler.ElementSubstitution(unmanagedClassElement, "PropInits", this._unmanagedPropertyInitializationBuilder.ToString());
			this._unmanagedClassBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(unmanagedClassElement));
			ifaceBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(interfaceClassElement));
		}

		#endregion

		/// <summary>
		/// Resets the per-class builders, expands the shared class template parts, then completes
		/// the class and its transformer class in that order.
		/// </summary>
		protected override void GenerateInterfaceClass(
			CodeGenContext cgContext, 
			RuleInterface ruleInterface, 
			RuleInterfaceClass ruleInterfaceClass, 
			InterfaceTypeBuilder typeBuilder)
		{

			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;
			SourceTypeBuilder sourceBuilder = typeBuilder as SourceTypeBuilder;
			StringBuilder ifaceBuilder = sourceBuilder.Builder;

			// Setup container item Data Builders
			XmlElement interfaceClassElement = 
                cppContext.TemplateHandler.InstantiateTemplateElement("InterfaceClassDef");

			// These builders are recreated before any property of the class is processed, so
			// member text from a previous class cannot leak into this one.
			this._managedArrayDeclarationBuilder = new StringBuilder();
			this._managedArrayInitializationBuilder = new StringBuilder();
			this._managedDestructorBuilder = new StringBuilder();
			this._unmanagedPropertyDeclarationBuilder = new StringBuilder();
			this._unmanagedPropertyInitializationBuilder = new StringBuilder();
			this._xmlClassSerializationBuilder = new StringBuilder();
			this._xmlClassDeserializationBuilder = new StringBuilder();

			// Each block gets a leading line break so that its generated statements start on a
			// fresh line inside the template.
			this._managedDestructorBuilder.Append("\r\n");
			this._unmanagedPropertyDeclarationBuilder.Append("\r\n");
			this._unmanagedPropertyInitializationBuilder.Append("\r\n");

			// Presumably drives property generation; what is certain is that CompleteClass below
			// reads whatever the per-class builders hold once this call returns.
			this.ExpandCommonClassElements(
				cppContext,
				ruleInterfaceClass,
				ifaceBuilder,
				interfaceClassElement);

			// CompleteClass must run after the properties are processed because it reads the
			// builders they fill.
			this.CompleteClass(cppContext, ruleInterfaceClass, interfaceClassElement, typeBuilder);

			// Adds this class's transformer routines to _transformerBuilder; _transformerElement
			// must already exist from _InitializeTransformerFile.
			this._BuildTransformerClass(cppContext, ruleInterface, ruleInterfaceClass, this._transformerElement, this._transformerClassBuilder);
			}

		/// <summary>
		/// Picks the managed type text for one property and adds its declaration, initialization
		/// and release lines to the per-class builders. The class and enum branches test
		/// VarTypeName alone; IsArray is only consulted when VarTypeName is neither a class nor an
		/// enum.
		/// </summary>
		protected override void CompleteProperty(
			SourceCodeGenContext    cgContext, 
			RuleInterfaceClass      ruleInterfaceClass, 
			Vardec                  prop, 
			XmlElement              propClassElement)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;
			RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
			// GetInterfaceType resolves the property type against the interface's declared classes
			// and enums; any other result routes the property to the scalar or array branches.
			RuleInterfaceType ruleInterfaceType = interfaceManager.GetInterfaceType(prop.VarTypeName);


			// Class-typed member: the managed class holds a handle field _name created with gcnew
			// and deleted in the destructor, while the unmanaged type holds the value directly.
			if(ruleInterfaceType is RuleInterfaceClass)
			{
				string transformedVarType = string.Format("{0}", prop.VarTypeName);
				cppContext.TemplateHandler.ElementSubstitution(propClassElement, "VarType", transformedVarType);
				this._managedArrayDeclarationBuilder.AppendFormat("{0}	{1}^ _{2};	/* {3} */\r\n", cppContext.ClassIndentString, prop.VarTypeName, prop.VarName, prop.Comment);
				this._unmanagedPropertyDeclarationBuilder.AppendFormat("{0}	{1} {2};	/* {3} */\r\n", "	", prop.VarTypeName, prop.VarName, prop.Comment);
				this._managedArrayInitializationBuilder.AppendFormat("{0}		_{1} = gcnew {2}();\r\n", cppContext.ClassIndentString, prop.VarName, prop.VarTypeName);
				
				// The null test guards the delete in case the handle was never assigned.
				this._managedDestructorBuilder.AppendFormat("{0}	if(_{1}) delete _{1};\r\n", cppContext.ClassIndentString, prop.VarName);
			}
			else if(ruleInterfaceType is RuleInterfaceEnum)
			{
				//or if it is an enum, then it will have to use Enum formatting
				string typeId = cppContext.GetTypeId(prop.VarTypeName);
				string unmanagedVarType = cppContext.GetUnmanagedTypeId(prop.VarTypeName);
				// Enum members are exposed as int on the managed side and cast to the
				// GALDALORUnmanaged enum type when handed to native code.
				cppContext.TemplateHandler.ElementSubstitution(propClassElement, "VarType", "int");
				cppContext.TemplateHandler.ElementSubstitution(propClassElement, "UnmanagedType", string.Format("(GALDALORUnmanaged::{0})",prop.VarTypeName));

				this._unmanagedPropertyDeclarationBuilder.AppendFormat("{0}	{1} {2};	/* {3} */\r\n", "	", unmanagedVarType, prop.VarName, prop.Comment);
			}
			else if(!prop.IsArray)
			{
				// Plain scalar: managed and unmanaged declarations use the type ids the context
				// maps for VarTypeName, and an initializer is added to the unmanaged PropInits.
				string typeId = cppContext.GetTypeId(prop.VarTypeName);
				string unmanagedVarType = cppContext.GetUnmanagedTypeId(prop.VarTypeName);
				cppContext.TemplateHandler.ElementSubstitution(propClassElement, "VarType", typeId);
				this._unmanagedPropertyDeclarationBuilder.AppendFormat("{0}	{1} {2};	/* {3} */\r\n", "	", unmanagedVarType, prop.VarName, prop.Comment);
				ClassBuilderCpp.InitializationStatement(this._unmanagedPropertyInitializationBuilder, prop, "			");
			}
			else
			{
				// Array Member
				string typeId = cppContext.GetTypeId(prop.ElementTypeName);
				// Array member: type ids come from ElementTypeName; class elements need the ^
				// handle marker inside array<...>, value elements do not.
				string unmanagedVarType = cppContext.GetUnmanagedTypeId(prop.ElementTypeName);
				string arrayType;
				RuleInterfaceType pT = interfaceManager.GetInterfaceType(prop.ElementTypeName);
				if(pT is RuleInterfaceClass)
				{
					// For element type Item with rank 2 this gives array<Item^,2>^; a value
					// element such as double gives array<double,2>^.
					arrayType = string.Format("array<{0}^,{1}>^", typeId, prop.ArrayRank);
					this._managedArrayDeclarationBuilder.AppendFormat("{0}	array<{1}^,{2}>^ _{3};	/* {4} */\r\n", cppContext.ClassIndentString, typeId, prop.ArrayRank, prop.VarName, prop.Comment);

				}
				else
				{
					arrayType = string.Format("array<{0},{1}>^", typeId, prop.ArrayRank);
					this._managedArrayDeclarationBuilder.AppendFormat("{0}	array<{1},{2}>^ _{3};	/* {4} */\r\n", cppContext.ClassIndentString, typeId, prop.ArrayRank, prop.VarName, prop.Comment);
				}
				

				cppContext.TemplateHandler.ElementSubstitution(propClassElement, "VarType", arrayType);

				// Both dimension strings come from the same dims in the same loop. With dims {3,4}
				// and rank 2 the managed text is "3,4" for gcnew array<T,2>(3,4), and the
				// unmanaged text is "3][4", giving "name[3][4]".
				StringBuilder managedArrayDimensions = new StringBuilder();
				StringBuilder unmanagedArrayDimensions = new StringBuilder();
				int[] dims = prop.ArrayDimensions;
				// The loop runs to ArrayRank, so ArrayDimensions must hold at least ArrayRank
				// entries.
				for (int i = 0; i < prop.ArrayRank; i++)
				{
					managedArrayDimensions.Append(dims[i].ToString());
					unmanagedArrayDimensions.Append(dims[i].ToString());
					if (i < prop.ArrayRank -1)
					{
						managedArrayDimensions.Append(",");
						unmanagedArrayDimensions.Append("][");
					}
				}

				// Initialization repeats the element-kind choice made for the declaration above so
				// the gcnew type matches the declared field type.
				if(pT is RuleInterfaceClass)
				{
					this._managedArrayInitializationBuilder.AppendFormat("{0}		_{1} = gcnew array<{2}^,{3}>({4});\r\n", cppContext.ClassIndentString, prop.VarName, typeId, prop.ArrayRank, managedArrayDimensions);
				}
				else
				{
					this._managedArrayInitializationBuilder.AppendFormat("{0}		_{1} = gcnew array<{2},{3}>({4});\r\n", cppContext.ClassIndentString, prop.VarName, typeId, prop.ArrayRank, managedArrayDimensions);
				}
				

				// Arrays share the destructor pattern of class members: delete the managed array
				// handle when it is set.
				this._managedDestructorBuilder.AppendFormat("{0}	if(_{1}) delete _{1};\r\n", cppContext.ClassIndentString, prop.VarName);
				// The unmanaged side is a fixed-size C array using the bracket chain built above,
				// so its size is fixed when the code is generated.
				this._unmanagedPropertyDeclarationBuilder.AppendFormat("{0}	{1} {2}[{3}];	/* {4} */\r\n", "	", unmanagedVarType, prop.VarName, unmanagedArrayDimensions, prop.Comment);
			}
		}

		/// <summary>
		/// Adds nothing for interface-level properties; only class properties are emitted, through
		/// GenerateInterfaceClassProperty.
		/// </summary>
		protected override void CompleteInterfaceProperty(
			SourceCodeGenContext    cgContext, 
			Vardec                  prop, 
			XmlElement              propInterfaceElement)
		{ }

		/// <summary>
		/// Renders one class property: common template parts first, then CompleteProperty for the
		/// C++-specific substitutions and builder entries, then the finished element text is
		/// appended to propBuilder.
		/// </summary>
		protected override void GenerateInterfaceClassProperty(
			CodeGenContext          cgContext, 
			RuleInterfaceClass      ruleInterfaceClass, 
			Vardec                  prop, 
			StringBuilder           propBuilder)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;
			// preliminary code generation for the property, doing work that ends up being the same for both 
			// codegeneration parts; managed and unmanaged.
			XmlElement propClassElement = cppContext.NewPropElement(prop);
			// CompleteProperty must run before GeneratedDocAsString below, otherwise VarType and
			// UnmanagedType would be missing from the rendered text.
			this.ExpandCommonInterfacePropertyElements(cppContext, prop, propBuilder, propClassElement);
			this.CompleteProperty(cppContext, ruleInterfaceClass, prop, propClassElement);
			propBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(propClassElement));
		}

		protected override void GenerateInterfaceProperty(
			CodeGenContext          cgContext, 
			Vardec                  prop, 
			StringBuilder           propBuilder)
		{ }

		/// <summary>
		/// Derives the output paths, opens both writers and prepares the transformer template
		/// before the base class continues. With TargetFolder "out", interface name "Loan" and
		/// FileName "Loan.ifc", it writes "out\Loan_InterfaceDef.h" and "out\Loan_Transform.h", and
		/// the header name is "Loan.h".
		/// </summary>
		protected override void InitializeCodeGenContext(CodeGenContext cgContext, RuleInterface ruleInterface)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;

			// Setup File Names
			string interfaceName = ruleInterface.Name;
			string ruleInterfaceFileName = ruleInterface.FileName;
			string folderName = cppContext.TargetFolder;
			// Only the file name stem of the rule file is used, so any folder part of FileName is
			// dropped here.
			string unmanagedInterfaceName = Path.GetFileNameWithoutExtension(ruleInterfaceFileName) + ".h";
			// CodeFileName keeps no extension; ".h" is added only when the writer is opened, and
			// _InitializeTransformerFile uses the bare name.
			string unmanagedTypeFileName = Path.Combine(folderName, interfaceName + "_InterfaceDef");
			string transformerFileName = Path.Combine(folderName, interfaceName + "_Transform.h");
			cppContext.TransformerFileName = transformerFileName;
			cppContext.CodeFileName = unmanagedTypeFileName;
			// Both StreamWriters are created here and are not closed in this class.
			cppContext.CodeWriter = new StreamWriter(unmanagedTypeFileName + ".h");
			cppContext.UtilityWriter = new StreamWriter(transformerFileName);
			cppContext.ExtDataTypeHeaderFile = unmanagedInterfaceName;

			// Must follow the assignments above because _InitializeTransformerFile reads
			// CodeFileName and ExtDataTypeHeaderFile from the context.
			this._InitializeTransformerFile(cppContext, ruleInterface);

			// The base call comes last, so the C++ file names and transformer element are already
			// in place.
			base.InitializeCodeGenContext(cgContext, ruleInterface);
		}

		#region Build Classes and Enums

		/// <summary>
		/// Produces no output of its own in this generator.
		/// </summary>
		protected override void GenerateInterface(
			CodeGenContext          cgContext, 
			RuleInterface           ruleInterface, 
			RuleInterfaceClass      ruleInterfaceClass, 
			InterfaceTypeBuilder    interfaceBuilder)
		{ }


		#endregion
		
		#region Overiden API
		
		/// <summary>
		/// Enum member builders are recreated for each enum, while _unmanagedEnumDeclarationBuilder
		/// collects every enum of the interface for CompleteInterface to read.
		/// </summary>
		protected override void GenerateEnum(
			CodeGenContext			cgContext, 
			RuleInterface			ruleInterface,
			RuleInterfaceEnum		ruleInterfaceEnum,
			InterfaceTypeBuilder	typeBuilder)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;
			SourceTypeBuilder sourceBuilder = typeBuilder as SourceTypeBuilder;
			StringBuilder enumBuilder = sourceBuilder.Builder;


			// Setup Data Lists needed
	
            this._managedEnumDeclarationBuilder = new StringBuilder();
			// Managed and unmanaged members get separate builders but receive identical member
			// text from GenerateEnumMember.
			this._managedEnumMemberBuilder = new StringBuilder();
			 
			this._unmanagedEnumMemberBuilder = new StringBuilder();

			// The managed enum and the unmanaged enum come from different templates but share the
			// same member text.
			XmlElement enumDefElement =
				cppContext.TemplateHandler.InstantiateTemplateElement("InterfaceEnumDef");

			this.ExpandCommonEnumElements(
				cppContext,
				ruleInterfaceEnum,
				enumBuilder,
				enumDefElement);

			// CompleteEnum reads _unmanagedEnumMemberBuilder, so the members must already be
			// generated when this runs.
			this.CompleteEnum (cppContext, ruleInterfaceEnum, enumDefElement, enumBuilder);
		}

		/// <summary>
		/// Builds the unmanaged enum from its own template, adds it to the interface-wide enum
		/// block, and appends the managed enum text to the caller's builder.
		/// </summary>
		private void CompleteEnum(
			SourceCodeGenContext cgContext,
			RuleInterfaceEnum ruleInterfaceEnum,
			XmlElement  enumElement,
			StringBuilder enumBuilder)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;
			// The unmanaged enum definition goes through _BuildUnmanagedType, which for an enum
			// only sets TypeName and formatting and skips the class-only streaming code.
			XmlElement enumUnmanagedDefElement = cgContext.TemplateHandler.InstantiateTemplateElement("UnmanagedInterfaceEnumDef");

            this._BuildUnmanagedType(cppContext, ruleInterfaceEnum, enumUnmanagedDefElement);
			cgContext.TemplateHandler.ElementSubstitution(enumUnmanagedDefElement, "EnumMembers", this._unmanagedEnumMemberBuilder.ToString());
			
			// Appended, not assigned, so every enum of the interface accumulates until
			// CompleteInterface writes the block.
			this._unmanagedEnumDeclarationBuilder.Append(cgContext.TemplateHandler.GeneratedDocAsString(enumUnmanagedDefElement));

			enumBuilder.Append(cgContext.TemplateHandler.GeneratedDocAsString(enumElement));
		}

		/// <summary>
		/// Renders one member from the EnumMember template and appends the same text to both the
		/// managed and the unmanaged member lists, so both enums keep identical names and values.
		/// </summary>
		protected override void GenerateEnumMember(
			CodeGenContext cgContext, 
			RuleInterfaceEnum ruleInterfaceEnum, 
			string key, 
			int value, 
			StringBuilder memberBuilder)
		{
			InterfaceCodeGenContextCpp cppContext = cgContext as InterfaceCodeGenContextCpp;

			XmlElement memberElement =
				cppContext.TemplateHandler.InstantiateTemplateElement("EnumMember");

			cppContext.TemplateHandler.ElementSubstitution(memberElement, "Key", key);
			cppContext.TemplateHandler.ElementSubstitution(memberElement, "Value", value.ToString());
			// The description is substituted only when one exists for this key; otherwise the
			// placeholder gets no substitution here.
			if (ruleInterfaceEnum.EnumDescriptions.ContainsKey(key))
			{
				cppContext.TemplateHandler.ElementSubstitution(
					memberElement, "EnumMemberDescription", ruleInterfaceEnum.EnumDescriptions[key]);
			}

			string enumMember = cppContext.TemplateHandler.GeneratedDocAsString(memberElement);
			memberBuilder.Append(enumMember);
			this._unmanagedEnumMemberBuilder.Append(enumMember);
		}
		
		#endregion
		
		#region Unmanged Class Building

		/// <summary>
		/// Shared by classes and enums: both get TypeName and tab-based formatting, and only a
		/// RuleInterfaceClass also gets member streaming and the XML serialization bodies.
		/// </summary>
		private void _BuildUnmanagedType(InterfaceCodeGenContextCpp cppContext, RuleInterfaceType ruleInterfaceClass, XmlElement unmanagedClassElement)
		{
	        cppContext.TemplateHandler.ElementSubstitution(unmanagedClassElement, "TypeName", ruleInterfaceClass.TypeName);

			// Properties & Streaming
			RuleInterfaceClass tClass = ruleInterfaceClass as RuleInterfaceClass;
			// The as-cast yields null for enums, which is how enums skip the property-related
			// placeholders.
			if(tClass != null)//add properties for all types
			{
				StringBuilder streamMemberBuilder = new StringBuilder();
				foreach (Vardec prop in tClass.Properties.Values)
				{
					XmlElement streamMemberElement = cppContext.TemplateHandler.InstantiateTemplateElement("streamMember");
					cppContext.TemplateHandler.ElementSubstitution(streamMemberElement, "member", prop.VarName);
					streamMemberBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(streamMemberElement));
				}
				cppContext.TemplateHandler.ElementSubstitution(unmanagedClassElement, "streammembers", streamMemberBuilder.ToString());
				
				// Fills the AppendElementContent and FromXMLContent placeholders of the same
				// unmanaged class element.
				this._BuildXMLSerializationMethods(cppContext, tClass, unmanagedClassElement);
	        }

			// Formatting expansion runs last, after all substitutions, with a single tab as the
			// indent unit.
			InterfaceClassCodeGeneratorCpp.ExpandFormattingElements(cppContext, "\t", unmanagedClassElement);
		}

		/// <summary>
		/// Generates the bodies of the MSXML writer and reader; the writer is built before the
		/// reader, and the two fill separate placeholders.
		/// </summary>
		private void _BuildXMLSerializationMethods(InterfaceCodeGenContextCpp cppContext, RuleInterfaceClass ruleInterfaceClass, XmlElement unmanagedClassElement)
		{
			this._BuildAppendElement(ruleInterfaceClass, cppContext, unmanagedClassElement);
			this._BuildFromXMLElement(ruleInterfaceClass, cppContext, unmanagedClassElement);
		}
	    
	    /// <summary>
	    /// Emits C++ that writes each property as a child element named after the property, using
	    /// the hr, pifDoc and pifInterfaceElement names the generated code refers to.
	    /// </summary>
	    private void _BuildAppendElement(RuleInterfaceClass ruleInterfaceClass, InterfaceCodeGenContextCpp cppContext, XmlElement unmanagedClassElement)
        {
   			StringBuilder appendElementContent = new StringBuilder();
			
			appendElementContent.AppendLine();

			foreach (Vardec prop in ruleInterfaceClass.Properties.Values)
			{
				appendElementContent.AppendFormat("\t\t// {0} {1}", prop.VarTypeName, prop.VarName);
				appendElementContent.AppendLine();
				
				// Every property branch declares its own pif_name_Element pointer so the later
				// Release lines refer to a distinct variable per member.
				appendElementContent.AppendFormat("\t\tIXMLDOMElement* pif_{0}_Element = NULL;", prop.VarName);
				appendElementContent.AppendLine();
				
				// Arrays become one element per property holding nested Index elements, one level
				// per dimension, built by _BuildArrayElement.
				if(prop.IsArray)
				{
					string arrayIndentString = "\t\t";

					// create the Array element for the array
					appendElementContent.AppendFormat("\t\thr = pifDoc->createElement(CComBSTR(L\"{0}\"),&pif_{0}_Element); CHECK_RESULT(hr);", prop.VarName);
					appendElementContent.AppendLine();

					// assign to the interface element
					appendElementContent.AppendFormat("\t\thr = pifInterfaceElement->appendChild(pif_{0}_Element, NULL); CHECK_RESULT(hr);", prop.VarName);
					appendElementContent.AppendLine();

					// build array access nodes from this element
					this._BuildArrayElement(cppContext, prop, appendElementContent, 0, arrayIndentString);

					// The array's container element is released after the loops that add children
					// to it.
					appendElementContent.AppendFormat("\t\tif(pif_{0}_Element != NULL) pif_{0}_Element->Release();", prop.VarName);
					appendElementContent.AppendLine();
				}
				else
				{
					RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
					RuleInterfaceType memberType = interfaceManager.GetInterfaceType(prop.VarTypeName);
					// Class-typed members delegate to the nested type's generated AppendElement,
					// passing the document and an element pointer.
					if(memberType is RuleInterfaceClass)
					{
						appendElementContent.AppendFormat("\t\thr = pifDoc->createElement(CComBSTR(L\"{0}\"),&pif_{0}_Element); CHECK_RESULT(hr);", prop.VarName);
						appendElementContent.AppendLine();
						appendElementContent.AppendFormat("\t\tif(pif_{0}_Element != NULL)", prop.VarName);
						appendElementContent.AppendLine();
						appendElementContent.AppendLine("\t\t{");
						// The generated local is named after the type while the argument and the
						// appended child are named after the property, e.g. pif_Address_Element
						// versus pif_home_Element.
						appendElementContent.AppendFormat("\t\t\tIXMLDOMElement* pif_{0}_Element = {1}.AppendElement(pifDoc, pif_{1}_Element);", prop.VarTypeName, prop.VarName);
						appendElementContent.AppendLine();

						appendElementContent.AppendFormat("\t\t\thr = pifInterfaceElement->appendChild(pif_{0}_Element, NULL); CHECK_RESULT(hr);", prop.VarName);
						appendElementContent.AppendLine();
						
						appendElementContent.AppendFormat("\t\t\tif(pif_{0}_Element != NULL) pif_{0}_Element->Release();", prop.VarTypeName);
						appendElementContent.AppendLine();
						appendElementContent.Append("\t\t}");
					}
					else if(memberType is RuleInterfaceEnum)
					{
						// Enums are written as their numeric value through a (long) cast into
						// CComVariant.
						appendElementContent.AppendFormat("\t\thr = _AppendChildElement(pifDoc, pifInterfaceElement, CComBSTR(L\"{0}\"),CComVariant((long){1}),&pif_{0}_Element); CHECK_RESULT(hr);", prop.VarName, prop.VarName);
					}
					else
					{
						// String members are handed over as .c_str(); other scalar members go to
						// CComVariant as they are.
						if(prop.IsString)
                        {
                            appendElementContent.AppendFormat("\t\thr = _AppendChildElement(pifDoc, pifInterfaceElement, CComBSTR(L\"{0}\"),CComVariant({1}),&pif_{0}_Element); CHECK_RESULT(hr);", prop.VarName, prop.VarName + ".c_str()");
                        }
						else
						{
							appendElementContent.AppendFormat("\t\thr = _AppendChildElement(pifDoc, pifInterfaceElement, CComBSTR(L\"{0}\"),CComVariant({1}),&pif_{0}_Element); CHECK_RESULT(hr);", prop.VarName, prop.VarName);
						}
						
					}
					appendElementContent.AppendLine();
					
					appendElementContent.AppendFormat("\t\tif(pif_{0}_Element != NULL) pif_{0}_Element->Release();", prop.VarName);
					appendElementContent.AppendLine();
				}
			}

			cppContext.TemplateHandler.ElementSubstitution(unmanagedClassElement, "AppendElementContent", appendElementContent.ToString());
			
        }

        /// <summary>
        /// Emits one nested for loop per dimension by recursion on dimNumber. Each level creates an
        /// Index element with a Value attribute holding the loop counter and appends it to the
        /// previous level's element; the innermost level writes the value. For dims {2,3} the
        /// output is i0 &lt; 2 containing i1 &lt; 3, writing name[i0][i1].
        /// </summary>
        private void _BuildArrayElement(InterfaceCodeGenContextCpp cppContext, Vardec member, StringBuilder memberBuilder, int dimNumber, string indentString)
        {
			int[] indices = member.ArrayDimensions;
			int dimension = indices[dimNumber];

			// Loop variables are named i0, i1, ... by dimension, which the innermost level relies
			// on to build the [i0][i1] access text.
			string indexVariable = string.Format("i{0}", dimNumber);

			// The bound is the declared dimension, fixed at generation time, not read from the
			// data at runtime.
			memberBuilder.AppendFormat("{0}for(int {1} = 0; {1} < {2}; {1}++)", indentString, indexVariable, dimension);
			memberBuilder.AppendLine();

			memberBuilder.AppendFormat("{0}{{", indentString);
			memberBuilder.AppendLine();

			string dimIndentString = indentString + "\t";		
			string parentElementName;
			// Each level uses its own numbered element variable, so nested loops do not shadow the
			// outer level's pointer.
			string arrayElementElement = string.Format("pifArrayElementElement{0}", dimNumber);
			// Level 0 hangs its Index elements under the property element made in
			// _BuildAppendElement; deeper levels hang under the previous level's Index element.
			if(dimNumber == 0)
			{
				parentElementName = string.Format("pif_{0}_Element", member.VarName);
			}
			else
			{
				parentElementName = string.Format("pifArrayElementElement{0}", dimNumber - 1);
			}

			// create array element
			memberBuilder.AppendFormat("{0}IXMLDOMElement* {1} = NULL;", dimIndentString, arrayElementElement);
			memberBuilder.AppendLine();

			memberBuilder.AppendFormat("{0}hr = pifDoc->createElement(CComBSTR(L\"Index\"),&{1}); CHECK_RESULT(hr);", dimIndentString, arrayElementElement);
			memberBuilder.AppendLine();

			memberBuilder.AppendFormat("{0}hr = {1}->appendChild({2}, NULL); CHECK_RESULT(hr);", dimIndentString, parentElementName, arrayElementElement);
			memberBuilder.AppendLine();

			// The Value attribute records the position, which the reader below does not consult;
			// it reads Index children by order instead.
			memberBuilder.AppendFormat("{0}hr = {1}->setAttribute(CComBSTR(L\"Value\"),CComVariant({2})); CHECK_RESULT(hr);", dimIndentString, arrayElementElement, indexVariable);
			memberBuilder.AppendLine();

			// Recursion continues until the last dimension, so the value-writing code is emitted
			// only at the innermost level.
			if(dimNumber < member.ArrayRank - 1)
			{
				this._BuildArrayElement(cppContext, member, memberBuilder, dimNumber + 1, dimIndentString);
			}
			else
			{
				RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
				RuleInterfaceType memberType = interfaceManager.GetInterfaceType(member.ElementTypeName);
				string indexAccessString = "";
				// Rebuilds the full index chain, e.g. [i0][i1] for rank 2, matching the unmanaged
				// C array layout.
				for(int index = 0; index < member.ArrayRank; index++)
				{
					indexAccessString += string.Format("[i{0}]", index);
				}
				// Element kinds mirror the scalar case: classes delegate to AppendElement, while
				// enums and strings become VARIANTs changed to BSTR and set as element text.
				if(memberType is RuleInterfaceClass)
				{
					memberBuilder.AppendFormat("{0}IXMLDOMElement* pif_{1}_Element = {2}{3}.AppendElement(pifDoc, pif_{2}_Element);", dimIndentString, member.ElementTypeName, member.VarName, indexAccessString);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}hr = {1}->appendChild(pif_{2}_Element, NULL); CHECK_RESULT(hr);", dimIndentString, arrayElementElement, member.ElementTypeName);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}if(pif_{1}_Element != NULL) pif_{1}_Element->Release();", dimIndentString, member.ElementTypeName);
					memberBuilder.AppendLine();
				}
				else if(memberType is RuleInterfaceEnum)
				{
					// Enums go through a (long) VARIANT and ChangeType to VT_BSTR, so the element
					// text is the decimal value.
					memberBuilder.AppendFormat("{0}CComVariant vaValue((long){1}{2});", dimIndentString, member.VarName, indexAccessString);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}vaValue.ChangeType(VT_BSTR);", dimIndentString);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}hr = {1}->put_text(vaValue.bstrVal);CHECK_RESULT(hr);", dimIndentString, arrayElementElement);
					memberBuilder.AppendLine();
				}
				else if(member.IsString)
				{
					memberBuilder.AppendFormat("{0}CComVariant vaValue({1}{2}.c_str());", dimIndentString, member.VarName, indexAccessString);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}vaValue.ChangeType(VT_BSTR);", dimIndentString);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}hr = {1}->put_text(vaValue.bstrVal);CHECK_RESULT(hr);", dimIndentString, arrayElementElement);
					memberBuilder.AppendLine();
				}
				else
				{
					// Other values pass through the _SetElementValue helper rather than put_text.
					memberBuilder.AppendFormat("{0}CComVariant vaValue({1}{2});", dimIndentString, member.VarName, indexAccessString);
					memberBuilder.AppendLine();

					memberBuilder.AppendFormat("{0}hr = _SetElementValue({1}, vaValue); CHECK_RESULT(hr);", dimIndentString, arrayElementElement);
					memberBuilder.AppendLine();
				}
			}

			// Each level releases its own Index element at the end of its loop body, after any
			// deeper loops have used it as a parent.
			memberBuilder.AppendFormat("{0}{1}->Release();", dimIndentString, arrayElementElement);
			memberBuilder.AppendLine();

			memberBuilder.AppendFormat("{0}}}", indentString);
			memberBuilder.AppendLine();
        }

        /// <summary>
        /// Emits C++ that reads each property back by selecting the child node named after the
        /// property. Properties whose node is missing are skipped and keep their current value.
        /// Scalars are read into a VARIANT of the expected type and assigned to the member.
        /// </summary>
        private void _BuildFromXMLElement(RuleInterfaceClass ruleInterfaceClass, InterfaceCodeGenContextCpp cppContext, XmlElement unmanagedClassElement)
        {
			StringBuilder fromElementContent = new StringBuilder();
			
			fromElementContent.AppendLine();

			foreach (Vardec prop in ruleInterfaceClass.Properties.Values)
			{
				fromElementContent.AppendFormat("\t\t// {0} {1}", prop.VarTypeName, prop.VarName);
				fromElementContent.AppendLine();
				
				// Declared before the null test because the release at the end of the block needs
				// it.
				fromElementContent.AppendFormat("\t\tIXMLDOMNode* pif_{0}_Element = NULL;", prop.VarName);
				fromElementContent.AppendLine();
				
				fromElementContent.AppendFormat("\t\thr = pifInterfaceElement->selectSingleNode(CComBSTR(L\"{0}\"),&pif_{0}_Element); CHECK_RESULT(hr);", prop.VarName);
				fromElementContent.AppendLine();
				
				fromElementContent.AppendFormat("\t\tif(pif_{0}_Element != NULL)", prop.VarName);
				fromElementContent.AppendLine();
				fromElementContent.AppendLine("\t\t{");

				// Arrays are read inside the found-node block, so the loop code starts one tab
				// deeper than in the writer.
				if(prop.IsArray)
				{
					string arrayIndentString = "\t\t\t";
					this._BuildLoadArrayElement(ruleInterfaceClass, cppContext, prop, fromElementContent, 0, arrayIndentString);
				}
				else
				{
					RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
					RuleInterfaceType memberType = interfaceManager.GetInterfaceType(prop.VarTypeName);
					if(memberType is RuleInterfaceClass)
					{
						// Nested classes are read from a child node named after the type, then
						// passed to the nested type's FromXML.
						fromElementContent.AppendFormat("\t\t\tIXMLDOMNode* pif_{0}_Element = NULL;", prop.VarTypeName);
						fromElementContent.AppendLine();
						fromElementContent.AppendFormat("\t\t\thr = pif_{0}_Element->selectSingleNode(CComBSTR(L\"{1}\"),&pif_{1}_Element); CHECK_RESULT(hr);", prop.VarName, prop.VarTypeName);
						fromElementContent.AppendLine();
						
						fromElementContent.AppendFormat("\t\t\t{0}.FromXML(pif_{1}_Element);", prop.VarName, prop.VarTypeName);
						fromElementContent.AppendLine();
						
						fromElementContent.AppendFormat("\t\t\tif(pif_{0}_Element != NULL) pif_{0}_Element->Release();", prop.VarTypeName);
						fromElementContent.AppendLine();
					}
					else
					{
						// These defaults stay in the emitted lines when no branch below matches
						// the type.
						string varType = "VT_EMPTY";
						string varField = "";
						string varCast = "";
						// Enums are read as VT_I4 through lVal and cast back to the enum type,
						// e.g. "(Color)vaValue.lVal".
						if(memberType is RuleInterfaceEnum)
						{
							varType = "VT_I4";
							varField = "lVal";
							varCast = string.Format("({0})", prop.VarTypeName);
							
						}
						else if(prop.IsString)
						{
							varType = "VT_BSTR";
							varField = "bstrVal";
						}
						else
						{
							// Maps the scalar type name to a VARIANT type and the field to read;
							// int and long both map to VT_I4 and lVal.
							switch(prop.VarTypeName)
							{
							case "double":
								varType = "VT_R8";
								varField = "dblVal";
								break;
							case "int":
							case "long":
								varType = "VT_I4";
								varField = "lVal";
								break;
							case "short":
								varType = "VT_I2";
								varField = "iVal";
								break;
							case "bool":
								varType = "VT_BOOL";
								varField = "boolVal";
								break;
							case "char":
								varType = "VT_I1";
								varField = "cVal";
								break;
							// Unknown scalar types log a warning and keep the VT_EMPTY default
							// with an empty field name.
							default:
								LogUtility.Log(string.Format("Unable to generate XML serialization code for type {0}", prop.VarTypeName), TraceLevel.Warning, ruleInterfaceClass, LogEventTypes.CodeGeneration);
								break;
							}
						}
						
						// The generated code refers to a vaValue variable declared outside this
						// content.
						fromElementContent.AppendFormat("\t\t\thr = _ReadNodeValue(pif_{0}_Element,{1},&vaValue);", prop.VarName, varType);
						fromElementContent.AppendLine();

						fromElementContent.AppendFormat("\t\t\t{0} = {1}vaValue.{2};", prop.VarName, varCast, varField);
						fromElementContent.AppendLine();

						// Clearing the VARIANT after each member frees a BSTR before vaValue is
						// reused by the next property.
						fromElementContent.AppendLine("\t\t\tvaValue.Clear();");
					}
				}

				// The property node is released at the end of its block, after any nested reads
				// that used it as a parent.
				fromElementContent.AppendFormat("\t\t\tif(pif_{0}_Element != NULL) pif_{0}_Element->Release();", prop.VarName);
				fromElementContent.AppendLine();

				fromElementContent.AppendLine("\t\t}");
				
			}
			
			cppContext.TemplateHandler.ElementSubstitution(unmanagedClassElement, "FromXMLContent", fromElementContent.ToString());
        }

        /// <summary>
        /// Emits the reader for an array by recursion on dimNumber. Each level selects the Index
        /// nodes under its parent and walks them by position up to the declared dimension; the
        /// innermost level reads the value into name[i0][i1]... .
        /// </summary>
        private void _BuildLoadArrayElement(
			RuleInterfaceClass ruleInterfaceClass, 
			InterfaceCodeGenContextCpp cppContext, 
			Vardec member, 
			StringBuilder memberBuilder, 
			int dimNumber, 
			string indentString)
        {
			// The read loop trusts the declared dimension; the Value attribute written by
			// _BuildArrayElement is not consulted.
			int[] indices = member.ArrayDimensions;
			int dimension = indices[dimNumber];
			
			string arrayAccessIndexer = "";
			// The full index chain is built at every level but only used at the innermost one.
			for(int index = 0; index < member.ArrayRank; index++)
			{
				arrayAccessIndexer += string.Format("[i{0}]", index);
			}

			string dimIndentString = indentString + "\t";	
			string parentElementName;
			string arrayElementElement = string.Format("pifArrayElementElement{0}", dimNumber);
			if(dimNumber == 0)
			{
				parentElementName = string.Format("pif_{0}_Element", member.VarName);
			}
			else
			{
				parentElementName = string.Format("pifArrayElementElement{0}", dimNumber - 1);
			}

			// get the array element list
			memberBuilder.AppendFormat("{0}IXMLDOMNodeList* pif_{1}_ArrayList{2} = NULL;", indentString, member.VarName, dimNumber);
			memberBuilder.AppendLine();

			// get array list

			memberBuilder.AppendFormat("{0}hr = {1}->selectNodes(CComBSTR(L\"Index\"), &pif_{2}_ArrayList{3}); CHECK_RESULT(hr);", indentString, parentElementName, member.VarName, dimNumber);
			memberBuilder.AppendLine();

			string indexVariable = string.Format("i{0}", dimNumber);
			// Declared bound again: the generated get_item call relies on at least that many Index
			// nodes being present.
			memberBuilder.AppendFormat("{0}for(int {1} = 0; {1} < {2}; {1}++)", indentString, indexVariable, dimension);
			memberBuilder.AppendLine();

			memberBuilder.AppendFormat("{0}{{", indentString);
			memberBuilder.AppendLine();

			memberBuilder.AppendFormat("{0}IXMLDOMNode* {1} = NULL;", dimIndentString, arrayElementElement);
			memberBuilder.AppendLine();

			// get_item takes the loop counter, so the i-th Index child in document order fills
			// position i.
			memberBuilder.AppendFormat("{0}hr = pif_{1}_ArrayList{2}->get_item({3}, &{4}); CHECK_RESULT(hr);", dimIndentString, member.VarName, dimNumber, indexVariable, arrayElementElement);
			memberBuilder.AppendLine();

			// Recursion passes the deeper indent, and the next level selects its list under this
			// level's node.
			if(dimNumber < member.ArrayRank - 1)
			{
				this._BuildLoadArrayElement(ruleInterfaceClass, cppContext, member, memberBuilder, dimNumber + 1, dimIndentString);
			}
			else
			{
				RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
				RuleInterfaceType memberType = interfaceManager.GetInterfaceType(member.ElementTypeName);
				
				// Class elements look up a child named after the element type inside each
				// innermost Index node and pass it to that type's FromXML.
				if(memberType is RuleInterfaceClass)
				{
					memberBuilder.AppendFormat("{0}IXMLDOMNode* pif_{1}_Element = NULL;", dimIndentString, member.ElementTypeName);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}hr = {1}->selectSingleNode(CComBSTR(L\"{2}\"),&pif_{2}_Element); CHECK_RESULT(hr);", dimIndentString, arrayElementElement, member.ElementTypeName);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}{1}{2}.FromXML(pif_{3}_Element);", dimIndentString, member.VarName, arrayAccessIndexer, member.ElementTypeName);
					memberBuilder.AppendLine();
					
					memberBuilder.AppendFormat("{0}if(pif_{1}_Element != NULL) pif_{1}_Element->Release();", dimIndentString, member.ElementTypeName);
					memberBuilder.AppendLine();
				}
				else
				{
					// Same type mapping as the scalar reader, keyed on the element type name.
					string varType = "VT_EMPTY";
					string varField = "";
					string varCast = "";
					if(memberType is RuleInterfaceEnum)
					{
						varType = "VT_I4";
						varField = "lVal";
						varCast = string.Format("({0})", member.ElementTypeName);
						
					}
					else if(member.IsString)
					{
						varType = "VT_BSTR";
						varField = "bstrVal";
					}
					else
					{
						switch(member.ElementTypeName)
						{
						case "double":
							varType = "VT_R8";
							varField = "dblVal";
							break;
						case "int":
						case "long":
							varType = "VT_I4";
							varField = "lVal";
							break;
						case "short":
							varType = "VT_I2";
							varField = "iVal";
							break;
						case "bool":
							varType = "VT_BOOL";
							varField = "boolVal";
							break;
						case "char":
							varType = "VT_I1";
							varField = "cVal";
							break;
						default:
							LogUtility.Log(string.Format("Unable to generate XML serialization code for type {0}", member.VarTypeName), TraceLevel.Warning, ruleInterfaceClass, LogEventTypes.CodeGeneration);
							break;
						}
					}
				
					// The same externally declared vaValue is reused for every element and cleared
					// after each assignment.
					memberBuilder.AppendFormat("{0}hr = _ReadNodeValue({1},{2},&vaValue);", dimIndentString, arrayElementElement, varType);
					memberBuilder.AppendLine();

					memberBuilder.AppendFormat("{0}{1}{2} = {3}vaValue.{4};", dimIndentString, member.VarName, arrayAccessIndexer, varCast, varField);
					memberBuilder.AppendLine();

					memberBuilder.AppendFormat("{0}vaValue.Clear();", dimIndentString);
					memberBuilder.AppendLine();
				}
			}

			// Each level releases its item node inside the loop and its node list after the loop
			// ends.
			memberBuilder.AppendFormat("{0}{1}->Release();", dimIndentString, arrayElementElement);
			memberBuilder.AppendLine();

			memberBuilder.AppendFormat("{0}}}", indentString);
			memberBuilder.AppendLine();
			
			memberBuilder.AppendFormat("{0}if(pif_{1}_ArrayList{2} != NULL) pif_{1}_ArrayList{2}->Release();", indentString, member.VarName, dimNumber);
			memberBuilder.AppendLine();
        }

        
        #endregion
        
	    #region Namespace building
	    
	    /// <summary>
	    /// Turns a dotted namespace into nested C++ namespace blocks with matching closing braces.
	    /// For "A.B.C" the opening text is namespace A {, then namespace B { at one tab, then
	    /// namespace C { at two tabs. The closing text is three braces indented two tabs, one tab
	    /// and none, so each brace lines up with its opener.
	    /// </summary>
	    private void _BuildNamespace(InterfaceCodeGenContextCpp cppContext)
		{
			StringBuilder preBuilder = new StringBuilder();
			StringBuilder postBuilder = new StringBuilder();

			// handle namespace, construct preamble and postamble
			string namespaceText = cppContext.Namespace;
			// An empty namespace stops generation with ApplicationException.
			if (namespaceText == "") throw new ApplicationException("Missing namespace");
			string[] packageNames = namespaceText.Split('.');
			for (int n = packageNames.Length, p = 0; p < n; p++)
			{
				for (int i = 0; i < p; i++) preBuilder.Append("\t");
				preBuilder.AppendFormat("namespace {0}\r\n", packageNames[p]);
				for (int i = 0; i < p; i++) preBuilder.Append("\t");
				preBuilder.Append("{\r\n");

				// Closing braces are appended outer-first in the loop but indented by n-1-p tabs,
				// so the text reads from innermost to outermost.
				for (int i = p + 1; i < n; i++) postBuilder.Append("\t");
				postBuilder.Append("}\r\n");
			}
			cppContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "BeginNamespace", preBuilder.ToString());
			cppContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "EndNamespace", postBuilder.ToString());
		}
		
		#endregion

		#region Transformer class
		
		/// <summary>
		/// Creates the transformer file template for one generation run and fills its header-level
		/// placeholders. Transformer classes are added later through _transformerBuilder, which
		/// this resets.
		/// </summary>
		private void _InitializeTransformerFile(InterfaceCodeGenContextCpp cgContext, RuleInterface ruleInterface)
		{
			this._transformerBuilder = new StringBuilder();

			// Create the Transformer element
			this._transformerElement =
                cgContext.TemplateHandler.InstantiateTemplateElement("datatransformer");

			// The managed namespace here is NamespaceCpp, not the dotted Namespace used for the
			// interface file.
			cgContext.TemplateHandler.ElementSubstitution(this._transformerElement, "ManagedNamespace", cgContext.NamespaceCpp);
			cgContext.TemplateHandler.ElementSubstitution(this._transformerElement, "ExtDataHeader", cgContext.ExtDataTypeHeaderFile);
			// The data namespace is the unmanaged namespace with "Data" appended, matching the
			// GALDALORUnmanagedData name used in the generated casts.
			cgContext.TemplateHandler.ElementSubstitution(this._transformerElement, "UnmanagedDataNamespace", cgContext.UnmanagedNamespace + "Data");


			string tmpName = cgContext.ExtDataTypeHeaderFile;
		    string headerPrefix = Path.GetFileNameWithoutExtension(ruleInterface.FileName);
			if(tmpName == "")
			{
				tmpName = cgContext.ExtDataTypeHeaderFile;
			}
			// Path.GetFileName on the extensionless CodeFileName gives e.g. "Loan_InterfaceDef",
			// so the template must add the extension itself.
			cgContext.TemplateHandler.ElementSubstitution(this._transformerElement, "InterfaceFileName", Path.GetFileName(cgContext.CodeFileName));

			// Formatting is expanded with the class indent string, whereas unmanaged types use a
			// single tab.
			InterfaceClassCodeGeneratorCpp.ExpandFormattingElements(cgContext, cgContext.ClassIndentString, this._transformerElement);
			
			//build includes
			StringBuilder includes = new StringBuilder();
			// Uses the same IncludeFiles list as the interface file, so both headers receive the
			// same include lines.
			foreach(string includeFile in cgContext.IncludeFiles)
			{
				includes.AppendLine("#include \"" + includeFile + "\"");
			}
			cgContext.TemplateHandler.ElementSubstitution(this._transformerElement, "includeFiles", includes.ToString());
		}

		/// <summary>
		/// Substitutes the text of every transformer class built so far; runs from
		/// CompleteInterface after all classes are generated.
		/// </summary>
		private void _CompleteTransformerFile(InterfaceCodeGenContextCpp cgContext, RuleInterface ruleInterface)
		{
			cgContext.TemplateHandler.ElementSubstitution(this._transformerElement, "transformerclasses", this._transformerBuilder.ToString());
		}
		
		
		/// <summary>
		/// Builds one transformer class for an interface class. For every property it generates
		/// three pairs of copy code, for the managed, unmanaged and COM wrappers, each in both
		/// directions, then renders the template and appends it to _transformerBuilder.
		/// </summary>
		private void _BuildTransformerClass(
			InterfaceCodeGenContextCpp cgContext, 
			RuleInterface ruleInterface, 
			RuleInterfaceClass ruleInterfaceClass, 
			XmlElement transformerElement, 
			StringBuilder transformerClassBuilder)
		{
			// Six builders, one per wrapper kind and direction; each property appends to all six
			// in the loop below, in property order.
			StringBuilder mWrapperToDataBuilder= new StringBuilder();
			StringBuilder mWrapperFromDataBuilder= new StringBuilder();
			StringBuilder uWrapperToDataBuilder= new StringBuilder();
			StringBuilder uWrapperFromDataBuilder= new StringBuilder();
			StringBuilder comWrapperToDataBuilder= new StringBuilder();
			StringBuilder comWrapperFromDataBuilder= new StringBuilder();
			
			// The template name is spelled "transfomerclass" and must match the template as
			// written.
			XmlElement TransformerClassElement =
                cgContext.TemplateHandler.InstantiateTemplateElement("transfomerclass");

	        cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "TypeName", ruleInterfaceClass.TypeName);
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "ManagedNamespace", cgContext.NamespaceCpp);
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "UnmanagedDataNamespace", cgContext.UnmanagedNamespace + "Data");
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "UnmanagedNamespace", cgContext.UnmanagedNamespace);

			
			string tmpName = cgContext.ExtDataTypeHeaderFile;
		    string headerPrefix = Path.GetFileNameWithoutExtension(ruleInterface.FileName);
			if(tmpName == "")
			{
				tmpName = cgContext.ExtDataTypeHeaderFile;
			}
			
			InterfaceClassCodeGeneratorCpp.ExpandFormattingElements(
                cgContext, cgContext.ClassIndentString, transformerElement);

			//loop over all variables
			StringBuilder variableAccessors = new StringBuilder();
			// Properties are processed in the order Properties.Values yields them, and that order
			// carries through to the generated statements.
			foreach (Vardec prop in ruleInterfaceClass.Properties.Values)
			{
				this._GenerateManagedWrapperPropertyTransform(cgContext, prop, mWrapperToDataBuilder, mWrapperFromDataBuilder);
				this._GenerateUnmanagedWrapperPropertyTransform(cgContext, prop, uWrapperToDataBuilder, uWrapperFromDataBuilder);
				this._GenerateComWrapperPropertyTransform(cgContext, prop, comWrapperToDataBuilder, comWrapperFromDataBuilder);
			}
			
			// Each placeholder gets the complete text for one wrapper kind and direction.
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "MToDataTransformations", mWrapperToDataBuilder.ToString());
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "MFromDataTransformations", mWrapperFromDataBuilder.ToString());
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "UToDataTransformations", uWrapperToDataBuilder.ToString());
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "UFromDataTransformations", uWrapperFromDataBuilder.ToString());
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "ComToDataTransformations", comWrapperToDataBuilder.ToString());
			cgContext.TemplateHandler.ElementSubstitution(TransformerClassElement, "ComFromDataTransformations", comWrapperFromDataBuilder.ToString());

			// Appended, so the transformer file lists classes in the order GenerateInterfaceClass
			// processes them.
			this._transformerBuilder.Append(cgContext.TemplateHandler.GeneratedDocAsString(TransformerClassElement));
		}

	    /// <summary>
	    /// Emits copy statements between the managed object (source-&gt;x or target-&gt;x) and the
	    /// unmanaged data struct (target.x or source.x). Class members call the nested type's
	    /// Transform routine, enums are cast, strings are marshalled, and arrays go to
	    /// _GenerateMWrapperToDataBulkCopy.
	    /// </summary>
	    private void _GenerateManagedWrapperPropertyTransform(
			InterfaceCodeGenContextCpp cppContext, 
			Vardec prop, 
			StringBuilder mWrapperToDataBuilder, 
			StringBuilder mWrapperFromDataBuilder)
	    {
			string varName = prop.VarName;
			string varType = prop.VarTypeName;

			mWrapperToDataBuilder.AppendFormat("\r\n		// {0}\r\n", varName);
			mWrapperFromDataBuilder.AppendFormat("\r\n		// {0}\r\n", varName);

			RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
			// The lookup uses VarTypeName, so array properties reach the array branch only when
			// that name is neither a class nor an enum.
			RuleInterfaceType Type = interfaceManager.GetInterfaceType(prop.VarTypeName);
			if(Type is RuleInterfaceClass)
			{
				mWrapperToDataBuilder.AppendFormat("		Transform_{0}::MWrapperToData(source->{1}, target.{1});\r\n", varType, varName);
				mWrapperFromDataBuilder.AppendFormat("		Transform_{0}::MWrapperFromData(source.{1}, target->{1});\r\n", varType, varName);
			}
			else if(Type is RuleInterfaceEnum)
			{
				// Enums cross as a cast to the data namespace's enum going in, and as (int) coming
				// back, matching the int property exposed on the managed side.
				mWrapperToDataBuilder.AppendFormat("		target.{0} = (GALDALORUnmanagedData::{1})source->{0};\r\n", varName, varType);
				mWrapperFromDataBuilder.AppendFormat("		target->{0} = (int)source.{0};\r\n", varName);
			}
			else if(!prop.IsArray)
			{
				if(prop.IsString)
				{
					// The managed string is converted to ANSI in unmanaged memory held by
					// CIntPtr<char>, then copied with strcpy into the data member's char buffer.
					mWrapperToDataBuilder.AppendFormat("		CIntPtr<char> {0}Ptr(System::Runtime::InteropServices::Marshal::StringToHGlobalAnsi(source->{0}));\r\n", varName);
					mWrapperToDataBuilder.AppendFormat("		char* {0} = (char*){0}Ptr;\r\n", varName);
					
					mWrapperToDataBuilder.AppendFormat("		strcpy(target.{0}, {0});\r\n", varName);
					
					// The reverse direction builds a new System::String from the char buffer.
					mWrapperFromDataBuilder.AppendFormat("		target->{0} = gcnew System::String((char*)source.{0});\r\n", varName);
				}
				else
				{
					mWrapperToDataBuilder.AppendFormat("		target.{0} = source->{0};\r\n", varName);
					mWrapperFromDataBuilder.AppendFormat("		target->{0} = source.{0};\r\n", varName);
				}
			}
			else
			{
				string indenting = "		";
				
				RuleInterfaceType elementType = interfaceManager.GetInterfaceType(prop.ElementTypeName);
				// Array copying starts at dimension 0 with empty index strings, which the
				// recursion extends level by level.
				this._GenerateMWrapperToDataBulkCopy(cppContext, elementType, prop, 0, indenting, mWrapperToDataBuilder, mWrapperFromDataBuilder, "", "");
			}
	    		}
	    	
	    
	    /// <summary>
	    /// Recursive nested loops copying a managed array to a C array and back. The unmanaged
	    /// access grows as a bracket chain, and the managed access as a comma list, e.g.
	    /// target.x[i0][i1]=source-&gt;x[i0,i1] for rank 2.
	    /// </summary>
	    private void _GenerateMWrapperToDataBulkCopy(
			InterfaceCodeGenContextCpp cppContext, 
			RuleInterfaceType elementType, 
			Vardec prop, 
			int i, 
			string indentString, 
			StringBuilder mWrapperToDataBuilder, 
			StringBuilder mWrapperFromDataBuilder, 
			string uArrayIndices, 
			string mArrayIndices)
	    {
			// A rank below 1 emits nothing, so a non-array property reaching here produces no
			// loops.
			if(prop.ArrayRank < 1) return;
				
			string loopVar = string.Format("i{0}", i);
			int dimension = prop.ArrayDimensions[i];
			int next = i + 1;
			
			mWrapperToDataBuilder.AppendFormat("{0}for(int {1} = 0; {1} < {2}; {1}++)\r\n", indentString, loopVar, dimension);
			mWrapperToDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "{");

			mWrapperFromDataBuilder.AppendFormat("{0}for(int {1} = 0; {1} < {2}; {1}++)\r\n", indentString, loopVar, dimension);
			mWrapperFromDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "{");

			string newIndent = indentString + "	";
			// Appends this level's index, e.g. "" gives "[i0]" and "[i0]" gives "[i0][i1]".
			string unmanagedArrayAccess = string.Format("{0}[{1}]", uArrayIndices, loopVar);
			string managedArrayAccess;
			
			// The first managed index has no leading comma; later ones are joined with commas for
			// the CLI multi-dimensional indexer.
			if(i == 0)
			{
				managedArrayAccess = string.Format("{0}", loopVar);
			}
			else
			{
				managedArrayAccess =  string.Format("{0},{1}", mArrayIndices, loopVar);
			}
			
			// Only the innermost level emits the element copy; outer levels contribute loops and
			// braces.
			if(next < prop.ArrayRank)
			{
				_GenerateMWrapperToDataBulkCopy(cppContext, elementType, prop, next, newIndent, mWrapperToDataBuilder, mWrapperFromDataBuilder, unmanagedArrayAccess, managedArrayAccess);
			}
			else
			{
                // The string check comes before the element-type check, so string arrays always
                // use the marshalling copy.
                if(prop.IsString)
                {
                	mWrapperToDataBuilder.AppendFormat("{2}CIntPtr<char> {0}Ptr(System::Runtime::InteropServices::Marshal::StringToHGlobalAnsi(source->{0}[{1}]));\r\n", prop.VarName, managedArrayAccess, newIndent);
					mWrapperToDataBuilder.AppendFormat("{0}char* {1} = (char*){1}Ptr;\r\n", newIndent, prop.VarName);
					mWrapperToDataBuilder.AppendFormat("{0}if({1} != NULL)\r\n", newIndent, prop.VarName);
					mWrapperToDataBuilder.AppendFormat("{0}	strcpy(target.{1}{2}, (const char*){1});\r\n", newIndent, prop.VarName, unmanagedArrayAccess);
					
					mWrapperFromDataBuilder.AppendFormat("{3}target->{0}[{1}] = gcnew System::String((char*)source.{0}{2});\r\n", prop.VarName, managedArrayAccess, unmanagedArrayAccess, newIndent);
                }
				else if(elementType is RuleInterfaceClass)
				{
					// Class elements delegate each element to the element type's Transform
					// routines in both directions.
					mWrapperToDataBuilder.AppendFormat("{0}Transform_{1}::MWrapperToData(source->{2}[{4}], target.{2}{3});\r\n", newIndent, prop.ElementTypeName, prop.VarName, unmanagedArrayAccess, managedArrayAccess);

					mWrapperFromDataBuilder.AppendFormat("{0}Transform_{1}::MWrapperFromData(source.{2}{3}, target->{2}[{4}]);\r\n", newIndent, prop.ElementTypeName, prop.VarName, unmanagedArrayAccess, managedArrayAccess);
				}
				else 
				{
					// Value elements are assigned directly in both directions.
					mWrapperToDataBuilder.AppendFormat("{0}target.{1}{2}=source->{1}[{3}];\r\n", newIndent, prop.VarName, unmanagedArrayAccess, managedArrayAccess);
					mWrapperFromDataBuilder.AppendFormat("{0}target->{1}[{3}]=source.{1}{2};\r\n", newIndent, prop.VarName, unmanagedArrayAccess, managedArrayAccess);
				}
			}
			
			mWrapperToDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "}");
			mWrapperFromDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "}");
			
	    }
	    
	    /// <summary>
	    /// Same nested-loop scheme as the managed copy, but both sides are unmanaged and share one
	    /// bracket index chain, e.g. target.x[i0][i1]=source.x[i0][i1].
	    /// </summary>
	    private void _GenerateUWrapperToDataBulkCopy(
			InterfaceCodeGenContextCpp cppContext, 
			RuleInterfaceType elementType, 
			Vardec prop, 
			int i, 
			string indentString, 
			StringBuilder uWrapperToDataBuilder, 
			StringBuilder uWrapperFromDataBuilder, 
			string arrayIndexes)
	    {
			if(prop.ArrayRank < 1) return;
				
			string loopVar = string.Format("i{0}", i);
			int dimension = prop.ArrayDimensions[i];
			int next = i + 1;
			
			uWrapperToDataBuilder.AppendFormat("{0}for(int {1} = 0; {1} < {2}; {1}++)\r\n", indentString, loopVar, dimension);
			uWrapperToDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "{");

			uWrapperFromDataBuilder.AppendFormat("{0}for(int {1} = 0; {1} < {2}; {1}++)\r\n", indentString, loopVar, dimension);
			uWrapperFromDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "{");

			string newIndent = indentString + "	";
			// One bracket chain serves both sides because source and target have the same array
			// layout here.
			string unmanagedArrayAccess = string.Format("{0}[{1}]", arrayIndexes, loopVar);
			
			if(next < prop.ArrayRank)
			{
				_GenerateUWrapperToDataBulkCopy(cppContext, elementType, prop, next, newIndent, uWrapperToDataBuilder, uWrapperFromDataBuilder, unmanagedArrayAccess);
			}
			else
			{
                if(prop.IsString)
                {
                	// The string member is converted from a wide string (c_str) to ANSI with CW2A
                	// and copied into the data struct's char buffer.
                	uWrapperToDataBuilder.AppendFormat("{0}strcpy(target.{1}{2},CW2A(source.{1}{2}.c_str()));\r\n", newIndent, prop.VarName, unmanagedArrayAccess);
                	
                	// The reverse direction converts the char buffer to wide with CA2W and assigns
                	// it to the wrapper's string member.
                	uWrapperFromDataBuilder.AppendFormat("{0}CA2W ws{1}(source.{1}{2});\r\n", newIndent, prop.VarName, unmanagedArrayAccess);
                	uWrapperFromDataBuilder.AppendFormat("{0}target.{1}{2} = ws{1};\r\n", newIndent, prop.VarName, unmanagedArrayAccess);
                }
				else if(elementType is RuleInterfaceClass)
				{
					uWrapperToDataBuilder.AppendFormat("{0}Transform_{1}::UWrapperToData(source.{2}{3}, target.{2}{3});\r\n", newIndent, prop.ElementTypeName, prop.VarName, unmanagedArrayAccess);

					uWrapperFromDataBuilder.AppendFormat("{0}Transform_{1}::UWrapperFromData(source.{2}{3}, target.{2}{3});\r\n", newIndent, prop.ElementTypeName, prop.VarName, unmanagedArrayAccess);
				}
				else 
				{
					uWrapperToDataBuilder.AppendFormat("{0}target.{1}{2}=source.{1}{2};\r\n", newIndent, prop.VarName, unmanagedArrayAccess);
					uWrapperFromDataBuilder.AppendFormat("{0}target.{1}{2}=source.{1}{2};\r\n", newIndent, prop.VarName, unmanagedArrayAccess);
				}
			}
			
			uWrapperToDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "}");
			uWrapperFromDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "}");
			
	    }

	    /// <summary>
	    /// Emits copy statements between the unmanaged wrapper and the data struct, both held by
	    /// value (source.x, target.x). Strings convert between wide and ANSI, enums are cast
	    /// between the two unmanaged namespaces, and arrays use _GenerateUWrapperToDataBulkCopy.
	    /// </summary>
	    private void _GenerateUnmanagedWrapperPropertyTransform(
			InterfaceCodeGenContextCpp cppContext, 
			Vardec prop, 
			StringBuilder uWrapperToDataBuilder, 
			StringBuilder uWrapperFromDataBuilder)
	    {
			string varName = prop.VarName;
			string varType = prop.VarTypeName;

			uWrapperToDataBuilder.AppendFormat("\r\n		// {0}\r\n", varName);
			uWrapperFromDataBuilder.AppendFormat("\r\n		// {0}\r\n", varName);

			RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
			RuleInterfaceType Type = interfaceManager.GetInterfaceType(prop.VarTypeName);
			// Class members delegate to the nested type's UWrapperToData or UWrapperFromData, so
			// nested transformers must exist for every member class.
			if(Type is RuleInterfaceClass)
			{
				uWrapperToDataBuilder.AppendFormat("		Transform_{0}::UWrapperToData(source.{1}, target.{1});\r\n", varType, varName);
				uWrapperFromDataBuilder.AppendFormat("		Transform_{0}::UWrapperFromData(source.{1}, target.{1});\r\n", varType, varName);
			}
			else if(Type is RuleInterfaceEnum)
			{
				// Enum values cross by cast to the data namespace going in and to the wrapper
				// namespace coming back; the two enums share member values because
				// GenerateEnumMember emits identical text for both.
				uWrapperToDataBuilder.AppendFormat("		target.{0} = (GALDALORUnmanagedData::{1}) source.{0};\r\n", varName, varType);
				uWrapperFromDataBuilder.AppendFormat("		target.{0} = (GALDALORUnmanaged::{1})source.{0};\r\n", varName, varType);
			}
			else if(!prop.IsArray)
			{
				if(prop.IsString)
				{
					// Same wide-to-ANSI and ANSI-to-wide conversion as the array string case,
					// applied to a single member.
					uWrapperToDataBuilder.AppendFormat("		strcpy(target.{0}, CW2A(source.{0}.c_str()));\r\n", varName);

					uWrapperFromDataBuilder.AppendFormat("		CA2W ws{0}(source.{0});\r\n", varName);
					uWrapperFromDataBuilder.AppendFormat("		target.{0} = ws{0};\r\n", varName);
				}
				else
				{
					uWrapperToDataBuilder.AppendFormat("		target.{0} = source.{0};\r\n", varName);
					uWrapperFromDataBuilder.AppendFormat("		target.{0} = source.{0};\r\n", varName);
				}
			}
			else
			{
				string indenting = "		";
				
				RuleInterfaceType elementType = interfaceManager.GetInterfaceType(prop.ElementTypeName);
				// Array copying starts at dimension 0 with an empty index chain.
				this._GenerateUWrapperToDataBulkCopy(cppContext, elementType, prop, 0, indenting, uWrapperToDataBuilder, uWrapperFromDataBuilder, "");
			}
	    }

	    
	    /// <summary>
	    /// Emits copy code between a COM wrapper, reached through get_x and put_x calls, and the
	    /// data struct. Class members get a COM pointer that is released after use, enums and int
	    /// or long go through long, char goes through wchar_t, and strings go through CComBSTR.
	    /// Arrays are rendered from dedicated templates around SAFEARRAY copy loops.
	    /// </summary>
	    private void _GenerateComWrapperPropertyTransform(
			InterfaceCodeGenContextCpp cppContext, 
			Vardec prop, 
			StringBuilder comWrapperToDataBuilder,
			StringBuilder comWrapperFromDataBuilder)
	    {
			string varName = prop.VarName;
			string varType = prop.VarTypeName;

			comWrapperToDataBuilder.AppendFormat("\r\n		// {0}\r\n", varName);
			comWrapperFromDataBuilder.AppendFormat("\r\n		// {0}\r\n", varName);

			RuleInterfaceManager interfaceManager = cppContext.InterfaceManager;
			RuleInterfaceType Type = interfaceManager.GetInterfaceType(prop.VarTypeName);
			if(Type is RuleInterfaceClass)
			{
				// The COM class interface type is the type name with a leading underscore, e.g.
				// _Address*, and the same name fills the ComTransform template argument.
				comWrapperToDataBuilder.AppendFormat("		_{0}* {1} = NULL;\r\n", varType, varName);
				comWrapperToDataBuilder.AppendFormat("		res = source->get_{0}(&{0});\r\n", varName);

				// The pointer from get_x is handed to the nested COM transform and then released
				// if it is set.
				comWrapperToDataBuilder.AppendFormat("		ComTransform_{0}<_{0}>::ComWrapperToData({1},target.{1});\r\n", varType, varName);
				comWrapperToDataBuilder.AppendFormat("		if({0} != NULL) {0}->Release();\r\n", varName);

				comWrapperFromDataBuilder.AppendFormat("		_{0}* {1} = NULL;\r\n", varType, varName);
				comWrapperFromDataBuilder.AppendFormat("		res = target->get_{0}(&{0});\r\n", varName);

				comWrapperFromDataBuilder.AppendFormat("		ComTransform_{0}<_{0}>::ComWrapperFromData(source.{1}, {1});\r\n", varType, varName);
				comWrapperFromDataBuilder.AppendFormat("		if({0} != NULL) {0}->Release();\r\n", varName);
			}
			else if(Type is RuleInterfaceEnum)
			{
				// COM exposes enums as long; the value is cast to the data namespace enum when
				// stored.
				comWrapperToDataBuilder.AppendFormat("		long {0};\r\n", varName);
				comWrapperToDataBuilder.AppendFormat("		res = source->get_{0}(&{0});\r\n", varName);
				comWrapperToDataBuilder.AppendFormat("		target.{0} = (GALDALORUnmanagedData::{1}){0};\r\n", varName, varType);

				comWrapperFromDataBuilder.AppendFormat("		target->put_{0}((long)source.{0});\r\n", varName);
			}
			else if(!prop.IsArray)
			{
				if(prop.IsString)
				{
					// CComBSTR frees the BSTR from get_x, and CW2A converts it to ANSI for strcpy
					// into the char buffer.
					comWrapperToDataBuilder.AppendFormat("		CComBSTR {0};\r\n", varName);
					comWrapperToDataBuilder.AppendFormat("		res = source->get_{0}(&{0});\r\n", varName);

					comWrapperToDataBuilder.AppendFormat("		strcpy(target.{0}, CW2A({0}));\r\n", varName);
					
					comWrapperFromDataBuilder.AppendFormat("		target->put_{0}(CComBSTR(source.{0}));\r\n", varName);
				}
				else if(varType=="char")
				{
					// COM hands char properties over as a 16-bit value; it is read through an
					// unsigned short pointer and narrowed with CharFromWChar.
					comWrapperToDataBuilder.AppendFormat("		wchar_t {0};\r\n", varName);
					comWrapperToDataBuilder.AppendFormat("		res = source->get_{0}((unsigned short*)&{0});\r\n", varName);

					comWrapperToDataBuilder.AppendFormat("		target.{0} = CharFromWChar({0});\r\n", varName);
					
					comWrapperFromDataBuilder.AppendFormat("		target->put_{0}(source.{0});\r\n", varName);
				}
				else if(varType=="int" || varType=="long")
				{
					// int and long are read through a long and cast back to the declared type.
					comWrapperToDataBuilder.AppendFormat("		long {0};\r\n", varName);
					comWrapperToDataBuilder.AppendFormat("		res = source->get_{0}(&{0});\r\n", varName);
					comWrapperToDataBuilder.AppendFormat("		target.{0} = ({1}){0};\r\n", varName, varType);
					
					comWrapperFromDataBuilder.AppendFormat("		target->put_{0}((long)source.{0});\r\n", varName);
				}
				else
				{
					// Other scalars are read into a local of the same type and copied as they are.
					comWrapperToDataBuilder.AppendFormat("		{0} {1};\r\n", varType, varName);
					comWrapperToDataBuilder.AppendFormat("		res = source->get_{0}(&{0});\r\n", varName);
					comWrapperToDataBuilder.AppendFormat("		target.{0} = {0};\r\n", varName);
					
					comWrapperFromDataBuilder.AppendFormat("		target->put_{0}(source.{0});\r\n", varName);
				}
			}
			else if(prop.IsArray)
			{
				// Array COM transforms come from two templates filled with type, name, an index
				// initializer and the copy loop.
				XmlElement toDataTransformElement =
                    cppContext.TemplateHandler.InstantiateTemplateElement("ComArrayTransformToData");
				XmlElement fromDataTransformElement =
                    cppContext.TemplateHandler.InstantiateTemplateElement("ComArrayTransformFromData");
				
				cppContext.TemplateHandler.ElementSubstitution(toDataTransformElement, "TypeName", varType);
				cppContext.TemplateHandler.ElementSubstitution(fromDataTransformElement, "TypeName", varType);
				cppContext.TemplateHandler.ElementSubstitution(toDataTransformElement, "VarName", varName);
				cppContext.TemplateHandler.ElementSubstitution(fromDataTransformElement, "VarName", varName);
                // Builds a zero initializer with one entry per dimension, e.g. "{0, 0}" for rank
                // 2, for the template's ArrayInitialization placeholder.
                string initialArray = "{";
				for(int i=0; i<prop.ArrayRank; i++)
				{
					if(i>0) initialArray = initialArray + ", ";
					initialArray = initialArray + "0";
				}
                initialArray += "}";
				cppContext.TemplateHandler.ElementSubstitution(toDataTransformElement, "ArrayInitialization", initialArray);
				cppContext.TemplateHandler.ElementSubstitution(fromDataTransformElement, "ArrayInitialization", initialArray);
				
				
				StringBuilder toDataCopy = new StringBuilder();
				StringBuilder fromDataCopy = new StringBuilder();
				string indenting = "		";
				
				RuleInterfaceType elementType = interfaceManager.GetInterfaceType(prop.ElementTypeName);
				// Copy loops go into local builders here, not the class-wide ones, because the
				// loop text is substituted into the array templates.
				this._GenerateComWrapperToDataBulkCopy(cppContext, elementType, prop, 0, indenting, toDataCopy, fromDataCopy, "");
			
				cppContext.TemplateHandler.ElementSubstitution(toDataTransformElement, "ArrayCopyLoop", toDataCopy.ToString());
				cppContext.TemplateHandler.ElementSubstitution(fromDataTransformElement, "ArrayCopyLoop", fromDataCopy.ToString());
				

				// The rendered array templates are appended to the class-wide COM builders in
				// property order.
				comWrapperToDataBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(toDataTransformElement));
				comWrapperFromDataBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(fromDataTransformElement));
				
			}
		}
		
		/// <summary>
		/// Recursive nested loops copying between a SAFEARRAY psa_name and the data struct's C
		/// array. Each level stores its counter in indices[level] so that at the innermost level
		/// the index vector matches the bracket chain. For rank 2 that is indices[0]=i0,
		/// indices[1]=i1 with target.x[i0][i1].
		/// </summary>
		private void _GenerateComWrapperToDataBulkCopy(
			InterfaceCodeGenContextCpp cppContext, 
			RuleInterfaceType elementType, 
			Vardec prop, 
			int i, 
			string indentString, 
			StringBuilder ComWrapperToDataBuilder, 
			StringBuilder ComWrapperFromDataBuilder,
			string uArrayIndices)
	    {
			// A rank below 1 emits nothing.
			if(prop.ArrayRank < 1) return;
				
			string loopVar = string.Format("i{0}", i);
			int dimension = prop.ArrayDimensions[i];
			int next = i + 1;
			
			// Loop counters are long here, unlike the int counters of the other copy loops.
			ComWrapperToDataBuilder.AppendFormat("{0}for(long {1} = 0; {1} < {2}; {1}++)\r\n", indentString, loopVar, dimension);
			ComWrapperToDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "{");

			ComWrapperFromDataBuilder.AppendFormat("{0}for(long {1} = 0; {1} < {2}; {1}++)\r\n", indentString, loopVar, dimension);
			ComWrapperFromDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "{");

			string newIndent = indentString + "	";
			string unmanagedArrayAccess = string.Format("{0}[{1}]", uArrayIndices, loopVar);
			
			// The index vector is updated at each level before descending, so inner levels see
			// every outer position already set.
			ComWrapperToDataBuilder.AppendFormat("{0}indices[{1}] = i{1};\r\n", newIndent, i);
			ComWrapperFromDataBuilder.AppendFormat("{0}indices[{1}] = i{1};\r\n", newIndent, i);
			
			if(next < prop.ArrayRank)
			{
				this._GenerateComWrapperToDataBulkCopy(cppContext, elementType, prop, next, newIndent, ComWrapperToDataBuilder, ComWrapperFromDataBuilder, unmanagedArrayAccess);
			}
			else
			{
                if(prop.IsString)
                {
					// String elements are fetched into a CComBSTR and copied as ANSI only when
					// SafeArrayGetElement succeeds; the reverse direction puts a BSTR built from
					// the char buffer.
					ComWrapperToDataBuilder.AppendFormat("{0}CComBSTR v;\r\n", newIndent);
                	ComWrapperToDataBuilder.AppendFormat("{0}res = SafeArrayGetElement(psa_{1}, indices, (void*)&v);\r\n",
						newIndent, prop.VarName);
					ComWrapperToDataBuilder.AppendFormat("{0}if(SUCCEEDED(res))\r\n{0}	strcpy(target.{1}{2},CW2A(v));",
						newIndent, prop.VarName, unmanagedArrayAccess);
                	
					ComWrapperFromDataBuilder.AppendFormat("{0}CComBSTR v = source.{1}{2};\r\n",
						newIndent, prop.VarName, unmanagedArrayAccess);
					ComWrapperFromDataBuilder.AppendFormat("{0}res = SafeArrayPutElement(psa_{1}, indices, (void*)v);\r\n",
						newIndent, prop.VarName);
				}
                else if(elementType is RuleInterfaceClass)
				{
			   		// Class elements are read as COM pointers and filled through the element
			   		// type's ComTransform, then released.
			   		ComWrapperToDataBuilder.AppendFormat("{0}_{1}* v = NULL;\r\n", newIndent, prop.ElementTypeName);
					ComWrapperToDataBuilder.AppendFormat("{0}res = SafeArrayGetElement(psa_{1}, indices, (void*)&v);\r\n",
						newIndent, prop.VarName);
						
					ComWrapperToDataBuilder.AppendFormat("{0}if(SUCCEEDED(res))\r\n{0}{{\r\n{0}	\r\n", newIndent);
					ComWrapperToDataBuilder.AppendFormat("{0}	ComTransform_{1}<_{1}>::ComWrapperToData(v,target.{2}{3});\r\n",
						newIndent, prop.ElementTypeName, prop.VarName, unmanagedArrayAccess);

					ComWrapperToDataBuilder.AppendFormat("{0}	if(v != NULL) v->Release();\r\n", newIndent);						
						
					ComWrapperToDataBuilder.AppendFormat("{0}}}\r\n", newIndent);						
						
					// In the from-data direction the existing COM element is fetched from the
					// array and filled in place; no put is issued.
					ComWrapperFromDataBuilder.AppendFormat("{0}_{1}* v = NULL;\r\n", newIndent, prop.ElementTypeName);
					ComWrapperFromDataBuilder.AppendFormat("{0}res = SafeArrayGetElement(psa_{1}, indices, (void*)&v);\r\n",
						newIndent, prop.VarName);
						
					ComWrapperFromDataBuilder.AppendFormat("{0}if(SUCCEEDED(res))\r\n{0}{{\r\n{0}	\r\n", newIndent);
					ComWrapperFromDataBuilder.AppendFormat("{0}	ComTransform_{1}<_{1}>::ComWrapperFromData(source.{2}{3},v);\r\n",
						newIndent, prop.ElementTypeName, prop.VarName, unmanagedArrayAccess);

					ComWrapperFromDataBuilder.AppendFormat("{0}	if(v != NULL) v->Release();\r\n", newIndent);						
						
					ComWrapperFromDataBuilder.AppendFormat("{0}}}\r\n", newIndent);						
						
				}
				else 
				{
					// Value elements are read into a local of the element type and stored only on
					// success; the reverse direction puts the address of a local copy.
					ComWrapperToDataBuilder.AppendFormat("{0}{1} v;\r\n", newIndent, prop.ElementTypeName);
					ComWrapperToDataBuilder.AppendFormat("{0}res = SafeArrayGetElement(psa_{1}, indices, (void*)&v);\r\n",
						newIndent, prop.VarName);
					ComWrapperToDataBuilder.AppendFormat("{0}if(SUCCEEDED(res))\r\n{0}	target.{1}{2} = v;",
						newIndent, prop.VarName, unmanagedArrayAccess);
						
					ComWrapperFromDataBuilder.AppendFormat("{0}{1} v = source.{2}{3};\r\n",
						newIndent, prop.ElementTypeName, prop.VarName, unmanagedArrayAccess);
					ComWrapperFromDataBuilder.AppendFormat("{0}res = SafeArrayPutElement(psa_{1},indices,(void*)&v);\r\n",
						newIndent, prop.VarName);
						
				}
			}
			
			// Each level closes its own loop with its own indentation, so the braces line up with
			// the for statements above.
			ComWrapperToDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "}");
			ComWrapperFromDataBuilder.AppendFormat("{0}{1}\r\n", indentString, "}");
			
	    }
	    

	    #endregion
	}
	#endregion
}
