/*
 * Opens dialogs for DialogViewModel types. ShowDialog gets a window from CreateDialogWindow, which
 * builds the view model through the injected IViewModelFactory and finds its view by reflection.
 * It then wraps that view in a DialogWindow centred on the application's main window. The view
 * model is also the window's DataContext, and it gets a reference back to the window. The caller's
 * initializer runs before the window is shown, and the same view model instance is returned.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;

    using GALDALOR.Sesam.Commons.PresentationCore.Dialogs;

    [SuppressMessage("Microsoft.Design", "CA1604:DoNotDefaultEventParametersToNull", Justification = "The parameter is optional, so no need to throw ArgumentNullException.")]
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Builds every dialog view model, so view models get their constructor arguments from
        /// whatever this factory supplies.
        /// </summary>
        private readonly IViewModelFactory viewModelFactory;

        public DialogService(IViewModelFactory viewModelFactory)
        {
            this.viewModelFactory = viewModelFactory;
        }

        #region Implementation
        public TViewModel ShowDialog<TViewModel>(Action<TViewModel> viewModelInitializer = null, bool modal = true)
            where TViewModel : DialogViewModel
        {
            TViewModel viewModel;
            var result = CreateDialogWindow(out viewModel);

            if (viewModel != null)
            {
                // Initialize the view model first.
                if (viewModelInitializer != null)
                {
                    // The window and view already exist at this point, but nothing has been
                    // displayed yet, so values set here are in place before the dialog appears.
                    viewModelInitializer(viewModel);
                }

                // Show the dialog.
                if (modal)
                {
                    result.ShowDialog();
                }
                else
                {
                    result.Show();
                }
            }

            return viewModel;
        }

        private object CreateDialogView<TViewModel>(out TViewModel viewModel)
            where TViewModel : DialogViewModel
        {
            viewModel = this.viewModelFactory.CreateViewModel<TViewModel>();

            return this.CreateViewInternal(viewModel);
        }

        private IDialogWindow CreateDialogWindow<TViewModel>(out TViewModel result)
            where TViewModel : DialogViewModel
        {
            var view = CreateDialogView(out result);

            // The view model is the window's DataContext as well as the view's, so bindings on the
            // window frame resolve against it too.
            var window = new DialogWindow { DataContext = result };
            window.ConfigureContent(view);
            // CenterOwner positions the dialog relative to Owner, so it opens centred over
            // Application.Current.MainWindow.
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.Owner = Application.Current.MainWindow;

            if (result != null)
            {
                result.DialogWindow = window;
            }

            return window;
        }

        private object CreateViewInternal(ViewModelBase viewModel)
        {
            // The view type name is derived from the view model's assembly-qualified name, so the
            // view must live beside the view model under a matching name.
            var viewFullName = viewModel.GetType().AssemblyQualifiedName;

            if (!string.IsNullOrEmpty(viewFullName))
            {
                // Every occurrence of "Model" is removed, including in the namespace and assembly
                // part, e.g. "App.ViewModels.EditViewModel, App" becomes "App.Views.EditView,
                // App".
                var viewTypeName = viewFullName.Replace("Model", String.Empty);
                var viewType = Type.GetType(viewTypeName);

                // Type.GetType returns null rather than throwing when the derived name cannot be
                // resolved.
                if (viewType == null)
                {
                    throw new DialogServiceException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Cannot locate view: {0}", 
                            new object[] { viewTypeName }),
                        null);
                }

                object view;

                try
                {
                    // Needs a public parameterless constructor; exceptions thrown inside that
                    // constructor arrive wrapped in TargetInvocationException and are rewrapped
                    // below, while other failures propagate unchanged.
                    view = Activator.CreateInstance(viewType);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    throw new DialogServiceException(
                        string.Format(CultureInfo.InvariantCulture,
                            "Cannot create view: {0}",
                            new object[] { viewType }), 
                            ex);
                }

                // A view that is not a FrameworkElement is returned without a DataContext.
                if (view is FrameworkElement)
                {
                    ((FrameworkElement)view).DataContext = viewModel;
                }

                return view;
            }

            // With no usable type name, the view model itself becomes the window content.
            return viewModel;
        }
        #endregion
    }
}
