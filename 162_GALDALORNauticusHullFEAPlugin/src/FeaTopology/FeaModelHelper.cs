/*
 * Turns lengths, thicknesses, material names, frame numbers and stiffener profiles into
 * identifier-safe strings, and answers geometric questions about FEA curves, faces, bounding boxes
 * and stiffener axes. The naming helpers all go through two private character-replacement
 * routines. The geometry helpers mostly set X to zero so that comparisons happen only in the Y–Z
 * plane. The face-selection methods filter a candidate list, skip duplicates and return the result
 * sorted by minimum Y, then minimum Z. Each method works only on its arguments.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaStructure;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
	public static class FeaModelHelper
	{
		/// <summary>
		/// The value is rounded to three decimals before formatting, so 1.23456 becomes "1.235" and
		/// then "1_235", and -0.5 becomes "__0_5".
		/// </summary>
		public static string GetScriptableNameForLengthInM(double d)
		{
			return GetScriptableName(Math.Round(d, 3).ToString(CultureInfo.InvariantCulture));
		}

		public static string GetScriptbleNameFromGeneralName(string name)
		{
			return GetScriptableName(name.Replace("#", ""));
		}

		/// <summary>
		/// There is no rounding here, so the full invariant-culture text is used, for example 12.5
		/// gives "12_5".
		/// </summary>
		public static string GetScriptableNameForLengthInMM(double d)
		{
			return GetScriptableName(d.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The dot is replaced before the minus sign, and a minus becomes a double underscore, so
		/// "-1.5" gives "__1_5" while "1.5" gives "1_5".
		/// </summary>
		private static string GetScriptableName(string str)
		{
			return str.Replace(".", "_").Replace("-", "__").Replace(" ", "_");
		}

		/// <summary>
		/// Unlike GetScriptableName, a hyphen maps to a single underscore, so "S-355 A" becomes
		/// "S_355_A".
		/// </summary>
		private static string GetScriptableNameNonNumber(string str)
		{
			return str.Replace(".", "_").Replace("-", "_").Replace(" ", "_");
		}

		public static string GetGeniEThicknessJsName(double valueInMM)
		{
			return "Th_" + GetScriptableNameForLengthInMM(valueInMM);
		}

		public static string GetGenieMaterialJsName(string materialName)
		{
			return "Mat_" + GetScriptableNameNonNumber(materialName);
		}

		public static string GetPlateJsName(string keyword)
		{
			return "Plate_" + keyword;
		}

		public static string GetStiffenerCurveName(string stiffenerJsName)
		{
			return stiffenerJsName + GetStiffenerCurveNameAffix();
		}

		public static string GetStiffenerCurveNameAffix()
		{
			return "_bmCurve";
		}

		public static string GetStiffenerCurveName(FeaStiffener stiffener)
		{
			return GetStiffenerCurveName(stiffener.JsName);
		}

		/// <summary>
		/// This has a side effect: profile.ProfileName is set to the unstripped "type label + space
		/// + profile text" before stripping. The returned string drops spaces, dots and commas and
		/// turns '/', '+' and '-' into underscores. For example, a Flat_Bar whose ToString gives
		/// "200x10" stores "FB 200x10" and returns "FB200x10".
		/// </summary>
		internal static string GetFeaSectionJsName(StiffenerProfile profile)
		{
			string text = profile.ToString();
			string text2 = ProfileTypeToString(profile.ProfileType);
			return (profile.ProfileName = text2 + " " + text).Replace(" ", "").Replace(".", "")
				.Replace(",", "")
				.Replace("/", "_")
				.Replace("+", "_")
				.Replace("-", "_");
		}

		/// <summary>
		/// For example, "#12+300" becomes "12_300".
		/// </summary>
		internal static string GetFrameNoJsString(string frameNo)
		{
			return frameNo.Replace("#", "").Replace(" ", "").Replace("+", "_")
				.Replace("-", "_");
		}

		/// <summary>
		/// Five Tb T variants share the "FUNDIA Tb T" label and three Atb T variants share "FUNDIA
		/// Atb T". Any type not listed yields "Unknown profile", and that text then flows into the
		/// section names.
		/// </summary>
		internal static string ProfileTypeToString(ProfileType profileType)
		{
			switch (profileType)
			{
			case ProfileType.Flat_Bar:
				return "FB";
			case ProfileType.HP_Bulb:
				return "HP Bulb";
			case ProfileType.Bulb_Plate:
				return "DP Bulb";
			case ProfileType.Colville_Bulb:
				return "Colville";
			case ProfileType.Peiner_Bulb:
				return "Peiner Bulb";
			case ProfileType.Polish_Bulb:
				return "Polish Bulb";
			case ProfileType.Japenese_Bulb:
				return "Japenese Bulb";
			case ProfileType.Russian_Single_Bulb:
				return "Russian Single Bulb";
			case ProfileType.Russian_Double_Bulb:
				return "Russian Double Bulb";
			case ProfileType.BSRA_Bulb:
				return "BSRA Bulb";
			case ProfileType.INEXA_Jumbo_Bulb:
				return "INEXA Jumbo Bulb";
			case ProfileType.Extruded_Bulb:
				return "Extruded Bulb";
			case ProfileType.Rolled_L:
				return "Rolled L";
			case ProfileType.L_Head_on_slab:
				return "L Head on Slab";
			case ProfileType.Welded_L:
				return "Welded L";
			case ProfileType.Flange_on_top_L:
				return "Flange on top L";
			case ProfileType.Flange_on_web_L:
				return "Flange on web L";
			case ProfileType.Japanese_L:
				return "Japanese L";
			case ProfileType.INEXA_Nominal_L:
				return "INEXA Nja L";
			case ProfileType.INEXA_Large_L:
				return "INEXA Large L";
			case ProfileType.FUNDIA_L:
				return "FUNDIA L";
			case ProfileType.Built_Up_T:
				return "Built Up T";
			case ProfileType.Head_on_slab_T:
				return "Head on Slab T";
			case ProfileType.Welded_T:
				return "Welded T";
			case ProfileType.INEXA_T:
				return "INEXA T";
			case ProfileType.FUNDIA_Tb_T:
			case ProfileType.Futura_Tb_T:
			case ProfileType.Xcel_Tb_T:
			case ProfileType.Xcel_Plus_Tb_T:
			case ProfileType.F_T_bulb_T:
				return "FUNDIA Tb T";
			case ProfileType.FUNDIA_Atb_T:
			case ProfileType.Futura_Atb_T:
			case ProfileType.Xcel_Atb_T:
				return "FUNDIA Atb T";
			default:
				return "Unknown profile";
			}
		}

		/// <summary>
		/// The curve needs at least two points. Both new endpoints are computed from the original
		/// points before either is written, so with exactly two points the second extension still
		/// uses the unmoved first point.
		/// </summary>
		public static void ExtendFeaCurveEndByDistance(FeaCurve seam, double dist)
		{
			int count = seam.FeaPoints.Count;
			FeaPoint value = FeaGeometryHelper.ExtendTwoPointsByDistance(seam.FeaPoints[1], seam.FeaPoints[0], dist);
			FeaPoint value2 = FeaGeometryHelper.ExtendTwoPointsByDistance(seam.FeaPoints[count - 2], seam.FeaPoints[count - 1], dist);
			seam.FeaPoints[0] = value;
			seam.FeaPoints[count - 1] = value2;
			// The endpoints have changed, so the curve's stored name and code are reset.
			seam.ResetNameAndCode();
		}

		/// <summary>
		/// On failure this returns false, with xVec set to +X and zVec left as the zero vector. On
		/// success xVec is ±X, flipped when the flange orientation is Backwards. zVec is taken from
		/// the inward surface normal, and its sign is +1 for panel side SS and -1 for any other
		/// side.
		/// </summary>
		public static bool GetLongibudinalStiffenerLocalSystem(Stiffener lngStiff, out Vector3DS xVec, out Vector3DS zVec)
		{
			xVec = new Vector3DS(1.0, 0.0, 0.0);
			zVec = default(Vector3DS);
			if (lngStiff == null || lngStiff.Path == null || lngStiff.Path.Wire == null || lngStiff.Path.Wire.CoEdges == null || lngStiff.Path.Wire.CoEdges.Count <= 0)
			{
				return false;
			}
			RefCoEdge refCoEdge = lngStiff.Path.Wire.CoEdges[0];
			if (refCoEdge.Edge == null || refCoEdge.Edge.Curve == null || refCoEdge.Edge.Curve.CurvePoints.Count <= 0)
			{
				return false;
			}
			int num = ((lngStiff.PanelSide.Value == PanelSides.SS) ? 1 : (-1));
			int num2 = ((lngStiff.FlangeOrientation.Value != FlangeOrientations.Backwards) ? 1 : (-1));
			CurvePoint curvePoint = refCoEdge.Edge.Curve.CurvePoints[0];
			Vector3DS surfaceNormalIn = curvePoint.SurfaceNormalIn;
			// When the first curve point's normal is shorter than 0.001, each co-edge's first edge
			// is cut with a constant-X plane at the mid X of its two vertices. The loop stops at
			// the first cut whose normal is longer than 0.001. Otherwise it leaves the last
			// result, which may be null or weak, and the checks below then reject it.
			if (surfaceNormalIn.Length < 0.001)
			{
				foreach (RefCoEdge coEdge in lngStiff.Path.Wire.CoEdges)
				{
					PlaneObject plane = new PlaneObject(EnumIntersectPlane.HasFixedX, (coEdge.Edge.Vertex1.Vertex.Point.X + coEdge.Edge.Vertex2.Vertex.Point.X) / 2.0);
					curvePoint = coEdge.Edge.Edges[0].Intersect(plane);
					if (curvePoint != null)
					{
						surfaceNormalIn = curvePoint.SurfaceNormalIn;
						if (surfaceNormalIn.Length > 0.001)
						{
							break;
						}
					}
				}
			}
			if (curvePoint == null)
			{
				return false;
			}
			surfaceNormalIn = curvePoint.SurfaceNormalIn;
			if (surfaceNormalIn.Length < 0.001)
			{
				return false;
			}
			// Horizontal keeps only the normal's Z component and Vertical keeps only its Y
			// component, and both are normalized. Any other orientation copies the whole signed
			// normal without normalizing it.
			switch (lngStiff.WebOrientation.Value)
			{
			case WebOrientations.Horizontal:
				zVec.X = 0.0;
				zVec.Y = 0.0;
				surfaceNormalIn = curvePoint.SurfaceNormalIn;
				zVec.Z = surfaceNormalIn.Z * (double)num;
				zVec.Normalize();
				break;
			case WebOrientations.Vertical:
				zVec.X = 0.0;
				surfaceNormalIn = curvePoint.SurfaceNormalIn;
				zVec.Y = surfaceNormalIn.Y * (double)num;
				zVec.Z = 0.0;
				zVec.Normalize();
				break;
			default:
				surfaceNormalIn = curvePoint.SurfaceNormalIn;
				zVec.X = surfaceNormalIn.X * (double)num;
				surfaceNormalIn = curvePoint.SurfaceNormalIn;
				zVec.Y = surfaceNormalIn.Y * (double)num;
				surfaceNormalIn = curvePoint.SurfaceNormalIn;
				zVec.Z = surfaceNormalIn.Z * (double)num;
				break;
			}
			// For example, with the flange Backwards, num2 is -1 and xVec becomes (-1, 0, 0).
			xVec.X *= num2;
			xVec.Y *= num2;
			xVec.Z *= num2;
			return true;
		}

		public static bool IsBoundBoxOnXPlane(IBoundingBox bb)
		{
			return Math.Abs(bb.MaxPoint.X - bb.MinPoint.X) < Tolerance.Snap;
		}

		/// <summary>
		/// X extents are ignored. The result is true only when max Y, max Z, min Y and min Z all
		/// agree within Tolerance.Snap.
		/// </summary>
		public static bool IsProjectOnXTheSame(IBoundingBox bbA, IBoundingBox bbB)
		{
			if (Math.Abs(bbA.MaxPoint.Y - bbB.MaxPoint.Y) < Tolerance.Snap && Math.Abs(bbA.MaxPoint.Z - bbB.MaxPoint.Z) < Tolerance.Snap && Math.Abs(bbA.MinPoint.Y - bbB.MinPoint.Y) < Tolerance.Snap)
			{
				return Math.Abs(bbA.MinPoint.Z - bbB.MinPoint.Z) < Tolerance.Snap;
			}
			return false;
		}

		/// <summary>
		/// All points are projected to X = 0. Fewer than three points, or no point farther than 0.1
		/// from the first, gives false.
		/// </summary>
		public static bool AreUVPointsOnSameLine(List<Point3D> points)
		{
			if (points.Count < 3)
			{
				return false;
			}
			List<Point3D> list = new List<Point3D>();
			foreach (Point3D point in points)
			{
				FeaPoint feaPoint = new FeaPoint(0.0, point.Y, point.Z);
				list.Add(feaPoint.Point3D);
			}
			Point3D refPnt = list.First();
			List<Point3D> list2 = list.Where((Point3D x) => x.DistanceTo(refPnt) > 0.1).ToList();
			if (list2.Count == 0)
			{
				return false;
			}
			int num = 200;
			double angleTol = 1E-06;
			Point3D p = list2.First();
			// An anchor is placed 200 units along the line through the first point and the first
			// distant point. Every point must then lie within 1e-6 rad of the
			// anchor-to-first-point direction. At 200 units that allows roughly 0.0002 of sideways
			// offset.
			Point3D refPnt2 = FeaGeometryHelper.ExtendTwoPointsByDistance(new FeaPoint(refPnt), new FeaPoint(p), num).Point3D;
			Vector3D refVector = refPnt - refPnt2;
			return list.All((Point3D x) => Vector3D.AngleBetween(refVector, x - refPnt2) < angleTol);
		}

		/// <summary>
		/// Collects the four endpoints of the two segments, so this is true only when all four are
		/// collinear in Y–Z.
		/// </summary>
		public static bool TwoUVsegmentOnSameLine(UVSegment uvSeg, UVSegment prevUvseg)
		{
			return AreUVPointsOnSameLine(new List<Point3D>
			{
				uvSeg.StartNode.Value.CurvePoint.Point3D,
				uvSeg.EndNode.Value.CurvePoint.Point3D,
				prevUvseg.StartNode.Value.CurvePoint.Point3D,
				prevUvseg.EndNode.Value.CurvePoint.Point3D
			});
		}

		/// <summary>
		/// X is zeroed on both boxes, so only overlap in the Y–Z plane counts, within tol.
		/// </summary>
		public static bool IsUVBoundingBoxTouchingOrOverlapping(IBoundingBox uvBB1, IBoundingBox uvBB2, double tol)
		{
			Point3D p = new Point3D(0.0, uvBB1.MinPoint.Y, uvBB1.MinPoint.Z);
			Point3D p2 = new Point3D(0.0, uvBB1.MaxPoint.Y, uvBB1.MaxPoint.Z);
			Point3D p3 = new Point3D(0.0, uvBB2.MinPoint.Y, uvBB2.MinPoint.Z);
			Point3D p4 = new Point3D(0.0, uvBB2.MaxPoint.Y, uvBB2.MaxPoint.Z);
			return new BoundingBox(new List<Point3D> { p, p2 }).IsOverlappingOrTouching(new BoundingBox(new List<Point3D> { p3, p4 }), tol);
		}

		public static List<FeaFace> GetFeaFacesByUvSegment(List<FeaFace> feaFaceCandidates, List<UVSegment> uvsegments)
		{
			List<FeaFace> list = new List<FeaFace>();
			if (feaFaceCandidates.Count != 0)
			{
				// uvsegments must be non-empty whenever there are candidates, because First() is
				// called on it. The boxes of all segments are merged into one.
				BoundingBox uVBB = uvsegments.First().BoundingBox;
				uvsegments.ForEach(delegate(UVSegment x)
				{
					uVBB.Update(x.BoundingBox);
				});
				foreach (FeaFace item in feaFaceCandidates)
				{
					if (list.Contains(item))
					{
						continue;
					}
					Point3D centre = item.BoundingBox.GetCentre();
					Point3D centre2 = uVBB.GetCentre();
					// The face centre takes the merged box's centre X, so that the inclusion test
					// effectively checks only Y and Z.
					Point3D value = new Point3D(centre2.X, centre.Y, centre.Z);
					if (uVBB.Includes(value, Tolerance.Snap) && IsFeaFaceOn2UVNodeLine(item, uvsegments.First().StartNode.Value.CurvePoint, uvsegments.Last().EndNode.Value.CurvePoint))
					{
						list.Add(item);
					}
				}
			}
			return (from x in list
				orderby x.BoundingBox.MinPoint.Y, x.BoundingBox.MinPoint.Z
				select x).ToList();
		}

		/// <summary>
		/// Faces that are flat in X are rejected. Otherwise the face centre must lie on the
		/// infinite Y–Z line through the two nodes. At least one of the face's extreme snapped
		/// points, sorted by Y then Z, must also fall within the segment between them.
		/// </summary>
		private static bool IsFeaFaceOn2UVNodeLine(FeaFace feaface, CurvePoint uvNodeP1, CurvePoint uvNodeP2)
		{
			if (IsBoundBoxOnXPlane(feaface.BoundingBox))
			{
				return false;
			}
			Point3D centre = feaface.BoundingBox.GetCentre();
			List<FeaPoint> list = (from x in FeaGeometryHelper.GetSnappedPointsFromFaces(new List<FeaFace> { feaface }, true, false, " ", null)
				orderby x.Y, x.Z
				select x).ToList();
			CurvePoint curvePoint = list.First().CurvePoint;
			CurvePoint curvePoint2 = list.Last().CurvePoint;
			FeaPoint feaPoint = new FeaPoint(0.0, uvNodeP1.Y, uvNodeP1.Z);
			FeaPoint feaPoint2 = new FeaPoint(0.0, uvNodeP2.Y, uvNodeP2.Z);
			FeaCurve curve = new FeaCurve(feaPoint, feaPoint2, EnumFeaCurveType.Line);
			FeaPoint point = new FeaPoint(0.0, centre.Y, centre.Z);
			FeaPoint point2 = new FeaPoint(0.0, curvePoint.Y, curvePoint.Z);
			FeaPoint point3 = new FeaPoint(0.0, curvePoint2.Y, curvePoint2.Z);
			if (!FeaGeometryHelper.IsPointOnStraightSegment(curve, point, withinSegment: false))
			{
				return false;
			}
			if (!FeaGeometryHelper.IsPointOnStraightSegment(curve, point2, withinSegment: true) && !FeaGeometryHelper.IsPointOnStraightSegment(curve, point3, withinSegment: true))
			{
				return false;
			}
			return true;
		}

		public static List<FeaFace> GetFeaFacesFromSurfaces(List<FeaFace> feaFaceCandidates, List<RefSurface> nhPanelRefSurfaces)
		{
			List<FeaFace> list = new List<FeaFace>();
			if (feaFaceCandidates.Count != 0)
			{
				foreach (FeaFace item in feaFaceCandidates)
				{
					if (!list.Contains(item) && FeaGeometryHelper.IsFeaFaceWithinRefSurface(item, nhPanelRefSurfaces))
					{
						list.Add(item);
					}
				}
			}
			return (from x in list
				orderby x.BoundingBox.MinPoint.Y, x.BoundingBox.MinPoint.Z
				select x).ToList();
		}

		public static bool IsPannelNonStrType(GeneralPanel3DBase panel)
		{
			return IsSurfaceTypeNonStr(panel.FunctionType);
		}

		/// <summary>
		/// Only the first function type is checked, and a panel with no function types counts as
		/// structural.
		/// </summary>
		public static bool IsPannelNonStrType(Panel panel)
		{
			if (panel.FunctionTypes.Count > 0)
			{
				return IsSurfaceTypeNonStr(panel.FunctionTypes.First());
			}
			return false;
		}

		public static bool IsSurfaceTypeNonStr(EnumSurfaceFunctionType surfaceType)
		{
			return surfaceType == EnumSurfaceFunctionType.STR_SURF_TYPE_NON_STR;
		}
	}
}
