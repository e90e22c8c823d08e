using System;
using System.IO;
using System.Xml;
using System.Text;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Design
{
	/// <summary>
	/// Writes two C# files per rule interface: the class definitions into CodeWriter and the
	/// interface declarations into InterfaceWriter.
	/// </summary>
	public class InterfaceClassCodeGeneratorCSharp : InterfaceClassSourceCodeGenerator
	{
		public InterfaceClassCodeGeneratorCSharp(RuleInterfaceManager interfaceManager)
        : base(interfaceManager) { }
		
		#region Overridden and New Functions

		protected override  void CompleteClass(
			CodeGenContext cgContext,
			RuleInterfaceClass ruleInterfaceClass,
			XmlElement interfaceClassElement,
			InterfaceTypeBuilder typeBuilder)
		{
			// The context is assumed to be InterfaceCodeGenContextCSharp and the builder a
			// SourceTypeBuilder; any other type gives null here and a NullReferenceException on
			// first use.
			InterfaceCodeGenContextCSharp cSharpCGContext = cgContext as InterfaceCodeGenContextCSharp;
			SourceTypeBuilder sourceTypeBuilder = typeBuilder as SourceTypeBuilder;
			StringBuilder classDefBuilder = sourceTypeBuilder.Builder;

			// Substitute built string for class private member fields
			cSharpCGContext.TemplateHandler.ElementSubstitution(
				interfaceClassElement,
				"PrivateFields",
				this._managedPropertyDeclarationBuilder.ToString());

			// Substitute built string to init managed members
			cSharpCGContext.TemplateHandler.ElementSubstitution(
				interfaceClassElement,
				"PropInits",
				this._managedArrayInitializationBuilder.ToString());

			// Only classes with an Oid get COM attributes; an empty Oid leaves the
			// COMwrappingAttributes placeholder unsubstituted.
			if (ruleInterfaceClass.Oid != "")
			{
				StringBuilder comWrappingAttributes = new StringBuilder();
				// Produces three lines, e.g. with Oid X: [ComVisibleAttribute(true),
				// GuidAttribute("X"), ClassInterface(ClassInterfaceType.AutoDual)], the later two
				// indented by ClassIndentString.
				comWrappingAttributes.AppendFormat(
					"\t[ComVisibleAttribute(true),\r\n");
				comWrappingAttributes.AppendFormat(
					"{0}\tGuidAttribute(\"{1}\"),\r\n",
					cSharpCGContext.ClassIndentString,
					ruleInterfaceClass.Oid);
				comWrappingAttributes.AppendFormat(
					"{0}\tClassInterface(ClassInterfaceType.AutoDual)]",
					cSharpCGContext.ClassIndentString);

				cSharpCGContext.TemplateHandler.ElementSubstitution(
					interfaceClassElement,
					"COMwrappingAttributes",
					comWrappingAttributes.ToString());
			}

			// Add the new Class DEFINITION into the code document
			classDefBuilder.Append(
				cSharpCGContext.TemplateHandler.GeneratedDocAsString(interfaceClassElement));
		}


		private void CompleteInterface(
			SourceCodeGenContext cgContext,
			RuleInterfaceClass ruleInterfaceClass,
			XmlElement interfaceElement,
			StringBuilder interfaceBuilder)
		{
			InterfaceCodeGenContextCSharp cSharpCGContext = cgContext as InterfaceCodeGenContextCSharp;

			StringBuilder constantsBuilder = new StringBuilder();
			foreach (Vardec var in ruleInterfaceClass.Constants.Values)
			{
				string cToken;
				// String-typed constants get their default value quoted; every other type emits
				// DefaultValue verbatim, so it must already be a valid C# literal for that type.
				if (var.VarTypeName == "string" || var.VarTypeName == "String" || var.VarTypeName == "RuleString")
				{
					cToken = String.Format("public const {0} {1} \t\t\t= \"{2}\"; /*{3}*/",
						var.VarTypeName,
						var.VarName,
						var.DefaultValue,
						var.Comment);
				}
				else
				{

					cToken = String.Format("public const {0} {1} \t\t\t= {2}; /*{3}*/",
						var.VarTypeName,
						var.VarName,
						var.DefaultValue,
						var.Comment);
				}
				
				constantsBuilder.AppendLine(cToken);
			}

			cSharpCGContext.TemplateHandler.ElementSubstitution(
				interfaceElement,
				"Constants",
				constantsBuilder.ToString());

			// Finally, add the new Interface Class into the Builder.
			interfaceBuilder.Append(cgContext.TemplateHandler.GeneratedDocAsString(interfaceElement));
		}

		private void CompleteEnum(
		SourceCodeGenContext cgContext,
		RuleInterfaceEnum ruleInterfaceEnum,
		XmlElement enumElement,
		StringBuilder enumBuilder)
		{
			// Add the new Enum into the Builder
			enumBuilder.Append(cgContext.TemplateHandler.GeneratedDocAsString(enumElement));
		}


		/// <summary>
		/// File paths are set here without extension; ".cs" is appended only when opening the
		/// writers. Both writers stay open until CompleteInterface closes them.
		/// </summary>
		protected override void InitializeCodeGenContext(CodeGenContext cgContext, RuleInterface ruleInterface)
		{
			InterfaceCodeGenContextCSharp csCGContext = cgContext as InterfaceCodeGenContextCSharp;

			
			string interfaceName = ruleInterface.Name;
			string targetFolder = csCGContext.TargetFolder;

			// Get the path of the source code file

			string commonCodeFilePath = Path.Combine(targetFolder, interfaceName + "_InterfaceDef");
			string interfaceFilePath = Path.Combine(targetFolder, interfaceName + "_Interfaces");
			
			//Create the common code file from the code generator context
			csCGContext.CodeFileName = commonCodeFilePath;
			csCGContext.CodeWriter = new StreamWriter(commonCodeFilePath + ".cs");

			// Create the Interface file from the new code generator context member
			csCGContext.InterfaceFileName = interfaceFilePath;
			csCGContext.InterfaceWriter = new StreamWriter(interfaceFilePath + ".cs");

			// Must run after the writers are created, since the base call selects the template
			// documents that later get written to them.
			base.InitializeCodeGenContext(csCGContext, ruleInterface); // This call will find the right "document" from the template
		}

    	protected override void InitializeInterface(
			CodeGenContext cgContext,
			RuleInterface ruleInterface)
		{
			InterfaceCodeGenContextCSharp csCGContext = cgContext as InterfaceCodeGenContextCSharp;
			// Stamps the interface file header with the current Windows user name.
			csCGContext.TemplateHandler.ElementSubstitution(InterfaceFileElement, "username", Environment.UserName);

		}

		

		protected override void GenerateInterfaceClass(
			CodeGenContext cgContext,
			RuleInterface ruleInterface,
			RuleInterfaceClass ruleInterfaceClass,
			InterfaceTypeBuilder typeBuilder)
		{
			// This may have already been initialized in related interface elements
			//It will be a no-op if it has been previously initialized.
			InterfaceCodeGenContextCSharp csCodeGenContext = cgContext as InterfaceCodeGenContextCSharp;
			SourceTypeBuilder sourceTypeBuilder = typeBuilder as SourceTypeBuilder;
			StringBuilder classDefBuilder = sourceTypeBuilder.Builder;


			XmlElement interfaceClassElement
				= csCodeGenContext.TemplateHandler.InstantiateTemplateElement("InterfaceClassDef");

			// Strings based builders to define and initialize ManagedProperties.
			_managedArrayInitializationBuilder = new StringBuilder();
			_managedPropertyDeclarationBuilder = new StringBuilder();
			
			// ManagedProperty builders need a blank line before starting
			_managedPropertyDeclarationBuilder.AppendLine("");
			_managedArrayInitializationBuilder.AppendLine("");

			ExpandCommonClassElements(csCodeGenContext, ruleInterfaceClass, classDefBuilder, interfaceClassElement);
			
			CompleteClass(
				cgContext,
				ruleInterfaceClass,
				interfaceClassElement,
				typeBuilder);


		}


		protected override void GenerateInterface(
			CodeGenContext cgContext,
			RuleInterface ruleInterface,
			RuleInterfaceClass ruleInterfaceClass,
			InterfaceTypeBuilder typeBuilder)
		{
			InterfaceCodeGenContextCSharp csCGContext = cgContext as InterfaceCodeGenContextCSharp;
			SourceTypeBuilder sourceTypeBuilder = typeBuilder as SourceTypeBuilder;
			StringBuilder interfaceBuilder = sourceTypeBuilder.Builder;

			XmlElement interfaceElement
				= csCGContext.TemplateHandler.InstantiateTemplateElement("InterfaceDef");

			ExpandCommonInterfaceElements(csCGContext, ruleInterfaceClass, interfaceBuilder, interfaceElement);
			CompleteInterface(
				csCGContext,
				ruleInterfaceClass,
				interfaceElement,
				interfaceBuilder);
		}


		protected override void GenerateEnum(
			CodeGenContext cgContext,
			RuleInterface ruleInterface,
			RuleInterfaceEnum ruleInterfaceEnum,
			InterfaceTypeBuilder typeBuilder)
		{
			InterfaceCodeGenContextCSharp csCGContext = cgContext as InterfaceCodeGenContextCSharp;
			SourceTypeBuilder sourceTypeBuilder = typeBuilder as SourceTypeBuilder;
			StringBuilder enumBuilder = sourceTypeBuilder.Builder;

			XmlElement enumElement = csCGContext.TemplateHandler.InstantiateTemplateElement("InterfaceEnumDef");

			ExpandCommonEnumElements(csCGContext, ruleInterfaceEnum, enumBuilder, enumElement);
			CompleteEnum(csCGContext, ruleInterfaceEnum, enumElement, enumBuilder);
		}

		protected override void GenerateInterfaceClassProperty(
			CodeGenContext cgContext,
			RuleInterfaceClass ruleInterfaceClass,
			Vardec prop,
			StringBuilder propBuilder)
		{
			InterfaceCodeGenContextCSharp cSharpCGContext = cgContext as InterfaceCodeGenContextCSharp;

			// Picks the template by property kind first so the common expansion fills the right
			// placeholders.
			System.Xml.XmlElement propElement = cSharpCGContext.NewPropElement(prop);

			ExpandCommonInterfacePropertyElements(cSharpCGContext, prop, propBuilder, propElement);

			CompleteProperty(
				cSharpCGContext,
				ruleInterfaceClass,
				prop,
				propElement);

			propBuilder.Append(
			cSharpCGContext.TemplateHandler.GeneratedDocAsString(propElement));
		}


		protected override void GenerateInterfaceProperty(
			CodeGenContext cgContext,
			Vardec prop,
			StringBuilder propBuilder)
		{
			InterfaceCodeGenContextCSharp cSharpCGContext = cgContext as InterfaceCodeGenContextCSharp;

			XmlElement propElement = cSharpCGContext.NewInterfacePropElement(prop);

			ExpandCommonInterfacePropertyElements(cSharpCGContext, prop, propBuilder, propElement);

			CompleteInterfaceProperty(
				cSharpCGContext,
				prop,
				propElement);
			
			// Add the new Property into the Builder for the class
			propBuilder.Append(
			cSharpCGContext.TemplateHandler.GeneratedDocAsString(propElement));
		}


		protected override void GenerateEnumMember(
			CodeGenContext cgContext,
			RuleInterfaceEnum ruleInterfaceEnum,
			string key,
            int value,
			StringBuilder memberBuilder)
		{
			InterfaceCodeGenContextCSharp cSharpCGContext = cgContext as InterfaceCodeGenContextCSharp;

			XmlElement memberElement = cSharpCGContext.TemplateHandler.InstantiateTemplateElement("EnumMember");

			cSharpCGContext.TemplateHandler.ElementSubstitution(memberElement, "Key", key);
            cSharpCGContext.TemplateHandler.ElementSubstitution(memberElement, "Value", value.ToString());

			// Members without a description leave the EnumMemberDescription placeholder as the
			// template has it.
			if (ruleInterfaceEnum.EnumDescriptions.ContainsKey(key))
				cSharpCGContext.TemplateHandler.ElementSubstitution(memberElement, "EnumMemberDescription", ruleInterfaceEnum.EnumDescriptions[key]);

			memberBuilder.Append(cSharpCGContext.TemplateHandler.GeneratedDocAsString(memberElement));
		}


		/// <summary>
		/// Final step for the whole interface: both documents get the same namespace and using
		/// list, then are written and their writers closed, so no generation may follow this call.
		/// </summary>
		protected override void CompleteInterface(CodeGenContext cgContext, RuleInterface ruleInterface)
		{
			InterfaceCodeGenContextCSharp cSharpCGContext = cgContext as InterfaceCodeGenContextCSharp;
			
			// Add the namespace of the Interface Document
			cSharpCGContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "namespace", cSharpCGContext.Namespace);
			cSharpCGContext.TemplateHandler.ElementSubstitution(InterfaceFileElement, "namespace", cSharpCGContext.Namespace);


			// Write the using directives into the document for the using statement on the Class
			StringBuilder usingBuilder = new StringBuilder();
			foreach (string nsName in cSharpCGContext.UsingNamespaces)
			{
				// One using line per namespace with CRLF endings, matching the rest of the
				// generated text.
				usingBuilder.AppendFormat("using {0};\r\n", nsName);
			}
			cSharpCGContext.TemplateHandler.ElementSubstitution(InterfaceClassFileElement, "usingNamespaces", usingBuilder.ToString());
			cSharpCGContext.TemplateHandler.ElementSubstitution(InterfaceFileElement, "usingNamespaces", usingBuilder.ToString());

			// Write the code into the document for the ClassDefinition
			// and the Writable part, then close them
			cSharpCGContext.TemplateHandler.Write(InterfaceClassFileElement, cSharpCGContext.CodeWriter);
			cSharpCGContext.CodeWriter.Close();

			// Write the Interface code into its own document file and close it
			cSharpCGContext.TemplateHandler.Write(InterfaceFileElement, cSharpCGContext.InterfaceWriter);
			cSharpCGContext.InterfaceWriter.Close();
		}



		/// <summary>
		/// Fills the class-side property: the property's type, its backing field declaration, and
		/// for arrays the constructor initializer.
		/// </summary>
		protected override void CompleteProperty(
			SourceCodeGenContext cgContext,
			RuleInterfaceClass ruleInterfaceClass,
			Vardec prop,
			XmlElement propClassElement)
		{
			// Override this so the main 'Class' code generator contains the
			// is where we can do the Managed Property setups. Basically,
			// ManagedProperty's need to be initialized in the constructor and
			// the constructor is defined in the main code generator class,
			// not in the interface.
			InterfaceCodeGenContextCSharp csCGContext = cgContext as InterfaceCodeGenContextCSharp;

			RuleInterfaceType propInterfaceType = InterfaceManager.GetInterfaceType(prop.VarTypeName);

			if (propInterfaceType is RuleInterfaceClass)
			{
				// This is an interface type
				string intfTypeName = csCGContext.GetTypeId(prop.VarTypeName);
				// Class-typed properties are exposed through the generated interface, named with
				// an "I" prefix, while the backing field keeps the class type.
				cgContext.TemplateHandler.ElementSubstitution(propClassElement, "VarType", String.Format("I{0}", intfTypeName));
				_managedPropertyDeclarationBuilder.AppendFormat("\t\t{0} _{1};\t/* {2} */\r\n", intfTypeName, prop.VarName, prop.Comment);

			}
			else
				// Handle non-array managed types
				if (!prop.IsArray)
				{
					// This is a non-array primitive type
					string varTypeName = cgContext.GetTypeId(prop.VarTypeName);
					cgContext.TemplateHandler.ElementSubstitution(propClassElement, "VarType", varTypeName);
					_managedPropertyDeclarationBuilder.AppendFormat("\t\t{0} _{1};\t/* {2} */\r\n", varTypeName, prop.VarName, prop.Comment);

				}
				else
				{
					string vartypeName = prop.ElementTypeName;
					// Builds the rank specifier: rank 1 gives "[]", rank 3 gives "[,,]".
					string indicies = "[";
					for (int idx = 0; idx < prop.ArrayRank - 1; idx++)
						indicies += ",";
					indicies += "]";

					String vartypeString = vartypeName + indicies;

					// This is an array property definition
					cgContext.TemplateHandler.ElementSubstitution(propClassElement, "VarType", vartypeString);

					_managedPropertyDeclarationBuilder.AppendFormat("\t\t{0}{1} _{2};\t/* {3} */\r\n", vartypeName, indicies, prop.VarName, prop.Comment);

					// Add the initializer for this array.
					string dimensions = "";
					int[] arrayDims = prop.ArrayDimensions;
					// Dimensions come from ArrayDimensions, which must hold at least ArrayRank
					// entries; e.g. dims 3 and 4 give "_m = new double[3,4];".
					for (int idx = 0; idx < prop.ArrayRank; idx++)
					{
						dimensions += arrayDims[idx].ToString();
						if (idx < prop.ArrayRank - 1)
							dimensions += ",";
					}
					_managedArrayInitializationBuilder.AppendFormat("\t\t\t_{0} = new {1}[{2}];\r\n", prop.VarName, vartypeName, dimensions);

				}



			// If this PROP is computedBy. Bind the ComputedBy part into the data block
			// and bind the element type into the ComputedResult element variable type
			if (!String.IsNullOrEmpty(prop.ComputedBy))
			{
				cgContext.TemplateHandler.ElementSubstitution(propClassElement, "TypeName", ruleInterfaceClass.TypeName);
				cgContext.TemplateHandler.ElementSubstitution(propClassElement, "VarComputedBy", prop.ComputedBy);
			}

		}


		/// <summary>
		/// Interface side only declares the property; no fields or initializers are produced here.
		/// </summary>
		protected override void CompleteInterfaceProperty(SourceCodeGenContext cgContext, Vardec prop, XmlElement propElement)
		{
			// Override this so the main interface document generator can
			// do its job. the interface part is much simpler - to declare
			// only the property.  ManagedProperties are defined in the
			// actual class, though we must produce a temp variable here
			// if necessary.
			string tmpvartype = string.Empty;
			string varType = cgContext.GetTypeId(prop.VarTypeName);
			RuleInterfaceType propInterfaceType = InterfaceManager.GetInterfaceType(prop.VarTypeName);

			if (propInterfaceType is RuleInterfaceClass)
			{
                cgContext.TemplateHandler.ElementSubstitution(propElement, "VarType", String.Format("I{0}", varType));
                // Returns early so class-typed properties never get a setter substituted.
                return;
            }
			else
				// Handle non-array managed types
				if (!prop.IsArray)
				{
					// This is a non-array primitive type
					// Package up the whole thing.
					cgContext.TemplateHandler.ElementSubstitution(propElement, "VarType", varType);
					// The setter placeholder is filled only for writable non-array properties;
					// arrays and read-only properties keep the template's default.
					if (!prop.IsReadOnly)
					{
						tmpvartype = "set;";
						cgContext.TemplateHandler.ElementSubstitution(propElement, "PropertySet", tmpvartype);
					}

				}
				else
				{
					string vartypeName = prop.ElementTypeName;
					string indicies = "[";
					for (int idx = 0; idx < prop.ArrayRank - 1; idx++)
						indicies += ",";
					indicies += "]";

					String vartypeString = vartypeName + indicies;

					// This is an array property definition
					cgContext.TemplateHandler.ElementSubstitution(propElement, "VarType", vartypeString);

				}
		}

		#endregion







		private StringBuilder _managedPropertyDeclarationBuilder;
		private StringBuilder _managedArrayInitializationBuilder;
	}
}
