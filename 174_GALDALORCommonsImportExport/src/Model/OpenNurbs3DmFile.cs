/*
 * Converts the Breps of a Rhino 3dm file into NURBS surface concepts on a geometry part. Read
 * loads the file and passes each object to ReadSurface, which turns every Brep surface into a
 * File3DmPatchEntry with control points scaled to metres, plus trim curves when the Brep has
 * exactly one face. An entry whose patches duplicate an earlier entry is dropped through
 * AreNurbsSurfEqual, which first compares a cached control-point sum. The remaining patches are
 * merged into one surface named HULL, and BuildGeometry then rebuilds every surface of the part in
 * parallel.
 */
namespace GALDALOR.Commons.ImportExport.Model
{
   using System;
   using System.Collections.Generic;
   using System.Threading.Tasks;
   using Rhino;
   using Rhino.FileIO;
   using Rhino.Geometry;
   using Curve = Rhino.Geometry.Curve;
   using Surface = Rhino.Geometry.Surface;
   using GALDALOR.Commons.Plugin.Interfaces;
   using GALDALOR.Commons.SurfaceConcepts;
   using GALDALOR.Commons.SurfaceGeometry;
   using GALDALOR.Commons.SurfaceGeometry.NurbsLib;
   using GALDALOR.Commons.SurfaceGeometry.Services;

   /// <summary>
   /// Holds one NURBS patch as read from the file: point counts and orders per direction, knot
   /// vectors, control points indexed [u, v] with matching weights [u][v], and trim curves in the
   /// surface's parameter space.
   /// </summary>
   internal class File3DmPatchEntry
   {
      public int nU { set; get; }
      public int nV { set; get; }

      /// <summary>
      /// Order is degree plus one, and Read subtracts one when it creates the patch.
      /// </summary>
      public int OrderU { set; get; }
      public int OrderV { set; get; }
      public double[] KnotsUDir { set; get; }
      public double[] KnotsVDir { set; get; }

      public Point3DS[,] CtrlPoints {  set; get; } 
      public double[][] Weights { set; get; }
      /// <summary>
      /// Filled only for Breps with a single surface and face; otherwise the patch stays untrimmed.
      /// </summary>
      public readonly List<CurveUVConcept> Trims = new List<CurveUVConcept>();
   }

   /// <summary>
   /// Collects the patches from one file object before they are merged into the target surface.
   /// </summary>
   internal class File3DmSurfaceEntry
   {
      public string SurfaceName { set; get; }

      public SurfaceNurbsConcept SurfaceConcept { set; get; }
      public List<File3DmPatchEntry> NurbsPatches { get; } = new List<File3DmPatchEntry>();
      /// <summary>
      /// Null when the object's geometry is not a Brep, which yields no patches.
      /// </summary>
      public Brep SurfaceBrep { set; get; }

      /// <summary>
      /// A negative value means the sum has not been computed yet; NurbsSurfControlSum stores the
      /// result here.
      /// </summary>
      public double ControlSum { set; get; } = -1;
   }

   public class OpenNurbs3DmFile
   {

      public void Read(string fileName, IGeometryPart part)
      {
         GeometryPartConceptModel geomPart = part as GeometryPartConceptModel;

         if (geomPart == null)
         {
            return;
         }

         var fileEntries = new List<File3DmSurfaceEntry>();


         var srcFile = File3dm.Read(fileName);
         // A file with unset units has no scale (UnitScale gives NaN) and is read as metres.
         double unitFact = srcFile.Settings.ModelUnitSystem == UnitSystem.Unset ? 1.0 : RhinoMath.UnitScale(UnitSystem.Meters, srcFile.Settings.ModelUnitSystem);

         int surfaceCount = 0;
         foreach (var obj in srcFile.Objects)
         {
            if (srcFile.Objects.Count > surfaceCount)
            {
               surfaceCount = srcFile.Objects.Count;
            }
            // Every entry is named HULL. A non-Brep object gives a null SurfaceBrep, so
            // ReadSurface adds no patches and the entry is skipped below.
            var entry = new File3DmSurfaceEntry {SurfaceConcept = null, SurfaceBrep = obj.Geometry as Brep, SurfaceName = "HULL"};
            ReadSurface(part, entry, unitFact);
            if (entry.NurbsPatches.Count >= 1)
            {
               // An entry is kept only if no equal entry was collected earlier, so an object
               // repeated in the file contributes once.
               AddSurfaceEntryToList(fileEntries, entry);
            }
         }
       
         if (fileEntries.Count == 0)
         {
            return;
         }

         // The patches of every kept entry are appended to the first one, so the part receives a
         // single surface concept that holds all patches.
         var firstEntry = fileEntries[0];
         for (int index = 1; index < fileEntries.Count; index++)
         {
            File3DmSurfaceEntry fileEntry = fileEntries[index];
            firstEntry.NurbsPatches.AddRange(fileEntry.NurbsPatches);
         }

         fileEntries.Clear();
         fileEntries.Add(firstEntry);

         foreach (File3DmSurfaceEntry surfaceEntry in fileEntries)
         {
            surfaceEntry.SurfaceConcept = geomPart.CreateSurfaceNurbsConcept(surfaceEntry.SurfaceName);
            foreach (File3DmPatchEntry entry in surfaceEntry.NurbsPatches)
            {
                  NurbsPatchConcept patch = surfaceEntry.SurfaceConcept.CreateTrimmedPatch();
                  // The concept takes degrees, so each order is reduced by one; for example, a
                  // patch read with OrderU 4 is created with degree 3.
                  patch.Create(entry.nU, entry.nV, entry.OrderU-1, entry.OrderV-1, entry.KnotsUDir, entry.KnotsVDir, entry.CtrlPoints, entry.Weights);

                  // add all trimming curves
                  foreach (CurveUVConcept trim in entry.Trims)
                  {
                     patch.TrimCurves.Add(trim);
                  }
               }
         }
         // Rebuilds all surfaces of the part, including any that existed before this import.
         BuildGeometry(geomPart);
      }

      /// <summary>
      /// Linear search: each new entry is compared against every kept one, so n distinct entries
      /// cost up to n(n-1)/2 comparisons.
      /// </summary>
      private static void AddSurfaceEntryToList(List<File3DmSurfaceEntry> list, File3DmSurfaceEntry newEntry)
      {
         foreach (File3DmSurfaceEntry entry in list)
         {
            if (AreNurbsSurfEqual(entry, newEntry))
            {
               return; //// this is a hack, but the provided 3Dm files have multiple surfaces.
            }
         }

         list.Add(newEntry);
      }

      /// <summary>
      /// Runs a quick sum check, then tests structural equality patch by patch in list order, so
      /// identical patches stored in a different order count as different. Coordinates and knots
      /// are rounded to three decimals before their difference is compared against
      /// Tolerance.Progress.
      /// </summary>
      private static bool AreNurbsSurfEqual(File3DmSurfaceEntry entry1, File3DmSurfaceEntry entry2)
      {
         // Sums are truncated to int before comparison: sums of 12.7 and 12.2 both give 12 and go
         // on to the full test, while 12.7 and 13.1 give 12 and 13 and are rejected at once.
         if (NurbsSurfControlSum(entry1) != NurbsSurfControlSum(entry2))
         {
            return false;
         }

         if (entry1.NurbsPatches.Count != entry2.NurbsPatches.Count)
         {
            return false;
         }

         int count = entry1.NurbsPatches.Count;
         for (int loop = 0; loop < count; loop++)
         {
            File3DmPatchEntry patch1 = entry1.NurbsPatches[loop];
            File3DmPatchEntry patch2 = entry2.NurbsPatches[loop];

            if (patch1.nU != patch2.nU)
            {
               return false;
            }

            if (patch1.nV != patch2.nV)
            {
               return false;
            }

            if (patch1.OrderU != patch2.OrderU)
            {
               return false;
            }

            if (patch1.OrderV != patch2.OrderV)
            {
               return false;
            }

            ////// Here we compare node by node...
            for (int posU = 0; posU < patch1.nU; posU++)
            {
               for (int posV = 0; posV < patch1.nV; posV++)
               {
                  Point3DS ctrlPt1 = patch1.CtrlPoints[posU, posV];
                  Point3DS ctrlPt2 = patch2.CtrlPoints[posU, posV];

                  if (Math.Abs(Math.Round(ctrlPt1.X, 3) - Math.Round(ctrlPt2.X, 3)) > Tolerance.Progress)
                  {
                     return false;
                  }

                  if (Math.Abs(Math.Round(ctrlPt1.Y, 3) - Math.Round(ctrlPt2.Y, 3)) > Tolerance.Progress)
                  {
                     return false;
                  }

                  if (Math.Abs(Math.Round(ctrlPt1.Z, 3) - Math.Round(ctrlPt2.Z, 3)) > Tolerance.Progress)
                  {
                     return false;
                  }
               }
            }

            //// Now we compare theknot vectors.
            for (int index = 0; index < patch1.KnotsUDir.Length; index++)
            {
               double knot1 = patch1.KnotsUDir[index];
               double knot2 = patch2.KnotsUDir[index];
               if (Math.Abs(Math.Round(knot1, 3) - Math.Round(knot2, 3)) > Tolerance.Progress)
               {
                  return false;
               }
            }

            for (int index = 0; index < patch1.KnotsVDir.Length; index++)
            {
               double knot1 = patch1.KnotsVDir[index];
               double knot2 = patch2.KnotsVDir[index];
               if (Math.Abs(Math.Round(knot1, 3) - Math.Round(knot2, 3)) > Tolerance.Progress)
               {
                  return false;
               }
            }

            //// trims

            //// number of trimming curves
            if (patch1.Trims.Count != patch2.Trims.Count)
            {
               return false;
            }

            // Trims are matched by index, so the same curves in another order make the entries
            // unequal.
            for (int trLoop = 0, trLen = patch1.Trims.Count; trLoop < trLen; trLoop++)
            {
               CurveUVConcept trim1 = patch1.Trims[trLoop];
               CurveUVConcept trim2 = patch2.Trims[trLoop];
               if (trim1.TrimType != trim2.TrimType)
               {
                  return false;
               }

               if (trim1.Degree != trim2.Degree)
               {
                  return false;
               }

               if (trim1.CtrlPts.Count != trim2.CtrlPts.Count)
               {
                  return false;
               }

               for (int ctrlLoop = 0; ctrlLoop < trim1.CtrlPts.Count; ctrlLoop++)
               {
                  Point3DS ctrlPt1 = trim1.CtrlPts[ctrlLoop];
                  Point3DS ctrlPt2 = trim2.CtrlPts[ctrlLoop];

                  if (Math.Abs(Math.Round(ctrlPt1.X, 3) - Math.Round(ctrlPt2.X, 3)) > Tolerance.Progress)
                  {
                     return false;
                  }

                  if (Math.Abs(Math.Round(ctrlPt1.Y, 3) - Math.Round(ctrlPt2.Y, 3)) > Tolerance.Progress)
                  {
                     return false;
                  }

                  if (Math.Abs(Math.Round(ctrlPt1.Z, 3) - Math.Round(ctrlPt2.Z, 3)) > Tolerance.Progress)
                  {
                     return false;
                  }
               }

               // For trims built by ReadSurface, equal degree and control-point count give equal
               // knot counts, so trim2.Knots is as long as trim1.Knots.
               for (int index = 0; index < trim1.Knots.Length; index++)
               {
                  double knot1 = trim1.Knots[index];
                  double knot2 = trim2.Knots[index];
                  if (Math.Abs(Math.Round(knot1, 3) - Math.Round(knot2, 3)) > Tolerance.Progress)
                  {
                     return false;
                  }
               }
            }
         }
         return true;
      }

      /// <summary>
      /// Sums X, Y and Z of all surface and trim control points and caches the total in ControlSum.
      /// Example: one patch with points (1,2,3) and (4,5,6) and no trims sums to 21.
      /// </summary>
      private static int NurbsSurfControlSum(File3DmSurfaceEntry entry)
      {
         // Only a positive cached sum is reused; a sum of zero or less is computed again on every
         // call.
         if (entry.ControlSum > 0)
         {
            return (int)entry.ControlSum;
         }

         double sum = 0;

         foreach (File3DmPatchEntry dataEntry in entry.NurbsPatches)
         {
            Point3DS[,] controlPoints = dataEntry.CtrlPoints;

            // Dimension 0 is the U index and dimension 1 the V index, matching how ReadSurface
            // fills the array.
            int secondUpperBoundControl = controlPoints.GetUpperBound(0);
            int firstUpperBoundControl = controlPoints.GetUpperBound(1);

            for (int secondControl = controlPoints.GetLowerBound(0);
                 secondControl <= secondUpperBoundControl;
                 secondControl++)
            {
               for (int firstControl = controlPoints.GetLowerBound(1);
                    firstControl <= firstUpperBoundControl;
                    firstControl++)
               {
                  Point3DS ctrlPt = controlPoints[secondControl, firstControl];
                  sum += ctrlPt.X;
                  sum += ctrlPt.Y;
                  sum += ctrlPt.Z;
               }
            }

            foreach (CurveUVConcept trim in dataEntry.Trims)
            {
               foreach (Point3DS ctrlPt in trim.CtrlPts)
               {
                  sum += ctrlPt.X;
                  sum += ctrlPt.Y;
                  sum += ctrlPt.Z;
               }
            }
         }

         entry.ControlSum = sum;
         return (int)sum;
      }

      /// <summary>
      /// Appends one patch per surface of the Brep to entry.NurbsPatches; a null Brep leaves the
      /// list empty.
      /// </summary>
      private static void ReadSurface(IGeometryPart part, File3DmSurfaceEntry entry, double unitFact)
      {

         Brep brep = entry.SurfaceBrep;
         if (brep != null)
         {
            foreach (Surface nurbsSurface in brep.Surfaces)
            {
               // Each surface is converted to its NURBS form, so non-NURBS surfaces of the Brep
               // are read the same way.
               var nurbsGeom = nurbsSurface.ToNurbsSurface();
               var UKnot = new double[nurbsGeom.KnotsU.Count];
               for (int PosK = 0; PosK < nurbsGeom.KnotsU.Count; PosK++)
               {
                  UKnot[PosK] = nurbsGeom.KnotsU[PosK];
               }

               var VKnot = new double[nurbsGeom.KnotsV.Count];
               for (int PosK = 0; PosK < nurbsGeom.KnotsV.Count; PosK++)
               {
                  VKnot[PosK] = nurbsGeom.KnotsV[PosK];
               }

               int nU = nurbsGeom.Points.CountU;
               int nV = nurbsGeom.Points.CountV;

               var CtrlPt = new Point3DS[nU, nV];
               var CtrlWeight = new double[nU][];
               for (var i = 0; i < CtrlWeight.Length; i++)
               {
                  CtrlWeight[i] = new double[nV];
               }

               for (int posu = 0; posu < nU; posu++)
               {
                  for (int posv = 0; posv < nV; posv++)
                  {
                     ControlPoint pt = nurbsGeom.Points.GetControlPoint(posu, posv);
                     // unitFact converts metres to model units, so dividing gives metres: in a
                     // millimetre file unitFact is 1000, and a coordinate of 2500 becomes 2.5.
                     CtrlPt[posu, posv] = new Point3DS(pt.Location.X / unitFact, pt.Location.Y / unitFact, pt.Location.Z  / unitFact); 
                     CtrlWeight[posu][posv] = pt.Weight;
                  }
               }
               int orderU = nurbsGeom.OrderU;
               int orderV = nurbsGeom.OrderV;

               var patchEntry = new File3DmPatchEntry
               {
                  CtrlPoints = CtrlPt,
                  nU = nU,
                  nV = nV,
                  OrderU = orderU,
                  OrderV = orderV,
                  KnotsUDir = UKnot,
                  KnotsVDir = VKnot,
                  Weights = CtrlWeight
               };

               // This library surface is used only to test and adjust the trim curves against the
               // patch below.
               GALDALOR.Commons.SurfaceGeometry.NurbsLib.NurbsSurface surface = new GALDALOR.Commons.SurfaceGeometry.NurbsLib.NurbsSurface(nurbsGeom);

               // Trims are read only when the Brep has exactly one surface and one face, so every
               // trim belongs to this patch; Breps with more faces give untrimmed patches.
               if (brep.Surfaces.Count == 1 && brep.Faces.Count == 1)
               {
                  // Returning here leaves the whole method, so this patch and any later ones are
                  // not added. Read has already rejected such parts, so this case does not arise
                  // from Read.
                  if (!(part is GeometryPartConceptModel))
                  {
                     return;
                  }

                  for (int trNo = 0; trNo < brep.Trims.Count; trNo++)
                  {
                     BrepTrim trimObj = brep.Trims[trNo];

                     var trimCurve = new CurveUVConcept();
                     // Loop types other than outer and inner leave TrimType at its default.
                     if (trimObj.Loop.LoopType == BrepLoopType.Outer)
                     {
                        trimCurve.TrimType = EnumTrimType.Boundary;
                     }
                     else if (trimObj.Loop.LoopType == BrepLoopType.Inner)
                     {
                        trimCurve.TrimType = EnumTrimType.Internal;
                     }

                     trimCurve.Name = "Trim" + trNo;

                     // Trim curves lie in the surface's parameter space, so their points are
                     // copied without unit scaling.
                     var curve = (Curve)trimObj;
                     NurbsCurve nurbs = curve.ToNurbsCurve();

                     var knots = new double[nurbs.Knots.Count];

                     for (int posi = 0; posi < nurbs.Knots.Count; posi++)
                     {
                        double dataItem = nurbs.Knots[posi];
                        knots[posi] = dataItem;
                     }

                     var ctrlPoints = new List<Point3DS>();
                     var weights = new double[nurbs.Points.Count];
                     for (int i = 0; i < nurbs.Points.Count; i++)
                     {
                        ControlPoint pt = nurbs.Points[i];
                        ctrlPoints.Add(new Point3DS(pt.Location.X, pt.Location.Y, pt.Location.Z));
                        weights[i] = pt.Weight;
                     }

                     int degree = nurbs.Degree;
                     trimCurve.Create(degree, knots, ctrlPoints, weights);

                     trimCurve.BuildGeometry();
                     // Trims that collapse on the surface are dropped; the rest are adjusted for
                     // degenerate patches before they are kept.
                     if (!trimCurve.IsCollapsed(surface))
                     {
                        trimCurve.AdjustIfDegenratedPatch(surface);
                        patchEntry.Trims.Add(trimCurve);
                     }
                  }
               }

               // The patch is added whether or not it received any trims.
               entry.NurbsPatches.Add(patchEntry);
            }
         }
      }

      private static void BuildGeometry(GeometryPartConceptModel part)
      {
         // Parallel.For runs the indices on several threads and returns only after all of them
         // have finished, so Read ends with every surface built.
         Parallel.For(0, part.Surfaces.Count, i =>
         {
            SurfaceConceptBase surface = part.Surfaces[i];
            surface.FunctionType = EnumSurfaceFunctionType.GreatestDepthFunction;
            surface.BuildGeometry(GeometryAsyncService.Service);
         });
      }
   }
}
