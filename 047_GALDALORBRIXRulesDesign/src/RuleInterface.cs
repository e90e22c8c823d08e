/*
 * Holds an editable in-memory model of a rule interface: enum and class type definitions keyed by
 * type name, loaded from an XML DOM, built up or copied through code, and saved back to an XML
 * file. Name, Namespace and Description setters and the create and remove calls go through Touch,
 * and type-level edits go through RuleInterfaceType.Touch, which raises the type event on the
 * owning interface and then touches the interface. Touch does anything only while InterfaceState
 * is Open: it marks the interface dirty, flags it for validation and rebuild, and raises
 * InterfaceModifiedEvent. Save writes the XML, clears the dirty flag on the interface and on every
 * type, then raises a saved event. Validate caches the validator's result until something marks
 * the interface as needing validation again.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Represents a container of rule interface types (classes and enums).
    /// </summary>
    public class RuleInterface
    {
        #region Private members
        /// <summary>
        /// Set by the constructor, the Name setter and LoadInterfaceFromDOM, and written by Save as
        /// the interface's name element.
        /// </summary>
        private string _name;
        private string _namespace;
        private string _fileName;
        /// <summary>
        /// Only the constructor derives _fileName from this path, so assigning InterfaceFilePath
        /// later leaves FileName unchanged.
        /// </summary>
        private string _interfaceFilePath;
        /// <summary>
        /// Fixed at construction and exposed read-only; nothing in this class changes it
        /// afterwards.
        /// </summary>
        private string _oid;
        private string _description;
        /// <summary>
        /// Gates Touch: any value other than Open makes edits leave the dirty, validation and
        /// rebuild flags and events untouched. Until InterfaceState is assigned it holds the enum's
        /// zero value.
        /// </summary>
        private RulebaseState _state;
        /// <summary>
        /// Set by Touch and cleared only by _ClearDirtyFlag, which Save calls after writing the
        /// file.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Holds the result of the last validator run, or whatever was assigned through the
        /// internal IsValid setter.
        /// </summary>
        private bool _isValid;
        /// <summary>
        /// Keyed by the name passed to CreateInterfaceClass or CreateInterfaceEnum. Dictionary.Add
        /// rejects a duplicate name, and the key is not updated if a type's TypeName is changed
        /// later.
        /// </summary>
        private Dictionary<string/*type name*/, RuleInterfaceType> _interfaceTypes;

        /// <summary>
        /// Raised through Fire_InterfaceTypeModifiedEvent when a contained type touches itself; the
        /// sender is the type, not this interface.
        /// </summary>
        internal event ItemModified<RuleInterfaceType> InterfaceTypeModifiedEvent;
        /// <summary>
        /// Raised with ContainerModified from Touch and with ContainerSaved at the end of Save.
        /// </summary>
        internal event ContainerModified<RuleInterface, RuleInterfaceType> InterfaceModifiedEvent;
        /// <summary>
        /// Both flags start true, so the first Validate(false) runs the validator and NeedsRebuild
        /// reports true until BuildCompleted is called.
        /// </summary>
        private bool _needsValidation = true;
        private bool _needsRebuild = true;
        #endregion

        #region Construction
        /// <summary>
        /// FileName keeps only the last path component, so "rules/Orders.xml" gives "Orders.xml".
        /// Namespace and description stay null until set or loaded.
        /// </summary>
        internal RuleInterface(string name, string filePath, string oid)
        {
            _name = name;
            _interfaceFilePath = filePath;
            _fileName = Path.GetFileName(_interfaceFilePath);
            _interfaceTypes = new Dictionary<string, RuleInterfaceType>();
            _oid = oid;
        }

        /// <summary>
        /// Name and oid start as empty strings while the file name and path stay null; the type
        /// dictionary is created so types can be added right away.
        /// </summary>
        protected internal RuleInterface()
        {
            _name = "";
            _interfaceTypes = new Dictionary<string, RuleInterfaceType>();
            _oid = "";
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The setter touches the interface, so renaming while Open marks it dirty and needing
        /// validation and rebuild.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                Touch();
            }
        }

        public string Namespace
        {
            get { return _namespace; }
            set
            {
                _namespace = value;
                Touch();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                Touch();
            }
        }

        /// <summary>
        /// Unlike Name, Namespace and Description, neither this setter nor InterfaceFilePath's
        /// calls Touch, so changing them raises no event and sets no dirty flag. Save writes the
        /// file name, but LoadInterfaceFromDOM does not read it back.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string InterfaceFilePath
        {
            get { return _interfaceFilePath; }
            set { _interfaceFilePath = value; }
        }

        public string Oid
        {
            get { return _oid; }
        }

        /// <summary>
        /// Returns the live dictionary, so adding or removing entries through it bypasses Touch and
        /// leaves the dirty, validation and rebuild flags as they were.
        /// </summary>
        public IDictionary<string, RuleInterfaceType> Types
        {
            get { return _interfaceTypes; }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
        }
        #endregion

        #region Public Method Members
        //------------------------------------------------------------------------
        // Methods for creating/removing interface types dynamically
        //------------------------------------------------------------------------

        public RuleInterfaceClass CreateInterfaceClass(string name, string oid)
        {
            // The class object is created before it is stored, so a duplicate name makes
            // Dictionary.Add throw and nothing is stored or touched.
            RuleInterfaceClass interfaceClass = new RuleInterfaceClass(this, name, oid);
            _interfaceTypes.Add(name, interfaceClass);

            // notify the client that this rule interface has been modified.
            Touch();

            return interfaceClass;
        }


        /// <summary>
        /// An unknown name is a no-op with no Touch; removing a known type touches only the
        /// interface, not the removed type.
        /// </summary>
        public void RemoveInterfaceType(string name)
        {
            if (_interfaceTypes.ContainsKey(name))
            {
                _interfaceTypes.Remove(name);
                // notify the client that this rule interface has been modified.
                Touch();
            }
        }

        public RuleInterfaceEnum CreateInterfaceEnum(string name)
        {
            // Same ordering as CreateInterfaceClass: a name already in the dictionary throws from
            // Add before Touch runs.
            RuleInterfaceEnum interfaceEnum = new RuleInterfaceEnum(this, name);
            _interfaceTypes.Add(name, interfaceEnum);

            // notify the client that this rule interface has been modified.
            Touch();

            return interfaceEnum;
        }

        //------------------------------------------------------------------------
        // Methods for copying interface types
		//------------------------------------------------------------------------

        public static RuleInterfaceClass CopyInterfaceClass(RuleInterfaceClass interfaceClass, string newInterfaceClassName, RuleInterface newInterface)
        {
            // create a new class
            RuleInterfaceClass newInterfaceClass = newInterface.CreateInterfaceClass(newInterfaceClassName, Guid.NewGuid().ToString());
            // The copy is registered in newInterface under the new name and gets a fresh GUID oid,
            // not the source oid. The base class is copied as its stored string.
            newInterfaceClass.BaseClass = interfaceClass.BaseClass;
            newInterfaceClass.Description = interfaceClass.Description;

            // Only each property's VarName, VarTypeName and Comment are carried over; ComputedBy,
            // IsReadOnly, property attributes, constants, namespace and the metadata settings of
            // the source are not copied.
            foreach (string propertyName in interfaceClass.Properties.Keys)
            {
                Vardec vardec = newInterfaceClass.AddProperty(interfaceClass.Properties[propertyName].VarName, interfaceClass.Properties[propertyName].VarTypeName);
                vardec.Comment = interfaceClass.Properties[propertyName].Comment;
            }

            return newInterfaceClass;
        }

        /// <summary>
        /// The target is created through CreateInterfaceEnum, so a name already used in
        /// newInterface throws before any value is copied.
        /// </summary>
        public static RuleInterfaceEnum CopyInterfaceEnum(RuleInterfaceEnum interfaceEnum, string newInterfaceEnumName, RuleInterface newInterface)
        {
            // create a new enum
            RuleInterfaceEnum newInterfaceEnum = newInterface.CreateInterfaceEnum(newInterfaceEnumName);
            newInterfaceEnum.Description = interfaceEnum.Description;

            // Each symbol is re-added with its value and description; the description lookup
            // throws if a symbol has no description entry, which cannot happen while values are
            // only added through AddValue.
            foreach (string enumSymbol in interfaceEnum.EnumValues.Keys)
            {
                newInterfaceEnum.AddValue(enumSymbol, interfaceEnum.EnumValues[enumSymbol], interfaceEnum.EnumDescriptions[enumSymbol]);
            }

            return newInterfaceEnum;
        }

		//------------------------------------------------------------------------
        // Methods related to loading/saving Rule interface 
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        public void LoadInterfaceFromDOM(XmlNode interfaceNode)
        {
            // Missing name or namespace elements yield empty strings, not null. Existing types are
            // not cleared first, so loading into an interface that already holds a type of the
            // same name throws from Dictionary.Add.
            _name = GetStringValueFromXmlNode(interfaceNode, "name").Trim();
            _namespace = GetStringValueFromXmlNode(interfaceNode, "namespace").Trim();
            // The description is kept untrimmed, and when the element is missing _description
            // keeps whatever value it already had.
            XmlNode descriptionNode = interfaceNode.SelectSingleNode("description");
            if (descriptionNode != null)
            {
                _description = descriptionNode.InnerText;
            }

            //------------------------------------------------
            // Create all the enums
            //------------------------------------------------
			foreach (XmlNode enumNode in interfaceNode.SelectNodes("enums/enum"))
			{
				// All enums are created before any class, whatever order the XML lists them in.
				XmlElement element = enumNode as XmlElement;

				//---------------------------
				// First get the enum name
				//---------------------------
				XmlNode nameNode = element.SelectSingleNode("name");
				// An enum without a name element aborts the whole load with an exception naming
				// the interface; types already created stay in the dictionary.
				if (nameNode == null)
				{
					throw new ApplicationException("RuleInterface.LoadInterfaceFromDOM: Incomplete interface enum definition in interface " + _name);
				}

				string typeName = nameNode.InnerText.Trim();
				//------------------------------
				// Create the interface enum
				//------------------------------
				RuleInterfaceEnum interfaceEnum = this.CreateInterfaceEnum(typeName);

                # region set namespace
                // The type namespace is set only when the trimmed text is non-empty, so a blank
                // element leaves it null and FullTypeName falls back to the interface namespace.
                XmlNode namespaceNode = element.SelectSingleNode("namespace");
                if (namespaceNode != null)
                {
                    string namespaceValue = namespaceNode.InnerText.Trim();
                    if (!String.IsNullOrEmpty(namespaceValue))
                    {
                        interfaceEnum.Namespace = namespaceValue;
                    }
                }
                # endregion
                
                // Description is read untrimmed and becomes an empty string when absent.
                interfaceEnum.Description = RuleInterface.GetStringValueFromXmlNode(element, "description");

				//-----------------------------------
				// Now load all the enum values
				//-----------------------------------
				foreach (XmlNode enumValueNode in element.SelectNodes("enumvalue"))
				{
					// The -1 is never used: the value is either parsed below or an exception is
					// thrown.
					int enumValue = -1;
					string enumKey = GetStringValueFromXmlNode(enumValueNode, "key").Trim();
					string enumValueString = GetStringValueFromXmlNode(enumValueNode, "value").Trim();
					string valueDescription = GetStringValueFromXmlNode(enumValueNode, "description");

					try
					{
						// Convert.ToInt32 turns "3" into 3, but "", "abc" or "2.5" raise
						// FormatException and "99999999999" raises OverflowException; each is
						// wrapped in an ApplicationException naming the enum and key.
						enumValue = Convert.ToInt32(enumValueString);
					}
					catch(Exception e)
					{
						string message = String.Format("Enum definition {0}.{1} is of invalid type. Enum values must be integer", typeName, enumKey);

						throw new ApplicationException(message, e);
					}

					// A key repeated within one enum makes AddValue throw, which aborts the load.
					interfaceEnum.AddValue(enumKey, enumValue, valueDescription);
				}
			}

			//------------------------------------------------
			// Create all the interface classes
			//------------------------------------------------
			foreach (XmlNode classNode in interfaceNode.SelectNodes("classes/class"))
			{
				// Classes are processed after all enums, with the same missing-name rule and
				// exception as enums.
				XmlElement element = classNode as XmlElement;

				//---------------------------
				// First get the class name
				//---------------------------
				XmlNode nameNode = element.SelectSingleNode("name");
				if (nameNode == null)
				{
					throw new ApplicationException("RuleInterface.LoadInterfaceFromDOM: Incomplete interface class definition in interface " + _name);
				}

				string className = nameNode.InnerText.Trim();

                #region get oid if present
                // "@oid" selects the class element's oid attribute. When it is missing or blank, a
                // new GUID is assigned and a warning is logged, so the oid differs on every load
                // until the file is saved with it.
                string oid = GetStringValueFromXmlNode(element, "@oid").Trim();
                if (String.IsNullOrEmpty(oid))
                {
                    oid = Guid.NewGuid().ToString();
                    LogUtility.Log(String.Format("Interface class {0} had no oid when loaded. A new oid was assigned. Please save the interface file in order to preserve this change", className), TraceLevel.Warning, this, LogEventTypes.Code);
                }
                #endregion

                //---------------------------
				// Create the class
				//---------------------------
				RuleInterfaceClass interfaceClass = this.CreateInterfaceClass(className, oid);


                # region set namespace
                XmlNode namespaceNode = element.SelectSingleNode("namespace");
                if (namespaceNode != null)
                {
                    string namespaceValue = namespaceNode.InnerText.Trim();
                    if (!String.IsNullOrEmpty(namespaceValue))
                    {
                        interfaceClass.Namespace = namespaceValue;
                    }
                }
                # endregion

                // A missing description becomes an empty string rather than null.
                interfaceClass.Description = RuleInterface.GetStringValueFromXmlNode(element, "description");
                // A missing isMetaDataClass element means false; text other than true, false, 1 or
                // 0 (for example "yes") makes XmlConvert throw and aborts the load.
                interfaceClass.IsMetaDataClass = RuleInterface.GetBoolValueFromXmlNode(element, "isMetaDataClass");
                interfaceClass.MetaDataReference = RuleInterface.GetStringValueFromXmlNode(element, "metaDataReference");

                // The superclass name is trimmed, and an empty string means the element was
                // missing or blank.
                interfaceClass.BaseClass = GetStringValueFromXmlNode(element, "superclass").Trim();
				//----------------------------------
				// Next create all the properties
				//----------------------------------
				foreach (XmlNode propertyNode in element.SelectNodes("props/property"))
				{
					string propertyName = GetStringValueFromXmlNode(propertyNode, "name").Trim();
					string propertyType = GetStringValueFromXmlNode(propertyNode, "type").Trim();

					// "RuleString" is normalized to "string" before the property is created;
					// constants get the same mapping below.
					if (propertyType == "RuleString")
						propertyType = "string";

					// Property descriptions are kept untrimmed and become empty strings when
					// absent.
					string propertyDescription = GetStringValueFromXmlNode(propertyNode, "description");

					RuleInterfaceClass.Property property = interfaceClass.AddProperty(propertyName, propertyType);
					property.Comment = propertyDescription;

					//-------------------------------
					// Get any computed by expression
					//-------------------------------
					string computedBy = GetStringValueFromXmlNode(propertyNode, "computedby");
					// ComputedBy is set only for non-empty text, so an empty computedby element
					// leaves the property's own default.
					if (!String.IsNullOrEmpty(computedBy))
					{
						property.ComputedBy = computedBy;
					}

					//----------------------------------------
					// Check if the property is read only
					//----------------------------------------
					XmlNode readOnlyNode = propertyNode.Attributes.GetNamedItem("readonly");
					bool readOnly;
					// readonly is an attribute, not an element. bool.TryParse accepts "true" or
					// "false" in any case but not "1", and an unparsable value is silently
					// ignored, leaving IsReadOnly as it was.
					if (readOnlyNode != null)
					{
						if (bool.TryParse(readOnlyNode.Value, out readOnly))
						{
							property.IsReadOnly = readOnly;
						}
					}

					//----------------------------------------
					// Get any attributes for this property
					//----------------------------------------
					foreach (XmlNode propertyAttributeNode in propertyNode.SelectNodes("attributes/attribute"))
					{
						// Each attribute element's raw text is appended in document order; Save
						// writes them back in list order.
						string valueExpression = propertyAttributeNode.InnerText;
						property.PropertyAttributes.Add(new RuleInterfaceClass.PropertyAttribute { Expression = valueExpression });
					}
				}

				//-------------------------------
				// Get any code generated const
				//-------------------------------
				foreach (XmlNode definedValueNode in element.SelectNodes("definedValues/definedValue"))
				{
					// Name, type and value of a defined value are all trimmed; only the
					// description keeps its whitespace.
					string definedValueName = GetStringValueFromXmlNode(definedValueNode, "name").Trim();
					string definedValueType = GetStringValueFromXmlNode(definedValueNode, "type").Trim();
					string definedValue = GetStringValueFromXmlNode(definedValueNode, "val").Trim();

					if (definedValueType == "RuleString")
						definedValueType = "string";

					string definedValueDescription = GetStringValueFromXmlNode(definedValueNode, "description");

					// The value is passed as text; AddConstant receives it in that form.
					Vardec vardec = interfaceClass.AddConstant(definedValueName, definedValueType, definedValue);
					vardec.Comment = definedValueDescription;
				}


			}
        }

		//------------------------------------------------------------------------
        /// <summary>
        /// Serializes the interface to a file in the default format
        /// </summary>
        /// <param name="path"></param>
        public void Save(string path)
        {
            // Delegates to the format-taking overload with RuleInterfaceXML.
            Save(InterfaceFormat.RuleInterfaceXML, path);
        }

        /// <summary>
        /// Serializes the interface to a file in the specified format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="path"></param>
        public void Save(InterfaceFormat format, string path)
        {
            //------------------------------------------------
            // Create the XML document and add all the enums
            //------------------------------------------------
            XmlDocument doc = new XmlDocument();

            // The document root is a RuleInterface element holding a single interface element,
            // under which every other node is placed.
            XmlNode ruleInterface = doc.CreateNode(XmlNodeType.Element, "RuleInterface", string.Empty);
            doc.AppendChild(ruleInterface);

            XmlNode riNode = doc.CreateNode(XmlNodeType.Element, "interface", string.Empty);
            ruleInterface.AppendChild(riNode);

            //------------------------------------------------
            // Add XML elements for the interface name node
            //------------------------------------------------
            XmlNode riName = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
            riNode.AppendChild(riName);
            riName.InnerText = _name;

            // The namespace element is written only when non-empty, which matches
            // LoadInterfaceFromDOM reading a missing element as an empty string.
            if (!String.IsNullOrEmpty(_namespace))
            {
                XmlNode riNamespace = doc.CreateNode(XmlNodeType.Element, "namespace", string.Empty);
                riNode.AppendChild(riNamespace);
                riNamespace.InnerText = _namespace;
            }
            
            // The description element is always written, even when no description was set.
            XmlNode riDesc = doc.CreateNode(XmlNodeType.Element, "description", string.Empty);
            riNode.AppendChild(riDesc);
            riDesc.InnerText = _description;

            //------------------------------------------------
            // Add XML elements for the filename node
            //------------------------------------------------
            XmlNode riFileName = doc.CreateNode(XmlNodeType.Element, "filename", string.Empty);
            riNode.AppendChild(riFileName);
            // The file name is saved for reference only; LoadInterfaceFromDOM does not read it.
            riFileName.InnerText = _fileName;


			//------------------------------------------------
			// Create the XML nodes for the enum and class types
			//------------------------------------------------
			XmlNode riClasses = null;
            // The enums and classes container elements are created on first use, so an interface
            // with no enums writes no enums element. They are appended in the order the first type
            // of each kind is met in the dictionary.
            XmlNode riEnums = null;
			foreach (RuleInterfaceType type in this.Types.Values)
			{
				// Types that are neither RuleInterfaceEnum nor RuleInterfaceClass match neither
				// branch and are not written.
				if (type is RuleInterfaceEnum)
				{
                    if (riEnums == null)
                    {
                        riEnums = doc.CreateNode(XmlNodeType.Element, "enums", string.Empty);
                        riNode.AppendChild(riEnums);
                    }

					RuleInterfaceEnum riEnum = type as RuleInterfaceEnum;
					//------------------------------------
					// Create the enum XML node and write its type name
					//------------------------------------
					XmlNode enumNode = doc.CreateNode(XmlNodeType.Element, "enum", string.Empty);
					riEnums.AppendChild(enumNode);

					XmlNode nameNode = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
					enumNode.AppendChild(nameNode);
					// The written name comes from TypeName, not from the dictionary key.
					nameNode.InnerText = riEnum.TypeName;

                    # region serialize namespace
                    if (!String.IsNullOrEmpty(riEnum.Namespace))
                    {
                        XmlNode namespaceNode = doc.CreateNode(XmlNodeType.Element, "namespace", string.Empty);
                        enumNode.AppendChild(namespaceNode);
                        namespaceNode.InnerText = riEnum.Namespace;
                    }
                    #endregion

                    //------------------------------------
					// Write the enum description
					//------------------------------------					
					XmlNode descriptionNode = doc.CreateNode(XmlNodeType.Element, "description", string.Empty);
					enumNode.AppendChild(descriptionNode);
					// Written even when empty, so the load side reads it as an empty string.
					descriptionNode.InnerText = riEnum.Description;

					//------------------------------------
					// Create nodes for the enum values
					//------------------------------------
					foreach (KeyValuePair<string, int> enumValue in riEnum.EnumValues)
					{
						// One enumvalue element per symbol, each with key, value and description
						// children, matching the names LoadInterfaceFromDOM reads.
						XmlNode enumValueNode = doc.CreateNode(XmlNodeType.Element, "enumvalue", string.Empty);
						enumNode.AppendChild(enumValueNode);

						XmlNode enumValueName = doc.CreateNode(XmlNodeType.Element, "key", string.Empty);
						enumValueNode.AppendChild(enumValueName);
						enumValueName.InnerText = enumValue.Key;

						XmlNode enumValueAssociatedVal = doc.CreateNode(XmlNodeType.Element, "value", string.Empty);
						enumValueNode.AppendChild(enumValueAssociatedVal);
						// The integer is written with ToString and parsed back with
						// Convert.ToInt32 on load.
						enumValueAssociatedVal.InnerText = enumValue.Value.ToString();

                        XmlNode enumValueDescription = doc.CreateNode(XmlNodeType.Element, "description", string.Empty);
                        enumValueNode.AppendChild(enumValueDescription);
                        // The description map is indexed directly, so a symbol missing from it
                        // throws KeyNotFoundException here.
                        enumValueDescription.InnerText = riEnum.EnumDescriptions[enumValue.Key];
                    }
				}
				else if (type is RuleInterfaceClass)
				{
                    if (riClasses == null)
                    {
                        riClasses = doc.CreateNode(XmlNodeType.Element, "classes", string.Empty);
                        riNode.AppendChild(riClasses);
                    }

					RuleInterfaceClass riClass = type as RuleInterfaceClass;
					//------------------------------------------
					// Create the interface class XML node and write its type name
					//------------------------------------------
					XmlNode classNode = doc.CreateNode(XmlNodeType.Element, "class", string.Empty);
					riClasses.AppendChild(classNode);

                    # region serialize oid
                    // The oid is always written as an attribute, which the load side reads through
                    // "@oid".
                    XmlAttribute classOidAttr = doc.CreateAttribute("oid");
                    classOidAttr.Value = riClass.Oid;
                    classNode.Attributes.Append(classOidAttr);
                    #endregion

					XmlNode nameNode = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
					classNode.AppendChild(nameNode);
					nameNode.InnerText = riClass.TypeName;

                    # region serialize namespace
                    if (!String.IsNullOrEmpty(riClass.Namespace))
                    {
                        XmlNode namespaceNode = doc.CreateNode(XmlNodeType.Element, "namespace", string.Empty);
                        classNode.AppendChild(namespaceNode);
                        namespaceNode.InnerText = riClass.Namespace;
                    }
                    #endregion

                    //------------------------------------------
					// Write the base class
					//------------------------------------------
					XmlNode baseClassNode = doc.CreateNode(XmlNodeType.Element, "superclass", string.Empty);
					classNode.AppendChild(baseClassNode);
					// The superclass element is written even when the base class is empty.
					baseClassNode.InnerText = riClass.BaseClass;
					//------------------------------------
					// Write the class description
					//------------------------------------					
					XmlNode descriptionNode = doc.CreateNode(XmlNodeType.Element, "description", string.Empty);
					classNode.AppendChild(descriptionNode);
					descriptionNode.InnerText = riClass.Description;

                    // The flag is written only when true, as "true" from XmlConvert; a missing
                    // element loads back as false.
                    if (riClass.IsMetaDataClass)
                    {
                        // save the IsMetaDataClass as a boolean
                        XmlNode isMetaDataClassNode = doc.CreateNode(XmlNodeType.Element, "isMetaDataClass", string.Empty);
                        classNode.AppendChild(isMetaDataClassNode);
                        isMetaDataClassNode.InnerText = XmlConvert.ToString(riClass.IsMetaDataClass);
                    }

                    // Written only when non-empty; a missing element loads back as an empty
                    // string.
                    if (!String.IsNullOrEmpty(riClass.MetaDataReference))
                    {
                        XmlNode metadataRefNode = doc.CreateNode(XmlNodeType.Element, "metaDataReference", string.Empty);
                        classNode.AppendChild(metadataRefNode);
                        metadataRefNode.InnerText = riClass.MetaDataReference;
                    }

                    //------------------------------------
					// Next write the properties
					//------------------------------------
					XmlNode propsNode = doc.CreateNode(XmlNodeType.Element, "props", string.Empty);
					// Both props and definedValues are appended before any of their children, so
					// every class element has them, even when empty, with props first.
					classNode.AppendChild(propsNode);

					//------------------------------------
					// Lastly, write the defined values 
					//------------------------------------
					XmlNode definedValuesNode = doc.CreateNode(XmlNodeType.Element, "definedValues", string.Empty);
					classNode.AppendChild(definedValuesNode);

					//------------------------------------
					// Create nodes for all its properties 
					//------------------------------------
					foreach (KeyValuePair<string, RuleInterfaceClass.Property> property in riClass.Properties)
					{
						RuleInterfaceClass.Property prop = property.Value;
						XmlNode propertyNode = doc.CreateNode(XmlNodeType.Element, "property", string.Empty);
						propsNode.AppendChild(propertyNode);

						XmlNode propName = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
						propertyNode.AppendChild(propName);
						// The saved property name is the dictionary key, not VarName; the load
						// side passes it back to AddProperty.
						propName.InnerText = property.Key;

						XmlNode propType = doc.CreateNode(XmlNodeType.Element, "type", string.Empty);
						propertyNode.AppendChild(propType);
						// The type is written as VarTypeName reports it; a "RuleString" type in
						// the file becomes "string" when loaded.
						propType.InnerText = property.Value.VarTypeName;

						XmlNode propDesc = doc.CreateNode(XmlNodeType.Element, "description", string.Empty);
						propertyNode.AppendChild(propDesc);
						propDesc.InnerText = property.Value.Comment;

						//-------------------------------
						// Check if there is a computed by
						//-------------------------------
						if (!String.IsNullOrEmpty(property.Value.ComputedBy))
						{
							// Only written when ComputedBy is non-empty, matching the load side,
							// which ignores empty text.
							XmlNode propComputedByNode = doc.CreateNode(XmlNodeType.Element, "computedby", string.Empty);
							propertyNode.AppendChild(propComputedByNode);
							propComputedByNode.InnerText = property.Value.ComputedBy;
						}

						//-------------------------------
						// Check if there are attributes for this property
						//-------------------------------
						if (prop.PropertyAttributes.Count > 0)
						{
							// The attributes element is omitted when a property has none.
							XmlNode attributesNode = doc.CreateNode(XmlNodeType.Element, "attributes", string.Empty);
							propertyNode.AppendChild(attributesNode);
							foreach(RuleInterfaceClass.PropertyAttribute attr in prop.PropertyAttributes)
							{
								XmlNode valueExpressionNode = doc.CreateNode(XmlNodeType.Element, "attribute", string.Empty);
								valueExpressionNode.InnerText = attr.Expression;
								attributesNode.AppendChild(valueExpressionNode);
							}
						}

						//----------------------------------------
						// Check if the property is read only
						//----------------------------------------
						if (prop.IsReadOnly)
						{
							// Only true is ever written; a property that is not read-only has no
							// readonly attribute, and the load side leaves IsReadOnly unchanged
							// when the attribute is absent.
							XmlAttribute isReadOnlyNode = doc.CreateAttribute("readonly");
							propertyNode.Attributes.Append(isReadOnlyNode);
							isReadOnlyNode.InnerText = "true";
						}
					}

					//------------------------------------
					// Create nodes for the defined values
					//------------------------------------
					foreach (KeyValuePair<string, Vardec> definedValue in riClass.Constants)
					{
						Vardec dVal = definedValue.Value;
						XmlNode dValNode = doc.CreateNode(XmlNodeType.Element, "definedValue", string.Empty);
						definedValuesNode.AppendChild(dValNode);

						XmlNode dValName = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
						dValNode.AppendChild(dValName);
						dValName.InnerText = definedValue.Key;

						XmlNode dValType = doc.CreateNode(XmlNodeType.Element, "type", string.Empty);
						dValNode.AppendChild(dValType);
						dValType.InnerText = dVal.VarTypeName;

						XmlNode dVal_AssociatedVal = doc.CreateNode(XmlNodeType.Element, "val", string.Empty);
						dValNode.AppendChild(dVal_AssociatedVal);
						// The constant's default value is written through ToString and read back
						// as text by the load side.
						dVal_AssociatedVal.InnerText = dVal.DefaultValue.ToString();

						XmlNode dValDesc = doc.CreateNode(XmlNodeType.Element, "description", string.Empty);
						dValNode.AppendChild(dValDesc);
						dValDesc.InnerText = dVal.Comment;
					}
				}
			}

			//------------------------------------------------
			// Save the file to the given path
			//------------------------------------------------
			doc.Save(path);

            //--------------------------------------------------------
            // clear the dirty flag for this interface and all types
            //--------------------------------------------------------
            _ClearDirtyFlag();

			// The saved event is raised after the dirty flags are cleared, so handlers see IsDirty
			// false. The validation and rebuild flags are not changed by saving.
			Fire_InterfaceModifiedEvent(ContainerEventTypes.ContainerSaved);
        }

		//------------------------------------------------------------------------
        // Validation and rebuild state
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        public bool Validate(bool forceValidation)
        {
            // Runs the validator only when forced or flagged. For example, after a Touch,
            // Validate(false) runs it once and stores the result, and later Validate(false) calls
            // return that stored result until another Touch or MustValidate.
            bool isValid = _isValid;

            if (forceValidation || _needsValidation)
            {
                isValid = RuleInterfaceValidator.ValidateRuleInterface(this);
                _isValid = isValid;

                _needsValidation = false;
            }

            return isValid;
        }
        //------------------------------------------------------------------------

        public bool IsValid
        {
            get { return _isValid; }
            // Assigning the result here does not clear _needsValidation, so the next
            // Validate(false) may still run the validator.
            internal set { _isValid = value; }
        }

        public bool NeedsValidation
        {
            get { return _needsValidation; }
        }

        /// <summary>
        /// Set by Touch; cleared only when Validate runs the validator.
        /// </summary>
        internal void MustValidate()
        {
            _needsValidation = true;
        }

        public bool NeedsRebuild
        {
            get { return _needsRebuild; }
        }

        /// <summary>
        /// The only public way to clear the rebuild flag; any later Touch or MustRebuild sets it
        /// again.
        /// </summary>
        public void BuildCompleted()
        {
            _needsRebuild = false;
        }

        internal void MustRebuild()
        {
            _needsRebuild = true;
        }

        //------------------------------------------------------------------------
        // Internal Methods
        //------------------------------------------------------------------------

        #region Internal Methods

        #region XML helper methods
        /// <summary>
        /// Return the text of the node gievn by the <b>xPathQuery</b>
        /// expression within the scope of the given node. If the
        /// expression does not evalate to a valid node, return an empty string.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xPathQuery"></param>
        /// <returns>String</returns>
        public static string GetStringValueFromXmlNode(XmlNode node, string xPathQuery)
        {
            // Returns the InnerText of the first node the XPath matches, which also covers
            // attribute paths such as "@oid"; with no match it returns an empty string, never
            // null.
            string val = string.Empty;
            XmlNode n = node.SelectSingleNode(xPathQuery);
            if (n != null)
            {
                val = n.InnerText;
            }
            return val;
        }

        /// <summary>
        /// Interpret the text of the node gievn by the <b>xPathQuery</b>
        /// expression within the scope of the given node as a bool. 
        /// If the expression does not evaluate to a valid node, return false.
        /// 
        /// The following values are interpreted to be true: 1, true
        /// The following values are interpreted to be false: 0, false
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xPathQuery"></param>
        /// <returns>bool</returns>
        public static bool GetBoolValueFromXmlNode(XmlNode node, string xPathQuery)
        {
            // A missing node gives false; XmlConvert.ToBoolean throws FormatException for text
            // other than true, false, 1 or 0.
            XmlNode n = node.SelectSingleNode(xPathQuery);
            if (n == null)
                return false;

            return XmlConvert.ToBoolean(n.InnerText);
        }
        #endregion

        //------------------------------------------------------------------------
        public RulebaseState InterfaceState
        {
            // Read by Touch in this class and in RuleInterfaceType; only internal code can change
            // it.
            get { return _state; }
            internal set { _state = value; }
        }

        //------------------------------------------------------------------------
        public int NumberOfIncompleteClasses { get; set; }

        //------------------------------------------------------------------------
        internal void Fire_InterfaceModifiedEvent(ContainerEventTypes eventType)
        {
            // Raised only when there are subscribers; the sender and the container in the
            // arguments are both this interface.
            if (InterfaceModifiedEvent != null)
            {
                ContainerEventArgs<RuleInterface, RuleInterfaceType> eventInfo = new ContainerEventArgs<RuleInterface, RuleInterfaceType>(this, eventType);
                InterfaceModifiedEvent(this, eventInfo);
            }
        }

        /// <summary>
        /// Relays a type-level change to subscribers with the type as sender.
        /// </summary>
        internal void Fire_InterfaceTypeModifiedEvent(RuleInterfaceType interfaceType, ItemEventArgs<RuleInterfaceType> eventInfo)
        {
            if (InterfaceTypeModifiedEvent != null)
            {
                InterfaceTypeModifiedEvent(interfaceType, eventInfo);
            }
        }

        //------------------------------------------------------------------------
        protected internal void Touch()
        {
            // Nothing happens unless the interface is Open. While Open, every call flags
            // validation and rebuild and raises ContainerModified, even when the interface is
            // already dirty.
            if (_state == RulebaseState.Open)
            {
                if (!_isDirty)
                {
                    _isDirty = true;
                }

                MustValidate();
                MustRebuild();

                Fire_InterfaceModifiedEvent(ContainerEventTypes.ContainerModified);
            }
        }

        /// <summary>
        /// Clears the interface flag and, through Untouch, each contained type's flag; Untouch
        /// raises no events.
        /// </summary>
        private void _ClearDirtyFlag()
        {
            _isDirty = false;

            foreach (var interfaceType in _interfaceTypes.Values)
            {
                interfaceType.Untouch();
            }
        }

        private void _ClearRebuildFlag()
        {
            _needsRebuild = false;
        }
        #endregion
        #endregion
    }

    //========================================================================
    // Represents an interface type, could be for example an enum type or class type
    //========================================================================
    public abstract class RuleInterfaceType
    {
        #region Private members
        /// <summary>
        /// May be null; every path that uses the owner checks for null first.
        /// </summary>
        private RuleInterface _interface;
        private string _typeName;
        private string _description;
        private bool _isDirty;
        /// <summary>
        /// Null or empty means the type has no namespace of its own; FullTypeName and
        /// FullInterfaceTypeName then fall back to the owning interface's namespace.
        /// </summary>
        private string _namespace;
        #endregion

        #region Construction
        /// <summary>
        /// The constructor does not add the type to the owner's dictionary; CreateInterfaceClass
        /// and CreateInterfaceEnum do that.
        /// </summary>
        protected RuleInterfaceType(RuleInterface ruleInterface, string typeName)
        {
            _typeName = typeName;
            _interface = ruleInterface;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Renaming touches the type, but the owner's dictionary keeps the old name as key.
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
            set 
            {
                _typeName = value;
                Touch();
            }
        }

        /// <summary>
        /// Returns only the type's own namespace, with no fallback to the interface.
        /// </summary>
        public string Namespace
        {
            get
            {
                string ns = _namespace;
                
                return ns;
            }
            set
            {
                _namespace = value;                
                Touch();
            }
        }

        /// <summary>
        /// Type "Order" with no namespace of its own in interface namespace "Sales" gives
        /// "Sales.Order"; with both namespaces empty it gives just "Order".
        /// </summary>
        public string FullTypeName
        {
            get
            {
                string fullTypeName;

                string ns = Namespace;

                // default to the interface namespace
                if (String.IsNullOrEmpty(ns) && _interface != null)
                {
                    ns = _interface.Namespace;
                }

                if (!String.IsNullOrEmpty(ns))
                {
                    fullTypeName = ns + "." + TypeName;
                }
                else
                {
                    fullTypeName = TypeName;
                }

                return fullTypeName;
            }
        }

        /// <summary>
        /// Prefixes "I" to the type name, so "Order" becomes "IOrder".
        /// </summary>
        public string InterfaceTypeName
        {
            get { return String.Format("I{0}", TypeName); }
        }

        /// <summary>
        /// Same namespace fallback as FullTypeName, so "Order" in interface namespace "Sales" gives
        /// "Sales.IOrder".
        /// </summary>
        public string FullInterfaceTypeName
        {
            get
            {
                string fullInterfaceTypeName;

                string ns = Namespace;

                // default to the interface namespace
                if (String.IsNullOrEmpty(ns) && _interface != null)
                {
                    ns = _interface.Namespace;
                }

                if (!String.IsNullOrEmpty(ns))
                {
                    fullInterfaceTypeName = ns + "." + InterfaceTypeName;
                }
                else
                {
                    fullInterfaceTypeName = InterfaceTypeName;
                }

                return fullInterfaceTypeName;
            }
        }

        /// <summary>
        /// The owning interface, which can be null, in which case Touch does nothing.
        /// </summary>
        public RuleInterface Interface
        {
            get { return _interface; }
        }
        public string Description
        {
            get { return _description; }
            set 
            { 
                _description = value;
                Touch();
            }
        }
        public bool IsDirty
        {
            get { return _isDirty; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Does nothing without an owner or when the owner is not Open. Otherwise it marks the type
        /// dirty, raises the item event, then touches the owner, so subscribers see the item event
        /// before the container event.
        /// </summary>
        public void Touch()
        {
            if (_interface != null && _interface.InterfaceState == RulebaseState.Open)
            {
                if (!_isDirty)
                {
                    _isDirty = true;
                }

                Fire_InterfaceTypeModifiedEvent(ItemEventTypes.ItemModified);

                // Touch the interface as well
                _interface.Touch();
            }
        }

        /// <summary>
        /// Clears only the flag, with no event; Save uses it through _ClearDirtyFlag.
        /// </summary>
        public void Untouch()
        {
            _isDirty = false;
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Goes through the owner because the type holds no event of its own.
        /// </summary>
        private void Fire_InterfaceTypeModifiedEvent(ItemEventTypes eventType)
        {
            if (_interface != null)
            {
                // fire the event notifying our client
                _interface.Fire_InterfaceTypeModifiedEvent(this, new ItemEventArgs<RuleInterfaceType>(this, eventType));
            }
        }
        #endregion
    }

    //========================================================================
    // Represents a rule interface enumeration.
    //========================================================================
    public class RuleInterfaceEnum : RuleInterfaceType
    {
        /// <summary>
        /// Symbol-to-value and symbol-to-description maps; AddValue and RemoveValue add or remove a
        /// symbol in both maps.
        /// </summary>
        private Dictionary<string, int> _enumMap;
        private Dictionary<string, string> _descriptionMap;

        // construction

        public RuleInterfaceEnum(RuleInterface ruleInterface, string name)
            : base(ruleInterface, name)
        {
            // Both maps start empty, so a new enum has no symbols until AddValue is called.
            _enumMap = new Dictionary<string, int>();
            _descriptionMap = new Dictionary<string, string>();
        }

        // helper methods

        public void AddValue(string symbol, int value, string description)
        {
            // A duplicate symbol throws before either map changes, so nothing is touched.
            // Duplicate integer values are accepted, so A=1 and B=1 can coexist.
            if (!_enumMap.ContainsKey(symbol))
            {
                _enumMap.Add(symbol, value);
            }
            else
            {
                throw new ApplicationException("Rule interface enum " + this.TypeName + " already contains a symbol " + symbol);
            }

            // The description is stored only if the symbol has none yet; for a new symbol added
            // here this always adds it.
            if (!_descriptionMap.ContainsKey(symbol))
            {
                _descriptionMap.Add(symbol, description);
            }

            Touch();
        }

        /// <summary>
        /// Removes the symbol from whichever maps hold it; an unknown symbol changes nothing and
        /// raises no Touch.
        /// </summary>
        public void RemoveValue(string symbol)
        {
            bool removedIt = false;

            if (_enumMap.ContainsKey(symbol))
            {
                _enumMap.Remove(symbol);
                removedIt = true;
            }

            if (_descriptionMap.ContainsKey(symbol))
            {
                _descriptionMap.Remove(symbol);
                removedIt = true;
            }

            if (removedIt)
            {
                Touch();
            }
        }

        /// <summary>
        /// A null value or description means leave that part unchanged: Updatevalue("B", null,
        /// "text") changes only the description, and passing both as null touches nothing. An
        /// unknown symbol throws.
        /// </summary>
        public void Updatevalue(string symbol, int? value, string description)
        {
            if (_enumMap.ContainsKey(symbol))
            {
                if (value != null)
                {
                    _enumMap[symbol] = value.Value;
                }

                if (description != null)
                {
                    if (_descriptionMap.ContainsKey(symbol))
                    {
                        _descriptionMap[symbol] = description;
                    }
                    else
                    {
                        _descriptionMap.Add(symbol, description);
                    }
                }

                if (value != null || description != null)
                {
                    Touch();
                }
            }
            else
            {
                throw new ApplicationException(String.Format("Symbol {0} does not exist in interface enum {1}", symbol, TypeName));
            }

        }

        // Properties
        public IDictionary<string, int> EnumValues
        {
            // Exposes the live map, so edits through it bypass Touch and can leave the description
            // map out of step.
            get { return _enumMap; }
        }

        public List<string> Symbols
        {
            // Returns a new list copied from the keys, so changing it does not affect the enum.
            get { return new List<string>(_enumMap.Keys); }
        }

        public IDictionary<string, string> EnumDescriptions
        {
            // Live map like EnumValues; Save and CopyInterfaceEnum index it for every symbol in
            // EnumValues.
            get { return _descriptionMap; }
        }
    }
}
