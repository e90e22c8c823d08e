/*
 * Turns a ship-data stiffener into a cross-section MStiffener at a given longitudinal position.
 * BuildAt first cuts the stiffener with a transverse plane at x (GetIntersectionAt), then
 * CreateMStiffener adds the stiffener to a panel and copies material, end connections, angles,
 * fatigue and double-bottom settings onto it. Positions arrive in metres and are stored in
 * millimetres. The end-connection library is created lazily and shared by every build made through
 * one builder instance.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels.Builders
{
    /// <summary>
    /// Builder for converting a Ship Data Plug-in model for stiffener into the CSIS Stiffener model
    /// </summary>
    public class LongitudinalStiffenerModelBuilder
    {
        /// <summary>
        /// Backing field for the lazily created library; it stays null until BuildAt first reads
        /// EndConnectionLibrary.
        /// </summary>
        private EndConnectionLibrary _endConnectionLibrary;

        /// <summary>
        /// Creates the library on first use and then reuses the same instance for every later
        /// BuildAt call on this builder.
        /// </summary>
        private EndConnectionLibrary EndConnectionLibrary =>
            _endConnectionLibrary ??= new EndConnectionLibrary();

        /// <summary>
        /// Returns null for a null stiffener, and otherwise whatever the intersection helper
        /// returns for the plane at xPositionInMeters. BuildAt treats a null result as "no
        /// stiffener at this position".
        /// </summary>
        public static Stiffener2DIntersect GetIntersectionAt(Stiffener stiffener,
            double xPositionInMeters)
        {
            if (stiffener == null)
                return null;
            var xProjection = ScantlingsIntersectHelper.GetXProjectionAt(xPositionInMeters);
            return ScantlingsIntersectHelper.LongitudinalStiffenerIntersection(xProjection, stiffener);
        }

        /// <summary>
        /// Creates a stiffener on the plate at a given position in meters.
        /// </summary>
        /// <param name="stiffener"></param>
        /// <param name="xPositionInMeters"></param>
        /// <returns></returns>
        public MStiffener BuildAt(Stiffener stiffener, double xPositionInMeters, bool discardUserSpanOverrides = false)
        {
            // A null intersection, from a null stiffener or a plane that misses it, falls through
            // to the final return null.
            Stiffener2DIntersect intersection = GetIntersectionAt(stiffener, xPositionInMeters);
            if (intersection != null)
            {
                // The intersection point in millimetres, for example (2.5 m, 1.2 m) becoming
                // (2500, 1200).
                var stiffenerPoint = GetStiffenerIntersectionPoint(intersection);
                MPanel testPanel = new MPanel();
                // A single zero-length segment at the stiffener point gives a throwaway panel.
                // GetAndAddMStiffener can then measure the curve length from the panel start to
                // the stiffener and place it there.
                testPanel.AddSegment(new MNode(stiffenerPoint), new MNode(stiffenerPoint), 0);
                return CreateMStiffener(testPanel, intersection, EndConnectionLibrary, xPositionInMeters, stiffener.Panel.StructuralPart, discardUserSpanOverrides);
            }
            return null;
        }

        /// <summary>
        /// Create a stiffener
        /// </summary>
        /// <param name="mPanel"></param>
        /// <param name="sStiff"></param>
        /// <param name="endConnectionLibrary"></param>
        /// <param name="xPosInm"></param>
        /// <param name="effectiveSpanProvider"></param>
        /// <param name="discardUserSpanOverrides"></param>
        /// <returns></returns>
        public static MStiffener CreateMStiffener(MPanel mPanel, Stiffener2DIntersect sStiff,
            EndConnectionLibrary endConnectionLibrary, double xPosInm, IStandardSpanProvider effectiveSpanProvider, bool discardUserSpanOverrides = false)
        {
            // The stiffener must already be in the panel before its properties are set, because
            // the name fallback looks up its index in mPanel.Stiffeners. A null result means the
            // position could not be located on the panel, and no properties are set.
            MStiffener mStiffener = GetAndAddMStiffener(mPanel, sStiff, endConnectionLibrary, effectiveSpanProvider);
            if (mStiffener == null) return null;
            SetMStiffenerProperties(mPanel, sStiff, mStiffener, endConnectionLibrary, xPosInm, effectiveSpanProvider, discardUserSpanOverrides);
            return mStiffener;
        }

        /// <summary>
        /// Copies all data apart from geometry from the ship-data stiffener onto the new
        /// MStiffener. It throws NotImplementedException for a double-bottom stress category other
        /// than Hull, Primary or HullSupporting.
        /// </summary>
        private static void SetMStiffenerProperties(MPanel mPanel, Stiffener2DIntersect sStiff,
            MStiffener mStiffener, EndConnectionLibrary endConnectionLibrary, double xPosInm, IStandardSpanProvider effectiveSpanProvider, bool discardUserSpanOverrides = false)
        {
            if (mStiffener == null)
                return;

            // Set stiffener specific properties
            mStiffener.Material.RefIdToCMaterials = sStiff.Stiffener.MaterialId;//Broken in older hulls
            mStiffener.Material.TensileStrength = sStiff.Stiffener.TensileStrength();
            mStiffener.Material.MaterialTypeId = (GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType)GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.GetMaterialTypeIdFromId(sStiff.Stiffener.MaterialId);
            mStiffener.Material.Name = GALDALOR.Nauticus.ShipData.Plugin.Model.Materials.GetNameFromId(sStiff.Stiffener.MaterialId);

            // Generation-2 stiffeners take their end connections and span from
            // EndConnectionConverter. Older ones use the library together with the span provider,
            // and a null library skips that step.
            if (sStiff.Stiffener.IsGeneration2)
            {
                EndConnectionConverter.SetEndConnectionsAndSpan(mStiffener, sStiff.Stiffener, xPosInm, discardUserSpanOverrides);
            }
            else
            {
                endConnectionLibrary?.SetEndConnectionsAndSpan(mStiffener, sStiff.Stiffener, xPosInm, effectiveSpanProvider, discardUserSpanOverrides);
            }

            // warping effectfactor for cb
            mStiffener.WarpingEffectCSRH = sStiff.Stiffener.Connections.Value.GetWarpingEffectFactor();

            //weird hack used sometimes by zing stuff to identify materials and scantlings after the fact
            if (string.IsNullOrWhiteSpace(mStiffener.Name))
                mStiffener.Name = mPanel.Stiffeners.IndexOf(mStiffener).ToString(System.Globalization.CultureInfo.InvariantCulture);

            // External Link
            mStiffener.Properties.ExternalLink.Name = sStiff.Stiffener.ScriptableName;
            mStiffener.Properties.ExternalLink.Guid = sStiff.Stiffener.Id.ToString();
            mStiffener.Properties.ExternalLink.Object = sStiff.Stiffener;

            if (sStiff.HasWebAnglePlate)
            {
                
                    // Setting user-defined angles in Excel is considered legacy, but setting the angle 
                    // between 186 and 187 deg is used to determine if a plate is a knuckle or not!
                    // This was not adjusted to reflect G2 definitions.
                SetUserAngle(mStiffener, sStiff.WebAnglePlateInDegrees);
            }

            // The aft and forward PSM web angles are only computed for stiffeners that are not
            // generation 2; generation-2 stiffeners keep whatever value these properties already
            // have.
            if (!sStiff.Stiffener.IsGeneration2)
            {
                mStiffener.PSMWebAngleToAttachedPlateAft =
                    StiffenerUtilities.GetAftPSMWebAngleToAttachedPlate(sStiff.Stiffener);
                mStiffener.PSMWebAngleToAttachedPlateFwd =
                    StiffenerUtilities.GetFwdPSMWebAngleToAttachedPlate(sStiff.Stiffener);
            }

            mStiffener.BoundaryCondition = sStiff.Stiffener.BoundaryCondition;
            mStiffener.IsIntact = sStiff.Stiffener.IsIntact;
            mStiffener.IsRepairedAndInspected = sStiff.Stiffener.IsRepairedAndInspected;
            mStiffener.DesignFatigueFactor = sStiff.Stiffener.DesignFatigueFactor;
            mStiffener.FatigueDisregardMeanStress = sStiff.Stiffener.FatigueDisregardMeanStressValue;

            // Translates the ship-data enum into the cross-section enum one value at a time. Any
            // value added to the source enum without a branch here ends in the exception below.
            if (sStiff.Stiffener.DoubleBottomStressesCategoryValue == EnumDoubleBottomStressesCategory.Hull)
            {
                mStiffener.DoubleBottomStressesCategory = global::MEnumDoubleBottomStressesCategory.Hull;
            }
            else if (sStiff.Stiffener.DoubleBottomStressesCategoryValue == EnumDoubleBottomStressesCategory.Primary)
            {
                mStiffener.DoubleBottomStressesCategory = global::MEnumDoubleBottomStressesCategory.Primary;
            }
            else if (sStiff.Stiffener.DoubleBottomStressesCategoryValue == EnumDoubleBottomStressesCategory.HullSupporting)
            {
                mStiffener.DoubleBottomStressesCategory = global::MEnumDoubleBottomStressesCategory.HullSupporting;
            }
            else
            {
                throw new System.NotImplementedException(sStiff.Stiffener.DoubleBottomStressesCategoryValue.ToString() + ": Not implemented");
            }

            // Assign ActualPosition to support relocated stiffeners (e.g., seam-welded across symmetry)
            if (sStiff.ActualPoint != null)
            {
                mStiffener.ActualPosition = new CrossSection.MPoint(
                    sStiff.ActualPoint.X * 1000.0,  // m to mm
                    sStiff.ActualPoint.Y * 1000.0   // m to mm
                );
            }
        }

        /// <summary>
        /// Derives the web angle in radians from the panel angle at the stiffener and the
        /// web-to-plate angle in degrees. On the port side the result is panelAngle − π + web;
        /// otherwise it is panelAngle + π − web. For example, with a panel angle of 0 and a web of
        /// 90°, port gives −π/2 and the other side gives +π/2.
        /// </summary>
        private static void SetUserAngle(MStiffener mStiffener, double sStiffWebAnglePlateInDegrees)
        {
            double PanelAngle = mStiffener.Panel.curAngle(mStiffener.Position);
            double angle;
            if (mStiffener.Position.Y < 0)
            {
                if (mStiffener.Side == CrossSection.MEnumSegmentSide.Port)
                {
                    angle = AdjustAngle(PanelAngle - System.Math.PI + sStiffWebAnglePlateInDegrees * System.Math.PI / 180);
                }
                else
                {
                    angle = AdjustAngle(PanelAngle + System.Math.PI - sStiffWebAnglePlateInDegrees * System.Math.PI / 180);
                }
            }
            else
            {
                if (mStiffener.Side == CrossSection.MEnumSegmentSide.Port)
                {
                    angle = AdjustAngle(PanelAngle - System.Math.PI + sStiffWebAnglePlateInDegrees * System.Math.PI / 180);
                }
                else
                {
                    angle = AdjustAngle(PanelAngle + System.Math.PI - sStiffWebAnglePlateInDegrees * System.Math.PI / 180);
                }
            }

            mStiffener.Properties.AngleWeb = angle;
        }

        /// <summary>
        /// Shifts an angle by one full turn when it falls outside [−π, π]. For example, 4 rad
        /// becomes 4 − 2π ≈ −2.28 and −4 rad becomes ≈ 2.28. Only one shift is applied, so angles
        /// beyond one extra turn are not fully wrapped.
        /// </summary>
        private static double AdjustAngle(double angleToAdjustInRad)
        {
            double adjusted = angleToAdjustInRad;
            if (angleToAdjustInRad < -System.Math.PI)
                adjusted = angleToAdjustInRad + (2 * System.Math.PI);
            if (adjusted > System.Math.PI)
                adjusted = angleToAdjustInRad - (2 * System.Math.PI);
            return adjusted;
        }

        /// <summary>
        /// Locates the stiffener on the panel as a curve length from the panel start point. It
        /// returns null without adding anything when that length cannot be found.
        /// </summary>
        private static MStiffener GetAndAddMStiffener(MPanel mPanel, Stiffener2DIntersect sStiff, EndConnectionLibrary endConnectionLibrary, IStandardSpanProvider effectiveSpanProvider)
        {
            MPoint stiffenerPosition = GetStiffenerIntersectionPoint(sStiff);
            if (!Extensions.MPanelExtensions.TryToGetCurveLength(mPanel, mPanel.StartPoint, stiffenerPosition, out double stiffenerStartPositionAtPanel))
                return null;
            // The parameter CurvePointOfReference is hardcoded to the value "CurvePoint" because that was what we found in the old CSIS code
            MStiffener mStiffener = mPanel.AddStiffener(stiffenerStartPositionAtPanel, MEnumDistRef.CurvePointOfReference, sStiff.Stiffener.IdNo.ToString(),
                sStiff.Stiffener.StiffenerType(), sStiff.WebAngle(), sStiff.WebHeight(), sStiff.Stiffener.FlangeBreadth(),
                sStiff.Stiffener.RusCode(), sStiff.Stiffener.WebThickness(),
                sStiff.Stiffener.FlangeThickness(), sStiff.FlangeAngle(), 3000, sStiff.Stiffener.Yield(), sStiff.Stiffener.K(),
                sStiff.Stiffener.BuckStiff());

            // The end-connection distribution string is set for every stiffener that is not
            // generation 2, and for a generation-2 stiffener only when it has at least one
            // connection configuration.
            if (!sStiff.Stiffener.IsGeneration2 || sStiff.Stiffener.ConnectionConfigurations.Count > 0)
                endConnectionLibrary?.SetEndConnectionsDistributionString(sStiff.Stiffener, effectiveSpanProvider);
            return mStiffener;
        }

        /// <summary>
        /// Converts the intersection position from metres to millimetres, the unit used by MPoint
        /// and the panel.
        /// </summary>
        private static MPoint GetStiffenerIntersectionPoint(Stiffener2DIntersect stiffenerIntersection)
        {
            var point = new MPoint(stiffenerIntersection.Position.X * 1000, stiffenerIntersection.Position.Y * 1000);
            return point;
        }
    }
}
