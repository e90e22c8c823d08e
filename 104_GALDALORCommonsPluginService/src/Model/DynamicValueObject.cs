/*
 * Connects one ordinary .NET property of a subclass, named by DynamicPropertyName, to the dynamic
 * value used by scripting. DynamicValue reads and writes that property through a cached reflection
 * lookup, and IsSimpleType is true whenever a name is given. OnPropertyChanged turns later
 * property changes into journal script lines: a change of the value property is written as a
 * change of the parent's property named by DynamicName, and any other change as a change on this
 * object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// Base class to enable data flow between .Net properties and dynamic properties.
    /// </summary>
    public abstract class DynamicValueObject : DynamicObject
    {
        /// <summary>
        /// Filled by SetDynamicPropertyInfo on first access and then reused, so a later change of
        /// DynamicPropertyName is not picked up.
        /// </summary>
        private PropertyInfo _dynamicPropertyInfo;

        /// <summary>
        /// Create a dynamic value object that has no parent.
        /// </summary>
        protected DynamicValueObject(string dynamicName)
            : base(dynamicName)
        {
        }

        /// <summary>
        /// Create a dynamic value object.
        /// </summary>
        protected DynamicValueObject(Concept parent = null)
            : base(parent)
        {
        }

        /// <summary>
        /// Create a dynamic value object that knows about its propetty name.
        /// </summary>
        protected DynamicValueObject(Concept parent, string dynamicName)
            : base(parent, dynamicName)
        {
        }

        /// <summary>
        /// Create a dynamic value object that knows about its propetty name.
        /// </summary>
        protected DynamicValueObject(Concept parent, Expression<Func<DynamicObject>> propertyInfo)
            : base( parent, propertyInfo )
        {
        }

        /// <summary>
        /// A null or empty name makes the object non-simple: DynamicValue reads null and ignores
        /// writes, and IsSimpleType is false.
        /// </summary>
        public abstract string DynamicPropertyName
        {
            get;
        }

        [System.Xml.Serialization.XmlIgnore]
        public override object DynamicValue
        {
            get
            {
                if (string.IsNullOrEmpty(DynamicPropertyName))
                {
                    return null;
                }

                SetDynamicPropertyInfo();

                return _dynamicPropertyInfo.GetValue(this);
            }
            set
            {
                if (string.IsNullOrEmpty(DynamicPropertyName))
                {
                    return;
                }

                SetDynamicPropertyInfo();
                
                _dynamicPropertyInfo.SetValue(this, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsSimpleType
        {
            get { return !string.IsNullOrEmpty(DynamicPropertyName); }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            IJournalService journalService = GetJournalService();
            // Base handling runs inside a journal suspension; if the journal is still suspended
            // after that scope closes, an outer scope is suspending it and nothing is journaled
            // here.
            using (journalService.Suspend( ))
            {
                base.OnPropertyChanged(e);
            }
            if (journalService.IsSuspended)
                return;

            string propertyName = e.PropertyName;
            // No entry is written without a name, for renames (which the DynamicName setter
            // journals itself), or while DynamicName has validation errors.
            if (string.IsNullOrEmpty(DynamicName)
                || string.Equals(propertyName, "DynamicName", StringComparison.InvariantCulture)
                || GetErrors().Contains("DynamicName"))
            {
                return;
            }

            object newValue = e.NewValue;
            bool isDynamicProperty = string.Equals(propertyName, DynamicPropertyName, StringComparison.InvariantCulture);

            // Example: a simple child named "Width" whose value property changes to 5 is journaled
            // as a change of property "Width" on its parent. A parent that is not an
            // IScriptableObject gets no entry, and builder or journal failures here surface as
            // ValidationException.
            if (IsSimpleType && isDynamicProperty)
            {
                //Apply the script change to the parent
                try
                {
                    IScriptableObject parent = GetParent() as IScriptableObject;
                    if (parent != null)
                    {
                        ChangeDynamicPropertyInScripting(parent, DynamicName, newValue);
                    }
                }
                catch (Exception ex)
                {
                    throw new ValidationException("Could not set expression.", ex);
                }
            }
            else
            {
                // Any other property is journaled as a change on this object under its own name.
                ChangeDynamicPropertyInScripting(this, propertyName, newValue);
            }
        }
        
        private void SetDynamicPropertyInfo()
        {
            // If no public property has that name, the cache stays null and the lookup is repeated
            // on the next access.
            if (_dynamicPropertyInfo == null)
            {
                _dynamicPropertyInfo = GetType().GetProperty(DynamicPropertyName);
            }
        }
    }
}
