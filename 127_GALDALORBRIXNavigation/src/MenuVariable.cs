/*
 * Holds one menu variable of a menu group and moves its data between the object model, XML
 * serialization and the navigation DataSet rows. The variable's link to a tool can arrive as a
 * bare alias, from XML or from a row. That alias is resolved on the first read of Tool, through
 * the owning group's Tools collection, so Group must be set before that read.
 * MenuVariableCollection keeps the back-pointers in step: inserting sets Group or the tool field,
 * and removing clears it. Validate checks parent, attributes, alias uniqueness, tool consistency
 * and parameters, and stops at the first error.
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
    /// This class is the representation of menuVariable within the navigation database.
    /// </summary>
    [Serializable]
    [DesignerCategory("code"), XmlType(Namespace = "http://brix.example/schema/Navigation", TypeName = "menuVariable")]
    public class MenuVariable
    {
        #region Fields
        private string _alias            = String.Empty;
        private string _description      = String.Empty;
        /// <summary>
        /// Back-pointer to the owning group, needed by GetPath, GetPrefixedAlias and the lookup of
        /// a pending tool alias.
        /// </summary>
        private MenuGroup _group;
        private string _name             = String.Empty;
        private MenuParameterCollection _parameters;
        /// <summary>
        /// Stays null until loaded from a row or from XML; UpdateRowAttributes then decides whether
        /// to copy it to the row.
        /// </summary>
        private byte[] _timeStamp        = null;
        /// <summary>
        /// Assigned only through ToolInternal, which MenuVariableCollection calls when this
        /// variable enters or leaves a tool's Variables.
        /// </summary>
        private Tool _tool;
        /// <summary>
        /// Pending tool alias: when it is non-empty, the Tool getter still has to look the tool up,
        /// and the Tool setter clears it.
        /// </summary>
        private string _toolAlias        = null;
        private string _value            = String.Empty;
        #endregion

        /// <summary>
        /// Initializes a new instance of the MenuVariable class.
        /// </summary>
        public MenuVariable()
        {
            // Created here because Parameters has no setter; Validate still reports a null
            // collection as an error.
            this._parameters                                = new MenuParameterCollection(this);
        }

        /// <summary>
        /// Gets the path to the object. For use in error messages.
        /// </summary>
        /// <returns>The path to the object.</returns>
        public string GetNameInPath()
        {
            // Builds only this object's segment, e.g. MenuVariable["Var1"]; a null alias prints
            // (null) so error messages can still be formatted.
            return String.Format("MenuVariable[\"{0}\"]", this.Alias != null ? this.Alias : "(null)");
        }

        /// <summary>
        /// Gets the path to the object. For use in error messages.
        /// </summary>
        /// <returns>The path to the object.</returns>
        public string GetPath()
        {
            // Requires Group: with a null Group this throws NullReferenceException, which is why
            // Validate builds its first path from parentPath.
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
        /// Gets or sets the tool alias.
        /// </summary>
        /// <value>The tool alias.</value>
        [XmlElement(ElementName = "toolAlias")]
        public string ToolAlias
        {
            get 
            {
                // Returns the resolved tool's alias, not _toolAlias; reading Tool first resolves
                // any pending alias and throws ApplicationException if the group has no such tool.
                if (this.Tool == null) return null;
                return this.Tool.Alias; 
            }
            // Only records the alias, with no lookup until Tool is read, so it can be set before
            // Group, e.g. while XmlSerializer fills the object.
            set { this._toolAlias = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [XmlElement(ElementName = "value")]
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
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
        /// <param>
        /// Gets or sets the tool.
        /// The project functionality in Navigation should replace all direct
        /// usages of this property.
        /// </param>
        /// </summary>
        /// <value>The tool.</value>
        [XmlIgnore]
        internal Tool ToolInternal
        {
            get 
            {
                return this._tool;
            }
            set 
            {
                // Plain assignment with no collection bookkeeping; MenuVariableCollection calls it
                // from InsertItem and RemoveItem so the field follows membership of a tool's
                // Variables.
                this._tool = value;
            }
        }

        /// <summary>
        /// <param>
        /// Gets or sets the tool.
        /// The project functionality in Navigation should replace all direct
        /// usages of this property.
        /// </param>
        /// </summary>
        /// <value>The tool.</value>
        [XmlIgnore]
        public Tool Tool
        {
            get 
            {
                // Lazy resolution through Group.Tools, so Group must be set; e.g. pending alias
                // "Edit" finds the group's tool whose alias is exactly "Edit", and assigning it
                // moves this variable into that tool's Variables.
                if (!String.IsNullOrEmpty(this._toolAlias))
                {
                    // A pending alias is expected only while no tool is attached.
                    BxAssert.Assert(this._tool == null, "this._tool shall be null at this point.");
                    Tool tool = this.Group.Tools.FindByAlias(this._toolAlias);
                    if (tool == null)
                        throw new ApplicationException(String.Format("The tool '{0}' referenced from the menu variable '{1}' does not exist.", this._toolAlias, this.GetPath()));
                    // Goes through the setter, which clears _toolAlias and adds this variable to
                    // tool.Variables; that collection's InsertItem then fills _tool.
                    this.Tool = tool;
                }
                return this._tool; 
            }
            set 
            {
                // Clears the pending alias first so a later read does not resolve it over this
                // explicit assignment.
                this._toolAlias = null;
                // Removing from the old tool's Variables nulls _tool through ToolInternal, and
                // adding to the new one sets it; assigning null only detaches.
                if (this._tool != null) this._tool.Variables.Remove(this);
                if (value != null) value.Variables.Add(this);
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        [XmlIgnore]
        public MenuParameterCollection Parameters
        {
            get { return this._parameters; }
        }

        /// <summary>
        /// The caller supplies aliasMap, which collects upper-cased aliases; the first variable
        /// with an alias registers it and any later one fails. Returns false with error at the
        /// first problem found.
        /// </summary>
        internal bool Validate(MenuGroup menuGroup,
                               SortedDictionary<string, MenuVariable> aliasMap,
                               string parentPath,
                               out ValidationError error)
        {
            string path;

            // Built from parentPath because Group may be null or different here, and GetPath would
            // then throw or name the wrong group.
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

            // Group equals menuGroup from here on, so the full path can be derived from the object
            // itself.
            path = GetPath();

            //
            // Validate the attribute.
            //
            if (!ValidateAttributes(path, out error)) return false;

            //
            // Validate the unique alias.
            //
            string aliasKey = this.Alias.ToUpper();
            // Keys are upper-cased, so "Var1" and "VAR1" collide even though FindByAlias compares
            // exactly; a failure later in this method leaves the alias registered.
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
            // Validate the Tool property.
            //
            if (this.Tool != null)
            {
                // The earlier read of Tool may throw ApplicationException rather than return false
                // if a pending alias names no tool. The linked tool must share this variable's
                // group and must list this variable in its Variables.
                if (this.Tool.Group == null)
                {
                    error = new ValidationError(this,
                                                "Tool",
                                                ValidationErrorType.NullReference,
                                                String.Format("{0}.{1}.Group is null, should be {2}.", path, this.Tool.GetNameInPath(), this.Group.GetPath()));
                    return false;
                }
                if (this.Tool.Group != this.Group)
                {
                    error = new ValidationError(this,
                                                "Tool",
                                                ValidationErrorType.InvalidReference,
                                                String.Format("{0}.{1}.{2} should be {3}.", path, this.Tool.GetNameInPath(), this.Tool.Group.GetNameInPath(), this.Group.GetPath()));
                    return false;
                }
                if (!this.Tool.Variables.Contains(this))
                {
                    error = new ValidationError(this,
                                                "Tool",
                                                ValidationErrorType.MissingBackReference,
                                                String.Format("{0}.Variables should contain {1}.", this.Tool.GetPath(), path));
                    return false;
                }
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

            // Parameters are checked only for their back-pointer to this variable here, not
            // validated further.
            foreach (MenuParameter child in this.Parameters)
            {
                if (child == null)
                {
                    error = new ValidationError(this,
                                                "Parameter",
                                                ValidationErrorType.NullChild,
                                                String.Format("{0}.Parameter is null.", path));
                    return false;
                }

                if (child.Variable != this)
                {
                    string childPath = child.GetPath();
                    if (child.Variable == null)
                        error = new ValidationError(this,
                                                    "Parameter",
                                                    ValidationErrorType.NullParent,
                                                    String.Format("{0}.Variable is null, should be {1}.", childPath, path));
                    else
                        error = new ValidationError(this,
                                                    "Parameter",
                                                    ValidationErrorType.InvalidParent,
                                                    String.Format("{0}.Variable[\"{1}\"] should be {2}.", childPath, child.Variable.Alias, path));
                    return false;
                }
            }

            return true;
        }

        private bool ValidateAttributes(string path, out ValidationError error)
        {
            // Fields are checked in a fixed order, stopping at the first failure. The alias
            // pattern needs an ASCII letter first, then letters, digits or underscores, so "Var_1"
            // passes and "1Var" fails. The bounds passed are alias 1 and 20, description 0 and
            // 255, name 1 and 40, and value 0 and 255.
            if (!Validation.ValidateString(this, path, "Alias", this.Alias, 1, 20, "^[A-Za-z][A-Za-z0-9_]*$", out error)) return false;
            if (!Validation.ValidateString(this, path, "Description", this.Description, 0, 255, null, out error)) return false;
            if (!Validation.ValidateString(this, path, "Name", this.Name, 1, 40, null, out error)) return false;
            if (!Validation.ValidateString(this, path, "Value", this.Value, 0, 255, null, out error)) return false;

            return true;
        }

        internal string GetPrefixedAlias()
        {
            // Row key is the group alias, a space, then this alias, e.g. group "MAIN" and variable
            // "Var1" give "MAIN Var1".
            return String.Format("{0} {1}", this.Group.Alias, this.Alias);
        }

        internal static string StripPrefixFromAlias(string rowAlias)
        {
            // Takes the text after the first space, so "MAIN Var1" gives "Var1"; a value with no
            // space makes indexing [1] throw IndexOutOfRangeException, and text after a second
            // space is dropped.
            return rowAlias.Split(' ')[1];
        }

        internal void UpdateRowAttributes(DSNavigation.CMenuVariable menuVariableRow)
        {
            // Each column is assigned only when it differs, so unchanged values are not written to
            // the row.
            if (String.Compare(menuVariableRow.mDescription, this.Description) != 0)
                menuVariableRow.mDescription = this.Description;
            if (String.Compare(menuVariableRow.mName, this.Name) != 0)
                menuVariableRow.mName = this.Name;
            // && binds tighter than ||, so the timestamp is copied in two cases: the row has none,
            // even when this object's value is null; or this object has one that CompareTimeStamps
            // does not report as matching. A null local timestamp never overwrites a row value.
            if (menuVariableRow.IsC_TSTAMPNull() || this.TimeStamp != null && !NavigationDSF.CompareTimeStamps(menuVariableRow.C_TSTAMP, this.TimeStamp))
                menuVariableRow.C_TSTAMP = this.TimeStamp;
            if (String.Compare(menuVariableRow.mValue, this.Value) != 0)
                menuVariableRow.mValue = this.Value;
        }

        private void UpdateRowToolReference(DSNavigation.CMenuVariable menuVariableRow)
        {
            // Reading Tool may resolve a pending alias first. The tool row is found by its
            // prefixed alias, so it must already exist in the DataSet, or this throws.
            if (this.Tool != null)
            {
                DSNavigation ds = (DSNavigation)menuVariableRow.Table.DataSet;
                string prefixedToolAlias = this.Tool.GetPrefixedAlias();
                DSNavigation.CTool toolRow = ToolDSF.FindByAlias(ds.CToolTable, prefixedToolAlias);
                if (toolRow == null)
                    throw new ApplicationException(String.Format("The tool '{0}' referenced from the menu variable '{1}' does not exist.", prefixedToolAlias, this.GetPrefixedAlias()));
                menuVariableRow.rCTool = toolRow;
            }
            else
                menuVariableRow.SetrToolNull();
        }

        internal void UpdateMenuVariableRow(DSNavigation.CMenuGroup menuGroupRow)
        {
            BxAssert.ArgNotNull(menuGroupRow, "menuGroupRow");

            DSNavigation ds = (DSNavigation)menuGroupRow.Table.DataSet;

            string prefixedAlias = GetPrefixedAlias();
            // Rows are matched by prefixed alias, so after a rename of the variable or its group a
            // new row is created and the old one stays.
            DSNavigation.CMenuVariable menuVariableRow = MenuVariableDSF.FindByAlias(
                ds.CMenuVariableTable, 
                prefixedAlias);

            if (menuVariableRow == null)
                menuVariableRow = MenuVariableDSF.Create(ds, menuGroupRow, prefixedAlias);

            // Moves an existing row that was found under a different group row.
            if (menuVariableRow.rCGroup != menuGroupRow)
                menuVariableRow.rCGroup = menuGroupRow;

            UpdateRowAttributes(menuVariableRow);
            // Attributes are written before the tool link, so a missing tool row throws after the
            // attributes have already changed.
            UpdateRowToolReference(menuVariableRow);
        }

        private void UpdateClassAttributes(DSNavigation.CMenuVariable menuVariableRow)
        {
            // Inverse of UpdateRowAttributes: the alias loses its group prefix, and a null row
            // timestamp keeps the current value, which is null on a new object.
            this.Alias          = StripPrefixFromAlias(menuVariableRow.mAlias);
            this.Description    = menuVariableRow.mDescription;
            this.Name           = menuVariableRow.mName;
            if (!menuVariableRow.IsC_TSTAMPNull())
                this.TimeStamp      = menuVariableRow.C_TSTAMP;
            this.Value          = menuVariableRow.mValue;
        }

        internal static MenuVariable CreateClass(MenuGroup menuGroup, DSNavigation.CMenuVariable menuVariableRow)
        {
            BxAssert.ArgNotNull(menuGroup, "menuGroup");
            BxAssert.ArgNotNull(menuVariableRow, "menuVariableRow");

            MenuVariable menuVariable = new MenuVariable();
            // Must come before the tool lookup below, which reads Group.Tools; Group is not
            // assigned anywhere else in this method.
            menuGroup.Variables.Add(menuVariable);
            menuVariable.UpdateClassAttributes(menuVariableRow);
            if (menuVariableRow.rCTool != null)
            {
                // The row's tool alias is stripped to the bare alias and stored as pending, e.g.
                // "MAIN Edit" becomes "Edit".
                menuVariable.ToolAlias = Tool.StripPrefixFromAlias(menuVariableRow.rCTool.mAlias);
                // The read forces resolution now, so this throws if the group's Tool objects have
                // not yet been created.
                Tool temp = menuVariable.Tool;
            }
            
            return menuVariable;
        }
    }

    /// <summary>
    /// <seealso cref="System.Collections.CollectionBase" />
    /// <para>This class is the collection of MenuVariables under a MenuGroup or a Tool.</para>
    /// </summary>
    public class MenuVariableCollection : BindingList<MenuVariable>
    {
        /// <summary>
        /// Each constructor sets only one of these owners; that one decides which back-pointer
        /// InsertItem and RemoveItem maintain.
        /// </summary>
        private MenuGroup   _group;
        private Tool        _tool;

        /// <summary>Initializes a new instance of the MenuVariableCollection class.</summary>
        public MenuVariableCollection(MenuGroup group)
        {
            BxAssert.ArgNotNull(group, "group");

            this._group = group;
        }

        /// <summary>Initializes a new instance of the MenuVariableCollection class.</summary>
        public MenuVariableCollection(Tool tool)
        {
            BxAssert.ArgNotNull(tool, "tool");

            this._tool = tool;
        }

        /// <summary>
        /// Returns the variable with the given alias. 
        /// </summary>
        /// <param name="alias">The alias of the variable to look up</param>
        /// <returns>The <see cref="MenuVariable" /> or null if it does not exist.</returns>
        public MenuVariable FindByAlias(string alias)
        {
            // IBindingList.Find dispatches to FindCore because SupportsSearchingCore is true;
            // matching is exact, so "var1" does not find "Var1".
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(MenuVariable));
            PropertyDescriptor propAlias = properties.Find("Alias", false); 
            int index = ((IBindingList)this).Find(propAlias, alias);
            if (index < 0) return null;
            return this[index];
        }

        protected override void InsertItem(int index, MenuVariable item)
        {
            // Base insertion runs first, then the back-pointer is set. A tool-owned collection
            // assigns the tool field directly, because the Tool setter would call Variables.Add
            // again.
            base.InsertItem(index, item);
            if (item != null)
            {
                if (this._group  != null) item.Group = this._group;
                else 
                if (this._tool != null) item.ToolInternal = this._tool;
            }
        }

        protected override void RemoveItem(int index)
        {
            // Read before base.RemoveItem shifts the list, so the outgoing object is the one
            // detached.
            MenuVariable item = this[index];
            if (item != null)
            {
                if (this._group != null) item.Group = null;
                else 
                if (this._tool != null) item.ToolInternal = null;
            }
            base.RemoveItem(index);
        }

        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Linear scan that returns the first matching index or -1; string equality through
        /// object.Equals is ordinal and case-sensitive.
        /// </summary>
        protected override int FindCore(PropertyDescriptor property, object key)
        {
            for (int i = 0; i < Count; ++i)
            {
                // Reads the property from every item. An item whose value is null matches only a
                // null key.
                if (object.Equals(property.GetValue(Items[i]), key))
                    return i;
            }
            return -1;
        }
    }
}
