namespace GALDALOR.Nauticus.Hull.CommonModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OBBEBEX.One.Geometry;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.StructuralModel.Model;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
    using static GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.EndConnectionDistribution;

    /// <summary>
    /// Convert End connection mark positions (Frames, Floors...) to spans.
    /// </summary>
    public static class EndConnectionConverterHelper
    {
        /// <summary>
        /// Retrieve the spans between each End connection mark, measured along the hull form.
        /// Lengths are returned in millimetres and rounded.
        /// A span without length falls back to the standard span, if applied,
        /// and then to the distance between the end connections.
        /// </summary>
        /// <param name="stiffener">the stiffener the spans are calculated for</param>
        /// <param name="endConnections">the stiffener end connections</param>
        /// <param name="standardSpanProvider">provides the standard span</param>
        /// <param name="xVals">the x values to calculate the spans</param>
        /// <param name="yStart">the y position of start node</param>
        /// <param name="zStart">the z position of start node</param>
        /// <returns>
        /// The span lengths.
        /// </returns>
        public static List<double> GetWebDistanceHullForm(
            Stiffener stiffener,
            StiffenerEndConnections endConnections,
            IStandardSpanProvider standardSpanProvider,
            List<double> xVals,
            double yStart,
            double zStart)
        {
            var globalGeometryAndRoomsService =
                ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();

            List<double> calculatedWebHeights;

            var intersectionAxis = GetIntersectionAxis(stiffener, out var isDeckStiffener);

            if (!isDeckStiffener)
            {
                if (globalGeometryAndRoomsService?.StiffenerCordLengthHelper != null)
                {
                    if (intersectionAxis == EnumCoordinate.Z)
                    {
                        globalGeometryAndRoomsService.StiffenerCordLengthHelper
                            .GetChordLength_ConstantZ(yStart, zStart, xVals, out calculatedWebHeights);
                    }
                    else
                    {
                        globalGeometryAndRoomsService.StiffenerCordLengthHelper
                            .GetChordLength_ConstantY(yStart, zStart, xVals, out calculatedWebHeights);
                    }
                }
                else
                {
                    calculatedWebHeights = new List<double>();
                    for (int i = 0; i < xVals.Count - 1; i++)
                    {
                        calculatedWebHeights.Add(0);
                    }
                }
            }
            else
            {
                calculatedWebHeights = new List<double>();
                for (int i = 0; i < xVals.Count - 1; i++)
                {
                    calculatedWebHeights.Add(0);
                }
            }

            // Each entry is one span, so xVals with n positions gives n - 1 entries. A length from
            // the helper is taken as metres here, so 1.2345 becomes 1234.5 before rounding.
            for (int i = 0; i < calculatedWebHeights.Count; i++)
            {
                if (calculatedWebHeights[i] > 0)
                {
                    calculatedWebHeights[i] *= 1000;
                }

                // A length below 0.00001 counts as missing. Zero or negative lengths take the
                // standard span when one is applied; the end connection distance below is used
                // only if that still leaves the value missing.
                if (calculatedWebHeights[i] < 0.00001 && standardSpanProvider != null
                    && standardSpanProvider.IsStandardSpanApplied)
                {
                    calculatedWebHeights[i] = standardSpanProvider.StandardSpanInMillimeter;
                }

                if (calculatedWebHeights[i] < 0.00001 && endConnections != null)
                {
                    // The fallback is the Fwd minus Aft Meter values, with no scaling, and it
                    // replaces every missing span with the same number. If Fwd is not ahead of
                    // Aft, the result stays at or below zero and is then rounded as it is.
                    calculatedWebHeights[i] = endConnections.FwdEndConnection.Meter - endConnections.AftEndConnection.Meter;
                }

                // Rounding comes last so that measured lengths and both fallbacks reach the caller
                // as whole millimetres, for example 1234.6 becomes 1235.
                calculatedWebHeights[i] = Math.Round(calculatedWebHeights[i]);
            }

            return calculatedWebHeights;
        }

        /// <summary>
        /// Whether the spans between the end connections are measured along the hull form: a hull form stands between
        /// the ends and the stiffener is no deck stiffener (whose spans along the hull form are zero).
        /// </summary>
        public static bool ShouldGetSpanFromHullForm(Stiffener stiffener, OBBEBEX.One.Geometry.Point3D start, OBBEBEX.One.Geometry.Point3D end)
        {
            var globalGeometryAndRoomsService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
            if (globalGeometryAndRoomsService?.StiffenerCordLengthHelper == null)
                return false;
            GetIntersectionAxis(stiffener, out var isDeckStiffener);
            return !isDeckStiffener && globalGeometryAndRoomsService.HullFormExists(Math.Min(start.X, end.X), Math.Max(start.X, end.X));
        }

        /// <summary>
        /// Get the axis that is kept constant when the chord lengths are calculated.
        /// </summary>
        private static EnumCoordinate GetIntersectionAxis(Stiffener stiffener, out bool isDeckStiffener)
        {
            var horizontalPlaneAngle = GetHorizontalPlaneAngle(stiffener, out var surfaceNormal);
            // A normal whose Z part is at least 0.7 marks the stiffener as a deck stiffener. When
            // no surface point is found the normal stays zero, so the stiffener is never treated
            // as a deck stiffener.
            isDeckStiffener = surfaceNormal.Z >= 0.7;
            var positions = (stiffener.Path as PathPositions)?.Positions;

            if (positions != null)
            {
                // Path positions referenced to frames decide the axis before the angle is checked.
                // This also holds for an empty position list, because All returns true on an empty
                // sequence.
                if (positions.All(p => p != null && p.DistanceReference.Value == EnumDistRef.Frame))
                {
                    return EnumCoordinate.Z;
                }
            }

            if (positions != null)
            {
                if (positions.All(p => p != null && p.DistanceReference.Value == EnumDistRef.Floor))
                {
                    return EnumCoordinate.Y;
                }
            }

            // An angle with magnitude below 35 keeps Y constant. This includes 0, which is what is
            // returned when the path does not meet the plane.
            if (!(Math.Abs(horizontalPlaneAngle) >= 35))
            {
                return EnumCoordinate.Y;
            }

            return EnumCoordinate.Z;
        }

        /// <summary>
        /// Get the horizontal plane angle of the stiffener.
        /// </summary>
        private static double GetHorizontalPlaneAngle(
            Stiffener stiffener, out Vector3D surfaceNormal)
        {
            surfaceNormal = new Vector3D(0, 0, 0);

            var pro = new Projection2D();
            // The plane is placed at the X of the path start, so the hull surface is sampled at
            // the stiffener's start section.
            pro.SetProjection(EnumProjection.X, new Point3D(stiffener.Path.StartPoint.X, 0, 0));

            var plane = new PlaneObject();
            plane.PlaneType = EnumPlaneType.PointNormal;
            plane.P1 = new PointObject(pro.P1);
            plane.Normal = pro.Normal;

            var surfacePoint = stiffener.Path?.Wire?.CoEdges[0]?.Edge?.Edges[0]?.Intersect(plane);

            if (surfacePoint == null)
            {
                return 0;
            }

            surfaceNormal = surfacePoint.SurfaceNormalIn;
            // This is 90 minus the angle between the surface normal and the Y axis. A normal along
            // Y gives 90, and a normal at right angles to Y gives 0.
            return 90 - Vector3D.AngleBetween(surfacePoint.SurfaceNormalIn, new Vector3D(0, 1, 0));
        }
    }
}
