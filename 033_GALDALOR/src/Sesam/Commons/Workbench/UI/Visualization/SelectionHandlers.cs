/*
 * Click and drag gesture handlers hit-test the view under the pointer, using only the first hit.
 * They walk up the hit model's parent chain to the nearest ISelectionHost, then ask that host to
 * select a part, select a point or highlight a point. Part and point selection read the result
 * back from the host's selection handlers and publish PartSelected or PointSelected through the
 * event aggregator. Each click handler keeps the host it last used, so that host's selection can
 * be cleared on a later click.
 */
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    internal static class GestureHandlerHelper
    {
        internal static ISelectionHost GetPartModelHost(Model model)
        {
            // Reaching past the root without finding a host ends the walk with null, which every
            // caller checks.
            if (model == null) return null;

            if (model is ISelectionHost partModelHost) return partModelHost;
            // Climbs one level, so the nearest enclosing host wins over any further up.
            return GetPartModelHost(model.Parent);
        }
    }

    public class PartSelectionHandler : ClickGestureHandler
    {
        private readonly IEventAggregator eventAggregator;

        public PartSelectionHandler(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }
        
        /// <summary>
        /// Survives between clicks so a hit under a different host can clear the old host's
        /// selection.
        /// </summary>
        private ISelectionHost latestSelectionHost;


        public override void Completed(IVisualizationView sender, Args args)
        {
            var modifier = RectangleSelectionHandler.GetModifier(args.Modifiers);
            var hits = sender.HitTest(args.Position).Take(1);
            // The view-wide selection is cleared even when the click hits nothing.
            sender.SelectionManager.ClearSelection();
            HandlePartHits(sender, hits, modifier);
        }

        internal void HandlePartHits(IVisualizationView sender,
            System.Collections.Generic.IEnumerable<HitTestResult> hits, SelectionModifier modifier)
        {
            // Materialises the sequence once unless it is already an array.
            foreach (var hit in hits as HitTestResult[] ?? hits.ToArray())
            {
                var selectionHost = GestureHandlerHelper.GetPartModelHost(hit.Model);
                // A hit with no host also clears the old host and leaves the field null, so that
                // hit is ignored.
                if (latestSelectionHost != selectionHost)
                {
                    latestSelectionHost?.ClearSelection();
                    latestSelectionHost = selectionHost;
                }

                if (latestSelectionHost != null)
                {
                    // Only point hits select parts; other hit kinds publish nothing.
                    if (hit is PointHitTestResult pointHit)
                    {
                        latestSelectionHost.SelectPart(pointHit, modifier, sender.SelectionManager);
                        System.Collections.Generic.IList<int> selectedParts = null;
                        // The first non-empty int list wins. Otherwise the value from the last
                        // handler with a part selection is kept, which is null if its information
                        // is not an IList<int>.
                        foreach (var selectionHandler in latestSelectionHost.SelectionHandlers)
                        {
                            if (selectionHandler.PartSelection != null)
                            {
                                selectedParts = selectionHandler.PartSelection.GetSelectedInformation() as System.Collections.Generic.IList<int>;
                                if (selectedParts != null && selectedParts.Count != 0) break;
                            }
                        }
                        eventAggregator.Publish<PartSelected>(new PartSelected()
                        {
                            SelectedParts = selectedParts?.ToArray()
                        });
                    }
                }
            }
        }
    }

    public class PointSelectionHandler : ClickGestureHandler
    {
        private readonly IEventAggregator eventAggregator;
        private readonly VisualizationViewModel visualizationViewModel;
        private ISelectionHost latestSelectionHost;

        public PointSelectionHandler(IEventAggregator eventAggregator, VisualizationViewModel visualizationViewModel)
        {
            this.eventAggregator = eventAggregator;
            this.visualizationViewModel = visualizationViewModel;
        }

        public override void Completed(IVisualizationView sender, Args args)
        {
            // Take is deferred, so the hit query is enumerated by both ClearSelection and the loop
            // below.
            var hits = sender.HitTest(args.Position).Take(1);
            ClearSelection(hits);
            foreach (var hit in hits)
            {
                // Overwritten on each hit, even with null, so the next click falls back to
                // clearing the new hit's host.
                latestSelectionHost = GestureHandlerHelper.GetPartModelHost(hit.Model);
                if (latestSelectionHost != null)
                {
                    latestSelectionHost.SelectPoint(hit.Position, hit.Model, sender.SelectionManager);
                    // With no point selection among the handlers, an empty Position3D and null tag
                    // are published.
                    var nextPos = new Position3D();
                    object selectedInfo = null;
                    // Each handler with a point selection overwrites the earlier ones, so the last
                    // one wins. Its coordinates are read in the view settings' length unit.
                    foreach (var selectionHandler in latestSelectionHost.SelectionHandlers)
                    {
                        if (selectionHandler.PointSelection != null)
                        {
                            var p = selectionHandler.PointSelection.GetSelectedPoint();
                            nextPos = new Position3D(p.X,p.Y,p.Z,visualizationViewModel.ViewSettings.LengthUnit);
                            selectedInfo = selectionHandler.PointSelection.GetSelectedInformation();
                        }
                    }
                    eventAggregator.Publish<PointSelected>(new PointSelected()
                    {
                        Position = nextPos,
                        Tag = selectedInfo,
                    });
                }
            }
        }

        /// <summary>
        /// Clears the remembered host; before any host is remembered, it clears the host under the
        /// new hit instead.
        /// </summary>
        private void ClearSelection(System.Collections.Generic.IEnumerable<PointHitTestResult> hits)
        {
            if (latestSelectionHost == null)
            {
                var hit = hits.FirstOrDefault();
                if (hit != null)
                {
                    GestureHandlerHelper.GetPartModelHost(hit.Model)?.ClearSelection();
                }
            }
            else
            {
                latestSelectionHost.ClearSelection();
            }
        }
    }

    public class PointPreviewHandler : DragGestureHandler
    {
        public override void Delta(IVisualizationView sender, Args args)
        {
            // Base handling runs first, then the point under the pointer is highlighted on every
            // drag step; no host means no highlight.
            base.Delta(sender, args);
            foreach (var hit in sender.HitTest(args.Position).Take(1))
            {
                var partModelHost = GestureHandlerHelper.GetPartModelHost(hit.Model);
                partModelHost?.HighlightPoint(hit.Position, hit.Model, sender.SelectionManager);
            }
        }
    }
}
