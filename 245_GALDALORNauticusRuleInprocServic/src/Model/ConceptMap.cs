/*
 * Builds and queries a two-way mapping, for one named cross section, between structural concepts
 * (plates, stiffeners, stiffener spans) and result links made of a script id and a panel script
 * id. ConceptMapper.Map walks the panels of a wrapped cross section and skips panels that cannot
 * carry results. For each remaining panel it finds the matching MPanel objects through their
 * external references. It then maps plates and stiffeners by comparing Guid strings held in the
 * MPanel items' external links. Each match is written into the ConceptMap, each miss becomes a
 * warning in a MessageLog, and the one-argument overload prints that log to the console.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    /// <summary>
    /// Enumerating yields every id added by either Map overload, in the forward dictionary's key
    /// order.
    /// </summary>
    public class ConceptMap : IEnumerable<Guid>
    {
        /// <summary>
        /// Forward map from concept id to its result link; both Map overloads write here.
        /// </summary>
        private readonly Dictionary<Guid, ResultLink> _idToResultLinkMap = new Dictionary<Guid, ResultLink>();
        /// <summary>
        /// Reverse map from result link to concept, filled only by the concept-based Map overload.
        /// GetConcept and PanelScriptIds read only this map, so ids mapped through the obsolete
        /// overload are invisible to them. Lookups depend on ResultLink's own equality and hashing.
        /// </summary>
        private readonly Dictionary<ResultLink, IReferencable<Guid>> _resultLinkToConceptMap = new Dictionary<ResultLink, IReferencable<Guid>>();

        public ConceptMap(string crossSectionName)
        {
            // A null name is rejected at construction, so CrossSectionName is never null
            // afterwards.
            if (crossSectionName == null) throw new ArgumentNullException(nameof(crossSectionName));
            CrossSectionName = crossSectionName;
        }

        public string CrossSectionName { get; private set; }

        [Obsolete("Use Map(IReferencable<Guid> concept, string scriptId, string panelScriptId) instead.")]
        public void Map(Guid id, String panelScriptId, String scriptId)
        {
            // Parameter order differs from the newer overload: the panel script id comes before
            // the script id here, but ResultLink still receives (scriptId, panelScriptId).
            _idToResultLinkMap[id] = new ResultLink(scriptId, panelScriptId);
        }

        public void Map(IReferencable<Guid> concept, string scriptId, string panelScriptId)
        {
            // The concept's reference becomes the forward key. Mapping the same concept again
            // replaces its link, while the reverse entry for its earlier link, if different, stays
            // in place.
            var guid = concept.GetReference();
            var resultLink = new ResultLink(scriptId, panelScriptId);
            _idToResultLinkMap[guid] = resultLink;
            // If two concepts are mapped to equal links, the reverse map keeps only the later one.
            _resultLinkToConceptMap[resultLink] = concept;
        }

        public IResultLink this[Guid id]
        {
            get
            {
                ResultLink resultLink;
                // Unmapped ids fall back to default(NoResultLink) instead of throwing.
                return _idToResultLinkMap.TryGetValue(id, out resultLink)
                    ? resultLink
                    : default(NoResultLink);
            }
        }

        public IEnumerator<Guid> GetEnumerator()
        {
            return _idToResultLinkMap.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        [Obsolete("Use GetConcept instead.")]
        public Guid GetConceptId(ResultLink resultLink)
        {
            // Scans the forward map linearly. It returns Guid.Empty when no link matches, and
            // SingleOrDefault throws InvalidOperationException if two ids share an equal link.
            return _idToResultLinkMap.SingleOrDefault(a => a.Value.Equals(resultLink)).Key;
        }

        public IReferencable<Guid> GetConcept(ResultLink resultLink)
        {
            IReferencable<Guid> guid;
            // Returns null for a link that was never passed to the concept-based Map.
            if (_resultLinkToConceptMap.TryGetValue(resultLink, out guid))
            {
                return guid;
            }

            return null;
        }

        /// <summary>
        /// Get the mapped concept for a part.
        /// </summary>
        /// <param name="guid">Reference for part</param>
        /// <returns>null if no concept is found</returns>
        public IReferencable<Guid> GetConcept(Guid guid)
        {
            // Scans the reverse map's concepts linearly and returns the first whose reference
            // equals the given Guid, so only concepts added by the concept-based overload can be
            // found.
            return _resultLinkToConceptMap.Values.FirstOrDefault(a => guid == a.GetReference());
        }

        public IEnumerable<String> PanelScriptIds
        {
            // Lists the panel script ids of all reverse-map links without duplicates, so a panel
            // with many mapped plates and stiffeners appears once.
            get { return _resultLinkToConceptMap.Keys.Select(a => a.PanelScriptId).Distinct(); }
        }

    }

    /// <summary>
    /// Stateless helpers that fill a new ConceptMap from a CrossSectionWrapper; nothing is shared
    /// between calls.
    /// </summary>
    public static class ConceptMapper
    {
        public static ConceptMap Map(CrossSectionWrapper crossSectionWrapper)
        {
            // Messages are collected first and written to the console only after mapping finishes,
            // one "Text Description" line each.
            var messageLog = new GALDALOR.Common.MessageLog();
            var conceptMap = Map(crossSectionWrapper, messageLog);
            foreach (var message in messageLog)
            {
                Console.WriteLine(message.Text + " " + message.Description);
            }
            return conceptMap;
        }

        public static ConceptMap Map(CrossSectionWrapper crossSectionWrapper, GALDALOR.Common.MessageLog messageLog)
        {
            // The map is named after the MCrossSection, while the panels come from the structural
            // object of the cross-section part.
            var conceptMap = new ConceptMap(crossSectionWrapper.CrossSection.GetCrossSectionName());

            foreach (var panel in crossSectionWrapper.CrossSectionPart.CrossSectionStructuralObject.Panels)
            {
                // Panels touching any transition surface are skipped entirely.
                if (panel.RefSurfaces.Any(a => a.Surface.FunctionType == GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.Transition)) continue;
                // Skips panels whose every reference surface has an X extent below the snap
                // tolerance, i.e. lies in one transverse plane. A panel with no reference surfaces
                // is also skipped here, because All is true on an empty sequence.
                if (panel.RefSurfaces.All(a => Math.Abs(a.Surface.BoundingBox.MinPoint.X - a.Surface.BoundingBox.MaxPoint.X) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)) continue;
                // Skips panels whose every reference surface has no faces.
                if (panel.RefSurfaces.All(a => a.Surface.Faces.Count == 0)) continue;
                var panelReference = ((IReferencable<Guid>)panel).GetReference();
                // One structural panel can match several MPanels, and each is mapped in turn with
                // the same plates and stiffeners. The last MPanel's link therefore wins in the
                // forward map for a shared concept.
                var mPanels = crossSectionWrapper.CrossSection.Panels.Where(a => a.ExternalReferences.Contains(panelReference)).ToList();
                if (!mPanels.Any())
                {
                    // A panel with no corresponding MPanel only produces a warning and contributes
                    // nothing.
                    messageLog.AddWarning($"Mapping for panel \"{panel.Name}\" not found!");
                    continue;
                }
                foreach (var mPanel in mPanels)
                    {
                        MapPlateStrakes(crossSectionWrapper, panel, mPanel, conceptMap, messageLog);
                        MapStiffeners(crossSectionWrapper, panel, mPanel, conceptMap, messageLog);
                }
            }
            return conceptMap;
        }

        private static void MapPlateStrakes(CrossSectionWrapper crossSectionWrapper, Panel panel,
            GALDALOR.Nauticus.Hull.CrossSection.MPanel mPanel, ConceptMap conceptMap, GALDALOR.Common.MessageLog messageLog)
        {
            // XPos divided by 1000 is compared with plate bounding boxes and shown in warnings, so
            // those boxes must use the same unit.
            var longImmInm = crossSectionWrapper.CrossSection.XPos/1000;
            foreach (var plateGroup in panel.PlateGroups)
            {
                // Only plates whose bounding box reaches the section position, within tolerance,
                // are mapped or warned about.
                foreach (var plate in plateGroup.Plates.Where(PlateIsAt(longImmInm)))
                {
                    // Matching is by string: the MPlate's external link Guid must equal the plate
                    // reference's default Guid.ToString form (lowercase with hyphens), so other
                    // casing or formats do not match.
                    var mPlate = mPanel.Plates
                        .FirstOrDefault(a => a.ExternalLink.Guid == plate.GetReference().ToString());
                    if (mPlate != null)
                    {
                        conceptMap.Map(plate, mPlate.ScriptId, mPanel.ScriptId);
                    }
                    else
                    {
                        messageLog.AddWarning($"No results found for Plate {plate.Name} at {panel.Name} panel at {longImmInm:0.000} position.");
                    }
                }
            }
        }

        private static void MapStiffeners(CrossSectionWrapper crossSectionWrapper, Panel panel,
            GALDALOR.Nauticus.Hull.CrossSection.MPanel mPanel, ConceptMap conceptMap, GALDALOR.Common.MessageLog messageLog)
        {
            var longImmInm = crossSectionWrapper.CrossSection.XPos/1000;

            // The intersection panel is found by the structural panel's reference; SingleOrDefault
            // throws if the intersection holds two panels with that reference.
            var panelReference = ((IReferencable<Guid>)panel).GetReference();
            var panelIntersection =
                crossSectionWrapper.Intersection.Panels.SingleOrDefault(a => a.PanelReference == panelReference);

            if (panelIntersection == null)
            {
                // Without an intersection panel no stiffeners are mapped for this MPanel, though
                // MapPlateStrakes has already mapped its plates.
                messageLog.AddWarning($"Panel result not found for panel: {panel.Name}");
                return;
            }

            // Each longitudinal intersect is resolved to its global model stiffener, whose Id
            // string is matched against the external links of the MPanel's stiffeners.
            foreach (var stiffenerIntersection in panelIntersection.Stiffeners.OfType<Stiffener2DIntersect>().ToList())
            {
                var stiffener = stiffenerIntersection.Stiffener.GetCorrespondingGlobalModelStiffenerIfExisting();
                var mStiffener = mPanel.Stiffeners
                        .FirstOrDefault(a => a.Properties.ExternalLink.Guid == stiffener.Id.ToString());

                if (mStiffener != null)
                {
                    conceptMap.Map(stiffener, mStiffener.ScriptId, mPanel.ScriptId);
                }
                else
                {
                    messageLog.AddWarning($"No results found for Stiffener {stiffener.Name} at {panel.Name} panel at {longImmInm:0.000} position.");
                }
            }

            // Transverse stiffeners are matched on the intersect's own Id rather than on a
            // resolved stiffener.
            foreach (var transverseStiffenerIntersection in panelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>().ToList())
            {
                var mTransverseStiffener = mPanel.TransverseStiffeners.FirstOrDefault(
                    a => a.Properties.ExternalLink.Guid == transverseStiffenerIntersection.Id.ToString());

                if (mTransverseStiffener != null)
                {
                    // Of the cross-section stiffeners for this transverse stiffener, only the one
                    // on the current panel is mapped. If none lies on it, nothing is mapped and no
                    // warning is logged.
                    var stiffener =
                        transverseStiffenerIntersection.Stiffener.GetCorrespondingCrossSectionStiffenersIfExisting()
                            .FirstOrDefault(cs => cs.Panel == panel);
                    if (stiffener != null)
                    {
                        conceptMap.Map(stiffener, mTransverseStiffener.ScriptId, mPanel.ScriptId);

                        var mTrvStiffenerSpans = mTransverseStiffener.GetStiffenerSpans(false).ToList();
                        var trvStiffnerSpansIntersection = transverseStiffenerIntersection.TrvStiffenerSpanPlateIntersections;

                        // Spans are paired by index only when both lists have the same length. For
                        // example, three MPanel spans against three span-plate intersections map
                        // span i to intersection i, while three against two map no spans at all
                        // and log nothing.
                        if (mTrvStiffenerSpans.Count == trvStiffnerSpansIntersection.Count)
                        {
                            for (var i = 0; i < mTrvStiffenerSpans.Count; i++)
                            {
                                conceptMap.Map(trvStiffnerSpansIntersection[i], mTrvStiffenerSpans[i].ScriptId, mPanel.ScriptId);
                            }
                        }
                    }
                }
                else
                {
                    messageLog.AddWarning($"No results found for TransverseStiffener {transverseStiffenerIntersection.Stiffener.Name} at {panel.Name} panel at {longImmInm:0.000} position.");
                }
            }
        }

        /// <summary>
        /// Returns a predicate for Where: a plate passes when its bounding box reaches xPos within
        /// the default tolerance on either side. For example, a box from 50 to 52 passes for xPos
        /// 52, and for xPos slightly above 52 within tolerance, but not for 53 unless the tolerance
        /// is at least 1.
        /// </summary>
        private static Func<Plate, bool> PlateIsAt(double xPos)
        {
            return plate =>
            {
                var box = plate.GetBoundingBox();
                return box.MinPoint.X <= xPos + GALDALOR.Commons.SurfaceGeometry.Tolerance.Default && box.MaxPoint.X >= xPos - GALDALOR.Commons.SurfaceGeometry.Tolerance.Default;
            };
        }
    }
}
