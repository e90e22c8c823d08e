/*
 * Holds one tool of a menu group, with its parameters, menu elements and the menu variables that
 * refer to it. It copies the tool between the object model and the navigation DataSet. The
 * constructor passes the tool as owner to its three child collections, and ToolCollection keeps
 * Tool.Group in step on insert, remove, replace and clear. Validate checks the tool and then its
 * children, stopping at the first error. UpdateToolRow writes the tool row and then its parameter
 * rows with their positions, and CreateClass rebuilds a tool and its parameters from rows.
 */
namespace GALDALOR.BRIX.Navigation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Navigation.DS;

    /// <summary>
    /// This class is the representation of the tool within the navigation database.
    /// </summary>
    [Serializable]
    [DesignerCategory("code"), XmlType(Namespace = "http://brix.example/schema/Navigation", TypeName = "tool")]
    public class Tool
    {
        #region [Fields]
        private string _alias                          = String.Empty;
        private string _description                    = String.Empty;
        private MenuElementCollection _elements;
        private string _fileName                       = String.Empty;
        private MenuGroup _group;
        private string _name                           = String.Empty;
        /// <summary>
        /// The only child collection serialized to XML, as parameters/toolParameter; with no
        /// setter, XmlSerializer adds items to this existing instance.
        /// </summary>
        private ToolParameterCollection _parameters;
        private byte[] _timeStamp                      = null;
        /// <summary>
        /// Variables whose Tool points here; MenuVariable's Tool setter adds and removes entries,
        /// and the list is not serialized.
        /// </summary>
        private MenuVariableCollection _variables;
        #endregion

        /// <summary>Initializes a new instance of the Tool class.</summary>
        public Tool()
        {
            // Each collection gets this tool as owner; the properties have no setters, so these
            // instances stay for the tool's lifetime.
            this._parameters                                = new ToolParameterCollection(this);
            this._elements                                  = new MenuElementCollection(this);
            this._variables                                 = new MenuVariableCollection(this);
        }

        /// <summary>
        /// Gets the path to the object. For use in error messages.
        /// </summary>
        /// <returns>The path to the object.</returns>
        public string GetNameInPath()
        {
            // Only this segment, e.g. Tool["Edit"]; a null alias prints (null).
            return String.Format("Tool[\"{0}\"]", this.Alias != null ? this.Alias : "(null)");
        }

        /// <summary>
        /// Gets the path to the object. For use in error messages.
        /// </summary>
        /// <returns>The path to the object.</returns>
        public string GetPath()
        {
            // Throws NullReferenceException when Group is null, which is why Validate starts from
            // parentPath.
            return String.Format("{0}.{1}", this.Group.GetPath(), GetNameInPath());
        }

        /// <summary>
        /// Gets or sets the alias.
        /// </summary>
        /// <value>The alias.</value>
        [XmlElement(ElementName = "alias")]
        public string Alias
        {
            get { return this._alias; }
            set { this._alias = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [XmlElement(ElementName = "description")]
        public string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The file name.</value>
        [XmlElement(ElementName = "fileName")]
        public string FileName
        {
            get { return this._fileName; }
            set { this._fileName = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlElement(ElementName = "name")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the timeStamp column.
        /// </summary>
        /// <value>A binary representation of a timestamp, neutral to the underlying database technology, with an unknown format, and one whose value cannot be cast to any other type.</value>
        [XmlElement(ElementName = "timeStamp", DataType = "base64Binary")]
        public byte[] TimeStamp
        {
            get { return this._timeStamp; }
            set { this._timeStamp = value; }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        [XmlArray(ElementName = "parameters"), XmlArrayItem(ElementName = "toolParameter")]
        public ToolParameterCollection Parameters
        {
            get { return this._parameters; }
        }

        /// <summary>
        /// Gets the elements.
        /// </summary>
        /// <value>The elements.</value>
        [XmlIgnore]
        public MenuElementCollection Elements
        {
            get { return this._elements; }
        }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>The variables.</value>
        [XmlIgnore]
        public MenuVariableCollection Variables
        {
            get { return this._variables; }
        }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        [XmlIgnore]
        public MenuGroup Group
        {
            get { return this._group; }
            internal set { this._group = value; }
        }

        /// <summary>
        /// Checks run in this order: parent, attributes, alias uniqueness, then parameters,
        /// elements and variables. It returns false with error at the first failure.
        /// </summary>
        internal bool Validate(MenuGroup menuGroup,
                               SortedDictionary<string, Tool> aliasMap, 
                               string parentPath,
                               out ValidationError error)
        {
            string path;

            // Built from parentPath because Group may be null or different, and GetPath would then
            // throw or name the wrong group.
            path = String.Format("{0}.{1}", parentPath, GetNameInPath());

            //
            // Make sure this object has a valid parent.
            //

            if (this.Group != menuGroup)
            {
                if (this.Group == null)
                    error = new ValidationError(this,
                                                "Group",
                                                ValidationErrorType.NullParent,
                                                String.Format("{0}.Group is null, should be {1}.", path, parentPath));
                else
                    error = new ValidationError(this,
                                                "Group",
                                                ValidationErrorType.InvalidParent,
                                                String.Format("{0}.Group[\"{1}\"] should be {2}.", path, this.Group.Alias, parentPath));

                return false;
            }

            // Group equals menuGroup from here on, so GetPath cannot fail on a null group.
            path = GetPath();

            //
            // Validate the attribute.
            //
            if (!ValidateAttributes(path, out error)) return false;

            //
            // Validate the unique alias.
            //
            string aliasKey = this.Alias.ToUpper();
            // Case-insensitive: "Edit" and "EDIT" give one key, so the later tool fails, and the
            // first stays registered even if it fails a later check.
            if (aliasMap.ContainsKey(aliasKey))
            {
                error = new ValidationError(this,
                                            "Alias",
                                            ValidationErrorType.AliasNotUnique,
                                            String.Format(
                                                "{0} has the same alias as {1}.",
                                                path,
                                                aliasMap[aliasKey].GetPath()));
                return false;
            }
            else
            {
                aliasMap.Add(aliasKey, this);
            }

            //
            // Validate the children.
            //
            if (this.Parameters == null)
            {
                error = new ValidationError(this,
                                            "Parameters",
                                            ValidationErrorType.NullChildCollection,
                                            String.Format("{0}.Parameters is null.", path));
                return false;
            }

            // A fresh map for each tool, so parameter aliases must be unique within one tool but
            // may repeat across tools.
            SortedDictionary<string, ToolParameter> parametersAliasMap = new SortedDictionary<string, ToolParameter>();
            foreach (ToolParameter child in this.Parameters)
            {
                if (child == null)
                {
                    error = new ValidationError(this,
                                                "Parameter",
                                                ValidationErrorType.NullChild,
                                                String.Format("{0}.Parameter is null.", path));
                    return false;
                }

                // Parameters are validated in full, including their own parent link and alias
                // uniqueness within this tool.
                if (!child.Validate(this, parametersAliasMap, path, out error)) return false;
            }

            if (this.Elements == null)
            {
                error = new ValidationError(this,
                                            "Elements",
                                            ValidationErrorType.NullChildCollection,
                                            String.Format("{0}.Elements is null.", path));
                return false;
            }

            foreach (MenuElement child in this.Elements)
            {
                if (child == null)
                {
                    error = new ValidationError(this,
                                                "Element",
                                                ValidationErrorType.NullChild,
                                                String.Format("{0}.Element is null.", path));
                    return false;
                }

                // Elements are checked only for their back-pointer, not validated further here.
                if (child.Tool != this)
                {
                    string childPath = child.GetPath();
                    if (child.Tool == null)
                        error = new ValidationError(this,
                                                    "Element",
                                                    ValidationErrorType.NullParent,
                                                    String.Format("{0}.Tool is null, should be {1}.", childPath, path));
                    else
                        error = new ValidationError(this,
                                                    "Element",
                                                    ValidationErrorType.InvalidParent,
                                                    String.Format("{0}.Tool[\"{1}\"] should be {2}.", childPath, child.Tool.Alias, path));
                    return false;
                }
            }

            if (this.Variables == null)
            {
                error = new ValidationError(this,
                                            "Variables",
                                            ValidationErrorType.NullChildCollection,
                                            String.Format("{0}.Variables is null.", path));
                return false;
            }

            foreach (MenuVariable child in this.Variables)
            {
                if (child == null)
                {
                    error = new ValidationError(this,
                                                "Variable",
                                                ValidationErrorType.NullChild,
                                                String.Format("{0}.Variable is null.", path));
                    return false;
                }

                // Reading child.Tool may resolve a variable's pending alias and throw
                // ApplicationException instead of returning an error; a variable listed here but
                // pointing elsewhere is reported as an invalid parent.
                if (child.Tool != this)
                {
                    string childPath = child.GetPath();
                    if (child.Tool == null)
                        error = new ValidationError(this,
                                                    "Variable",
                                                    ValidationErrorType.NullParent,
                                                    String.Format("{0}.Tool is null, should be {1}.", childPath, path));
                    else
                        error = new ValidationError(this,
                                                    "Variable",
                                                    ValidationErrorType.InvalidParent,
                                                    String.Format("{0}.Tool[\"{1}\"] should be {2}.", childPath, child.Tool.Alias, path));
                    return false;
                }
            }

            return true;
        }

        private bool ValidateAttributes(string path, out ValidationError error)
        {
            // Stops at the first failing field; the alias pattern accepts "Edit_2" and rejects
            // "2Edit". The bounds passed are alias 1 and 20, description and file name 0 and 255,
            // and name 1 and 40.
            if (!Validation.ValidateString(this, path, "Alias", this.Alias, 1, 20, "^[A-Za-z][A-Za-z0-9_]*$", out error)) return false;
            if (!Validation.ValidateString(this, path, "Description", this.Description, 0, 255, null, out error)) return false;
            if (!Validation.ValidateString(this, path, "FileName", this.FileName, 0, 255, null, out error)) return false;
            if (!Validation.ValidateString(this, path, "Name", this.Name, 1, 40, null, out error)) return false;

            return true;
        }

        internal string GetPrefixedAlias()
        {
            // Row key is the group alias, a space, then the tool alias, e.g. "MAIN Edit";
            // MenuVariable.UpdateRowToolReference finds tool rows by this same string.
            return String.Format("{0} {1}", this.Group.Alias, this.Alias);
        }

        internal static string StripPrefixFromAlias(string rowAlias)
        {
            // Returns the part after the first space, so "MAIN Edit" gives "Edit"; a value with no
            // space throws IndexOutOfRangeException.
            return rowAlias.Split(' ')[1];
        }

        private void UpdateRowAttributes(DSNavigation.CTool toolRow)
        {
            // Columns are assigned only when they differ from this object's values.
            if (String.Compare(toolRow.mDescription, this.Description) != 0)
                toolRow.mDescription = this.Description;
            if (String.Compare(toolRow.mFileName, this.FileName) != 0)
                toolRow.mFileName = this.FileName;
            if (String.Compare(toolRow.mName, this.Name) != 0)
                toolRow.mName = this.Name;
            // The timestamp is copied when the row has none, or when this tool has one that
            // CompareTimeStamps does not report as matching; a null local value never clears a row
            // value.
            if (toolRow.IsC_TSTAMPNull() || this.TimeStamp != null && !NavigationDSF.CompareTimeStamps(toolRow.C_TSTAMP, this.TimeStamp))
                toolRow.C_TSTAMP = this.TimeStamp;
        }

        internal void UpdateToolRow(DSNavigation.CMenuGroup menuGroupRow)
        {
            BxAssert.ArgNotNull(menuGroupRow, "menuGroupRow");

            DSNavigation ds = (DSNavigation)menuGroupRow.Table.DataSet;

            string prefixedAlias = GetPrefixedAlias();
            // Lookup by prefixed alias: renaming the tool or its group yields a new row, and the
            // old row stays.
            DSNavigation.CTool toolRow = ToolDSF.FindByAlias(ds.CToolTable, prefixedAlias);

            if (toolRow == null)
                toolRow = ToolDSF.Create(ds, menuGroupRow, prefixedAlias);

            // The group link is stored as the group row's C_OID value and is assigned only when it
            // differs.
            if (toolRow.rGroup != menuGroupRow.C_OID)
                toolRow.rGroup = menuGroupRow.C_OID;

            UpdateRowAttributes(toolRow);

            // Parameters are written after the tool row exists, each with its list position as
            // order, so three parameters get 0, 1 and 2; elements and variables are not written by
            // this method.
            int toolParameterRowOrder = 0;
            foreach (ToolParameter toolParameter in this.Parameters)
                toolParameter.UpdateToolParameterRow(toolRow, toolParameterRowOrder++);
        }

        private void UpdateClassAttributes(DSNavigation.CTool toolRow)
        {
            // Inverse of UpdateRowAttributes; a null row timestamp keeps the current value.
            this.Alias          = StripPrefixFromAlias(toolRow.mAlias);
            this.Description    = toolRow.mDescription;
            this.FileName       = toolRow.mFileName;
            this.Name           = toolRow.mName;
            if (!toolRow.IsC_TSTAMPNull())
                this.TimeStamp      = toolRow.C_TSTAMP;
        }

        internal static Tool CreateClass(MenuGroup menuGroup, DSNavigation.CTool toolRow)
        {
            BxAssert.ArgNotNull(menuGroup, "menuGroup");
            BxAssert.ArgNotNull(toolRow, "toolRow");

            Tool tool = new Tool();
            // The next line sets Group explicitly, whatever the Tools collection does on insert.
            menuGroup.Tools.Add(tool);
            tool.Group = menuGroup;
            tool.UpdateClassAttributes(toolRow);

            // Rows are taken in the order GetParametersInOrder returns, and each
            // ToolParameter.CreateClass appends its parameter to tool.Parameters.
            DSNavigation.CToolParameter[] toolParameterRows = ToolDSF.GetParametersInOrder(toolRow);
            foreach (DSNavigation.CToolParameter toolParameterRow in toolParameterRows)
                ToolParameter.CreateClass(tool, toolParameterRow);

            return tool;
        }
    }

    /// <summary>
    /// <seealso cref="System.Collections.CollectionBase" />
    /// <para>This class is the collection of tools under a menu group.</para>
    /// </summary>
    public class ToolCollection : BindingList<Tool>
    {
        /// <summary>
        /// Owner that is assigned as Group to each tool inserted.
        /// </summary>
        private MenuGroup _group;

        /// <summary>Initializes a new instance of the ToolCollection class.</summary>
        public ToolCollection(MenuGroup group)
        {
            BxAssert.ArgNotNull(group, "group");

            this._group = group;
        }

        /// <summary>
        /// Returns the tool with the given alias. 
        /// </summary>
        /// <param name="alias">The alias of the tool to look up</param>
        /// <returns>The <see cref="Tool" /> or null if it does not exist.</returns>
        public Tool FindByAlias(string alias)
        {
            // Exact, case-sensitive search through IBindingList.Find, which calls FindCore because
            // SupportsSearchingCore returns true; MenuVariable.Tool resolves pending aliases
            // through this method.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Tool));
            PropertyDescriptor propAlias = properties.Find("Alias", false); 
            int index = ((IBindingList)this).Find(propAlias, alias);
            if (index < 0) return null;
            return this[index];
        }

        protected override void InsertItem(int index, Tool item)
        {
            // The back-pointer is set after base insertion; null items are stored without one.
            base.InsertItem(index, item);
            if (item != null && this._group != null) item.Group = this._group;
        }

        protected override void RemoveItem(int index)
        {
            // Read before removal, while index still refers to the outgoing tool.
            if (this[index] != null) this[index].Group = null;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, Tool item)
        {
            // Detaches the old tool before storing the new one and attaches the new one last, so
            // replacing a tool with itself leaves it attached.
            if (this[index] != null) this[index].Group = null;
            base.SetItem(index, item);
            if (item != null && this._group != null) item.Group = this._group;
        }

        protected override void ClearItems()
        {
            // Detaches every tool while they are still in the list, before base.ClearItems empties
            // it.
            foreach (Tool tool in this)
                if (tool != null) tool.Group = null;
            base.ClearItems();
        }

        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Linear scan where the first match wins; returns -1 when nothing matches.
        /// </summary>
        protected override int FindCore(PropertyDescriptor property, object key)
        {
            for (int i = 0; i < Count; ++i)
            {
                // A tool with a null alias matches only a null key.
                if (object.Equals(property.GetValue(Items[i]), key))
                    return i;
            }
            return -1;
        }
    }
}
