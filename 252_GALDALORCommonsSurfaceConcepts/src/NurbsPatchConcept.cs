/*
 * Holds one NURBS patch (degrees, knot vectors, a grid of control points stored as rows, weights
 * and UV trim curves) and turns it into geometry. BuildGeometry first prepares the trim curves,
 * then builds a SurfaceTrimmedPatch from the stored data. It either trims that patch or splits it
 * where it closes on itself, and can attach each resulting patch to a new face of a Surface. Copy
 * makes a deep copy, optionally mirrored. GenerateTestCode writes the patch out as C# source text.
 * IsCurveOnBorder tests whether a 3D curve's control points lie on an outer row or column of the
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
	public class NurbsPatchConcept : RelationalObject
	{
		#region <<< Fields >>>
		[XmlIgnore]
		private const double _internalTolerance = .001;
		private Point3DS[][] _controlPoints;
		/// <summary>
		/// Created on first read of TrimCurves, so that property never returns null.
		/// </summary>
		private List<CurveUVConcept> _trimCurves;
		#endregion																												   

		#region <<< Properties >>>
		public string   Name             { get; set; }
		public double[] KnotU            { get; set; }
		public double[] KnotV            { get; set; }
		public int      CountU           { get; set; }
		public int      CountV           { get; set; }	
		public Point3DS[][] ControlPoints
		{
			get { return _controlPoints; }
			set { _controlPoints = value; }
		}
		public double[][] Weights        { get; set; }
		public int        DegreeU        { get; set; }
		public int        DegreeV        { get; set; }
		public List<CurveUVConcept> TrimCurves
		{
			get { return _trimCurves ??= new List<CurveUVConcept>(); }
		}
		public bool       IsPlane        { get; set; } = false;
		public TransformationInfo PostTransform { get; set; } = null;

		[XmlIgnore]
		public List<SurfaceTrimmedPatch> GeometryPatches { get; } = new List<SurfaceTrimmedPatch>();

		#endregion

		#region <<< Constructors >>>

		public NurbsPatchConcept ()
		{

		}
		#endregion

		#region <<< Methods >>>

		/// <summary>
		/// Row i of ctrlPts becomes ControlPoints[i], so nRows is the U count and nColumns the V
		/// count. ctrlPts must be at least nRows by nColumns, or indexing throws. Knots and weights
		/// are stored as passed.
		/// </summary>
		public void Create(int nRows, int nColumns, int degreeU, int degreeV, double[] knotsUDir, double[] knotsVDir, Point3DS[,] ctrlPts, double[][] weights)
		{
			DegreeU = degreeU;
			DegreeV = degreeV;
			CountU = nRows;
			CountV = nColumns;
			KnotU = knotsUDir;
			KnotV = knotsVDir;
			Weights = weights;
			_controlPoints = new Point3DS[nRows][];
			for (int i = 0; i < nRows; ++i)
			{
				_controlPoints[i] = new Point3DS[nColumns];
				for (int j = 0; j < nColumns; ++j)
				{
					_controlPoints[i][j] = ctrlPts[i, j];
				}
			}
		}

		internal void BuildGeometry(Surface surface, Dictionary<Face, List<CurveReference>> facesAndCurves)
		{
            // Trim curves must be built and split before they are read below, because only curves
            // whose CurveUV is set after this step take part in trimming.
            PostProcessTrimCurveConcepts( );

            SurfaceTrimmedPatch patch = BuildTrimmedPatch();
            patch.Create();
			GeometryPatches.Clear();
			
			// Any trim curve with UV geometry decides the path: one trimmed patch and no
			// splitting. The closed-U and closed-V splits run only when no such curve exists.
			CurveUVConcept[] listWithCurveUVs = (from tc in TrimCurves where tc.CurveUV != null select tc).ToArray();
			if (listWithCurveUVs.Length != 0)
			{
				GeometryPatches.Add(patch);
				foreach (CurveUVConcept trimmingCurve in listWithCurveUVs)
				{
					// A curve that has a CurveUV but no control points is skipped. If every curve
					// is skipped, the patch is still added, untrimmed.
					if (trimmingCurve.CurveUV.CtrlPts == null)
					{ 
						continue;
					}
					patch.TrimCurves.Add(trimmingCurve.CurveUV);
				}
			}
			else if (patch.IsClosed(EnumUVCoordinate.U))
			{
				GeometryPatches.AddRange(NurbsSurfaceHelper.SplitClosedPatch(patch, EnumUVCoordinate.U));
			}
			else if (patch.IsClosed(EnumUVCoordinate.V))
			{
				GeometryPatches.AddRange(NurbsSurfaceHelper.SplitClosedPatch(patch, EnumUVCoordinate.V));
			}
			else
			{
				GeometryPatches.Add(patch);
			}

			// Without a surface, GeometryPatches is still filled, but no faces are made and
			// boundary curves are not initialized.
			if (surface == null)
			{
				return;
			}
			foreach (SurfaceTrimmedPatch patchSplits in GeometryPatches)
			{
				Face face = surface.CreateFace();
				face.Geometry = patchSplits;
				// Face and patch are linked both ways, and InitializeBoundaryCurves runs only
				// after every patch has its face.
				patchSplits.Face = face;
			}
			InitializeBoundaryCurves(facesAndCurves, surface);
		}

        private void PostProcessTrimCurveConcepts( )
        {
            // Walks backwards so that replacing entry i with several pieces does not shift the
            // entries still to visit. For example, [a,b,c] with b split into b1,b2 becomes
            // [a,b1,b2,c], and the walk goes on at index 0 without revisiting b1 or b2.
            for (var i = TrimCurves.Count - 1; i >= 0; i--)
            {
                CurveUVConcept trimCurve = TrimCurves[ i ];

                trimCurve.BuildGeometry( );

                var splittedCurves = trimCurve.SplitAtDiscontinuities( _internalTolerance );
                if (splittedCurves.Count > 1)
                {
                    TrimCurves.RemoveAt( i );
                    TrimCurves.InsertRange( i, splittedCurves );
                }
            }
        }

        private void InitializeBoundaryCurves(Dictionary<Face, List<CurveReference>> facesAndCurves, Surface surface)
		{
			foreach (SurfaceTrimmedPatch trimmedPatches in GeometryPatches)
			{
				NurbsSurfaceHelper.InitializeBoundaryCurves(trimmedPatches, facesAndCurves, surface);
			}
		}

		/// <summary>
		/// Generates test code for this patch.
		/// </summary>
		public void GenerateTestCode(StringBuilder sb)
		{
			// Needs non-empty KnotU, KnotV, weight rows and ControlPoints, because the last
			// element of each is read directly. Numbers use the invariant culture so a decimal
			// point is always ".". In the format strings, "{{" and "}}" give literal braces.
			sb.AppendFormat("#region SurfaceTrimmedPatch\r\n");
			sb.AppendFormat("var patch = new SurfaceTrimmedPatch();\r\n");
			sb.AppendFormat("double[] knotsU = new double[{0}]\r\n{{\r\n", KnotU.Length);
			for (int i = 0; i < KnotU.Length - 1; ++i)
			{
				double val = KnotU[i];
				sb.AppendFormat("\t{0},\r\n ", val.ToString(CultureInfo.InvariantCulture));
			}
			// The last knot is written without a trailing comma. For example, KnotU {0,0,1,1}
			// yields three "\tN," lines and then "  1" before the closing brace.
			sb.AppendFormat("  {0}\n}};\n", KnotU[KnotU.Length - 1].ToString(CultureInfo.InvariantCulture));

			sb.AppendFormat("double[] knotsV = new double[{0}]\r\n{{\r\n", KnotV.Length);
			for (int i = 0; i < KnotV.Length - 1; ++i)
			{
				double val = KnotV[i];
				sb.AppendFormat("\t{0},\r\n ", val.ToString(CultureInfo.InvariantCulture));
			}
			sb.AppendFormat("  {0}\n}};\n", KnotV[KnotV.Length - 1].ToString(CultureInfo.InvariantCulture));

			sb.AppendFormat("double[][] weights = new double[{0}][]\n{{\n", Weights.Length);
			foreach (var row in Weights)
			{
				sb.AppendFormat("\n     new double[{0}]\n       {{\n", row.Length);
				for (int i = 0; i < row.Length - 1; ++i)
				{
					double val = row[i];
					sb.AppendFormat("\t{0},\n ", val.ToString(CultureInfo.InvariantCulture));
				}

				double lastWeightOnRow = row[row.Length - 1];
				sb.AppendFormat("\t{0}\n ", lastWeightOnRow.ToString(CultureInfo.InvariantCulture));
				sb.AppendFormat("}},\n");
			}

			sb.AppendFormat("\n}};\n");

			sb.AppendFormat("int nRows = {0};", ControlPoints.Length);
			sb.AppendFormat("int nCol = {0};", ControlPoints[0].Length);
			sb.AppendFormat("var ctrlPts = new Point3DS[{0}]\n{{\n", ControlPoints.Length);
			for (int i = 0; i < ControlPoints.Length; ++i)
			{
				Point3DS[] ctrlPtOnRow = ControlPoints[i];
				sb.AppendFormat("new Point3DS[{0}]{{\n", ctrlPtOnRow.Length);
				foreach (var ctrlPt in ctrlPtOnRow)
				{
					sb.AppendFormat("\tnew Point3DS({0}, {1}, {2}),", ctrlPt.X.ToString(CultureInfo.InvariantCulture), ctrlPt.Y.ToString(CultureInfo.InvariantCulture),
						ctrlPt.Z.ToString(CultureInfo.InvariantCulture));
				}
				// Only the last control-point row closes without a comma.
				sb.AppendFormat(i == ControlPoints.Length - 1 ? "}}\n" : "}},\n");
			}
			sb.AppendFormat("\n}};\n");
			sb.AppendFormat("patch.CreatePatch(nRows, nCol, {0}, {1}, knotsU, knotsV, ctrlPts, weights);", DegreeU, DegreeV);
			sb.AppendFormat("\n#endregion End patch\n");
		}

		public NurbsPatchConcept Copy(bool doMirror = false)
		{
			// With doMirror, PostTransform is replaced by the mirror-about-centre-line info.
			// Otherwise the same PostTransform value is reused. GeometryPatches starts empty in
			// the copy.
			var nurbsPatchConcept = new NurbsPatchConcept()
			{
				Name = Name,
				CountU = CountU,
				CountV = CountV,
				DegreeU = DegreeU,
				DegreeV = DegreeV,
				IsPlane = IsPlane,
				PostTransform = doMirror ? TransformationInfo.CreateMirrorAboutCentreLineInfo() : PostTransform,
				KnotU = new double[KnotU.Length]
			};

			// Knots, weights and control points are copied element by element into new arrays, so
			// later edits to the copy's arrays do not reach this patch's arrays.
			for (int i = 0; i < KnotU.Length; ++i)
			{
				nurbsPatchConcept.KnotU[i] = KnotU[i];
			}

			nurbsPatchConcept.KnotV = new double[KnotV.Length];
			for (int i = 0; i < KnotV.Length; ++i)
			{
				nurbsPatchConcept.KnotV[i] = KnotV[i];
			}

			nurbsPatchConcept.Weights = new double[Weights.Length][];
			for (int i = 0; i < Weights.Length; ++i)
			{
				nurbsPatchConcept.Weights[i] = new double[Weights[i].Length];
				double[] cache = nurbsPatchConcept.Weights[i];
				for (int j = 0; j < Weights[i].Length; ++j)
				{
					cache[j] = Weights[i][j];
				}
			}

			nurbsPatchConcept.ControlPoints = new Point3DS[ControlPoints.Length][];
			for (int i = 0; i < ControlPoints.Length; ++i)
			{
				nurbsPatchConcept.ControlPoints[i] = new Point3DS[ControlPoints[i].Length];
				Point3DS[] cache = nurbsPatchConcept.ControlPoints[i];
				for (int j = 0; j < ControlPoints[i].Length; ++j)
				{
					Point3DS ctrlPt = ControlPoints[i][j];
					cache[j] = new Point3D(ctrlPt.X, ctrlPt.Y, ctrlPt.Z);
				}
			}
            foreach (CurveUVConcept trimCurve in TrimCurves)
            {
                // Each trim curve is copied with the same doMirror flag, so trims follow the
                // mirrored patch.
                nurbsPatchConcept.TrimCurves.Add(trimCurve.Copy(doMirror));
            }
			return nurbsPatchConcept;
		}

		internal SurfaceTrimmedPatch BuildTrimmedPatch()
		{
			// Copies the scalar settings and hands over this patch's knot, control point and
			// weight arrays as they stand. No splitting or trimming is done here.
			var patch = new SurfaceTrimmedPatch();
			patch.CountU = CountU;
			patch.CountV = CountV;
			patch.DegreeU = DegreeU;
			patch.DegreeV = DegreeV;
			patch.KnotU = KnotU;
			patch.KnotV = KnotV;
			patch.ControlPoints = ControlPoints;
			patch.Weights = Weights;
			patch.IsPlane = IsPlane;
			patch.PostTransform = PostTransform;

			return patch;
		}

		public bool IsCurveOnBorder(CurveUVConcept curve3D)
		{
			// The curve3D should be 3D and contain 2 or more points representing the NURBS surface.
			if (!curve3D.Is3D)
			{
				return false;
			}

			// The grid must be at least 2 by 2. The curve's control point count is then compared
			// with CountU for the first and last columns, and with CountV for the first and last
			// rows.
			int countU = ControlPoints.Length;
			int countV = ControlPoints[0].Length;
			if (countU < 2 || CountV < 2)
			{
				return false;
			}

			// Check if the points exist on the NURBS border.
			if (curve3D.CtrlPts.Count == CountU)
			{
				bool checkStart = true;
				for (int i = 0; i < countU; ++i)
				{
					bool foundCorrespondingPoint = false;
					Point3DS pt = ControlPoints[i][0];

					foreach (Point3DS curveControlPt in curve3D.CtrlPts)
					{
						// Points match when X, Y and Z each differ by less than Tolerance.Snap.
						// The test only asks whether some curve point matches each grid point, so
						// the curve's points may be in any order, including reversed.
						if (!foundCorrespondingPoint &&
							Math.Abs(pt.X - curveControlPt.X) < Tolerance.Snap &&
							Math.Abs(pt.Y - curveControlPt.Y) < Tolerance.Snap &&
							Math.Abs(pt.Z - curveControlPt.Z) < Tolerance.Snap)
						{
							foundCorrespondingPoint = true;
						}
					}
					if (foundCorrespondingPoint == false)
					{
						checkStart = false;
						break;
					}
				}
				// True once every point of the first column, ControlPoints[i][0], has a match.
				// Otherwise the last column, [countV - 1], is tried.
				if (checkStart == true)
				{
					return true;
				}


				bool checkEnd = true;
				for (int i = 0; i < countU; ++i)
				{
					bool foundCorrespondingPoint = false;
					Point3DS pt = ControlPoints[i][countV - 1];

					foreach (Point3DS curveControlPt in curve3D.CtrlPts)
					{
						if (!foundCorrespondingPoint &&
							Math.Abs(pt.X - curveControlPt.X) < Tolerance.Snap &&
							Math.Abs(pt.Y - curveControlPt.Y) < Tolerance.Snap &&
							Math.Abs(pt.Z - curveControlPt.Z) < Tolerance.Snap)
						{
							foundCorrespondingPoint = true;
						}
					}
					if (foundCorrespondingPoint == false)
					{
						checkEnd = false;
						break;
					}
				}
				if (checkEnd == true)
				{
					return true;
				}
			}

			if (curve3D.CtrlPts.Count == CountV)
			{
				bool checkStart = true;
				for (int i = 0; i < countV; ++i)
				{
					bool foundCorrespondingPoint = false;
					Point3DS pt = ControlPoints[0][i];

					foreach (Point3DS curveControlPt in curve3D.CtrlPts)
					{
						if (!foundCorrespondingPoint &&
							Math.Abs(pt.X - curveControlPt.X) < Tolerance.Snap &&
							Math.Abs(pt.Y - curveControlPt.Y) < Tolerance.Snap &&
							Math.Abs(pt.Z - curveControlPt.Z) < Tolerance.Snap)
						{
							foundCorrespondingPoint = true;
						}
					}
					if (foundCorrespondingPoint == false)
					{
						checkStart = false;
						break;
					}
				}
				// The same test over the first row, ControlPoints[0][i], and then the last row,
				// [countU - 1].
				if (checkStart == true)
				{
					return true;
				}
				{
					bool checkEnd = true;
					for (int i = 0; i < countV; ++i)
					{
						bool foundCorrespondingPoint = false;
						Point3DS pt = ControlPoints[countU - 1][i];

						foreach (Point3DS curveControlPt in curve3D.CtrlPts)
						{
							if (!foundCorrespondingPoint &&
								Math.Abs(pt.X - curveControlPt.X) < Tolerance.Snap &&
								Math.Abs(pt.Y - curveControlPt.Y) < Tolerance.Snap &&
								Math.Abs(pt.Z - curveControlPt.Z) < Tolerance.Snap)
							{
								foundCorrespondingPoint = true;
							}
						}
						if (foundCorrespondingPoint == false)
						{
							checkEnd = false;
							break;
						}
					}
					if (checkEnd == true)
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion
	}
}
