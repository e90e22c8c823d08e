/*
 * Computes factor entries that couple translation to rotation between a dependent and an
 * independent point, for the given dofVals.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.RigidElements;

public interface ICouplingCalculator
{
    List<FactorEntry> CalculateCouplingBetweenTranslationAndRotation(Point3D depNode, Point3D indNode,
        int[] dofVals);
}
