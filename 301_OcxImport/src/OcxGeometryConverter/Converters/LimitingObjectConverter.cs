/*
 * Maps each limiting object of a panel, in order, to one limit: a free-edge curve in global
 * coordinates, a grid plane given by axis and coordinate, or the surface of the model panel
 * converted earlier from the panel the object points to. The cases are tried in that order, and
 * every limit also gets the object's bounding box. An object that fits none of them stops the
 * whole conversion with an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OcxImport.ExtensionMethods;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter.Tools;
using OcxReader;
using OcxReader.OcxConceptModel;
using OcxReader.Tools;

namespace OcxImport.OcxGeometryConverter
{
    /// <summary>
    /// Converts the limiting objects of a panel, in their order, into limits of a surface object: a free-edge
    /// curve, a grid plane coordinate, or the surface of the limiting panel converted before.
    /// </summary>
    public class LimitingObjectConverter : DexConverterBase
    {
        public LimitingObjectConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, LimitedBy limitedBy)
            : base(model, geometryService, vessel, factory)
        {
            LimitedBy = limitedBy;
        }

        public LimitingObjectConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, LimitedBy limitedBy, GeometryPartConceptModel overrideModel)
            : this(model, geometryService, vessel, factory, limitedBy)
        {
            // With an override model, free-edge curves are created in it instead of in the
            // converter's own model.
            OverrideModel = overrideModel;
        }

        private LimitedBy LimitedBy { get; }
        private GeometryPartConceptModel OverrideModel { get; }

        protected override void Validate()
        {
            if (LimitedBy?.LimitingObjects == null)
                throw new ArgumentException($"{nameof(LimitingObjectConverter)} set with Invalid data: no limiting objects.");
        }

        public IEnumerable<SurfaceObjectLimitData> Convert()
        {
            Validate();
            // Validate runs first, so a missing list throws ArgumentException here. ToList
            // converts every limit now, so a failing one throws from this call.
            return LimitedBy.LimitingObjects.Select(ConvertLimit).ToList();
        }

        private SurfaceObjectLimitData ConvertLimit(LimitingObject limitingObject)
        {
            SurfaceObjectLimitData limit;
            if (limitingObject.IsFreeEdgeCurve3DRef())
            {
                var curvesConverter = OverrideModel == null ? DexConverterFactory.Create<OcxCurvesConverter>() : DexConverterFactory.Create<OcxCurvesConverter>(OverrideModel);
                // The curve is named FreeEdge_ followed by the object's UniqueId.
                limit = new SurfaceObjectLimitData(curvesConverter.ConvertToGlobalCoords(limitingObject.FreeEdgeCurve3D, "FreeEdge_" + limitingObject.UniqueId));
            }
            else if (limitingObject.RefPlane != null)
            {
                // X and Y map straight across, and any other plane type becomes Z.
                var plane = limitingObject.RefPlane.IntersectPlane == PlaneTypeEnum.X ? EnumIntersectPlane.X : limitingObject.RefPlane.IntersectPlane == PlaneTypeEnum.Y ? EnumIntersectPlane.Y : EnumIntersectPlane.Z;
                // The invariant culture keeps a dot as the decimal separator, so 12.5 gives "12.5"
                // in any locale.
                limit = new SurfaceObjectLimitData(limitingObject.RefPlane.Value.ToString(CultureInfo.InvariantCulture), plane);
            }
            else if (limitingObject.OcxItemPtr != null && GetConvertedSurface(limitingObject.OcxItemPtr) is SurfaceConceptBase surface)
            {
                // The panel the object points to must already be converted and carry its external
                // reference. Otherwise this branch fails and the object reaches the exception.
                limit = new SurfaceObjectLimitData(surface);
            }
            else
            {
                throw new NotSupportedException($"Limiting object {limitingObject.UniqueId} refers to no converted panel, grid plane or free edge.");
            }

            limit.BoundingBox = limitingObject.GetBoundingBox();
            return limit;
        }

        /// <summary>
        /// The surface on the model panel that was made from the panel the pointer names.
        /// </summary>
        private SurfaceConceptBase GetConvertedSurface(OcxItemPtr pointer)
        {
            // Searches the panels of all structural objects for the first one whose external
            // reference the pointer names, and takes that panel's first surface concept. Null
            // comes back when no panel or surface matches.
            var modelPanel = Model.StructuralObjects.SelectMany(x => x.Panels)
                .FirstOrDefault(x => x.ExternalReference != null && pointer.IsPointerTo(x.ExternalReference));
            return modelPanel?.GetSurfaceConceptsOnPanel()?.FirstOrDefault();
        }
    }
}
