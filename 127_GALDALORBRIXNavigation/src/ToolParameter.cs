namespace GALDALOR.BRIX.Navigation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Navigation.DS;

    /// <summary>
    /// This class is the representation of toolParameter within the navigation database.
    /// </summary>
    [Serializable]
    [DesignerCategory("code"), XmlType(Namespace = "http://brix.example/schema/Navigation", TypeName = "toolParameter")]
    public class ToolParameter
    {
        #region Fields
        /// <summary>
        /// Alias and Name must be non-empty to validate, and Description may stay empty.
        /// </summary>
        private string _alias        = String.Empty;
        private string _description  = String.Empty;
        private string _name         = String.Empty;
        private byte[] _timeStamp    = null;
        private Tool _tool;
        #endregion

        /// <summary>
        /// Initializes a new instance of the ToolParameter class.
        /// </summary>
        public ToolParameter()
        {
        }

        /// <summary>
        /// Gets the path to the object. For use in error messages.
        /// </summary>
        /// <returns>The path to the object.</returns>
        public string GetNameInPath()
        {
            // A null alias is shown as "(null)", so error paths can still be built.
            return String.Format("ToolParameter[\"{0}\"]", this.Alias != null ? this.Alias : "(null)");
        }

        /// <summary>
        /// Gets the path to the object. For use in error messages.
        /// </summary>
        /// <returns>The path to the object.</returns>
        public string GetPath()
        {
            // Walks through Tool and then Tool.Group, so both must be set or this throws.
            return String.Format("{0}.{1}", this.Tool.GetPath(), GetNameInPath());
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
        /// Gets or sets the tool.
        /// </summary>
        /// <value>The tool.</value>
        [XmlIgnore]
        public Tool Tool
        {
            get { return this._tool; }
            internal set { this._tool = value; }
        }

        /// <summary>
        /// Checks this parameter as a child of tool. aliasMap covers only this tool's parameters,
        /// so duplicates are reported case-blind within one tool. The first fault found is returned
        /// with its path.
        /// </summary>
        internal bool Validate(Tool tool,
                               SortedDictionary<string, ToolParameter> aliasMap,
                               string parentPath,
                               out ValidationError error)
        {
            string path;

            // This first path avoids Tool, which may still be null or wrong.
            path = String.Format("{0}.{1}", parentPath, GetNameInPath());

            //
            // Make sure this object has a valid parent.
            //
            if (this.Tool != tool)
            {
                if (this.Tool == null)
                    error = new ValidationError(this,
                                                "Tool",
                                                ValidationErrorType.NullParent,
                                                String.Format("{0}.Tool is null, should be {1}.", path, parentPath));
                else
                    error = new ValidationError(this,
                                                "Tool",
                                                ValidationErrorType.InvalidParent,
                                                String.Format("{0}.Tool[\"{1}\"] should be {2}.", path, this.Tool.Alias, parentPath));

                return false;
            }

            // Tool now equals the expected tool, but GetPath still needs that tool's Group to be
            // set.
            path = GetPath();

            //
            // Validate the attribute.
            //
            if (!ValidateAttributes(path, out error)) return false;

            //
            // Validate the unique alias.
            //
            string aliasKey = this.Alias.ToUpper();
            // Upper-cased keys make "Lang" and "LANG" collide. The parameter checked first keeps
            // the entry.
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

            return true;
        }

        private bool ValidateAttributes(string path, out ValidationError error)
        {
            if (!Validation.ValidateString(this, path, "Alias", this.Alias, 1, 20, "^[A-Za-z][A-Za-z0-9_]*$", out error)) return false;
            if (!Validation.ValidateString(this, path, "Description", this.Description, 0, 255, null, out error)) return false;
            // Name here allows at most 20 characters, while tools and menu variables allow 40.
            if (!Validation.ValidateString(this, path, "Name", this.Name, 1, 20, null, out error)) return false;

            return true;
        }

        internal string GetPrefixedAlias()
        {
            // Three parts keep parameter rows from different tools apart. For example, group
            // "Main", tool "Edit" and parameter "Mode" give "Main Edit Mode".
            return String.Format("{0} {1} {2}", this.Tool.Group.Alias, this.Tool.Alias, this.Alias);
        }

        internal static string StripPrefixFromAlias(string rowAlias)
        {
            // Takes the third space-separated part, so "Main Edit Mode" gives "Mode". Fewer than
            // two spaces throws.
            return rowAlias.Split(' ')[2];
        }

        internal void UpdateRowAttributes(DSNavigation.CToolParameter toolParameterRow)
        {
            // Each column is written only when it differs from the row.
            if (String.Compare(toolParameterRow.mDescription, this.Description) != 0)
                toolParameterRow.mDescription = this.Description;
            if (String.Compare(toolParameterRow.mName, this.Name) != 0)
                toolParameterRow.mName = this.Name;
            // A row with no stamp always takes the object's stamp. A null stamp on the object
            // never clears a stamp already in the row.
            if (toolParameterRow.IsC_TSTAMPNull() || this.TimeStamp != null && !NavigationDSF.CompareTimeStamps(toolParameterRow.C_TSTAMP, this.TimeStamp))
                toolParameterRow.C_TSTAMP = this.TimeStamp;
        }

        /// <summary>
        /// order is the parameter's position in its tool's list, as counted by Tool.UpdateToolRow
        /// starting from 0.
        /// </summary>
        internal void UpdateToolParameterRow(DSNavigation.CTool toolRow, int order)
        {
            BxAssert.ArgNotNull(toolRow, "toolRow");

            DSNavigation ds = (DSNavigation)toolRow.Table.DataSet;

            string prefixedAlias = GetPrefixedAlias();
            DSNavigation.CToolParameter toolParameterRow = ToolParameterDSF.FindByAlias(ds.CToolParameterTable, prefixedAlias);

            // Renaming the parameter, its tool or its group creates a new row. The old row stays
            // in place.
            if (toolParameterRow == null)
                toolParameterRow = ToolParameterDSF.Create(ds, toolRow, prefixedAlias);

            // Moves the row to this tool's id if it was linked to another tool.
            if (toolParameterRow.rTool != toolRow.C_OID)
                toolParameterRow.rTool = toolRow.C_OID;

            if (toolParameterRow.mOrder != order)
                toolParameterRow.mOrder = order;

            UpdateRowAttributes(toolParameterRow);
        }

        private void UpdateClassAttributes(DSNavigation.CToolParameter toolParameterRow)
        {
            // Keeps only the part after the group and tool prefixes.
            this.Alias          = StripPrefixFromAlias(toolParameterRow.mAlias);
            this.Description    = toolParameterRow.mDescription;
            this.Name           = toolParameterRow.mName;
            // A null stamp in the row leaves the object's current stamp as it is.
            if (!toolParameterRow.IsC_TSTAMPNull())
                this.TimeStamp      = toolParameterRow.C_TSTAMP;
        }

        internal static ToolParameter CreateClass(Tool tool, DSNavigation.CToolParameter toolParameterRow)
        {
            BxAssert.ArgNotNull(tool, "tool");
            BxAssert.ArgNotNull(toolParameterRow, "toolParameterRow");

            ToolParameter toolParameter = new ToolParameter();
            // Adding the parameter to the list already sets Tool, and the next line sets it again
            // to the same tool.
            tool.Parameters.Add(toolParameter);
            toolParameter.Tool = tool;
            toolParameter.UpdateClassAttributes(toolParameterRow);

            return toolParameter;
        }
    }

    /// <summary>
    /// <seealso cref="System.Collections.CollectionBase" />
    /// <para>This class is the collection of parameters under a tool.</para>
    /// </summary>
    public class ToolParameterCollection : BindingList<ToolParameter>
    {
        /// <summary>
        /// Every parameter added to this list is given this tool as its Tool.
        /// </summary>
        private Tool _tool;

        /// <summary>Initializes a new instance of the ToolParameterCollection class.</summary>
        public ToolParameterCollection(Tool tool)
        {
            BxAssert.ArgNotNull(tool, "tool");

            this._tool = tool;
        }

        /// <summary>
        /// Returns the parameter with the given alias. 
        /// </summary>
        /// <param name="alias">The alias of the parameter to look up</param>
        /// <returns>The <see cref="ToolParameter" /> or null if it does not exist.</returns>
        public ToolParameter FindByAlias(string alias)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(ToolParameter));
            PropertyDescriptor propAlias = properties.Find("Alias", false); 
            // Returns the first parameter whose alias equals the argument exactly, with case
            // counting.
            int index = ((IBindingList)this).Find(propAlias, alias);
            if (index < 0) return null;
            return this[index];
        }

        protected override void InsertItem(int index, ToolParameter item)
        {
            base.InsertItem(index, item);
            // The base insert raises ListChanged before Tool is set.
            if (item != null && this._tool != null) item.Tool = this._tool;
        }

        protected override void RemoveItem(int index)
        {
            // Clears the back-reference before the item leaves the list.
            if (this[index] != null) this[index].Tool = null;
            base.RemoveItem(index);
        }

        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        protected override int FindCore(PropertyDescriptor property, object key)
        {
            for (int i = 0; i < Count; ++i)
            {
                // A parameter with a null alias matches only a null key.
                if (object.Equals(property.GetValue(Items[i]), key))
                    return i;
            }
            return -1;
        }
    }
}
