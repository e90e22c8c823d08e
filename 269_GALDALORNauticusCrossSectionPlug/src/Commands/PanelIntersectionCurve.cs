/*
 * Wraps an intersection curve together with the surface properties along it: function type,
 * second-level function type and watertightness. One constructor fixes these values for the whole
 * curve. The other derives them from a surface concept and an optional map of incoming and
 * outgoing surface info per curve point, keeping only points of this curve and filling the points
 * before the first and after the last known point. The AfterPoint getters answer per point from
 * that map and fall back to the curve-wide values, and Reverse turns the curve and its point infos
 * together.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    internal class PanelIntersectionCurve
    {
        /// <summary>
        /// Surface info per curve point. It is null after the fixed-value constructor and may be
        /// empty after the surface constructor, which is why every lookup checks for null.
        /// </summary>
        private readonly Dictionary<CurvePoint, CurvePointSurfaceInfo> _curvePointSurfaceInfo;

        internal EnumSurfaceFunctionType FunctionType { get; }

        internal EnumSurfaceFunctionTypeLevel2 FunctionTypeLevel2 { get; }

        internal bool IsWaterTight { get; }

        internal Curve Curve { get; }

        internal SurfaceConceptBase SurfaceConcept { get; }

        internal string Ref3DSurface => SurfaceConcept?.ScriptableName;

        /// <summary>
        /// Fixed-value form: there is no surface concept and no point map, so Ref3DSurface is null
        /// and the AfterPoint getters always return these values.
        /// </summary>
        internal PanelIntersectionCurve(Curve c, EnumSurfaceFunctionType type1, EnumSurfaceFunctionTypeLevel2 type2, bool isWaterTight)
        {
            Curve = c;
            FunctionType = type1;
            FunctionTypeLevel2 = type2;
            IsWaterTight = isWaterTight;
        }

        internal PanelIntersectionCurve(Curve c, SurfaceConceptBase s, Dictionary<CurvePoint, CurvePointSurfaceInfo> curvePointSurfaceInfo)
        {
            Curve = c;
            SurfaceConcept = s;
            _curvePointSurfaceInfo = new Dictionary<CurvePoint, CurvePointSurfaceInfo>();

            // Only entries whose point belongs to this curve are copied; the gap filling then
            // extends them to the ends of the curve.
            if (curvePointSurfaceInfo != null)
            {
                foreach (var infope in curvePointSurfaceInfo)
                {
                    if (infope.Key.Curve == c)
                    {
                        _curvePointSurfaceInfo.Add(infope.Key, infope.Value);
                    }
                }
                AddSurfaceInfoOnNewCurvePoints();
            }

            // A map-wide type is used only when GetTheOneAndOnlyType reports a single type that is
            // not UNDEFINED; otherwise the surface's own type applies. The whole passed map is
            // inspected here, including points of other curves.
            if (curvePointSurfaceInfo != null && curvePointSurfaceInfo.Select(p => p.Value.InfoOut.FunctionType).GetTheOneAndOnlyType(out var type1) && type1 != EnumSurfaceFunctionType.UNDEFINED)
            {
                FunctionType = type1;
            }
            else
            {
                FunctionType = s.FunctionType;
            }

            if (curvePointSurfaceInfo != null && curvePointSurfaceInfo.Select(p => p.Value.InfoOut.FunctionTypeLevel2).GetTheOneAndOnlyType(out var type2) && type2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
            {
                FunctionTypeLevel2 = type2;
            }
            else
            {
                FunctionTypeLevel2 = s.FunctionTypeLevel2;
            }

            // With map entries, the curve is watertight only if every outgoing info is watertight.
            // Without them, a combined surface is watertight only if all its sub-surfaces are.
            if (curvePointSurfaceInfo?.Count > 0)
            {
                IsWaterTight = curvePointSurfaceInfo.All(cpInfo => cpInfo.Value.InfoOut.IsWaterTight);
            }
            else
            {
                if (s.IsCombined(out List<SurfaceConceptBase> subSurfs))
                {
                    IsWaterTight = subSurfs.All(sub => sub.IsWaterTight.Value);
                }
                else
                {
                    IsWaterTight = s.IsWaterTight.Value;
                }
            }
        }

        /// <summary>
        /// Example: for points A to E with info only on C, A and B get C's incoming info on both
        /// sides, and D and E get C's outgoing info on both sides. When no point has info, nothing
        /// is added.
        /// </summary>
        private void AddSurfaceInfoOnNewCurvePoints()
        {
            // Add CurvePointSurfaceInfo on CurvePoints that lost intersection this with panel but have
            // been made with panels between the boundary and this panel

            // Before first CurvePointSurfaceInfo
            CurvePoint firstCPInfo = Curve.CurvePoints.FirstOrDefault(cp => _curvePointSurfaceInfo.ContainsKey(cp));
            if (firstCPInfo != null)
            {
                int ixFirstCPInfo = Curve.CurvePoints.IndexOf(firstCPInfo);
                for (int ix = 0; ix < ixFirstCPInfo; ix++)
                {
                    // From start to firstCPInfo
                    _curvePointSurfaceInfo.Add(Curve.CurvePoints[ix], new CurvePointSurfaceInfo(Curve.CurvePoints[ix],
                                                                                                _curvePointSurfaceInfo[firstCPInfo].InfoIn,
                                                                                                _curvePointSurfaceInfo[firstCPInfo].InfoIn));
                }
            }

            // Post last CurvePointSurfaceInfo
            CurvePoint lastCPInfo = Curve.CurvePoints.LastOrDefault(cp => _curvePointSurfaceInfo.ContainsKey(cp));
            if (lastCPInfo != null)
            {
                int ixLastCPInfo = Curve.CurvePoints.IndexOf(lastCPInfo);
                for (int ix = ixLastCPInfo + 1; ix < Curve.CurvePoints.Count; ix++)
                {
                    // From lastCPInfo to end
                    _curvePointSurfaceInfo.Add(Curve.CurvePoints[ix], new CurvePointSurfaceInfo(Curve.CurvePoints[ix],
                                                                                                _curvePointSurfaceInfo[lastCPInfo].InfoOut,
                                                                                                _curvePointSurfaceInfo[lastCPInfo].InfoOut));
                }
            }
        }

        /// <summary>
        /// Reads the outgoing side of the point's info and falls back to the curve-wide value for
        /// unknown points; the two getters below follow the same rule.
        /// </summary>
        public bool GetWaterTightAfterPoint(CurvePoint cp)
        {
            if (_curvePointSurfaceInfo != null && _curvePointSurfaceInfo.TryGetValue(cp, out CurvePointSurfaceInfo cpInfo))
            {
                return cpInfo.InfoOut.IsWaterTight;
            }

            return IsWaterTight;
        }

        public EnumSurfaceFunctionType GetFunctionTypeAfterPoint(CurvePoint cp)
        {
            if (_curvePointSurfaceInfo != null && _curvePointSurfaceInfo.TryGetValue(cp, out var cpInfo))
            {
                return cpInfo.InfoOut.FunctionType;
            }

            return FunctionType;
        }

        public EnumSurfaceFunctionTypeLevel2 GetFunctionTypeLevel2AfterPoint(CurvePoint cp)
        {
            if (_curvePointSurfaceInfo != null && _curvePointSurfaceInfo.TryGetValue(cp, out var cpInfo))
            {
                return cpInfo.InfoOut.FunctionTypeLevel2;
            }

            return FunctionTypeLevel2;
        }

        /// <summary>
        /// Returns null rather than a default when the point has no stored info.
        /// </summary>
        public CurvePointSurfaceInfo GetProperties(CurvePoint cp)
        {
            if (_curvePointSurfaceInfo != null && _curvePointSurfaceInfo.TryGetValue(cp, out var cpInfo))
            {
                return cpInfo;
            }

            return null;
        }

        internal void Reverse()
        {
            // The point infos are reversed along with the curve; in the fixed-value form there are
            // none to reverse.
            Curve.Reverse(true);

            if (_curvePointSurfaceInfo == null)
            {
                return;
            }

            foreach (CurvePointSurfaceInfo cpInfo in _curvePointSurfaceInfo.Values)
            {
                cpInfo.Reverse();
            }
        }

        // Return curve points with different properties which will need intersections with other panels
        public List<CurvePoint> GetCurvePointsAtPropertyChanges()
        {
            List<CurvePoint> propertyChanges = [];

            // The first and last points are skipped, so a curve of two or fewer points yields an
            // empty list.
            for (int i = 1; i < Curve.CurvePoints.Count - 1; i++)
            {
                CurvePoint cp = Curve.CurvePoints[i];
                if (_curvePointSurfaceInfo != null && _curvePointSurfaceInfo.TryGetValue(cp, out CurvePointSurfaceInfo cpInfo) && !cpInfo.InfoIn.PropertiesEqual(cpInfo.InfoOut))
                {
                    propertyChanges.Add(cp);
                }
            }

            return propertyChanges;
        }
    }
}
