/*
 * Presents the results of the workspace selection and lets the user turn them into tables.
 * Whenever the selected concepts change, or a property of one of them changes,
 * UpdateResultProperties rebuilds the state. Several concepts are shown as they are. A single
 * concept that is an IResultsProvider yields result sets, and the chosen set flows through
 * SelectedResultSet and SelectedSubResultSet into Results. Any other concept is shown by itself.
 * GenerateTables looks up a data source for the selected tab and result set titles, and
 * CreateTable then adds Table concepts to the workspace inside one undo transaction, taking column
 * names from the results view definition.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Media;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.ConceptCore.Localization;
    using GALDALOR.Sesam.Commons.PresentationCore;

    using ResultSet = GALDALOR.Sesam.Commons.ConceptCore.ResultSet;
    using Table = GALDALOR.Sesam.Commons.ConceptCore.Table;

    public class ResultsViewModel : SelectedConceptsViewModel
    {
        /// <summary>
        /// Kept for GenerateTables and CreateTable, which need the current workspace's undo service
        /// and create the Table concepts through it.
        /// </summary>
        private readonly IWorkspaceService workspaceService;
        private IList<ResultSet> resultSets;
        private IEnumerable results;
        private ResultSet selectedResultSet;
        private ResultSet selectedSubResultSet;
        private string selectedTabId;

        public ResultsViewModel(
                ILocalizationService localizationService,
                IEventAggregator eventAggregator,
                IWorkspaceService workspaceService,
                IScriptingEnvironment scriptingEnvironment,
                IDialogService dialogService,
                IMessageBoxService messageBoxService)
                : base(
                        localizationService,
                        eventAggregator,
                        workspaceService,
                        scriptingEnvironment,
                        dialogService,
                        messageBoxService)
        {
            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.PropertyItemFactory = new LocalPropertyGridOperator(localizationService, workspaceService, PropertyViewType.Results);
            // CanGenerateTable always returns true, so the command is always enabled; whether a
            // data source exists for the current tab is reported separately by ShowGenerateTable.
            this.GenerateTableCommand = new DelegateCommand(this.GenerateTables, this.CanGenerateTable);

            this.workspaceService = workspaceService;
            this.GenerateTableImage = IconProvider.GetIcon(this.GetType().Assembly, "GenerateTable");
            this.GenerateTableTooltip = this.GetLocalizedString(LocalizationKeys.GenerateTable);
        }

        /// <summary>
        /// ShowResultSets, SubResultSets, ShowSubResultSets and ShowGenerateTable are all computed
        /// from the result sets, so the setter raises their notifications too.
        /// </summary>
        public IList<ResultSet> ResultSets
        {
            get { return this.resultSets; }
            private set
            {
                this.SetValue(ref this.resultSets, value);
                this.RaisePropertyChanged("ShowResultSets");
                this.RaisePropertyChanged("SubResultSets");
                this.RaisePropertyChanged("ShowSubResultSets");
                this.RaisePropertyChanged("ShowGenerateTable");
            }
        }

        /// <summary>
        /// Null while there are no result sets or none is selected; otherwise the selected set's
        /// own SubResultSets, which may also be null.
        /// </summary>
        public IList<ResultSet> SubResultSets
        {
            get
            {
                if (this.ResultSets == null || this.SelectedResultSet == null)
                {
                    return null;
                }

                return this.SelectedResultSet.SubResultSets;
            }
        }

        /// <summary>
        /// Holds a one-element array wrapping a result set's Results object, the selected concepts
        /// themselves, a one-element array with the single concept, or null.
        /// </summary>
        public IEnumerable Results
        {
            get { return this.results; }
            private set { this.SetValue(ref this.results, value); }
        }

        public ResultSet SelectedResultSet
        {
            get { return this.selectedResultSet; }
            // On a real change the dependent notifications go out first, then the sub-result set
            // and Results are chosen, and SelectedResultSet itself is announced last.
            set
            {
                if (!object.Equals(this.selectedResultSet, value))
                {
                    this.selectedResultSet = value;
                    this.RaisePropertyChanged("SelectedSubResultSet");
                    this.RaisePropertyChanged("SubResultSets");
                    this.RaisePropertyChanged("ShowSubResultSets");
                    this.RaisePropertyChanged("ShowGenerateTable");

                    if (this.selectedResultSet != null)
                    {
                        // A set without sub-result sets shows its own Results; a set with them
                        // hands over to SelectedSubResultSet, whose setter fills Results from the
                        // first entry.
                        if (this.selectedResultSet.SubResultSets == null)
                        {
                            this.SelectedSubResultSet = null;
                            this.Results = new object[] { this.selectedResultSet.Results };
                        }
                        else
                        {
                            this.SelectedSubResultSet = this.selectedResultSet.SubResultSets.FirstOrDefault();
                        }
                    }
                    else
                    {
                        this.Results = null;
                    }

                    this.RaisePropertyChanged("SelectedResultSet");
                }
            }
        }

        public ResultSet SelectedSubResultSet
        {
            get { return this.selectedSubResultSet; }
            // Equal values are ignored; otherwise ShowGenerateTable is re-raised because its
            // data-source lookup uses this set's title, and Results is rebuilt from the new set.
            set
            {
                if (!object.Equals(this.selectedSubResultSet, value))
                {
                    this.selectedSubResultSet = value;
                    this.RaisePropertyChanged("SelectedSubResultSet");
                    this.RaisePropertyChanged("ShowGenerateTable");
                    this.Results = this.selectedSubResultSet != null ? new object[] { this.selectedSubResultSet.Results } : null;
                }
            }
        }

        public string SelectedTabId
        {
            get
            {
                return this.selectedTabId;
            }

            // ShowGenerateTable is re-raised because the data-source lookup is keyed by the tab
            // id.
            set
            {
                this.SetValue(ref this.selectedTabId, value);
                this.RaisePropertyChanged("ShowGenerateTable");
            }
        }

        public bool ShowResultSets
        {
            get
            {
                // True only for more than one set: a single result set gives false, as there is
                // nothing to choose between.
                return this.ResultSets != null && this.ResultSets.Count > 1;
            }
        }

        public bool ShowSubResultSets
        {
            get
            {
                // Same rule as ShowResultSets, applied to the sub-result sets of the selected set.
                return this.SubResultSets != null && this.SubResultSets.Count > 1;
            }
        }

        public string GenerateTableKey
        {
            get
            {
                return this.LocalizationService.GetString(LocalizationKeys.GenerateTable.ToString(), typeof(ResultsViewModel));
            }
        }

        public bool ShowGenerateTable
        {
            // Runs the same GetDataSourcesByTab lookup with the same arguments as GenerateTables.
            // Titles are passed as null when no result set or sub-result set is selected, and a
            // selected concept that is not an ITabDataSourcesMap gives false.
            get
            {
                var provider = this.SelectedConcept as ITabDataSourcesMap;
                string resultSet = this.SelectedResultSet != null ? this.SelectedResultSet.Title : null;
                string subResultSet = this.SelectedSubResultSet != null ? this.SelectedSubResultSet.Title : null;
                return provider != null && provider.GetDataSourcesByTab(this.SelectedTabId, resultSet, subResultSet) != null;
            }
        }

        public ImageSource GenerateTableImage { get; private set; }

        public string GenerateTableTooltip { get; private set; }

        public ICommand GenerateTableCommand { get; set; }

        protected override void OnConceptPropertyChanged(PropertyChangedMessage m)
        {
            base.OnConceptPropertyChanged(m);
            // Only a change on one of the selected concepts rebuilds the result state; changes
            // elsewhere in the workspace are ignored.
            if (this.SelectedConcepts != null && this.SelectedConcepts.Contains(m.Source as IConcept))
            {
                this.UpdateResultProperties();
            }
        }

        protected override void OnSelectedConceptsChanged()
        {
            base.OnSelectedConceptsChanged();
            this.UpdateResultProperties();
        }

        /// <summary>
        /// A null selection clears everything. Two or more selected concepts clear every result-set
        /// selection and put the concepts themselves into Results. One concept that is an
        /// IResultsProvider rebuilds the sets, and any other single concept is shown alone.
        /// </summary>
        private void UpdateResultProperties()
        {
            if (this.SelectedConcepts == null)
            {
                this.ResultSets = null;
                this.SelectedResultSet = null;
                this.SelectedSubResultSet = null;
                this.Results = null;
            }
            else if (this.SelectedConcepts.Count() > 1)
            {
                this.ResultSets = null;
                this.SelectedResultSet = null;
                this.SelectedSubResultSet = null;
                this.Results = this.SelectedConcepts;
            }
            else
            {
                // FirstOrDefault gives null for an empty selection, and a null concept takes the
                // non-provider branch below.
                var concept = this.SelectedConcepts.FirstOrDefault();
                var resultsProvider = concept as IResultsProvider;
                if (resultsProvider != null)
                {
                    // The old selections are read before SelectedResultSet is assigned, because
                    // that setter replaces selectedSubResultSet.
                    var currentSelectedResultSet = this.SelectedResultSet;
                    var currentSelectedSubResultSet = this.selectedSubResultSet;
                    // ToArray reads GetResults once, so the matching below and the ResultSets list
                    // see the same objects.
                    var resultSets = resultsProvider.GetResults().ToArray();
                    // Matching by Title keeps the user's choice across refreshes that return new
                    // ResultSet objects: if the old selection was titled "B" and the new sets are
                    // titled "A" and "B", the new "B" is selected.
                    var resultSet = currentSelectedResultSet != null ? resultSets.FirstOrDefault(r => string.Equals(r.Title, currentSelectedResultSet.Title)) : null;
                    // With no title match the first set is taken, and an empty array gives null.
                    this.SelectedResultSet = resultSet ?? resultSets.FirstOrDefault();
                    if (this.SelectedResultSet != null)
                    {
                        if (this.SelectedResultSet.SubResultSets != null)
                        {
                            // The sub selection is restored by title when there was one; if no
                            // sub-result set has that title, FirstOrDefault yields null.
                            if (currentSelectedResultSet != null && currentSelectedSubResultSet != null)
                            {
                                this.SelectedSubResultSet = this.SelectedResultSet.SubResultSets.FirstOrDefault(r => string.Equals(r.Title, currentSelectedSubResultSet.Title));
                            }
                            else
                            {
                                this.SelectedSubResultSet = this.SelectedResultSet.SubResultSets.FirstOrDefault();
                            }
                        }
                        else
                        {
                            this.SelectedSubResultSet = null;
                        }
                    }

                    // ResultSets is assigned last so that its setter's notifications for
                    // SubResultSets, ShowSubResultSets and ShowGenerateTable are raised with the
                    // new selection in place. While ResultSets is still null from an earlier
                    // clear, SubResultSets returns null until this assignment.
                    this.ResultSets = resultSets;
                }
                else
                {
                    this.ResultSets = null;
                    this.SelectedResultSet = null;
                    this.SelectedSubResultSet = null;
                    this.Results = new[] { concept };
                }
            }
        }

        private bool CanGenerateTable()
        {
            return true;
        }

        /// <summary>
        /// Nothing happens unless the selected concept is an ITabDataSourcesMap. All tables are
        /// created in one undo transaction that is completed only after the last CreateTable call,
        /// so returning early for a missing data source leaves the scope uncompleted.
        /// </summary>
        private void GenerateTables()
        {
            var tabDataSourcesMap = this.SelectedConcept as ITabDataSourcesMap;
            if (tabDataSourcesMap != null)
            {
                using (var scope = new UndoTransactionScope(this.workspaceService.GetCurrentWorkspace().GetUndoRedoService(), null, null))
                {
                    var resultSet = this.SelectedResultSet != null ? this.SelectedResultSet.Title : null;
                    var subResultSet = this.SelectedSubResultSet != null ? this.SelectedSubResultSet.Title : null;
                    var dataSource = tabDataSourcesMap.GetDataSourcesByTab(this.SelectedTabId, resultSet, subResultSet);
                    if (dataSource == null)
                    {
                        return;
                    }

                    // Without group items, one table is made with no sub item; otherwise there is
                    // one table per group item. For example, three group items give three
                    // CreateTable calls that share dataSource.Name, each with its own item's name
                    // as the sub item.
                    if (dataSource.GroupItems == null)
                    {
                        this.CreateTable(dataSource.Name, null);
                    }
                    else
                    {
                        foreach (var item in dataSource.GroupItems)
                        {
                            this.CreateTable(dataSource.Name, item.Name);
                        }
                    }

                    scope.Complete();
                }
            }
        }

        private void CreateTable(string itemName, string subItemName)
        {
            // Tables are only created for a selected Concept, since its workspace provides the
            // tables folder.
            var concept = this.SelectedConcept as Concept;
            if (concept == null)
            {
                return;
            }

            // Column names come from the localization service when it also implements
            // IResultsViewProvider; otherwise no table is created.
            var rvp = this.LocalizationService as IResultsViewProvider;
            if (rvp != null)
            {
                // The results view is looked up by type. It uses the selected result set's Results
                // type, or the selected sub-result set's Results type when the set has no Results,
                // or the concept's own type when no result set is selected.
                Type type = this.SelectedResultSet != null ? this.SelectedResultSet.Results != null ? this.SelectedResultSet.Results.GetType() : this.SelectedSubResultSet.Results.GetType() : this.SelectedConcept.GetType();
                bool isFlipped;
                var properties = this.GetProperties(rvp, type, out isFlipped);
                // New tables go into the first TablesFolder found in the workspace.
                var tablesFolder = concept.GetWorkspace().FindFirst<TablesFolder>(null);
                // A concept named "C1" with tab id "T2" gives "C1_T2"; every table of one
                // GenerateTables call asks for this same name.
                string tableName = $"{this.SelectedConcept.Name}_{this.SelectedTabId}";
                var table = this.workspaceService.CreateConcept(typeof(Table), tablesFolder, tableName) as Table;
                // The table is only wired to its source when the selected concept is an
                // IDataSourceProvider. ItemsSource and SubItemsSource receive the data source name
                // and group item name passed in by GenerateTables.
                if (table != null && this.SelectedConcept is IDataSourceProvider)
                {
                    table.Source = new Reference<IDataSourceProvider>(this.SelectedConcept as IDataSourceProvider);
                    table.ItemsSource = itemName;
                    table.SubItemsSource = subItemName;
                    table.IsFlipped = isFlipped;

                    // GetProperties returns a List here, so ToArray copies it into an array for
                    // the two checks below.
                    var propArray = properties as string[] ?? properties.ToArray();
                    // All is true for an empty array, so a tab with no properties, or no matching
                    // tab, also falls back to generating all columns.
                    if (propArray.All(string.IsNullOrWhiteSpace))
                    {
                        // We are unable to determine the name of the properties.
                        table.GenerateAllColumns();
                    }
                    else
                    {
                        table.GenerateColumns(propArray);
                    }
                }
            }
        }

        /// <summary>
        /// Collects column names from the results view tab whose Id matches SelectedTabId: a
        /// TableProperty contributes the names of its columns, and any other property contributes
        /// its own name. isFlipped is true when no TableProperty was seen, including when no tab
        /// matches. For example, plain properties X and Y give [X, Y] and true, while one
        /// TableProperty with columns A and B gives [A, B] and false.
        /// </summary>
        private IEnumerable<string> GetProperties(IResultsViewProvider rvp, Type instanceType, out bool isFlipped)
        {
            isFlipped = false;
            if (rvp == null)
            {
                return null;
            }

            List<string> properties = new List<string>();
            var tab = rvp.GetResultsView(instanceType).Tabs.FirstOrDefault(t => t.Id == this.SelectedTabId);
            bool hasTableProperty = false;
            if (tab != null)
            {
                foreach (var group in tab.Groups)
                {
                    foreach (var p in group.Properties)
                    {
                        var tp = p as TableProperty;
                        if (tp != null)
                        {
                            hasTableProperty = true;
                            properties.AddRange(tp.TableColumns.Select(tableColumn => tableColumn.Name));
                        }
                        else
                        {
                            properties.Add(p.Name);
                        }
                    }
                }
            }

            isFlipped = !hasTableProperty;
            return properties;
        }

        private enum LocalizationKeys
        {
            Title,
            GenerateTable,
        }
    }
}
