using System;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.IO;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Design
{
	/// <summary>
	/// C# flavour of the source code generator context: holds the loaded XML templates, the
	/// interface manager used to resolve property types, and a second writer so class code and
	/// interface code go to separate files.
	/// </summary>
	public class InterfaceCodeGenContextCSharp : SourceCodeGenContext
	{
		#region Fields


		//Adding a new type for generating things in the CSharp Interface
		public InterfaceCodeGenContextCSharp(RuleInterfaceManager interfaceManager)
		{
			_interfaceManager = interfaceManager;

			// Templates are loaded once per context from an embedded resource, so every later
			// InstantiateTemplateElement call depends on this resource name matching the
			// assembly's manifest.
			TemplateHandler.LoadEmbeddedXMLTemplate(
				GetType().Assembly,
				"GALDALOR.BRIX.Rules.Design.InterfaceCodeGeneration.CSharp.CSharpTemplate.xml");
		}

		#endregion

		/// <summary>
		/// Construct a C# CodeGen type for handling a Types generation
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		internal override CodeGenType GetCodeGenType(string typeName)
		{
			return new CodeGenTypeCSharp(typeName);
		}


		/// <summary>
		/// Override our base NewPropElement to create a template copy
		/// of a property element.	This property element will later get 
		/// substitutions to type it correctly for a class or enum.
		/// </summary>
		/// <returns>XmlElement</returns>
		/// <remarks>
		/// This function is called for every "Prop" element found while expanding
		/// the template for RuleinterfaceClass.  The initialization of a specific 
		/// property code document will create a new copy of the template derived
		/// Clone element.
		/// </remarks>
		public override XmlElement NewPropElement(Vardec prop)
		{
			XmlElement newPropElement;

			// Returns null when no loaded interface declares the type, which simply falls through
			// to the array or plain property template.
			RuleInterfaceType propInterfaceType = _interfaceManager.GetInterfaceType(prop.VarTypeName);

			// Order matters: a computed property wins over every other kind, and an
			// interface-class type wins over the array check, so a computed array still gets the
			// computed template.
			if (!String.IsNullOrEmpty(prop.ComputedBy))
				newPropElement = TemplateHandler.InstantiateTemplateElement("PublicComputedProperty");
			else if (propInterfaceType is RuleInterfaceClass)
				newPropElement = TemplateHandler.InstantiateTemplateElement("PublicInterfaceProperty");
			else if (prop.IsArray)
				newPropElement = TemplateHandler.InstantiateTemplateElement("PublicArrayProperty");
			else
				newPropElement = TemplateHandler.InstantiateTemplateElement("PublicProperty");

			return newPropElement;
		}


		/// <summary>
		/// Create a new "interface" property element template for filling.
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		public XmlElement NewInterfacePropElement(Vardec prop)
		{
			XmlElement newPropElement;

			// Interface declarations only distinguish arrays from everything else; computed and
			// class-typed properties use the plain interface template here.
			if (prop.IsArray)
				newPropElement = TemplateHandler.InstantiateTemplateElement("InterfaceArrayProperty");
			else
				newPropElement = TemplateHandler.InstantiateTemplateElement("InterfaceProperty");

			return newPropElement;
		}


		#region Properties

		/// <summary>
		/// The interface manager that contains the RuleInterface to use
		/// </summary>
		public RuleInterfaceManager InterfaceManager
		{
			get { return _interfaceManager; }
		}


		/// <summary>
		/// The filename of the generated interface file
		/// </summary>
		public string InterfaceFileName
		{
			get { return _interfaceFileName; }
			set { _interfaceFileName = value; }
		}

		/// <summary>
		/// The TextWriter where the "Inteface" code file will be sent.
		/// Note that this is now separate from CodeWriter where the common
		/// code file will be sent.
		/// </summary>
		public TextWriter InterfaceWriter
		{
			get { return _interfaceWriter; }
			set {_interfaceWriter = value; }
		}


		#endregion

		#region Data




		private RuleInterfaceManager _interfaceManager;

		private TextWriter _interfaceWriter;
		/// <summary>
		/// Empty rather than null until InitializeCodeGenContext sets the path without extension.
		/// </summary>
		private string _interfaceFileName = "";
		#endregion
	}


}
