/*
 * Deletes selected UV segments panel by panel, inside one undo scope when the current workspace is
 * a PluginWorkspace. Each panel's segments are checked together; if they are refused, the reason
 * is shown and that panel is skipped while the others still proceed. The menu item is built here
 * rather than by the base class, so its header can come from the selected segment's parent panel,
 * and it carries a 16x16 delete icon.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class DeleteMultipleSegmentsCommand : MultipleSegmentsCommandBase
    {
        public override string DisplayTitle
        {
            get { return "Delete segment(s)"; }
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            if (context.AreMultipleSegmentsSelected)
            {
                var panelSegments = new List<UVSegment>();
                // panelSegments keeps the selected segments that share the first one's parent
                // panel and is used only to check that one exists. DoDelete receives the whole
                // selection.
                panelSegments.AddRange(context.SelectedSegments.Where(s => s.ParentPanel == context.SelectedSegments.First().ParentPanel));
                if (!panelSegments.Any())
                    return;

                DoDelete(context.SelectedSegments.ToList(), GetDisplayTitle(context));
            }
        }

        public static void DoDelete(List<UVSegment> segments, string title)
        {
            if (segments == null || !segments.Any())
                return;
            
            // Segments are bucketed by parent panel. For example, three segments on panel P and
            // one on panel Q lead to two DoDeleteOnPanel calls.
            var panels = new Dictionary<GeneralPanel, List<UVSegment>>();
            foreach (UVSegment segment in segments)
            {
                if (!panels.ContainsKey(segment.ParentPanel))
                    panels[segment.ParentPanel] = new List<UVSegment>();

                panels[segment.ParentPanel].Add(segment);
            }

            MouseCursor.SetBusyState();

            // Without a PluginWorkspace the same per-panel deletion runs with no undo scope.
            var workspace = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspace != null)
            {
                using (var undoTransaction = workspace.BeginUndoScope())
                {
                    foreach (var panel in panels)
                    {
                        DoDeleteOnPanel(panel.Value, title);
                    }
                    undoTransaction.Complete();
                }
            }
            else
            {
                foreach (var panel in panels)
                {
                    DoDeleteOnPanel(panel.Value, title);
                }
            }
        }

        private static void DoDeleteOnPanel(List<UVSegment> segments, string title)
        {
            string errMsg;
            // The check covers the panel's segments as a group. On refusal, the message box uses
            // the menu header as its title and nothing on this panel is deleted.
            if (!segments.CanBeDeleted(out errMsg))
            {
                MessageBox.Show(errMsg, title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The owning part, taken from the first segment, performs the deletion by index.
            var part = segments[0].AncestorPart;

            var indices = new List<int>();
            // Indices are positions in the parent panel's UVSegments list, in selection order. For
            // example, segments at positions 2 and 5 give [2, 5].
            foreach (var segment in segments)
            {
                indices.Add(segment.ParentPanel.UVSegments.IndexOf(segment));
            }

            part.DeleteSegments(segments[0].ParentPanel, indices);
        }

        private static readonly Image _delete = new Image
        {
            Height = 16,
            Width = 16,
            Source = new BitmapImage(new System.Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
        };

        public override object BuildMenu(ContextMenuContext context)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = GetDisplayTitle(context);
            menuItem.IsCheckable = IsCheckable;
            menuItem.IsEnabled = IsEnabled(context);

            // The click handler captures this context, so Execute runs against the selection the
            // menu was built for.
            menuItem.Click += (sender, args) => { Execute(context, args); };
            if (_delete != null)
            {
                menuItem.Icon = new Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
            }
            return menuItem;
        }

        private string GetDisplayTitle(ContextMenuContext context)
        {
            // With several segments selected, the header is the parent panel's own delete text,
            // reached through context.SelectedSegment. Otherwise it is DisplayTitle.
            if (context.AreMultipleSegmentsSelected)
                return context.SelectedSegment.ParentPanel.GetDeleteSegmentsText();

            return DisplayTitle;
        }
    }
}
