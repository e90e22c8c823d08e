/*
 * Gives script code an execution context built around one host object, so that bare names resolve
 * first to that object's instance properties and fields, public or not, through reflection, and
 * only then to local bindings and the outer context chain. The constructor fixes the host object
 * and the outer context, registers itself with an outer context that tracks derived contexts, and
 * binds "this" locally. Reads (GetValue, TryGetValue, HasVariable) and writes (BindVariable) all
 * check for a property of the name first, and check for a field only when no such property exists.
 * Writes convert the value to the member's type where needed, and names that match no member go to
 * the outer context or become new local bindings.
 */
using System;
using System.Reflection;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// An ObjectContext is a JavaScriptExecutionContext that has a reference to one instance of a variable, 
    /// which can be referenced by 'this'.  Variables with names like other fields and properties of the 
    /// 'this' instance will be accessed via reflection on the 'this' instance.
    /// </summary>
    internal class ObjectContext : JavaScriptExecutionContext
    {
        /// <summary>
        /// The host object that "this" and member lookups refer to; the constructor sets it once
        /// and rejects null.
        /// </summary>
        private object _self;
        /// <summary>
        /// Runtime type of _self, cached so every lookup reflects on the actual type of the host
        /// object.
        /// </summary>
        private Type _selfType;

        /// <summary>
        /// Construct an ObjectContext from a self object
        /// </summary>
        /// <param name="self">Any object that is not null</param>
        /// <param name="baseContext">An execution context that is not null.</param>
        /// <exception cref="System.ArgumentNullException">Constructor argument cannot be null.</exception>
        internal ObjectContext(object self, IContext baseContext)
        {
            string errorMessage;

            // Both arguments are logged and rejected before any state is set, so a constructed
            // context always has a host object and an outer context.
            if (self == null)
            {
                errorMessage = "ObjectContext cannot have a null instance"; 
                LogUtility.Error(errorMessage, null, LogEventTypes.OtherEvent);
                throw new ArgumentNullException(errorMessage);
            }
            if (baseContext == null)
            {
                errorMessage = "ObjectContext cannot have a null base context";
                LogUtility.Error(errorMessage, null, LogEventTypes.OtherEvent);
                throw new ArgumentNullException(errorMessage);
            }

            OuterContext = baseContext;
            _self = self;
            _selfType = _self.GetType();

            // Only an outer context that implements IContextDerivation learns about this context,
            // and it receives it keyed by the host object.
            if (OuterContext as IContextDerivation is IContextDerivation)
            {
                ((IContextDerivation)OuterContext).RegisterDerivedContext(self, this);
            }

            // TryGetValue has no special case for "this" and finds it through this local binding
            // in the base lookup.
            this.BindLocal("this", _self);
        }

        /// <summary>
        /// Creates a new context over the same host object and outer context; its constructor
        /// registers it with the outer context again under the same host object.
        /// </summary>
        public override IContext New()
        {
            return new ObjectContext(_self, OuterContext);
        }

        /// <summary>
        /// Builds a child context for another host object. The new context registers itself with
        /// outerContext in its constructor, and this context also records it under the given index.
        /// </summary>
        protected override IContext New(object index, object self, IContext outerContext)
        {
            ObjectContext context = new ObjectContext(self, outerContext);
            this.RegisterDerivedContext(index, context);
            return context;
        }

        /// <summary>
        /// Bind a value to a name.  If 'this.name' exists as a writable instance variable
        /// on this._self it will bind there.  Otherwise, it will search up the outer context
        /// until it finds a context where the name is bound and will bind it there.  If it
        /// is not bound anywhere, a new binding will be created in the execution context
        /// where this method was invoked.
        /// </summary>
        /// <param name="variableName">name of the variable to bind</param>
        /// <param name="value">value to bind to the variableName</param>
        /// <exception cref="ArgumentException">
        /// if <paramref name="variableName"/> is "this"
        /// </exception>
        public override void BindVariable(string variableName, object value)
        {
            bool defined = false;
            string errorMessage;

            if(variableName == "this")
            {
                errorMessage = "Unable to reassign this in object context";
                LogUtility.Error(errorMessage, this, LogEventTypes.OtherEvent);
                throw new ArgumentException(errorMessage);
            }

            // A null value skips the member search and becomes a base-class binding, so this
            // method never writes null into a property or field of the host object.
            if (value == null)
            {
                base.BindVariable(variableName, value);
                return;
            }
            Type valueType = value.GetType();

            // The lookup includes non-public instance properties. A property of this name takes
            // precedence, and fields are searched only when no property is found.
            PropertyInfo selfPropertyInfo = _selfType.GetProperty(variableName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (selfPropertyInfo != null)
            {
                MethodInfo setter = selfPropertyInfo.GetSetMethod(true);
                if (setter != null)
                {
                    object convertedValue;
                    // Conversion is tried only when the value is neither exactly the property type
                    // nor assignable to it. For example, an int 5 bound to a double property
                    // becomes 5.0 through Convert.ChangeType, while any value bound to an object
                    // property is stored unchanged.
                    if (!selfPropertyInfo.PropertyType.Equals(valueType) && !(selfPropertyInfo.PropertyType.IsInstanceOfType(value)))
                    {
                        try
                        {
                            convertedValue = Convert.ChangeType(value, selfPropertyInfo.PropertyType);
                        }
                        catch (Exception)
                        {
                            // Any conversion failure, such as "abc" for an int property, is logged
                            // and reported as a ScriptException naming both types.
                            errorMessage = string.Format("Unable to set property {0} on an instance of type {1}. " +
                            "Cannot convert from type {2} to {3}",
                            variableName, _selfType.Name, value.GetType().FullName, selfPropertyInfo.PropertyType.FullName);
                            LogUtility.Error(errorMessage);
                            throw new GALDALOR.BRIX.Scripting.ScriptException(errorMessage);
                        }
                    }
                    else
                    {
                        convertedValue = value;
                    }
                    setter.Invoke(_self, new object[] { convertedValue });
                    defined = true;
                }
                else
                {
                    // A property that exists but has no setter, not even a private one, ends the
                    // binding with an exception. It does not fall through to fields, the outer
                    // context or a local binding.
                    errorMessage = string.Format("Unable to set property {0} on type {1}. Property has no setter", variableName, _selfType.Name);
                    LogUtility.Error(errorMessage, null, LogEventTypes.OtherEvent);
                    throw new ArgumentNullException(errorMessage);
                }
            }
            else
            {
                FieldInfo selfFieldInfo = _selfType.GetField(variableName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                if (selfFieldInfo != null)
                {
                    object convertedValue;
                    // Fields use the same exact-type or assignable test as properties before
                    // converting.
                    if (!selfFieldInfo.FieldType.Equals(valueType) && !(selfFieldInfo.FieldType.IsInstanceOfType(value)))
                    {
                        convertedValue = Convert.ChangeType(value, selfFieldInfo.FieldType);
                    }
                    else
                    {
                        convertedValue = value;
                    }
                    selfFieldInfo.SetValue(_self, convertedValue);
                    defined = true;
                }
            }
            // A host that is a dynamic type instance gets one more chance: a name declared on its
            // dynamic type is set through SetProperty with the unconverted value.
            if(!defined && _self is IDynamicTypeInstance)
            {
                IDynamicTypeInstance typeInstance = _self as IDynamicTypeInstance;
                if(typeInstance.Type != null && typeInstance.Type.HasProperty(variableName))
                {
                    typeInstance.SetProperty(variableName, value);
                    defined = true;
                }
            }
            // An unmatched name updates the nearest outer binding if there is one. The name
            // becomes a new binding in this context only when the outer context reports no
            // binding.
            if (!defined)
            {
                if (!OuterContext.SetValueIfDefined(variableName, value))
                {
                    base.BindVariable(variableName, value);
                }
            }
        }

        public override object GetValue(string varName)
        {
            if (varName == "this")
            {
                return _self;
            }

            // Test if an instance variable exists with this name
            bool defined = false;
            object value = null;

            // A property with a getter supplies the value. A property without a getter leaves the
            // name undefined here, and no field of the same name is tried.
            PropertyInfo selfPropertyInfo = _selfType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (selfPropertyInfo != null)
            {
                MethodInfo getter = selfPropertyInfo.GetGetMethod(true);
                if (getter != null)
                {
                    value = getter.Invoke(_self, new object[] { });
                    defined = true;
                }
            }
            else
            {
                FieldInfo selsfFieldInfo = _selfType.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (selsfFieldInfo != null)
                {
                    value = selsfFieldInfo.GetValue(_self);
                    defined = true;
                }
            }
            
            // TryGetValue here is this class's override, so it repeats the member lookup and then
            // searches local bindings and the outer context. If it fails, the outer context is
            // asked again, and finally the base GetValue handles the unbound name.
            if(!defined)
            {
                if (TryGetValue(varName, out value))
                {
                    return value;
                }
                if (!OuterContext.TryGetValue(varName, out value))
                {
                    value = base.GetValue(varName);

                }
            }
            return value;
        }

        /// <summary>
        /// Resolution order is host property, host field, local bindings (where "this" lives), then
        /// the outer context; value is reset to null before the search starts.
        /// </summary>
        public override bool TryGetValue(string varName, out object value)
        {
            bool defined = false;
            value = null;

            PropertyInfo selfPropertyInfo = _selfType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (selfPropertyInfo != null)
            {
                MethodInfo getter = selfPropertyInfo.GetGetMethod(true);
                if (getter != null)
                {
                    value = getter.Invoke(_self, new object[] { });
                    defined = true;
                }
            }
            else
            {
                FieldInfo selsfFieldInfo = _selfType.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (selsfFieldInfo != null)
                {
                    value = selsfFieldInfo.GetValue(_self);
                    defined = true;
                }
            }

            if (defined)
            {
                return true;
            }

            // If a variable called varName is defined locally
            if (base.TryGetValue(varName, out value))
            {
                return true;
            }

            // Find the first outer context in which varName is bound
            if (OuterContext == null)
            {
                // With no outer context, the search ends with false and a null value.
                value = null;
                return false;
            }

            return OuterContext.TryGetValue(varName, out value); 
        }

        /// <summary>
        /// A property counts only if it has a getter, which matches what GetValue can read.
        /// Otherwise the outer chain is checked before local bindings.
        /// </summary>
        public override bool HasVariable(string varName)
        {
            if (varName == "this")
            {
                return true;
            }

            bool defined = false;

            PropertyInfo selfPropertyInfo = _selfType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (selfPropertyInfo != null)
            {
                MethodInfo getter = selfPropertyInfo.GetGetMethod(true);
                if (getter != null)
                {
                    defined = true;
                }
            }
            else
            {
                FieldInfo selsfFieldInfo = _selfType.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (selsfFieldInfo != null)
                {
                    defined = true;
                }
            }

            if (!defined)
            {
                defined = OuterContext.HasVariable(varName) || base.HasVariable(varName);
            }

            return defined;
        }
    }
}
