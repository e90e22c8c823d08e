/*
 * Holds the curve collections gathered for one piece of geometry, grouped by role (seams, free
 * edges, face boundaries, outer contour, face edges), plus a list of limit surface names.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using System.Xml.Serialization;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class OcxGeometryContainer : ErrorInfo
    {
        /// <summary>
        /// Four curve lists start empty, but OuterContour and LimitSurfaceNames stay null until a
        /// caller assigns them.
        /// </summary>
        public OcxGeometryContainer()
        {
            Seams = new List<CurveConcept>();
            FreeEdgeCurves = new List<CurveConcept>();
            FaceBoundaryCurves = new List<CurveConcept>();
            FaceEdges = new List<CurveConcept>();
        }

        public List<CurveConcept> Seams { get; set; }
        public List<CurveConcept> FreeEdgeCurves { get; set; }
        public List<CurveConcept> FaceBoundaryCurves { get; set; }
        public List<CurveConcept> OuterContour { get; set; }
        public List<String> LimitSurfaceNames { get; set; }
        public List<CurveConcept> FaceEdges { get; set; }
    }
}
