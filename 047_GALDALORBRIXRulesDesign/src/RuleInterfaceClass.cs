using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// A class declared in a rule interface, holding properties and constants
    /// </summary>
    public class RuleInterfaceClass : RuleInterfaceType
    {
        /// <summary>
        /// the OID for this class (if one is defined)
        /// </summary>
        private string _oid;

        /// <summary>
        /// The base class that this class inherits from
        /// </summary>
        private string _baseClass;

        /// <summary>
        /// The collection of properties of this class
        /// </summary>
        private Dictionary<string, Property> _properties;

        /// <summary>
        /// The collection of constants associated with this class
        /// </summary>
        private Dictionary<string, Vardec> _constants;

        /// <summary>
        /// Whether this class functions as a container of metadata (properties)
        /// </summary>
        private bool _isMetaDataClass;

        /// <summary>
        /// The name of an object in the scoping naming context, which stands for metadata attached to the instance
        /// </summary>
        private string _metaDataReference;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleInterface">The containing rule interface</param>
        /// <param name="name">The class name</param>
        /// <param name="oid">The OID of the class</param>
        public RuleInterfaceClass(RuleInterface ruleInterface, string name, string oid) : base(ruleInterface, name)
        {
            // The OID is fixed at construction; no setter exists, and null is stored as given.
            _oid = oid;
            // Both maps use the default string comparer, so names are case-sensitive and differing
            // case gives two entries.
            _properties = new Dictionary<string, Property>();
            _constants = new Dictionary<string, Vardec>();
        }//ctor

        /// <summary>
        /// The OID associated with this class (if one exists)
        /// </summary>
        public string Oid
        {
            get
            {
                return _oid;
            }
        }//prop


        /// <summary>
        /// This is a list of properties for classes "resolved" to this one, but don't currently contain
        /// an implicit binding to this class during deserialization
        /// 
        /// We essentially use this primarily as a storage container during compilation
        /// </summary>
        public List<Vardec> UnresolvedProperties { get; set; }


        /// <summary>
        /// The properties associated with this class
        /// </summary>
        public IDictionary<string, Property> Properties
        {
            get
            {
                return _properties;
            }
        }//prop


        /// <summary>
        /// A new list holding all properties of this class
        /// </summary>
        public List<Property> AllProperties
        {
            get
            {
                // Returns a snapshot; adding or removing on it does not change the class, but the
                // Property objects are shared.
                return new List<Property>(_properties.Values);
            }
        }


        /// <summary>
        /// The constants associated with this class
        /// </summary>
        public IDictionary<string, Vardec> Constants
        {
            get
            {
                return _constants;
            }
        }//prop


        /// <summary>
        /// A new list holding all constants of this class
        /// </summary>
        public List<Vardec> AllConstants
        {
            get
            {
                // Snapshot copy like AllProperties; DefaultValue changes on the contained Vardecs
                // still reach the class.
                return new List<Vardec>(_constants.Values);
            }
        }

        /// <summary>
        /// Get/Set the base class used by this class
        /// </summary>
        public string BaseClass
        {
            get
            {
                return _baseClass;
            }
            set
            {
                // Any assignment, even of the same value, marks the type for recompilation.
                _baseClass = value;
                Touch();
            }
        }//prop


        /// <summary>
        /// Get/Set whether this class function as a metadata container or not
        /// </summary>
        public bool IsMetaDataClass
        {
            get
            {
                return _isMetaDataClass;
            }
            set
            {
                // Touch runs on every set, including setting the value it already holds.
                _isMetaDataClass = value;
                Touch();
            }
        }//prop


        /// <summary>
        /// Get/Set the scope within which the metadata associated with
        /// this property is to be found
        /// </summary>
        public string MetaDataReference
        {
            get
            {
                return _metaDataReference;
            }
            set
            {
                // No check is made that the named object exists; the value is stored as given and
                // the type is touched.
                _metaDataReference = value;
                Touch();
            }
        }//prop


        /// <summary>
        /// Add a property to the rule class
        /// if the property name doesnt exist, add a property with the specified
        /// type
        /// </summary>
        /// <param name="name">The name of the property</param>
        /// <param name="type">The property type</param>
        public Property AddProperty(string name, string type)
        {
            // define default return value
            Property newProp = null;

            // if property doesnt already exist
            if (!_properties.ContainsKey(name))
            {
                // create a new property object
                newProp = new Property(name, type);

                // add it to the property collection
                _properties.Add(name, newProp);

                // mark the ruleinterface-interfacetype as changed so it gets recompiled  later
                Touch();
            }//if
            else
            {
                // if a property of the same name already exists, throw an exception
                throw new ApplicationException(string.Format("Property {0} already exists in InterfaceClass {1}",
                    name, this.TypeName));
            }//else


            // Only reached after a successful add, so a non-null property is always returned here.
            return newProp;
        }//func


        /// <summary>
        /// Remove the property from this class
        /// if the property exist
        /// </summary>
        /// <param name="name">The name of the property to remove</param>
        public void RemoveProperty(string name)
        {
            
            // Removing an unknown name is a silent no-op and does not touch the type.
            if (_properties.ContainsKey(name))
            {
                _properties.Remove(name);

                
                Touch();
            }//if
        }//func


        /// <summary>
        /// Update the properties of the element
        /// 
        /// this allows modification on type, comment, computedby and readonly
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="type">The type</param>
        /// <param name="comment">A comment associated with this property</param>
        /// <param name="computedBy">An expression used to compute the value of this property</param>
        /// <param name="readOnly">A flag indicating whether this property is read-only</param>
        public void UpdateProperty(string name, string type, string comment, string computedBy, 
            bool? readOnly)
        {
            if (_properties.ContainsKey(name))
            {

                // Held as Vardec, so only base members are updated; PropertyAttributes cannot be
                // changed here.
                Vardec tempProp = _properties[name];

                // Null means leave unchanged, but an empty string is still written as the new type
                // name.
                if (type != null)
                {
                    tempProp.VarTypeName = type;
                }

                if (comment != null)
                {
                    tempProp.Comment = comment;
                }
                
                // Unlike type and comment, an empty computedBy is treated like null, so this call
                // can never clear an existing expression.
                if (!string.IsNullOrEmpty(computedBy))
                {
                    tempProp.ComputedBy = computedBy;
                }

                if (readOnly.HasValue)
                {
                    tempProp.IsReadOnly = readOnly.Value;
                }

                // Must mirror the conditions above exactly so Touch fires only when some field was
                // written; e.g. comment "" writes and touches, computedBy "" does neither.
                if (type != null || comment != null || !string.IsNullOrEmpty(computedBy) || readOnly != null)
                {
                    Touch();
                }
            }//if
            else
            {
                // Unlike RemoveProperty, updating an unknown name throws rather than being
                // ignored.
                throw new ApplicationException(string.Format("Property {0} does not exist in InterfaceClass {1}",
                    name, this.TypeName));
            }//else
        }//proc


        /// <summary>
        /// Add a constant to the rule class
        /// </summary>
        /// <param name="name">The name of the constant</param>
        /// <param name="type">The constant type</param>
        /// <param name="value">The value of the constant</param>
        public Vardec AddConstant(string name, string type, object value)
        {
            // define default retun value
            Vardec constantVariable = null;

            // if the constant doesnt already exists
            if (!_constants.ContainsKey(name))
            {
                // create a new constant object
                constantVariable = new Vardec(name, type);
                // The value is stored as given, with no check against the declared type; that is
                // left to validation.
                constantVariable.DefaultValue = value;

                // add the constant to collection
                _constants.Add(name, constantVariable);
                // Only a successful add touches the type; a duplicate throws before any change.
                Touch();
            }//if
            else
            {
                // error out if that name already exists
                throw new ApplicationException(string.Format("Constant {0} already exists in InterfaceClass {1}",
                    name, this.TypeName));
            }//else

            return constantVariable;
        }//func


        /// <summary>
        /// Remove the constant from this class
        /// if the constant exists
        /// </summary>
        /// <param name="name">The name of the constant to remove</param>
        public void RemoveConstant(string name)
        {
            // An unknown constant name is ignored without touching the type.
            if (_constants.ContainsKey(name))
            {
                _constants.Remove(name);

                Touch();
            }//if
        }//func




        /// <summary>
        /// An attribute attached to a property
        /// </summary>
        public class PropertyAttribute
        {
            /// <summary>
            /// Get/Set the attribute expression
            /// </summary>
            public string Expression { get; set; }
        }//class

        /// <summary>
        /// A property wrapper containing both a normal property (univariant) and a
        /// collection of property attributes (univariant)
        /// see #PropertyAttribute; 
        /// </summary>
        public class Property : Vardec
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="name">The property name</param>
            /// <param name="type">The property type</param>
            public Property(string name, string type)
                : base(name, type)
            {
                // add a list of attributes to the propery
                PropertyAttributes = new List<PropertyAttribute>();
            }//ctor


            /// <summary>
            /// Get/Set a list of property attributes (NOT HIERARCHICAL)
            /// see #PropertyAttribute
            /// </summary>
            public List<PropertyAttribute> PropertyAttributes { get; set; }
        }//class
    }//class
}
