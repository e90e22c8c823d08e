/*
 * Turns a stiffener from the structural model into a transverse stiffener on a capacity-model
 * panel. GetIntersectionAt projects an x position and intersects the stiffener with it, giving the
 * 2D intersection that GetAndAddTransverseStiffener consumes. That method picks the element kind
 * in a fixed order: bulkhead purpose first, then the main-frame flag, otherwise an arbitrary
 * transverse profile. It then copies material, external link, spacing, web angle, boundary and
 * corrosion data onto the new stiffener and creates its spans. Main frames get one span over the
 * whole stiffener, while other stiffeners get one span per supplied span intersection.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.CommonModels.Builders
{
    public class TransverseStiffenerModelBuilder
    {
        /// <summary>
        /// Returns null for a null stiffener. Otherwise it returns whatever the intersection helper
        /// finds at the projected x position.
        /// </summary>
        public static TrvStiffener2DIntersect GetIntersectionAt(Stiffener stiffener, double xPositionInMeters)
        {
            if (stiffener == null)
            {
                return null;
            }

            return ScantlingsIntersectHelper.TransverseStiffenerIntersection(
                ScantlingsIntersectHelper.GetXProjectionAt(xPositionInMeters), stiffener, null);
        }

        public static MTransverseStiffener GetAndAddTransverseStiffener(MPanel mPanel,
            double startPos, double endPos, MEnumSegmentSide side,
            TrvStiffener2DIntersect stiffenerIntersection, List<TransverseStiffener2DSpan> spanIntersections = null)
        {
            MTransverseStiffener mTransverseStiffener;
            Stiffener stiffener = stiffenerIntersection.Stiffener;
            // The intersection spacing is multiplied by 1000, so 0.75 becomes 750. This scaled
            // value is passed both to AddTransverseStiffener and to the span calculator.
            double spacing = stiffenerIntersection.Spacing * 1000;
            // Purpose is tested before IsMainFrameStiffener, so a bulkhead stiffener flagged as a
            // main frame still takes this branch.
            if (stiffenerIntersection.Purpose == StiffenerPurpose.Bulkhead)
            {
                // Compared with the other two branches, this call passes a fixed type code of 10.
                // It also passes zero where they pass height, flange breadth, web thickness and
                // flange thickness. Only the code, spacing, yield, k and buckling values come from
                // the stiffener.
                mTransverseStiffener = mPanel.AddTransverseStiffener(startPos, MEnumDistRef.End, endPos,
                    MEnumDistRef.End, side, MEnumLevel3Element.HorizontalStiffenerOld, 10, 0, 0,
                    stiffener.RusCode(), 0, 0, spacing, stiffener.Yield(), stiffener.K(), stiffener.BuckStiff());
            }
            else if (stiffener.IsMainFrameStiffener)
            {
                mTransverseStiffener = mPanel.AddTransverseStiffener(startPos, MEnumDistRef.End, endPos, MEnumDistRef.End,
                    side, MEnumLevel3Element.TransverseFrame, stiffener.StiffenerType(), stiffener.Height(), stiffener.FlangeBreadth(),
                    stiffener.RusCode(), stiffener.WebThickness(), stiffener.FlangeThickness(), spacing, stiffener.Yield(), stiffener.K(), stiffener.BuckStiff());
                mTransverseStiffener.MainFrameData.InHold1 = stiffener.InForemostCargoHold;
                mTransverseStiffener.MainFrameData.IsImmediatelyAbaftCollisionBulkhead = stiffener.ImmediatelyAbaftCollBhd;
                mTransverseStiffener.MainFrameData.FrameDistFromCollBhd = stiffener.FrameDistFromCollBhd;
                // Both lbWithoutSoftToe1 and Lb1 are filled from the same UpperBracketLa value.
                mTransverseStiffener.MainFrameData.lbWithoutSoftToe1 = stiffener.MainFrameEndBrackets.UpperBracketLa.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.Lb1 = stiffener.MainFrameEndBrackets.UpperBracketLa.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.tb1 = stiffener.MainFrameEndBrackets.UpperBracketLb.ValueInMillimeter;
                // Zero is stored when the bracket web height is flagged to be calculated. The
                // user-entered height is copied only when that flag is false.
                if (stiffener.MainFrameEndBrackets.CalculateUpperBracketWebHeight.Value)
                {
                    mTransverseStiffener.MainFrameData.Hwb1 = 0;
                }
                else
                {
                    mTransverseStiffener.MainFrameData.Hwb1 = stiffener.MainFrameEndBrackets.UpperBracketWebHeight.ValueInMillimeter;
                }
                mTransverseStiffener.MainFrameData.Twb1 = stiffener.MainFrameEndBrackets.UpperBracketWebThickness.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.Hfb1 = stiffener.MainFrameEndBrackets.UpperBracketFlangeBreadth.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.Tfb1 = stiffener.MainFrameEndBrackets.UpperBracketFlangeT.ValueInMillimeter;
                // A user-specified corrosion addition sets the override flag and its value.
                // Otherwise the flag is cleared explicitly, so an earlier override does not
                // linger.
                if (stiffener.MainFrameEndBrackets.CorrAddUBUserSpecified.HasValue)
                {
                    mTransverseStiffener.MainFrameData.IsCorrosionAdditionUpperBracketOverridden = true;
                    mTransverseStiffener.MainFrameData.CorrosionAdditionUpperBracketOverrideValue = stiffener.MainFrameEndBrackets.CorrAddUBUserSpecified.Value;
                }
                else
                {
                    mTransverseStiffener.MainFrameData.IsCorrosionAdditionUpperBracketOverridden = false;
                }

                // The lower bracket mirrors the upper one: LowerBracketLa feeds both
                // lbWithoutSoftToe2 and Lb2, and the web height becomes zero when it is flagged
                // for calculation.
                mTransverseStiffener.MainFrameData.lbWithoutSoftToe2 = stiffener.MainFrameEndBrackets.LowerBracketLa.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.Lb2 = stiffener.MainFrameEndBrackets.LowerBracketLa.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.tb2 = stiffener.MainFrameEndBrackets.LowerBracketLb.ValueInMillimeter;
                if (stiffener.MainFrameEndBrackets.CalculateLowerBracketWebHeight.Value)
                {
                    mTransverseStiffener.MainFrameData.Hwb2 = 0;
                }
                else
                {
                    mTransverseStiffener.MainFrameData.Hwb2 = stiffener.MainFrameEndBrackets.LowerBracketWebHeight.ValueInMillimeter;
                }
                mTransverseStiffener.MainFrameData.Twb2 = stiffener.MainFrameEndBrackets.LowerBracketWebThickness.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.Hfb2 = stiffener.MainFrameEndBrackets.LowerBracketFlangeBreadth.ValueInMillimeter;
                mTransverseStiffener.MainFrameData.Tfb2 = stiffener.MainFrameEndBrackets.LowerBracketFlangeT.ValueInMillimeter;
                if (stiffener.MainFrameEndBrackets.CorrAddLBUserSpecified.HasValue)
                {
                    mTransverseStiffener.MainFrameData.IsCorrosionAdditionLowerBracketOverridden = true;
                    mTransverseStiffener.MainFrameData.CorrosionAdditionLowerBracketOverrideValue = stiffener.MainFrameEndBrackets.CorrAddLBUserSpecified.Value;
                }
                else
                {
                    mTransverseStiffener.MainFrameData.IsCorrosionAdditionLowerBracketOverridden = false;
                }
            }
            else
            {
                mTransverseStiffener = mPanel.AddTransverseStiffener(startPos, MEnumDistRef.End, endPos,
                    MEnumDistRef.End, side, MEnumLevel3Element.TransverseArbitraryProfile, stiffener.StiffenerType(),
                    stiffener.Height(), stiffener.FlangeBreadth(), stiffener.RusCode(), stiffener.WebThickness(),
                    stiffener.FlangeThickness(), spacing, stiffener.Yield(), stiffener.K(), stiffener.BuckStiff());
            }

            // If AddTransverseStiffener yields no stiffener, nothing further is set and the caller
            // receives null.
            if (mTransverseStiffener == null)
            {
                return null;
            }

            mTransverseStiffener.Name = stiffener.IdNo.ToString();
            // The material id and tensile strength come from the stiffener itself. The steel type
            // and name are looked up in the material table by that id.
            mTransverseStiffener.Material.RefIdToCMaterials = stiffener.MaterialId;
            mTransverseStiffener.Material.TensileStrength = stiffener.TensileStrength();
            mTransverseStiffener.Material.MaterialTypeId =
               (MEnumSteelType)Materials.GetMaterialTypeIdFromId(stiffener.MaterialId);
            mTransverseStiffener.Material.Name = Materials.GetNameFromId(stiffener.MaterialId);
            mTransverseStiffener.Properties.ExternalLink.Name = stiffener.Name;
            // The guid is the intersection's id, not the stiffener's, while Object holds the
            // stiffener instance.
            mTransverseStiffener.Properties.ExternalLink.Guid = stiffenerIntersection.Id.ToString();
            mTransverseStiffener.Properties.ExternalLink.Object = stiffener;
            mTransverseStiffener.SpacingUpper = stiffenerIntersection.SpacingUpper;
            mTransverseStiffener.SpacingLower = stiffenerIntersection.SpacingLower;
            // The web angle is converted to its difference from 90 degrees. For example, 90° gives
            // 0 and 75° gives 15. The stored value is replaced only when it differs by more than
            // the default tolerance.
            double wpVal = 90d - stiffenerIntersection.WebAngleInDegrees;
            if (System.Math.Abs(wpVal - mTransverseStiffener.WebPP) > Tolerance.Default)
            {
                mTransverseStiffener.WebPP = wpVal;
            }

            mTransverseStiffener.BoundaryCondition = stiffener.BoundaryCondition;
            mTransverseStiffener.IceFrameEndBracket = stiffener.IceFrameEndBracketValue;
            mTransverseStiffener.SupportFixity = stiffener.SupportFixity;
            mTransverseStiffener.LoadDistribStringer = stiffener.LoadDistribStringer;
            // Web and flange corrosion overrides are ignored for bulkhead stiffeners, even when
            // the user has specified a value.
            if (stiffener.CorrAddWebUserSpecified.HasValue && stiffener.Purpose != StiffenerPurpose.Bulkhead)
            {
                mTransverseStiffener.IsCorrosionAdditionWebOverridden = true;
                mTransverseStiffener.CorrosionAdditionWebOverrideValue = stiffener.CorrAddWebUserSpecified.Value;
            }
            else
            {
                mTransverseStiffener.IsCorrosionAdditionWebOverridden = false;
            }
            if (stiffener.CorrAddFlangeUserSpecified.HasValue && stiffener.Purpose != StiffenerPurpose.Bulkhead)
            {
                mTransverseStiffener.IsCorrosionAdditionFlangeOverridden = true;
                mTransverseStiffener.CorrosionAdditionFlangeOverrideValue = stiffener.CorrAddFlangeUserSpecified.Value;
            }
            else
            {
                mTransverseStiffener.IsCorrosionAdditionFlangeOverridden = false;
            }

            // The tripping bracket count is copied for every kind of stiffener, not only main
            // frames.
            mTransverseStiffener.MainFrameData.TrippingBrackets = stiffener.NumberOfTrippingBrackets;

            // Both branches compute the stiffener-level span, bending span and shear span from the
            // stiffener and the scaled spacing.
            if (stiffener.IsMainFrameStiffener)
            {
                SpanValues spanValues = new TransverseStiffenerSpanCalculator().GetSpans(stiffener, spacing);
                mTransverseStiffener.Span = spanValues.Span;
                mTransverseStiffener.SpanBending = spanValues.BendingSpan;
                mTransverseStiffener.SpanShear = spanValues.ShearSpan;

                // A main frame gets a single span from StartPoint to EndPoint. That span copies
                // the stiffener-level span, spacing and web angle values.
                var mtransspan = mTransverseStiffener.AddTransverseStiffenerSpan(mTransverseStiffener.StartPoint,
                    mTransverseStiffener.EndPoint);
                mtransspan.Span = mTransverseStiffener.Span;
                mtransspan.SpanBending = mTransverseStiffener.SpanBending;
                mtransspan.SpanShear = mTransverseStiffener.SpanShear;
                mtransspan.Spacing = mTransverseStiffener.Spacing;
                mtransspan.SpacingUpper = stiffenerIntersection.SpacingUpper;
                mtransspan.SpacingLower = stiffenerIntersection.SpacingLower;
                mtransspan.WebPP = mTransverseStiffener.WebPP;
            }
            else
            {
                SpanValues spanValues = new TransverseStiffenerSpanCalculator().GetSpans(stiffener, spacing);
                mTransverseStiffener.Span = spanValues.Span;
                mTransverseStiffener.SpanBending = spanValues.BendingSpan;
                mTransverseStiffener.SpanShear = spanValues.ShearSpan;
                TransStiffenerSpacingCalculator spacingCalculator = new TransStiffenerSpacingCalculator();
                double spacingForSpan = 0, spacingUpper = 0, spacingLower = 0, webpp = 0, span1 = 0, span2 = 0, span3 = 0;
                // The caller must pass spanIntersections on this path, because the loop reads it
                // with no null check. One capacity span is created per intersection, using both
                // its own curve lengths and those of the full span.
                foreach (var spanIntersection in spanIntersections)
                {
                    var mtransspan = mTransverseStiffener.AddTransverseStiffenerSpan(
                        spanIntersection.CurveLengthAtStartPoint, spanIntersection.CurveLengthAtEndPoint,
                        spanIntersection.CurveLengthAtStartPoint_FullSpan,
                        spanIntersection.CurveLengthAtEndPoint_FullSpan);
                    // The span from the global model is used when that reference is set. Otherwise
                    // the local span is used.
                    StiffenerSpan span = spanIntersection.Span.GlobalModelReference.Value ?? spanIntersection.Span;
                    SpanValues spanValuesForSpan = TransverseStiffenerSpanCalculator.GetSpans(span);
                    mtransspan.Span = spanValuesForSpan.Span;
                    mtransspan.SpanBending = spanValuesForSpan.BendingSpan;
                    mtransspan.SpanShear = spanValuesForSpan.ShearSpan;

                    // CalculateSpacings must run before GetSpacingAndSpanValues so that the span
                    // reads updated spacings. The three span outputs from that call are not used.
                    spacingCalculator.CalculateSpacings(span);
                    span.GetSpacingAndSpanValues(out spacingForSpan, out spacingUpper, out spacingLower, out webpp, out span1, out span2, out span3);
                    mtransspan.SpacingLower = spacingLower;
                    mtransspan.SpacingUpper = spacingUpper;
                    mtransspan.Spacing = spacingForSpan;
                    // Each span's web angle is converted the same way as the stiffener-level
                    // angle: 90 minus the angle, written only when outside tolerance.
                    double wpValForSpan = 90d - webpp;
                    if (System.Math.Abs(wpValForSpan - mtransspan.WebPP) > Tolerance.Default)
                    {
                        mtransspan.WebPP = wpValForSpan;
                    }

                    // The new span's ScriptId is written back to the plate-seam split span,
                    // linking it to the capacity-model span just created.
                    spanIntersection.Span_SplitAtPlateSeam.CapacityModelSpanId = mtransspan.ScriptId;
                }
            }
            return mTransverseStiffener;
        }
    }
}
