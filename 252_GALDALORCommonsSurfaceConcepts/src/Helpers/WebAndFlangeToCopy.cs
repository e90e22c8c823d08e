/*
 * Carries a girder's web and flange panels, whether each should be copied, and the girder wizard
 * properties, all fixed at construction. IsWebSplit and IsFlangeSplit look at the first surface
 * concept on each panel and report whether it has been split into combined pieces.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public class WebAndFlangeToCopy
    {
        public bool CopyWeb { get; }

        public bool CopyFlange { get; }

        /// <summary>
        /// False when there is no web, no concept on it, or the concept is not combined.
        /// </summary>
        public bool IsWebSplit => Web?.GetSurfaceConceptsOnPanel().FirstOrDefault()?.IsCombined() ?? false;

        public bool IsFlangeSplit
        {
            get
            {
                var concept = Flange?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                if (concept == null)
                    return false;

                // A concept that is not combined counts as a one-item list, so it can never be
                // reported as split.
                var combined = concept.IsCombined(out List<SurfaceConceptBase> list) ? list : new List<SurfaceConceptBase>() { concept };

                // Uses the concept's own wizard properties, not GirderProperties. A T-bar counts
                // as split only with more than two pieces, other girders with more than one. For
                // example, a flange with 2 pieces is not split on a T-bar but is split otherwise.
                // Without girder wizard properties the result is false.
                if (concept.WizardProperties.Value is ISingleSkinGirderWizardProperties girderProperties)
                {
                    if (girderProperties.IsTBar)
                        return combined.Count > 2;
                    return combined.Count > 1;
                }

                return false;
            }
        }

        public IPanel Web { get; }

        public IPanel Flange { get; }

        public ISingleSkinGirderWizardProperties GirderProperties { get; }

        public WebAndFlangeToCopy(IPanel web, bool copyWeb, IPanel flange, bool copyFlange, ISingleSkinGirderWizardProperties girderProperties)
        {
            CopyWeb = copyWeb;
            CopyFlange = copyFlange;
            Web = web;
            Flange = flange;
            GirderProperties = girderProperties;
        }
    }
}
