/*
 * Shows one subclass-built dialog through the dock dialog service, either floating below a button
 * or docked to a side, and keeps it until the service reports a closed window with the same title.
 * The _dialog field doubles as the open flag. Each open subscribes OnWindowClosed, and
 * DisposeDialog undoes that subscription, disposes the control and clears the field.
 */
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Service;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container.Commands
{
    public abstract class OpenDialogCommand
    {
        private UserControl _dialog;
        private string _dialogTitle;
        private readonly string _dialogName;
        private readonly string _defaultDialogTitle;
        private readonly IDockDialogService _dockDialogService;

        protected OpenDialogCommand(string dialogTitle, string dialogName)
        {
            _dialogTitle = dialogTitle;
            _defaultDialogTitle = dialogTitle;
            _dialogName = dialogName;
            _dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
            if (_dockDialogService == null)
            {
                // Failing here means every later call can use the service without a null check.
                throw new NullReferenceException(nameof(IDockDialogService));
            }
        }

        public bool IsDialogOpen => _dialog != null;

        public void OpenDialog(FrameworkElement button = null)
        {
            if (IsDialogOpen)
            {
                _dockDialogService.CloseAll();
                // If closing raised a matching WindowClosed, _dialog is now null. With Control
                // held, the code goes on to reopen the dialog, so a plain click only closes it.
                if (Keyboard.Modifiers != ModifierKeys.Control || IsDialogOpen)
                {
                    return;
                }
            }

            try
            {
                _dialog = GetDialog();
            }
            catch (Exception e)
            {
                var message = $"Can't open '{_dialogTitle}'.\n{e.Message}";
                LogService.Error(message, e, true, false);
                MessageBox.Show(message, "Open dialogue");
                return;
            }

            _dockDialogService.WindowClosed += OnWindowClosed;

            if (button != null)
            {
                // The dialog's position is the button's bottom-left corner in main-window
                // coordinates, so it appears just under the button.
                var position =
                    button.TransformToAncestor(Application.Current.MainWindow)
                        .Transform(new Point(0, button.ActualHeight));

                // The title matters beyond display, because OnWindowClosed and CloseDialog find
                // the window by title.
                if (button.Name == "TrvBhdRun")
                    _dialogTitle = "Transverse Bulkhead Analyses";
                else
                    _dialogTitle = _defaultDialogTitle;

                if (!_dockDialogService.ShowFloating(_dialog, _dialogTitle, _dialogName, Size.Empty, position, false, true))
                {
                    // A failed show leaves nothing to close later, so the subscription made above
                    // is undone right away.
                    DisposeDialog();
                }
            }
            else
            {
                if (!_dockDialogService.ShowFloating(_dialog, _dialogTitle, _dialogName, Size.Empty, false, true))
                {
                    DisposeDialog();
                }
            }
        }

        private void OnWindowClosed(object sender, DockingWindowsEventArgs eventArgs)
        {
            // Matching is by title alone, so any closed window sharing the title clears this
            // dialog.
            if (eventArgs.Windows.Any(w => w.Title == _dialogTitle))
            {
                DisposeDialog();
            }
        }

        public void OpenDockedDialog(Side dockDirection)
        {
            if (IsDialogOpen)
            {
                return;
            }

            // Unlike OpenDialog, exceptions from GetDialog propagate here, before any subscription
            // is made.
            _dialog = GetDialog();

            _dockDialogService.WindowClosed += OnWindowClosed;

            if (!_dockDialogService.ShowDocked(_dialog, _dialogTitle, _dialogName, dockDirection))
            {
                DisposeDialog();
            }
        }

        public void CloseDialog()
        {
            _dockDialogService.Close(_dialogTitle);
        }

        private void DisposeDialog()
        {
            // Removing the handler first keeps later close events from reaching a dialog that is
            // already gone.
            _dockDialogService.WindowClosed -= OnWindowClosed;
            ((_dialog as IDisposable))?.Dispose();
            _dialog = null;
        }

        public object GetDataContext()
        {
            // Throws NullReferenceException when no dialog is open.
            return _dialog.DataContext;
        }

        protected abstract UserControl GetDialog();

    }
}
