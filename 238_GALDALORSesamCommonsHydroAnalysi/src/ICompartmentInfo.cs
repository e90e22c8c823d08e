/*
 * A read-only view whose getters are marked pure. It gives a compartment's evaluated fluid volume
 * and centre of gravity, along with the free surface area, centre, height and moment matrix.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    public interface ICompartmentInfo
    {
        ICompartment Compartment
        { [Pure] get; }

        Point3D FluidCenterOfGravity
        { [Pure] get; }

        double FluidVolume
        { [Pure] get; }

        double FreeSurfaceArea
        { [Pure] get; }

        Point3D FreeSurfaceCenter
        { [Pure] get; }

        double FreeSurfaceZ
        { [Pure] get; }

        double [,] FreeSurfaceMoment
        { [Pure] get; }
    }
}
