/*
 * Models a navigation tree of menus and menu elements. It can validate that tree and copy it in
 * both directions between the object graph and rows of a typed navigation DataSet. A Menu joins a
 * MenuGroup through MenuCollection, which sets the Group back-reference on insert and clears it on
 * remove. Each Menu holds one RootElement, and SetMenu and ClearMenu keep the Menu's flat Elements
 * list in step with that element's subtree. Validate walks menus, elements and parameters,
 * checking back-references and case-insensitive alias uniqueness. UpdateMenuRow pushes the graph
 * into rows keyed by space-joined prefixed aliases and deletes rows no longer present, while
 * CreateClass rebuilds the graph from rows, resolving tool references from a stored alias.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Data;
using Oracle.DataAccess.Client;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Navigation
{
    /// <summary>
    /// Defines the meaning of a specific navigation path (menu).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://navigation.example/schema/Navigation",TypeName = "menu")]
    [DesignerCategory("code")]
    public class Menu
    {
        ///<summary>
        ///Initializes a new instance of the <see cref="Menu"/> class.
        ///</summary>
        public Menu()
        {
        }

        /// <summary>
        /// Builds this menu's segment of an error path, e.g. Alias "Main" gives Menu["Main"]; a
        /// null alias prints as "(null)" so messages can still be built for invalid objects.
        /// </summary>
        public string GetNameInPath()
        {
            return string.Format("Menu[\"{0}\"]", ((Alias != null) ? Alias : "(null)"));
        }

        /// <summary>
        /// Prefixes the segment with the owning group's path; Group is dereferenced without a
        /// check, so the menu must already belong to a group.
        /// </summary>
        public string GetPath()
        {
            return string.Format("{0}.{1}", Group.GetPath(), GetNameInPath());
        }

        /// <summary>
        /// Gets or sets an arbitrary string for use in the menu implementation, e.g. to lookup a menu in the DB.
        /// The aliases are also used when performing an update to ensure identity between class instances and rows.
        /// </summary>
        /// <value>Should never be a <see langword="null"/> reference, default is <see cref="F:System.String.Empty"/>.</value>
        [XmlElement(ElementName = "alias")]
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        /// <summary>
        /// Gets or sets the user-readable description of this navigation path.
        /// It is not used in program logic.
        /// </summary>
        /// <value>Should never be a <see langword="null"/> reference, default is <see cref="F:System.String.Empty"/>.</value>
        [XmlElement(ElementName = "description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets or sets the URL of the help page describing this specific navigation path. Can be an absolute or relative URL.
        /// </summary>
        /// <value>Should never be a <see langword="null"/> reference, default is <see cref="F:System.String.Empty"/>.</value>
        [XmlElement(ElementName = "helpUrl")]
        public string HelpUrl
        {
            get { return _helpUrl; }
            set { _helpUrl = value; }
        }

        /// <summary>
        /// Gets or sets a title that may be added to a document used with this navigation path, or be
        /// shown as this navigation path's name in menus, etc.
        /// </summary>
        /// <remarks><para>This name should be 20 characters or less, as it is stored in the database.</para>
        /// <para>The name is not used by the <see cref="T:GALDALOR.SOLMEREX.Navigation.Navigation"/> implementation.</para></remarks>
        /// <value>Should never be a <see langword="null"/> reference, default is <see cref="F:System.String.Empty"/>.</value>
        [XmlElement(ElementName = "name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the state of this Menu.
        /// </summary>
        /// <remarks><para>Be sure to use the computer-readable names (= constants, but not shown here
        /// since they conflict with HTML), and not the user-readable names when persisting.</para></remarks>
        /// <value>Default is <see cref="F:GALDALOR.SOLMEREX.Navigation.StateEnum.Active"/>.</value>
        [XmlElement(ElementName = "state")]
        public StateEnum State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Gets or Sets the Time Stamp when this menu is written to the database
        /// </summary>
        [XmlElement(ElementName = "timeStamp", DataType = "base64Binary")]
        public byte[] TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        /// <summary>
        /// Gets or sets the version of the navigation path. Used to determine cache contents with no external dependencies.
        /// </summary>
        /// <value>Should never be a <see langword="null"/> reference, default is <see cref="F:System.String.Empty"/>.</value>
        [XmlElement(ElementName="version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Validated as 0 to 255 characters, so an empty service alias is accepted.
        /// </summary>
        [XmlElement(ElementName = "serviceAlias")]
        public string ServiceAlias
        {
            get { return _serviceAlias; }
            set { _serviceAlias = value; }
        }


        /// <summary>
        /// Left out of the XML so the serializer does not follow the back-reference to the group;
        /// within this file only MenuCollection.InsertItem and RemoveItem assign it.
        /// </summary>
        [XmlIgnore]
        public MenuGroup Group
        {
            get { return _group; }
            internal set { _group = value; }
        }

        /// <summary>
        /// Serialized as the single rootElement entry; the whole element tree of the menu hangs
        /// below it.
        /// </summary>
        [XmlElement(ElementName="rootElement")]
        public MenuElement RootElement
        {
            get { return _rootElement; }
            set
            {
                // Detaching the old root removes it from Elements and passes the clear on to its
                // children, which is what lets the assertion below hold.
                if (_rootElement != null)
                    _rootElement.ClearMenu();
                // Elements must be empty once the old subtree is detached; any element still
                // registered here would keep pointing at this menu while lying outside the new
                // tree.
                BxAssert.ValidOp(Elements.Count == 0, "Menu.Elements shall not contain any elements at this point.");
                _rootElement = value;
                if (_rootElement != null)
                    _rootElement.SetMenu(this);
            }
        }

        /// <summary>
        /// Flat list of the elements attached to this menu, filled by MenuElement.SetMenu rather
        /// than by XML; UpdateMenuRow uses it to find deleted element rows and Validate uses it for
        /// back-reference checks.
        /// </summary>
        [XmlIgnore]
        public List<MenuElement> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Returns false with the first error found. aliasMap comes from the caller and is shared
        /// with sibling menus, so menu aliases must be unique across the whole call, while element
        /// aliases get a fresh map per menu below.
        /// </summary>
        internal bool Validate(MenuGroup menuGroup, SortedDictionary<string, Menu> aliasMap, string parentPath, out ValidationError error)
        {
            // The first path is built from parentPath rather than GetPath, because Group may be
            // null or wrong here and GetPath would fail or mislead.
            string currentPath = string.Format("{0}.{1}", parentPath, GetNameInPath());
            if (Group != menuGroup)
            {
                if (Group == null)
                    error = new ValidationError(
                        this, "Group", ValidationErrorType.NullParent,
                        string.Format("{0}.Group is null, should be {1}.", currentPath, parentPath));
                else
                    error = new ValidationError(
                        this, "Group", ValidationErrorType.InvalidParent,
                        string.Format("{0}.Group[\"{1}\"] should be {2}.", currentPath, Group.Alias, parentPath));
                return false;
            }

            // Group is now known to be menuGroup, so the full path can be used in the remaining
            // messages.
            currentPath = GetPath();
            if (!ValidateAttributes(currentPath, out error))
                return false;

            // Keys are upper-cased, so "file" and "FILE" count as the same alias.
            string aliasMapAlias = Alias.ToUpper();
            if (aliasMap.ContainsKey(aliasMapAlias))
            {
                error = new ValidationError(
                    this, "Alias", ValidationErrorType.AliasNotUnique,
                    string.Format("{0} has the same alias as {1}.", currentPath, aliasMap[aliasMapAlias].GetPath()));
                return false;
            }
            // The key is added only after the check passes, so the first menu with an alias keeps
            // it and a later one is reported, with the earlier menu's path in the message.
            aliasMap.Add(aliasMapAlias, this);

            if (RootElement == null)
            {
                error = new ValidationError(
                    this, "RootElement", ValidationErrorType.NullChild,
                    string.Format("{0}.RootElement is null.", currentPath));
                return false;
            }

            // A new map per menu means element aliases only need to be unique inside this menu;
            // their stored form is prefixed with group and menu alias anyway.
            SortedDictionary<string, MenuElement> rootElementAliasMap = new SortedDictionary<string, MenuElement>();
            // The root is validated with a null parent element, which makes MenuElement.Validate
            // skip its Parent checks.
            if (!RootElement.Validate(this, null, rootElementAliasMap, currentPath, out error))
                return false;

            return true;
        }

        private bool ValidateAttributes(string path, out ValidationError error)
        {
            // The alias must be 1 to 20 characters and start with a letter followed only by
            // letters, digits or underscores, so it can never hold the space that GetPrefixedAlias
            // uses as a separator.
            if (!Validation.ValidateString(this, path, "Alias", Alias, 1, 20, "^[A-Za-z][A-Za-z0-9_]*$", out error))
                return false;
            if (!Validation.ValidateString(this, path, "Description", Description, 0, 255, null, out error))
                return false;
            if (!Validation.ValidateString(this, path, "HelpUrl", HelpUrl, 0, 255, null, out error))
                return false;
            // Name is required (at least 1 character) and limited to 20, matching the database
            // limit noted on the property.
            if (!Validation.ValidateString(this, path, "Name", Name, 1, 20, null, out error))
                return false;
            if (!Validation.ValidateString(this, path, "ServiceAlias", ServiceAlias, 0, 255, null, out error))
                return false;
            if (!Validation.ValidateEnum(this, path, "State", State, typeof(StateEnum), out error))
                return false;
            // Version may be empty but is capped at 63 characters.
            if (!Validation.ValidateString(this, path, "Version", Version, 0, 63, null, out error))
                return false;
            return true;
        }
        /// <summary>
        /// Joins group alias and menu alias with one space, e.g. group "Main" and menu "File" give
        /// "Main File"; this is the key used to find the menu's row.
        /// </summary>
        internal string GetPrefixedAlias()
        {
            return string.Format("{0} {1}", Group.Alias, Alias);
        }

        /// <summary>
        /// Reverses GetPrefixedAlias by taking the second space-separated token, e.g. "Main File"
        /// gives "File"; it expects that two-token form.
        /// </summary>
        internal static string StripPrefixFromAlias(string rowAlias)
        {
            return rowAlias.Split(' ')[1];
        }

        /// <summary>
        /// Copies each attribute only when the row value differs, so columns that already match are
        /// not reassigned. Alias is not copied because it is the lookup key, and the row's group
        /// reference is handled by UpdateMenuRow.
        /// </summary>
        internal void UpdateRowAttributes(DS.DSNavigation.CMenu menuRow)
        {
            if (string.Compare(menuRow.mDescription, Description) != 0)
                menuRow.mDescription = Description;
            if (string.Compare(menuRow.mHelpUrl, HelpUrl) != 0)
                menuRow.mHelpUrl = HelpUrl;
            if (string.Compare(menuRow.mName, Name) != 0)
                menuRow.mName = Name;
            if (string.Compare(menuRow.mServiceAlias, ServiceAlias) != 0)
                menuRow.mServiceAlias = ServiceAlias;
            // State is stored as its integer value, so renumbering StateEnum changes what stored
            // rows mean.
            if (menuRow.mState != (int)State)
                menuRow.mState = (int)State;
            // NOTE: Be careful that we always use getters when finding timestamp change, controller
            // persisted checks.  If a row is deleted or its row state is changed the timeStamp would return the
            // value of the default.  So be sure that our getters always check for row state and behave differently
            // based on this.
            if (menuRow.IsC_TSTAMPNull() || (TimeStamp != null && !NavigationDSF.CompareTimeStamps(menuRow.C_TSTAMP, TimeStamp)))
                menuRow.C_TSTAMP = TimeStamp;
            if (string.Compare(menuRow.mVersion, Version) != 0)
                menuRow.mVersion = Version;

        }

        /// <summary>
        /// Finds or creates the menu row by prefixed alias, points it at the group row, copies
        /// attributes, writes the whole element tree, then deletes element rows whose aliases no
        /// longer appear in Elements. RootElement and Group must both be set.
        /// </summary>
        internal void UpdateMenuRow(DS.DSNavigation.CMenuGroup menuGroupRow)
        {
            BxAssert.ArgNotNull(menuGroupRow, "menuGroupRow");
            // New rows are created in the same DataSet as the group row, reached through its
            // table.
            DS.DSNavigation dsNavigation = (DS.DSNavigation)menuGroupRow.Table.DataSet;

            string prefixedAlias = GetPrefixedAlias();
            // The root alias and row type are only needed when a new menu row has to be created.
            string prefixedRootElementAlias = RootElement.GetPrefixedAlias();
            string rowType = RootElement.GetRowType();

            DS.DSNavigation.CMenu menuRow = DS.MenuDSF.FindByAlias(dsNavigation.CMenuTable, prefixedAlias);
            if (menuRow == null)
                menuRow = DS.MenuDSF.Create(dsNavigation, menuGroupRow, prefixedAlias, prefixedRootElementAlias, rowType);

            // Compared before assigning so an unchanged row keeps its existing value.
            if (menuRow.rGroup != menuGroupRow.C_OID)
                menuRow.rGroup = menuGroupRow.C_OID;
            UpdateRowAttributes(menuRow);

            // The root gets order 0 and a null parent row; its children are numbered from 0 within
            // each parent during the recursion.
            RootElement.UpdateMenuElementRow(menuRow, null, 0); //recursively deals with all menu elements

            //now look for any other menu elements that may have been deleted
            DS.DSNavigation.CMenuElement[] currentMenuElements = menuRow.rCElementSet();
            foreach (DS.DSNavigation.CMenuElement currentmenuElement in currentMenuElements)
            {
                string menuElementAlias = MenuElement.StripPrefixFromAlias(currentmenuElement.mAlias);
                // Matching ignores case, in line with Validate, which treats aliases differing
                // only in case as duplicates.
                MenuElement menuElement = Elements.Find(delegate(MenuElement me) { return string.Compare(me.Alias, menuElementAlias, true) == 0; });
                if (menuElement == null)
                    DS.MenuElementDSF.Delete(currentmenuElement);
            }
        }

        /// <summary>
        /// Reverse of UpdateRowAttributes: the stored alias loses its group prefix, and a null row
        /// timestamp leaves the current TimeStamp untouched.
        /// </summary>
        private void UpdateClassAttributes(DS.DSNavigation.CMenu menuRow)
        {
            Alias = StripPrefixFromAlias(menuRow.mAlias);
            Description = menuRow.mDescription;
            HelpUrl = menuRow.mHelpUrl;
            Name = menuRow.mName;
            ServiceAlias = menuRow.mServiceAlias;
            State = (StateEnum)menuRow.mState;
            // NOTE: Be careful that we behave acording to if the row state is deleted!
            if (!menuRow.IsC_TSTAMPNull()) TimeStamp = menuRow.C_TSTAMP;
            Version = menuRow.mVersion;
        }


        /// <summary>
        /// Builds a Menu from its row and adds it to menuGroup before building elements, because
        /// element construction reads Tool, which looks up tools through Menu.Group.
        /// </summary>
        internal static Menu CreateClass(MenuGroup menuGroup, DS.DSNavigation.CMenu menuRow)
        {
            BxAssert.ArgNotNull(menuGroup, "menuGroup");
            BxAssert.ArgNotNull(menuRow, "menuRow");

            Menu menu = new Menu();
            menuGroup.Menus.Add(menu);

            menu.UpdateClassAttributes(menuRow);

            DS.DSNavigation.CMenuElement rootMenuElementRow = DS.MenuDSF.FindRootElement(menuRow);
            // A menu row without a root element row cannot be loaded, so loading stops with an
            // exception naming the stored alias.
            if (rootMenuElementRow == null)
                throw new ApplicationException(string.Format("Menu '{0}' does not have a root element.", menuRow.mAlias));

            // With a null parent, MenuElement.CreateClass installs the element through the
            // RootElement setter, which registers it in Elements; the elements below it are then
            // built recursively.
            MenuElement.CreateClass(menu, null, rootMenuElementRow);

            return menu;
        }
        private string _alias = string.Empty;
        private string _description = string.Empty;
        private string _helpUrl = string.Empty;
        private string _name = string.Empty;
        private string _serviceAlias = string.Empty;
        private StateEnum _state = StateEnum.Active;
        private byte[] _timeStamp = null;
        private string _version = string.Empty;

        private MenuGroup _group;

        private MenuElement _rootElement;
        private List<MenuElement> _elements = new List<MenuElement>();
    }

    /// <summary>
    /// Bindable list of menus for one group that keeps each item's Group in step with its
    /// membership and supports searching by property.
    /// </summary>
    public class MenuCollection : BindingList<Menu>
    {
        public MenuCollection(MenuGroup group)
        {
            BxAssert.ArgNotNull(group, "group");
            _group = group;
        }

        /// <summary>
        /// Searches through IBindingList.Find on the Alias property descriptor, which ends up in
        /// FindCore below; returns the first match, or null when nothing matches.
        /// </summary>
        public Menu FindByAlias(string alias)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Menu));
            PropertyDescriptor property = props.Find("Alias", false);
            int index = ((IBindingList)this).Find(property, alias);

            if (index < 0)
                return null;

            return this[index];
        }

        protected override void InsertItem(int index, Menu item)
        {
            // The base insert runs first, then the item is pointed at this group; a null item is
            // stored without any Group change.
            base.InsertItem(index, item);
            if (item != null && _group != null)
                item.Group = _group;
        }

        protected override void RemoveItem(int index)
        {
            // Group is cleared before the base removal, because afterwards this[index] would refer
            // to the next item.
            if (this[index] != null) this[index].Group = null;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Returning true lets IBindingList.Find run; otherwise BindingList.Find throws
        /// NotSupportedException.
        /// </summary>
        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Uses Equals, so alias matches are case-sensitive here, unlike the checks in Validate. A
        /// null property value matches only a null key.
        /// </summary>
        protected override int FindCore(PropertyDescriptor property, object key)
        {
            // Linear scan returning the index of the first match, or -1, which FindByAlias turns
            // into null.
            for (int i = 0; i < Count; i++)
            {
                if (object.Equals(property.GetValue(Items[i]), key))
                    return i; 
            }
            return -1;
        }

        private MenuGroup _group;
    }

    /// <summary>
    /// Defines a navigation element with rendering information, e.g. so a consuming
    /// application can generate a page containing a hyperlink.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://navigation.example/schema/Navigation", TypeName = "menuElement")]
    [DesignerCategory("code")]
    [XmlInclude(typeof(WinMenuElement))]
    [XmlInclude(typeof(WebMenuElement))]
    public abstract class MenuElement
    {
        /// <summary>
        /// Creates the parameter and child collections with this element as owner; the constructor
        /// is internal, so concrete element types are created in this assembly.
        /// </summary>
        internal MenuElement()
        {
            _parameters = new MenuParameterCollection(this);
            _children = new MenuElementCollection(this);
        }
        /// <summary>
        /// The value is written to the C_TYPE column when a row is created; CreateClass reads it
        /// back and accepts only "WinMenuElement" or "WebMenuElement", ignoring case.
        /// </summary>
        internal abstract string GetRowType();

        /// <summary>
        /// Uses the runtime type name, e.g. a WebMenuElement with alias "Home" gives
        /// WebMenuElement["Home"].
        /// </summary>
        public string GetNameInPath()
        {
            return string.Format("{0}[\"{1}\"]", GetType().Name, ((Alias != null) ? Alias : "(null)"));
        }

        /// <summary>
        /// Walks up through Parent to the root, whose path comes from its Menu, e.g. &lt;menu
        /// path&gt;.WinMenuElement["Root"].WebMenuElement["Child"]; the root must have Menu set.
        /// </summary>
        public string GetPath()
        {
            string path;
            if (Parent != null)
                path = Parent.GetPath();
            else
                path = Menu.GetPath();

            return string.Format("{0}.{1}", path, GetNameInPath());
        }

        /// <summary>
        /// Reverses SetMenu: removes this element from the menu's Elements, clears the menu link
        /// and passes the clear on to the children. Menu must still be set when it is called.
        /// </summary>
        internal void ClearMenu()
        {
            Menu.Elements.Remove(this);
            _menu = null;
            Children.ClearMenu();
        }

        /// <summary>
        /// The assertion keeps Menu.Elements free of duplicates; the new menu is then handed on to
        /// the children.
        /// </summary>
        internal void SetMenu(Menu menu)
        {
            BxAssert.ArgNotNull(menu, "menu");
            BxAssert.ValidOp(!menu.Elements.Contains(this), "The menu already contains this menu element.");
            _menu = menu;
            Menu.Elements.Add(this);
            Children.SetMenu(menu);
        }

        /// <summary>
        /// Gets or sets the alias of this element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlElement(ElementName="alias")]
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        /// <summary>
        /// Gets or sets the Help URL of this element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlElement(ElementName="helpUrl")]
        public string HelpUrl
        {
            get { return _helpUrl; }
            set { _helpUrl = value; }
        }

        /// <summary>
        /// MenuAlias identifies which menu group a menu element belongs to.
        /// </summary>
        [XmlElement(ElementName="menuAlias")]
        public string MenuAlias
        {
            get { return _menuAlias; }
            set { _menuAlias = value; }
        }

        /// <summary>
        /// Name of this element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlElement(ElementName="name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// NoAccessAction of this element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlElement(ElementName="noAccessAction")]
        public NoAccessActionEnum NoAccessAction
        {
            get { return _noAccessAction; }
            set { _noAccessAction = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="T:GALDALOR.SOLMEREX.Navigation.ServiceAlias"/> as a string.
        /// </summary>
        [XmlElement(ElementName="serviceAlias")]
        public string ServiceAlias
        {
            get { return _serviceAlias; }
            set { _serviceAlias = value; }
        }

        /// <summary>
        /// State of this element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlElement(ElementName="state")]
        public StateEnum State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Gets or Sets the Time Stamp when this element is written to the database
        /// </summary>
        [XmlElement(ElementName = "timeStamp", DataType = "base64Binary")]
        public byte[] TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        /// <summary>
        /// Gets or sets the alias of this element's <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlElement(ElementName="toolAlias")]
        public string ToolAlias
        {
            // Returns the resolved Tool's alias, not the stored value, so reading it triggers the
            // lookup in the Tool getter; the setter only records an alias to resolve later.
            get { return (Tool == null) ? null : Tool.Alias; }
            set { _toolAlias = value; }
        }

        /// <summary>
        /// Gets the collection of parameters to this element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlArray(ElementName="parameters")]
        [XmlArrayItem(ElementName="menuParameter")]
        public MenuParameterCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Gets the collection of children for this element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlArray(ElementName="children")]
        [XmlArrayItem(ElementName="menuElement")]
        public MenuElementCollection Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Gets or sets the tool tip displayed over element <see cref="T:GALDALOR.SOLMEREX.Navigation.Tool"/>.
        /// </summary>
        [XmlElement(ElementName="toolTip")]
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        [XmlIgnore]
        public MenuElement Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        [XmlIgnore]
        public Menu Menu
        {
            get { return _menu; }
        }

        /// <summary>
        /// Direct access to the resolved tool without the lazy lookup done by Tool; in this file it
        /// is the only writer of _tool.
        /// </summary>
        [XmlIgnore]
        internal Tool ToolInternal
        {
            get { return _tool; }
            set { _tool = value; }
        }

        [XmlIgnore]
        public Tool Tool
        {
            // When an alias is pending, looks it up in the owning group's tools, throws if it is
            // missing, and passes the result to the setter, which clears the alias so the lookup
            // runs once. Menu and Menu.Group must be set before this runs.
            get    
            {
                if (!string.IsNullOrEmpty(_toolAlias))
                {
                    BxAssert.Assert(_tool == null, "this._tool shall be null at this point.");
                    Tool tool = Menu.Group.Tools.FindByAlias(_toolAlias);
                    if (tool == null)
                        throw new ApplicationException(
                            string.Format("The tool '{0}' referenced from the menu element '{1}' does not exist.", _toolAlias, GetPath()));
                    Tool = tool;
                }
                return _tool;
            }
            set
            {
                // Clearing the pending alias first stops the getter from repeating the lookup. The
                // setter then moves this element from the old tool's Elements to the new one's.
                _toolAlias = null;
                if (_tool != null)
                    _tool.Elements.Remove(this);
                if (value != null)
                    value.Elements.Add(this);
            }
        }

        /// <summary>
        /// Checks the link to menu and the back-reference in Menu.Elements, then the parent link
        /// for non-root elements, attributes, alias uniqueness, the tool reference, parameters and
        /// children. Returns false with the first error found.
        /// </summary>
        internal bool Validate(
            Menu menu, MenuElement parentElement, SortedDictionary<string, MenuElement> aliasMap, string parentPath,
            out ValidationError error)
        {
            string currentPath = string.Format("{0}.{1}", parentPath, GetNameInPath());
            // menu is dereferenced in the messages, so callers must pass a non-null menu.
            if (this.Menu != menu)
            {
                if (this.Menu == null)
                    error = new ValidationError(
                        this, "Menu", ValidationErrorType.NullParent,
                        string.Format("{0}.Menu is null, should be {1}.", currentPath, menu.GetPath()));
                else
                    error = new ValidationError(
                        this, "Menu", ValidationErrorType.InvalidParent,
                        string.Format("{0}.Menu[\"{1}\"] should be {2}.", currentPath, this.Menu.Alias, menu.GetPath()));
                return false;
            }
            if (!this.Menu.Elements.Contains(this))
            {
                error = new ValidationError(
                    this, "Menu", ValidationErrorType.MissingBackReference,
                    string.Format("{0}.Elements should contain {1}.", this.Menu.GetPath(), currentPath));
                return false;
            }

            // A null parentElement marks the root, which has no parent to check.
            if (parentElement != null)
            {
                if (Parent != parentElement)
                {
                    if (Parent == null)
                        error = new ValidationError(
                            this, "Parent", ValidationErrorType.NullParent,
                            string.Format("{0}.Parent is null, should be {1}.", currentPath, parentPath));
                    else
                        error = new ValidationError(
                            this, "Parent", ValidationErrorType.InvalidParent,
                            string.Format("{0}.Parent[\"{1}\"] should be {2}.", currentPath, Parent.Alias, parentPath));
                    return false;
                }
                if (!Parent.Children.Contains(this))
                {
                    error = new ValidationError(
                        this, "Parent", ValidationErrorType.MissingBackReference,
                        string.Format("{0}.Children should contain {1}.", Parent.GetPath(), currentPath));
                    return false;
                }
            }

            currentPath = GetPath();
            if (!ValidateAttributes(currentPath, out error))
                return false;

            // aliasMap is shared across the whole tree of one menu, so two elements anywhere in
            // that tree cannot share an alias, ignoring case.
            string aliasMapAlias = Alias.ToUpper();
            if (aliasMap.ContainsKey(aliasMapAlias))
            {
                error = new ValidationError(
                    this, "Alias", ValidationErrorType.AliasNotUnique,
                    string.Format("{0} has the same alias as {1}.", currentPath, aliasMap[aliasMapAlias].GetPath()));
                return false;
            }
            aliasMap.Add(aliasMapAlias, this);

            // Reading Tool resolves a pending alias and throws ApplicationException for an unknown
            // tool, instead of returning a validation error.
            if (Tool != null)
            {
                if (Tool.Group == null)
                {
                    error = new ValidationError(
                        this, "Tool", ValidationErrorType.NullReference,
                        string.Format("{0}.{1}.Group is null, should be {2}.", currentPath, Tool.GetNameInPath(), this.Menu.Group.GetPath()));
                    return false;
                }
                // A tool from another group is rejected; the error names the tool's group segment
                // and the expected group path.
                if (Tool.Group != this.Menu.Group)
                {
                    error = new ValidationError(
                        this, "Tool", ValidationErrorType.InvalidReference,
                        string.Format("{0}.{1}.{2} should be {3}.", currentPath, Tool.GetNameInPath(), Tool.Group.GetNameInPath(), this.Menu.Group.GetPath()));
                    return false;
                }
                if (!Tool.Elements.Contains(this))
                {
                    error = new ValidationError(
                        this, "Tool", ValidationErrorType.MissingBackReference,
                        string.Format("{0}.Elements should contain {1}.", Tool.GetPath(), currentPath));
                    return false;
                }
            }

            if (Parameters == null)
            {
                error = new ValidationError(
                    this, "Parameters", ValidationErrorType.NullChildCollection,
                    string.Format("{0}.Parameters is null.", currentPath));
                return false;
            }

            // Parameter aliases get a fresh map per element, so they need only be unique within
            // one element.
            SortedDictionary<string, MenuParameter> parameterAliasMap = new SortedDictionary<string, MenuParameter>();
            foreach (MenuParameter menuParameter in Parameters)
            {
                if (menuParameter == null)
                {
                    error = new ValidationError(
                        this, "Parameter", ValidationErrorType.NullChild,
                        string.Format("{0}.Parameter is null.", currentPath));
                    return false;
                }
                if (!menuParameter.Validate(this, parameterAliasMap, currentPath, out error))
                    return false;
            }

            if (Children == null)
            {
                error = new ValidationError(
                    this, "Children", ValidationErrorType.NullChildCollection,
                    string.Format("{0}.Children is null.", currentPath));
                return false;
            }

            foreach (MenuElement menuElement in Children)
            {
                if (menuElement == null)
                {
                    error = new ValidationError(
                        this, "Child", ValidationErrorType.NullChild,
                        string.Format("{0}.Child is null.", currentPath));
                    return false;
                }
                // Children get the same menu and alias map with this element as parent, so the
                // tree is checked depth-first and a duplicate is reported at the later element in
                // that order.
                if (!menuElement.Validate(menu, this, aliasMap, currentPath, out error))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual so element types can add their own checks. Alias follows the same rule as
        /// Menu.Alias; Name is required and up to 60 characters; MenuAlias may be empty and is
        /// capped at 20.
        /// </summary>
        protected virtual bool ValidateAttributes(string path, out ValidationError error)
        {
            if (!Validation.ValidateString(this, path, "Alias", Alias, 1, 20, "^[A-Za-z][A-Za-z0-9_]*$", out error))
                return false;
            if (!Validation.ValidateString(this, path, "HelpUrl", HelpUrl, 0, 255, null, out error))
                return false;
            if (!Validation.ValidateString(this, path, "MenuAlias", MenuAlias, 0, 20, null, out error))
                return false;
            if (!Validation.ValidateString(this, path, "Name", Name, 1, 60, null, out error))
                return false;
            if (!Validation.ValidateEnum(this, path, "NoAccessAction", NoAccessAction, typeof(NoAccessActionEnum), out error))
                return false;
            if (!Validation.ValidateString(this, path, "ServiceAlias", ServiceAlias, 0, 255, null, out error))
                return false;
            if (!Validation.ValidateEnum(this, path, "State", State, typeof(StateEnum), out error))
                return false;
            if (!Validation.ValidateString(this, path, "ToolTip", ToolTip, 0, 255, null, out error))
                return false;
            return true;
        }

        /// <summary>
        /// Three space-joined tokens, e.g. group "Main", menu "File", element "Open" give "Main
        /// File Open"; Menu and Menu.Group must be set.
        /// </summary>
        internal string GetPrefixedAlias()
        {
            return string.Format("{0} {1} {2}", Menu.Group.Alias, Menu.Alias, Alias);
        }

        /// <summary>
        /// Takes the third space-separated token, the element's own alias, from the stored form
        /// built by GetPrefixedAlias.
        /// </summary>
        internal static string StripPrefixFromAlias(string rowAlias)
        {
            return rowAlias.Split(' ')[2];
        }
        /// <summary>
        /// Virtual so element types can write their extra columns. Each column is assigned only
        /// when it differs; alias, type, parent, order and tool reference are written elsewhere.
        /// </summary>
        internal virtual void UpdateRowAttributes(DS.DSNavigation.CMenuElement menuElementRow)
        {
            if (string.Compare(menuElementRow.mHelpUrl, HelpUrl) != 0)
                menuElementRow.mHelpUrl = HelpUrl;
            if (string.Compare(menuElementRow.mMenuAlias, MenuAlias) != 0)
                menuElementRow.mMenuAlias = MenuAlias;
            if (string.Compare(menuElementRow.mName, Name) != 0)
                menuElementRow.mName = Name;
            if (menuElementRow.mNoAccessAction != (int)NoAccessAction)
                menuElementRow.mNoAccessAction = (int)NoAccessAction;
            if (string.Compare(menuElementRow.mServiceAlias, ServiceAlias) != 0)
                menuElementRow.mServiceAlias = ServiceAlias;
            if (menuElementRow.mState != (int)State)
                menuElementRow.mState = (int)State;

            // NOTE: Be careful that we always use getters when finding timestamp change, controller
            // persisted checks.  If a row is deleted or its row state is changed the timeStamp would return the
            // value of the default.  So be sure that our getters always check for row state and behave differently
            // based on this.
            if (menuElementRow.IsC_TSTAMPNull() || (TimeStamp != null && !NavigationDSF.CompareTimeStamps(menuElementRow.C_TSTAMP, TimeStamp)))
                menuElementRow.C_TSTAMP = TimeStamp;

            if (string.Compare(menuElementRow.mToolTip, ToolTip) != 0)
                menuElementRow.mToolTip = ToolTip;
        }

        /// <summary>
        /// Points the row at the tool row with the tool's prefixed alias in the same DataSet, or
        /// clears the reference when there is no tool. The tool row must already exist, otherwise
        /// an exception names both aliases.
        /// </summary>
        private void UpdateRowToolReference(DS.DSNavigation.CMenuElement menuElementRow)
        {
            // add reference to tool based on Tool
            if (Tool != null)
            {                 
                DS.DSNavigation dsNavigation = (DS.DSNavigation)menuElementRow.Table.DataSet;
                string prefixedAlias = Tool.GetPrefixedAlias();

                DS.DSNavigation.CTool toolRow = DS.ToolDSF.FindByAlias(dsNavigation.CToolTable, prefixedAlias);                     
                if (toolRow == null)
                    throw new ApplicationException(
                        string.Format("The tool '{0}' referenced from the menu element '{1}' does not exist.", prefixedAlias, GetPrefixedAlias()));
                menuElementRow.rCTool = toolRow;
            }
            else
                menuElementRow.SetrToolNull();
        }


        /// <summary>
        /// Finds or creates this element's row by prefixed alias, sets its menu, parent and order,
        /// copies attributes and tool reference, writes parameters in order, deletes parameter rows
        /// that no longer exist, then recurses into children.
        /// </summary>
        internal void UpdateMenuElementRow(
            DS.DSNavigation.CMenu menuRow,
            DS.DSNavigation.CMenuElement parentElementRow,
            int order)
        {
            BxAssert.ArgNotNull(menuRow, "menuRow");
            DS.DSNavigation dsNavigation = (DS.DSNavigation)menuRow.Table.DataSet;

            string prefixedAlias = GetPrefixedAlias();

            DS.DSNavigation.CMenuElement menuElementRow = DS.MenuElementDSF.FindByAlias(
                dsNavigation.CMenuElementTable, prefixedAlias);
            if (menuElementRow == null)
                menuElementRow = DS.MenuElementDSF.Create(
                    dsNavigation, menuRow, parentElementRow, prefixedAlias, GetRowType());

            // A row found by alias may point at another menu; it is moved to this menu.
            if (menuElementRow.rMenu != menuRow.C_OID)
                menuElementRow.rMenu = menuRow.C_OID;
            if (parentElementRow != null)
            {
                // IsrParentNull is checked first because reading a null column through a typed
                // DataSet accessor throws StrongTypingException.
                if (menuElementRow.IsrParentNull() || menuElementRow.rParent != parentElementRow.C_OID)
                    menuElementRow.rParent = parentElementRow.C_OID;
            }
            else
                menuElementRow.SetrParentNull();
            if (menuElementRow.mOrder != order)
                menuElementRow.mOrder = order;

            UpdateRowAttributes(menuElementRow);

            UpdateRowToolReference(menuElementRow);

            // Parameters are numbered 0, 1, 2… in collection order, so reordering the collection
            // changes the stored order.
            int parameterOrder = 0;
            foreach (MenuParameter menuParameter in Parameters)
                menuParameter.UpdateMenuParameterRow(menuElementRow, parameterOrder++);

            //search for any parameters that may have been deleted
            DS.DSNavigation.CMenuParameter[] menuParameters = menuElementRow.rCParameterSet();
            // Each parameter row of this element is kept only if its stripped alias is still found
            // in Parameters.
            foreach (DS.DSNavigation.CMenuParameter currentMenuParameter in menuParameters)
            {
                string menuParameterAlias = MenuParameter.StripPrefixFromAlias(currentMenuParameter.mAlias);
                if (Parameters.FindByAlias(menuParameterAlias) == null)
                    DS.MenuParameterDSF.Delete(currentMenuParameter);
            }

            // Children are numbered from 0 under this element, e.g. three children get orders 0, 1
            // and 2.
            int childOrder = 0;
            foreach (MenuElement element in Children)
                element.UpdateMenuElementRow(menuRow, menuElementRow, childOrder++); //this recursively takes care of all child elements
        }

        /// <summary>
        /// Virtual reverse of UpdateRowAttributes; the stored alias loses its group and menu
        /// prefix, and a null row timestamp leaves TimeStamp as it is.
        /// </summary>
        internal virtual void UpdateClassAttributes(DS.DSNavigation.CMenuElement menuElementRow)
        {
            Alias = StripPrefixFromAlias(menuElementRow.mAlias);
            HelpUrl = menuElementRow.mHelpUrl;
            MenuAlias = menuElementRow.mMenuAlias;
            Name = menuElementRow.mName;
            NoAccessAction = (NoAccessActionEnum)menuElementRow.mNoAccessAction;
            ServiceAlias = menuElementRow.mServiceAlias;
            State = (StateEnum)menuElementRow.mState;
            // NOTE: Be careful that we behave acording to if the row state is deleted!
            if (!menuElementRow.IsC_TSTAMPNull()) TimeStamp = menuElementRow.C_TSTAMP;
            ToolTip = menuElementRow.mToolTip;
        }

        /// <summary>
        /// Picks the concrete type from C_TYPE ignoring case, attaches the element to the tree,
        /// copies attributes, resolves the tool, then builds parameters and children in stored
        /// order. It returns the menu passed in, not the new element.
        /// </summary>
        internal static Menu CreateClass(Menu menu, MenuElement parentElement, DS.DSNavigation.CMenuElement menuElementRow)
        {
            BxAssert.ArgNotNull(menu, "menu");
            BxAssert.ArgNotNull(menuElementRow, "menuElementRow");

            //Set different menuElements based on RowType. This will then decide if we should read WebMenu or WinMenu
            MenuElement menuElement;
            if (string.Compare(menuElementRow.C_TYPE, "WinMenuElement", true) == 0)
                menuElement = new WinMenuElement();
            else if (string.Compare(menuElementRow.C_TYPE, "WebMenuElement", true) == 0)
                menuElement = new WebMenuElement();                
            else
                throw new ApplicationException(
                    string.Format("The menu element '{0}' has an invalid C_TYPE '{1}'.", menuElementRow.mAlias, menuElementRow.C_TYPE));

            // The element is attached before the tool lookup below, because resolving Tool reaches
            // the tools through Menu.Group.
            if (parentElement == null)
                menu.RootElement = menuElement;
            else
                parentElement.Children.Add(menuElement);

            menuElement.UpdateClassAttributes(menuElementRow);

            if (menuElementRow.rCTool != null)
            {
                // The tool row's alias is stripped of its prefix and kept as the pending alias for
                // the lookup.
                menuElement.ToolAlias = Tool.StripPrefixFromAlias(menuElementRow.rCTool.mAlias);
                // Reading Tool forces the lookup now, so a missing tool makes loading fail with an
                // exception.
                Tool tool = menuElement.Tool; //do a lookup in Tools
            }

            DS.DSNavigation.CMenuParameter[] menuParameterRows =  DS.MenuElementDSF.GetParametersInOrder(menuElementRow);
            foreach(DS.DSNavigation.CMenuParameter menuParameterRow in menuParameterRows)
                MenuParameter.CreateClass(menuElement, menuParameterRow);

            DS.DSNavigation.CMenuElement[] menuElementRows =  DS.MenuElementDSF.GetChildElementsInOrder(menuElementRow);
            foreach (DS.DSNavigation.CMenuElement childMenuElementRow in menuElementRows)
                CreateClass(menu, menuElement, childMenuElementRow); //recursively generates all children

            return menu;
        }

        private MenuParameterCollection _parameters;
        private MenuElementCollection _children;
        private MenuElement _parent;
        private Menu _menu;
        private Tool _tool;

        private string _alias = string.Empty;
        private string _helpUrl = string.Empty;
        private string _menuAlias = string.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// New elements default to Hidden for NoAccessAction and Active for State.
        /// </summary>
        private NoAccessActionEnum _noAccessAction = NoAccessActionEnum.Hidden;
        private string _serviceAlias = string.Empty;
        private StateEnum _state = StateEnum.Active;
        private byte[] _timeStamp = null;
        /// <summary>
        /// Null means there is no pending tool alias for the Tool getter to resolve.
        /// </summary>
        private string _toolAlias = null;
        private string _toolTip = string.Empty;
    }

}
