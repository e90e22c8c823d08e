/*
 * Generates the text of a JavaScript-style modelling script for a finite-element hull model. Some
 * methods write lines straight to a StreamWriter; others return code strings for the caller to
 * write. The InjectFunction_ methods write script function definitions, and the remaining methods
 * write calls to them or inline statements, so a script must hold the definition of every function
 * its calls reach. For example, a DividePlateByBeamClosestToSeam call needs
 * GetDummyPlateByNameAndCog, GetBeamByNameAndCog and GetBeamsOnPlate. Plates are found in the
 * model by a name keyword plus the nearest centre of gravity in the Y–Z plane, and edges are
 * picked by an exact X coordinate. Script-level counters such as globalExNo, GlobalEndBeamSN and
 * GlobalSupportCurveSN number the objects the script creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    /// <summary>
    /// All members are static, and the methods keep no state of their own between calls. The order
    /// of the generated script is therefore set entirely by the order in which the caller invokes
    /// these methods on the same writer.
    /// </summary>
    public static class GenieJs
    {
        public static string PlateSegmentCogArrayPrefix = "SegCog_";
        public static string PlateSegmentArrayPrefix = "Seg_";

        /// <summary>
        /// Writes one call line to the script function emitted by
        /// InjectFunction_DividePlateByBeamClosestToSeam, so that definition and the search
        /// functions it calls must also be in the script. With keyword "Deck", index 3, cog Y 1.5
        /// and Z 7, seam start Y 2 and Z 7.2, and refx 10, the line reads
        /// DividePlateByBeamClosestToSeam('&lt;prefix&gt;Deck_No3','Deck',1.5 m,7 m,10 m,2 m,7.2
        /// m);.
        /// </summary>
        public static void DividePlateByBeamClosestToSeam(System.IO.StreamWriter txtStream, OBBEBEX.One.Geometry.Point3D plateNHCog, 
                                                                   OBBEBEX.One.Geometry.Point3D seamStartPoint,
                                                                   string plateNameKeyword, int plateIndex, double refx)
        {
            // The new name is the export plate prefix, the keyword, "_No" and the index; for
            // keyword "Deck" and index 3 it ends in Deck_No3.
            string newPlateName = Commands.ExportFeaModelBase.ExportConstants.PlateNamePrefix + plateNameKeyword + "_No" + plateIndex.ToString();
            // Invariant culture keeps the decimal separator a dot whatever the machine settings,
            // so 1.5 is written as 1.5 m and the script does not read a comma as an argument
            // separator.
            string plateNHCogYStr = plateNHCog.Y.ToString(CultureInfo.InvariantCulture) + " m";
            string plateNHCogZStr = plateNHCog.Z.ToString(CultureInfo.InvariantCulture) + " m";

            // refx fills the fifth argument slot, which the script function calls seamStartPointX.
            // It is passed on as the X plane that GetBeamsOnPlate uses to select plate edges, not
            // as a seam coordinate.
            string dividePlaneXStr = refx.ToString(CultureInfo.InvariantCulture) + " m";
            string scamStartPntYStr = seamStartPoint.Y.ToString(CultureInfo.InvariantCulture) + " m";
            string scamStartPpntZStr = seamStartPoint.Z.ToString(CultureInfo.InvariantCulture) + " m";

            // The argument order here must match the parameter order of the injected script
            // function. The keyword and the new name are quoted as strings, while the coordinates
            // are written as unquoted length literals.
            txtStream.WriteLine(  "DividePlateByBeamClosestToSeam('" + newPlateName + "'," + "'" + plateNameKeyword + "'"
                                                                       + "," + plateNHCogYStr
                                                                       + "," + plateNHCogZStr
                                                                       + "," + dividePlaneXStr
                                                                       + "," + scamStartPntYStr
                                                                       + "," + scamStartPpntZStr
                                                                       + ");");
        }
        /// <summary>
        /// Emits the script function that finds the plate nearest to a Y–Z cog, then finds, among
        /// the beams on that plate's edges at the given X, the one whose first end is nearest to
        /// the seam start. It divides the plate by that beam and renames the result. If either
        /// search returns null, nothing is changed.
        /// </summary>
        public static void InjectFunction_DividePlateByBeamClosestToSeam(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function DividePlateByBeamClosestToSeam(newPlateName, plateNameKeyword, plateNHCogY, plateNHCogZ, seamStartPointX, seamStartPointY, seamStartPointZ)");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("     var targetPlate = GetDummyPlateByNameAndCog(plateNameKeyword, plateNHCogY, plateNHCogZ);");
            txtStream.WriteLine("     if(targetPlate != null)                                                             ");
            txtStream.WriteLine("       {                                                                                 ");
            // The X argument restricts candidate beams to those meeting the plate's edges at that
            // X plane, while Y and Z pick the closest beam by its End1.
            txtStream.WriteLine("           var targetBeam = GetBeamByNameAndCog(plateNameKeyword,  seamStartPointX, seamStartPointY, seamStartPointZ, targetPlate);");
            txtStream.WriteLine("           if(targetBeam != null)                                                        ");
            txtStream.WriteLine("           {                                                                             ");
            // tempPlate is assigned without var, so it is a script-level variable that is
            // overwritten on every call.
            txtStream.WriteLine("             tempPlate = targetPlate.divide(targetBeam);                                 ");
            txtStream.WriteLine("             Rename(tempPlate, newPlateName);                                            ");
            txtStream.WriteLine("           }                                                                             ");
            txtStream.WriteLine("       }                                                                                 ");
            txtStream.WriteLine("   }                                                                                     ");
        }

        // Assign material and thickness properties to plate by cog coordinates of plate.
        public static void AssignPropertiesToPlate(System.IO.StreamWriter txtStream, OBBEBEX.One.Geometry.Point3D plateNHCog,
                                                                   string genieThicknessName, string genieMaterialName, 
                                                                   string plateNameKeyword, string plateNHName, bool isWaterTight, bool isNonStr)
        {
            // Cog coordinates become metre-suffixed length literals, for example Y = 4.2 gives 4.2
            // m.
            string plateNHCogYStr = plateNHCog.Y.ToString() + " m";
            string plateNHCogZStr = plateNHCog.Z.ToString() + " m";
            // The flag is inverted because the script function's parameter means non-watertight. A
            // watertight plate therefore passes false and keeps its permeability, and any other
            // plate passes true and is set to NonWT.
            string isWTstr = isWaterTight ? "false" : "true";
            string isNonStrStr = isNonStr == true ? "true" : "false";

            // Unlike the divide call, there is no "_No" separator here; plateNHName is appended
            // directly after the keyword.
            string newPlateName = Commands.ExportFeaModelBase.ExportConstants.PlateNamePrefix + plateNameKeyword + plateNHName;

            // Thickness and material names are written without quotes, so the script reads them as
            // identifiers of existing thickness and material objects. Only the keyword and the new
            // plate name are passed as quoted strings.
            txtStream.WriteLine("FindPlateAndAssignProperties('" + plateNameKeyword + "', '" + newPlateName + "', "
                                                                  + genieThicknessName + ", "
                                                                  + genieMaterialName + ", "
                                                                  + plateNHCogYStr + ", "
                                                                  + plateNHCogZStr + ","
                                                                  + isWTstr + ", "
                                                                  + isNonStrStr + ");");
        }
        /// <summary>
        /// Emits the script function that finds the plate nearest to a Y–Z cog among plates
        /// matching the keyword. It sets that plate's thickness and material, optionally marks it
        /// non-watertight and clears its plate type, and finally renames it. When no plate matches
        /// within the search limit, the call does nothing.
        /// </summary>
        public static void InjectFunction_FindPlateAndAssignProperties(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function FindPlateAndAssignProperties(plateNameKeyword, newPlateName, genieThicknessName, genieMaterialName, plateNHCogY, plateNHCogZ, isNonWT, isNonStr)");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("     var targetPlate = GetDummyPlateByNameAndCog(plateNameKeyword, plateNHCogY, plateNHCogZ);");
            txtStream.WriteLine("     if(targetPlate != null){                                                            ");
            txtStream.WriteLine("         targetPlate.thickness = genieThicknessName;                                     ");
            txtStream.WriteLine("         targetPlate.material = genieMaterialName;                                       ");
            // Permeability is only changed when the flag is true. A watertight plate therefore
            // keeps whatever permeability it already had.
            txtStream.WriteLine("         if(isNonWT){                                                                    ");
            txtStream.WriteLine("            targetPlate.permeability  = NonWT;                                           ");
            txtStream.WriteLine("         }                                                                               ");
            txtStream.WriteLine("         if(isNonStr){                                                                   ");
            txtStream.WriteLine("           targetPlate.SetNoPlateType();                                                 ");
            txtStream.WriteLine("         }                                                                               ");
            // Renaming is the last step, so the plate keeps its old name while its properties are
            // set.
            txtStream.WriteLine("        targetPlate.name = newPlateName;                                                 ");
            txtStream.WriteLine("     }                                                                                   ");
            txtStream.WriteLine("   }                                                                                     ");
        }

        // Set dummy thickness and material to all plates.
        public static void SetDummyPropertiesToAllPlates(System.IO.StreamWriter txtStream, bool useNormalMaterial = false)
        {
            // Every flat plate and curved shell in the model receives the dummy unit thickness, a
            // dummy material and the non-structural plate type. This gives each plate defined
            // properties before the per-plate assignments overwrite the thickness and material of
            // the plates they find.
            txtStream.WriteLine("//");
            txtStream.WriteLine("// Set dummy material and thickness to all plate:                                              ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("   {                                                                                           ");
            // There is no name filter here: every flat plate and curved shell object in
            // ModelObjects is touched.
            txtStream.WriteLine("      if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))                ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("          obj.thickness = " + Commands.ExportFeaModelBase.ExportConstants.DummyUnitThicknessName + ";                      ");
            // useNormalMaterial chooses between the two dummy material names at generation time,
            // so only one of the two assignments ends up in the script.
            if(useNormalMaterial)
            {
                txtStream.WriteLine("          obj.material = " + Commands.ExportFeaModelBase.ExportConstants.DummyMaterialName_NS + ";                     ");
            }
            else
            {
                txtStream.WriteLine("          obj.material = " + Commands.ExportFeaModelBase.ExportConstants.DummyMaterialName + ";                        ");
            }
            // The plate type set here is not changed by FindPlateAndAssignProperties unless its
            // non-structural flag is true, in which case SetNoPlateType is called.
            txtStream.WriteLine("          obj.plateType = " + Commands.ExportFeaModelBase.ExportConstants.NonStrTypeName + ";                             ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   };                                                                                          ");
        }
        /// <summary>
        /// For each point whose name starts with IntersectNode_, writes script that draws a
        /// straight curve from that point along +X by extrudingLength and names it dummyCv_ plus
        /// the point name. ExplodeKnuckledPanel divides shells by curves with that prefix, and
        /// CleanDummyObjects deletes them.
        /// </summary>
        public static void CreateDummyCurveAtPlatesIntersection(System.IO.StreamWriter txtStream, double extrudingLength)
        {
            // The name list starts with a comma, and each added name is followed by one. Every
            // recorded name is therefore bounded by commas on both sides.
            txtStream.WriteLine("   var dummyCvNameArray = ',';                                                                 ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("      if (obj.supportsType(typePoint) && obj.name.indexOf('IntersectNode_') == 0)              ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("          var dummyCvName = ('dummyCv_' + obj.name);                                           ");
            // The comma-delimited name list prevents a second curve for a node name that has
            // already been handled. The test searches for the name bounded by commas, so only a
            // whole recorded name is treated as done.
            txtStream.WriteLine("          if (dummyCvNameArray.indexOf(',' + dummyCvName + ',') == -1)                         ");
            txtStream.WriteLine("          {                                                                                    ");
            // The second point shares the node's Y and Z and moves only in X. For a node at x = 10
            // m and an extrudingLength of 0.5, the curve ends at x = 10.5 m.
            txtStream.WriteLine("              dummyCv = CreateLineTwoPoints(obj, Point(obj.x + " + extrudingLength.ToString() + " m,obj.y,obj.z));    ");
            txtStream.WriteLine("              dummyCv.name = dummyCvName;                                                      ");
            txtStream.WriteLine("              dummyCvNameArray = dummyCvNameArray + dummyCvName + ',';                         ");
            txtStream.WriteLine("          }                                                                                    ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   };                                                                                          ");
        }

        /// <summary>
        /// Writes script that removes the temporary objects in a fixed order. The dummyCv_ guide
        /// curves are removed first, then every point object, and finally the dummy materials and
        /// thicknesses.
        /// </summary>
        public static void CleanDummyObjects(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("      if (obj.supportsType(typeGuideCurve) && obj.name.indexOf('dummyCv_') == 0)               ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("           Delete(obj);                                                                        ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   }                                                                                           ");

            // This loop deletes all point objects, not only those named IntersectNode_, so any
            // point the model still needs must not rely on surviving this step.
            txtStream.WriteLine("      for(var obj in ModelObjects)                                                             ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("         if (obj.supportsType(typePoint))                                                      ");
            txtStream.WriteLine("         {                                                                                     ");
            txtStream.WriteLine("              Delete(obj);                                                                     ");
            txtStream.WriteLine("         }                                                                                     ");
            txtStream.WriteLine("      }                                                                                        ");

            // The dummy material and thickness objects are deleted last, after the curve and point
            // loops.
            DeleteDummyMaterialAndThickness(txtStream);
        }

        /// <summary>
        /// Deletes the two dummy materials and two dummy thicknesses by their export constant
        /// names. This includes the zero-thickness entry, which SetDummyPropertiesToAllPlates does
        /// not assign.
        /// </summary>
        private static void DeleteDummyMaterialAndThickness(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   Delete(" + Commands.ExportFeaModelBase.ExportConstants.DummyMaterialName + ");                                          ");
            txtStream.WriteLine("   Delete(" + Commands.ExportFeaModelBase.ExportConstants.DummyUnitThicknessName + ");                                     ");
            txtStream.WriteLine("   Delete(" + Commands.ExportFeaModelBase.ExportConstants.DummyMaterialName_NS + ");                                       ");
            txtStream.WriteLine("   Delete(" + Commands.ExportFeaModelBase.ExportConstants.DummyZeroThicknessName + ");                                     ");
        }

        /// <summary>
        /// Emits the plate search used by the divide and property functions. Among flat plates and
        /// curved shells whose names pass the keyword test, it returns the one whose centre of
        /// gravity lies nearest to (refy, refz) in the Y–Z plane. It returns null when nothing
        /// qualifies.
        /// </summary>
        public static void InjectFunction_GetDummyPlateByNameAndCog(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function GetDummyPlateByNameAndCog(refName, refy, refz)                                     ");
            txtStream.WriteLine("          {                                                                                    ");
            // The starting best distance is 1e6 m², so a plate whose cog is more than 1000 m away
            // in Y–Z is never returned.
            txtStream.WriteLine("              var resultdist = 1000000 m ^2;                                                   ");
            txtStream.WriteLine("              var result = null;                                                               ");
            txtStream.WriteLine("               for(var obj in ModelObjects)                                                    ");
            txtStream.WriteLine("               {                                                                               ");
            txtStream.WriteLine("                   if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))   ");
            txtStream.WriteLine("                   {                                                                           ");
            // Names containing _NH_plate are skipped. A name qualifies when it equals the plate
            // prefix plus the keyword exactly, or contains the keyword followed by an underscore
            // anywhere; with keyword Deck, both '<prefix>Deck' and 'X_Deck_2' qualify.
            txtStream.WriteLine("                       if(obj.name.indexOf('_NH_plate') == -1 &&  (obj.name == '" + Commands.ExportFeaModelBase.ExportConstants.PlateNamePrefix + "' + refName || obj.name.indexOf(refName + '_') != -1)) ");
            txtStream.WriteLine("                      {                                                                        ");
            // The distance is squared and X is ignored. A cog at (y 2.5, z 3) against a reference
            // of (2, 3) gives 0.25 m².
            txtStream.WriteLine("                          var refdist = (obj.centreOfGravity.y - refy) * (obj.centreOfGravity.y - refy) + (obj.centreOfGravity.z - refz) * (obj.centreOfGravity.z - refz);");
            // The comparison is strict, so when two plates are equally near, the first one met in
            // ModelObjects is kept.
            txtStream.WriteLine("                          if(refdist < resultdist)                                             ");
            txtStream.WriteLine("                          {                                                                    ");
            txtStream.WriteLine("                            resultdist = refdist;                                              ");
            txtStream.WriteLine("                            resultName = obj.name;                                             ");
            txtStream.WriteLine("                            result = obj;                                                      ");
            txtStream.WriteLine("                          }                                                                    ");
            txtStream.WriteLine("                      }                                                                        ");
            txtStream.WriteLine("                   }                                                                           ");
            txtStream.WriteLine("               }                                                                               ");
            txtStream.WriteLine("              return result;                                                                   ");
            txtStream.WriteLine("          }                                                                                    ");
        }
        /// <summary>
        /// Emits the beam search used by DividePlateByBeamClosestToSeam. It takes the beams and
        /// guide curves that GetBeamsOnPlate reports for the plate at plane refx, and returns the
        /// one whose End1 is nearest to (refy, refz) in Y–Z. Only End1 is compared, and null is
        /// returned when the list is empty or every distance is at least 1e6 m².
        /// </summary>
        public static void InjectFunction_GetClosestBeamByNameAndCog(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function GetBeamByNameAndCog(refName, refx, refy, refz, targetPlate)                        ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("       var resultdist = 1000000 m ^2;                                                          ");
            txtStream.WriteLine("       var result = null;                                                                      ");
            // The candidates come only from GetBeamsOnPlate, so a beam that does not meet the
            // plate's edges at refx is never considered, however close it is.
            txtStream.WriteLine("       var objsOnPlate = GetBeamsOnPlate( targetPlate, refName, refx);                         ");
            txtStream.WriteLine("        for(var obj in objsOnPlate)                                                            ");
            txtStream.WriteLine("        {                                                                                      ");
            txtStream.WriteLine("                   var refdist = (obj.End1.y - refy) * (obj.End1.y - refy) + (obj.End1.z - refz) * (obj.End1.z - refz);");
            txtStream.WriteLine("                   if(refdist < resultdist)                                                    ");
            txtStream.WriteLine("                   {                                                                           ");
            txtStream.WriteLine("                     resultdist = refdist;                                                     ");
            txtStream.WriteLine("                     resultName = obj.name;                                                    ");
            txtStream.WriteLine("                     result = obj;                                                             ");
            txtStream.WriteLine("                   }                                                                           ");
            txtStream.WriteLine("        }                                                                                      ");
            txtStream.WriteLine("       return result;                                                                          ");
            txtStream.WriteLine("   }                                                                                           ");
        }
        /// <summary>
        /// Emits a helper that returns the squared 3D distance between two points. Points (0,0,0)
        /// and (1,2,2) give 9.
        /// </summary>
        public static void InjectFunction_TwoPointsDistanceSquare(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function TwoPointsDistanceSquare(pnt1, pnt2)                        ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("       return (pnt1.x - pnt2.x) * (pnt1.x - pnt2.x) + (pnt1.y - pnt2.y) * (pnt1.y - pnt2.y) + (pnt1.z - pnt2.z) * (pnt1.z - pnt2.z);");
            txtStream.WriteLine("   }                                                                                           ");
        }
        /// <summary>
        /// Emits a helper that returns whichever of two points is nearer to a reference point. pntB
        /// is returned only when it is strictly nearer, so on a tie pntA is returned.
        /// </summary>
        public static void InjectFunction_FindCloserPntToPnt(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function FindCloserPntToPnt(pntA, pntB, refPnt)                                             ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("       var distA = TwoPointsDistanceSquare(pntA, refPnt);                                      ");
            txtStream.WriteLine("       var distB = TwoPointsDistanceSquare(pntB, refPnt);                                      ");
            txtStream.WriteLine("       if(distA > distB)                                                                       ");
            txtStream.WriteLine("       {return pntB;}                                                                          ");
            txtStream.WriteLine("       else                                                                                    ");
            txtStream.WriteLine("       {return pntA;}                                                                          ");
            txtStream.WriteLine("   }                                                                                           ");
        }

        /// <summary>
        /// Emits a recursive function that splits multi-part curved shells matching the keyword
        /// along the dummyCv_ curves found on them at plane refx. Each split piece is named after
        /// the shell with _e and the current value of the global counter, and the whole model scan
        /// then restarts.
        /// </summary>
        public static void InjectFunction_ExplodeKnuckledPanel(System.IO.StreamWriter txtStream)
        {
            // globalExNo is defined at script level next to the function. It is reset to 0 where
            // this text is executed, so the _e suffixes are unique only among explosions that run
            // after that point.
            txtStream.WriteLine("var globalExNo = 0;                                                                            ");
            txtStream.WriteLine("function ExplodeKnuckledPanel(refName, refx){                                                  ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("   {                                                                                           ");
            // This uses the same keyword rule as GetDummyPlateByNameAndCog, except that only
            // curved shells are considered and there is no _NH_plate exclusion.
            txtStream.WriteLine("      if (obj.supportsType(typeCurvedShell) && (obj.name == '" + Commands.ExportFeaModelBase.ExportConstants.PlateNamePrefix + "' + refName || obj.name.indexOf(refName + '_') != -1))     ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("         var objPartsNo = obj.primitivePartCount;                                              ");
            txtStream.WriteLine("         var newObjName = obj.name +  '_ex0';                                                  ");
            // Only shells made of more than one primitive part are candidates for splitting.
            txtStream.WriteLine("         if(obj.primitivePartCount > 1)                                                        ");
            txtStream.WriteLine("         {                                                                                     ");
            txtStream.WriteLine("            var beamsOnObj = GetBeamsOnPlate(obj, refName, refx);                              ");
            txtStream.WriteLine("            if( beamsOnObj != null){                                                           ");
            txtStream.WriteLine("                for(var b in beamsOnObj)                                                       ");
            txtStream.WriteLine("                {                                                                              ");
            // Only curves whose names start with dummyCv_ are used as dividers; the other beams
            // that GetBeamsOnPlate returns are passed over.
            txtStream.WriteLine("                   if (b.name.indexOf('dummyCv_') == 0){                                       ");
            txtStream.WriteLine("                       tempPl = obj.divide(b);                                                 ");
            txtStream.WriteLine("                       Rename(tempPl, obj.name + '_e' + globalExNo);                           ");
            txtStream.WriteLine("                       globalExNo = globalExNo + 1;                                            ");
            // After a divide the model has changed, so the function calls itself to rescan from
            // the start. The break then abandons the outdated lists of this level.
            txtStream.WriteLine("                       ExplodeKnuckledPanel(refName, refx);                                    ");
            txtStream.WriteLine("                       break;                                                                  ");
            txtStream.WriteLine("                    }                                                                          ");
            txtStream.WriteLine("                 }                                                                             ");
            txtStream.WriteLine("            }                                                                                  ");
            txtStream.WriteLine("         }                                                                                     ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   }                                                                                           ");
            txtStream.WriteLine("}                                                                                              ");
        }
        /// <summary>
        /// Emits a function that finds the beams and guide curves whose End1 lies at a corner of a
        /// plate's edges in plane X = refx. It first collects the Y–Z bounding box of those edges
        /// and a comma-separated text list of their end points. It then keeps each curve whose End1
        /// lies inside the box and whose text key appears at least twice in the list.
        /// </summary>
        public static void InjectFunction_GetBeamsOnPlate(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function GetBeamsOnPlate(plateIn, refName, refx){                                              ");
            // The bounds start inverted at ±9999 m. If no edge lies in the refx plane, minY stays
            // above maxY, no curve passes the box test, and an empty array is returned.
            txtStream.WriteLine("  var minY = 9999 m;                                                                           ");
            txtStream.WriteLine("  var maxY = -9999 m;                                                                          ");
            txtStream.WriteLine("  var minZ = 9999 m;                                                                           ");
            txtStream.WriteLine("  var maxZ = -9999 m;                                                                          ");
            txtStream.WriteLine("  var pointsNameStr = ',';                                                                     ");
            txtStream.WriteLine("  tempArrayOfEdges = CreatePlateShellEdges(plateIn);                                           ");
            txtStream.WriteLine("  for (var myEdge in tempArrayOfEdges){                                                        ");
            // Each edge is renamed to tempCurve and then read through that name, so only one
            // temporary edge exists at a time.
            txtStream.WriteLine("     Rename(myEdge, 'tempCurve');                                                              ");
            // An edge counts only when both ends have X exactly equal to refx, since no tolerance
            // is applied.
            txtStream.WriteLine("     if (tempCurve.End1.X == refx && tempCurve.End2.X == refx){                                ");
            txtStream.WriteLine("         if (tempCurve.End1.Y > maxY){ maxY = tempCurve.End1.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End1.Y < minY){ minY = tempCurve.End1.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End1.Z > maxZ){ maxZ = tempCurve.End1.Z; }                              ");
            txtStream.WriteLine("         if (tempCurve.End1.Z < minZ){ minZ = tempCurve.End1.Z; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Y > maxY){ maxY = tempCurve.End2.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Y < minY){ minY = tempCurve.End2.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Z > maxZ){ maxZ = tempCurve.End2.Z; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Z < minZ){ minZ = tempCurve.End2.Z; }                              ");
            // The key for an end point is the text of its Y followed directly by the text of its
            // Z, with a comma after it. Because the list begins with a comma, each key is bounded
            // by commas.
            txtStream.WriteLine("         var end1Str = tempCurve.End1.Y.tostring() + tempCurve.End1.Z.tostring() + ',';        ");
            txtStream.WriteLine("         var end2Str = tempCurve.End2.Y.tostring() + tempCurve.End2.Z.tostring() + ',';        ");
            txtStream.WriteLine("         pointsNameStr = pointsNameStr + end1Str;                                              ");
            txtStream.WriteLine("         pointsNameStr = pointsNameStr + end2Str;                                              ");
            txtStream.WriteLine("      }                                                                                        ");
            // Every edge is deleted after it is examined, whether or not it lay in the refx plane.
            txtStream.WriteLine("   delete(tempCurve);                                                                          ");
            txtStream.WriteLine("  }                                                                                            ");
            txtStream.WriteLine(" var beamsOnPlate = new Array();                                                               ");
            txtStream.WriteLine(" for(var obj in ModelObjects)                                                                  ");
            txtStream.WriteLine("   {                                                                                           ");
            // The name test accepts the keyword anywhere in the name, and it takes both straight
            // beams and guide curves.
            txtStream.WriteLine("      if ((obj.supportsType(typeStraightBeam) ||obj.supportsType(typeGuideCurve))&& obj.name.indexOf(refName) != -1) ");
            txtStream.WriteLine("      {                                                                                        ");
            // The box test uses End1 only, with inclusive bounds on both Y and Z.
            txtStream.WriteLine("         if(obj.End1.Y >= minY && obj.End1.Z >= minZ && obj.End1.Y <= maxY && obj.End1.Z <= maxZ)");
            txtStream.WriteLine("         {                                                                                     ");
            txtStream.WriteLine("             var objEnd1Str = ',' + obj.End1.Y.tostring() + obj.End1.Z.tostring() + ',';       ");
            // A key counts only when it occurs at least twice, that is, where two edge ends meet.
            // If a corner is shared by two edges, indexOf and lastIndexOf differ and the curve is
            // kept. A point listed once gives equal indices, and an absent point gives -1 twice,
            // so both are rejected.
            txtStream.WriteLine("             if (pointsNameStr.indexOf(objEnd1Str) != pointsNameStr.lastIndexOf(objEnd1Str)){beamsOnPlate.push(obj);}  ");
            txtStream.WriteLine("         }                                                                                     ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   }                                                                                           ");
            txtStream.WriteLine("  return beamsOnPlate;                                                                         ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Emits a function that deletes the flat plate with the highest cog Z among those whose
        /// names start with refName.
        /// </summary>
        public static void InjectFunction_RemovePlWithMaxCogZ(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function RemovePlWithMaxCogZ(refName)                                                       ");
            txtStream.WriteLine("          {                                                                                    ");
            // -1000 m acts as the sentinel. A plate is deleted only when some matching plate has
            // its cog above -1000 m, and on a tie the first plate met is the one deleted.
            txtStream.WriteLine("               var maxZ = -1000 m;                                                             ");
            txtStream.WriteLine("               var maxZPlate = null;                                                           ");
            txtStream.WriteLine("               for(var obj in ModelObjects)                                                    ");
            txtStream.WriteLine("               {                                                                               ");
            txtStream.WriteLine("                   if (obj.supportsType(typeFlatPlate))                                        ");
            txtStream.WriteLine("                   {                                                                           ");
            txtStream.WriteLine("                       if(obj.name.indexOf(refName) == 0)                                      ");
            txtStream.WriteLine("                      {                                                                        ");
            txtStream.WriteLine("                          if(obj.centreOfGravity.z > maxZ)                                     ");
            txtStream.WriteLine("                          {                                                                    ");
            txtStream.WriteLine("                            maxZ = obj.centreOfGravity.z;                                      ");
            txtStream.WriteLine("                            maxZPlate = obj;                                                   ");
            txtStream.WriteLine("                          }                                                                    ");
            txtStream.WriteLine("                      }                                                                        ");
            txtStream.WriteLine("                   }                                                                           ");
            txtStream.WriteLine("               }                                                                               ");
            txtStream.WriteLine("            if(maxZ != -1000 m){                                                               ");
            txtStream.WriteLine("              Delete(maxZPlate);}                                                              ");
            txtStream.WriteLine("          }                                                                                    ");
        }

        /// <summary>
        /// Writes a single assignment that creates a plate from four points, using each FeaPoint's
        /// own script text for the point arguments.
        /// </summary>
        public static void CreatePlateByFourPoints(System.IO.StreamWriter txtStream, string plateName, GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPoint fp1, GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPoint fp2
            , GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPoint fp3, GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPoint fp4)
        {
            txtStream.WriteLine(  plateName + " = Plate(" + fp1.JsCode + ", " + fp2.JsCode + ", " + fp3.JsCode + ", " + fp4.JsCode +");");
        }
        /// <summary>
        /// Emits a function that, for every flat plate or curved shell named exactly plateRefName,
        /// projects each seam curve onto it and adds the projection as a seam. The projection step
        /// relies on the ProjectCurve definition also being in the script.
        /// </summary>
        public static void InjectFunction_AddSeamsToPlatePanel(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function AddSeamsToPlatePanel(seams, plateRefName)                                             ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("     for(var obj in ModelObjects)                                                              ");
            txtStream.WriteLine("     {                                                                                         ");
            txtStream.WriteLine("        if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))              ");
            txtStream.WriteLine("        {                                                                                      ");
            txtStream.WriteLine("             if(obj.name == plateRefName)                                                      ");
            txtStream.WriteLine("             {                                                                                 ");
            txtStream.WriteLine("                 for(var seam in seams)                                                        ");
            txtStream.WriteLine("                 {                                                                             ");
            // Each seam is projected and joined through ProjectCurve before it is added, so the
            // added seam is a new curve named after the original seam.
            txtStream.WriteLine("                      var seamCv = ProjectCurve(seam, obj);                                    ");
            txtStream.WriteLine("                      obj.AddSeam(seamCv);                                                     ");
            txtStream.WriteLine("                 }                                                                             ");
            txtStream.WriteLine("             }                                                                                 ");
            txtStream.WriteLine("        }                                                                                      ");
            txtStream.WriteLine("     }                                                                                         ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Returns script text that builds an array of seam curves and calls the injected
        /// AddSeamsToPlatePanel. For names A and B and a plate P, the text is four lines: the array
        /// declaration, seamCurveArray.Add(A), seamCurveArray.Add(B), and
        /// AddSeamsToPlatePanel(seamCurveArray, 'P'). An empty list yields only the declaration and
        /// the call, which adds no seams.
        /// </summary>
        public static string AddSeamsToPlatePanel(List<string> seamCurveNames, string plateRefName)
        {
            string result = " var seamCurveArray = new Array();\n";
            foreach(string crName in seamCurveNames)
            {
                // Curve names are written without quotes, so each must be a script variable that
                // already holds a curve.
                result += " seamCurveArray.Add(" + crName + ");\n";
            }

            // The plate name is quoted, because the script function compares it against object
            // names.
            result += " AddSeamsToPlatePanel(seamCurveArray, '" + plateRefName + "');\n";
            return result;
        }

        /// <summary>
        /// Emits a function that returns the segment of a plate whose centroid lies nearest to
        /// refCog in Y–Z. A plate with no segments is returned as it is.
        /// </summary>
        internal static void InjectFunction_UVLocatePlateObject(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function LocateUVPlateObject(plateObjt, refCog)                                                  ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("   if(plateObjt.SegmentCount == 0) {return plateObjt;}                                         ");
            // The start value is 1e6 m², so if every segment centroid lies 1000 m or more away in
            // Y–Z, result is never assigned.
            txtStream.WriteLine("   var closestDist =  1e6 m*m;                                                                 ");
            txtStream.WriteLine("   var result;                                                                                 ");
            txtStream.WriteLine("       for (segNo=0; segNo<plateObjt.SegmentCount; segNo++ )                                   ");
            txtStream.WriteLine("       {                                                                                       ");
            txtStream.WriteLine("           var segCog =  plateObjt.Segment(segNo).Centroid;                                    ");
            txtStream.WriteLine("           var dist =  (segCog.y - refCog.y) * (segCog.y - refCog.y) + (segCog.z - refCog.z) * (segCog.z - refCog.z);                                     ");
            txtStream.WriteLine("           if(dist < closestDist)                                                              ");
            txtStream.WriteLine("           {                                                                                   ");
            txtStream.WriteLine("               closestDist = dist;                                                             ");
            txtStream.WriteLine("               result = plateObjt.Segment(segNo);                                              ");
            txtStream.WriteLine("           }                                                                                   ");
            txtStream.WriteLine("       }                                                                                       ");
            txtStream.WriteLine(" return result;                                                                                ");
            txtStream.WriteLine("};                                                                                             ");
        }

        /// <summary>
        /// Emits a function that sets material and thickness on the segment that
        /// LocateUVPlateObject picks by centroid. If the plate has no segments, the plate itself
        /// receives the properties.
        /// </summary>
        internal static void InjectFunction_AssignScantlingPropertiesToUVObject(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function AssignScantlingPropertiesToUVObject(plateTgt, segCog, materialName, thicknessName)      ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("   var result = LocateUVPlateObject(plateTgt, segCog);                                           ");
            txtStream.WriteLine("   result.Material = materialName;                                                             ");
            txtStream.WriteLine("   result.Thickness = thicknessName;                                                           ");
            txtStream.WriteLine("};                                                                                             ");
        }

        /// <summary>
        /// Emits a function that collects every flat plate or curved shell whose name contains the
        /// keyword followed by an underscore anywhere. With keyword Deck, both 'PL_Deck_1' and
        /// 'MainDeck_2' are included.
        /// </summary>
        internal static void InjectFunction_GetPlateByNameKeyword(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function GetPlateByNameKeyword(plateRefName)                                                   ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("   var result = new Array();                                                                   ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("      if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))                ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("           if(obj.name.indexOf(plateRefName + '_') >= 0)                                       ");
            txtStream.WriteLine("           {                                                                                   ");
            txtStream.WriteLine("               result.Add(obj);                                                                ");
            txtStream.WriteLine("           }                                                                                   ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   }                                                                                           ");
            txtStream.WriteLine("   return result;                                                                              ");
            txtStream.WriteLine("};                                                                                             ");
        }

        /// <summary>
        /// Emits a function that projects a curve onto a panel plate, makes a beam from the
        /// projection, and then names the curve after the stiffener plus a fixed affix and the beam
        /// after the stiffener. The beam is created before the renames, so both objects exist when
        /// the names are set.
        /// </summary>
        internal static void InjectFunction_CreateStiffenerByProjectingCurve(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function CreateStiffenerByProjectingCurve(refStiffCurveO, refPanelPlateO, stifferName)       ");
            txtStream.WriteLine("{                                                                                            ");
            txtStream.WriteLine("    tmpJoinedCurve = ProjectCurve(refStiffCurveO, refPanelPlateO);                           ");
            txtStream.WriteLine("    tmpStiffener = Beam(tmpJoinedCurve);                                                     ");
            // The affix comes from FeaModelHelper when the script is generated, not when it runs.
            txtStream.WriteLine("    Rename(tmpJoinedCurve, stifferName + '" + FeaModelHelper.GetStiffenerCurveNameAffix() + "');");
            txtStream.WriteLine("    Rename(tmpStiffener, stifferName);                                                       ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Emits a function that projects a curve onto a plate shell and joins the resulting edges
        /// into one curve. The joined curve is named after the source curve plus _projectedCurve.
        /// </summary>
        internal static void InjectFunction_ProjectCurve(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function ProjectCurve(refStiffCurve, refPanelPlate)                                          ");
            txtStream.WriteLine("{                                                                                            ");
            txtStream.WriteLine("    var cvname = refStiffCurve.name  + '_projectedCurve';                                    ");
            txtStream.WriteLine("    tmpArrayOfEdges = ProjectCurveOnPlateShell(refStiffCurve, refPanelPlate);                ");
            txtStream.WriteLine("    return JoinTmpArrayOfEdges(tmpArrayOfEdges, cvname);                                     ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Emits a function that folds an edge array into one curve and names it cvName. It starts
        /// from element 0, so the array must hold at least one edge. Each further edge is joined to
        /// the running curve. When a join leaves more than one curve, the longer one is kept. For
        /// disjoint edges A (2 m), B (1 m) and C (3 m), A+B keeps A, then A+C keeps C.
        /// </summary>
        internal static void InjectFunction_JoinTmpArrayOfEdges(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function JoinTmpArrayOfEdges(tmpArrayOfEdges, cvName)                                        ");
            txtStream.WriteLine("{                                                                                            ");
            txtStream.WriteLine("    var tmpJoinedCurve = tmpArrayOfEdges[0];                                                 ");
            txtStream.WriteLine("    for(j=1; j<tmpArrayOfEdges.length; j++)                                                  ");
            txtStream.WriteLine("    {                                                                                        ");
            // Each following edge is renamed tmpCurve and passed to the join under that name.
            txtStream.WriteLine("        Rename(tmpArrayOfEdges[j], 'tmpCurve');                                              ");
            txtStream.WriteLine("        tmpArrayOfCurves = JoinMultipleCurves(Array(tmpJoinedCurve, tmpCurve), true);        ");
            // Two or more curves returned means the pair did not join into one, so the shorter
            // piece is dropped from the running result.
            txtStream.WriteLine("        if(tmpArrayOfCurves.length > 1)                                                      ");
            txtStream.WriteLine("        {                                                                                    ");
            txtStream.WriteLine("            if(tmpArrayOfCurves[0].length() > tmpArrayOfCurves[1].length())                  ");
            txtStream.WriteLine("                {tmpJoinedCurve = tmpArrayOfCurves[0];}                                      ");
            txtStream.WriteLine("            else                                                                             ");
            txtStream.WriteLine("                {tmpJoinedCurve = tmpArrayOfCurves[1];}                                      ");
            txtStream.WriteLine("         }                                                                                   ");
            txtStream.WriteLine("         else {tmpJoinedCurve = tmpArrayOfCurves[0];   }                                     ");
            txtStream.WriteLine("    }                                                                                        ");
            txtStream.WriteLine("    Rename(tmpJoinedCurve, cvName);                                                          ");
            txtStream.WriteLine("    return tmpJoinedCurve;                                                                   ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Emits a function that returns every straight beam whose name starts with the given
        /// prefix.
        /// </summary>
        public static void InjectFunction_GetStiffersByNamePrefix(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function GetStiffersByNamePrefix(stiffNamePrefix)                                              ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("   var result = Array();                                                                       ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("      if (obj.supportsType(TypeStraightBeam) && obj.name.indexOf(stiffNamePrefix) == 0)      ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("         result.Add(obj);                                                                      ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   };                                                                                          ");
            txtStream.WriteLine("   return result;                                                                              ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Emits a function that turns each boundary edge of the named plate lying in plane X =
        /// planeX into a beam with the end-beam material and section, numbers it, and deletes the
        /// source edge. The counter GlobalEndBeamSN and the prefix EndBeamNamePrefix are read as
        /// script variables, so they must hold values before the first call.
        /// </summary>
        internal static void InjectFunction_CreateEndBeamByPlateX(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   function CreateEndBeamByPlateX(plateName, planeX)                               ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("       var curves = GetPlateEdgesByX(plateName, planeX );                                ");
            txtStream.WriteLine("       if(curves.length > 0)                                                             ");
            txtStream.WriteLine("       {                                                                                 ");
            txtStream.WriteLine("            for(var cur in curves)                                                       ");
            txtStream.WriteLine("            {                                                                            ");
            txtStream.WriteLine("                  tempBeam = Beam(cur);                                                  ");
            txtStream.WriteLine("                  tempBeam.material = " + Commands.ExportFeaModelBase.ExportConstants.EndBeamMaterialName + ";       ");
            txtStream.WriteLine("                  tempBeam.section =  " + Commands.ExportFeaModelBase.ExportConstants.EndBeamSectionName + ";        ");
            // The name is the prefix followed by the current counter, for example prefix EB_ with
            // counter 4 gives EB_4. The counter is then advanced, so every end beam across all
            // calls gets a new number.
            txtStream.WriteLine("                  Rename(tempBeam, EndBeamNamePrefix + GlobalEndBeamSN);                 ");
            txtStream.WriteLine("                  GlobalEndBeamSN = GlobalEndBeamSN + 1;                                 ");
            // The edge curve returned by GetPlateEdgesByX is deleted once its beam exists, so no
            // temporary curves are left behind.
            txtStream.WriteLine("                  Delete(cur);                                                           ");
            txtStream.WriteLine("            }                                                                            ");
            txtStream.WriteLine("       }                                                                                 ");
            txtStream.WriteLine("   }                                                                                     ");
        }

        /// <summary>
        /// Emits a function that returns the boundary edges of a plate that lie entirely in plane X
        /// = planeX and deletes all its other boundary edges. The caller is left to dispose of the
        /// returned edges.
        /// </summary>
        internal static void InjectFunction_GetPlateEdgeCurveByX(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("   // Function to get plate edges on specified x plane                                   ");
            txtStream.WriteLine("   function GetPlateEdgesByX(plateName, planeX )                                         ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("       var result = new Array();                                                         ");
            txtStream.WriteLine("       tmpArrayOfEdges = CreatePlateShellBoundaryEdges(plateName);                       ");
            txtStream.WriteLine("       var len = tmpArrayOfEdges.Length;                                                 ");
            txtStream.WriteLine("       if(len > 0)                                                                       ");
            txtStream.WriteLine("           {                                                                             ");
            txtStream.WriteLine("               var sn = 0;                                                               ");
            txtStream.WriteLine("               for(var edge in tmpArrayOfEdges)                                          ");
            txtStream.WriteLine("                   {                                                                     ");
            // Each edge gets a numbered temporary name, FeaCurve_temp0, FeaCurve_temp1 and so on,
            // in loop order.
            txtStream.WriteLine("                       Rename(edge, 'FeaCurve_temp' + sn);                               ");
            // Both ends must have X exactly equal to planeX, with no tolerance. An edge that only
            // touches the plane at one end is deleted.
            txtStream.WriteLine("                       if(edge.end1.x == planeX && edge.end2.x == planeX )               ");
            txtStream.WriteLine("                           {result.Push(edge);}                                          ");
            txtStream.WriteLine("                       else                                                              ");
            txtStream.WriteLine("                           {Delete(edge);}                                               ");
            txtStream.WriteLine("                       sn = sn + 1;                                                      ");
            txtStream.WriteLine("                   }                                                                     ");
            txtStream.WriteLine("           }                                                                             ");
            txtStream.WriteLine("       return result;                                                                    ");
            txtStream.WriteLine("   }                                                                                     ");
        }

        /// <summary>
        /// Emits a function that turns each plate boundary edge in plane X = planeX into a support
        /// curve, numbers it, and deletes the source edge. The stiffness arguments for the aft and
        /// forward ends come from bcPara when the script is generated, so both strings are fixed in
        /// the emitted text.
        /// </summary>
        internal static void InjectFunction_CreateSupportCurveByPlateX(System.IO.StreamWriter txtStream, Commands.ExportFeaModelBase.BoundaryConditionParameters bcPara)
        {
            txtStream.WriteLine("   function CreateSupportCurveByPlateX(plateName, planeX, isAftEnd)                      ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("       var curves = GetPlateEdgesByX(plateName, planeX );                                ");
            txtStream.WriteLine("       if(curves.length > 0)                                                             ");
            txtStream.WriteLine("       {                                                                                 ");
            txtStream.WriteLine("            for(var cur in curves)                                                       ");
            txtStream.WriteLine("            {                                                                            ");
            txtStream.WriteLine("                  tempSC = SupportCurve(cur);                                            ");
            // Each support curve gets a constant local system whose first vector is global X and
            // whose second is global Z.
            txtStream.WriteLine("                  tempSC.localSystemRule = ConstantLocalSystem(LocalSystem(Vector3d(1 m,0 m,0 m), Vector3d(0 m,0 m,1 m)));");
            txtStream.WriteLine("                  if(isAftEnd)                                                           ");
            // isAftEnd chooses between the two stiffness strings at run time; both are already
            // written into the function body.
            txtStream.WriteLine("                      {tempSC.boundary = BoundaryStiffnessPerLength(" + bcPara.SupportCurveDofStr_aft + ");} ");
            txtStream.WriteLine("                  else                                                                   ");
            txtStream.WriteLine("                      {tempSC.boundary = BoundaryStiffnessPerLength(" + bcPara.SupportCurveDofStr_fwd + ");} ");
            // This uses the same numbering pattern as end beams, with the script variables
            // SupportCurveNamePrefix and GlobalSupportCurveSN.
            txtStream.WriteLine("                  Rename(tempSC, SupportCurveNamePrefix + GlobalSupportCurveSN);         ");
            txtStream.WriteLine("                  GlobalSupportCurveSN = GlobalSupportCurveSN + 1;                       ");
            txtStream.WriteLine("                  Delete(cur);                                                           ");
            txtStream.WriteLine("            }                                                                            ");
            txtStream.WriteLine("       }                                                                                 ");
            txtStream.WriteLine("   }                                                                                     ");
        }

        /// <summary>
        /// Returns script text that creates a stiffener web curve by cutting the plate with a
        /// plane, then builds a beam on that curve. For stiffeners on non-hull plates whose web
        /// plane is not aligned with an axis, it cuts twice. First an axis-aligned plane through
        /// the stiffener's first point gives a trace, then a plane through that trace's ends and a
        /// point offset along the parent plate normal gives the web curve. Otherwise it cuts with
        /// the web plane directly.
        /// </summary>
        internal static string GetJsCodeCreateStiffenerByIntersectingPlane(FeaStructure.FeaStiffener stiffener, FeaStructure.FeaPlate plate)
        {
            string codeStr = string.Empty;
            var intersectPlane = stiffener.GetWebPlaneNormalToParent();
            // A parent plate counts as the hull form when its script name equals the hull form
            // name, with or without the mirror affix.
            bool isHullForm = stiffener.ParentPlate.JsName == Commands.ExportFeaModelBase.ExportConstants.HullFormName
                                        || stiffener.ParentPlate.JsName == Commands.ExportFeaModelBase.ExportConstants.HullFormName + Commands.ExportFeaModelBase.ExportConstants.MirrorNameAffix;
            // Counts how many of the plane's normal components A, B and C are below the snap
            // tolerance. A count of 2 or more means the normal lies along one coordinate axis.
            int zeroNormelNoNo = 0;
            if(Math.Abs(intersectPlane.NhPlane.A) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)
            {
                zeroNormelNoNo++;
            }
            if (Math.Abs(intersectPlane.NhPlane.B) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)
            {
                zeroNormelNoNo++;
            }
            if (Math.Abs(intersectPlane.NhPlane.C) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)
            {
                zeroNormelNoNo++;
            }

            string webCurveName = FeaModelHelper.GetStiffenerCurveName(stiffener);

            // The two-step path is taken only for non-hull plates with at most one near-zero
            // component. A normal such as (0.2, 0.9, 0.1) takes this path, while (0, 0, 1) or any
            // hull-form stiffener takes the direct path below.
            if (isHullForm == false && zeroNormelNoNo < 2)
            {
                // Here we create a parallel plane to the first point of stiffener
                // 1. get direction defined by Plane normal
                GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaVector dirVec = new GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaVector(1.0, 0.0, 0.0);
                // The new normal keeps only the largest component, with its sign and size. (0.2,
                // 0.9, 0.1) gives (0, 0.9, 0). Because the comparisons are strict, a tie keeps the
                // earlier component, so (0.6, 0.6, 0.5) gives (0.6, 0, 0).
                double maxLen = 0.0;
                if (Math.Abs(intersectPlane.NhPlane.A) > maxLen)
                {
                    dirVec = new GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaVector(intersectPlane.NhPlane.A, 0.0, 0.0);
                    maxLen = Math.Abs(intersectPlane.NhPlane.A);
                }
                if (Math.Abs(intersectPlane.NhPlane.B) > maxLen)
                {
                    dirVec = new GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaVector(0.0, intersectPlane.NhPlane.B, 0.0);
                    maxLen = Math.Abs(intersectPlane.NhPlane.B);
                }
                if (Math.Abs(intersectPlane.NhPlane.C) > maxLen)
                {
                    dirVec = new GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaVector(0.0, 0.0, intersectPlane.NhPlane.C);
                }
                // 2. get parallel Plane
                var firstPnt = stiffener.FeaCurve.FeaPoints.First();
                // The third point is the stiffener's first point moved by the parent plate's
                // normal vector. It lifts the second plane off the plate surface so that the three
                // points are not collinear.
                OBBEBEX.One.Geometry.Vector3D zvec = stiffener.GetParentPlatePlane().NhPlane.Normal;
                GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPoint plusZPnt = new GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPoint(firstPnt.X + zvec.X, firstPnt.Y + zvec.Y, firstPnt.Z + zvec.Z);

                // This plane passes through the stiffener's first point with the axis-aligned
                // normal, so the script draws it parallel to a coordinate plane.
                GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPlane parallelPlane = new GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaPlane(stiffener.FeaCurve.FeaPoints.First(), dirVec);

                codeStr = codeStr + parallelPlane.JsCode;
                string dummycvStr = webCurveName + "_dummyCurve";
                // The first cut is named after the web curve with _dummyCurve; only its two ends
                // are used to define the next plane.
                codeStr = codeStr + dummycvStr + " = IntersectCurvedShell(" + parallelPlane.JsName + ", " + plate.JsName + ", " + "'" + dummycvStr + "'" + ");\n";
                // tempPlane is a script-level variable that is reused by every stiffener emitted
                // this way.
                codeStr = codeStr + " tempPlane = Plane3d(" + dummycvStr + ".end1, " + dummycvStr + ".end2" + ", " + plusZPnt.JsCode + ");\n";
                codeStr = codeStr + webCurveName + " = IntersectCurvedShell(tempPlane, " + plate.JsName + ", " + "'" + webCurveName + "'" + ");\n";
                codeStr = codeStr + stiffener.JsName + " = Beam(" + webCurveName + ");\n";
            }
            else
            {
                // The direct path writes the web plane's own script text and intersects the plate
                // with it once.
                codeStr = codeStr + intersectPlane.JsCode;
                codeStr = codeStr + webCurveName + " = IntersectCurvedShell(" + intersectPlane.JsName + ", " + plate.JsName + ", " + "'" + webCurveName + "'" + ");\n";
                codeStr = codeStr + stiffener.JsName + " = Beam(" + webCurveName + ");\n";
            }
            return codeStr;
        }


        internal static void InjectFunction_IntersectCurvedShell(System.IO.StreamWriter txtStream)
        {
            txtStream.WriteLine("function IntersectCurvedShell(refPlane, refPlate, curveName)                                 ");
            txtStream.WriteLine("{                                                                                            ");
            txtStream.WriteLine("  tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(refPlate), refPlane);                   ");
            txtStream.WriteLine("  var result = JoinTmpArrayOfEdges(tmpArrayOfEdges, curveName);                              ");
            txtStream.WriteLine("  return result;                                                                             ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Returns two script statements. The first sets the stiffener's local system from the x
        /// and z vectors, each component written with a metre suffix. The second sets its curve
        /// offset to flush-top alignment with a zero offset.
        /// </summary>
        internal static string GetJsCodeSetStiffenerNormal(FeaStructure.FeaStiffener stiffener, GALDALOR.Commons.SurfaceGeometry.Vector3DS xVec, GALDALOR.Commons.SurfaceGeometry.Vector3DS zVec)
        {
            string codeStr = stiffener.JsName + ".localSystem(LocalSystem(Vector3d(" + xVec.X.ToString() + " m, " + xVec.Y.ToString() + " m, " + xVec.Z.ToString() + " m)" + ", Vector3d(" + zVec.X.ToString() + " m, " + zVec.Y.ToString() + " m, " + zVec.Z.ToString() + " m)" + "));\n";
            codeStr = codeStr + stiffener.JsName + ".CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);\n";
            return codeStr;
        }

        /// <summary>
        /// Returns script text that turns a list of faces into one panel named panelName. A single
        /// face is simply renamed. Several faces are ordered by their bounding-box minimum point in
        /// X, then Y, then Z. The first is renamed to the panel, the rest are joined to it, and the
        /// topology is simplified.
        /// </summary>
        public static string GetJsCodeJoinPlanarFaces(string panelName, List<GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaFace> faces)
        {
            string result = string.Empty;
            // An empty list takes the else branch, where First() throws InvalidOperationException.
            if(faces.Count() == 1)
            {
                result += "Rename(" + faces.First().JsName + ",'" + panelName + "');\n";
            }
            else
            {
                IEnumerable<GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaFace> badFaces =
                    from x in faces
                    where x.FeaFaceType == GALDALOR.Commons.SurfaceGeometry.FeaGeometry.EnumFeaFaceType.StructureError
                    select x;
                // Faces typed StructureError are only listed as script comment lines. They are
                // still renamed or joined with the other faces below.
                if (badFaces.Count() > 0)
                {
                    result += "//" + panelName + " is not joined. Because the following faces contain error: \n";
                    badFaces.ToList().ForEach(x => 
                    {
                        result = result + "// - " + x.JsName + "\n";
                    });
                }

                // The bounding boxes are reset before ordering, because the sort keys read
                // BoundingBox.MinPoint.
                faces.ForEach(x => x.ResetBoundingBox());

                // The X, Y, Z ordering of minimum points is deterministic, so the same faces
                // always yield the same first face and join order.
                var orderedFaces = faces.OrderBy(x => x.BoundingBox.MinPoint.X).ThenBy(y => y.BoundingBox.MinPoint.Y).ThenBy(z => z.BoundingBox.MinPoint.Z).ToList();

                result += "Rename(" + orderedFaces.First().JsName + ",'" + panelName + "');\n";
                // Joins start at index 1, because index 0 has already become the panel.
                for (int i = 1; i < orderedFaces.Count();++i)
                {
                    result = result + panelName + ".join(" + orderedFaces[i].JsName + ");" + "\n";
                }
                result += panelName + ".simplifyTopology();" + "\n";
            }
            return result;
        }

        /// <summary>
        /// Returns script text that copies and mirrors one object across the plane y = 0, giving
        /// the copy a new name through an object name map.
        /// </summary>
        internal static string GetJsMirrorPlaneY0(string objName, string newObjName)
        {
            string codeStr = "MyModelTransformerMap = ObjectNameMap(); \n";
            // objName is written unquoted as a script variable, while the new name is quoted as a
            // string.
            codeStr = codeStr + "MyModelTransformerMap.Add(" + objName + ", '" + newObjName + "'); \n";
            // The mirror plane passes through the origin with normal (0, 1, 0), so a point at y =
            // 3 is copied to y = -3.
            codeStr += "ModelTransformer(MyModelTransformerMap).copyMirror(Point(0, 0, 0), Vector3d(0, 1, 0));\n";
            return codeStr;
        }
    }

}
