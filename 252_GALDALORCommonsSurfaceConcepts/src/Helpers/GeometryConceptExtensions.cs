using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers;

public static class GeometryConceptExtensions
{
    /// <summary>
    /// Gets the surface targets of a geometry concept.
    /// </summary>
    public static List<SurfaceConceptBase> GetSurfaceTargets(this IGeometryConcept geometryObject)
    {
        var returnlist = new List<SurfaceConceptBase>();

        if (geometryObject == null)
            return returnlist;

        // Referrers that the source also refers back to are left out, so two objects referring to
        // each other are not seen as targets of each other.
        foreach (var referrer in GetSurfaceReferrers(geometryObject).Where(s => s != null))
        {
            var list = GetSurfaceReferrers(referrer).ToList();
            if (!list.Contains(geometryObject))
            {
                returnlist.Add(referrer);
            }
        }

        return returnlist;
    }

    /// <summary>
    /// Get all surfaces referring the geometry object (referred from the objects geometry concept "referrers")
    /// </summary>
    private static List<SurfaceConceptBase> GetSurfaceReferrers(IGeometryConcept geometryObject)
    {
        var valueList = new List<SurfaceConceptBase>();

        if (geometryObject == null)
            return valueList;

        //referrers = the surfaces referring geometry
        //but there may be geometry concepts like curves that also refer the geo object, but are not children of the part
        // - then skip those referrers
        //Curves are referred by bifurcated curves, hiding the reference to a surface, and fx. point concepts/curves were the surface is not in the branch

        foreach (var referrer in geometryObject.GetReferrers().Where(r => r?.GetAncestor<GeometryPartConceptModel>() != null))
        {
            var surface = referrer as SurfaceConceptBase;

            surface ??= referrer.GetAncestor<SurfaceConceptBase>();

            if (surface != null)
            {
                valueList.Add(surface);
            }
        }

        return valueList;
    }

    /// <summary>
    /// Gets the geometry concept targets (curves/point concepts) of a geometry concept.
    /// </summary>
    public static List<IGeometryConcept> GetGeometryConceptTargets(this IGeometryConcept geometryObject)
    {
        var returnlist = new List<IGeometryConcept>();

        if (geometryObject == null)
            return returnlist;

        // Same rule as for surface targets: a referrer that also refers back to the object is not
        // a target.
        foreach (var referrer in GetGeometryConceptReferrers(geometryObject).Where(s => s != null))
        {
            var list = GetGeometryConceptReferrers(referrer);
            if (!list.Contains(geometryObject))
            {
                returnlist.Add(referrer);
            }
        }

        return returnlist;
    }

    /// <summary>
    /// Get all geometry concepts (curves and point concepts) referring the geometry concept (curve or point concept)
    /// (referred from the objects geometry concept "referrers")
    /// </summary>
    private static List<IGeometryConcept> GetGeometryConceptReferrers(IGeometryConcept geometryObject)
    {
        var returnList = new List<IGeometryConcept>();

        if (geometryObject == null)
            return returnList;

        //referrers = the geom. concepts referring geometry
        //but there may be relational objects that also refer the geo object, but are not children of the part
        // - then skip those referrers
        //Curves are referred by bifurcated curves, hiding the reference to a surface

        foreach (var referrer in geometryObject.GetReferrers().Where(r => r?.GetAncestor<GeometryPartConceptModel>() != null))
        {
            var geometryConcept = referrer as IGeometryConcept;

            // A referrer that is not a geometry concept is mapped to its nearest geometry concept
            // ancestor. Referrers with none are dropped.
            geometryConcept ??= referrer.GetAncestor<IGeometryConcept>();

            if (geometryConcept != null)
            {
                returnList.Add(geometryConcept);
            }
        }

        return returnList;
    }

    /// <summary>
    /// Get all surface concepts inside the Geometry Part that contains this object.
    /// </summary>
    public static IEnumerable<SurfaceConceptBase> GetSurfacesInGeometryPart(this RelationalObject obj)
    {
        var part = obj?.GetAncestor<GeometryPartConceptModel>();
        if (part == null)
        {
            return new List<SurfaceConceptBase>();
        }

        var list = part.Surfaces.ToList();
        // General panels inside combined panels are added to the result, so callers see surfaces
        // that are not in part.Surfaces.
        list.AddRange(part.CombinedPanels.SelectMany(cp => cp.GeneralPanels));

        return list;
    }

    /// <summary>
    /// Get all curves inside the Geometry Part that contains this object.
    /// </summary>
    public static IEnumerable<CurveConcept> GetCurvesInGeometryPart(this RelationalObject obj)
    {
        var part = obj?.GetAncestor<GeometryPartConceptModel>();
        if (part == null)
        {
            return new List<CurveConcept>();
        }

        // This returns the part's own collection rather than a copy, while the surface variant
        // returns a new list.
        return part.Curves;
    }
}
