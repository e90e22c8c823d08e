using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.JavaScript {
  /// <summary>
  /// Holds script classes by full name and emits them all into one dynamic assembly. Each rebuild
  /// defines a new assembly.
  /// </summary>
  public class ClassLibrary {
    private bool _isDirty;

    public string Name { get; set; }

    private AssemblyBuilder _asmBuilder;

    private ModuleBuilder _module;

    private Dictionary<string, Class> _classes;

    private List<string> _usingNamespaces;

    static object syncRoot = new object();

    /// <summary>
    /// Guarantees Current exists before first use.
    /// </summary>
    static ClassLibrary () {
      Initialize();
    }

    /// <summary>
    /// This constructor leaves _classes null, so AddClass and lookups on such an instance throw.
    /// </summary>
    public ClassLibrary () {
      Name = "DummyLibrary";
    }

    public ClassLibrary (string name) {
      Name = name;
      _classes = new Dictionary<string, Class>();
    }

    public ClassLibrary (string name, IEnumerable<string> usingNamespaces) {
      Name = name;
      _classes = new Dictionary<string, Class>();
      _usingNamespaces = new List<string>(usingNamespaces);
    }

    /// <summary>
    /// Gets the current internal library hold by each JavaScript exepression. There is only
    /// one global library target at a time, so put the static here so we don't have to put it
    /// in every expression.
    /// </summary>
    public static ClassLibrary Current { get; set; }

    /// <summary>
    /// Initializes the current library object in effect.
    /// </summary>
    public static void Initialize () {
      // Each re-initialization raises the major version by one, so every rebuilt assembly gets a
      // distinct identity. For example, 1.x becomes 2.x.
      Version curVersion;
      lock (syncRoot) {
        if (ClassLibrary.Current != null) {
          curVersion = ClassLibrary.Current.CurrentVersion;
        } else {
          curVersion = new Version(0, 0, 0, 0);
        }
        ClassLibrary.Current = new ClassLibrary("Brix.Scripting.DynamicClasses");
        ClassLibrary.Current.CurrentVersion = new Version(curVersion.Major + 1, curVersion.MinorRevision, curVersion.MajorRevision, curVersion.MinorRevision);
      }
    }


    internal void Touch () {
      _Touch();
    }

    public System.Version CurrentVersion { get; set; }

    public ClassLibrary AddClass (Class c) {
      string fullName = c.FullName;
      if (_classes.ContainsKey(fullName)) {
        string msg = String.Format("Warning: Class library {0} already contains a class {1}",
                            this.Name,
                            fullName);
        LogUtility.Error(msg, this, LogEventTypes.OtherEvent);
        throw new ApplicationException(msg);
      }
      _classes.Add(c.FullName, c);
      c.Library = this;
      _Touch();
      return this;
    }

    public void MakeLibrary () {
      MakeLibrary(false);
    }

    /// <summary>
    /// Every class is re-emitted into a fresh assembly, so types from earlier builds stay loaded
    /// alongside the new ones.
    /// </summary>
    public void MakeLibrary (bool forceBuild) {
      if (!forceBuild && !IsDirty) {
        return;
      }
      _InitializeAssembly();

      foreach (Class c in _classes.Values) {
        Type t = c.MakeType(_module);
        // Each new type is cached so script type binding finds the latest emitted version.
        CodeGen.Scope.CacheDynamicType(t);
      }
      _Untouch();
    }

    public void MakeLibrary (string assemblyName, bool forceBuild) {
      this.Name = assemblyName;
      MakeLibrary(forceBuild);
    }

    /// <summary>
    /// Used for debugging.
    /// Saves the dynamically generated assembly to a file on disk so that we can
    /// inspect it with tools like IL Disassembler.
    /// </summary>
    public void SaveAssemblyToFile () {
      // Works only after MakeLibrary has run, because RunAndSave is needed and _asmBuilder is
      // otherwise null.
      _asmBuilder.Save(this.Name + ".dll");
    }

    /// <summary>
    /// Determines whether this instance is dirty.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is dirty; otherwise, <c>false</c>.
    /// </value>
    public bool IsDirty {
      get { return _isDirty; }
    }

    /// <summary>
    /// Gets the using namespaces for this library.
    /// </summary>
    /// <value>The using namespaces.</value>
    public IList<string> UsingNamespaces {
      get { return _usingNamespaces; }
    }


    public bool HasType (string typeName) {
      return _classes.ContainsKey(typeName);
    }

    public Class GetClass (string typeName) {
      if (!_classes.ContainsKey(typeName)) {
        return null;
      }
      return _classes[typeName];
    }

    /// <summary>
    /// Tries to find the type specified in the typeName. If the class name is
    /// fully-qualified with a namespace, it will find the class there. If not,
    /// it will check for a class that has a fully-qualified name that ends
    /// with the class name. It will return the first partial match it finds.
    /// </summary>
    /// <param name="typeName">Name of the type.</param>
    public Class FindType (string typeName) {
      // If the name is not an exact key, the first class whose full name ends in "." plus the name
      // is used. For example, "Order" matches "sales.Order". Dictionary order decides between
      // ties.
      Class result = null;
      result = this.GetClass(typeName);
      if (result == null) {
        // there isn't an existing class with that full name. Look for a class whose name ends with it.
        foreach (Class c in _classes.Values) {
          string fullyQualifiedName = c.FullName;
          if (fullyQualifiedName == typeName) {
            result = c;
            break;
          }
          int typeNameLength = fullyQualifiedName.Length;
          int foundStringIndex = fullyQualifiedName.LastIndexOf(typeName);
          // The match must sit at the end, with a dot right before it, so "Order" does not match
          // "sales.PurchaseOrder".
          if (typeNameLength - foundStringIndex == typeName.Length
            && foundStringIndex > 0
            && fullyQualifiedName[foundStringIndex - 1] == '.') {
            // we found an instance where a namespace-qualified type name equals the typename given
            result = c;
            break;
          }
        }
      }
      return result;
    }


    #region Private methods

    private void _Touch () {
      _isDirty = true;
    }

    private void _Untouch () {
      _isDirty = false;
    }

    /// <summary>
    /// Initializes the assembly builder and creates a new module.
    /// </summary>
    private void _InitializeAssembly () {
      AssemblyBuilderAccess asmAccessFlags = AssemblyBuilderAccess.RunAndSave;
      AppDomain currentDomain = AppDomain.CurrentDomain;
      AssemblyName asmName = new AssemblyName();
      asmName.Name = this.Name;
      asmName.Version = CurrentVersion;
      _asmBuilder = currentDomain.DefineDynamicAssembly(asmName, asmAccessFlags);

      string moduleName = this.Name + "Module";
      string moduleFileName = this.Name + ".dll";
      // Only RunAndSave is used here, so the save-capable module with a file name is always the
      // one defined.
      if (asmAccessFlags == AssemblyBuilderAccess.Run) {
        _module = _asmBuilder.DefineDynamicModule(moduleName, true);
      } else {
        _module = _asmBuilder.DefineDynamicModule(moduleName, moduleFileName, true);
      }
    }
    #endregion
  }
}
