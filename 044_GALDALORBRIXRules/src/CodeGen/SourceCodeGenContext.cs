/*
 * Extends the shared generation context with what source-text generation needs: the target folder,
 * the base class and namespace of the generated code, a writer for the output, COM settings, and a
 * TemplateHandler whose XML templates supply property elements. Subclasses can override how type
 * names map to identifiers, the class indentation and the namespace.
 */
using System;
using System.IO;
using System.Xml;
using System.CodeDom;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.CodeGen
{
  public abstract class SourceCodeGenContext : CodeGenContext
  {
    private string _baseClassName = "";
    private string _codeFileName = "";
    /// <summary>
    /// Used as the namespace of generated code unless a caller sets another.
    /// </summary>
    private string _namespace = "DefaultNamespace";
    private TextWriter _codeWriter;

    private string _targetFolder = "";

    /// <summary>
    /// Every instance gets one, because the folder constructor chains to the parameterless one.
    /// </summary>
    private TemplateHandler _templateHandler;

    // COM
    private bool _isComEnabled;
    private Guid _guid;

    protected SourceCodeGenContext()
    {
      _templateHandler = new TemplateHandler();
    }

    protected SourceCodeGenContext(string targetFolder) : this()
    {
      _targetFolder = targetFolder;
    }
   
    public string TargetFolder
    {
      get { return _targetFolder; }
      set { _targetFolder = value; }

    }

    internal TemplateHandler TemplateHandler
    {
      get { return _templateHandler; }
    }

    /// <summary>
    /// By default returns the name unchanged.
    /// </summary>
    public virtual string GetTypeId(string typeName)
    {
      return typeName;
    }

    public virtual string ClassIndentString
    {
      get { return "\t"; }
    }

    public string BaseClassName
    {
      get { return _baseClassName; }
      set { _baseClassName = value; }

    }

    public string CodeFileName
    {
      get { return _codeFileName; }
      set { _codeFileName = value; }

    }

    public virtual string Namespace
    {
      get { return _namespace; }
      set { _namespace = value; }

    }

    public TextWriter CodeWriter
    {
      get { return _codeWriter; }
      set { _codeWriter = value; }
    }

    #region COM properties
    public bool IsComEnabled
    {
      get { return _isComEnabled; }
      set { _isComEnabled = value; }
    }

    public Guid Clsid
    {
      get { return _guid; }
      set { _guid = value; }
    }
    #endregion COM properties

    /// <summary>
    /// Create an XML property element for a prop variable declaration
    /// </summary>
    /// <param name="prop">The variable declaration of the property</param>
    /// <returns>An array property element if the property is an array, otherwise a property element</returns>
    public virtual XmlElement NewPropElement(Vardec prop)
    {
      XmlElement xmlElement;
      // Array declarations use the PublicArrayProperty template and all others use PublicProperty.
      // The element comes from InstantiateTemplateElement and is not filled in here.
      if (prop.IsArray)
      {
        xmlElement = this.TemplateHandler.InstantiateTemplateElement("PublicArrayProperty");
      }
      else
      {
        xmlElement = this.TemplateHandler.InstantiateTemplateElement("PublicProperty");
      }

      return xmlElement;

    }

    /// <summary>
    /// Adds no checks of its own, so only the class-name test in the base class runs.
    /// </summary>
    public override bool Validate()
    {
      bool valid = base.Validate();
      return valid;
    }
  } // class SourceCodeGenContext
} // namespace GALDALOR.BRIX.Rules.CodeGen
