/*
 * Lists two solution methods for maximum Kg, with TransformationMethod as the zero default.
 */
using GALDALOR.Sesam.Commons.Hydro.Analysis;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

public enum MaximumKgSolutionMethods
{
    TransformationMethod,
    BinarySearchMethod
}
