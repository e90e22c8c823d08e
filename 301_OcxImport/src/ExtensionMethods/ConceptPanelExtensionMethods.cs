/*
 * Helpers for concept panels: adding typed children to a panel, reading its outer contour, and
 * turning a panel into an external reference. The contour helpers build on HasOuterContour. A
 * panel with no contour gets a null bounding box and an empty point list rather than an exception.
 */
using System;
using GALDALOR.Commons.Plugin.Service.Model;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using System.Collections.Generic;
using System.Linq;
using OcxImport.Interfaces;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceConcepts.Curves;
using GALDALOR.Commons.SurfaceGeometry;
using OcxImport.OcxGeometryConverter;
using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;

namespace OcxImport.ExtensionMethods
{
    public static class ConceptPanelExtensionMethods
    {
        /// <summary>
        /// The target list is picked from the exact runtime type of the first item, compared with
        /// GetType, so subclasses are not matched. Every item is then cast to that type, and a
        /// mixed list fails with a cast exception while the range is being added. Missing lists are
        /// created before adding.
        /// </summary>
        public static void AddRange(this Panel panel, List<EntityBase> items)
        {
            if (!items.Any())
            {
                return;
            }

            // An empty list has already returned, so First() cannot throw here.
            var derivingType = items.First().GetType();
            if (derivingType == typeof(Bracket))
            {
                if(panel.Brackets == null)
                {
                    panel.Brackets = new List<Bracket>();
                }

                panel.Brackets.AddRange(items.Select(x => (Bracket)x));
            }
            else if(derivingType == typeof(Stiffener))
            {
                if(panel.StiffenedBy == null)
                {
                    // A new StiffenedBy gets a new Stiffeners list; an existing StiffenedBy is kept
                    // and only gets a list when it has none.
                    panel.StiffenedBy = new StiffenedBy() { Stiffeners = new List<Stiffener>() };
                }

                if(panel.StiffenedBy.Stiffeners == null)
                {
                    panel.StiffenedBy.Stiffeners = new List<Stiffener>();
                }

                panel.StiffenedBy.Stiffeners.AddRange(items.Select(x => (Stiffener)x));
            }
            else if(derivingType == typeof(Plate))
            {
                if (panel.Plates == null)
                {
                    panel.Plates = new List<Plate>();
                }

                panel.Plates.AddRange(items.Select(x => (Plate)x));
            }
            else
            {
                // Any type other than Bracket, Stiffener or Plate is rejected. The panel is not
                // changed.
                throw new NotImplementedException($"Adding element of type {derivingType} to panel not implemented.");
            }
        }

        /// <summary>
        /// A null contour and an empty contour both count as no contour.
        /// </summary>
        public static bool HasOuterContour(this PanelBase panel)
        {
            return panel.OuterContour != null && panel.OuterContour.Any();
        }

        /// <summary>
        /// Returns null when there is no outer contour; callers must check for it.
        /// </summary>
        public static BoundingBox GetBoundingBoxFromOuterContour(this PanelBase panel, IOcxConverterFactory converterFactory)
        {
            return panel.HasOuterContour() ? new BoundingBox(panel.GetPointsFromOuterContour(converterFactory)) : null;
        }

        public static IEnumerable<Point3D> GetPointsFromOuterContour(this PanelBase panel, IOcxConverterFactory converterFactory)
        {
            // The converter turns each contour into global coordinates, and the points of all
            // contours are joined into one sequence in contour order.
            return panel.HasOuterContour() ? converterFactory.Create<OcxCurvesConverter>().ConvertToGlobalCoordsContours(panel.OuterContour).SelectMany(x => x.GetPoints()) : new List<Point3D>();
        }

        /// <summary>
        /// A blank name or id becomes an empty string. A guid that cannot be parsed becomes
        /// Guid.Empty, never null.
        /// </summary>
        public static ExternalReference ToExternalReference(this Panel panel)
        {
            return new ExternalReference
            {
                Name = string.IsNullOrWhiteSpace(panel.Name) ? string.Empty : panel.Name,
                ID = string.IsNullOrWhiteSpace(panel.Id) ? string.Empty : panel.Id,
                GuidID = Guid.TryParse(panel.GuidRef, out var guid) ? guid : Guid.Empty
            };
        }
    }
}
