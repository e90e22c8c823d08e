/*
 * Models a script-defined class and emits it as a real CLR type through Reflection.Emit when its
 * library is built. Adding a member marks both the class and its owning library dirty. MakeType
 * rebuilds only when the class is dirty or not yet made. It emits a dynamic base first, defines a
 * field per property, compiles methods against a fresh class scope, creates the type and then lets
 * each method initialize against the finished type. Type and CreateInstance build the library
 * lazily, and the IDynamicObject get, set and invoke members throw NotSupportedException.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.JavaScript {
  public class Class : IDynamicType, IDynamicObject {
    /// <summary>
    /// Parent scope for the class scope when there is no dynamic base class.
    /// </summary>
    IScope _outerScope;

    /// <summary>
    /// Recreated on every MakeType. It holds each field's FieldInfo and, as This, the TypeBuilder
    /// that methods compile against.
    /// </summary>
    Scope _classScope;

    /// <summary>
    /// Starts true so the first MakeType always builds.
    /// </summary>
    bool _isDirty = true;

    TypeBuilder _typeBuilder;

    Type _type;

    ClassLibrary _classLibrary;

    public bool IsDirty {
      get { return _isDirty; }
    }

    /// <summary>
    /// A CLR base given at construction. With a dynamic base, MakeType overwrites it with the base
    /// class's emitted type.
    /// </summary>
    Type _baseType;

    Class _baseClass;

    PropertyCollection _properties;

    public PropertyCollection Properties {
      get { return _properties; }
      set { _properties = value; }
    }

    MethodCollection _methods;

    public MethodCollection Methods {
      get { return _methods; }
      set { _methods = value; }
    }

    public Class () {
      _methods = new MethodCollection();
      _properties = new PropertyCollection();
      _baseType = null;
      _baseClass = null;
    }

    public Class (string className)
      : this("", className) {
    }

    public Class (string nameSpace, string className)
      : this() {
      this.Namespace = nameSpace;
      this.Name = className;
      this.IsPublic = false;
    }

    public Class (string nameSpace, string className, Type baseClass) 
      : this(nameSpace, className) {
      _baseType = baseClass;
    }

    public Class (string className, Type baseClass) 
      : this("", className, baseClass) {
    }

    public Class (string nameSpace, string className, Class baseClass) 
      : this(nameSpace, className) {
      _baseClass = baseClass;
    }

    public Class (string className, Class baseClass) 
      : this("", className, baseClass) {
    }

    public bool IsPublic { get; set; }

    /// <summary>
    /// Returns only _baseType, so for a dynamic base it is null until MakeType has run.
    /// </summary>
    public Type BaseClass { get { return _baseType; } }

    /// <summary>
    /// Builds every dirty class of the owning library, not just this one. It needs Library, which
    /// ClassLibrary.AddClass sets.
    /// </summary>
    public void BindType () {
      _classLibrary.MakeLibrary();
    }

    public IScope ClassScope { get { return _classScope; } }

    #region IDynamicType Members

    public IScope OuterScope {
      get { return _outerScope; }
      internal set { _outerScope = value; }
    }

    public string Name { get; private set; }

    public ITypeSystem TypeSystem {
      get { return ClassLibraryManager.Current; }
    }

    /// <summary>
    /// Creates an instance of the type defined by this Class instance.
    /// </summary>
    public object CreateInstance (object[] constructorArgs) {
      object result = null;
      // The library is built on demand. If the type still does not exist afterwards, null is
      // returned instead of an instance.
      if (!TypeIsMade) {
        _classLibrary.MakeLibrary();
      }
      if (_type != null) {
        // Only create an instance if the type has properly been created.
        result = Activator.CreateInstance(_type, constructorArgs);
      }
      return result;
    }

    #endregion

    public string Namespace { get; private set; }

    /// <summary>
    /// Stores the class library to which this type belongs.
    /// </summary>
    /// <value>The library.</value>
    public ClassLibrary Library {
      get { return _classLibrary; }
      internal set { _classLibrary = value; }
    }

    /// <summary>
    /// Gets the name, including namespace of this class.
    /// </summary>
    /// <value>The full name.</value>
    public string FullName {
      get {
        if (String.IsNullOrEmpty(Namespace)) {
          return Name;
        }

        // For example, Namespace "geo" and Name "Circle" give "geo.Circle"; an empty namespace
        // gives just "Circle".
        return Namespace + "." + Name;
      }
    }

    public Assembly Assembly { get; set; }

    public Class Add (Property property) {
      return AddMember(property);
    }

    public Class Add (Method method) {
      return AddMember(method);
    }

    /// <summary>
    /// Adds a property definition to this class.
    /// </summary>
    /// <param name="property">The Property object associated with this property.</param>
    public Class AddMember (Property property) {
      // A nameless or duplicate property throws rather than being ignored. Only a successful add
      // marks the class dirty.
      if (String.IsNullOrEmpty(property.Name)) {
        string msg = "Unable to add nameless property to Class " + this.Name;
        LogUtility.Error(msg, this, LogEventTypes.OtherEvent);
        throw new ApplicationException(msg);
      }
      if (_properties.ContainsKey(property.Name)) {
        string msg = String.Format("ERROR: Property {0} already defined in class {1}. Unable to add property",
                            property.Name, this.Name);
        LogUtility.Error(msg, this, LogEventTypes.OtherEvent);
        throw new ApplicationException(msg);
      }
      _properties.Add(property);
      _Touch();
      return this;
    }

    /// <summary>
    /// Adds a method to this class.
    /// </summary>
    /// <param name="method">The method.</param>
    public Class AddMember (Method method) {
      if (String.IsNullOrEmpty(method.Name)) {
        string msg = "Unable to add nameless method to Class " + this.Name;
        LogUtility.Error(msg, this, LogEventTypes.OtherEvent);
        throw new ApplicationException(msg);
      }
      if (_methods.ContainsKey(method.Name)) {
        string msg = String.Format("ERROR: Method {0} already defined in class {1}. Unable to add method", method.Name, this.Name);
        LogUtility.Error(msg, this, LogEventTypes.OtherEvent);
        throw new ApplicationException(msg);
      }

      _methods.Add(method);
      // The back-reference lets the method reach its owning class.
      method.Class = this;
      _Touch();
      return this;
    }

    /// <summary>
    /// Makes the type represented by this class at runtime and stores it in the _type field.
    /// </summary>
    /// <param name="moduleBuilder">The module builder.</param>
    public Type MakeType (ModuleBuilder moduleBuilder) {
      // A clean, already made type is reused, so repeated library builds only re-emit classes
      // changed since.
      if (_type != null && !_isDirty) {
        return _type;
      }
      if (_baseClass != null) {
        // The dynamic base is emitted first, through this same method, so its finished Type can be
        // the parent in DefineType.
        _baseType = _baseClass.MakeType(moduleBuilder);
      }
      // With a dynamic base, the new scope's parent is the base's class scope, so names resolved
      // there can also be found from this class.
      IScope scope = _baseClass != null ? _baseClass.ClassScope : _outerScope;
      _classScope = new Scope(TypeBindingScheme.CLR,
                              scope,
                              null);
      TypeAttributes typeAttr = IsPublic ? TypeAttributes.Public : 0;
      if (_baseType != null) {
        _typeBuilder = moduleBuilder.DefineType(FullName, typeAttr, _baseType);
      } else {
        if (_baseClass != null) {
          // This path is taken only when _baseType is still null after the base class was made.
          _typeBuilder = moduleBuilder.DefineType(FullName, typeAttr, _baseClass._typeBuilder);
        } else {
          _typeBuilder = moduleBuilder.DefineType(FullName, typeAttr);
        }
      }
      // Methods compiled below resolve the class's own type through This, so it must be set before
      // Compile.
      _classScope.This = _typeBuilder;
      foreach (Property property in _properties) {
        // Each property becomes a field, public or private per its flag. It is also registered in
        // the class scope by name, with its type's full name and FieldBuilder, so method bodies
        // can address it.
        FieldAttributes fieldAttr = property.IsPublic ? FieldAttributes.Public : FieldAttributes.Private;
        FieldBuilder fb = _typeBuilder.DefineField(property.Name, property.Type, fieldAttr);
        _classScope.AddField(property.Name, property.Type.FullName);
        _classScope.SetFieldInfo(property.Name, fb);
      }

      foreach (Method method in _methods) {
        // All methods must be compiled into the TypeBuilder before CreateType, which finalizes the
        // type.
        method.Compile(_typeBuilder, _classScope);
      }

      _type = _typeBuilder.CreateType();

      // Initialize the methods of the class
      // after the type has been created.
      foreach (Method method in _methods) {
        // InitializeType receives the created Type, which exists only after CreateType.
        method.InitializeType(_type);
      }

      _Untouch();
      return _type;
    }

    public bool TypeIsMade {
      get { return _type != null && !_isDirty; }
    }

    public Type Type {
      get {
        if (!TypeIsMade) {
          _classLibrary.MakeLibrary();
        }
        return _type;
      }
    }

    /// <summary>
    /// Factory that creates a new Property object.
    /// </summary>
    public static Property Property (Type t, string name) {
      return new Property(t, name);
    }

    public static Method Method (Type type, string name, IFunctionExpression functionExpression) {
      return new Method(type, name, functionExpression);
    }

    /// <summary>
    /// A factory for making Method objects.
    /// </summary>
    public static Method Method (string name, IFunctionExpression functionExpression) {
      return new Method(name, functionExpression);
    }


    #region IDynamicObject Members

    public object GetProperty (string propertyName) {
      throw new NotSupportedException();
    }

    public void SetProperty (string propertyName, object value) {
      throw new NotSupportedException();
    }

    public bool HasProperty (string propertyName) {
      return _properties.ContainsKey(propertyName);
    }

    public bool HasMethod (string methodName) {
      return _methods.ContainsKey(methodName);
    }

    public object InvokeMethod (string methodName, object[] arguments) {
      throw new NotSupportedException();
    }

    #endregion

    /// <summary>
    /// Also marks the owning library dirty so its next MakeLibrary rebuilds. Before AddClass,
    /// _classLibrary is null and only this class is marked.
    /// </summary>
    private void _Touch () {
      _isDirty = true;
      if (_classLibrary != null) {
        _classLibrary.Touch();
      }
    }

    private void _Untouch () {
      _isDirty = false;
    }
  }
}
