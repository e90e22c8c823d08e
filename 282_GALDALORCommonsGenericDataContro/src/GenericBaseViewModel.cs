/*
 * Binds a model of type VM to a generic data control, holding the property list, toolbar list and
 * error case map that describe what the view shows. The constructor subscribes to selection-change
 * messages. Derived classes call Init, which stores the model and runs DoInit, and usually finish
 * with DoInitPost to refresh and notify the bindings. Refresh runs DoRefresh only when no other
 * named refresh is running, refresh is not suppressed, and the model matches the node selected in
 * the project browser. ErrorMatching compares the model's rule errors with the error case map and
 * publishes a validation message listing the keys to update or validate. Dotted property paths are
 * resolved by reflection to dump the listed entries and format their values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.GenericDataControl.Interface;
using GALDALOR.Commons.GenericDataControl.Messages;
using System.Collections.ObjectModel;
using System.IO;
using GALDALOR.Commons.GenericDataControl.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Commons.GenericDataControl
{
    /// <summary>
    /// Base ViewModel for the GenericDataControl
    /// </summary>
    public abstract class GenericBaseViewModel<VM> : GenericBaseViewModelHelper, IGenericBaseViewModel, Interface.IGenericGlobalDataBaseViewModel
    {
        #region Private Fields
        private string _topTitle;
        /// <summary>
        /// Static, so one cached browser view is shared by every instance of the same closed
        /// generic type. It is filled from the first selection message whose sender is a
        /// ProjectBrowserControl, and the shown code never resets it.
        /// </summary>
        protected static ProjectBrowserView ProjectBrowserView = null;
        private ObservableList<ItemGroup> _propertyList;
        private ObservableList<ToolbarItemGroup> _toolbarPropertyList;
        private ObservableList<ErrorEntry> _errorCaseMap;
        /// <summary>
        /// Resolved during field initialisation, before the constructor body runs, so the service
        /// container must already provide an event aggregator when any derived view model is
        /// created.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        /// <summary>
        /// Error keys whose status changed between two rule error lists. ErrorMatching rebuilds
        /// this list and sends its keys for validation.
        /// </summary>
        private ObservableCollection<string> _validationList = new ObservableList<string>();
        /// <summary>
        /// Copy of the rule error list seen by the last ErrorMatching call that found a change. It
        /// stays null until the second call.
        /// </summary>
        private ObservableCollection<string> _prevRulesErrorList;
        /// <summary>
        /// True until the first ErrorMatching call reaches its publish step. That call updates
        /// flags only and publishes nothing.
        /// </summary>
        private bool _initializing =true;
        private bool _showDebugInfo = false;
        /// <summary>
        /// Names of model properties whose change events trigger Refresh. Null means no automatic
        /// refresh, and DoInit resets it to null.
        /// </summary>
        private SortedSet<string> _dataAutoPropertyChangedSet;
        #endregion

        #region Protected Fields
        protected VM thisModel { get; private set; }
        /// <summary>
        /// Holds the property name while DoRefresh runs for a named refresh, so nested named
        /// refresh requests are rejected.
        /// </summary>
        protected string _propertyNameRunningRefresh = null;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Constructor 
        /// </summary>
        protected GenericBaseViewModel()
        {
            // Takes the static debug flag once at construction. Later changes to the flag do not
            // reach existing instances.
            ShowDebugInfo = GenericDataControl.DebugFlag;
            _propertyNameRunningRefresh = null;
            // Each instance subscribes on its own, so every live view model receives every
            // selection message.
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
        }
        #endregion

        #region init
        /// <summary>
        /// SetThisModel must come before DoInit, so overrides of DoInit can read thisModel.
        /// </summary>
        protected void Init(VM model)
        {
            SetThisModel(model);
            DoInit();
        }
        #endregion

        #region TopTitle
        /// <summary>
        /// Gets the title of the top bar; Implementation of the abstract class "BaseViewModel"
        /// </summary>
        /// <value>The title.</value>
        public string TopTitle
        {
            get { return _topTitle; }
            set
            {
                _topTitle = value;
                RaisePropertyChanged(() => TopTitle);
            }
        }
        #endregion

        #region ModelReflection
        /// <summary>
        /// Sets the ThisModel-Information either with or without the wizard - depending on the type of model 
        /// </summary>
        /// <param name="model"></param>
        protected virtual void SetThisModel(VM model)
        {

            // Virtual so derived classes can prepare the model differently. The base version only
            // stores it.
            thisModel = model;
        }
        #endregion

        #region Update model/view depending on data
        /// <summary>
        /// Updates the ModelView depending on the Data
        /// </summary>
        protected virtual void UpdateModelViewDependingOnData()
        {

        }
        #endregion

        #region Notification to changed data
        private void SetProjectBrowserView(object sender)
        {
            // Only the first browser view found is kept. Later senders are ignored once the static
            // field is set.
            if (ProjectBrowserView == null)
            {
                var control = sender as ProjectBrowserControl;
                if (control != null)
                {
                    var projectBrowserView = control.DataContext as ProjectBrowserView;
                    if (projectBrowserView != null)
                    {
                        ProjectBrowserView = projectBrowserView;
                    }
                }
            }
        }

        private object GetSelectedModel()
        {
            // Returns the object behind the selected browser node, or null when there is no cached
            // view, no selection, or the node has no object.
            if (ProjectBrowserView != null)
            {
                BrowserNode browserNode = ProjectBrowserView.SelectedBrowserNode;
                if (browserNode != null && browserNode.Object != null)
                {
                    return browserNode.Object;  
                }    
            }
            return null;
        }

        protected virtual bool IsThisModelEqual2SelectedModel()
        {
            // Rechtebehandlung für das Report-Generieren
            if (IsReporting)
            {
                // During reporting the selection check is skipped, so Refresh runs for models that
                // are not selected in the browser.
                return true;
            }

         object selectedModel = GetSelectedModel();
           if ((thisModel != null) && (selectedModel != null))
           {
                // Models are matched by their ToString text, so two distinct objects with equal
                // text count as the same. When either side is null the method returns true and the
                // refresh proceeds.
                return (thisModel.ToString() == selectedModel.ToString());
           }
           return true;
        }

        /// <summary>
        /// contains the action to do when data has changed
        /// </summary>
        /// <param name="selMessage"></param>
        private void SelectionChanged(SelectionChanged selMessage)
        {
            // Removing before adding keeps exactly one OnPropertyChanged subscription, however
            // many selection messages arrive.
            PropertyChanged -= OnPropertyChanged;
            this.PropertyChanged += OnPropertyChanged;
            // Caches the browser view before DoSelectionChanged runs, so the override and any
            // Refresh it triggers can compare against the current selection.
            SetProjectBrowserView(selMessage.Sender);

            DoSelectionChanged(selMessage);
        }
        #endregion

        #region Event Functions
        /// <summary>
        /// Contains the action to do when the selected item of a DataGrid has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="routedEventArgs"></param>
        public virtual void TableSelectionChanged(object sender, RoutedEventArgs routedEventArgs) { }
        public virtual void NewTableRow(object sender, ExecutedRoutedEventArgs e) { }
        /// <summary>
        /// Default false disables adding rows until a derived class allows it. Deleting rows is
        /// allowed by default.
        /// </summary>
        public virtual bool CanNewTableRow(object sender)
        {
            return false;
        }
        public virtual bool CanTableDeleteRow(GenericThemedDataGrid dataGrid)
        {
            return true;
        }
        public virtual void TableLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // datagrid update
            GenericThemedDataGrid dataGrid = sender as GenericThemedDataGrid;
            // Refreshes under the grid's Name only when the grid has rows. Being a named refresh,
            // it is dropped while another named refresh is running.
            if (dataGrid.Items.Count > 0)
                Refresh(dataGrid.Name);
        }

        /// <summary>
        /// Forwards every PropertyChanged of this view model to the abstract DoPropertyChanged hook
        /// once a selection message has attached it.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DoPropertyChanged(sender, e);
        }

        /// <summary>
        /// refreshes the view(s) - no data is loaded here !
        /// </summary>
        protected virtual void OnPropertyChangedAll()
        {
            // Raises notifications only, so bindings re-read thisModel and PropertyList without
            // any data being loaded.
            RaisePropertyChanged(() => thisModel);
            RaisePropertyChanged(() => PropertyList);
        }

        /// <summary>
        /// Refresh Tree in Browser
        /// </summary>
        protected void RefreshTree()
        {
            // Publishes a WorkspaceItemReplaced change for the current workspace instance so
            // subscribers such as the browser tree rebuild.
            _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.WorkspaceItemReplaced, GetWorkspace()));
        }

        /// <summary>
        /// Implementation of the abstract property "PropertyList"
        /// The property list contains all groups of elements which shall be displayed (e.g. in a DataGrid).
        /// </summary>
        /// <value>The property list.</value>
        [XmlIgnore]
        public ObservableList<ItemGroup> PropertyList
        {
            // The setter raises no notification. Bindings see a new list only after an explicit
            // RaisePropertyChanged, such as in OnPropertyChangedAll or GeneratePropertyList.
            get { return _propertyList; }
            set { _propertyList = value; }
        }

        /// <summary>
        /// Implementation of the abstract property "ToolbarPropertyList"
        /// The toolbar property list contains all elements which shall be displayed in the toolbar.
        /// </summary>
        /// <value>The toolbar property list.</value>
        [XmlIgnore]
        public ObservableList<ToolbarItemGroup> ToolbarPropertyList
        {
            get { return _toolbarPropertyList; }
            set { _toolbarPropertyList = value; }
        }

        /// <summary>
        /// Implementation of the abstract property "ErrorCaseMap"
        /// </summary>
        /// <value>The error case map.</value>
        [XmlIgnore]
        public ObservableList<ErrorEntry> ErrorCaseMap
        {
            get { return _errorCaseMap; }
            set { _errorCaseMap = value; }
        }

        public bool ShowDebugInfo
        {
            get { return _showDebugInfo; }
            set
            {
                // Equal values return early, so DebugInfoVisibility is re-announced only on a real
                // change.
                if (value == _showDebugInfo) return;
                _showDebugInfo = value;
                SetValue(ref _showDebugInfo, value, () => ShowDebugInfo);
                // DebugInfoVisibility is derived from ShowDebugInfo, so its change must be
                // announced separately.
                RaisePropertyChanged(() => DebugInfoVisibility);
            }
        }

        public Visibility DebugInfoVisibility
        {
            get
            {
                if (!ShowDebugInfo)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility DebugInfoButtonVisibility
        {
            get
            {
                // Visible only when the user's domain name, upper-cased, equals a fixed value and
                // report mode is off. A null domain name compares unequal, so the button stays
                // collapsed.
                if (Environment.UserDomainName?.ToUpper() == "EXAMPLEDOMAIN" && !ReportMode)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// When set, the debug button is hidden regardless of the user's domain.
        /// </summary>
        public bool ReportMode { get; set; }
        #endregion


        #region Protected Methods
        /// <summary>
        /// Generates the firstPropertyList and errorCaseMap.
        /// </summary>
        protected virtual bool GeneratePropertyList()
        {
            // create the property list
            if (_propertyList != null) return false;
            if (_propertyList != null) _propertyList = null;
            // This point is reached only when no property list exists, so the lists are built
            // once. Later calls return false and leave the existing lists and their contents
            // unchanged.
            _propertyList = new ObservableList<ItemGroup>();

            if (_toolbarPropertyList != null) _toolbarPropertyList = null;
            _toolbarPropertyList = new ObservableList<ToolbarItemGroup>();

            // create the error case map
            if (_errorCaseMap != null) _errorCaseMap = null;
            _errorCaseMap = new ObservableList<ErrorEntry>();

            // Announces the three new, empty collections so bindings switch to them before derived
            // code fills them.
            RaisePropertyChanged(() => PropertyList);
            RaisePropertyChanged(() => ToolbarPropertyList);
            RaisePropertyChanged(() => ErrorCaseMap);
            return true;
        }


        /// <summary>
        /// Performs the initialization in the derived class
        /// </summary>
        protected virtual void DoInit()
        {
            // Clears the auto-refresh names of any earlier model. Overrides that skip the base
            // call keep the old set.
            _dataAutoPropertyChangedSet = null;
        }

        /// <summary>
        /// Performs the action at the DoInit end
        /// </summary>
        protected void DoInitPost()
        {
            // A null name passes the re-entry check, but suppression and the selection check still
            // apply. Notifications follow so the view re-reads the refreshed data.
            Refresh(null);
            OnPropertyChangedAll();
        }

        /// <summary>
        /// Creates the item list as text that displays all listed properties in order
        /// </summary>
        /// <returns>a string</returns>
        protected virtual string CreateItemList()
        {
            // Builds a text that starts with ";" and adds one item per entry that has a property
            // name. An alias adds "alias->" first, and dotted names keep only their second
            // segment. For example, alias "Geo.Width" and property "Model.W" add "Width->W;", so
            // the text becomes ";Width->W;".
            string itemString = ";";
            foreach (ItemGroup group in PropertyList)
            {
                foreach (DataEntry entry in group.ItemsCollection)
                {
                    if (!string.IsNullOrEmpty(entry.PropertyName))
                    {
                        if (entry.Alias?.Length > 0)
                        {
                            var temparr = entry.Alias.Split('.');
                            if (temparr.Length > 1)
                            {
                                itemString += temparr[1] + "->";
                            }
                            else itemString += entry.Alias + "->";
                        }
                        var arr = entry.PropertyName.Split('.');
                        if (arr.Length > 1)
                        {
                            itemString += arr[1] + ";";
                        }
                        else itemString += entry.PropertyName + ";";
                    }
                }
            }

            return itemString;
        }

        /// <summary>
        /// Get arrayed string values of the viewmodel properties
        /// First get the supported property values," 
        /// support: common entry,combobox,boolean entry,combobox inside the group table-entry
        /// support: nest table-entry,
        /// </summary>
        /// <returns></returns>
        private string[] GetDumpBlock()
        {
            // Collects the dump as one newline-separated string, with each group header followed
            // by its dumpable entries, and splits it into lines at the end.
            string dumpInfo = string.Empty;

            for (int i = 0; i < PropertyList.Count; i++)
            {
                var group = PropertyList[i];
                // Groups without a header still get a marker line, so every group starts a new
                // block.
                if (string.IsNullOrWhiteSpace(group.GroupHeader))
                {
                    dumpInfo += "no GroupHeader\n"; ;
                }
                else dumpInfo += group.GroupHeader + "\n";
                for (int j = 0; j < group.ItemsCollection.Count; j++)
                {
                    var entry = group.ItemsCollection[j];
                    if (IsDumpable(entry))
                    {
                        dumpInfo = dumpInfo + GetDumpLine(entry) + "\n";

                        // For a table, the NumberOfChilds entries that follow it in
                        // ItemsCollection are its columns. One line holds their captions, then
                        // each row of the list at PropertyName adds one line of cell values.
                        if (entry.PropertyType == DataEntry.EPropertyType.Table)
                        {
                            var titleList = "| ";
                            for (int index = 1; index <= entry.NumberOfChilds; index++)
                            {
                                var childEntry = group.ItemsCollection[j + index];
                                titleList = titleList + childEntry.Caption + " |";
                            }

                            dumpInfo = dumpInfo + titleList + "\n";

                            // The row count is read through the path "Name.Count". A null result
                            // converts to 0, so no rows are written.
                            int numberOfRowElements = Convert.ToInt32(GetPropertyValueRecursive(entry.PropertyName + ".Count"));
                            for (int k = 0; k < numberOfRowElements; k++)
                            {
                                // If the table property is not an IList, the row object is null
                                // and each cell value resolves to null.
                                var valueCollection = (GetPropertyValueRecursive(entry.PropertyName) as IList)?[k];
                                titleList = "| ";
                                for (int index = 1; index <= entry.NumberOfChilds; index++)
                                {
                                    var childEntry = group.ItemsCollection[j + index];
                                    titleList = titleList + GetDataEntryValue(childEntry, valueCollection) + " |";
                                }

                                dumpInfo = dumpInfo + titleList + "\n";
                            }
                        }
                    }
                    // Skips the child entries, so table columns are never dumped as standalone
                    // lines. This also happens when the table itself is not dumpable. For example,
                    // a table at j = 2 with 3 children moves j to 5, and the loop's increment
                    // continues at 6.
                    j += entry.NumberOfChilds;
                }
            }

            // The trailing newline leaves an empty last element, which DumpItemList writes as an
            // empty line.
            return dumpInfo.Split('\n');
        }

        public override void DumpItemList(System.IO.StreamWriter iDumpFile)
        {
            // Writes an empty line before the block to separate it from what the file already
            // holds.
            iDumpFile.WriteLine();

            string[] block = GetDumpBlock();

            for (int i = 0; i < block.Length; i++)
            {
                iDumpFile.WriteLine(block[i]);
            }
        }

        /// <summary>
        /// Check if this entry can/should be dumped into file
        /// support: common entry,combobox,boolean entry,combobox inside the group 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool IsDumpable(DataEntry item)
        {
            // An entry is dumpable when it has a property name and one of the listed types. If
            // IsVisible names a path, that path must also resolve to a boolean true.
            bool ret = false;
            if (!string.IsNullOrEmpty(item.PropertyName))
            {
                if (item.PropertyType == DataEntry.EPropertyType.Boolean
                    || item.PropertyType == DataEntry.EPropertyType.BooleanString
                    || item.PropertyType == DataEntry.EPropertyType.ComboBox
                    || item.PropertyType == DataEntry.EPropertyType.Comment
                    || item.PropertyType == DataEntry.EPropertyType.Notice
                    || item.PropertyType == DataEntry.EPropertyType.LengthParameter
                    || item.PropertyType == DataEntry.EPropertyType.Numeric
                    || item.PropertyType == DataEntry.EPropertyType.RadioButton
                    || item.PropertyType == DataEntry.EPropertyType.Table
                    || item.PropertyType == DataEntry.EPropertyType.Text)
                {
                    ret = true;
                }

                if (!string.IsNullOrEmpty(item.IsVisible))
                {
                    // The && short-circuits, so the visibility path is read only for entries whose
                    // type already qualified. The cast requires the path to resolve to a bool.
                    ret = ret && (bool)GetPropertyValueRecursive(item.IsVisible);
                }
            }

            return ret;

        }

        private string GetDataEntryValue(DataEntry item)
        {
            return GetDataEntryValue(item, this);
        }

        /// <summary>
        /// Static so a value can be read relative to any object, such as a table row in
        /// GetDumpBlock. A length parameter is shown in millimetres for the units "mm" or "[mm]",
        /// in metres for "m" or "[m]", and as its expression otherwise. A combo box or radio button
        /// shows its display member, and other entries show ToString of the value.
        /// </summary>
        public static string GetDataEntryValue(DataEntry item, object ancestor)
        {
            string retValue;
            if (item.PropertyType == DataEntry.EPropertyType.LengthParameter)
            {
                LengthParameter value = (LengthParameter)GetPropertyValueRecursive(item.PropertyName, ancestor);
                if (item.PropertyUnit.ToString() == "mm" || item.PropertyUnit.ToString() == "[mm]")
                    retValue = value?.ValueInMillimeter.ToString();
                else if (item.PropertyUnit.ToString() == "m" || item.PropertyUnit.ToString() == "[m]")
                    retValue = value?.ValueInMeter.ToString();
                else
                    retValue = value?.Expression;
            }
            else if (item.PropertyType == DataEntry.EPropertyType.ComboBox || item.PropertyType == DataEntry.EPropertyType.RadioButton)
            {
                retValue = GetPropertyValueRecursive(item.PropertyName + "." + item.ComboBoxDisplayMemberPath, ancestor)?.ToString();
            }
            else
            {
                retValue = GetPropertyValueRecursive(item.PropertyName, ancestor)?.ToString();
            }

            if (item.PropertyDecimals != null)
            {
                // Applies the fixed number of decimals using current culture conversion. For
                // example, two decimals turn "3.14159" into "3.14". A null value converts to 0 and
                // prints as "0.00".
                retValue = string.Format(GetStringFormat(item), Convert.ToDouble(retValue));
            }

            return retValue;
        }

        private static string GetStringFormat(DataEntry item)
        {
            string format = string.Empty;
            if (item.PropertyDecimals != null)
            {
                // Builds a composite format with one zero per decimal. For example, 3 decimals
                // give "{0:0.000}".
                format = "{0:0." + new string('0', (int)item.PropertyDecimals) + "}";
            }

            return format;
        }

        private object GetPropertyValueRecursive(string propertyPath)
        {
            return GetPropertyValueRecursive(propertyPath, this);
        }

        /// <summary>
        /// Walks the dotted path one segment at a time using public instance property lookups on
        /// each runtime type. A missing property or a null step yields null for the rest of the
        /// path instead of throwing. For example, "Rows.Count" reads Rows, then its Count. The
        /// do-while runs at least once, which the empty-path check above allows.
        /// </summary>
        protected static object GetPropertyValueRecursive(string propertyPath, object ancestor)
        {
            if (string.IsNullOrEmpty(propertyPath))
            {
                return null;
            }
            string[] propPath = propertyPath.Split('.');
            int iter = 0;
            do
            {
                ancestor = ancestor?.GetType().GetProperty(propPath[iter])?.GetValue(ancestor, null);
                iter++;
            } while (iter < propPath.Length);
            return ancestor;
        }

        /// <summary>
        /// Like GetPropertyValueRecursive, but keeps the PropertyInfo found at each step as the
        /// object for the next lookup and returns the last one, or null when a lookup fails.
        /// </summary>
        protected static object GetPropertyRecursive(string propertyPath, object ancestor)
        {
            if (string.IsNullOrEmpty(propertyPath))
            {
                return null;
            }
            string[] propPath = propertyPath.Split('.');
            int iter = 0;
            do
            {
                ancestor = ancestor?.GetType().GetProperty(propPath[iter]);
                iter++;
            } while (iter < propPath.Length);
            return ancestor;
        }


        /// <summary>
        /// copy a object by its value
        /// https://codereview.stackexchange.com/questions/147779/dynamic-deep-copy-of-an-object
        /// </summary>
        /// <example>
        /// copy( value from: initial, value to: baseline)
        ///     var baseline = Baseline;
        ///     baseline = CopyFrom(baseline, InitialData);
        /// </example>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="destObject">object A</param>
        /// <param name="srcObject">object B</param>
        /// <returns>object A (new)(it's a copy of object B by value) </returns>
        public static T1 CopyFrom<T1, T2>(T1 destObject, T2 srcObject)
            where T1 : class
            where T2 : class
        {
            // Copies the public instance properties whose names match and whose destination is
            // writable. Values are assigned as they are, so reference-type values end up shared
            // between both objects. Unmatched properties are left untouched, and the same
            // destination instance is returned.
            PropertyInfo[] srcProps = srcObject.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
            PropertyInfo[] dstProps = destObject.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);

            foreach (var property in srcProps)
            {
                var propDest = dstProps.FirstOrDefault(x => x.Name == property.Name);
                if ((propDest != null) && (propDest.CanWrite))
                {
                    propDest.SetValue(destObject, property.GetValue(srcObject, null), null);
                }
            }

            return destObject;
        }

        /// <summary>
        /// A line for item string
        /// support: combobox/common text entry
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetDumpLine(DataEntry item)
        {
            // Combo boxes and radio buttons show both the selected value path and the display
            // member path. Tables show only their caption, since GetDumpBlock writes their rows.
            // Other entries show the formatted value and unit.
            string retValue;
            if (item.PropertyType == DataEntry.EPropertyType.ComboBox ||
                item.PropertyType == DataEntry.EPropertyType.RadioButton)
            {
                retValue = item.Caption + " | " + item.Symbol + " | " + GetPropertyValueRecursive(item.PropertyName + "." + item.ComboBoxSelectedValuePath) + " | "
                                 + GetPropertyValueRecursive(item.PropertyName + "." + item.ComboBoxDisplayMemberPath) + " | "
                                 + item.PropertyName + " | " + item.Alias;
            }
            else if (item.PropertyType == DataEntry.EPropertyType.Table)
            {
                retValue = item.Caption.ToString();
            }
            else
            {
                retValue = item.Caption + " | " + item.Symbol + " | " + GetDataEntryValue(item) + " | " + item.PropertyUnit + " | "
                                + item.PropertyName + " | " + item.Alias;
            }

            return retValue;
        }
        #endregion

        #region Error String handling
        /// <summary>
        /// Matches the error list with the case map, adds new and deletes old errors
        /// The error is also added as entry into the ErrorCaseMap if not existent.
        /// </summary>
        protected void ErrorMatching(GenericDataBaseModel.GenericDataBaseModel genericDataBaseModel, string propertyName)
        {
            // call specialized function here
            ErrorMatching(genericDataBaseModel.RulesErrorList, genericDataBaseModel.RulesMissingEntryList, propertyName);
        }

        /// <summary>
        /// Matches the error list with the case map, adds new and deletes old errors
        /// The error is also added as entry into the ErrorCaseMap if not existent.
        /// </summary>
        private void ErrorMatching(ObservableCollection<string> rulesErrorList,
            ObservableCollection<GenericDataBaseModel.GenericDataBaseModel.RulesMissingEntry> rulesMissingEntryList, string propertyName)
        {
            // Nothing happens before GeneratePropertyList has created the error case map.
            if (ErrorCaseMap == null)
                return;

            GenericDataControlValidate.ValidateStatus addStatus;
            Dictionary<string, GenericDataControlValidate.ValidateStatus> errorList = new Dictionary<string, GenericDataControlValidate.ValidateStatus>();

            // update for RulesErrorList
            foreach (ErrorEntry errorEntry in ErrorCaseMap)
            {
                // An entry whose key is in the rule error list is flagged and carries any
                // missing-entry value. It is reported only when it was not flagged before. A
                // previously flagged entry that is no longer in the list is cleared and reported.
                bool matchMissingEntryValue = false;
                bool errorMatched = false;
                foreach (string error in rulesErrorList)
                {
                    if (error == errorEntry.Key)
                    {
                        errorMatched = true;
                        if (errorEntry.Flag == false)
                        {
                            matchMissingEntryValue = true;
                        }

                        string MissingEntryValue = "";
                        foreach (var missingEntry in rulesMissingEntryList)
                        {
                            // Keys are compared after prefix removal. The first matching missing
                            // entry supplies the value, and no match leaves it empty.
                            if (TransformPropertyName(errorEntry.Key) == missingEntry.MRProperty)
                            {
                                MissingEntryValue = missingEntry.MRValue;
                                break;
                            }
                        }

                        errorEntry.SetFlag(true, MissingEntryValue);
                        break;
                    }
                }

                if (errorEntry.Flag && errorMatched == false)
                {
                    errorEntry.SetFlag(false, "");
                    matchMissingEntryValue = true;
                }

                if (matchMissingEntryValue == true)
                {
                    // A newly flagged error on a property other than the one just changed gets
                    // UpdateSource; cleared errors and errors on the changed property get
                    // Validate. For example, after editing "Width", a new "Height" error gets
                    // UpdateSource, while a new "Width" error gets Validate.
                    if (errorEntry.Flag == true && TransformPropertyName(errorEntry.Key) != propertyName)
                    {
                        addStatus = GenericDataControlValidate.ValidateStatus.UpdateSource;
                    }
                    else
                    {
                        addStatus = GenericDataControlValidate.ValidateStatus.Validate;
                    }

                    // Dictionary.Add throws on a duplicate key, so keys in ErrorCaseMap must be
                    // unique.
                    errorList.Add(errorEntry.Key, addStatus);
                }
            }
            // Announced after every entry is processed, so the view sees all flag changes
            // together.
            RaisePropertyChanged(() => ErrorCaseMap);

            if (_initializing)
            {
                // The first call ends here after updating the flags, and _prevRulesErrorList stays
                // null until a later call.
                _initializing = false;
                return;
            }

            // When the error list changed, the last list is copied and each current error is
            // toggled in it, which leaves the errors that appeared or disappeared. For example,
            // previous {A,B} and current {B,C} give {A,C}. When unchanged, the earlier
            // _validationList is kept and its keys are sent again.
            if (!CollectionsEqual(_prevRulesErrorList, rulesErrorList))
            {
                if (_prevRulesErrorList != null)
                {
                    _validationList = new ObservableCollection<string>(_prevRulesErrorList);
                }

                foreach (string rulesError in rulesErrorList)
                {
                    if (_validationList.Contains(rulesError))
                    {
                        _validationList.Remove(rulesError);
                    }
                    else
                    {
                        _validationList.Add(rulesError);
                    }
                }

                _prevRulesErrorList = new ObservableCollection<string>(rulesErrorList);
            }

            // With no previous list, or with both lists empty, there is nothing to revalidate.
            if (_prevRulesErrorList == null || rulesErrorList == null || (_prevRulesErrorList.Count == 0 && rulesErrorList.Count == 0))
            {
                _validationList.Clear();
            }

            // update for _validationList
            if (_validationList != null)
            {
                // Keys from the toggled list that were not already reported from the case map are
                // added with Validate status.
                foreach (string validation in _validationList)
                {
                    if (!errorList.ContainsKey(validation))
                    {
                        errorList.Add(validation, GenericDataControlValidate.ValidateStatus.Validate);
                    }
                }
            }

            // Publishes only when at least one key needs updating or validation.
            if (errorList.Count > 0)
            {
                _eventAggregator.Publish(new GenericDataControlValidate(errorList));
            }
        }

        /// <summary>
        /// Two collections are equal when they are the same reference, or both are non-null with
        /// the same count and every item of the first is contained in the second. Order is ignored.
        /// </summary>
        private bool CollectionsEqual(ObservableCollection<string> collection1, ObservableCollection<string> collection2)
        {
            if (collection1 == collection2)
                return true;

            if (collection1 == null || collection2 == null)
                return false;

            if (collection1.Count != collection2.Count)
                return false;

            bool collectionsEqual = true;
            foreach (string item in collection1)
            {
                if (!collection2.Contains(item))
                {
                    collectionsEqual = false;
                    break;
                }
            }

            return collectionsEqual;

        }
        #endregion

        #region Refresh PropertyList
        /// <summary>
        /// Derived class method to refresh/update model and/or view on after 'Refresh()'
        /// </summary>
        protected virtual void DoRefresh(string propertyName)
        {
        }

        /// <summary>
        /// Refreshes the view according to the Workspace
        /// </summary>
        public override bool Refresh(string propertyName = null)
        {
            // Regardless the value the name of the changed property should already be stored
            if ((_propertyNameRunningRefresh != null) && (propertyName != null))
                return false;

            // Suppression comes from the base helper and blocks every refresh, named or not.
            if (IsSuppressRefresh)
                return false;

            // Skips the refresh while another browser node is selected, unless reporting.
            if (!IsThisModelEqual2SelectedModel())
                return false;

            // Holds the name only while DoRefresh runs, so named refreshes triggered from inside
            // it return false. The method returns true only when DoRefresh actually ran.
            _propertyNameRunningRefresh = propertyName;
            DoRefresh(propertyName);
            _propertyNameRunningRefresh = null;

            return true;
        }
        #endregion

        #region BASE
        /// <summary>
        /// Gets the PluginWorkspace of the current working instance.
        /// </summary>
        /// <returns></returns>
        public PluginWorkspace GetWorkspace()
        {
            // Returns the current workspace instance on every call rather than caching it.
            return PluginWorkspace.CurrentInstance();
        }

        public override Object GetThisModel()
        {
            return thisModel;
        }

        #endregion

        protected virtual void ModelDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refresh runs only for extended change events whose old and new values differ, and
            // only for names registered in the auto-refresh set. A null set turns this off.
            PropertyChangedEventArgsEx _event = e as PropertyChangedEventArgsEx;
            if (_event != null && (_dataAutoPropertyChangedSet != null && _event.OldValue != _event.NewValue &&
                _dataAutoPropertyChangedSet.Contains(e.PropertyName)))
            {
                Refresh(e.PropertyName);
            }
        }

        /// <summary>
        /// Stores the name after prefix removal, so it matches the name in the model's change
        /// events. The SortedSet ignores duplicates.
        /// </summary>
        protected void ModelDataAutoPropertyAdd(string propertyName)
        {
            if (_dataAutoPropertyChangedSet == null)
            {
                _dataAutoPropertyChangedSet = new SortedSet<string>();
            }

            string transPropertyName = TransformPropertyName(propertyName);
            _dataAutoPropertyChangedSet.Add(transPropertyName);
        }

        /// <summary>
        /// Unlike ModelDataAutoPropertyAdd, names are stored exactly as given, without prefix
        /// removal.
        /// </summary>
        protected void AddModelDataAutoPropertyChangedRefresh(string[] propertyNames)
        {
            if (_dataAutoPropertyChangedSet == null)
            {
                _dataAutoPropertyChangedSet = new SortedSet<string>();
            }

            for (int i = 0; i < propertyNames.Length; i++)
            {
                _dataAutoPropertyChangedSet.Add(propertyNames[i]);
            }
        }

        public virtual void OnCheckBox_Click(object sender, RoutedEventArgs routedEventArgs)
        {
        }

        public virtual void OnHyperlink_Click(object sender, RoutedEventArgs routedEventArgs)
        {
        }

        /// <summary>
        /// Scans both the property list and the toolbar list, so GeneratePropertyList must have
        /// created them first.
        /// </summary>
        protected virtual void ModelDataAutoPropertyChangedRefresh()
        {
            if (_dataAutoPropertyChangedSet == null)
            {
                _dataAutoPropertyChangedSet = new SortedSet<string>();
            }
            foreach (ItemGroup itemGroup in PropertyList)
            {
                ItemsCollectionAutoPropertyChangedRefresh(itemGroup.ItemsCollection);
            }
            foreach (ToolbarItemGroup itemGroup in ToolbarPropertyList)
            {
                ItemsCollectionAutoPropertyChangedRefresh(itemGroup.ItemsCollection);
            }
        }

        private void ItemsCollectionAutoPropertyChangedRefresh(ObservableList<DataEntry> itemsCollection)
        {
            foreach (DataEntry dataEntry in itemsCollection)
            {
                // The setting is either "true", meaning the entry's own property name after prefix
                // removal, or an explicit property name to watch.
                if (dataEntry.AutoPropertyChangeRefresh.Length > 0)
                {
                    string propertyName = dataEntry.AutoPropertyChangeRefresh;
                    if (dataEntry.AutoPropertyChangeRefresh == "true")
                    {
                        propertyName = TransformPropertyName(dataEntry.PropertyName);
                    }


                    // Most entries are watched through the set and ModelDataPropertyChanged. A
                    // length parameter raises its own change events, so its object is read from
                    // the model by name and subscribed to directly, refreshing under that property
                    // name.
                    if (dataEntry.PropertyType != DataEntry.EPropertyType.LengthParameter)
                    {
                        _dataAutoPropertyChangedSet.Add(propertyName);
                    }
                    else
                    {
                        GenericDataBaseModel.GenericDataBaseModel model = GetModel();
                        Object obj = model.GetType().GetProperty(propertyName).GetValue(model, null);
                        if (obj is INotifyPropertyChanged)
                        {
                            (obj as INotifyPropertyChanged).PropertyChanged -= (obj2, changedEvent) =>
                            {
                                PropertyChangedEventArgsEx eventArg = changedEvent as PropertyChangedEventArgsEx;
                                if (eventArg != null)
                                {
                                    if (eventArg.NewValue != eventArg.OldValue)
                                    {
                                        Refresh(propertyName);
                                    }
                                }
                            };
                            (obj as INotifyPropertyChanged).PropertyChanged += (obj2, changedEvent) =>
                            {
                                PropertyChangedEventArgsEx eventArg = changedEvent as PropertyChangedEventArgsEx;
                                if (eventArg != null)
                                {
                                    if (eventArg.NewValue != eventArg.OldValue)
                                    {
                                        Refresh(propertyName);
                                    }
                                }
                            };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook run for each PropertyChanged of this view model after a selection message has
        /// attached the handler.
        /// </summary>
        protected abstract void DoPropertyChanged(object sender, PropertyChangedEventArgs e);
        /// <summary>
        /// Hook run after the browser view is cached for each selection message.
        /// </summary>
        protected abstract void DoSelectionChanged(SelectionChanged obj);
        /// <summary>
        /// Supplies the data model whose properties back LengthParameter entries for auto refresh.
        /// </summary>
        protected abstract GenericDataBaseModel.GenericDataBaseModel GetModel();

        /// <summary>
        /// Prefix removed from property names before comparison. The default empty string leaves
        /// names unchanged.
        /// </summary>
        protected virtual string PropertyName4Transform()
        {
            return "";
        }

        /// <summary>
        ///  remove the parent part from propoerty name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private string TransformPropertyName(string propertyName)
        {
            string transformName = PropertyName4Transform();
            if (!String.IsNullOrEmpty(transformName))
            {
                // Removes every occurrence of the prefix, not only a leading one. For example, the
                // prefix "Data." turns "Data.Width" into "Width".
                return propertyName.Replace(transformName, "");
            }
            else
            {
                return propertyName;
            }
        }

        /// <summary>
        /// Renders the canvas to a PNG in the workspace folder and returns its path. If a table
        /// dictionary is given, the key prefix + property + "Table" maps to a one-file list. For
        /// example, "Rep" and "Plan" give the key "RepPlanTable".
        /// </summary>
        public void CreateReportCanvasTempFiles(FrameworkElement canvas, string prefixName, string propertyName, out string file, string previousFile, Dictionary<string, object> uTableList = null)
        {
            var workspace = GetWorkspace();
            file = Wpf2Image.Canvas2Png(canvas, Path.Combine(workspace.WorkspaceRoot,workspace.RelativePath), previousFile, 1, true);
            if (uTableList != null) uTableList[prefixName + propertyName + "Table"] = new List<string>() { file };
        }

        /// <summary>
        /// Same as the canvas version, but renders a chart entry against the given data context.
        /// </summary>
        public void CreateReportChartTempFiles(DataEntry chartProperty, string prefixName, string propertyName, out string file, string previousFile, object dataContext, Dictionary<string, object> uTableList = null)

        {
            var workspace = GetWorkspace();
            file = Wpf2Image.Gdc2Png(chartProperty, Path.Combine(workspace.WorkspaceRoot, workspace.RelativePath), previousFile, dataContext, 1);
            if (uTableList != null) uTableList[prefixName + propertyName + "Table"] = new List<string>() { file };
        }

        #region Event Function
        /// <summary>
        /// Public entry point for views that forwards to the virtual hook, so derived classes
        /// override OnCheckBox_Click instead.
        /// </summary>
        public void CheckBox_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            OnCheckBox_Click(sender, routedEventArgs);
        }

        /// <summary>
        /// Forwards to the virtual OnHyperlink_Click in the same way.
        /// </summary>
        public void Hyperlink_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            OnHyperlink_Click(sender, routedEventArgs);
        }
        #endregion

        #region InsertLink
        /// <summary>
        /// Runs error matching only when this view model also implements IGenericDataBaseViewModel.
        /// With an empty property name, every newly flagged error whose transformed key is not
        /// empty is sent with UpdateSource.
        /// </summary>
        public void OnTemplateApplyPost()
        {
            var templateModel = this as IGenericDataBaseViewModel;
            if (templateModel != null)
            {
                ErrorMatching(templateModel.RulesErrorList, templateModel.RulesMissingEntryList, "");
            }
        }
        #endregion
    }
}
