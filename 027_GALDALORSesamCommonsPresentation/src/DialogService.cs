/*
 * Shows dialogs by pairing a view model with a view found by naming convention, hosted in a
 * DialogWindow. ShowDialog asks the factory for the view model, builds the view with the view
 * model as its DataContext, and wraps it in a window centred on the main window. It then lets the
 * caller initialize the view model and shows the window. The view model receives a reference to
 * its window so it can act on it later.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using GALDALOR.Sesam.Commons.PresentationCore.Dialogs;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DialogService : IDialogService
    {
        #region Private Fields

        private readonly IViewModelFactory viewModelFactory;

        #endregion Private Fields

        #region Public Constructors

        public DialogService(IViewModelFactory viewModelFactory)
        {
            this.viewModelFactory = viewModelFactory;
        }

        #endregion Public Constructors

        #region Public Methods

        public TViewModel ShowDialog<TViewModel>(Action<TViewModel> viewModelInitializer = null, bool modal = true) where TViewModel :
            DialogViewModel
        {
            TViewModel viewModel;
            // The window is fully built, view included, before the initializer runs, so view
            // constructors see a view model that is not yet initialized.
            var dialogWindow = CreateDialogWindow(out viewModel);

            if (viewModel != null)
            {
                // Call the initializer if provided
                if (viewModelInitializer != null)
                {
                    viewModelInitializer(viewModel);
                }

                // A modal dialog blocks until it is closed, so the returned view model then holds
                // the user's input; a modeless one returns at once.
                if (modal)
                {
                    dialogWindow.ShowDialog();
                }
                else
                {
                    dialogWindow.Show();
                }
            }

            return viewModel;
        }

        #endregion Public Methods

        #region Private Methods

        private object CreateDialogView<TViewModel>(out TViewModel viewModel) where TViewModel : DialogViewModel
        {
            viewModel = viewModelFactory.CreateViewModel<TViewModel>();
            return CreateViewInternal(viewModel);
        }

        private IDialogWindow CreateDialogWindow<TViewModel>(out TViewModel result) where TViewModel : DialogViewModel
        {
            var view = CreateDialogView<TViewModel>(out result);
            var dialogWindow = new DialogWindow
            {
                DataContext = result
            };
            dialogWindow.ConfigureContent(view);
            dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Needs a running WPF Application; its main window becomes the owner that CenterOwner
            // positions against.
            dialogWindow.Owner = Application.Current.MainWindow;

            if (result != null)
            {
                result.DialogWindow = dialogWindow;
            }

            return dialogWindow;
        }

        private object CreateViewInternal(ViewModelBase viewModel)
        {
            if (!string.IsNullOrEmpty(viewModel.GetType().AssemblyQualifiedName))
            {
                var viewModelType = viewModel.GetType();

                // Construct the View
                var viewTypeName = viewModelType.Name.Replace("Model", string.Empty);
                // The view name is the view model's type name with every "Model" removed, e.g.
                // AboutViewModel gives AboutView; only the view model's own assembly is searched,
                // matching the simple name in any namespace and taking the first hit.
                var viewType = viewModelType.Assembly.GetTypes().FirstOrDefault(x => x.Name == viewTypeName);
                if (viewType == null)
                {
                    throw new DialogServiceException(string.Format("Cannot locate view: {0}", viewTypeName));
                }

                object view;
                try
                {
                    view = Activator.CreateInstance(viewType);

                    var frameworkElement = view as FrameworkElement;
                    if (frameworkElement != null)
                    {
                        frameworkElement.DataContext = viewModel;
                    }
                }
                catch (TargetInvocationException targetInvocationException)
                {
                    // Only exceptions thrown inside the view's constructor are wrapped here;
                    // others, such as a missing parameterless constructor, propagate unchanged.
                    throw new DialogServiceException(string.Format("Cannot create view: {0}", viewType), targetInvocationException);
                }

                return view;
            }

            return viewModel;
        }

        #endregion Private Methods
    }
}
