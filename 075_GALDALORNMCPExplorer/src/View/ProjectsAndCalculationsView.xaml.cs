/*
 * Hosts the project, function-tree, drawings and calculations panels and places them in a grid
 * according to three visibility flags on ProjectsAndCalculationsViewModel. On Loaded it sets up
 * SQLite vacuum warnings, may show the first-run configuration dialog, subscribes to view model
 * events and loads the view model once. Dragging a calculation onto another project's row stores
 * the calculation and the target in two fields and opens a context menu, and the move or copy
 * handler then consumes and clears them. Calculation-manager calls are forwarded to the
 * calculations panel's view model. EnterTool and BeforeLeave refresh or clear the status bar,
 * reload changed icons and save filters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using static GALDALOR.NMCP.Explorer.Services.Util;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.Explorer.View
{
	/// <summary>
	/// Interaction logic for ProjectsAndCalculationsView.xaml
	/// </summary>
	public partial class ProjectsAndCalculationsView : MVVMTool, ICalculationManager
	{
		/// <summary>
		/// Mirrors ShowPanelOptions.IsChecked; OpenShowPanelsPopup toggles both together and
		/// CloseShowPanelsPopup clears both.
		/// </summary>
		private bool _showPanelsPopupOpen;
		/// <summary>
		/// Set by the icon-changed event and cleared only by UpdateFunctionTree, so icon reloads
		/// wait until the next EnterTool.
		/// </summary>
		private bool _isIconChanged;
		
		/// <summary>
		/// Data from drag drop operation for adding a new calculation into another project
		/// </summary>
		private ICalculation _dropData;
		/// <summary>
		/// Target project paired with _dropData; DropCalculation sets both, and a move or copy
		/// handler clears both once it has used them.
		/// </summary>
		private ILightProjectProxy _dropProject;

		public ProjectsAndCalculationsView()
		{
			InitializeComponent();
			// Returning before Loaded is subscribed means an offline view skips all load work:
			// vacuum setup, view model Load and the calculation tag.
			if (OfflineService.IsOffline)
			{
				MessageBox.Show("Database does not exist or is inaccessible. \r\n\r\nPlease check your " +
				                "'Settings -> Database connection' and try again,\r\n" +
				                "or contact your system administrator if the problem persists.",
				                "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Stop);
				return;
			}

			Loaded += ProjectsAndCalculationsView_Loaded;
		}

		/// <summary>
		/// The first-run dialog runs before the view model's Load, so flags the user confirms there
		/// are already on the view model when loading starts.
		/// </summary>
		private async void ProjectsAndCalculationsView_Loaded(object sender, RoutedEventArgs e)
		{
			Util.CustomizedImages.IconChanged += CustomizedImages_IconChanged;

			if (ObjectContainer.CurrentMode == ConnectionMode.Sqlite)
			{
				// Limit comes from the machinery config key VacuumLimit and falls back to 300 when
				// it is absent.
				VacuumHandler.Singleton.VacuumLimit = ConfigurationHelper.GetAppSettingFromMachineryConfig<int>("VacuumLimit", 300);

				// A true warning shows the optimize hint in the explorer's warning text; false or
				// a reset clears it.
				VacuumHandler.Singleton.WarningEvent += (warn) => { ExplorerService.SetWarningText(warn ? "Optimize database to increase performance (double click here)" : string.Empty); };
				VacuumHandler.Singleton.ResetEvent += () => { ExplorerService.SetWarningText(string.Empty); };
			}

			if (ConfigurationDialogueViewModel.ShowConfigDialogOnStartUp && ConfigurationDialogueViewModel.FirstTimeRun)
			{
				// ShowDialog returns a nullable bool; null is treated like cancel, so only a
				// confirmed dialog copies the saved panel settings into the view model.
				if (new ConfigurationDialogueView { DataContext = new ConfigurationDialogueViewModel() }.ShowDialog() ?? false)
				{
					if (DataContext is ProjectsAndCalculationsViewModel tc)
					{
						tc.ShowProjectList = WorkflowManager.BL.Properties.Settings.Default.ShowProject;
						tc.ShowFunctionTree = WorkflowManager.BL.Properties.Settings.Default.ShowFunctionTree;
						tc.ShowDrawings = WorkflowManager.BL.Properties.Settings.Default.ShowDrawing;
					}
				}
			}

			if (DataContext is ProjectsAndCalculationsViewModel viewModel)
			{
				viewModel.AdjustPanelPositions += AdjustPositions;
				viewModel.UpdateStatusBarText += UpdateStatusBarText;
				if (viewModel.IsLoaded == false)
				{
					/// Checking model to see if it has been through Load before, if IsLoaded is false, 
					/// it proceeds with Load. Otherwise it skips (so it does not need to initialize 
					/// everything from the start, it can keep what was loaded earlier).
					await viewModel.Load();
				}
			}
			// Runs after Load has been awaited and passes this view, wrapped in a CalculationTag,
			// to ExplorerService.
			ExplorerService.SetCalculationTag(new CalculationTag(this));
		}

		private void CustomizedImages_IconChanged()
		{
			_isIconChanged = true;
		}

		public ICalculation CopyCalculation(ICalculation calc)
		{
			// Yields null when the calculations panel's DataContext is not a
			// CalculationsViewModel.
			return (CalculationsPanel.DataContext as CalculationsViewModel)?.CopyCalculation(calc);
		}

		/// <summary>
		/// Opens calculation in the calculations panel
		/// </summary>
		public void ActivateCalculation(ICalculation calc, bool isCalculationActivated = false)
		{
			var viewModel = CalculationsPanel.DataContext as CalculationsViewModel;
			// The three trailing arguments are passed as empty strings; nothing happens when the
			// panel has no CalculationsViewModel.
			viewModel?.ActivateCalculation(calc, isCalculationActivated, string.Empty, string.Empty, string.Empty);
		}

		private void CloseShowPanelsPopup(object sender, RoutedEventArgs e)
		{
			ShowPanelOptions.IsChecked = false;
			_showPanelsPopupOpen = false;
		}

		private void UpdateStatusBarText()
		{
			if (DataContext is ProjectsAndCalculationsViewModel viewModel && viewModel != null)
			{
				ExplorerService.SetStatusBarText(viewModel.ProjectsListedText);
			}
		}

		private void UpdateFunctionTree()
		{
			// Work happens only when an icon change was flagged; if the DataContext is not the
			// view model, the flag stays set and the reload is retried on the next EnterTool.
			if (_isIconChanged)
			{
				if (DataContext is ProjectsAndCalculationsViewModel viewModel && viewModel != null)
				{
					Services.Util.ReloadImages();
					viewModel.Functions?.RefreshFunctions();
					_isIconChanged = false;
				}
			}
		}

		private void OpenShowPanelsPopup(object sender, RoutedEventArgs e)
		{
			// Toggles the popup: a second click on the toggle closes it and resets both the flag
			// and the check state.
			if (_showPanelsPopupOpen)
			{
				_showPanelsPopupOpen = false;
				ShowPanelOptions.IsChecked = false;
			}
			else
			{
				ShowPanelOptions.IsChecked = true;
				_showPanelsPopupOpen = true;
			}
		}

		private void DockPanelSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			// Re-running the layout on resize keeps panel placement consistent with the current
			// flags.
			AdjustPositions();
		}

		/// <summary>
		/// Moving or copying an existing calculation into another project
		/// </summary>
		private void DropCalculation(object sender, DragEventArgs e)
		{
			// Hit-tests the pointer position to find the project row the calculation was dropped
			// on.
			var projectRow = GetDataGridRow(e);
			if (projectRow?.Item is ILightProjectProxy project)
			{
				// A drop on the current project is ignored, matching DragOverProjects, which shows
				// no drop effect there.
				if (DataContext is ProjectsAndCalculationsViewModel viewModel && viewModel != null && viewModel.CurrentProject != project)
				{
					_dropProject = project;
					_dropData = GetDragDropData(e);
					if (_dropData != null)
					{
						// Move or copy is chosen from this menu; the stored fields keep the drop
						// until MoveCalculationToProject or CopyCalculationToProject consumes it.
						var menu = TryFindResource("ProjectsDropContextMenu") as ContextMenu;
						if (menu != null)
						{
							menu.IsOpen = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the Copy effect only over a row of a project other than the current one; every
		/// other position gets None.
		/// </summary>
		private void DragOverProjects(object sender, DragEventArgs e)
		{
			var projectRow = GetDataGridRow(e);
			if (projectRow?.Item is ILightProjectProxy project)
			{
				var viewModel = DataContext as ProjectsAndCalculationsViewModel;
				if (project != viewModel?.CurrentProject)
				{
					e.Effects = DragDropEffects.Copy;
				}
				else
				{
					e.Effects = DragDropEffects.None;
				}
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}
			// Marking the event handled keeps default drag handling from overriding the chosen
			// effect.
			e.Handled = true;
		}

		private void MoveCalculationToProject(object sender, RoutedEventArgs e)
		{
			if (_dropData != null && _dropProject != null)
			{
				if (DataContext is ProjectsAndCalculationsViewModel viewModel && viewModel != null)
				{
					// The third argument true requests a move; clearing the fields afterwards
					// keeps a later menu click from reusing this drop.
					viewModel.MoveCalculationToProject(_dropData, _dropProject, true);
					_dropData = null;
					_dropProject = null;
				}
			}
		}

		private void CopyCalculationToProject(object sender, RoutedEventArgs e)
		{
			if (_dropData != null && _dropProject != null)
			{
				if (DataContext is ProjectsAndCalculationsViewModel viewModel && viewModel != null)
				{
					// Same call as the move handler but with false, which requests a copy.
					viewModel.MoveCalculationToProject(_dropData, _dropProject, false);
					_dropData = null;
					_dropProject = null;
				}
			}
		}

		private DataGridRow GetDataGridRow(DragEventArgs e)
		{
			// Position is taken relative to ProjectList; the hit test returns the deepest visual
			// under it, such as text inside a cell, so the code walks up to the enclosing row.
			var point = e.GetPosition(ProjectList);

			var hitTestResult = VisualTreeHelper.HitTest(ProjectList, point);
			if (hitTestResult == null)
			{
				return null;
			}
			return FindVisualParent<DataGridRow>(hitTestResult.VisualHit);
		}
		private ICalculation GetDragDropData(DragEventArgs e)
		{
			//Get the DataFormats of the dropped data
			var formats = e.Data.GetFormats();
			// Only the first reported format is inspected; with no formats, the drop carries no
			// calculation.
			if (formats == null || formats.Length == 0)
			{
				return null;
			}

			//Check if the data is a calculation
			var data = e.Data.GetData(formats[0]) as ICalculation;
			if (data != null)
			{
				return data;
			}
			return null;
		}

		/// <summary>
		/// Grid has rows 0 to 4 and columns 0 to 2; the eight branches cover every combination of
		/// the three flags, and panels whose flag is off are not repositioned.
		/// </summary>
		private void AdjustPositions()
		{
			if (!(DataContext is ProjectsAndCalculationsViewModel viewModel))
			{
				return;
			}

			var top = viewModel.ShowProjectList;
			var left = viewModel.ShowFunctionTree;
			var right = viewModel.ShowDrawings;

			// With all panels shown, the top panel spans columns 0 to 2 in row 0 and the left
			// panel takes column 0, rows 2 to 4. The right panel sits at row 2, column 2 and the
			// bottom panel at row 4, column 2.
			if (top && left && right)
			{
				Grid.SetRow(TopPanel, 0);
				Grid.SetColumn(TopPanel, 0);
				Grid.SetColumnSpan(TopPanel, 3);

				Grid.SetRow(LeftPanel, 2);
				Grid.SetColumn(LeftPanel, 0);
				Grid.SetRowSpan(LeftPanel, 3);

				Grid.SetRow(RightPanel, 2);
				Grid.SetColumn(RightPanel, 2);

				Grid.SetRow(BottomPanel, 4);
				Grid.SetColumn(BottomPanel, 2);

				TopHorizontalSplitter.Visibility = Visibility.Visible;
				MiddleVerticalSplitter.Visibility = Visibility.Visible;
				RightHorizontalSplitter.Visibility = Visibility.Visible;
			}
			else if (top && left && !right)
			{
				Grid.SetRow(TopPanel, 0);
				Grid.SetColumn(TopPanel, 0);
				Grid.SetColumnSpan(TopPanel, 3);

				Grid.SetRow(LeftPanel, 2);
				Grid.SetColumn(LeftPanel, 0);
				Grid.SetRowSpan(LeftPanel, 3);

				Grid.SetRow(BottomPanel, 2);
				Grid.SetColumn(BottomPanel, 2);
				Grid.SetRowSpan(BottomPanel, 3);

				TopHorizontalSplitter.Visibility = Visibility.Visible;
				MiddleVerticalSplitter.Visibility = Visibility.Visible;
				RightHorizontalSplitter.Visibility = Visibility.Collapsed;
			}
			else if (top && !left && right)
			{
				Grid.SetRow(TopPanel, 0);
				Grid.SetColumn(TopPanel, 0);
				Grid.SetColumnSpan(TopPanel, 3);

				Grid.SetRow(RightPanel, 2);
				Grid.SetColumn(RightPanel, 0);
				Grid.SetColumnSpan(RightPanel, 3);

				Grid.SetRow(BottomPanel, 4);
				Grid.SetColumn(BottomPanel, 0);
				Grid.SetColumnSpan(BottomPanel, 3);

				TopHorizontalSplitter.Visibility = Visibility.Visible;
				MiddleVerticalSplitter.Visibility = Visibility.Collapsed;
				RightHorizontalSplitter.Visibility = Visibility.Visible;
			}
			else if (top && !left && !right)
			{
				Grid.SetRow(TopPanel, 0);
				Grid.SetColumn(TopPanel, 0);
				Grid.SetColumnSpan(TopPanel, 3);

				Grid.SetRow(BottomPanel, 2);
				Grid.SetColumn(BottomPanel, 0);
				Grid.SetColumnSpan(BottomPanel, 3);
				Grid.SetRowSpan(BottomPanel, 3);

				TopHorizontalSplitter.Visibility = Visibility.Visible;
				MiddleVerticalSplitter.Visibility = Visibility.Collapsed;
				RightHorizontalSplitter.Visibility = Visibility.Collapsed;
			}
			else if (!top && left && right)
			{
				// Without the top panel, the left panel spans all five rows, the right panel takes
				// row 0 of column 2 and the bottom panel fills rows 2 to 4 below it.
				Grid.SetRow(LeftPanel, 0);
				Grid.SetColumn(LeftPanel, 0);
				Grid.SetRowSpan(LeftPanel, 5);

				Grid.SetRow(RightPanel, 0);
				Grid.SetColumn(RightPanel, 2);
				Grid.SetRowSpan(RightPanel, 1);

				Grid.SetRow(BottomPanel, 2);
				Grid.SetColumn(BottomPanel, 2);
				Grid.SetRowSpan(BottomPanel, 3);

				TopHorizontalSplitter.Visibility = Visibility.Collapsed;
				MiddleVerticalSplitter.Visibility = Visibility.Visible;
				RightHorizontalSplitter.Visibility = Visibility.Visible;
			}
			else if (!top && left && !right)
			{
				Grid.SetRow(LeftPanel, 0);
				Grid.SetColumn(LeftPanel, 0);
				Grid.SetRowSpan(LeftPanel, 5);

				Grid.SetRow(BottomPanel, 0);
				Grid.SetColumn(BottomPanel, 2);
				Grid.SetRowSpan(BottomPanel, 5);

				TopHorizontalSplitter.Visibility = Visibility.Collapsed;
				MiddleVerticalSplitter.Visibility = Visibility.Visible;
				RightHorizontalSplitter.Visibility = Visibility.Collapsed;
			}
			else if (!top && !left && right)
			{
				Grid.SetRow(RightPanel, 0);
				Grid.SetColumn(RightPanel, 0);
				Grid.SetRowSpan(RightPanel, 1);
				Grid.SetColumnSpan(RightPanel, 3);

				Grid.SetRow(BottomPanel, 2);
				Grid.SetColumn(BottomPanel, 0);
				Grid.SetRowSpan(BottomPanel, 3);
				Grid.SetColumnSpan(BottomPanel, 3);

				TopHorizontalSplitter.Visibility = Visibility.Collapsed;
				MiddleVerticalSplitter.Visibility = Visibility.Collapsed;
				RightHorizontalSplitter.Visibility = Visibility.Visible;
			}
			else if (!top && !left && !right)
			{
				// With every optional panel off, the bottom panel fills the whole grid and all
				// splitters collapse.
				Grid.SetRow(BottomPanel, 0);
				Grid.SetRowSpan(BottomPanel, 5);

				Grid.SetColumn(BottomPanel, 0);
				Grid.SetColumnSpan(BottomPanel, 3);

				TopHorizontalSplitter.Visibility = Visibility.Collapsed;
				MiddleVerticalSplitter.Visibility = Visibility.Collapsed;
				RightHorizontalSplitter.Visibility = Visibility.Collapsed;
			}
		}

		public override void EnterTool()
		{
			// Hiding the view during the refresh avoids showing intermediate states; the arrow
			// cursor is forced meanwhile and the previous override is restored before the base
			// call.
			Visibility = Visibility.Hidden;
			var oldcursor = Mouse.OverrideCursor;
			Mouse.OverrideCursor = Cursors.Arrow;
			UpdateStatusBarText();
			UpdateFunctionTree();
			Visibility = Visibility.Visible;
			Mouse.OverrideCursor = oldcursor;

			base.EnterTool();
		} 

		public override bool BeforeLeave()
		{
			// Clears the status bar and saves filters and the recent project before leaving; the
			// base result decides whether leaving proceeds.
			ExplorerService.SetStatusBarText(string.Empty);
			(DataContext as ProjectsAndCalculationsViewModel)?.SaveFiltersAndRecentProject();
			return base.BeforeLeave();
		}



		/// <summary>
		/// Starts at the child itself and walks up the visual tree, returning the first T found, or
		/// null if the root is reached first.
		/// </summary>
		private T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
		{
			for (; child != null; child = VisualTreeHelper.GetParent(child))
			{
				var parent = child as T;
				if (parent != null)
				{
					return parent;
				}
			}
			return null;
		}
    }
}
