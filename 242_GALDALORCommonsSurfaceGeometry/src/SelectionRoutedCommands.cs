/*
 * Defines WPF routed commands, with Alt keyboard shortcuts, that change which parts of a 3D model
 * are shown, and forwards them to a View3D view model. BindVisualizationCommands stores the view
 * control and view model in static fields and binds the commands on that control. The Execute
 * handlers call the stored view model, and the CanExecute handlers combine the control's
 * EnableRoutedCommands with a view-model condition such as SelectionAvailable or
 * IsVisibleModelActive. Because this state is static, binding must happen before the commands are
 * queried, and each later bind replaces the control and view model used by every handler.
 */
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.UserControls;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Selection related commands
    /// </summary>
    public static class SelectionRoutedCommands
    {
        /// <summary>
        /// Shared by every handler; both are set together by BindVisualizationCommands and stay
        /// null until it is called.
        /// </summary>
        private static View3DControl viewControl;
        private static View3D view3D;

        /// <summary>
        /// Show only selection command
        /// </summary>
        public static RoutedCommand ShowSelectionOnlyCommand = new RoutedCommand();

        /// <summary>
        /// Show all command
        /// </summary>
        public static RoutedCommand ShowAllCommand = new RoutedCommand();

        /// <summary>
        /// Show complement command
        /// </summary>
        public static RoutedCommand ShowComplementCommand = new RoutedCommand();

        /// <summary>
        /// Add selection to active model command
        /// </summary>
        public static RoutedCommand AddSelectionToVisibleModelCommand = new RoutedCommand();

        /// <summary>
        /// Remove selection from active model command
        /// </summary>
        public static RoutedCommand RemoveSelectionFromVisibleModelCommand = new RoutedCommand();

        /// <summary>
        /// Lets each CanExecute handler pass its view-model condition to CheckCanExecute as a
        /// lambda that is evaluated only when needed.
        /// </summary>
        delegate bool CheckCanExecuteMethod();

        /// <summary>
        /// Runs once before the class is first used, after the command fields are created, so the
        /// gestures are on the shared commands before any binding is made.
        /// </summary>
        static SelectionRoutedCommands()
        {
            ShowSelectionOnlyCommand.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Alt));

            ShowAllCommand.InputGestures.Add(new KeyGesture(Key.A, ModifierKeys.Alt));
            ShowComplementCommand.InputGestures.Add(new KeyGesture(Key.Q, ModifierKeys.Alt));
            // Add and remove are each given two gestures, the numeric keypad key and the main
            // keyboard plus or minus key, so either key works with Alt.
            AddSelectionToVisibleModelCommand.InputGestures.Add(new KeyGesture(Key.Add, ModifierKeys.Alt));
            AddSelectionToVisibleModelCommand.InputGestures.Add(new KeyGesture(Key.OemPlus, ModifierKeys.Alt));
            RemoveSelectionFromVisibleModelCommand.InputGestures.Add(new KeyGesture(Key.Subtract, ModifierKeys.Alt));
            RemoveSelectionFromVisibleModelCommand.InputGestures.Add(new KeyGesture(Key.OemMinus, ModifierKeys.Alt));
        }

        /// <summary>
        /// Register command with the view, enabling changes in the view to
        /// be passed into the view model.
        /// </summary>
        /// <param name="view">View with command bindings</param>
        /// <param name="viewModel">View model connected to this view</param>
        public static void BindVisualizationCommands(IUserControl view, View3D viewModel)
        {
            // The as cast stores null for a view that is not a View3DControl, and CheckCanExecute
            // then cannot enable anything; the view model is stored either way.
            SelectionRoutedCommands.viewControl = view as View3DControl;
            SelectionRoutedCommands.view3D = viewModel;

            if (viewControl != null)
            {
                viewControl.CommandBindings.Add(new CommandBinding(ShowSelectionOnlyCommand, ShowSelectionOnlyExecute, ShowSelectionOnlyCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(ShowAllCommand, ShowAllExecute, ShowAllCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(ShowComplementCommand, ShowComplementExecute, ShowComplementCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(AddSelectionToVisibleModelCommand, AddSelectionToVisibleModelExecute, AddSelectionToVisibleModelCanExecute));
                viewControl.CommandBindings.Add(new CommandBinding(RemoveSelectionFromVisibleModelCommand, RemoveSelectionFromVisibleModelExecute, RemoveSelectionFromVisibleModelCanExecute));
            }
        }

        /// <summary>
        /// When no control is stored, e.CanExecute keeps its default of false and the ribbon
        /// parameter is left unhandled. Unlike the camera commands, IsChecked is never set, so
        /// these act as plain buttons rather than toggles.
        /// </summary>
        private static void CheckCanExecute(CanExecuteRoutedEventArgs e, CheckCanExecuteMethod enable)
        {
            if (viewControl != null)
            {
                // The && short-circuits, so the view-model condition is evaluated only when the
                // control allows routed commands.
                e.CanExecute = viewControl.EnableRoutedCommands() && enable();
                ICheckableCommandParameter check = e.Parameter as ICheckableCommandParameter;
                if (check != null)
                {
                    check.Handled = true;
                }
            }
        }

        private static void ShowSelectionOnlyExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The null-conditional call makes execution a no-op until a view model has been bound.
            view3D?.ShowSelectionOnly();
        }

        private static void ShowSelectionOnlyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CheckCanExecute(e, () => { return view3D.SelectionAvailable; });
        }

        private static void ShowAllExecute(object sender, ExecutedRoutedEventArgs e)
        {
            view3D?.ShowAll();
        }

        /// <summary>
        /// Show all and show complement both require an active visible model; remove needs only a
        /// selection, while add needs both a selection and an active visible model.
        /// </summary>
        private static void ShowAllCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CheckCanExecute(e, () => { return view3D.IsVisibleModelActive; });
        }

        private static void ShowComplementExecute(object sender, ExecutedRoutedEventArgs e)
        {
            view3D?.ShowComplement();
        }

        private static void ShowComplementCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CheckCanExecute(e, () => { return view3D.IsVisibleModelActive; });
        }

        private static void AddSelectionToVisibleModelExecute(object sender, ExecutedRoutedEventArgs e)
        {
            view3D?.AddSelectionToVisibleModel();
        }

        private static void AddSelectionToVisibleModelCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CheckCanExecute(e, () => { return view3D.SelectionAvailable && view3D.IsVisibleModelActive; });
        }

        private static void RemoveSelectionFromVisibleModelExecute(object sender, ExecutedRoutedEventArgs e)
        {
            view3D?.RemoveSelectionFromVisibleModel();
        }

        private static void RemoveSelectionFromVisibleModelCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            CheckCanExecute(e, () => { return view3D.SelectionAvailable; });
        }
    }
}
