/*
 * Turns a parametric circle into a curve with one full circle in the XY plane, centred on the
 * origin, using the circle's diameter unchanged.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using OcxReader.OcxConceptModel;
using OcxImport.Interfaces;

namespace OcxImport.OcxGeometryConverter.ParametricHole2DConverters
{
    public class ParametricCircleConverter : ParametricHole2DConverterBase
    {
        private ParametricCircle ParametricCircle { get; }

        public override OcxCurve Convert()
        {
            // No offset or rotation is applied here, so the circle always sits at the origin with
            // a +Z normal, whatever the hole's placement elsewhere.
            var circle = new Circle3D
            {
                Center = new Point3D(0, 0, 0),
                Normal = Vector3D.UnitZ,
                Diameter = ParametricCircle.Diameter
            };
            return new OcxCurve
            {
                Segments = new List<Circle3D>
                {
                    circle
                }
            };
        }

        public ParametricCircleConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory dexConverterFactory, ParametricCircle parametricCircle) 
            : base(model, geometryService, vessel, dexConverterFactory)
        {
            ParametricCircle = parametricCircle;
        }

        protected override void Validate()
        {        
        }
    }
}
