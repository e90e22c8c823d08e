using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model.Revisions;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.Revisions
{
	/// <summary>
	/// Backs the revision slider: the global revision list, the current selection and the progress
	/// display.
	/// </summary>
	public class RevisionViewModel: INotifyPropertyChanged, IProgress
	{
		private RevisionItemView _selectedRevision;
		private string _progressInfoText;
		private double _percentProgress;

		public event PropertyChangedEventHandler PropertyChanged;

		private ObservableCollection<RevisionItemView> _revisions = new ObservableCollection<RevisionItemView>();

		public ObservableCollection<RevisionItemView> Revisions
		{
			get
			{
				return _revisions;
			}
			set
			{
				_revisions = value;
			}
		}

		public Registry Registry { get; set; }

		public static RevisionViewModel CurrentInstance { get; private set; }

		public RevisionViewModel(Registry registry)
		{
			// Each new instance replaces CurrentInstance, so static callers always reach the most
			// recently created one.
			CurrentInstance = this;
			Registry = registry;
			Registry.RuleProjectManager.CurrentProjectUpdated += RuleProjectManagerCurrentProjectUpdated;
		}

		public RevisionItemView SelectedRevision
		{
			get
			{
				return _selectedRevision;
			}
			set
			{
				// Null is ignored, so a binding that clears its selection while the list is
				// rebuilt never reaches ChangeRevision.
				if (_selectedRevision == value || value == null)
				{
					return;
				}

				_selectedRevision = value;
				OnPropertyChanged("SelectedRevision");

				// Selecting is not only a UI change: it stores the current revision id and reloads
				// task model revisions.
				ChangeRevision(_selectedRevision);
			}
		}

		public void SaveRevisions()
		{
			Registry.RevisionManager.Save(Registry.RulebaseManager.Rulebases.Values);
		}

		/// <summary>
		/// Call this method to add a revision item to the project revision slider.
		/// </summary>
		/// <param name="revision">the <see cref="RevisionItem"/> as part of <see cref="RevisionItemView"/> packing to be set as new revision</param>
		/// <returns></returns>
		public bool TryAddRevision(RevisionItemView revision)
		{
			// On success the list is rebuilt with new wrappers, so GetCurrent returns an object
			// that never equals the old selection and the setter always runs ChangeRevision. The
			// task model update below is then a second one.
			if (Registry.RevisionManager.AddRevision(revision.Item))
			{
				// update the slider control
				_revisions.Clear();
				foreach (var item in Registry.RevisionManager.GlobalRevisions)
				{
					_revisions.Add(new RevisionItemView { Item = item, IsChecked = false });
				}
				SelectedRevision = GetCurrent();

				OnPropertyChanged("Revisions");
				OnPropertyChanged("SelectedRevision");

				// after revision item changed - update task model revision items
				Registry.TaskModelManager.UpdateTaskModelRevisions(Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Will try to update existing revision item with passed parameter if compatible id existing.
		/// </summary>
		/// <param name="item">the revision as part of <see cref="RevisionItemView"/> packing to be updated</param>
		/// <returns></returns>
		public bool TryUpdateRevision(RevisionItemView item)
		{
			// Same rebuild and double task model update as in TryAddRevision.
			if (Registry.RevisionManager.UpdateRevision(item.Item))
			{
				// update the slider control
				_revisions.Clear();
				foreach (var it in Registry.RevisionManager.GlobalRevisions)
				{
					_revisions.Add(new RevisionItemView { Item = it, IsChecked = false });
				}
				SelectedRevision = GetCurrent();

				OnPropertyChanged("Revisions");
				OnPropertyChanged("SelectedRevision");

				// after revision item changed - update task model revision items
				Registry.TaskModelManager.UpdateTaskModelRevisions(Registry.RuleProjectManager.CurrentProject.ProjectDirectory);

				return true;
			}
			return false;
		}

		public bool TryRemoveRevision(RevisionItemView item)
		{
			// Same rebuild as TryAddRevision; if the current id is gone after removal, GetCurrent
			// falls back to the first entry.
			if (Registry.RevisionManager.RemoveRevision(item.Item))
			{
				// update the slider control
				_revisions.Clear();
				foreach (var it in Registry.RevisionManager.GlobalRevisions)
				{
					_revisions.Add(new RevisionItemView { Item = it, IsChecked = false });
				}
				SelectedRevision = GetCurrent();

				OnPropertyChanged("Revisions");
				OnPropertyChanged("SelectedRevision");

				// after revision item changed - update task model revision items
				Registry.TaskModelManager.UpdateTaskModelRevisions(Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
				return true;
			}
			return false;
		}


    /// <summary>
    /// Changes the revision id (displayedValue) and update the <see cref="TaskModelManager"/> accordingly.
    /// </summary>
    /// <param name="revision">the <see cref="RevisionItemView"/> to change to</param>
    private void ChangeRevision(RevisionItemView revision)
		{
			Registry.RevisionManager.CurrentRevisionId = revision.RevisionId;
			Registry.TaskModelManager.UpdateTaskModelRevisions(Registry.RuleProjectManager.CurrentProject.ProjectDirectory);
		}

		public ObservableCollection<RevisionItemView> GetAllRevisionsFromLoadedRulebases()
		{
			var list = new ObservableCollection<RevisionItemView>();
			foreach (var rulebase in Registry.RulebaseManager.Rulebases)
			{
				foreach (var rev in rulebase.Value.Revisions)
				{
					// The nested initializer fills the Item made by the constructor rather than
					// replacing it. RulebaseName holds the rulebase name here and the task model
					// name below, and the dialog groups and filters by it.
					list.Add(new RevisionItemView { Item = { RulebaseName = rulebase.Value.Name, RevisionDescription = rev.Description, RevisionId = rev.Id, Type = RevisionItem.RevisionItemType.Rulebase }, IsChecked = false });
				}
			}
			return list;
		}
		public ObservableCollection<RevisionItemView> GetAllRevisionsFromLoadedTaskModels()
		{
			var list = new ObservableCollection<RevisionItemView>();
			foreach (var taskModel in Registry.TaskModelManager.DiagramModels)
			{
				foreach (var revisionModelView in taskModel.RevisionModels)
				{
					list.Add(new RevisionItemView { Item = { RulebaseName = taskModel.TaskDiagramModelName, RevisionDescription = revisionModelView.RevisionDescription, RevisionId = revisionModelView.RevisionId, Type = RevisionItem.RevisionItemType.TaskModel }, IsChecked = false });
				}
			}
			return list;
		}


    /// <summary>
    /// Get the current revision as <see cref="RevisionItemView"/>.
    /// </summary>
    /// <returns>the current <see cref="RevisionItemView"/></returns>
    private RevisionItemView GetCurrent()
		{
			// Matched by id only. If the current id is missing the first entry is used, so
			// GlobalRevisions must not be empty or the indexer throws.
			var item = Registry.RevisionManager.GetCurrentRevisionItem();
			foreach (var revisionItemView in Revisions)
			{
				if(revisionItemView.RevisionId == item.RevisionId)
					return revisionItemView;
			}
			// will fall back to the global in case current was not present
			return Revisions[0];
		}




		/// <summary>
		/// Event handler for a new project from the <see cref="RuleProjectManager"/> has been updated.
		/// (updated when the RendaFenervice is started or a new project is created)
		/// </summary>
		/// <param name="e">the <see cref="ProjectUpdatedEventArgs"/> for having the new project name</param>
		private void RuleProjectManagerCurrentProjectUpdated(ProjectUpdatedEventArgs e)
		{
			// Only project creation rebuilds the list; other update actions leave it unchanged.
			if (e.Action == ProjectUpdateAction.Loaded)
			{
				UpdateRevisionView();
			}
		}

		/// <summary>
		/// Triggers the revision view model to update its revision viewing mechanism.
		/// </summary>
		public void UpdateRevisionView()
			{
				// Runs before GlobalRevisions is read, so the list is rebuilt after the manager
				// has been given this project.
				Registry.RevisionManager.SetCurrentProject(Registry.RuleProjectManager.CurrentProject.ProjectDirectory, Registry.RuleProjectManager.CurrentProject.Name);
				// update the slider control
				_revisions.Clear();
				foreach (var item in Registry.RevisionManager.GlobalRevisions)
				{
					var packet = new RevisionItemView { Item = item, IsChecked = false };
					_revisions.Add(packet);
				}
				SelectedRevision = GetCurrent();
			}

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			var h = PropertyChanged;
			if (h != null)
				h(this, new PropertyChangedEventArgs(propertyName));
		}

		#region IProgress members

		public bool ShowCompileOption
		{
			get { return RuleService.IsPrecompileMode; }
		}

		public string InfoText
		{
			get { return _progressInfoText; }
			set
			{
				_progressInfoText = value;
				OnPropertyChanged("InfoText");
			}
		}

		public double PercentProgress
		{
			get { return _percentProgress; }
			set
			{
				_percentProgress = value;
				OnPropertyChanged("PercentProgress");
			}
		}

		public bool ShowProgress { get; set; }


		public void ReportProgress(int percentProgress)
		{
			ReportProgress(percentProgress, InfoText);
		}

		public void ReportProgress(int percentProgress, object userState)
		{
			// 100 or more hides the progress display and anything lower shows it. ShowProgress is
			// raised only when it flips, since its setter does not notify.
			if (percentProgress >= 100)
			{
				if (ShowProgress)
				{
					ShowProgress = false;
					OnPropertyChanged("ShowProgress");
				}
			}
			else
			{
				if (!ShowProgress)
				{
					ShowProgress = true;
					OnPropertyChanged("ShowProgress");
				}
			}

			PercentProgress = percentProgress;
			// userState may be null; the one-argument overload passes InfoText, which stays
			// null until first set.
			InfoText = userState == null ? null : userState.ToString();
		}

		public bool CancellationPending
		{
			// Cancellation is never requested through this sink.
			get { return false; }
		}
		#endregion
	}
}
