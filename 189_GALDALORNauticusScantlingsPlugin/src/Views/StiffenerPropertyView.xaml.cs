/*
 * Code-behind for a WPF panel that shows and edits the properties of the selected stiffeners. It
 * builds its own view model as the DataContext and resolves a dock dialog service and an event
 * aggregator from the global service container. Buttons open a modal position editor and a
 * floating PSM positions dialog, while the mouse handlers relay wheel scrolling, resize previews
 * and select connections. The floating dialog's state (_dialogPSMOpen, _dialogPsmPos) is shared by
 * the open, close and unload handlers. A Ctrl+Shift+Alt click opens a diagnostic window that can
 * clear user overrides or rebuild spans and connections for a group of linked stiffeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for StiffenerPropertyView.xaml.
    /// </summary>
    public partial class StiffenerPropertyView : UserControl, IUserControl
    {
        private readonly StiffenerPropertyViewModel _viewModel;
        private readonly IDockDialogService _dockDialogService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Holds the result of ShowFloating and gates both the closing call in ClosePSMPosOpen and
        /// the span refresh in DlgPSM_OnClose.
        /// </summary>
        private bool _dialogPSMOpen = false;
        /// <summary>
        /// The dialog is kept from opening until unload so that its Unloaded and OnClose handlers
        /// can be detached later.
        /// </summary>
        private Nauticus.CrossSection.Plugin.UserControls.StiffenerPSMPositions _dialogPsmPos;
        private StiffenerPSMPositionsViewModel _editPsmPosViewModel;

        public StiffenerPropertyView()
        {
            InitializeComponent();
            _viewModel = new StiffenerPropertyViewModel();
            DataContext = _viewModel;

            // Services are resolved once, after InitializeComponent, and reused by the handlers.
            _dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        }
        /// <summary>
        /// Closes the floating dialog by its title, which must match the title passed to
        /// ShowFloating. DlgPSM_OnClose is called while the flag is still true so spans and
        /// connections refresh, and clearing the flag afterwards makes later calls do nothing.
        /// </summary>
        private void ClosePSMPosOpen()
        {
            if (_dialogPSMOpen)
            {
                _dockDialogService.Close("PSM Positions");
                DlgPSM_OnClose();
            }
            _dialogPSMOpen = false;
        }
        /// <summary>
        /// Opens a modal editor for the selected stiffener, offset from the mouse by the button's
        /// size. Only a true dialog result applies the edited position, so Cancel or closing the
        /// window leaves the stiffener unchanged.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is StiffenerPropertyViewModel viewModel))
            {
                return;
            }

            if (!(sender is Button button))
            {
                return;
            }

            var model = new EditStiffenerPositionViewModel(viewModel.GetSelectedStiffener());

            var view = new EditStiffenerPositionView
            {
                DataContext = model,
            };
            // The editor's view model validates its input against the dialog's own node text box.
            model.ValidationTextBox = view.NodeTextBox;
            view.Owner = Application.Current.MainWindow;
            view.OffsetToMousePositionX = button.ActualWidth;
            view.OffsetToMousePositionY = button.ActualHeight;
            view.Background = Application.Current?.MainWindow?.Background;
            var result = view.ShowDialog();

            if (result == true)
            {
                viewModel.UpdatePosition(model);
            }

            // Must always clean up the Node Mark.
            var oNode = model.GetOriginalNodeReferenced();
            if (oNode != null)
            {
                _eventAggregator.Publish(new NodeMarkModeChanged()
                {
                    Node = oNode,
                    Mode = NodeMarkMode.Unmark
                });
            }
        }

        /// <summary>
        /// Explicit interface member that exposes the FrameworkElement Tag through IUserControl.
        /// </summary>
        object IUserControl.Tag => base.Tag;
        /// <summary>
        /// Callback handed to the PSM positions view model. It runs the rule span calculation only
        /// when its command can execute and then reads the three rule values, so it returns the
        /// current values when the command is unavailable.
        /// </summary>
        private void CalculateSpansFunc(out double span, out double span2ndAft, out double span2ndFwd)
        {
            if (_viewModel.SpanEntries.RuleSpanCalculator.Calculate.CanExecute(null))
            {
                _viewModel.SpanEntries.RuleSpanCalculator.Calculate.Execute(null);
            }

            span = _viewModel.SpanEntries.Span.RuleValue;
            span2ndAft = _viewModel.SpanEntries.Span2ndAft.RuleValue;
            span2ndFwd = _viewModel.SpanEntries.Span2ndFwd.RuleValue;
        }
        /// <summary>
        /// Returns silently if there is no view model, no main window or no Button sender. Each
        /// click builds a new view model and dialog and overwrites the fields.
        /// </summary>
        private void ButtonPsmPositions_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is StiffenerPropertyViewModel viewModel))
                return;
            if (Application.Current.MainWindow == null)
                return;
            if (!(sender is Button button))
                return;

            _editPsmPosViewModel =
                new StiffenerPSMPositionsViewModel(viewModel.SelectedStiffeners, CalculateSpansFunc);
            _dialogPsmPos = new StiffenerPSMPositions { DataContext = _editPsmPosViewModel };

            // Size.Empty leaves the size to the service, and the offsets place the dialog near the
            // centre; for example, a 1600x900 main window gives the point (500, 250).
            _dialogPSMOpen = _dockDialogService.ShowFloating(
                _dialogPsmPos,
                "PSM Positions",
                Size.Empty,
                new Point(Application.Current.MainWindow.ActualWidth / 2 - 300,
                    Application.Current.MainWindow.ActualHeight / 2 - 200));

            // These handlers are attached after the dialog is shown and are removed again in
            // DlgPSM_Unloaded.
            _dialogPsmPos.Unloaded += DlgPSM_Unloaded;
            _dialogPsmPos.OnClose += DlgPSM_OnClose;
        }

        private void DlgPSM_OnClose()
        {
            if (_dialogPSMOpen)
            {
                _viewModel.UpdateSpansAndConnections();
            }
        }

        /// <summary>
        /// Runs when the dialog unloads and also when this view unloads. It refreshes the PSM
        /// description, closes the dialog if it is still open and detaches the handlers, and
        /// removing a handler that is not attached does nothing.
        /// </summary>
        private void DlgPSM_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is StiffenerPropertyViewModel viewModel)
            {
                viewModel.RaiseDescriptionPSMPositionsChanged();
            }

            this.ClosePSMPosOpen();
            if (_dialogPsmPos != null)
            {
                _dialogPsmPos.Unloaded -= DlgPSM_Unloaded;
                _dialogPsmPos.OnClose -= DlgPSM_OnClose;
            }
        }
        /// <summary>
        /// Reuses the dialog cleanup so that a floating PSM dialog does not outlive this view.
        /// </summary>
        private void StiffenerPropertyView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            DlgPSM_Unloaded(sender, e);
        }
        /// <summary>
        /// Wheel events whose visual has no PresentationSource still scroll. The integer delta/5
        /// turns a 120 notch into 24 units, so scrolling forward moves the offset up by 24 and
        /// scrolling back moves it down by 24.
        /// </summary>
        private void Relay_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.OriginalSource is Visual visual)
            {
                var src = PresentationSource.FromVisual(visual);
                if (src != null &&
                    src != PresentationSource.FromVisual(scroller))
                {
                    // Ignore all mousewheels except those that has the stiffenerpropertyview-usercontrol as source.
                    return;
                }
            }

            scroller.ScrollToVerticalOffset(scroller.VerticalOffset - (e.Delta / 5));
            e.Handled = true;
        }

        /// <summary>
        /// A double-click on a grid bound to a StiffenerConnectionPreview is handled here. Any
        /// other sender falls through to the modifier check below.
        /// </summary>
        private void ConnectionPreview_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var model = (sender as Grid)?.DataContext as StiffenerConnectionPreview;
                if (model != null)
                {
                    if (model.Connection.ParentStiffener != null)
                    {
                        SelectStiffenerConnection(model.Connection); // Don't open if it has no parent.
                    }
                    return;
                }
            }

            // A click with Ctrl+Shift+Alt held shows details of the first connection's master
            // concept. If Connections is empty, First throws, the outer catch absorbs it and no
            // window appears.
            if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt))
            {
                try
                {
                    var conn = _viewModel?.Connections.First()?.MasterStiffenerConnectionConcept;
                    if (conn == null)
                        return;

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Parent stiffener: ");
                    sb.AppendLine("\tName: " + conn.ParentStiffener.Name);
                    sb.AppendLine("\tId: " + conn.ParentStiffener.Id.ToString());
                    sb.AppendLine("\tIdNo: " + conn.ParentStiffener.IdNo.ToString());
                    sb.AppendLine("\tScriptableName: " + conn.ParentStiffener.ScriptableName);
                    sb.AppendLine("\tDirection: " + conn.GetStiffenerDirection().ToString());

                    sb.AppendLine("\nConnection: ");
                    sb.AppendLine("\tName: " + conn.Name);
                    sb.AppendLine("\tId: " + conn.Id.ToString());
                    sb.AppendLine("\tScriptableName: " + conn.ScriptableName);
                    sb.AppendLine("\tUserOverrides: ");
                    foreach (var item in conn.UserOverrides)
                        sb.AppendLine($"\t\t{item.Key} = {item.Value} ");

                    var master = conn.MasterConnectionForWebStiff;
                    if (master != null)
                    {
                        sb.AppendLine("\n\nMaster connection: ");
                        // The inner try writes any read error for the master connection into the
                        // text as "Corrupted", so the rest of the window still shows.
                        try
                        {
                            sb.AppendLine("\tName: " + master.Name);
                            sb.AppendLine("\tId: " + master.Id.ToString());
                            sb.AppendLine("\tScriptableName: " + master.ScriptableName);
                            sb.AppendLine("\tUserOverrides: ");
                            foreach (var item in master.UserOverrides)
                                sb.AppendLine($"\t\t{item.Key} = {item.Value} ");
                        }
                        catch (Exception ex)
                        {
                            sb.AppendLine("\tCorrupted: " + ex.Message);
                        }
                    }

                    // A non-modal window with no owner, sized to its text and buttons.
                    var win = new Window() { SizeToContent = SizeToContent.WidthAndHeight };
                    var btn = new System.Windows.Controls.Button() { Content = "Clear all user overrides." };
                    // Only a click on the button clears the overrides.
                    btn.Click += (c, r) =>
                    {
                        conn.UserOverrides.Clear();
                        master?.UserOverrides.Clear();
                        // Selecting the connection again after clearing its overrides.
                        SelectStiffenerConnection(conn);
                        win.Close();
                    };

                    var btn2 = new System.Windows.Controls.Button() { Content = "Regenerate spans and connections" };
                    btn2.Click += (c, s) =>
                    {
                        var stiffs = new List<Stiffener>();
                        // The recursion budget is shared through ref across all the recursive
                        // calls, which caps the walk at 1000 calls.
                        int maxIterations = 1000;
                        PopulateRelatedStiffeners(conn.ParentStiffener, stiffs, ref maxIterations);

                        // Every collected stiffener loses its spans and connections before the
                        // spans are rebuilt for the whole set.
                        ClearAllConnectionsAndSpans(stiffs);
                        StiffenerSpansCreator.CreateSpansWithInitializationScope(stiffs, true, true, null);
                        win.Close();
                    };

                    var sp = new StackPanel() { Margin = new Thickness(5) };
                    sp.Children.Add(new TextBlock() { TextWrapping = TextWrapping.Wrap, Text = sb.ToString() });
                    sp.Children.Add(btn);
                    sp.Children.Add(btn2);
                    win.Content = sp;
                    win.Show();

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Depth-first collection of linked stiffeners: each connection's parent and web stiffener,
        /// plus the parents at the start of the first span and the end of the last span. The
        /// Contains checks stop revisits. Each call spends one unit of budget first, so with a
        /// budget of 1 the first call adds its stiffener and the next call returns at -1.
        /// </summary>
        private static void PopulateRelatedStiffeners(Stiffener addStiffener, List<Stiffener> stiffeners, ref int maxReqursive)
        {
            if ((--maxReqursive) < 0)
                return; // To prevent infinite loops, if material in model has bug, or is corrupted.

            if ((!stiffeners.Contains(addStiffener)))
            {
                stiffeners.Add(addStiffener);
                foreach (var conn in addStiffener.StiffenerConnectionConcepts)
                {
                    if (conn.ParentStiffener != null)
                    {
                        if ((!stiffeners.Contains(conn.ParentStiffener)))
                        {
                            PopulateRelatedStiffeners(conn.ParentStiffener, stiffeners, ref maxReqursive);
                        }
                    }
                    if (conn.WebStiffener.HasValue)
                    {
                        if ((!stiffeners.Contains(conn.WebStiffener.Value)))
                        {
                            PopulateRelatedStiffeners(conn.WebStiffener.Value, stiffeners, ref maxReqursive);
                        }
                    }
                }

                // Only the outer ends of the span chain are followed; the connections of inner
                // spans are reached through StiffenerConnectionConcepts above.
                var span = addStiffener.Spans.FirstOrDefault();
                if (span != null)
                {
                    var stifft = span.Start_StiffenerConnection?.ParentStiffener;
                    if (stifft != null)
                    {
                        if ((!stiffeners.Contains(stifft)))
                        {
                            PopulateRelatedStiffeners(stifft, stiffeners, ref maxReqursive);
                        }
                    }
                }

                var span2 = addStiffener.Spans.LastOrDefault();
                if (span2 != null)
                {
                    var stifft = span2.End_StiffenerConnection?.ParentStiffener;
                    if (stifft != null)
                    {
                        if ((!stiffeners.Contains(stifft)))
                        {
                            PopulateRelatedStiffeners(stifft, stiffeners, ref maxReqursive);
                        }
                    }
                }
            }
        }

        private static void ClearAllConnectionsAndSpans(List<Stiffener> stiffeners)
        {
            foreach (var stiffener in stiffeners)
            {
                stiffener.Spans.Clear();
                stiffener.StiffenerConnectionConcepts.Clear();
            }
        }
        /// <summary>
        /// A null item does nothing. Otherwise the workspace selection is set and SelectionChanged
        /// is published with the workspace's current item, so other views follow the selection.
        /// </summary>
        private void SelectStiffenerConnection(WorkspaceObject itm)
        {
            if (itm != null)
            {
                var pw = PluginWorkspace.CurrentInstance();


                pw.SelectionContext.SetSelected(itm);
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                eventAggregator?.Publish(new SelectionChanged() { Sender = this, Item = pw.CurrentItem, Selected = itm });
            }
        }
        /// <summary>
        /// Alt+wheel resizes the preview by delta/5, clamped to the range 50 to 1000. A MaxWidth of
        /// 300 with a delta of 120 becomes 324, and the default infinite MaxWidth clamps straight
        /// to 1000. Without Alt the event is left unhandled and bubbles on.
        /// </summary>
        private void PreviewBox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // https://stackoverflow.com/questions/3581888/wpf-controls-inside-the-listboxitem-bubble-up-their-events
            // Bubbling controls placed inside ListBoxItems

            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                if (sender is Viewbox viewbox)
                {
                    double grow = viewbox.MaxWidth + (e.Delta / 5);
                    if (grow < 50)
                        grow = 50;
                    if (grow > 1000)
                        grow = 1000;

                    if (viewbox.MaxWidth != grow)
                    {
                        viewbox.MaxWidth = grow;
                    }

                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Marking the request as handled keeps it from reaching the outer scroller.
        /// </summary>
        private void ListBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Forbid a listbox from scrolling because one of it's children had focus.
            e.Handled = true;
        }

        private void TextBox_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
