/*
 * Groups the segments selected in the 2D view into one new panel of their part, then warns about
 * narrow plate strakes in the panels that result. The command appears only outside the global
 * model when one or more geometry segments are selected, and it is enabled whenever it appears.
 * Execute takes the part from the first segment's parent panel and lets the part refuse the
 * grouping with a reason. Only then does it run the grouping, refresh the selection and publish a
 * SelectionChanged event for the part.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class CreateNewPanelFromSegmentsCommand : ContextCommandBase
    {
        public override string DisplayTitle => "Create new panel from selected segments";

        public override bool IsVisible(ContextMenuContext context)
        {
            return context.IsGlobalModel == false &&
                   (context.IsSingleGeometrySegmentSelected || context.AreMultipleGeometrySegmentsSelected);
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return IsVisible(context);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            var segments = new List<UVSegment>();
            segments.AddRange(context.SelectedSegments);

            if (segments.Count > 0)
            {
                var message = "";
                // Only the first segment is used to find the part. The null-conditional steps turn
                // a missing segment, panel or part into a null part instead of an exception.
                var partModel = segments[0]?.ParentPanel3D?.ParentPart;
                if (partModel == null)
                {
                    message = "Error in segment selection. Try refresh the 2D view";
                }

                // When the part is null, the || short-circuits, CanGroupSegments is not called and
                // the refresh hint set above is shown. Otherwise the part's own reason, from the
                // out parameter, replaces it.
                if (partModel == null || partModel.CanGroupSegments(segments, out message) == false)
                {
                    MessageBox.Show(message, "Cannot create new panel from selected segments", MessageBoxButton.OK, MessageBoxImage.Warning);
                    context.UpdateSelection();
                    return;
                }

                MouseCursor.SetBusyState();

                GroupSegments(segments);
                
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                
                // The selection is updated before the event is published. The event is sent even
                // if grouping failed inside GroupSegments, which reports failure only on the
                // console.
                context.UpdateSelection();
                
                eventAggregator.Publish(new SelectionChanged
                {
                    Item = partModel as IWorkspaceItem,
                    Sender = this,                    
                });
            }

        }

        private static void GroupSegments(List<UVSegment> segments)
        {
            List<GeneralPanel3DBase> noneSelectedPanel;
            // The part is read again from the first segment. It returns the new panel and, through
            // the out list, further panels that are checked for narrow plates together with it.
            var groupedSegmentPanel = segments[0].ParentPanel3D.ParentPart.GroupSegments(segments, out noneSelectedPanel);
            if (groupedSegmentPanel == null)
            {
                Console.WriteLine("Failed to create new panel from segments.");
                return;
            }

            noneSelectedPanel.Add(groupedSegmentPanel);

            bool hasNarrowPlates = false;
            StringBuilder msg = new StringBuilder();
            msg.Append("Narrow plates detected when splitting panel:");
            msg.AppendLine();

            foreach (var newPanel in noneSelectedPanel)
            {
                var scantgingsPanel = newPanel.GetScantlingsPanel();
                // Panels without a scantlings panel have no plate strakes to check and are
                // skipped.
                if(scantgingsPanel == null)
                    continue;

                foreach (var plateStrake in scantgingsPanel.GetAllValidPlateStrakes())
                {
                    // A strake is narrow when either end is under 100 mm. A start of 120 and an
                    // end of 85.456 is flagged and listed as "Width: 85.46 mm": the smaller end is
                    // rounded to at most two decimals with invariant formatting, then followed by
                    // ", at" and the panel name when it has one.
                    if (plateStrake.WidthStart.ValueInMillimeter < 100 || plateStrake.WidthEnd.ValueInMillimeter < 100)
                    {
                        hasNarrowPlates = true;

                        msg.Append("Width: ");
                        var smallestValue = Math.Min(plateStrake.WidthStart.ValueInMillimeter, plateStrake.WidthEnd.ValueInMillimeter);
                        msg.Append(smallestValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " mm");
                        if (!string.IsNullOrEmpty(newPanel.Name))
                        {
                            msg.Append(", at ");
                            msg.Append(newPanel.Name);
                        }
                        msg.AppendLine();

                    }
                }

            }

            //show messagebox with eventual warnings.
            if (hasNarrowPlates)
            {
                // The warning is owned by the main window when one exists; otherwise it is shown
                // without an owner.
                if(Application.Current.MainWindow != null)
                    MessageBox.Show(Application.Current.MainWindow, msg.ToString(), "Narrow plates detected", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    MessageBox.Show(msg.ToString(), "Narrow plates detected", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }
    }
}
