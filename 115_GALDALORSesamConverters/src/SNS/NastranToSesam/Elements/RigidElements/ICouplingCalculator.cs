/*
 * Computes factor entries coupling translation to rotation from two node points, depNode and
 * indNode, and an array of dofVals.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.RigidElements
{
    public interface ICouplingCalculator
    {
        List<FactorEntry> CalculateCouplingBetweenTranslationAndRotation(Point3D depNode, Point3D indNode, int[] dofVals);
    }
}
