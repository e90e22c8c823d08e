/*
 * Holds the static settings shared by the intersect helper and small lookups over the structural
 * model. IntersectMode is process-wide state, meant to be changed through IntersectModeScope so it
 * is restored afterwards. In CreateCrossSectionOn3DModel mode, the Get…ToReference methods swap a
 * stiffener, plate or cut-out for its GlobalModelReference when one is set; otherwise they return
 * the input unchanged. The Find methods scan nested collections and return the first match whose
 * reference faces contain the given face, or null.
 */
namespace GALDALOR.Commons.StructuralModel.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Analyses;
    using Model;
    using Plugin.Interfaces;
    using RefGeometry;
    using SurfaceConcepts;
    using SurfaceGeometry;
    using SurfaceGeometry.Model.Intersection2D;

    public partial class ScantlingsIntersectHelper
    {
        private static bool ShowIntersectionErrorMessages { get; set; } = true;
        /// <summary>
        /// A single static value read by every caller, so a change here affects all intersect work
        /// until it is set back.
        /// </summary>
        public static IntersectMode IntersectMode
        {
            get;
            set;
        } = IntersectMode.Normal;
        /// <summary>
        /// Spacing and search limits are in metres and are static, so a change applies to every
        /// later call.
        /// </summary>
        public static double MaximumDistanceToSearchForTrvStiffenersInMeter { get; set; } = 10;
        public static double MaximumSpacingOfTransverseStiffenersInMeter { get; set; } = 8;
        public static double StandardSpacingOfTransverseStiffenersInMeter { get; set; } = 8;

        public enum ProjectionIntersectionResult
        {
            NoResult,
            ProjectedSuccessfully,
            IntersectedSuccessfully
        }
        public enum PanelProjectionTypes
        {
            /// <summary>
            /// Default value
            /// </summary>
            None,
            Projection,
            InPlane
        }

        /// <summary>
        /// Links a Curve Point to a Face from a list of remaining Faces.
        /// </summary>
        /// <remarks>Removes the face from the list of remaining faces.</remarks>
        private static Face? GetFaceFromCurvePoint(ICollection<Face> remainingEppFaces, PointObject curvePoint)
        {
            // Link FaceEntries to a Face
            foreach (var face in remainingEppFaces)
            {
                // A face matches as soon as any one of its edge curves is among the point's
                // intersection curves.
                foreach (var edge in face.Edges)
                {
                    if (curvePoint.IntersectionCurves.Contains(edge.Curve))
                    {
                        // The face is removed while the outer foreach is still running, but the
                        // return right after means the enumerator is never advanced again.
                        remainingEppFaces.Remove(face);
                        return face;
                    }
                }
            }

            // When nothing matches, the collection is left unchanged.
            return null;
        }

        /// <summary>
        /// Returns the first Epp, in panel.Epps order, that has a reference face wrapping the given
        /// face, so the order of the Epps decides which one wins if several match.
        /// </summary>
        private static Analyses.Epp? FindEppOnProjection(Model.Panel panel, Face face)
        {
            foreach (var epp in panel.Epps)
            {
                foreach (var refFace in epp.Faces)
                {
                    if (refFace.Faces.Contains(face))
                    {
                        return epp;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Searches every plate intersection of every plate in the Epp and returns the first whose
        /// reference faces contain the face.
        /// </summary>
        private static EppPlateIntersection? FindEppPlateIntersectionOnProjection(Analyses.Epp epp, Face face)
        {
            foreach (var plate in epp.Plates)
            {
                foreach (var epi in plate.EppPlateIntersections)
                {
                    foreach (var refFace in epi.Faces)
                    {
                        if (refFace.Faces.Contains(face))
                        {
                            return epi;
                        }
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Appends one 2D wrapper per span plate intersection and never clears the target list
        /// first, so a second call adds the same entries again.
        /// </summary>
        private static void CreateStiffenerSpanPlateIntersection(Stiffener stiffener, TrvPlateStiffener2DIntersect stiffenerIntersect)
        {
            foreach (var trvSubVision in stiffener.StiffenerSpanPlateIntersections)
            {
                stiffenerIntersect.TrvPlateStiffenerSpanPlateIntersections.Add(new TrvPlateStiffenerSpanPlateIntersection2D(trvSubVision));
            }
        }

        /// <summary>
        /// Always use the original model for intersect algorithm.
        /// To make other scantlings not connected to the original model work, i.e:
        /// model.GetCloseTransverseFrames(plate.PlaneSurface);
        /// </summary>
        private static Stiffener GetStiffenerToReference(Stiffener stiffener)
        {
            // Outside this mode the stiffener is always returned as passed in.
            if (IntersectMode == IntersectMode.CreateCrossSectionOn3DModel)
            {
                if (stiffener.GlobalModelReference.HasValue)
                {
                    // Uses the linked stiffener from the global model, so the intersect work runs
                    // against the original model and not against the copy.
                    return stiffener.GlobalModelReference;
                }
            }
            return stiffener;
        }
        /// <summary>
        /// This is the same condition the Get…ToReference methods check before they look at
        /// GlobalModelReference.
        /// </summary>
        private static bool ShouldUseGlobalStiffenerReference()
        {
            // True only in TempProjection mode (CreateCrossSectionOn3DModel), as in the helpers.
            return IntersectMode == IntersectMode.CreateCrossSectionOn3DModel;
        }

        internal static Plate GetPlateToReference(Plate plate)
        {
            // If the mode is set but the plate has no GlobalModelReference, the plate itself is
            // returned.
            if (IntersectMode == IntersectMode.CreateCrossSectionOn3DModel)
            {
                if (plate.GlobalModelReference.HasValue)
                {
                    return plate.GlobalModelReference;
                }
            }
            return plate;
        }
        private static CutOut GetCutOutToReference(CutOut cutOut)
        {
            // Follows the same rule as the plate and stiffener lookups: the global reference is
            // used only in this mode and only when it is present.
            if (IntersectMode == IntersectMode.CreateCrossSectionOn3DModel)
            {
                if (cutOut.GlobalModelReference.HasValue)
                {
                    return cutOut.GlobalModelReference;
                }
            }
            return cutOut;
        }
    }
}
