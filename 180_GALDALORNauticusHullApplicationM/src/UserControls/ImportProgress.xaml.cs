/*
 * Modal window that runs a background import for whichever view model is its DataContext:
 * ImportFromClassicViewModel or ImportHmxViewModel. It subscribes to the view model's completion
 * events before starting the process. On either event it unsubscribes and sets DialogResult, which
 * closes the window and becomes the ShowDialog result the caller checks. If the process cannot
 * start, the window closes without starting anything.
 */
using System;
using System.Windows;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls {
	/// <summary>
	/// Interaction logic for ImportProgress.xaml
	/// </summary>
	public partial class ImportProgress : Window {

		public ImportProgress() {
			InitializeComponent();
		}

		private void Window_Activated(object sender, EventArgs e) {
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {

			// Only the first matching view model type is used. If DataContext is neither type, the
			// window stays open with nothing running.
			var vm = DataContext as ImportFromClassicViewModel;
			var hmxViewModel = DataContext as ImportHmxViewModel;
			if (vm != null) {
				txtInfo1.Text = "Import from Nauticus Hull ";
				if (vm.CanStartProcess()) {
					// Handlers are attached before StartProcess so a completion event raised right
					// after starting is not missed.
					vm.BackgroundTaskDoneOK += vm_BackgroundTaskDoneOK;
					vm.BackgroundTaskFailed += vm_BackgroundTaskFailed;
					vm.StartProcess();
				}
				else {
					Console.WriteLine("Could not start import process.");
					this.Close();
				}
			}
			else {
				if (hmxViewModel != null) {
					txtInfo1.Text = "Import hmx file ";
					if (hmxViewModel.CanStartProcess()) {
						hmxViewModel.BackgroundTaskDoneOk += vm_BackgroundTaskDoneOK;
						hmxViewModel.BackgroundTaskFailed += vm_BackgroundTaskFailed;
						hmxViewModel.StartProcess();
					}
					else {
						Console.WriteLine("Could not start import process.");
						this.Close();
					}
				}
			}
			
		}

		#region Event handling
		/// <summary>
		/// Unsubscribes from the view model before the dialog ends, so the shared view model no
		/// longer calls into a closed window.
		/// </summary>
		void vm_BackgroundTaskFailed(object sender, EventArgs e) {
			var vm = DataContext as ImportFromClassicViewModel;
			var hmxViewModel = DataContext as ImportHmxViewModel;
			if (vm != null) {
				vm.BackgroundTaskDoneOK -= vm_BackgroundTaskDoneOK;
				vm.BackgroundTaskFailed -= vm_BackgroundTaskFailed;
			}
			else {
				if (hmxViewModel != null) {
					hmxViewModel.BackgroundTaskDoneOk -= vm_BackgroundTaskDoneOK;
					hmxViewModel.BackgroundTaskFailed -= vm_BackgroundTaskFailed;
				}
			}
			// Setting DialogResult on a window shown with ShowDialog closes it and makes
			// ShowDialog return false.
			DialogResult = false;
		}

		void vm_BackgroundTaskDoneOK(object sender, EventArgs e) {
			var vm = DataContext as ImportFromClassicViewModel;
			var hmxViewModel = DataContext as ImportHmxViewModel;
			if (vm != null) {
				vm.BackgroundTaskDoneOK -= vm_BackgroundTaskDoneOK;
				vm.BackgroundTaskFailed -= vm_BackgroundTaskFailed;
			}
			else {
				if (hmxViewModel != null) {
					hmxViewModel.BackgroundTaskDoneOk -= vm_BackgroundTaskDoneOK;
					hmxViewModel.BackgroundTaskFailed -= vm_BackgroundTaskFailed;
				}
			}
			// Makes ShowDialog return true, which Import treats as success.
			DialogResult = true;
		}


		#endregion
	}
}
