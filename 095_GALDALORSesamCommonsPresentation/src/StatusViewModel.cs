using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.Sesam.Commons.PresentationCore;

/// <summary>
///     View model class for status panel.
/// </summary>
public class StatusViewModel : ToolViewModel
{
#region enums

private enum LocalizationKeys
{
Title
}

#endregion enums

#region fields

private readonly IWorkspaceService workspaceService;

#endregion fields

#region ctors

/// <summary>
///     Initializes a new instance of the <see cref="StatusViewModel" /> class.
/// </summary>
/// <param name="localizationService">The localization service.</param>
/// <param name="workspaceService">The workspace service.</param>
/// <param name="eventAggregator">The event aggregator.</param>
/// <param name="dispatcherService">The dispatcher service.</param>
public StatusViewModel(ILocalizationService localizationService, IWorkspaceService workspaceService,
					IEventAggregator eventAggregator, IDispatcherService dispatcherService)
	: base(localizationService)
{
	this.workspaceService = workspaceService;

	if (eventAggregator is not null)
	{
		eventAggregator.Subscribe<WorkspaceChangedMessage>(WorkspaceChanged);

		// Validation and detach messages are queued to the dispatcher. Workspace changes are
		// handled on the publishing thread.
		eventAggregator.Subscribe<ValidationErrorsChangedMessage>(m =>
		{
			dispatcherService.BeginInvoke(() =>
			{
				ValidationErrorsChanged(m);
			});
		});

		eventAggregator.Subscribe<WorkspaceObjectDetachingMessage>(m =>
		{
			dispatcherService.BeginInvoke(() =>
			{
				HandleWorkspaceObjectDetaching(m);
			});
		});
	}

	// Create the view.
	Title = this.GetLocalizedString(LocalizationKeys.Title);
	StatusItems = [];
	// The view wraps this exact collection, so StatusItems must be changed in place and never
	// replaced.
	StatusItemsView = new(StatusItems);
	GoToErrorCommand = new DelegateCommand(GotoError);
}
#endregion ctors

#region Properties

/// <summary>
///     Gets the go to error command.
/// </summary>
public ICommand GoToErrorCommand { get; private set; }

/// <summary>
///     Gets or sets the selected item.
/// </summary>
public StatusItem SelectedItem { get; set; }

/// <summary>
///     Gets or sets a value indicating whether to show errors and warnings for concepts only.
/// </summary>
public bool ShowErrorsAndWarningsForSelectedConcepts { get; set; }

/// <summary>
///     Gets the status items.
/// </summary>
public ObservableCollection<StatusItem> StatusItems { get; private set; }

/// <summary>
///     Gets the view of <see cref="StatusItems" />.
/// </summary>
public ListCollectionView StatusItemsView { get; set; }
#endregion Properties

#region methods

/// <summary>
///     Creates the context menu vm.
/// /// </summary>
/// <returns>The context menu.</returns>
protected virtual IEnumerable<MenuItemViewModel>? CreateContextMenuViewModel()
{
// Null means no context menu; subclasses may supply one.
return null;
}

/// <summary>
///     Goto error.
/// </summary>
private void GotoError()
{
if (SelectedItem is null)
	{
		return;
	}

	// Jumps to the error by selecting the item's concept, with this view model as the sender.
	this.workspaceService.SetSelectedConcepts(this, new[] { SelectedItem.Concept });
}

/// <summary>
///     Update.
/// </summary>
private void Update()
{
// 1. Get current workspace.
var ws = this.workspaceService.GetCurrentWorkspace();

	// 2. Get selected concepts.
	var concepts = this.workspaceService.GetSelectedConcepts().ToLookup(o => (ValidatableObject)o);

	// 3. Clear the items if there is no active workspace.
	if (ws is null)
	{
		StatusItems.Clear();

		return;
	}

	// 4. Iterate over all elements.
	StatusItems.Clear();

	// Every descendant must be a ValidatableObject and an IRelationalObject, or the casts throw.
	foreach (var obj in ws.GetDescendants(true))
	{
		var vo = (ValidatableObject)obj;

		// Changing this flag does not rebuild the list by itself; it takes effect on the next
		// Update.
		if (this.ShowErrorsAndWarningsForSelectedConcepts)
		{
			if (!concepts.Contains(vo))
			{
				continue;
			}
		}

		foreach (var test in vo.GetErrors())
		{
			foreach (var item in test)
			{
				// One status item per validation result, tagged with the key of its test.
				StatusItems.Add(new(item, (IRelationalObject)vo, test.Key));
			}
		}
	}
}

/// <summary>
///     Handles changes in the validation results.
/// </summary>
/// <param name="obj">The message object.</param>
private void ValidationErrorsChanged(ValidationErrorsChangedMessage obj)
{
// Reconciles by ValidationResult reference. Matching items stay, so their selection is kept. New
// results are added, and the items left over are removed. Example: old {a, b}, new {b, c} keeps b,
// adds c and removes a.
var items = StatusItems.Where(i => i.Source == obj.Source).ToList();

	// 1. Add new items
	foreach (var test in obj.Source.GetErrors())
	{
		foreach (var result in test)
		{
			var temp = result;
			var item = items.FirstOrDefault(i => i.ValidationResult == temp);

			if (item is not null)
			{
				items.Remove(item);
			}
			else
			{
				StatusItems.Add(new(result, (IRelationalObject)obj.Source, test.Key));
			}
		}
	}

	// 2. Remove obsolete items
	foreach (var item in items)
	{
		StatusItems.Remove(item);
	}
}

/// <summary>
///     Handles changes of the workspace.
/// </summary>
/// <param name="m">The message object.</param>
private void WorkspaceChanged(WorkspaceChangedMessage m)
{
switch (m.Action)
	{
		// Only Closed and Opened rebuild the list; other actions are ignored here.
		case WorkspaceChangeAction.Closed:
		case WorkspaceChangeAction.Opened:
			Update();
			break;
	}
}

private void HandleWorkspaceObjectDetaching(WorkspaceObjectMessage message)
{
// 1. Remove all status items that have the detached object or one of its descendants as source.
foreach (var workspaceObject in message.WorkspaceObject.GetDescendants(true))
	{
		// ToArray takes a snapshot, because the collection is modified inside the loop.
		foreach (var item in this.StatusItems.Where(si => si.Source == workspaceObject || si.Concept == workspaceObject).ToArray())
		{
			this.StatusItems.Remove(item);
		}
	}
}
#endregion methods
}
