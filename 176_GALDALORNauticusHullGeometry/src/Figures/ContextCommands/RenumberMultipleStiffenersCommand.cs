/*
 * Renumbers selected stiffeners. Execute collects model stiffeners from the selected longitudinal,
 * transverse and transverse plate stiffeners. It opens StiffenerIDsEditorView seeded with the
 * first collected stiffener's ID. On confirmation, IDs are assigned from the chosen start by the
 * chosen increment, in order of distance from the panel start, inside one undo transaction with
 * data flow suspended. A CrossSectionChanged message is then published for the workspace's
 * cross-section part. Stiffeners of a group share one number.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.UI;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using System.Collections.Generic;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using System;

    public class RenumberMultipleStiffenersCommand : MultipleStiffenersCommandBase
    {
        /// <summary>
        /// Loaded once per process. BuildMenu creates a new Image from its source each time,
        /// because one WPF element can have only one parent.
        /// </summary>
        private static readonly Image _icon = new Image { Height = 16, Width = 16, Source = new BitmapImage(new Uri(@"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Rename32.png")), };
        public override string DisplayTitle => "Renumber stiffeners";

        public override bool IsVisible(ContextMenuContext context)
        {
            return context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            if (context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected)
            {
                List<Stiffener> modelStiffeners = new List<Stiffener>();

                if (context.SelectedStiffeners != null && context.SelectedStiffeners.Count > 0)
                {
                    // Each selection wrapper is unwrapped twice to reach the model Stiffener. The
                    // three lists are appended in order: longitudinal, then transverse, then
                    // transverse plate.
                    modelStiffeners.AddRange(context.SelectedStiffeners.Select(s => s.Stiffener.Stiffener).ToList());
                }

                if (context.SelectedTrvStiffeners != null && context.SelectedTrvStiffeners.Count > 0)
                {
                    modelStiffeners.AddRange(context.SelectedTrvStiffeners.Select(s => s.Stiffener.Stiffener).ToList());
                }

                if (context.SelectedTrvPlateStiffeners != null && context.SelectedTrvPlateStiffeners.Count > 0)
                {
                    modelStiffeners.AddRange(context.SelectedTrvPlateStiffeners.Select(s => s.TrvPlateStiffener.Stiffener).ToList());
                }

                // Nothing collected means no dialog is shown.
                if (!modelStiffeners.Any()) return;

                // GetCrossSectionPart returns null when the current workspace item is not a
                // CrossSectionPart. That null is passed on into the change message.
                OpenDialogueForRename(GetCrossSectionPart(context.Workspace), modelStiffeners);
            }
        }

        public static void OpenDialogueForRename(ICrossSectionPart csPart, List<Stiffener> modelStiffeners)
        {
            try
            {
                // The dialog's start value comes from the first collected stiffener, not from the
                // first one in the later distance ordering.
                var startId = modelStiffeners[0].IdNo;
                var editor = new StiffenerIDsEditorView { StartID = startId };
                bool? result = editor.ShowDialog();
                // Only an explicit true from the dialog applies changes. False or null leaves all
                // IDs untouched.
                if (result == true)
                {
                    ChangeMultipleStiffelerIDs(modelStiffeners, editor.StartID, editor.Increment);
                    // The aggregator lookup is null-conditional, so no message is sent if none is
                    // resolved.
                    ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new CrossSectionChanged(CrossSectionChangeAction.StiffenerChanged, CrossSectionChangeMode.Model, csPart));
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog, the renumbering or publishing are logged here rather
                // than thrown to the menu.
                LogService.Error(ex, true);
            }
        }

        private static void ChangeMultipleStiffelerIDs(List<Stiffener> modelStiffeners, int startID, int increment)
        {
            // Resolved outside the try block so the catch can cancel the transaction it began.
            var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            try
            {
                using (new SuspendDataFlowServiceScope(true))
                {
                    // The transaction opens inside the suspended data flow scope and ends before
                    // that scope is disposed.
                    undoRedoService.BeginUndoTransaction(string.Empty);

                    var currentId = startID;
                    var renumberedGroups = new HashSet<object>();

                    // Sorted by start distance from the panel start in millimetres. A stiffener
                    // whose path is not PathPositions gets a null key, which OrderBy places first.
                    // For example, with start 100 and increment 10, stiffeners at 500, 200 and 800
                    // mm get 110, 100 and 120.
                    foreach (var currentStiffener in modelStiffeners.OrderBy(s => (s.Path as PathPositions)?.StartPosition.DistanceFromPanelStartInMillimeter).ToList())
                    {
                        if (currentStiffener.Type == StiffenerType.Group)
                        {
                            // The first member reached numbers its whole parent group. Later
                            // members of the same group are skipped and do not use up a number.
                            // For example, two members of one group plus one single stiffener,
                            // start 1 and increment 1, give the group 1 and the single 2.
                            if (!renumberedGroups.Add(currentStiffener.ParentGroup)) continue;
                            foreach (var stiffener in currentStiffener.ParentGroup.Stiffeners)
                            {
                                stiffener.IdNo = currentId;
                            }
                        }
                        else
                        {
                            currentStiffener.IdNo = currentId;
                        }

                        // Advances once per single stiffener or per group.
                        currentId += increment;
                    }

                    undoRedoService.EndUndoTransaction();
                }
            }
            catch (Exception ex)
            {
                // Any failure cancels the open transaction and is logged. The exception does not
                // reach the caller.
                undoRedoService.CancelUndoTransaction();
                LogService.Error(ex, true);
            }
        }

        private static CrossSectionPart GetCrossSectionPart(PluginWorkspace workspace)
        {
            return workspace.CurrentItem as CrossSectionPart;
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var currentObject = base.BuildMenu(context);
            if (_icon != null)
            {
                // Only a MenuItem gets the icon. Other menu objects are returned unchanged.
                if (currentObject is MenuItem)
                {
                    (currentObject as MenuItem).Icon = new Image { Height = _icon.Height, Width = _icon.Width, Source = _icon.Source };
                }
            }

            return currentObject;
        }
    }
}
