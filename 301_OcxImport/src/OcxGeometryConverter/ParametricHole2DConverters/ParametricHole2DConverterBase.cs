/*
 * Shared base for converters that turn a parametric 2D hole description into an OcxCurve. Each
 * subclass supplies Convert. The two static helpers each build a curve holding a single segment:
 * an arc through three points, or a straight line between two points. The rectangular converter
 * chains such curves into a closed outline.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using OcxReader.OcxConceptModel;
using OcxImport.Interfaces;

namespace OcxImport.OcxGeometryConverter.ParametricHole2DConverters
{
    public abstract class ParametricHole2DConverterBase : DexConverterBase
    {
        public abstract OcxCurve Convert();

        protected ParametricHole2DConverterBase(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory dexConverterFactory) 
            : base(model, geometryService, vessel, dexConverterFactory)
        {
        }

        /// <summary>
        /// The arc is fixed by three points on it rather than by a centre and radius, so callers
        /// pass a middle point lying on the intended arc between start and end.
        /// </summary>
        protected static OcxCurve CreateCircumArc3D(Point3D start, Point3D intermediate, Point3D end)
        {
            return new OcxCurve
            {
                Segments = new List<CircumArc3D>
                {
                    new CircumArc3D()
                    {
                        Start = start,
                        Intermediate = intermediate,
                        End = end
                    }
                }
            };
        }

        /// <summary>
        /// Wraps a two-point Line3D as the only segment of a new OcxCurve; the points keep whatever
        /// Z value they carry.
        /// </summary>
        protected static OcxCurve CreateLine2D(Point3D p1, Point3D p2)
        {
            return new OcxCurve
            {
                Segments = new List<Line3D>
                {
                    new Line3D
                    {
                        Points3D = new List<Point3D>
                        {
                            p1, p2
                        }
                    }
                }
            };
        }

        protected override void Validate()
        {
        }
    }
}
