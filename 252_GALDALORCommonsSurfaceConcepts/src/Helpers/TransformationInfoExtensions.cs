/*
 * Applies a reflection, move-to or translation, each tied to one axis plane, to a length or to the
 * text expression of a length parameter. Nothing changes when the transformation is null or its
 * plane differs from the parameter's axis. Reflection about a plane at v sends L to 2v − L, MoveTo
 * replaces L with v, and Translation, in the expression methods only, adds v, all in metres. The
 * expression methods write numbers with invariant culture and fold simple expressions to a
 * literal. CopyFrom and CopyFromRelative copy a parameter and then rewrite its expression and
 * fallback value with these rules.
 */
using System;
using System.Globalization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using QuantityTypes;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public static class TransformationInfoExtensions
    {
        /// <summary>
        /// Example: with the mirror plane at 3 m, a length of 1 m gives -1 m + 2 × 3 m = 5 m; a
        /// length of 3 m lies on the plane and is returned as is.
        /// </summary>
        public static Length TransformLength(this TransformationInfo info, Length length, EnumCoordinate axis)
        {
            if (info is null)
                return length;

            switch (info.Modification)
            {
                case EnumTransformationType.Reflection:
                {
                    if (info.Axis != axis.ToEnumIntersectPlane())
                        return length;

                    if (Math.Abs(info.TransformationValue - length.ConvertTo(Length.Metre)) <= Tolerance.Snap1D)
                        return length;

                    // At a plane through zero the mirror is plain negation.
                    if (Math.Abs(info.TransformationValue) < Tolerance.Snap1D)
                        return length * -1;

                    return length * -1 + 2.0 * (info.TransformationValue * Length.Metre);
                }

                case EnumTransformationType.MoveTo:
                {
                    // MoveTo sets the length to the absolute value v, replacing it rather than
                    // shifting it.
                    return info.Axis != axis.ToEnumIntersectPlane()
                        ? length 
                        : info.TransformationValue * Length.Metre;
                }

                // Translation also lands here, so this method leaves translated lengths unchanged.
                default:
                    return length;
            }
        }

        /// <summary>
        /// Example: the expression "a + 1" mirrored in a plane at 2.5 m becomes "(a + 1) * (-1) + 2
        /// * (2.5 m)". The old expression is wrapped in brackets so that its own operators keep
        /// their precedence.
        /// </summary>
        public static string TransformLengthParameterExpression(this TransformationInfo info,
            LengthParameter oldParameter, EnumCoordinate axis)
        {
            if (info is null)
                return oldParameter.Expression;
            
            switch (info.Modification)
            {
                case EnumTransformationType.Reflection:
                {
                    if (info.Axis != axis.ToEnumIntersectPlane())
                        return oldParameter.Expression;

                    // The test uses the evaluated value, so a parameter lying on the mirror plane
                    // keeps its expression.
                    if (Math.Abs(info.TransformationValue - oldParameter.ValueInMeter) <= Tolerance.Snap1D)
                        return oldParameter.Expression;

                    // At a zero plane, simple expressions are negated directly instead of wrapped,
                    // so they stay simple.
                    if (Math.Abs(info.TransformationValue) < Tolerance.Snap1D &&
                        oldParameter.ShouldReturnSimplifiedExpression_Reflection(out string simplifiedExpression))
                        return simplifiedExpression;
                    
                    if (Math.Abs(info.TransformationValue) < Tolerance.Snap1D)
                        return $"({oldParameter.Expression}) * (-1)";
                    
                    return $"({oldParameter.Expression}) * (-1) + 2 * ({info.TransformationValue.ToString(CultureInfo.InvariantCulture)} m)";
                }

                case EnumTransformationType.MoveTo:
                {
                    // MoveTo drops the old expression in favour of a literal such as "4.2 m".
                    return info.Axis != axis.ToEnumIntersectPlane()
                        ? oldParameter.Expression
                        : $"{info.TransformationValue.ToString(CultureInfo.InvariantCulture)} m";
                }
                
                // Example: a simple expression worth 1.5 m translated by 0.25 becomes "1.75m", and
                // a non-simple "a * 2" translated by -0.3 becomes "a * 2 - 0.3m". Shifts within
                // Snap1D keep the expression.
                case EnumTransformationType.Translation:
                {
                    if (info.Axis != axis.ToEnumIntersectPlane())
                        return oldParameter.Expression;

                    if (Math.Abs(info.TransformationValue) <= Tolerance.Snap1D)
                        return oldParameter.Expression;
                    
                    if (oldParameter.ShouldReturnSimplifiedExpression_Translation(info.TransformationValue, out string simplifiedExpression))
                        return simplifiedExpression;
                    
                    // Shifts within Snap1D have already returned, so a value below Snap1D here is
                    // negative. It is written as a subtraction of its magnitude rather than as "+
                    // -0.3m".
                    if (info.TransformationValue < Tolerance.Snap1D)
                        return $"{oldParameter.Expression} - {Math.Abs(info.TransformationValue).ToString(CultureInfo.InvariantCulture)}m";

                    return $"{oldParameter.Expression} + {info.TransformationValue.ToString(CultureInfo.InvariantCulture)}m";
                }
                
                default:
                    return oldParameter.Expression;
            }
        }
        
        /// <param name="oldParameter">The parameter that will be computed</param>
        /// <param name="axis">The direction of the parameter</param>
        /// <param name="info">The transformation info to check against.</param>
        /// <returns>A string representing the computed parameter</returns>
        private static string TransformRelativeLengthParameterExpression(this TransformationInfo info, LengthParameter oldParameter, EnumCoordinate axis)
        {
            if (info is null)
                return oldParameter.Expression;

            // A relative length is an offset, so only a reflection on the matching plane changes
            // it, and only by a sign flip, with no 2v term.
            if (info.Modification != EnumTransformationType.Reflection ||
                info.Axis != axis.ToEnumIntersectPlane())
                return oldParameter.Expression;
   
            if (Math.Abs(info.TransformationValue - oldParameter.ValueInMeter) < Tolerance.Snap1D)
                return oldParameter.Expression;

            return oldParameter.ShouldReturnSimplifiedExpression_Reflection(out string simplifiedExpression)
                ? simplifiedExpression
                : $"({oldParameter.Expression}) * (-1)";
        }

        /// <summary>
        /// A null transformation gives a plain copy. Without a mapping, the new expression comes
        /// from the original. With one, the original is first copied through the mapping and the
        /// copy's expression is transformed instead. The fallback value is always transformed from
        /// the original's.
        /// </summary>
        public static void CopyFrom(this LengthParameter lengthParameter, LengthParameter originalParameter, EnumCoordinate parameterAxis, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (transInfo is null)
            {
                lengthParameter.CopyFrom(originalParameter, mapping);
                return;
            }
            
            if (mapping is null)
            {
                lengthParameter.Expression = transInfo.TransformLengthParameterExpression(originalParameter, parameterAxis);
                lengthParameter.FallbackValueInMeter = transInfo.TransformCoordinate(
                    originalParameter.FallbackValueInMeter, parameterAxis.ToEnumIntersectPlane());
            }
            else
            {
                lengthParameter.CopyFrom(originalParameter, mapping);
                lengthParameter.Expression = transInfo.TransformLengthParameterExpression(lengthParameter, parameterAxis);
                lengthParameter.FallbackValueInMeter = transInfo.TransformCoordinate(originalParameter.FallbackValueInMeter, parameterAxis.ToEnumIntersectPlane());
            }
        }
        /// <summary>
        /// Follows the same steps as CopyFrom, but uses the relative expression rule and
        /// TransformRelativeCoordinate for the fallback value.
        /// </summary>
        public static void CopyFromRelative(this LengthParameter lengthParameter, LengthParameter originalParameter, EnumCoordinate parameterAxis, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (transInfo is null)
            {
                lengthParameter.CopyFrom(originalParameter, mapping);
                return;
            }
            
            if (mapping is null)
            {
                lengthParameter.Expression = transInfo.TransformRelativeLengthParameterExpression(originalParameter, parameterAxis);
                lengthParameter.FallbackValueInMeter = transInfo.TransformRelativeCoordinate(
                    originalParameter.FallbackValueInMeter, parameterAxis.ToEnumIntersectPlane());
            }
            else
            {
                lengthParameter.CopyFrom(originalParameter, mapping);
                lengthParameter.Expression = transInfo.TransformRelativeLengthParameterExpression(lengthParameter, parameterAxis);
                lengthParameter.FallbackValueInMeter = transInfo.TransformRelativeCoordinate(originalParameter.FallbackValueInMeter, parameterAxis.ToEnumIntersectPlane());
            }
        }

        /// <summary>
        /// For a simple expression, leading minus signs are stripped from the space-trimmed text
        /// ("-2 m" becomes "2 m"); otherwise a minus is prefixed to the unchanged expression ("2 m"
        /// becomes "-2 m"). For any other expression it returns false, so callers wrap the
        /// expression instead.
        /// </summary>
        private static bool ShouldReturnSimplifiedExpression_Reflection(this ParameterWithScriptingExpression oldParameter,
            out string simplifiedExpression)
        {
            simplifiedExpression = null;

            if (oldParameter.HasSimpleExpression())
            {
                var trimmedExpressionString = oldParameter.Expression.TrimStart(' ');
                if (trimmedExpressionString[0] == '-')
                {
                    simplifiedExpression = trimmedExpressionString.TrimStart('-');
                    return true;
                }

                simplifiedExpression = "-" + oldParameter.Expression;
                return true;
            }

            return false;
        }
        /// <summary>
        /// For a simple expression the result is a literal: the evaluated value plus delta, in
        /// metres and written with invariant culture.
        /// </summary>
        private static bool ShouldReturnSimplifiedExpression_Translation(this LengthParameter oldParameter, double delta, out string simplifiedExpression)
        {
            simplifiedExpression = null;

            if (oldParameter.HasSimpleExpression())
            {
                double translatedValue = oldParameter.ValueInMeter + delta;
                simplifiedExpression = translatedValue.ToString(CultureInfo.InvariantCulture) + "m";
                return true;
            }

            return false;
        }
    }
}
