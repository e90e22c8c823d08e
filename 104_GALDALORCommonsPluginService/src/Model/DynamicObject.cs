/*
 * Models a named node in a workspace tree whose dynamic children are looked up by DynamicName and
 * exposed to scripting as properties, plus one method, SetDynamicName, for renaming a child. A
 * rename goes through the DynamicName setter. The setter stores the name without journaling,
 * revalidates it, replaces the parent relation with a DynamicRelation, and then journals one
 * script line: a SetDynamicName call on a dynamic parent, or otherwise a property change on this
 * object. OnParentRelationChanged reacts to reparenting, and the _changingRelation flag stops it
 * from redoing that work while SetDynamicParentRelation swaps the relation. Static helpers pick
 * unique names, and the operators do Length arithmetic through GetValue.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Utils;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    public class DynamicObject : WorkspaceObject, IDynamicObject
    {
        /// <summary>
        /// True only while SetDynamicParentRelation replaces the parent relation.
        /// OnParentRelationChanged checks it and returns right after revalidating the name, so the
        /// swap neither recomputes ScriptableName nor starts another swap.
        /// </summary>
        private bool _changingRelation;

        /// <summary>
        /// Can be null when the object was built from a parent alone; OnParentRelationChanged then
        /// fills it from a PropertyRelation's PropertyName.
        /// </summary>
        private string _dynamicName;

        /// <summary>
        /// The only method name that HasMethod accepts and InvokeMethod acts on, and the name
        /// ChangeDynamicNameInScripting writes into the journal, so the journaled call matches what
        /// InvokeMethod handles.
        /// </summary>
        private const string SetDynamicNameMethodName = "SetDynamicName";

        /// <summary>
        /// Create a dynamic object that has no parent.
        /// </summary>
        public DynamicObject(string dynamicName)
        {
            // Only this constructor rejects a null name; the parent-based constructors accept null
            // and leave the name to be filled later.
            if (dynamicName == null)
            {
                throw new ArgumentNullException("dynamicName");
            }

            _dynamicName = dynamicName;
        }

        /// <summary>
        /// Create a dynamic object.
        /// </summary>
        public DynamicObject(Concept parent = null)
            : this(parent, (string)null)
        {
        }

        public DynamicObject(Concept parent, string dynamicName)
            : base(parent, null)
        {
            _dynamicName = dynamicName;
            // SetParent is called only for a non-null parent, so DynamicObject(null) builds a
            // detached object with no name.
            if (parent != null)
            {
                this.SetParent(parent);
            }
        }

        /// <summary>
        /// Create a dynamic object based on an expression.
        /// </summary>
        protected DynamicObject(Concept parent, Expression<Func<DynamicObject>> propertyInfo)
            : this(parent, ExpressionUtilities.GetName(propertyInfo))
        {
            // This check runs only after the chained constructor has already passed propertyInfo
            // to ExpressionUtilities.GetName.
            if (propertyInfo == null)
            {
                throw new ArgumentNullException("propertyInfo");
            }
        }
                
        [Required]
        [UniquePropertyValue]
        [JavascriptNameValidation]
        public virtual string DynamicName
        {
            get { return _dynamicName; }
            set
            {
                // string.Equals is ordinal, so a change of case alone counts as a rename, while
                // assigning the current name does nothing.
                if (!string.Equals(_dynamicName, value))
                {
                    string oldDynamicName = _dynamicName;
                    // The new name is stored inside a journal suspension scope with NoValidation;
                    // the journal entry for the rename is written explicitly further down, after
                    // the relation is rebuilt.
                    using (GetJournalService().Suspend())
                    {
                        // If SetValue reports no change, the setter returns before validation, the
                        // relation swap and journaling.
                        if (!SetValue(ref _dynamicName, value, "DynamicName", PropertyChangedFlags.NoValidation))
                            return;
                    }
                    // Validation runs after the store so ValidateProperty checks the new value;
                    // SetDynamicParentRelation then replaces the relation to the parent with a new
                    // DynamicRelation.
                    TriggerDynamicNameValidation(GetParent());
                    SetDynamicParentRelation();

                    // A parent that is not an IScriptableObject becomes null here and takes the
                    // else branch. Example: renaming child "A" to "B" under a dynamic parent
                    // journals a SetDynamicName call on that parent with arguments "A" and "B";
                    // under any other parent it journals a DynamicName property change on this
                    // object.
                    IScriptableObject parent = GetParent() as IScriptableObject;
                    if (parent is IDynamicObject)
                    {
                        ChangeDynamicNameInScripting(parent, oldDynamicName, value);
                    }
                    else
                    {
                        ChangeDynamicPropertyInScripting(this, "DynamicName", value);
                    }
                }
            }
        }
        
        #region IDynamicObject
        
        [System.Xml.Serialization.XmlIgnore]
        public virtual object DynamicValue
        {
            // The object is its own value and IsSimpleType is false, so GetProperty returns such a
            // child itself and SetProperty replaces it rather than assigning into it;
            // DynamicValueObject overrides both members.
            get { return this; }
            set { throw new InvalidOperationException(); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public virtual bool IsSimpleType
        {
            get { return false; }
        }

        #endregion

        #region IScriptExecutionContext implementation

        /// <summary>
        /// Returns the matching property object from the dynamic object's children or a scripting property of the same name as the field exists on the dynamic object.
        /// </summary>
        /// <param name="propertyName">Same as the dynamic name of the child or property</param>
        /// <returns>Returns the dynamic value of the matching child or the value of the property on the dynamic object.</returns>
        public virtual object GetProperty(string propertyName)
        {
            // A dynamic child with that name wins; only when there is none is a public property of
            // the runtime type read by reflection.
            var child = FindChild(propertyName);
            //First try to find if there is a child object with the named property
            if (child == null)
            {
                var property = GetType().GetProperty(propertyName);
                if (property != null)
                {
                    // Only value-type properties and properties whose type can hold an
                    // IScriptableObject, such as object, are returned. Other reference-type
                    // properties, for example a string property, fall through to the
                    // InvalidOperationException below.
                    if (!property.PropertyType.IsClass || property.PropertyType.IsAssignableFrom(typeof(IScriptableObject)))
                        return property.GetValue(this );
                }
            }
            // A simple child hands out its value, while a complex child is returned as the object
            // itself.
            if (child != null && child.IsSimpleType)
                return child.DynamicValue;
            if (child == null)
            {
                throw new InvalidOperationException();
            }
            else
            {
                return child;
            }
        }
        
        /// <summary>
        /// Set the child's dynamic value of the matching child or the value of the property on the dynamic object.
        /// </summary>
        /// <param name="propertyName">Same as the dynamic name of the child or property</param>
        /// <param name="value">The value to be set</param>
        public virtual void SetProperty(string propertyName, object value)
        {
            var child = FindChild(propertyName);
            if (child != null)
            {
                // A simple child takes the value in place and keeps its position in the tree.
                if (child.IsSimpleType)
                {
                    child.DynamicValue = value;
                    return;
                }
            }

            var dynamicObject = value as IDynamicObject;
            // A value of the wrong type is refused before any existing child is detached.
            if (!(value is IDynamicObject))
                throw new InvalidOperationException("Only dynamic object instance can be set as child of this object.");
            ((IRelationalObject)child)?.SetParent(null);
            dynamicObject.SetParent(this);
        }

        /// <summary>
        /// Returns true if the type has the queried property as child or property.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public bool HasProperty(string propertyName)
        {
            // Answers from dynamic children alone via FindChild, so a name served only by
            // GetProperty's reflection path gives false here.
            return (FindChild(propertyName) != null);
        }

        /// <summary>
        /// Returns true if the type has the queried method.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public bool HasMethod(string methodName)
        {
            return string.Equals(methodName, SetDynamicNameMethodName);
        }

        /// <summary>
        /// Invokes the method with the given arguments and returns the result.
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public virtual object InvokeMethod(string methodName, object[] arguments)
        {
            // Any other method name returns null without error.
            if (!string.Equals(methodName, SetDynamicNameMethodName))
            {
                return null;
            }

            // arguments must hold at least two entries, the current child name first and the new
            // name second; non-string entries become null through the as casts.
            string oldName = arguments[0] as string;
            string newName = arguments[1] as string;
            var child = FindChild(oldName);
            if (child == null)
            {
                throw new InvalidOperationException(String.Format("Method {0} does not exist.", methodName));
            }
            // The rename goes through the child's DynamicName setter, so it is validated and
            // journaled like any other rename.
            child.DynamicName = newName;

            return null;
        }

        public IRelationalObject GetParent()
        {
            // The extension method is called through its class name because an instance method
            // named GetParent takes precedence over extensions, so this.GetParent() here would
            // call itself.
            return RelationalObjectExtensions.GetParent(this);
        }

        public string GetPropertyName ( )
        {
            return DynamicName;
        }

        #endregion
        
        protected override IScriptingService GetScriptingService()
        {
            return GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IScriptingService>();
        }

        protected ScriptingService GetScriptingService2()
        {
            // The as cast yields null when the resolved service is some other IScriptingService
            // implementation.
            return GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IScriptingService>() as ScriptingService;
        }

        private void SetDynamicParentRelation()
        {
            // Without a parent there is no relation to replace.
            if (GetParent() == null)
            {
                return;
            }

            // The flag brackets the replacement so that OnParentRelationChanged, if raised during
            // it, stops after revalidation.
            _changingRelation = true;
            ((IRelationalObject)this).SetParentRelation(new DynamicRelation(this));
            _changingRelation = false;
        }

        protected override void OnParentRelationChanged(Relation newRelation, Relation oldRelation)
        {
            base.OnParentRelationChanged(newRelation, oldRelation);

            // Revalidation runs on every relation change, before any of the early returns below.
            TriggerDynamicNameValidation(oldRelation != null
                ? oldRelation.Target
                : GetParent());

            // Early returns happen during the object's own relation swap, after detaching, and
            // when ScriptableName is already set, so an existing ScriptableName is kept.
            if (_changingRelation)
            {
                return;
            }

            if (newRelation == null)
            {
                //It does not have a parent any more
                return;
            }

            if (!string.IsNullOrEmpty(ScriptableName))
            {
                return;
            }

            // ScriptableName gets the dynamic name only under a non-dynamic parent, through a
            // relation that is neither ItemRelation nor PropertyRelation; a dynamic parent or an
            // item or property relation clears it. The assignment runs with the journal suspended.
            using (GetJournalService().Suspend())
            {
                Relation parenttrelation = ((IRelationalObject)this).GetParentRelation();
                if (!(GetParent() is IDynamicObject)
                    && !(parenttrelation is ItemRelation)
                    && !(parenttrelation is PropertyRelation))
                    ScriptableName = _dynamicName;
                else
                    ScriptableName = null;
            }

            // A PropertyRelation, including a DynamicRelation, supplies a missing name from its
            // PropertyName; any other relation is replaced by a DynamicRelation.
            var propertyRelation = newRelation as PropertyRelation;
            if (propertyRelation != null)
            {
                //Update the dynamic name if there is none.
                if (_dynamicName == null)
                {
                    _dynamicName = ((PropertyRelation)newRelation).PropertyName;
                }
            }
            else
            {
                _changingRelation = true;
                SetDynamicParentRelation();
                _changingRelation = false;
            }
        }

        public void ChangeDynamicPropertyInScripting(IScriptableObject scriptableObject, string propertyName, object value)
        {
            IJournalService journalService = GetJournalService();
            IScriptBuilder builder = GetScriptBuilder();
            // Nothing is journaled when either service is unavailable, and the change itself still
            // stands.
            if ((builder != null) && (journalService != null))
            {
                string script = builder.ChangeProperty(scriptableObject, propertyName, value);
                journalService.Append(script);
            }
        }

        public void ChangeDynamicNameInScripting(IScriptableObject parentConcept, string oldName, string newName)
        {
            IScriptBuilder scriptBuilder = GetScriptBuilder();
            IJournalService journalService = GetJournalService();

            if (scriptBuilder == null || journalService == null)
            {
                return;
            }

            // The script calls SetDynamicName on the parent with the old name and then the new
            // name, the same argument order InvokeMethod reads.
            string script = scriptBuilder.InvokeMethod(null, parentConcept, SetDynamicNameMethodName, null, oldName, newName);

            journalService.Append(script);
        }

        protected IDynamicObject FindChild(string childName)
        {
            // Searches only the IDynamicObject entries among GetChildren. Names compare ordinally,
            // the first match wins when names repeat, and a null childName matches a child whose
            // name is null.
            return GetChildren().OfType<IDynamicObject>().FirstOrDefault(parameter => string.Equals(parameter.DynamicName, childName));
        }

        private void TriggerDynamicNameValidation(IRelationalObject parent)
        {
            // Existing DynamicName errors are cleared with an empty list before ValidateProperty
            // recomputes them, so an error from an earlier name does not linger after a rename or
            // move.
            ErrorsContainer.SetErrors(ExpressionUtilities.GetName(() => DynamicName),
                                      new System.Collections.Generic.List<ValidationResult>());
            ValidateProperty("DynamicName");
        }
    
        public void BeginSuspendValidation()
        {
            // The descendants are materialised once, reused directly when they already come as an
            // array, and each one receives the call.
            var descendants = this.GetDescendants<IDynamicObject>(false);
            foreach (var dynamicObject in descendants as IDynamicObject[] ?? descendants.ToArray())
            {
                dynamicObject.BeginSuspendValidation();
            }
        }
        public void EndSuspendValidation()
        {
            var descendants = this.GetDescendants<IDynamicObject>(false);
            // Same traversal as BeginSuspendValidation, forwarding the end call to each dynamic
            // descendant.
            foreach (var dynamicObject in descendants as IDynamicObject[] ?? descendants.ToArray())
            {
                dynamicObject.EndSuspendValidation();
            }
        }

        public static string SuggestNewElementName(string newElementPrefix, System.Collections.Generic.IEnumerable<DynamicObject> elementList)
        {
            // Counting starts at 1 and stops at the first free suffix. Example: prefix "Param"
            // with existing Param1 and Param2 tries Param1, then Param2, and returns Param3; an
            // empty list gives Param1. Names compare case-sensitively under the invariant culture.
            int i = 1;
            string newDynName = newElementPrefix + i;
            // The input is listed once so the repeated Any calls do not re-enumerate a lazy
            // sequence.
            var elList = elementList as System.Collections.Generic.IList<DynamicObject> ?? elementList.ToList();
            while (elList.Any(element => string.Equals(element.DynamicName, newDynName, StringComparison.InvariantCulture)))
            {
                ++i;
                newDynName = newElementPrefix + i;
            }
            return newDynName;
        }
        public static bool IsUniqueName(string proposedName, System.Collections.Generic.IEnumerable<DynamicObject> elementList)
        {
             var elList = elementList as System.Collections.Generic.IList<DynamicObject> ?? elementList.ToList();
             // An empty list makes any proposed name unique.
             return !elList.Any(element => string.Equals(element.DynamicName, proposedName, StringComparison.InvariantCulture));
        }

        #region Add length mathematical operations
        /// <summary>
        /// Every operator here unwraps its DynamicObject operands through GetValue, so each throws
        /// InvalidOperationException unless the operand's DynamicValue is a LengthParameter; the
        /// arithmetic and comparison themselves are Length's.
        /// </summary>
        public static QuantityTypes.Length operator +(DynamicObject lp1, DynamicObject lp2)
        {
            return lp1.GetValue() + lp2.GetValue( );
        }
        public static QuantityTypes.Length operator +(DynamicObject lp1, QuantityTypes.Length term)
        {
            return lp1.GetValue() + term;
        }
        public static QuantityTypes.Length operator +(QuantityTypes.Length term, DynamicObject lp2)
        {
            return term + lp2.GetValue();
        }
        public static QuantityTypes.Length operator -( DynamicObject lp1, DynamicObject lp2 )
        {
            return lp1.GetValue( ) - lp2.GetValue( );
        }
        public static QuantityTypes.Length operator -( DynamicObject lp1, QuantityTypes.Length term )
        {
            return lp1.GetValue( ) - term;
        }
        public static QuantityTypes.Length operator -( QuantityTypes.Length term, DynamicObject lp2 )
        {
            return term - lp2.GetValue( );
        }
        public static QuantityTypes.Length operator *( double factor, DynamicObject lp1 )
        {
            return factor * lp1.GetValue( );
        }
        /// <summary>
        /// Both multiplication orders compute factor * length.
        /// </summary>
        public static QuantityTypes.Length operator *( DynamicObject lp1, double factor )
        {
            return factor * lp1.GetValue( );
        }
        public static QuantityTypes.Length operator /( DynamicObject lp1, double divisor )
        {
            return lp1.GetValue( ) / divisor;
        }

        public static bool operator >( DynamicObject lp1, DynamicObject lp2 )
        {
            return lp1.GetValue( ) > lp2.GetValue( );
        }

        public static bool operator >( DynamicObject lp1, QuantityTypes.Length d2 )
        {
            return lp1.GetValue( ) > d2;
        }

        public static bool operator >( QuantityTypes.Length d1, DynamicObject lp2 )
        {
            return d1 > lp2.GetValue( );
        }

        public static bool operator <( DynamicObject lp1, DynamicObject lp2 )
        {
            return lp1.GetValue( ) < lp2.GetValue( );
        }

        public static bool operator <( DynamicObject lp1, QuantityTypes.Length d2 )
        {
            return lp1.GetValue( ) < d2;
        }

        public static bool operator <( QuantityTypes.Length d1, DynamicObject lp2 )
        {
            return d1 < lp2.GetValue( );
        }

        /// <summary>
        /// For a plain DynamicObject, DynamicValue is the object itself, so the cast succeeds only
        /// when that object is a LengthParameter; subclasses that override DynamicValue can supply
        /// one.
        /// </summary>
        public QuantityTypes.Length GetValue( )
        {
            LengthParameter parameter = this.DynamicValue as LengthParameter;
            if(parameter == null)
                throw new InvalidOperationException( "Cannot set the length from expression." );
            return parameter.Value;
        }
        #endregion Add length mathematical operations
    }
}
