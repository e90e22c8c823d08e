/*
 * Helpers that turn a stiffener's connection data into numbers and display text, and that compute
 * its normals and web angles. Connection values come from one of two sources. If
 * GetStiffenerSpanForGeneration2Connections finds a span, the span's start (aft) and end (fwd)
 * StiffenerConnectionConcept are used. Otherwise the space-separated distribution strings on
 * stiffener.Connections.Value are used, with the first entry as aft and the last as fwd. Aft and
 * fwd texts are joined with a caller-given delimiter only when they differ. Web-angle helpers
 * combine path geometry with hull normals from WebAngleCalculator and the bow impact geometry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using StiffenerConnections = GALDALOR.Commons.StructuralModel.Model.StiffenerConnections;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Stateless extension and utility methods; the only shared inputs are the stiffener, its span
    /// and the services they reach.
    /// </summary>
    public static class StiffenerUtilities
    {
        /// <summary>
        /// Splits on single spaces and silently drops tokens that do not parse, so "10  x 12" gives
        /// [10, 12]. Parsing tries the invariant culture first, then the current culture. Null or
        /// blank input gives an empty list, never null.
        /// </summary>
        public static List<double> GetDoubleDistributionStringArray(string distributionString)
        {
            List<double> tmp = new List<double>();
            if (string.IsNullOrWhiteSpace(distributionString))
            {
                return tmp;
            }
            double res;
            // The current-culture fallback covers comma decimals: "1,5" fails under the invariant
            // culture with NumberStyles.Float, but parses as 1.5 when the current culture uses a
            // comma separator.
            foreach (var s in distributionString.Split(' '))
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out res)
                    || double.TryParse(s, out res))
                    tmp.Add(res);
            return tmp;
        }

        /// <summary>
        /// Picks the span at a cross-section X position. For a longitudinal stiffener, the current
        /// workspace item takes precedence when it is a cross-section calculation part. Otherwise,
        /// a stiffener that supports generation-2 connections uses its cross-section parent's X.
        /// Returns null when neither case applies, and callers treat null as the signal to fall
        /// back to the distribution strings.
        /// </summary>
        public static StiffenerSpan GetStiffenerSpanForGeneration2Connections(this Stiffener stiffener)
        {
            // The out variable is only usable because both conditions before the type test
            // succeeded; a plain cross-section part that is not a calculation part skips to the
            // second case.
            if (stiffener.IsLongitudinal &&
                PluginWorkspace.CurrentInstance().CurrentItemIsCrossSectionCalculation(out ICrossSectionPart crossSection) &&
                crossSection is ICrossSectionCalculationPart)
            {
                double crossSectionXPosition = crossSection.XPositionInMeter;
                return stiffener.GetSpanAtX(crossSectionXPosition);
            }

            if (stiffener.SupportsGeneration2Connections && stiffener.ParentPart is ICrossSectionPart cs)
            {
                double apertureXPosition = cs.XPositionInMeter;
                return stiffener.GetSpanAtX(apertureXPosition);
            }

            return null;
        }

        /// <summary>
        /// Parses end-connection ids and maps the first (aft) and last (fwd) id to display text
        /// through EndConnectionSelectionList. With one id, first and last are the same, so a
        /// single text is returned. For example, ids [3, 5] with different texts give
        /// "aftText/fwdText" for delimiter "/".
        /// </summary>
        public static string GetEndConnectionString(this Stiffener stiffener, string fwdAftStringDelimiter)
        {
            var endConnList = EndConnectionDistribution.GetEndConIdArray(stiffener.Connections.Value.EndConnectionDistributionString);
            if (!endConnList.Any())
            {
                return string.Empty;
            }

            string aft = EndConnections.EndConnectionSelectionList.FirstOrDefault(e => e.Key == endConnList.First()).Value;
            string fwd = EndConnections.EndConnectionSelectionList.FirstOrDefault(e => e.Key == endConnList.Last()).Value;
            // The fwd text is appended only when it differs from aft and is not empty, so
            // identical ends print once.
            if (fwd != aft && fwd != string.Empty)
            {
                aft = aft + fwdAftStringDelimiter + fwd;
            }
            return aft;
        }

        /// <summary>
        /// Same pattern as GetEndConnectionString, but it reads the slots-and-lugs distribution and
        /// maps ids through Slots.SlotsSelectionList.
        /// </summary>
        public static string GetShearConnectionString(this Stiffener stiffener, string fwdAftStringDelimiter)
        {
            var slotsList = EndConnectionDistribution.GetEndConIdArray(stiffener.Connections.Value.SlotsAndLugsDistributionString);
            if (!slotsList.Any())
            {
                return string.Empty;
            }

            string aft = Slots.SlotsSelectionList.FirstOrDefault(e => e.Key == slotsList.First()).Value;
            string fwd = Slots.SlotsSelectionList.FirstOrDefault(e => e.Key == slotsList.Last()).Value;
            if (fwd != aft && fwd != string.Empty)
            {
                aft = aft + fwdAftStringDelimiter + fwd;
            }
            return aft;
        }

        /// <summary>
        /// Aft is the first parsed value of the shear-connection weld leg distribution; null when
        /// nothing parses.
        /// </summary>
        public static double? GetAftLegLengthShear(this Stiffener stiffener)
        {
            var weldLenght = GetDoubleDistributionStringArray(stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString);
            if (weldLenght.Count <= 0)
            {
                return null;
            }

            return weldLenght.First();
        }

        public static double? GetFwdLegLengthShear(this Stiffener stiffener)
        {
            var weldLenght = GetDoubleDistributionStringArray(stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString);
            // Fwd needs at least two values, so a single value counts only as aft. "6" gives aft 6
            // and fwd null; "6 7" gives 6 and 7; "6 7 8" gives 6 and 8, and middle values are
            // ignored.
            return weldLenght.Count <= 1 ? null : weldLenght.Last();
        }

        /// <summary>
        /// Direct-connection counterpart of the shear leg getters, with the same first-is-aft rule.
        /// </summary>
        public static double? GetAftLegLengthDirect(this Stiffener stiffener)
        {
            var weldLenght = GetDoubleDistributionStringArray(stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString);
            if (weldLenght.Count <= 0)
            {
                return null;
            }

            return weldLenght.First();
        }

        public static double? GetFwdLegLengthDirect(this Stiffener stiffener)
        {
            var weldLenght = GetDoubleDistributionStringArray(stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString);
            // As with shear, a one-value distribution yields no fwd leg.
            return weldLenght.Count <= 1 ? null : weldLenght.Last();
        }

        /// <summary>
        /// Span overloads read the slot weld leg (shear) or bracket weld leg (direct) from the
        /// start (aft) or end (fwd) connection. They return null when the connection is missing or
        /// its value is unset.
        /// </summary>
        public static double? GetAftLegLengthShear(this StiffenerSpan span)
        {
            return span.Start_StiffenerConnection?.User_Slot_WeldLegLength;
        }

        public static double? GetFwdLegLengthShear(this StiffenerSpan span)
        {
            return span.End_StiffenerConnection?.User_Slot_WeldLegLength;
        }

        public static double? GetAftLegLengthDirect(this StiffenerSpan span)
        {
            return span.Start_StiffenerConnection?.User_Bracket_WeldLegLength;
        }

        public static double? GetFwdLegLengthDirect(this StiffenerSpan span)
        {
            return span.End_StiffenerConnection?.User_Bracket_WeldLegLength;
        }

        /// <summary>
        /// Returns null only when both legs are null; otherwise a null or non-positive side becomes
        /// 0. (null, 5) gives (0, 5), and (-2, null) gives (0, 0).
        /// </summary>
        public static Tuple<double, double> GetWeldLengthFromDouble(this double? legaft, double? legfwd)
        {
            if (legaft == null && legfwd == null)
            {
                return null;
            }

            double aftLeg = legaft != null && legaft > 0 ? (double)legaft : 0;
            double fwdLeg = legfwd != null && legfwd > 0 ? (double)legfwd : 0;
            return new Tuple<double, double>(aftLeg, fwdLeg);
        }


        /// <summary>
        /// Uses the first value of the PSM web angle distribution when present, else the computed
        /// aft default.
        /// </summary>
        public static double GetAftPSMWebAngleToAttachedPlate(Stiffener stiffener)
        {
            var stringArray = GetDoubleDistributionStringArray(stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString);
            double? val = stringArray.Count <= 0 ? null : stringArray.First();
            return val ?? GetAftPSMWebAngleToAttachedPlateDefault(stiffener);
        }

        /// <summary>
        /// Starts from the shared default constant. Only an outer-shell stiffener with a non-empty
        /// slots-and-lugs string and a non-Normal aft orientation gets an angle computed from the
        /// hull normal at the path's start point.
        /// </summary>
        public static double GetAftPSMWebAngleToAttachedPlateDefault(Stiffener stiffener)
        {
            double angle = StiffenerConnections.PSMWebAngleToAttachedPlateDefault;
            if (stiffener.Panel.IsOuterShell &&
                !string.IsNullOrEmpty(stiffener.Connections.Value.SlotsAndLugsDistributionString) &&
                stiffener.PSMWebOrientationAft.Value != WebOrientations.Normal)
            {
                var p = stiffener.Path.StartPoint;
                var normal = WebAngleCalculator.GetNormalFromHullForm(p.X, p.Y, p.Z);
                angle = WebAngleCalculator.GetAnglePSM(stiffener, normal, stiffener.PSMWebOrientationAft.Value);
            }

            return angle;
        }

        public static double GetFwdPSMWebAngleToAttachedPlate(Stiffener stiffener)
        {
            var stringArray = GetDoubleDistributionStringArray(stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString);
            // A single distribution value sets only aft, so fwd then falls back to its computed
            // default.
            double? val1 = stringArray.Count <= 1 ? null : stringArray.Last();
            return val1 ?? GetFwdPSMWebAngleToAttachedPlateDefault(stiffener);
        }

        /// <summary>
        /// Mirror of the aft default, using the path end point and the fwd orientation.
        /// </summary>
        public static double GetFwdPSMWebAngleToAttachedPlateDefault(Stiffener stiffener)
        {
            double angle = StiffenerConnections.PSMWebAngleToAttachedPlateDefault;
            if (stiffener.Panel.IsOuterShell &&
                !string.IsNullOrEmpty(stiffener.Connections.Value.SlotsAndLugsDistributionString) &&
                stiffener.PSMWebOrientationFwd.Value != WebOrientations.Normal)
            {
                var p = stiffener.Path.EndPoint;
                var normal = WebAngleCalculator.GetNormalFromHullForm(p.X, p.Y, p.Z);
                angle = WebAngleCalculator.GetAnglePSM(stiffener, normal, stiffener.PSMWebOrientationFwd.Value);
            }

            return angle;
        }

        /// <summary>
        /// Both angles are formatted before comparing, so values that differ only beyond the
        /// format's precision print once. For example, 45.04 and 45.01 with "F1" both become
        /// "45.0".
        /// </summary>
        private static string GetPSMWebAngleStringStiffenerConnections(Stiffener stiffener, string format, string delimiter)
        {
            var aft = GetAftPSMWebAngleToAttachedPlate(stiffener).ToString(format);
            var fwd = GetFwdPSMWebAngleToAttachedPlate(stiffener).ToString(format);
            if (aft != fwd)
            {
                return aft + delimiter + fwd;
            }
            return aft;
        }

        /// <summary>
        /// With a span, angles come from each connection's overrideable PsmWebAngle, falling back
        /// to the plain default constant with no hull-based default. Without a span, the
        /// distribution-string route is used.
        /// </summary>
        public static string GetPSMWebAngleString(this Stiffener stiffener, string format, string delimiter)
        {
            StiffenerSpan span = GetStiffenerSpanForGeneration2Connections(stiffener);
            if (span != null)
            {
                double aft = span.Start_StiffenerConnection.CurrentValueD(StiffenerConnectionConcept.Overrideables.PsmWebAngle) ?? StiffenerConnections.PSMWebAngleToAttachedPlateDefault;
                double fwd = span.End_StiffenerConnection.CurrentValueD(StiffenerConnectionConcept.Overrideables.PsmWebAngle) ?? StiffenerConnections.PSMWebAngleToAttachedPlateDefault;
                string aftString = aft.ToString(format);
                string fwdString = fwd.ToString(format);
                if (aftString != fwdString)
                {
                    return aftString + delimiter + fwdString;
                }
                return aftString;
            }

            return GetPSMWebAngleStringStiffenerConnections(stiffener, format, delimiter);
        }

        /// <summary>
        /// Surface normal at the end of the first edge of the path wire's first co-edge. Returns a
        /// default Vector3D when the stiffener, path or wire is null or there are no co-edges.
        /// </summary>
        public static Vector3D GetNormalFromStiffener(Stiffener stiffener)
        {
            if (stiffener?.Path?.Wire != null && stiffener.Path.Wire.CoEdges.Count > 0)
            {
                return stiffener.Path.Wire.CoEdges[0].Edge.Edges[0].End.SurfaceNormal();
            }

            return new Vector3D();
        }

        /// <summary>
        /// Orders the endpoints so that start has the lower Z; equal Z keeps the path order.
        /// GetNormalUpperLowerFromStiffener relies on this to tell lower from upper.
        /// </summary>
        public static void GetStartEndPointFromTransverseStiffener(Stiffener stiffener, out Point3D start, out Point3D end)
        {
            start = stiffener.Path.StartPoint;
            end = stiffener.Path.EndPoint;
            if (start.Z > end.Z)
            {
                Point3D tmp = end;
                end = start;
                start = tmp;
            }
        }

        /// <summary>
        /// Same ordering, applied to a span's own endpoints.
        /// </summary>
        public static void GetStartEndPointFromTransverseStiffenerSpan(StiffenerSpan stiffener, out Point3D start, out Point3D end)
        {
            start = stiffener.StartPoint;
            end = stiffener.EndPoint;
            if (start.Z > end.Z)
            {
                Point3D tmp = end;
                end = start;
                start = tmp;
            }
        }

        /// <summary>
        /// Both normals start as the path's surface normal, and non-transverse stiffeners keep that
        /// for both. Transverse stiffeners replace them with bow hull normals at the lower and
        /// upper endpoints. When the hull gives Vector3D.Null at a point, the vertical plane normal
        /// there is used instead.
        /// </summary>
        public static void GetNormalUpperLowerFromStiffener(this Stiffener stiffener, out Vector3D normalUpper, out Vector3D normalLower)
        {
            normalUpper = normalLower = stiffener.Path.Wire.CoEdges[0].Edge.Edges[0].End.SurfaceNormal();
            Vector3D bowNormal = new Vector3D();
            if (stiffener.Type == StiffenerType.Transverse)
            {
                var bow = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>().GetBowImpactGeometry();
                GetStartEndPointFromTransverseStiffener(stiffener, out Point3D p, out Point3D p2);
                bow.GetHullNormalVector(p.X, p.Y, p.Z, out bowNormal);
                normalLower = bowNormal;
                // A null hull normal means no hull normal was found at that point.
                if (bowNormal == Vector3D.Null)
                {
                    normalLower = bow.GetVerticalPlaneNormalVector(p.X, p.Y, p.Z);
                }

                bow.GetHullNormalVector(p2.X, p2.Y, p2.Z, out bowNormal);
                normalUpper = bowNormal;
                if (bowNormal == Vector3D.Null)
                {
                    normalUpper = bow.GetVerticalPlaneNormalVector(p2.X, p2.Y, p2.Z);
                }
            }
        }

        /// <summary>
        /// Defaults to 90, and a transverse stiffener that is not on the outer shell keeps that
        /// value. A transverse outer-shell stiffener uses both normals. Any other type uses only
        /// normalUpper, as the z axis for the longitudinal calculation.
        /// </summary>
        public static double GetWebAngleInDegree(this Stiffener stiffener, Vector3D normalUpper, Vector3D normalLower)
        {
            double angle = 90;
            if (stiffener.Type == StiffenerType.Transverse)
            {
                if (stiffener.Panel.IsOuterShell)
                {
                    angle = WebAngleCalculator.GetAngleTransverseStiffeners(stiffener, normalLower, normalUpper, stiffener.WebOrientationValue);
                }
            }
            else
            {
                Vector3D zCCW = normalUpper;
                angle = WebAngleCalculator.GetAngleLongitudinals(stiffener, zCCW, stiffener.WebOrientationValue);
            }

            return angle;
        }


        /// <summary>
        /// A vertical web, or a path that does not cross the plane at x, gives 90.
        /// </summary>
        public static double GetWebAngleAtX(Stiffener stiffener, double x)
        {
            if (stiffener.WebOrientation.Value == WebOrientations.Vertical)
                return 90;
            var curvePoint = stiffener.Path.GetCurve().IntersectAxis(EnumIntersectPlane.X, x);
            if (curvePoint != null)
            {
                TransverseStiffenerGeometry.GetDirectionsAtPoint(stiffener, curvePoint.Point3D, out _, out var normal, out var zAxis, true);
                // Taking the smaller angle for the normal and its reverse makes the result
                // independent of which way the normal points. A normal along the z axis gives 90.
                double angle = System.Math.Min(Vector3D.AngleBetween(normal, zAxis), Vector3D.AngleBetween(-normal, zAxis));
                return 90 - angle;
            }

            return 90;
        }

        /// <summary>
        /// With a span, shows the start and end construction type names. Without one, shows "Double
        /// skin" or "Single skin" from the end-connection flag.
        /// </summary>
        public static string GetContructionTypeString(this Stiffener stiffener, string delimiter)
        {
            StiffenerSpan span = GetStiffenerSpanForGeneration2Connections(stiffener);
            if (span != null)
            {
                string aft = span.Start_StiffenerConnection.CurrentConstructionType().ToName();
                string fwd = span.End_StiffenerConnection.CurrentConstructionType().ToName();
                if (aft != fwd)
                {
                    return aft + delimiter + fwd;
                }
                return aft;
            }

            if (stiffener.Connections.Value.GetIsEndConDoubleSkin())
            {
                return "Double skin";
            }
            return "Single skin";
        }

        /// <summary>
        /// Without a span this gives an empty string. If one side is empty, the other is returned
        /// alone; if both are empty, the result is empty.
        /// </summary>
        public static string GetStiffenerConnectionStringForStiffener(this Stiffener stiffener, VerificationColorCase verificationColorCase, string delimiter)
        {
            StiffenerSpan span = GetStiffenerSpanForGeneration2Connections(stiffener);
            if (span != null)
            {
                string aft = GetStiffenerConnectionString(span.Start_StiffenerConnection, verificationColorCase);
                string fwd = GetStiffenerConnectionString(span.End_StiffenerConnection, verificationColorCase);
                if (aft == string.Empty)
                {
                    return fwd;
                }

                if (fwd == string.Empty)
                {
                    return aft;
                }

                if (aft != fwd)
                {
                    return aft + delimiter + fwd;
                }
                return aft;
            }

            return string.Empty;
        }

        /// <summary>
        /// The text depends on the colour case. For the slot-and-lug case, a penetration shows its
        /// slot type, then slot dimensions and lug text when present. The connection-detail case
        /// shows the toe bracket name, and the backing-bracket case shows the backing bracket name.
        /// Any other case gives empty.
        /// </summary>
        public static string GetStiffenerConnectionString(this StiffenerConnectionConcept stiffenerConnectionConcept, VerificationColorCase verificationColorCase)
        {
            string stringValue = string.Empty;
            if (verificationColorCase == VerificationColorCase.StiffenerPenetrationSlotAndLug)
            {
                if (stiffenerConnectionConcept.IsPenetration)
                {
                    var slotType = stiffenerConnectionConcept.CurrentPrimarySlotType();
                    stringValue += slotType.ToName();
                    string slotDimensions = stiffenerConnectionConcept.GetSlotDimensionText();
                    if (!string.IsNullOrEmpty(slotDimensions))
                    {
                        stringValue += " " + slotDimensions;
                    }

                    string lugLenght = stiffenerConnectionConcept.GetLugText();
                    if (!string.IsNullOrEmpty(lugLenght))
                    {
                        stringValue += " " + lugLenght;
                    }
                }
            }
            else if (verificationColorCase == VerificationColorCase.StiffenerConnectionDetail)
            {
                BracketTemplate bracket = stiffenerConnectionConcept.CurrentToeBracket();
                if (bracket != null)
                {
                    stringValue = bracket.mName;
                }
            }
            else if (verificationColorCase == VerificationColorCase.StiffenerConnectionBackingBracket)
            {
                BracketTemplate bracket = stiffenerConnectionConcept.CurrentBackingBracket();
                if (bracket != null)
                {
                    stringValue = bracket.mName;
                }
            }

            // The fallback applies only when a bracket name was null, because stringValue starts
            // empty and += never produces null.
            return stringValue ?? PrimarySlotTypes.None.ToName();
        }

        /// <summary>
        /// A user web angle takes precedence over the computed one. Away-from-zero rounding turns
        /// 2.5 at 0 decimals into 3, not the banker's 2.
        /// </summary>
        public static double GetWebAngleRounded(this StiffenerSpan stiffenerSpan, int numberOfDecimals)
        {
            if (stiffenerSpan.UserWebAnglePlate.HasValue)
            {
                return Math.Round(stiffenerSpan.UserWebAnglePlate.Value, numberOfDecimals, MidpointRounding.AwayFromZero);
            }
            return Math.Round(stiffenerSpan.WebAnglePlate, numberOfDecimals, MidpointRounding.AwayFromZero);
        }
    }
}
