/*
 * Picks the StructuralPart whose first and last positions best match a requested longitudinal
 * range, either from a supplied list or from every StructuralPart in the current workspace. A
 * range that is too short or reversed falls back to the part with an endpoint nearest half the
 * length between perpendiculars. The workspace is resolved through the service container on each
 * call.
 */
using GALDALOR.Commons.ComponentModel;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModelConcept.Helpers
{
    public class StructuralPartHelper
    {
        private static IWorkspace GetWorkspace()
        {
            return ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
        }

        /// <summary>
        /// Searches for the subDivision closest to the indicated xStart-xEnd positions. In the case that xEnd is less than
        /// xStart (or within a small tolerance of it), the subDivision closest to half the length between perpendiculars
        /// is returned instead.
        /// </summary>
        public static StructuralPart GetSubdivisionClosestToPoints(List<StructuralPart> subDivisions, double xStart, double xEnd)
        {
            // An empty list yields null, and a single part is returned without checking its
            // positions.
            if (subDivisions.Count <= 0) return null;
            if (subDivisions.Count == 1) return subDivisions[0];

            // Example: xStart 50 and xEnd 40 form a reversed range and take the midpoint path.
            if (xEnd - xStart < Tolerance.Snap1D || xStart > xEnd)
            {
                // looking for subdiv closest to half the length between perpendiculars.
                double middle = GetLppDiv2();
                return GetSubdivisionClosestToMiddle(subDivisions, middle);
            }

            double smallestError = double.MaxValue;
            StructuralPart smallestErrorPart = null;
            foreach (var div in subDivisions)
            {
                // Parts with fewer than two positions are skipped, so the result is null if no
                // part qualifies.
                if (div.Positions.Count >= 2)
                {
                    var s0 = div.Positions.First();
                    var s1 = div.Positions.Last();
                    // Positions may be stored in either order, so the smaller one becomes the
                    // part's start. For example, 30 and 10 give the range 10 to 30.
                    var divXStart = s0 < s1 ? s0.ValueInMeter : s1.ValueInMeter;
                    var divXEnd = s0 > s1 ? s0.ValueInMeter : s1.ValueInMeter;
                    // The error is the sum of the distances at both ends. For example, a request
                    // of 10 to 30 against a part spanning 12 to 29 gives 2 + 1 = 3.
                    var error = Math.Abs(xStart - divXStart) + Math.Abs(xEnd - divXEnd);
                    // The strict comparison keeps the earliest part when errors tie.
                    if (error < smallestError)
                    {
                        smallestErrorPart = div;
                        smallestError = error;
                    }
                }
            }

            return smallestErrorPart;
        }

        public static StructuralPart GetSubdivisionClosestToPoints(double xStart, double xEnd)
        {
            var workspace = GetWorkspace();
            if (workspace == null) return null;
            // Every StructuralPart in the workspace is a candidate.
            var subDivisions = workspace.Items.OfType<StructuralPart>().ToList();
            return GetSubdivisionClosestToPoints(subDivisions, xStart, xEnd);
        }

        private static StructuralPart GetSubdivisionClosestToMiddle(List<StructuralPart> subDivisions, double middle)
        {
            double smallestError = double.MaxValue;
            StructuralPart smallestErrorPart = null;
            foreach (var div in subDivisions)
            {
                if (div.Positions.Count >= 2)
                {
                    var xStart = div.Positions.First();
                    var xEnd = div.Positions.Last();

                    // Both endpoints are tested, so a part scores by whichever end lies closer to
                    // the midpoint.
                    if (Math.Abs(xStart.Value.Value - middle) < smallestError)
                    {
                        smallestErrorPart = div;
                        smallestError = Math.Abs(xStart.Value.Value - middle);
                    }

                    if (Math.Abs(xEnd.Value.Value - middle) < smallestError)
                    {
                        smallestErrorPart = div;
                        smallestError = Math.Abs(xEnd.Value.Value - middle);
                    }
                }
            }
            return smallestErrorPart;
        }

        private static double GetLppDiv2()
        {
            var workspace = GetWorkspace();
            if (workspace == null) return -1;
            var shipData = workspace.Items.OfType<ShipData>().FirstOrDefault();
            // Half of Lbp in meters, so 200 m gives 100. The result is 0 when no ShipData item
            // exists.
            return shipData?.MainDimensions.Lbp.ValueInMeter / 2 ?? 0;
        }
    }
}
