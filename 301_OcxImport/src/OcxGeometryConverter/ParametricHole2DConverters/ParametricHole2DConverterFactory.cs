/*
 * Picks the hole converter that matches the runtime type of a parametric 2D hole, and has the
 * shared converter factory build it with that hole. Types are tried in order: circle,
 * super-elliptical, symmetrical hole, rectangular. The first match wins, so a subtype of an
 * earlier type gets that earlier type's converter.
 */
using System;
using OcxReader.OcxConceptModel;
using OcxImport.Interfaces;

namespace OcxImport.OcxGeometryConverter.ParametricHole2DConverters
{
    public class ParametricHole2DConverterFactory
    {
        public ParametricHole2DConverterFactory(IOcxConverterFactory converterFactory)
        {
            ConverterFactory = converterFactory;
        }
        private IOcxConverterFactory ConverterFactory { get; }

        public ParametricHole2DConverterBase Create(ParametricHole2D parametricHole2D)
        {
            var parametricCircle = parametricHole2D as ParametricCircle;
            if (parametricCircle != null)
                return ConverterFactory.Create<ParametricCircleConverter>(parametricCircle);
            var superElliptical = parametricHole2D as SuperElliptical;
            if (superElliptical != null)
                return ConverterFactory.Create<SuperEllipticalConverter>(superElliptical);
            var holeWithOtherShape = parametricHole2D as SymmetricalHole;
            if (holeWithOtherShape != null)
                return ConverterFactory.Create<SymmetricalHoleConverter>(holeWithOtherShape);
            var rectangular = parametricHole2D as Rectangular;
            if (rectangular != null)
                return ConverterFactory.Create<RectangularConverter>(rectangular);
            // Any other hole type raises ArgumentException. A null hole fails every cast and then
            // throws NullReferenceException at GetType instead.
            throw new ArgumentException($"Type {parametricHole2D.GetType()} is not supported in ParametricHole2DConverter.");
        }
    }
}
