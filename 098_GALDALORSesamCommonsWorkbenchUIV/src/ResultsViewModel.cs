/*
 * Shows the results of the concepts selected in the workbench. Each selection change, and each
 * property change on a selected concept, runs UpdateResultProperties. It rebuilds the result sets
 * and picks a result set and sub result set, keeping earlier choices by title where it can.
 * Choosing a result set moves on to its first sub result set, and the chosen set's Results object
 * becomes the single item of Results. ShowGenerateTable and GenerateTables both ask the selected
 * concept, as ITabDataSourcesMap, for a data source for the current tab and titles; GenerateTables
 * then creates tables inside one undo transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
	public class ResultsViewModel : SelectedConceptsViewModel
	{
		private IList<ResultSet> resultSets;

		private readonly IWorkspaceService workspaceService;

		private IEnumerable results;

		private ResultSet selectedResultSet;

		private ResultSet selectedSubResultSet;

		private string selectedTabId;

		private enum LocalizationKeys
		{
			Title,
			GenerateTable
		}

		public IList<ResultSet> ResultSets
		{
			get
			{
				return this.resultSets;
			}
			private set
			{
				// Setting the list changes the visibility flags and the sub set list too, so their
				// notifications follow here.
				this.SetValue<IList<ResultSet>>(ref this.resultSets, value, () => this.ResultSets);
				base.RaisePropertyChanged<bool>(() => this.ShowResultSets);
				base.RaisePropertyChanged<IList<ResultSet>>(() => this.SubResultSets);
				base.RaisePropertyChanged<bool>(() => this.ShowSubResultSets);
				base.RaisePropertyChanged<bool>(() => this.ShowGenerateTable);
			}
		}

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

		public IEnumerable Results
		{
			get
			{
				return this.results;
			}
			private set
			{
				this.SetValue<IEnumerable>(ref this.results, value, () => this.Results);
			}
		}

		public ResultSet SelectedResultSet
		{
			get
			{
				return this.selectedResultSet;
			}
			set
			{
				// The property notifications are raised before Results is updated, so bindings see
				// the new selection first.
				if (!object.Equals(this.selectedResultSet, value))
				{
					this.selectedResultSet = value;
					base.RaisePropertyChanged<ResultSet>(() => this.SelectedResultSet);
					base.RaisePropertyChanged<ResultSet>(() => this.SelectedSubResultSet);
					base.RaisePropertyChanged<IList<ResultSet>>(() => this.SubResultSets);
					base.RaisePropertyChanged<bool>(() => this.ShowSubResultSets);
					base.RaisePropertyChanged<bool>(() => this.ShowGenerateTable);
					if (this.selectedResultSet == null)
					{
						this.Results = null;
						return;
					}
					if (this.selectedResultSet.SubResultSets == null)
					{
						this.SelectedSubResultSet = null;
						// Results is always a one-element array here, so a view that enumerates it
						// shows the whole Results object as its only item.
						this.Results = new object[]
						{
							this.selectedResultSet.Results
						};
						return;
					}
					// The setter of SelectedSubResultSet assigns Results from the chosen sub set;
					// an empty SubResultSets gives null.
					this.SelectedSubResultSet = this.selectedResultSet.SubResultSets.FirstOrDefault<ResultSet>();
				}
			}
		}

		public ResultSet SelectedSubResultSet
		{
			get
			{
				return this.selectedSubResultSet;
			}
			set
			{
				if (!object.Equals(this.selectedSubResultSet, value))
				{
					this.selectedSubResultSet = value;
					base.RaisePropertyChanged<ResultSet>(() => this.SelectedSubResultSet);
					base.RaisePropertyChanged<bool>(() => this.ShowGenerateTable);
					// A null sub result set clears Results; otherwise its Results object is
					// wrapped as a single item, as above.
					this.Results = ((this.selectedSubResultSet == null) ? null : new object[]
					{
						this.selectedSubResultSet.Results
					});
				}
			}
		}

		public string SelectedTabId
		{
			get
			{
				return this.selectedTabId;
			}
			set
			{
				this.SetValue<string>(ref this.selectedTabId, value, () => this.SelectedTabId);
				base.RaisePropertyChanged<bool>(() => this.ShowGenerateTable);
			}
		}

		public bool ShowResultSets
		{
			get
			{
				// The selector shows only when there is a choice to make: a Count of 1 gives
				// false.
				return this.ResultSets != null && this.ResultSets.Count > 1;
			}
		}

		public bool ShowSubResultSets
		{
			get
			{
				return this.SubResultSets != null && this.SubResultSets.Count > 1;
			}
		}

		public string GenerateTableKey
		{
			get
			{
				return base.LocalizationService.GetString(ResultsViewModel.LocalizationKeys.GenerateTable.ToString(), typeof(ResultsViewModel));
			}
		}

		public bool ShowGenerateTable
		{
			get
			{
				// This is true only when the selected concept implements ITabDataSourcesMap and
				// returns a data source for this tab; null titles are passed when nothing is
				// selected.
				ITabDataSourcesMap tabDataSourcesMap = this.SelectedConcept as ITabDataSourcesMap;
				string resultSetTitle = (this.SelectedResultSet != null) ? this.SelectedResultSet.Title : null;
				string subResultSetTitle = (this.SelectedSubResultSet != null) ? this.SelectedSubResultSet.Title : null;
				return tabDataSourcesMap != null && tabDataSourcesMap.GetDataSourcesByTab(this.SelectedTabId, resultSetTitle, subResultSetTitle) != null;
			}
		}

		public ImageSource GenerateTableImage
		{
			get;
			private set;
		}

		public string GenerateTableTooltip
		{
			get;
			private set;
		}

		public ICommand GenerateTableCommand
		{
			get;
			set;
		}

		public ResultsViewModel(ILocalizationService localizationService, IEventAggregator eventAggregator, IWorkspaceService workspaceService, IScriptingEnvironment scriptingEnvironment, IDialogService dialogService, IMessageBoxService messageBoxService) : base(localizationService, eventAggregator, workspaceService, scriptingEnvironment, dialogService, messageBoxService)
		{
			this.Title = this.GetLocalizedString(ResultsViewModel.LocalizationKeys.Title);
			this.PropertyItemFactory = new PropertyItemFactory(localizationService, workspaceService, PropertyViewType.ResultsView);
			// CanGenerateTable always returns true, so whether the command is offered depends on
			// ShowGenerateTable.
			this.GenerateTableCommand = new DelegateCommand(new Action(this.GenerateTables), new Func<bool>(this.CanGenerateTable));
			this.workspaceService = workspaceService;
			this.GenerateTableImage = IconProvider.GetIcon(base.GetType().Assembly, "GenerateTable");
			this.GenerateTableTooltip = this.GetLocalizedString(ResultsViewModel.LocalizationKeys.GenerateTable);
		}

		protected override void OnConceptPropertyChanged(PropertyChangedMessage m)
		{
            base.OnConceptPropertyChanged(m);
			// m.Source may not be an IConcept, and then the cast gives null; results refresh only
			// for sources that are currently selected.
			if (base.SelectedConcepts != null && base.SelectedConcepts.Contains(m.Source as IConcept))
			{
				this.UpdateResultProperties();
			}
		}

		protected override void OnSelectedConceptsChanged()
		{
			base.OnSelectedConceptsChanged();
			this.UpdateResultProperties();
		}

		private void UpdateResultProperties()
		{
			// With no selection, every result property is cleared.
			if (base.SelectedConcepts == null)
			{
				this.ResultSets = null;
				this.SelectedResultSet = null;
				this.SelectedSubResultSet = null;
				this.Results = null;
				return;
			}
			if (base.SelectedConcepts.Count<IConcept>() > 1)
			{
				this.ResultSets = null;
				this.SelectedResultSet = null;
				this.SelectedSubResultSet = null;
				// With several concepts selected, Results lists the concepts themselves and no
				// result sets are offered.
				this.Results = base.SelectedConcepts;
				return;
			}
			IConcept concept = base.SelectedConcepts.FirstOrDefault<IConcept>();
			IResultsProvider resultsProvider = concept as IResultsProvider;
			if (resultsProvider != null)
			{
				// The previous selections are saved before they are overwritten, so the new list
				// can reuse them by title.
				ResultSet currentSelectedResultSet = this.SelectedResultSet;
				ResultSet currentSelectedSubResultSet = this.selectedSubResultSet;
				// ToArray runs GetResults only once, and the title searches below use the same
				// instances.
				IList<ResultSet> list = resultsProvider.GetResults().ToArray<ResultSet>();
				// Example: if "Stresses" was selected and the new list has a set titled
				// "Stresses", that set is selected again; otherwise the first set is used, or null
				// for an empty list.
				this.SelectedResultSet = ((currentSelectedResultSet != null) ? list.FirstOrDefault((ResultSet r) => string.Equals(r.Title, currentSelectedResultSet.Title)) : null) ?? list.FirstOrDefault<ResultSet>();
				if (this.SelectedResultSet != null)
				{
					if (this.SelectedResultSet.SubResultSets != null)
					{
						// The setter acts only when the instance changes, so the sub selection is
						// set here too; an unmatched title gives null, not the first sub set.
						if (currentSelectedResultSet != null && currentSelectedSubResultSet != null)
						{
							this.SelectedSubResultSet = this.SelectedResultSet.SubResultSets.FirstOrDefault((ResultSet r) => string.Equals(r.Title, currentSelectedSubResultSet.Title));
						}
						else
						{
							this.SelectedSubResultSet = this.SelectedResultSet.SubResultSets.FirstOrDefault<ResultSet>();
						}
					}
					else
					{
						this.SelectedSubResultSet = null;
					}
				}
				// The list is assigned last, so its visibility notifications fire with the
				// selections already in place.
				this.ResultSets = list;
				return;
			}
			this.ResultSets = null;
			this.SelectedResultSet = null;
			this.SelectedSubResultSet = null;
			// A single concept that gives no results is shown itself as the only item.
			this.Results = new IConcept[]
			{
				concept
			};
		}

		private bool CanGenerateTable()
		{
			return true;
		}

		private void GenerateTables()
		{
			ITabDataSourcesMap tabDataSourcesMap = this.SelectedConcept as ITabDataSourcesMap;
			if (tabDataSourcesMap == null)
			{
				return;
			}
			// All the tables created below form one undo step; the early return leaves the scope
			// without Complete.
			using (UndoTransactionScope undoTransactionScope = new UndoTransactionScope(this.workspaceService.GetCurrentWorkspace().GetUndoRedoService(), null, null))
			{
				string resultSetTitle = (this.SelectedResultSet != null) ? this.SelectedResultSet.Title : null;
				string subResultSetTitle = (this.SelectedSubResultSet != null) ? this.SelectedSubResultSet.Title : null;
				DataSource dataSourceByTab = tabDataSourcesMap.GetDataSourcesByTab(this.SelectedTabId, resultSetTitle, subResultSetTitle);
				if (dataSourceByTab == null)
				{
					return;
				}
				// With no group items, one table is made with a null sub item name; otherwise one
				// table is made for each group item.
				if (dataSourceByTab.GroupItems == null)
				{
					this.CreateTable(dataSourceByTab.Name, null);
				}
				else
				{
					foreach (DataSource current in dataSourceByTab.GroupItems)
					{
						this.CreateTable(dataSourceByTab.Name, current.Name);
					}
				}
				undoTransactionScope.Complete();
			}
		}

		private void CreateTable(string itemName, string subItemName)
		{
            Concept concept = this.SelectedConcept as Concept;
            if (concept == null)
            {
                return;
            }
			// The results view definitions come from the localization service, and nothing is
			// created if it does not implement IResultsViewProvider.
			IResultsViewProvider resultsViewProvider = base.LocalizationService as IResultsViewProvider;
			if (resultsViewProvider != null)
			{
				// The view is looked up by type: the selected set's Results type first, then the
				// sub set's Results type, else the concept's own type.
				Type instanceType = (this.SelectedResultSet != null) ? ((this.SelectedResultSet.Results != null) ? this.SelectedResultSet.Results.GetType() : this.SelectedSubResultSet.Results.GetType()) : this.SelectedConcept.GetType();
				bool isFlipped;
				IEnumerable<string> properties = this.GetProperties(resultsViewProvider, instanceType, out isFlipped);
				WorkspaceBase workspace = concept.GetWorkspace();
				TablesFolder tablesFolder = workspace.FindFirst<TablesFolder>(null);
				// For example, concept "Beam1" and tab "Forces" give "Beam1_Forces"; every table
				// from the group loop asks for this same name.
				string name = string.Format("{0}_{1}", this.SelectedConcept.Name, this.SelectedTabId);
				Table table = this.workspaceService.CreateConcept(typeof(Table), tablesFolder, name) as Table;
				if (table != null && this.SelectedConcept is IDataSourceProvider)
				{
					table.Source = new Reference<IDataSourceProvider>(this.SelectedConcept as IDataSourceProvider);
					table.ItemsSource = itemName;
					table.SubItemsSource = subItemName;
					table.IsFlipped = isFlipped;
					string[] array = properties as string[] ?? properties.ToArray<string>();
					// An array of blank names, or an empty array, for which All returns true,
					// means the tab defined no columns, so all columns are generated.
					if (array.All(new Func<string, bool>(string.IsNullOrWhiteSpace)))
					{
						table.GenerateAllColumns();
						return;
					}
					table.GenerateColumns(array);
				}
			}
		}

		/// <summary>
		/// Gathers the property names of the selected tab's groups; a table property adds the names
		/// of its columns instead of its own.
		/// </summary>
		private IEnumerable<string> GetProperties(IResultsViewProvider rvp, Type instanceType, out bool isFlipped)
		{
			isFlipped = false;
			if (rvp == null)
			{
				return null;
			}
			List<string> list = new List<string>();
			ResultsView resultsView = rvp.GetResultsView(instanceType);
			// If no tab has the selected id, the list stays empty and isFlipped ends up true.
			Tab selectedTab = resultsView.Tabs.FirstOrDefault((Tab t) => t.Id == this.SelectedTabId);
			bool flag = false;
			if (selectedTab != null)
			{
				foreach (Group group in selectedTab.Groups)
				{
					foreach (Property current in group.Properties)
					{
						TableProperty tableProperty = current as TableProperty;
						if (tableProperty != null)
						{
							flag = true;
							list.AddRange(from tableColumn in tableProperty.TableColumns
							select tableColumn.Name);
						}
						else
						{
							list.Add(current.Name);
						}
					}
				}
			}
			// The table is flipped only when the tab has no table property.
			isFlipped = !flag;
			return list;
		}
	}
}
