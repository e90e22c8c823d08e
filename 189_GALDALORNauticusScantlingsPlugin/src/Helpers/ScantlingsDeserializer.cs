/*
 * Keeps one GrPanelPlatesIntersection for each panel in view and each selected projection that the
 * panel intersects, and hands back the figures those graphics produce. OpenDrawing builds them and
 * links each PanelIntersection to its graphic through Model2DGrafic. The Add methods follow that
 * link and draw only items whose Model2DGrafic is still null. The Update methods rebuild figures
 * on the existing graphics, editing the caller's figure list in place and, for epps and span
 * results, the drawing too.
 */
using System.Collections.Generic;
using System.Linq;
using DynamicGeometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// Builds the scantlings figures (plates, stiffeners, cut-outs, epps, span results) of the panels in view from their
    /// intersections with the selected projections, one GrPanelPlatesIntersection per panel and projection.
    /// </summary>
    public class ScantlingsDeserializer
    {
        /// <summary>
        /// Every graphic built by OpenDrawing, which the later Add and Update methods search.
        /// </summary>
        private readonly List<GrPanelPlatesIntersection> _panels = new List<GrPanelPlatesIntersection>();
        /// <summary>
        /// Read by GetIntersections when OpenDrawing runs, so projections must be set before it is
        /// called.
        /// </summary>
        private List<Projection2D> _projections;

        public List<IFigure> OpenDrawing(Drawing drawing, StructuralObject structuralObject, HashSet<Panel> panelsInView, IDataFlowTarget target,
            List<Projection2D> projections)
        {
            _projections = projections;
            var figures = new List<IFigure>();
            // A null set of panels gives no figures.
            foreach (var panel in panelsInView ?? new HashSet<Panel>())
            {
                foreach (var panelIntersection in GetIntersections(panel))
                {
                    var grPanel = new GrPanelPlatesIntersection(panel, drawing, panelIntersection);
                    // This back-link lets IntersectionsOf find the intersections of a graphic
                    // later. It is set before Initialize.
                    panelIntersection.Model2DGrafic = grPanel;
                    grPanel.Initialize();
                    _panels.Add(grPanel);
                    figures.AddRange(grPanel.GetScantlingsFigures());
                }
            }
            return figures;
        }

        private IEnumerable<PanelIntersection> GetIntersections(Panel panel)
        {
            // For each projection, takes the first intersection whose plane matches; projections
            // with no match are dropped. Two plane-equal projections yield the same intersection
            // twice.
            return (_projections ?? new List<Projection2D>())
                .Select(projection => panel.PanelIntersectionList.FirstOrDefault(pi => pi.Projection2D != null && pi.Projection2D.PlaneEquals(projection)))
                .Where(pi => pi != null);
        }

        private IEnumerable<GrPanelPlatesIntersection> PanelsOf(Panel panel) => _panels.Where(p => p.Panel == panel);

        private IEnumerable<PanelIntersection> IntersectionsOf(GrPanelPlatesIntersection grPanel) =>
            grPanel.Panel.PanelIntersectionList.Where(pi => pi.Model2DGrafic == grPanel);

        public bool AreProjectionsSet() => _projections != null && _projections.Any();

        public void UpdateSelectedProjections(List<Projection2D> projections) => _projections = projections;

        /// <summary>
        /// A null panelsInView means every graphic. Returns true if any graphic reported a change.
        /// </summary>
        public bool UpdateDrawing(Drawing drawing, List<IFigure> figures, HashSet<Panel> panelsInView)
        {
            bool modified = false;
            foreach (var grPanel in _panels.Where(p => panelsInView == null || panelsInView.Contains(p.Panel)))
            {
                // The old figures are copied before Update so they can still be removed from
                // figures afterwards.
                var old = grPanel.GetScantlingsFigures().ToList();
                if (!grPanel.Update())
                    continue;
                modified = true;
                // Removes them only from the caller's list, not from the drawing.
                figures.RemoveAll(old.Contains);
                figures.AddRange(grPanel.GetScantlingsFigures());
            }
            return modified;
        }

        /// <summary>New plates: figures of their not yet drawn intersections, on the panels in view.</summary>
        public List<IFigure> AddPlates(List<Plate> plates)
        {
            var figures = new List<IFigure>();
            foreach (var grPanel in _panels)
            {
                foreach (var panelIntersection in IntersectionsOf(grPanel))
                {
                    // Longitudinal and transverse plate intersections are both taken, each only if
                    // not drawn yet and its plate is in the given list.
                    figures.AddRange(grPanel.AddPlates(panelIntersection.Plates.OfType<Plate2DIntersect>()
                        .Where(p => p.Model2DGrafic == null && plates.Contains(p.Plate)).ToList()));
                    figures.AddRange(grPanel.AddPlates(panelIntersection.TrvPlates.OfType<TrvPlate2DIntersect>()
                        .Where(p => p.Model2DGrafic == null && plates.Contains(p.Plate)).ToList()));
                }
            }
            return figures;
        }

        public List<IFigure> AddStiffeners(List<Stiffener> stiffeners)
        {
            var figures = new List<IFigure>();
            foreach (var grPanel in _panels)
            {
                foreach (var panelIntersection in IntersectionsOf(grPanel))
                {
                    // Transverse stiffeners go through AddTrvStiffeners; the rest follows the same
                    // rule as AddPlates.
                    figures.AddRange(grPanel.AddStiffeners(panelIntersection.Stiffeners.OfType<Stiffener2DIntersect>()
                        .Where(s => s.Model2DGrafic == null && stiffeners.Contains(s.Stiffener)).ToList()));
                    figures.AddRange(grPanel.AddTrvStiffeners(panelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>()
                        .Where(s => s.Model2DGrafic == null && stiffeners.Contains(s.Stiffener)).ToList()));
                }
            }
            return figures;
        }

        public List<IFigure> AddCutouts(List<CutOut> cutOuts)
        {
            var figures = new List<IFigure>();
            foreach (var grPanel in _panels)
            {
                foreach (var panelIntersection in IntersectionsOf(grPanel))
                {
                    figures.AddRange(grPanel.AddCutOuts(panelIntersection.CutOuts.OfType<CutOut2DIntersect>()
                        .Where(c => c.Model2DGrafic == null && cutOuts.Contains(c.CutOut)).ToList()));
                }
            }
            return figures;
        }

        public void UpdateStiffenersOnPanels(IEnumerable<Panel> panels)
        {
            // The graphics are collected into a list before any of them is updated.
            foreach (var grPanel in panels.SelectMany(PanelsOf).ToList())
                grPanel.UpdateStiffeners();
        }

        public void RemoveStiffenerFromLocalLists(Stiffener stiffener, IEnumerable<IFigure> figures)
        {
            foreach (var grPanel in PanelsOf(stiffener.Panel))
                grPanel.RemoveStiffenerFromLocalLists(figures);
        }

        /// <summary>
        /// Epps of every intersection drawn by some graphic; the two Can methods test for a
        /// longitudinal or a transverse one.
        /// </summary>
        private IEnumerable<Epp2D> Epps() => _panels.SelectMany(IntersectionsOf).SelectMany(pi => pi.Epps.OfType<Epp2D>());

        public bool CanCreateEpps() => Epps().Any(e => e.IsLongitudinal);

        public bool CanCreateTransverseBulkheadEpps() => Epps().Any(e => !e.IsLongitudinal);

        /// <summary>Rebuilds the epp figures of every panel, the transverse ones (bulkheads) or the longitudinal ones.</summary>
        public void UpdateEpps(Drawing drawing, List<IFigure> figures, bool transverse)
        {
            foreach (var grPanel in _panels)
            {
                // CreateEpps builds both kinds; only the asked kind is replaced, the other keeps its figures.
                var longitudinal = grPanel.EppPlateIntersectionsList.ToList();
                var trv = grPanel.TrvEppPlateIntersectionsList.ToList();
                var old = transverse ? trv.Cast<IFigure>().ToList() : longitudinal.Cast<IFigure>().ToList();
                // Only figures actually in the drawing are handed to RemoveMany.
                Actions.RemoveMany(drawing, old.Where(f => drawing.Figures.Contains(f)).ToList());
                figures.RemoveAll(old.Contains);
                grPanel.EppPlateIntersectionsList.Clear();
                grPanel.TrvEppPlateIntersectionsList.Clear();
                grPanel.CreateEpps();
                var created = transverse ? grPanel.TrvEppPlateIntersectionsList.Cast<IFigure>().ToList() : grPanel.EppPlateIntersectionsList.Cast<IFigure>().ToList();
                // Restores the saved list of the other kind, so the copies CreateEpps just made of
                // it are dropped. Example: with transverse true, the saved longitudinal list L
                // returns and only the new transverse figures are added.
                if (transverse)
                {
                    grPanel.EppPlateIntersectionsList.Clear();
                    grPanel.EppPlateIntersectionsList.AddRange(longitudinal);
                }
                else
                {
                    grPanel.TrvEppPlateIntersectionsList.Clear();
                    grPanel.TrvEppPlateIntersectionsList.AddRange(trv);
                }
                Actions.AddMany(drawing, created);
                figures.AddRange(created);
            }
        }

        public void UpdateStiffenerSpanResults(Drawing drawing, List<IFigure> figures, bool addToDrawing)
        {
            foreach (var grPanel in _panels)
            {
                // Both span result lists, transverse stiffener and transverse plate stiffener, are
                // removed and rebuilt together.
                var old = grPanel.TrvStiffenerSpanResultList.Cast<IFigure>().Concat(grPanel.TrvPlateStiffenerSpanResultList).ToList();
                Actions.RemoveMany(drawing, old.Where(f => drawing.Figures.Contains(f)).ToList());
                figures.RemoveAll(old.Contains);
                grPanel.TrvStiffenerSpanResultList.Clear();
                grPanel.TrvPlateStiffenerSpanResultList.Clear();
                grPanel.CreateStiffenerSpanResults();
                var created = grPanel.TrvStiffenerSpanResultList.Cast<IFigure>().Concat(grPanel.TrvPlateStiffenerSpanResultList).ToList();
                // When addToDrawing is false, the new figures go only into the caller's list; when
                // true, only those not already in the drawing are added to it.
                if (addToDrawing)
                    Actions.AddMany(drawing, created.Where(f => !drawing.Figures.Contains(f)).ToList());
                figures.AddRange(created);
            }
        }
    }
}
