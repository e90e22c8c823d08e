/*
 * Shows modal dialogs by convention. A view model of the requested type is created through the
 * injected factory, a view type is found by rewriting the view model's assembly-qualified name,
 * and both are placed in a new DialogWindow owned by the application's main window. The view model
 * gets a reference to that window so it can close itself. The optional initializer runs before the
 * window is shown, the call blocks until the dialog closes, and the view model is returned so the
 * caller can read its result.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    public class DialogService : IDialogService
    {
        private readonly IViewModelFactory viewModelFactory;

        public DialogService(IViewModelFactory viewModelFactory)
        {
            this.viewModelFactory = viewModelFactory;
        }

        public TViewModel ShowDialog<TViewModel>(Action<TViewModel> viewModelInitializer = null)
            where TViewModel : DialogViewModel
        {
            TViewModel result;

            // Window and view are built first, so the initializer sees a view model already bound
            // to both.
            var dialogWindow = CreateDialogWindow(out result);

            // If the factory returns null, no window is shown and null is returned.
            if (result != null)
            {
                // Run initializer before showing dialog
                if (viewModelInitializer != null)
                {
                    viewModelInitializer(result);
                }

                dialogWindow.ShowDialog();
            }

            return result;
        }

        /// <summary>
        /// Creates the dialog content/view for the specified view model
        /// </summary>
        private object CreateDialogView<TViewModel>(out TViewModel viewModel) where TViewModel : DialogViewModel
        {
            viewModel = viewModelFactory.CreateViewModel<TViewModel>();
            return CreateViewInternal(viewModel);
        }

        private IDialogWindow CreateDialogWindow<TViewModel>(out TViewModel result) where TViewModel : DialogViewModel
        {
            var dialogContent = CreateDialogView(out result);
            var dialogWindow = new DialogWindow()
            {
                DataContext = result
            };

            dialogWindow.ConfigureContent(dialogContent);

            dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // CenterOwner depends on this owner, which is whatever Application.Current.MainWindow
            // is at the time of the call.
            dialogWindow.Owner = Application.Current.MainWindow;

            if (result != null)
            {
                result.DialogWindow = dialogWindow;
            }

            return dialogWindow;
        }

        /// <summary>
        /// Locates a view for the specified view model type, instantiates it, and makes the specified view model
        /// its data context.
        /// </summary>
        private object CreateViewInternal(DialogViewModel viewModel)
        {
            Type viewType;

            // Traced with a view model Devices.HydrostaticsViewModel: removing every "Model" gives
            // Devices.HydrostaticsView. Because Replace removes every occurrence, a namespace or
            // assembly name containing "Model" spoils this first attempt and the next candidates
            // are tried: "ViewModel," becomes "View," and ".ViewModel." becomes ".UserControls.",
            // then ".ViewModels." also becomes ".UserControls.".
            var viewModelName = viewModel.GetType().AssemblyQualifiedName;
            if (!string.IsNullOrEmpty(viewModelName))
            {
                var viewName = viewModelName.Replace("Model", string.Empty);
                viewType = Type.GetType(viewName);

                if (viewType == null)
                {
                    // Fall-back if view model class has ...ViewModel suffix:
                    // Devices.HydrostaticsViewModel should find Devices.HydrostaticsView
                    var viewName2 = viewModelName.Replace("ViewModel,", "View,");
                    viewName2 = viewName2.Replace(".ViewModel.", ".UserControls.");
                    viewType = Type.GetType(viewName2);

                    if (viewType == null)
                    {
                        // Fall-back for view models with ".ViewModels." in their namespaces, whose views
                        // are located in ".UserControls." instead.
                        var viewName3 = viewName2.Replace(".ViewModels.", ".UserControls.");
                        viewType = Type.GetType(viewName3);

                        if (viewType == null)
                        {
                            // The message names only the first candidate, even though three were
                            // tried.
                            throw new DialogServiceException(string.Format("Cannot locate view: {0}", viewName));
                        }
                    }
                }
            }
            else
            {
                // A view model type without an assembly-qualified name is returned as its own
                // content.
                return viewModel;
            }

            object view;
            try
            {
                // The view type needs a public parameterless constructor; an exception thrown
                // inside that constructor arrives as TargetInvocationException and is rewrapped,
                // while other exceptions propagate unchanged.
                view = Activator.CreateInstance(viewType);
                if (view is FrameworkElement)
                {
                    ((FrameworkElement)view).DataContext = viewModel;
                }
            }
            catch (TargetInvocationException ex)
            {
                throw new DialogServiceException(string.Format("Cannot create view: {0}", viewType), ex);
            }

            return view;
        }
    }
}
