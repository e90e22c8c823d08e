/*
 * Generates JavaScript text for GeniE model scripts: most methods write one function definition or
 * one call line to a StreamWriter, and a few return the text as a string instead. The written
 * functions call one another by name inside the script, so a call such as
 * DividePlateByBeamClosestToSeam only works when GetDummyPlateByNameAndCog, GetBeamByNameAndCog
 * and GetBeamsOnPlate have also been written into the same script. In the same way, the scantling,
 * trimming and split functions rely on IsPointInPointsLoop, TwoPointsDistanceSquare,
 * GetPlateEdgesByPlane and GetStiffenersByNamePrefix. Numbers are printed with the invariant
 * culture and tagged with units such as ' m', so the script reads them as lengths whatever the
 * machine's locale. The C# side holds no state; shared state lives in script globals such as
 * globalExNo, GlobalEndBeamSN, GlobalSupportCurveSN, globalCurveSN and the stiffener search cache.
 */
using System.IO;
using System.Globalization;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    /// <summary>
    /// A writer of script fragments with no fields: each method either writes to the stream it is
    /// given or returns text, so one instance can serve a whole script build. Constants from
    /// FeaConstants are pasted verbatim into the generated code. Some go inside single quotes as
    /// string contents, such as the dummy curve prefix and the plate name prefix. Others go bare,
    /// as script identifiers, such as the dummy thickness, the dummy material and the plate type.
    /// Bare ones must name objects that already exist in the script when the line runs.
    /// </summary>
    public class GenieJsHelper
    {
        /// <summary>
        /// Nothing to set up, because the class carries no fields.
        /// </summary>
        public GenieJsHelper()
        {

        }

        /// <summary>
        /// Writes a three-line comment banner at the top of the script naming the lowest GeniE
        /// version it targets. GenieVersion is joined with C# string concatenation, so a null value
        /// simply prints nothing in its place and does not throw.
        /// </summary>
        public void InjectFunction_MetaData(StreamWriter txtStream, string GenieVersion)
        {
            txtStream.WriteLine("//******************************************************************************************");
            txtStream.WriteLine("// This file contains js command to be run with GeniE version " + GenieVersion + " or newer.");
            txtStream.WriteLine("//******************************************************************************************");
        }

        /// <summary>
        /// Writes one call to the script function DividePlateByBeamClosestToSeam. The new piece's
        /// name is the plate prefix, then the keyword, then '_No' and the index. For example,
        /// keyword 'Deck' and index 3 give prefix + 'Deck_No3'. Each coordinate is printed with the
        /// invariant culture and a ' m' suffix, so 12.5 becomes '12.5 m' even on a machine whose
        /// locale uses a decimal comma. Without this, the script would read a comma as an argument
        /// separator.
        /// </summary>
        public void DividePlateByBeamClosestToSeam(StreamWriter txtStream, Point3D plateNHCog, Point3D seamStartPoint, string plateNameKeyword, int plateIndex, double refx)
        {
            string newPlateName = FeaConstants.PlateNamePrefix + plateNameKeyword + "_No" + plateIndex.ToString();
            string plateNHCogY_str = plateNHCog.Y.ToString(CultureInfo.InvariantCulture) + " m";
            string plateNHCogZ_str = plateNHCog.Z.ToString(CultureInfo.InvariantCulture) + " m";

            // refx fills the slot the script function names seamStartPointX, and the seam start's
            // Y and Z fill the next two slots. The later beam search therefore works in the
            // section plane x = refx, not at the seam's own x.
            string refx_str = refx.ToString(CultureInfo.InvariantCulture) + " m";
            string seamStartPointY_str = seamStartPoint.Y.ToString(CultureInfo.InvariantCulture) + " m";
            string seamStartPointZ_str = seamStartPoint.Z.ToString(CultureInfo.InvariantCulture) + " m";

            // Names are written inside single quotes and numbers bare, so the keyword must not
            // itself contain a single quote. The statement only does anything if the definition
            // written by InjectFunction_DividePlateByBeamClosestToSeam, and the search functions
            // that definition calls, are in the same script.
            txtStream.WriteLine("DividePlateByBeamClosestToSeam('" + newPlateName + "','" + plateNameKeyword + "'," + plateNHCogY_str + "," + plateNHCogZ_str + "," + refx_str + "," + seamStartPointY_str + ","
                + seamStartPointZ_str + ");");
        }

        /// <summary>
        /// Writes the script function that first finds the plate nearest a given Y-Z centre of
        /// gravity among those matching the keyword. It then picks the beam on that plate whose
        /// first end is nearest the seam start, divides the plate by that beam, and renames the
        /// piece split off. When either search returns null, the function returns without changing
        /// the model and without reporting anything.
        /// </summary>
        public void InjectFunction_DividePlateByBeamClosestToSeam(StreamWriter txtStream)
        {
            txtStream.WriteLine("   function DividePlateByBeamClosestToSeam(newPlateName, plateNameKeyword, plateNHCogY, plateNHCogZ, seamStartPointX, seamStartPointY, seamStartPointZ)");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("     var targetPlate = GetDummyPlateByNameAndCog(plateNameKeyword, plateNHCogY, plateNHCogZ);");
            txtStream.WriteLine("     if(targetPlate != null)                                                             ");
            txtStream.WriteLine("       {                                                                                 ");
            // The plate just found is handed to the beam search, so only beams lying inside that
            // plate's section outline are candidates, not every beam matching the keyword.
            txtStream.WriteLine("           var targetBeam = GetBeamByNameAndCog(plateNameKeyword,  seamStartPointX, seamStartPointY, seamStartPointZ, targetPlate);");
            txtStream.WriteLine("           if(targetBeam != null)                                                        ");
            txtStream.WriteLine("           {                                                                             ");
            // divide returns the piece cut off by the beam. The piece is held in the script global
            // tempPlate only long enough to be renamed to newPlateName.
            txtStream.WriteLine("             tempPlate = targetPlate.divide(targetBeam);                                 ");
            txtStream.WriteLine("             Rename(tempPlate, newPlateName);                                            ");
            txtStream.WriteLine("           }                                                                             ");
            txtStream.WriteLine("       }                                                                                 ");
            txtStream.WriteLine("   }                                                                                     ");
        }

        /// <summary>
        /// Writes one FindPlateAndAssignProperties call. Thickness and material names are written
        /// without quotes, so they must name thickness and material objects already defined in the
        /// script. The keyword and the new plate name are quoted strings. The Y and Z centre of
        /// gravity select which matching plate is changed.
        /// </summary>
        public void AssignPropertiesToPlate(StreamWriter txtStream, Point3D plateNHCog, string genieThicknessName, string genieMaterialName, string plateNameKeyword, string plateNHName, bool isWaterTight, bool isNonStr)
        {
            string plateNHCogY_str = plateNHCog.Y.ToString(CultureInfo.InvariantCulture) + " m";
            string plateNHCogZ_str = plateNHCog.Z.ToString(CultureInfo.InvariantCulture) + " m";

            // The script parameter is a non-watertight flag, so the value is inverted here. A
            // watertight plate writes false and keeps its permeability; a non-watertight plate
            // writes true and gets NonWT.
            string isWT_str = isWaterTight ? "false" : "true";
            string isNonStr_str = isNonStr ? "true" : "false";

            // plateNHName is appended straight after the keyword with no separator. For example,
            // keyword 'Deck' and name '_A' give prefix + 'Deck_A', so any separator has to come
            // with the caller's string.
            string ssiPrefixedPlateName = FeaConstants.PlateNamePrefix + plateNameKeyword + plateNHName;

            txtStream.WriteLine("FindPlateAndAssignProperties('" + plateNameKeyword + "', '" + ssiPrefixedPlateName + "', " + genieThicknessName + ", " + genieMaterialName + ", " + plateNHCogY_str + ", " + plateNHCogZ_str + "," + isWT_str + ", " + isNonStr_str + ");");
        }

        /// <summary>
        /// Writes the script function that locates a plate by keyword and Y-Z centre of gravity and
        /// then sets its thickness and material. Permeability and plate type are set only when
        /// their flags are true. The name is set last. If no plate matches, the call does nothing
        /// and reports nothing, so a wrong keyword passes silently.
        /// </summary>
        public void InjectFunction_FindPlateAndAssignProperties(StreamWriter txtStream)
        {
            txtStream.WriteLine("function FindPlateAndAssignProperties(plateNameKeyword, newPlateName, genieThicknessName, genieMaterialName, plateNHCogY, plateNHCogZ, isNonWT, isNonStr)");
            txtStream.WriteLine("{                                                                                     ");
            txtStream.WriteLine("  var targetPlate = GetDummyPlateByNameAndCog(plateNameKeyword, plateNHCogY, plateNHCogZ);");
            txtStream.WriteLine("  if(targetPlate != null){                                                            ");
            txtStream.WriteLine("      targetPlate.thickness = genieThicknessName;                                     ");
            txtStream.WriteLine("      targetPlate.material = genieMaterialName;                                       ");
            txtStream.WriteLine("      if(isNonWT){                                                                    ");
            // NonWT is written as a bare identifier, so the script must already define a
            // permeability object of that name before any call with the flag set.
            txtStream.WriteLine("         targetPlate.permeability  = NonWT;                                           ");
            txtStream.WriteLine("      }                                                                               ");
            txtStream.WriteLine("      if(isNonStr){                                                                   ");
            // FeaConstants.NonStrTypeName is pasted without quotes, so it must be the name of a
            // plate type object in the script.
            txtStream.WriteLine("        targetPlate.plateType = " + FeaConstants.NonStrTypeName + ";                  ");
            txtStream.WriteLine("      }                                                                               ");
            //--- renaming is done in javascript to make sure the max allowed name size from genie is respected
            txtStream.WriteLine("     targetPlate.name = newPlateName;                                                 ");
            txtStream.WriteLine("  }                                                                                   ");           
            txtStream.WriteLine("}                                                                                     ");
        }

        /// <summary>
        /// Writes a loop that gives every flat plate and curved shell in the model the dummy 10 mm
        /// thickness and the non-structural dummy material. Later steps that read or overwrite
        /// properties therefore start from a defined value on every plate. Both names are emitted
        /// as bare identifiers and must exist in the script. useNormalMaterial does not change what
        /// is written.
        /// </summary>
        public void SetDummyPropertiesToAllPlates(StreamWriter txtStream, bool useNormalMaterial = false)
        {
            txtStream.WriteLine("//");
            txtStream.WriteLine("// Set dummy material and thickness to all plate:                                           ");
            txtStream.WriteLine("for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("{                                                                                           ");
            txtStream.WriteLine("   if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))                ");
            txtStream.WriteLine("   {                                                                                        ");
            txtStream.WriteLine("       obj.thickness = " + FeaConstants.Dummy10mmThicknessName + ";                         ");
            txtStream.WriteLine("       obj.material = " + FeaConstants.DummyMaterialName_NS + ";                            ");
            txtStream.WriteLine("   }                                                                                        ");
            txtStream.WriteLine("}                                                                                           ");
        }

        /// <summary>
        /// Writes a loop that, for every point whose name starts with 'IntersectNode_', draws a
        /// straight guide line from that point in the +x direction. The line is named with the
        /// dummy curve prefix plus the point name. A comma-delimited string records names already
        /// created, so a second point with the same name gets no second line. For example, after
        /// 'A' and 'B' the string is ',A,B,', and a lookup of ',A,' finds it while ',AB,' does not.
        /// </summary>
        public void CreateDummyCurveAtPlatesIntersection(StreamWriter txtStream, double extrudingLength)
        {
            txtStream.WriteLine("var dummyCvNameArray = ',';                                                                 ");
            txtStream.WriteLine("for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("{                                                                                           ");
            txtStream.WriteLine("   if (obj.supportsType(typePoint) && obj.name.indexOf('IntersectNode_') == 0)              ");
            txtStream.WriteLine("   {                                                                                        ");
            txtStream.WriteLine("       var dummyCvName = ('" + FeaConstants.DummyCurveNamePrefix + "' + obj.name);                       ");
            txtStream.WriteLine("       if (dummyCvNameArray.indexOf(',' + dummyCvName + ',') == -1)                         ");
            txtStream.WriteLine("       {                                                                                    ");
            // extrudingLength is printed with the invariant culture and added to the point's x. So
            // 0.5 becomes '0.5 m' and the line runs from x to x + 0.5 m, while a negative value
            // draws toward -x.
            txtStream.WriteLine("           dummyCv = CreateLineTwoPoints(obj, Point(obj.x + " + extrudingLength.ToString(CultureInfo.InvariantCulture) + " m,obj.y,obj.z));    ");
            txtStream.WriteLine("           dummyCv.name = dummyCvName;                                                      ");
            txtStream.WriteLine("           dummyCvNameArray = dummyCvNameArray + dummyCvName + ',';                         ");
            txtStream.WriteLine("       }                                                                                    ");
            txtStream.WriteLine("   }                                                                                        ");
            txtStream.WriteLine("}                                                                                           ");
        }

        /// <summary>
        /// Writes two passes over the model. The first deletes guide curves whose name starts with
        /// the dummy curve prefix. The second deletes every point, named or not, so any point
        /// objects the script still needs must be recreated after this runs.
        /// </summary>
        public void CleanPointsAndCurves(StreamWriter txtStream)
        {
            txtStream.WriteLine("for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("{                                                                                           ");
            // The test is a prefix test, indexOf equal to 0, so curves that merely contain the
            // prefix further along their name are kept.
            txtStream.WriteLine("   if (obj.supportsType(typeGuideCurve) && obj.name.indexOf('" + FeaConstants.DummyCurveNamePrefix+ "') == 0)");
            txtStream.WriteLine("   {                                                                                        ");
            txtStream.WriteLine("        Delete(obj);                                                                        ");
            txtStream.WriteLine("   }                                                                                        ");
            txtStream.WriteLine("}                                                                                           ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                             ");
            txtStream.WriteLine("   {                                                                                        ");
            txtStream.WriteLine("      if (obj.supportsType(typePoint))                                                      ");
            txtStream.WriteLine("      {                                                                                     ");
            txtStream.WriteLine("           Delete(obj);                                                                     ");
            txtStream.WriteLine("      }                                                                                     ");
            txtStream.WriteLine("   }                                                                                        ");
        }

        /// <summary>
        /// Writes the script function that searches flat plates and curved shells whose name equals
        /// prefix + refName or contains refName + '_'. It returns the one whose centre of gravity
        /// is nearest (refy, refz) in the Y-Z plane. X is ignored, so two matching plates at
        /// different x with the same Y-Z centre tie, and the first one met wins.
        /// </summary>
        public void InjectFunction_GetDummyPlateByNameAndCog(StreamWriter txtStream)
        {
            txtStream.WriteLine("function GetDummyPlateByNameAndCog(refName, refy, refz)                                     ");
            txtStream.WriteLine("       {                                                                                    ");
            // The search starts from a squared distance of 1,000,000 m^2. A plate more than 1000 m
            // away in Y-Z is therefore never returned, and with no match the function returns
            // null.
            txtStream.WriteLine("           var resultdist = 1000000 m ^2;                                                   ");
            txtStream.WriteLine("           var result = null;                                                               ");
            txtStream.WriteLine("            for(var obj in ModelObjects)                                                    ");
            txtStream.WriteLine("            {                                                                               ");
            txtStream.WriteLine("                if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))   ");
            txtStream.WriteLine("                {                                                                           ");
            // Pieces whose names contain '_NH_plate' are excluded. Otherwise the test accepts the
            // exact prefixed name, or any name containing refName + '_' anywhere. So keyword
            // 'Deck' also matches 'Deck_2' and 'XDeck_2'.
            txtStream.WriteLine("                    if(obj.name.indexOf('_NH_plate') == -1 &&  (obj.name == '" + FeaConstants.PlateNamePrefix + "' + refName || obj.name.indexOf(refName + '_') != -1)) "); 
            txtStream.WriteLine("                   {                                                                        ");
            // A squared distance is enough because only the order matters, and it avoids a square
            // root. Example: a centre at y = 3, z = 4 against a reference at (0, 0) gives 25 m^2.
            txtStream.WriteLine("                       var refdist = (obj.centreOfGravity.y - refy) * (obj.centreOfGravity.y - refy) + (obj.centreOfGravity.z - refz) * (obj.centreOfGravity.z - refz);");

            // Strict less-than keeps the first plate met when distances are equal. resultName is a
            // script global written as a side effect; the function itself does not read it.
            txtStream.WriteLine("                       if(refdist < resultdist)                                             ");
            txtStream.WriteLine("                       {                                                                    ");
            txtStream.WriteLine("                         resultdist = refdist;                                              ");
            txtStream.WriteLine("                         resultName = obj.name;                                             ");
            txtStream.WriteLine("                         result = obj;                                                      ");
            txtStream.WriteLine("                       }                                                                    ");
            txtStream.WriteLine("                   }                                                                        ");
            txtStream.WriteLine("                }                                                                           ");
            txtStream.WriteLine("            }                                                                               ");
            txtStream.WriteLine("           return result;                                                                   ");
            txtStream.WriteLine("       }                                                                                    ");
        }

        /// <summary>
        /// Writes GetBeamByNameAndCog. It asks GetBeamsOnPlate for beams and guide curves inside
        /// the plate's section at x = refx. It then returns the one whose End1 is nearest (refy,
        /// refz) in Y-Z. Only End1 is measured, so a beam whose End2 lies on the seam competes by
        /// its other end.
        /// </summary>
        public void InjectFunction_GetClosestBeamByNameAndCog(StreamWriter txtStream)
        {
            txtStream.WriteLine("function GetBeamByNameAndCog(refName, refx, refy, refz, targetPlate)                        ");
            txtStream.WriteLine("{                                                                                           ");
            // Same 1,000,000 m^2 start value as the plate search. Candidates more than 1000 m off
            // in Y-Z are passed over, and null is returned when nothing is closer.
            txtStream.WriteLine("    var resultdist = 1000000 m ^2;                                                          ");
            txtStream.WriteLine("    var result = null;                                                                      ");
            txtStream.WriteLine("    var objsOnPlate = GetBeamsOnPlate( targetPlate, refName, refx);                         ");

            txtStream.WriteLine("     for(var obj in objsOnPlate)                                                            ");
            txtStream.WriteLine("     {                                                                                      ");
            txtStream.WriteLine("                var refdist = (obj.End1.y - refy) * (obj.End1.y - refy) + (obj.End1.z - refz) * (obj.End1.z - refz);");

            txtStream.WriteLine("                if(refdist < resultdist)                                                    ");
            txtStream.WriteLine("                {                                                                           ");
            txtStream.WriteLine("                  resultdist = refdist;                                                     ");
            txtStream.WriteLine("                  resultName = obj.name;                                                    ");
            txtStream.WriteLine("                  result = obj;                                                             ");
            txtStream.WriteLine("                }                                                                           ");
            txtStream.WriteLine("     }                                                                                      ");
            txtStream.WriteLine("    return result;                                                                          ");
            txtStream.WriteLine("}                                                                                           ");
        }

        /// <summary>
        /// Writes a helper returning the squared 3D distance between two points, in m^2. Callers
        /// compare these values directly with squared tolerances. Example: (0,0,0) and (1,2,2) give
        /// 9 m^2, so a 1 mm tolerance must be written as 1e-6 m^2.
        /// </summary>
        public void InjectFunction_TwoPointsDistanceSquare(StreamWriter txtStream)
        {
            txtStream.WriteLine("function TwoPointsDistanceSquare(pnt1, pnt2)                                                ");
            txtStream.WriteLine("{                                                                                           ");
            txtStream.WriteLine("    return (pnt1.x - pnt2.x) * (pnt1.x - pnt2.x) + (pnt1.y - pnt2.y) * (pnt1.y - pnt2.y) + (pnt1.z - pnt2.z) * (pnt1.z - pnt2.z);");
            txtStream.WriteLine("}                                                                                           ");
        }

        /// <summary>
        /// Writes a helper returning whichever of two points is nearer refPnt. When distances are
        /// equal, pntA is returned, because only distA &gt; distB selects pntB.
        /// </summary>
        public void InjectFunction_FindCloserPntToPnt(StreamWriter txtStream)
        {
            txtStream.WriteLine("function FindCloserPntToPnt(pntA, pntB, refPnt)                                             ");
            txtStream.WriteLine("{                                                                                           ");
            txtStream.WriteLine("    var distA = TwoPointsDistanceSquare(pntA, refPnt);                                      ");
            txtStream.WriteLine("    var distB = TwoPointsDistanceSquare(pntB, refPnt);                                      ");
            txtStream.WriteLine("    if(distA > distB)                                                                       ");
            txtStream.WriteLine("    {return pntB;}                                                                          ");
            txtStream.WriteLine("    else                                                                                    ");
            txtStream.WriteLine("    {return pntA;}                                                                          ");
            txtStream.WriteLine("}                                                                                           ");
        }

        //"PlateGeometryName.Split" javascript function to explode knuckled panels, and remove all dummy curves on the exploded pieces.
        //--- NH cutoutCurves run inside of panel, thus will not affect how the geometry is exploded using this javascript function
        public void InjectFunction_ExplodeKnuckledPanel(StreamWriter txtStream)
        {
            // globalExNo is a script-wide counter. Every piece cut off by ExplodeKnuckledPanel
            // gets a distinct '_e' suffix across all calls, not only within one call, and the
            // counter is never reset.
            txtStream.WriteLine("var globalExNo = 0;                                                                            ");
            // For each curved shell matching refName that has more than one primitive part, the
            // function cuts it once with the first dummy-prefixed curve or beam that
            // GetBeamsOnPlate finds on it. It renames the piece cut off and then calls itself
            // again from the start, because dividing changes the model collection being iterated.
            // The break leaves the inner loop after that single cut. The recursion stops once a
            // full scan makes no cut.
            txtStream.WriteLine("function ExplodeKnuckledPanel(refName, refx){                                                  ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                                ");
            txtStream.WriteLine("   {                                                                                           ");
            txtStream.WriteLine("      if (obj.supportsType(typeCurvedShell) && (obj.name == '"+FeaConstants.PlateNamePrefix+"' + refName || obj.name.indexOf(refName + '_') != -1))     ");
            txtStream.WriteLine("      {                                                                                        "); // obj.name.indexOf(refName + '_') avoids panels such as Sh_WT_01 and Sh_WT_01_2 being extruded more than once when f(Sh_WT_01) is called.
            txtStream.WriteLine("         var objPartsNo = obj.primitivePartCount;                                              ");
            txtStream.WriteLine("         var newObjName = obj.name +  '_ex0';                                                  ");
            // A shell with a single primitive part has no knuckle to split along and is passed
            // over.
            txtStream.WriteLine("         if(obj.primitivePartCount > 1)                                                        ");
            txtStream.WriteLine("         {                                                                                     ");
            txtStream.WriteLine("            var beamsOnObj = GetBeamsOnPlate(obj, refName, refx);                              ");
            txtStream.WriteLine("            if( beamsOnObj != null){                                                           ");
            txtStream.WriteLine("                for(var b in beamsOnObj)                                                       ");
            txtStream.WriteLine("                {                                                                              ");
            //--- "PlateGeometryName.Split" feature only accepts beams containing "_dummyCv_", changing name in this transformation instead of changing name during NH
            txtStream.WriteLine("                   if (b.name.indexOf('"+FeaConstants.DummyCurveNamePrefix+"') == 0){                   ");
            // tempPl is a script global holding the piece split off by b. It is renamed to the
            // shell's name plus '_e' and the counter, e.g. 'X_e0' and then 'X_e1'.
            txtStream.WriteLine("                       tempPl = obj.divide(b);                                                 ");
            txtStream.WriteLine("                       Rename(tempPl, obj.name + '_e' + globalExNo);                           ");
            txtStream.WriteLine("                       globalExNo = globalExNo + 1;                                            ");
            // The recursive call rescans all model objects with the same refName and refx. Pieces
            // just made carry names containing refName + '_', so they are checked and split
            // further if they still have several parts.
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
        /// Writes GetBeamsOnPlate. It creates the plate's edge curves and keeps those lying exactly
        /// in the plane x = refx, using them to build a Y-Z bounding rectangle and a list of their
        /// end points. It returns every straight beam or guide curve whose name contains refName
        /// and whose End1 lies inside that rectangle and matches an edge end point listed at least
        /// twice. The edge curves are deleted as it goes.
        /// </summary>
        public void InjectFunction_GetBeamsOnPlate(StreamWriter txtStream)
        {
            txtStream.WriteLine("function GetBeamsOnPlate(plateIn, refName, refx){                                              ");
            // The ±9999 m start values let the first qualifying edge set the bounds. If no edge
            // lies at x = refx, the bounds stay inverted, with min 9999 and max -9999, so no beam
            // passes the range test and an empty array comes back.
            txtStream.WriteLine("  var minY = 9999 m;                                                                           ");
            txtStream.WriteLine("  var maxY = -9999 m;                                                                          ");
            txtStream.WriteLine("  var minZ = 9999 m;                                                                           ");
            txtStream.WriteLine("  var maxZ = -9999 m;                                                                          ");
            txtStream.WriteLine("  var pointsNameStr = ',';                                                                     ");

            //uses curves (including the ones outside of the plate, limited by plate size) on plate to determine bounding
            //logic using CreatePlateShellEdges only works on planar plate. 
            //if not broken into 2 pieces, curved plate only has two edges, both of which are at y = hull max, resulting in a bad bounding
            txtStream.WriteLine("  tempArrayOfEdges = CreatePlateShellEdges(plateIn);                                           ");
            txtStream.WriteLine("  for (var myEdge in tempArrayOfEdges){                                                        ");
            // Renaming each edge to 'tempCurve' lets the next lines reach it through the script
            // name of that value. It is deleted at the end of each pass, so the name is free again
            // for the next edge.
            txtStream.WriteLine("     Rename(myEdge, 'tempCurve');                                                              ");
            // X is compared with exact equality, so an edge whose ends differ from refx by any
            // rounding amount adds nothing to the bounds or the point list.
            txtStream.WriteLine("     if (tempCurve.End1.X == refx && tempCurve.End2.X == refx){                                ");
            txtStream.WriteLine("         if (tempCurve.End1.Y > maxY){ maxY = tempCurve.End1.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End1.Y < minY){ minY = tempCurve.End1.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End1.Z > maxZ){ maxZ = tempCurve.End1.Z; }                              ");
            txtStream.WriteLine("         if (tempCurve.End1.Z < minZ){ minZ = tempCurve.End1.Z; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Y > maxY){ maxY = tempCurve.End2.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Y < minY){ minY = tempCurve.End2.Y; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Z > maxZ){ maxZ = tempCurve.End2.Z; }                              ");
            txtStream.WriteLine("         if (tempCurve.End2.Z < minZ){ minZ = tempCurve.End2.Z; }                              ");
            // Each end point becomes a key made of its Y and Z strings run together and followed
            // by a comma. The list starts with a comma, so it reads like ',y1z1,y2z2,' and every
            // key can be searched with commas on both sides.
            txtStream.WriteLine("         var end1Str = tempCurve.End1.Y.tostring() + tempCurve.End1.Z.tostring() + ',';        ");
            txtStream.WriteLine("         var end2Str = tempCurve.End2.Y.tostring() + tempCurve.End2.Z.tostring() + ',';        ");
            txtStream.WriteLine("         pointsNameStr = pointsNameStr + end1Str;                                              ");
            txtStream.WriteLine("         pointsNameStr = pointsNameStr + end2Str;                                              ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   delete(tempCurve);                                                                          ");
            txtStream.WriteLine("  }                                                                                            ");

            txtStream.WriteLine(" var beamsOnPlate = new Array();                                                               ");
            txtStream.WriteLine(" for(var obj in ModelObjects)                                                                  ");
            txtStream.WriteLine("   {                                                                                           ");
            // Straight beams and guide curves are both candidates, matched when the name contains
            // refName anywhere. Only End1 is range-checked, and the rectangle test includes its
            // borders.
            txtStream.WriteLine("      if ((obj.supportsType(typeStraightBeam) ||obj.supportsType(typeGuideCurve))&& obj.name.indexOf(refName) != -1) ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("         if(obj.End1.Y >= minY && obj.End1.Z >= minZ && obj.End1.Y <= maxY && obj.End1.Z <= maxZ)");
            txtStream.WriteLine("         {                                                                                     ");
            txtStream.WriteLine("             var objEnd1Str = ',' + obj.End1.Y.tostring() + obj.End1.Z.tostring() + ',';       ");
            // A candidate qualifies when its End1 key occurs at least twice in the list, i.e.
            // indexOf and lastIndexOf differ. In a closed outline each corner is the end of two
            // edges, so corners appear twice; a point met only once does not qualify.
            txtStream.WriteLine("             if (pointsNameStr.indexOf(objEnd1Str) != pointsNameStr.lastIndexOf(objEnd1Str)){beamsOnPlate.push(obj);}  ");
            txtStream.WriteLine("         }                                                                                     ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("   }                                                                                           ");
            txtStream.WriteLine("  return beamsOnPlate;                                                                         ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Writes RemovePlWithMaxCogZ, which deletes the single flat plate whose name starts with
        /// refName and whose centre of gravity lies highest in z. Curved shells are not considered.
        /// The -1000 m start value doubles as the 'nothing found' marker: when no plate qualifies,
        /// or every candidate sits at or below -1000 m, nothing is deleted.
        /// </summary>
        public void InjectFunction_RemovePlWithMaxCogZ(StreamWriter txtStream)
        {
            txtStream.WriteLine("function RemovePlWithMaxCogZ(refName)                                                       ");
            txtStream.WriteLine("{                                                                                           ");
            txtStream.WriteLine("     var maxZ = -1000 m;                                                                    ");
            txtStream.WriteLine("     var maxZPlate = null;                                                                  ");
            txtStream.WriteLine("     for(var obj in ModelObjects)                                                           ");
            txtStream.WriteLine("     {                                                                                      ");
            txtStream.WriteLine("         if (obj.supportsType(typeFlatPlate))                                               ");
            txtStream.WriteLine("         {                                                                                  ");
            txtStream.WriteLine("             if(obj.name.indexOf(refName) == 0)                                             ");
            txtStream.WriteLine("            {                                                                               ");
            txtStream.WriteLine("                if(obj.centreOfGravity.z > maxZ)                                            ");
            txtStream.WriteLine("                {                                                                           ");
            txtStream.WriteLine("                  maxZ = obj.centreOfGravity.z;                                             ");
            txtStream.WriteLine("                  maxZPlate = obj;                                                          ");
            txtStream.WriteLine("                }                                                                           ");
            txtStream.WriteLine("            }                                                                               ");
            txtStream.WriteLine("         }                                                                                  ");
            txtStream.WriteLine("     }                                                                                      ");
            txtStream.WriteLine("  if(maxZ != -1000 m){                                                                      ");
            txtStream.WriteLine("    Delete(maxZPlate);}                                                                     ");
            txtStream.WriteLine("}                                                                                           ");
        }

        /// <summary>
        /// Writes ExceptionHandling, which appends the caught error to errorMsgArray. That array is
        /// a script global, so it must exist before the first call.
        /// </summary>
        internal void InjectFunction_ExceptionHandling(StreamWriter txtStream)
        {
            txtStream.WriteLine("function ExceptionHandling(ex)                                                              ");
            txtStream.WriteLine("{                                                                                           ");
            txtStream.WriteLine("    errorMsgArray.add(ex);                                                                  ");
            txtStream.WriteLine("}                                                                                           ");
        }

        /// <summary>
        /// Writes an assignment that creates a plate from four corners and stores it in the script
        /// variable plateName. Each corner is written from its FeaPoint's JsCode text in the order
        /// fp1 to fp4.
        /// </summary>
        public void CreatePlateByFourPoints(StreamWriter txtStream, string plateName, FeaPoint fp1, FeaPoint fp2, FeaPoint fp3, FeaPoint fp4)
        {
            txtStream.WriteLine(plateName + " = Plate(" + fp1.JsCode + ", " + fp2.JsCode + ", " + fp3.JsCode + ", " + fp4.JsCode + ");");
        }

        /// <summary>
        /// Writes AddSeamsByProjection. For every plate or shell whose name equals plateRefName
        /// exactly, each seam curve is projected onto it with ProjectCurve and added as a seam. The
        /// projected curve is renamed to the seam name plus '_projected', and the source curve is
        /// deleted.
        /// </summary>
        public void InjectFunction_AddSeamsByProjection(StreamWriter txtStream)
        {
            txtStream.WriteLine("function AddSeamsByProjection(seams, plateRefName)                                             ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("     for(var obj in ModelObjects)                                                              ");
            txtStream.WriteLine("     {                                                                                         ");
            txtStream.WriteLine("        if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))              ");
            txtStream.WriteLine("        {                                                                                      ");
            txtStream.WriteLine("             if(obj.name == plateRefName)                                                      ");
            txtStream.WriteLine("             {                                                                                 ");
            txtStream.WriteLine("                 for(var seam in seams)                                                        ");
            txtStream.WriteLine("                 {                                                                             ");
            txtStream.WriteLine("                      var seamCv = ProjectCurve(seam, obj);                                    ");
            txtStream.WriteLine("                      obj.AddSeam(seamCv);                                                     ");
            txtStream.WriteLine("                      rename(seamCv, seam.name + '_projected');                                ");
            txtStream.WriteLine("                      delete(seam);                                                            ");
            txtStream.WriteLine("                 }                                                                             ");
            txtStream.WriteLine("             }                                                                                 ");
            txtStream.WriteLine("        }                                                                                      ");
            txtStream.WriteLine("     }                                                                                         ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Writes LocateUVPlateObject. A plate with no segments is returned whole; otherwise the
        /// segment whose centroid is nearest refCog in Y-Z, ignoring x, is returned. Segments more
        /// than 1000 m away, past the 1e6 m^2 start, are never picked, and result then stays
        /// undefined.
        /// </summary>
        internal void InjectFunction_UVLocatePlateObject(StreamWriter txtStream)
        {
            txtStream.WriteLine("function LocateUVPlateObject(plateObjt, refCog)                                                ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("   if(plateObjt.SegmentCount == 0) {return plateObjt;}                                         ");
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
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Same search as LocateUVPlateObject but with the full 3D squared distance, so segments at
        /// different x are told apart. Example: two centroids with equal Y and Z at x = 0 and x =
        /// 10 tie in the Y-Z version, while this one picks the one matching refCog.x.
        /// </summary>
        internal void InjectFunction_3DLocatePlateObject(StreamWriter txtStream)
        {
            txtStream.WriteLine("function Locate3DPlateObject(plateObjt, refCog)                                                ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("   if(plateObjt.SegmentCount == 0) {return plateObjt;}                                         ");
            txtStream.WriteLine("   var closestDist =  1e6 m*m;                                                                 ");
            txtStream.WriteLine("   var result;                                                                                 ");
            txtStream.WriteLine("       for (segNo=0; segNo<plateObjt.SegmentCount; segNo++ )                                   ");
            txtStream.WriteLine("       {                                                                                       ");
            txtStream.WriteLine("           var segCog =  plateObjt.Segment(segNo).Centroid;                                    ");
            txtStream.WriteLine("           var dist =  (segCog.x - refCog.x) * (segCog.x - refCog.x) + (segCog.y - refCog.y) * (segCog.y - refCog.y) + (segCog.z - refCog.z) * (segCog.z - refCog.z);                                     ");
            txtStream.WriteLine("           if(dist < closestDist)                                                              ");
            txtStream.WriteLine("           {                                                                                   ");
            txtStream.WriteLine("               closestDist = dist;                                                             ");
            txtStream.WriteLine("               result = plateObjt.Segment(segNo);                                              ");
            txtStream.WriteLine("           }                                                                                   ");
            txtStream.WriteLine("       }                                                                                       ");
            txtStream.WriteLine(" return result;                                                                                ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Writes AssignScantlingPropertiesToUVObject. It sets material and thickness on the
        /// segment chosen by LocateUVPlateObject, or on the plate itself when it has no segments,
        /// so LocateUVPlateObject must be in the same script.
        /// </summary>
        internal void InjectFunction_AssignScantlingPropertiesToUVObject(StreamWriter txtStream)
        {
            txtStream.WriteLine("function AssignScantlingPropertiesToUVObject(plateTgt, segCog, materialName, thicknessName)    ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("   var result = LocateUVPlateObject(plateTgt, segCog);                                         ");
            txtStream.WriteLine("   result.Material = materialName;                                                             ");
            txtStream.WriteLine("   result.Thickness = thicknessName;                                                           ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Writes the scantling mapping functions and their helpers. scantlingArray holds triples:
        /// a closed loop of point objects, then a material, then a thickness, so entry 3k is loop k
        /// and 3k+1 and 3k+2 are its properties. AssignScantlingPropertiesTo3DObject gives each
        /// segment the properties of the first loop containing it. AssignScantlingPropertiesToHull
        /// filters through bounding boxes and falls back to dummy properties. Both then empty
        /// scantlingArray and delete its point objects.
        /// </summary>
        internal void InjectFunction_AssignScantlingPropertiesTo3DObject(StreamWriter txtStream)
        {
            txtStream.WriteLine("function AssignScantlingPropertiesTo3DObject(plateTgt, scantlingArray)                   ");
            txtStream.WriteLine(" {                                                                                       ");
            // An empty array leaves the plate untouched and skips the emptying loop, as there are
            // no points to delete.
            txtStream.WriteLine("    if(scantlingArray.length == 0) return;                                               ");
            txtStream.WriteLine("    for(i = 0; i < plateTgt.SegmentCount; i++)                                           ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        propArray = new Array();                                                         ");
            // PointInSegment is tried first. The centroid is only used when no loop contains that
            // point.
            txtStream.WriteLine("        var segPntInSeg = plateTgt.Segment(i).PointInSegment;                            ");
            txtStream.WriteLine("        var segCentroid = plateTgt.Segment(i).Centroid;                                  ");
            txtStream.WriteLine("        propArray = GetSegPropArray(segPntInSeg, scantlingArray);                        ");
            txtStream.WriteLine("        if(propArray.Length == 0)                                                        ");
            txtStream.WriteLine("            { propArray = GetSegPropArray(segCentroid, scantlingArray); }                ");
            // A match returns a two-item array [material, thickness]. A shorter result means no
            // loop matched, and the segment keeps whatever properties it already had.
            txtStream.WriteLine("        if(propArray.Length > 1)                                                         ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            plateTgt.Segment(i).Material = propArray[0];                                 ");
            txtStream.WriteLine("            plateTgt.Segment(i).Thickness = propArray[1];                                ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("    }                                                                                    ");
            // A plate with no segments is matched as a whole through its centroid.
            txtStream.WriteLine("    if( plateTgt.SegmentCount == 0)                                                      ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        propArray = GetSegPropArray(plateTgt.Centroid, scantlingArray);                  ");
            txtStream.WriteLine("        if(propArray.Length > 1)                                                         ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            plateTgt.Material = propArray[0];                                            ");
            txtStream.WriteLine("            plateTgt.Thickness = propArray[1];                                           ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("    }                                                                                    ");
            // The emptying loop runs from the end in steps of three: pop thickness, pop material,
            // delete the loop's points, pop the loop. Example with 6 entries: i=5 pops to length 4
            // and then deletes and pops entry 3; i=2 pops to length 1 and then deletes and pops
            // entry 0; i=-1 stops with an empty array. Callers must not reuse the array or its
            // point objects afterwards.
            txtStream.WriteLine("    startIndex = scantlingArray.length - 1;                                              ");
            txtStream.WriteLine("    for(i = startIndex; i > 1; i = i - 3)                                                ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        scantlingArray.pop();                                                            ");
            txtStream.WriteLine("        scantlingArray.pop();                                                            ");
            txtStream.WriteLine("        DeletePointArray(scantlingArray[scantlingArray.length - 1]);                     ");
            txtStream.WriteLine("        scantlingArray.pop();                                                            ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine(" }                                                                                       ");
            // GetSegPropArray scans the loops in order and returns the properties of the first
            // loop containing the point, so overlapping loops resolve to the earlier one. Each
            // loop is tested with two ray start indices, 0 and half the point count, and a hit on
            // either counts.
            txtStream.WriteLine(" function GetSegPropArray(pointInSegment, scantlingArray)                                ");
            txtStream.WriteLine(" {                                                                                       ");
            // j steps by three, so only loop entries are tested; j+1 and j+2 hold the material and
            // thickness handed back on a hit.
            txtStream.WriteLine("    for(j = 0; j < scantlingArray.length; j+=3)                                          ");
            txtStream.WriteLine("    {                                                                                    ");
            // tmpI is read from scantlingArray[0] for every j, so all loops share the second start
            // index derived from the first loop's point count.
            txtStream.WriteLine("        tmpI = Math.floor(scantlingArray[0].length / 2);                                 ");
            txtStream.WriteLine("        if(IsPointInPointsLoop(pointInSegment, scantlingArray[j],0) || IsPointInPointsLoop(pointInSegment, scantlingArray[j], tmpI))");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            return new Array(scantlingArray[j + 1], scantlingArray[j + 2]);              ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("     return new Array();                                                                 ");
            txtStream.WriteLine(" }                                                                                       ");
            // AssignScantlingPropertiesToHull first builds one axis-aligned box per loop, in the
            // same order, so box index k matches loop entry 3k. Each segment centroid is then
            // mapped to a box index. A hit takes the properties at 3k+1 and 3k+2; a miss gets the
            // dummy non-structural material and 10 mm thickness.
            txtStream.WriteLine("function AssignScantlingPropertiesToHull(plateTgt, scantlingArray)                       ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var boundingArray = new Array();                                                     ");
            // ib steps by three so only loop entries are boxed, which makes boundingArray as long
            // as the number of triples.
            txtStream.WriteLine("    for(ib = 0; ib < scantlingArray.length; ib = ib + 3)                                 ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        var tmpBound =  GetBoundingFromPoints(scantlingArray[ib]);                       ");
            txtStream.WriteLine("        boundingArray.add(tmpBound);                                                     ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    var mappedBoxId = -1;                                                                ");
            txtStream.WriteLine("    for(i = 0; i < plateTgt.SegmentCount; i++)                                           ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("      var segCentroid = plateTgt.Segment(i).Centroid;                                    ");
            txtStream.WriteLine("      mappedBoxId = GetMappedPntInBoxIndex(segCentroid, boundingArray, scantlingArray);  ");
            txtStream.WriteLine("      if(mappedBoxId != -1)                                                              ");
            txtStream.WriteLine("      {                                                                                  ");
            // Example: mappedBoxId 2 reads the material from entry 7 and the thickness from entry
            // 8.
            txtStream.WriteLine("        plateTgt.Segment(i).Material = scantlingArray[3 * mappedBoxId + 1];              ");
            txtStream.WriteLine("        plateTgt.Segment(i).Thickness = scantlingArray[3 * mappedBoxId + 2];             ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("      else                                                                               ");
            txtStream.WriteLine("      {                                                                                  ");
            // The dummy names are bare FeaConstants identifiers, so unmatched segments still end
            // up with defined properties rather than keeping stale ones.
            txtStream.WriteLine("          plateTgt.Segment(i).Material = " + FeaConstants.DummyMaterialName_NS + ";      ");
            txtStream.WriteLine("          plateTgt.Segment(i).Thickness = " + FeaConstants.Dummy10mmThicknessName + ";   ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    if( plateTgt.SegmentCount == 0)                                                      ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        mappedBoxId = GetMappedPntInBoxIndex(plateTgt.Centroid, boundingArray, scantlingArray);");
            txtStream.WriteLine("        if(mappedBoxId != -1)                                                            ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            plateTgt.Material = scantlingArray[3 * mappedBoxId + 1];                     ");
            txtStream.WriteLine("            plateTgt.Thickness = scantlingArray[3 * mappedBoxId + 2];                    ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("        else                                                                             ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            plateTgt.Material = " + FeaConstants.DummyMaterialName_NS + ";       ");
            txtStream.WriteLine("            plateTgt.Thickness = " + FeaConstants.Dummy10mmThicknessName + ";        ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    startIndex = scantlingArray.length - 1;                                              ");
            txtStream.WriteLine("    for(i = startIndex; i > 1; i = i - 3)                                                ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        scantlingArray.pop();                                                            ");
            txtStream.WriteLine("        scantlingArray.pop();                                                            ");
            txtStream.WriteLine("        DeletePointArray(scantlingArray[scantlingArray.length - 1]);                     ");
            txtStream.WriteLine("        scantlingArray.pop();                                                            ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine(" }                                                                                       ");
            // GetMappedPntInBoxIndex narrows the boxes axis by axis with a 0.01 m tolerance: X
            // first, then Z, then Y, then an exact loop test. mappedBoundings holds pairs [box,
            // index], so a length above 2 means more than one candidate remains and triggers the
            // next filter. A single candidate skips the rest. The index of the first remaining
            // pair is returned, or -1 when none remain.
            txtStream.WriteLine("function GetMappedPntInBoxIndex(mapPnt, boxes, scantlingArray)                           ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var tol = 0.01m;                                                                     ");
            txtStream.WriteLine("    var mappedBoundings = new Array();                                                   ");
            txtStream.WriteLine("    for(ix = 0; ix < boxes.length; ix = ix + 1)                                          ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        var currBox = boxes[ix];                                                         ");
            // Open interval widened by tol: a point exactly at Min.X - 0.01 m is outside, one at
            // Min.X is inside.
            txtStream.WriteLine("        if( mapPnt.X > currBox.Min.X  - tol && mapPnt.X < currBox.Max.X + tol)           ");
            txtStream.WriteLine("        { mappedBoundings.add(currBox); mappedBoundings.add(ix);}                        ");
            txtStream.WriteLine("    }                                                                                    ");
            // The Z filter only runs when the X filter left more than one candidate pair.
            txtStream.WriteLine("    if(mappedBoundings.length > 2)                                                       ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        var tmpMappedBs = new Array();                                                   ");
            txtStream.WriteLine("        for(iz = 0; iz < mappedBoundings.length; iz = iz + 2)                            ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            var currBox = mappedBoundings[iz];                                           ");
            // If the Z filter removes every candidate, mappedBoundings becomes empty and the
            // function returns -1 even though X matched.
            txtStream.WriteLine("            if( mapPnt.Z > currBox.Min.Z - tol && mapPnt.Z < currBox.Max.Z + tol)        ");
            txtStream.WriteLine("            { tmpMappedBs.add(currBox); tmpMappedBs.add(mappedBoundings[iz + 1]);}       ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("        mappedBoundings = tmpMappedBs;                                                   ");
            txtStream.WriteLine("    }                                                                                    ");
            // Y is checked after Z, again only while several candidates remain.
            txtStream.WriteLine("    if(mappedBoundings.length > 2)                                                       ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        var tmpMappedBs = new Array();                                                   ");
            txtStream.WriteLine("        for(iy = 0; iy < mappedBoundings.length; iy = iy + 2)                            ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            var currBox = mappedBoundings[iy];                                           ");
            txtStream.WriteLine("            if( mapPnt.Y > currBox.Min.Y - tol && mapPnt.Y < currBox.Max.Y + tol)        ");
            txtStream.WriteLine("            { tmpMappedBs.add(currBox); tmpMappedBs.add(mappedBoundings[iy + 1]);}       ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("        mappedBoundings = tmpMappedBs;                                                   ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    if(mappedBoundings.length > 2)                                                       ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        var tmpMappedBs = new Array();                                                   ");
            txtStream.WriteLine("        for(iy = 0; iy < mappedBoundings.length; iy = iy + 2)                            ");
            txtStream.WriteLine("        {                                                                                ");
            // The loop for a pair is found at three times its box index in scantlingArray. The
            // first loop containing the point wins and the search stops there.
            txtStream.WriteLine("            var currBoundPnts = scantlingArray[mappedBoundings[iy + 1] * 3];             ");
            txtStream.WriteLine("            if( IsPointInPointsLoop(mapPnt, currBoundPnts, 0))                           ");
            txtStream.WriteLine("            {                                                                            ");
            txtStream.WriteLine("                var currBox = mappedBoundings[iy];                                       ");
            txtStream.WriteLine("                tmpMappedBs.add(currBox);                                                ");
            txtStream.WriteLine("                tmpMappedBs.add(mappedBoundings[iy + 1]);                                ");
            txtStream.WriteLine("                break;                                                                   ");
            txtStream.WriteLine("            }                                                                            ");
            txtStream.WriteLine("        }                                                                                ");
            // When no loop contains the point, the candidates left by the Y filter are kept rather
            // than cleared, so the first of them is still returned.
            txtStream.WriteLine("        if( tmpMappedBs.length > 1)                                                      ");
            txtStream.WriteLine("            mappedBoundings = tmpMappedBs;                                               ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    if(mappedBoundings.length > 1)                                                       ");
            txtStream.WriteLine("    {                                                                                    ");
            //this is a feature for MU plate using overlapped planes at membrane edge
            txtStream.WriteLine("        if(mappedBoundings.length > 3)                                                   ");
            // More than one pair left means the point is mapped to several sources. A message is
            // added to errorMsgArray, but the first candidate is still used.
            txtStream.WriteLine("        {errorMsgArray.add('Plate with centroid ' + mapPnt + ' is mapped for mutiple scantling sources. Please double check.');}");
            txtStream.WriteLine("        return mappedBoundings[1];                                                       ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    else                                                                                 ");
            txtStream.WriteLine("    {  return -1;  }                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
            // IsPointInBounding is a strict test on all three axes, widened by boundingTol.
            // IsPointInBounding_XY below ignores z, so a point above or below a plate's box still
            // counts as inside.
            txtStream.WriteLine("function IsPointInBounding(refBounding, refPnt, boundingTol)                             ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    return refPnt.x < refBounding.Max.x + boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.y < refBounding.Max.y + boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.z < refBounding.Max.z + boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.x > refBounding.Min.x - boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.y > refBounding.Min.y - boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.z > refBounding.Min.z - boundingTol;                                   ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function IsPointInBounding_XY(refBounding, refPnt, boundingTol)                          ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    return refPnt.x < refBounding.Max.x + boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.y < refBounding.Max.y + boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.x > refBounding.Min.x - boundingTol                                    ");
            txtStream.WriteLine("        && refPnt.y > refBounding.Min.y - boundingTol;                                   ");
            txtStream.WriteLine("}                                                                                        ");
            // DeletePointArray deletes the model points from last to first and pops each one. The
            // caller's array ends up empty as well as the objects being removed from the model.
            txtStream.WriteLine("function DeletePointArray(pntArray)                                                      ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    ii =  pntArray.length - 1;                                                           ");
            txtStream.WriteLine("    for(iii = ii; iii > -1; iii--)                                                       ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        Delete(pntArray[iii]);                                                           ");
            txtStream.WriteLine("        pntArray.pop();                                                                  ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("}                                                                                        ");
        }

        /// <summary>
        /// Writes GetPlateByNameKeyword. With the toolkit it returns plates whose name starts with
        /// plateRefName + '_'. Without it, a loop returns every plate or shell whose name contains
        /// that text anywhere. The fallback can therefore match more names, e.g. 'X_Deck_1' for
        /// keyword 'Deck'.
        /// </summary>
        internal void InjectFunction_GetPlateByNameKeyword(StreamWriter txtStream, bool genieJsToolKitAvaiilable)
        {
            txtStream.WriteLine("function GetPlateByNameKeyword(plateRefName)                                                   ");
            txtStream.WriteLine("{                                                                                              ");
            if (genieJsToolKitAvaiilable)
            {
                txtStream.WriteLine("   return GetPlatesByNamePrefix(plateRefName + '_');                                       ");
            }
            else
            {
                txtStream.WriteLine("   var result = new Array();                                                               ");
                txtStream.WriteLine("   for(var obj in ModelObjects)                                                            ");
                txtStream.WriteLine("   {                                                                                       ");
                txtStream.WriteLine("      if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))            ");
                txtStream.WriteLine("      {                                                                                    ");
                txtStream.WriteLine("           if(obj.name.indexOf(plateRefName + '_') >= 0)                                   ");
                txtStream.WriteLine("           {                                                                               ");
                txtStream.WriteLine("               result.Add(obj);                                                            ");
                txtStream.WriteLine("           }                                                                               ");
                txtStream.WriteLine("      }                                                                                    ");
                txtStream.WriteLine("   }                                                                                       ");
                txtStream.WriteLine("   return result;                                                                          ");
            }
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Writes CreateStiffenerByProjectingCurve. The reference curve is projected onto the
        /// panel, a beam is created on the projection and named stifferName, and then both the
        /// projected curve and the reference curve are deleted, leaving only the beam. Because the
        /// reference curve is deleted, the caller must not use it after the call.
        /// </summary>
        internal void InjectFunction_CreateStiffenerByProjectingCurve(StreamWriter txtStream)
        {
            txtStream.WriteLine("function CreateStiffenerByProjectingCurve(refStiffCurveO, refPanelPlateO, stifferName)       ");
            txtStream.WriteLine("{                                                                                            ");
            txtStream.WriteLine("    tmpJoinedCurve = ProjectCurve(refStiffCurveO, refPanelPlateO);                           ");
            txtStream.WriteLine("    tmpStiffener = Beam(tmpJoinedCurve);                                                     ");
            // The projected curve receives the dummy-curve prefix plus the stiffener name before
            // it is deleted, while the beam takes stifferName itself.
            txtStream.WriteLine("    Rename(tmpJoinedCurve, '" + FeaConstants.DummyCurveNamePrefix + "' + stifferName);       ");
            txtStream.WriteLine("    Rename(tmpStiffener, stifferName);                                                       ");
            txtStream.WriteLine("    Delete(tmpJoinedCurve);                                                                  ");
            txtStream.WriteLine("    Delete(refStiffCurveO);                                                                  ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Writes three functions that turn a plane-shell intersection into a trimmed beam.
        /// IntersectCurvedShellReturnCurves returns the intersection edges, joined when there is
        /// more than one. CreateBeamAlongCurveWithLimit trims a curve to a box with
        /// TimCurveWithInLimit and builds a beam on it. CreateBeamsByIntersectingShellWithPlane
        /// chains the two using only the first curve.
        /// </summary>
        internal void InjectFunction_CreateStiffenerByPlatePlaneIntersction(StreamWriter txtStream)
        {
            txtStream.WriteLine("function IntersectCurvedShellReturnCurves(refPlane, refPlate, curveName)                 ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("  tempCurveArray = new Array();                                                          ");
            // The plate is wrapped in a one-item Array because IntersectSurfacesWithPlane is
            // called with a list of surfaces.
            txtStream.WriteLine("  tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(refPlate), refPlane);               ");
            txtStream.WriteLine("  for(j=0; j<tmpArrayOfEdges.length; j++)                                                ");
            txtStream.WriteLine("  {                                                                                      ");
            txtStream.WriteLine("      tempCurveArray.add(tmpArrayOfEdges[j]);                                            ");
            // Each raw edge is named curveName plus its index, e.g. 'tc_B1' followed by 0, so the
            // pieces can be told apart before joining.
            txtStream.WriteLine("      Rename(tmpArrayOfEdges[j], curveName + j);                                         ");
            txtStream.WriteLine("  }                                                                                      ");
            txtStream.WriteLine("  if(tempCurveArray.length > 1)                                                          ");
            txtStream.WriteLine("  {                                                                                      ");
            // JoinMultipleCurves may return several curves when the edges do not connect. Each
            // gets a '_joined_' name, and the whole array is returned.
            txtStream.WriteLine("      tmpJoindCurvesArray = JoinMultipleCurves(tempCurveArray, true);                    ");
            txtStream.WriteLine("      for(j=0; j<tmpJoindCurvesArray.length; j++)                                        ");
            txtStream.WriteLine("      {                                                                                  ");
            txtStream.WriteLine("          Rename(tmpJoindCurvesArray[j], curveName + '_joined_' + j);                    ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("      return tmpJoindCurvesArray;                                                        ");
            txtStream.WriteLine("  }                                                                                      ");
            txtStream.WriteLine("  else                                                                                   ");
            txtStream.WriteLine("  { return tempCurveArray;}                                                              ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine(" function CreateBeamAlongCurveWithLimit(beamCurve, minPnt, maxPnt, beamName, materialRef, sectionRef, tmpLocalSystem, setsArray)");
            txtStream.WriteLine(" {                                                                                       ");
            txtStream.WriteLine("     trimStiffCurve = TimCurveWithInLimit(beamCurve, minPnt, maxPnt);                    ");
            // A curve lying entirely outside the limits gets no beam, but it is still deleted
            // below. A curve that passes has already been trimmed in place, and the beam is built
            // on that trimmed curve.
            txtStream.WriteLine("     if(trimStiffCurve)                                                                  ");
            txtStream.WriteLine("       {                                                                                 ");
            txtStream.WriteLine("            tmpBeam = Beam(beamCurve);                                                   ");
            txtStream.WriteLine("            tmpBeam.material = materialRef;                                              ");
            // sectionRef may be null, which leaves the beam's section unset at this point.
            txtStream.WriteLine("            if(sectionRef != null){tmpBeam.section = sectionRef;  }                      ");
            txtStream.WriteLine("            tmpBeam.localSystem = tmpLocalSystem;                                        ");
            // Same aligned offset that GetJsCodeSetStiffenerNormal writes, so beams made by either
            // path share it.
            txtStream.WriteLine("            tmpBeam.CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);\t              ");
            // Each set in setsArray receives the beam before it is renamed to beamName.
            txtStream.WriteLine("            for (var sa in setsArray){                                                   ");
            txtStream.WriteLine("                sa.add(tmpBeam);}                                                        ");
            txtStream.WriteLine("            Rename(tmpBeam, beamName);                                                   ");
            txtStream.WriteLine("        }                                                                                ");
            // The source curve is always deleted, whether or not a beam was made from it.
            txtStream.WriteLine("        Delete(beamCurve);                                                               ");
            txtStream.WriteLine(" }                                                                                       ");
            txtStream.WriteLine(" function CreateBeamsByIntersectingShellWithPlane(refPlane, refPlate, bmMat, bmSec, pntMin, pntMax, tmpLocalSystem, beamName, setsArray)");
            txtStream.WriteLine(" {                                                                                       ");
            // Curve names are 'tc_' plus the beam name, e.g. 'tc_L12', so pieces made for
            // different beams do not share names.
            txtStream.WriteLine("     tmpIntersectCurves = IntersectCurvedShellReturnCurves(refPlane, refPlate, 'tc_' + beamName);");
            txtStream.WriteLine("     if(tmpIntersectCurves.length > 0)                                                 ");
            txtStream.WriteLine("     {                                                                                   ");
            // Only the first curve becomes a beam. Further joined curves stay in the model under
            // their '_joined_' names.
            txtStream.WriteLine("        CreateBeamAlongCurveWithLimit(tmpIntersectCurves[0], pntMin, pntMax, beamName, bmMat, bmSec, tmpLocalSystem, setsArray);");
            txtStream.WriteLine("     }                                                                                   ");
            // After the beam is made, the curve array is emptied, and setsArray loses as many
            // trailing entries as there were curves. With one curve and one set, setsArray ends up
            // empty, so a caller cannot reuse it for the next beam.
            txtStream.WriteLine("     popLimit = tmpIntersectCurves.length;                                               ");
            txtStream.WriteLine("     for(m=0; m<popLimit; m++)                                                           ");
            txtStream.WriteLine("     {                                                                                   ");
            txtStream.WriteLine("        tmpIntersectCurves.pop();                                                        ");
            txtStream.WriteLine("     }                                                                                   ");
            txtStream.WriteLine("     for(n=0; n<popLimit; n++)                                                           ");
            txtStream.WriteLine("     {                                                                                   ");
            txtStream.WriteLine("        if(setsArray != null) setsArray.pop();                                           ");
            txtStream.WriteLine("     }                                                                                   ");
            txtStream.WriteLine(" }                                                                                       ");
        }

        /// <summary>
        /// Writes ProjectCurve. It projects a curve onto a plate with ProjectCurveOnPlateShell and
        /// joins the resulting edges into one curve named after the source plus '_projectedCurve'.
        /// JoinTmpArrayOfEdges must be in the same script.
        /// </summary>
        internal void InjectFunction_ProjectCurve(StreamWriter txtStream)
        {
            txtStream.WriteLine("function ProjectCurve(refStiffCurve, refPanelPlate)                                          ");
            txtStream.WriteLine("{                                                                                            ");
            txtStream.WriteLine("    var cvname = refStiffCurve.name  + '_projectedCurve';                                    ");
            txtStream.WriteLine("    tmpArrayOfEdges = ProjectCurveOnPlateShell(refStiffCurve, refPanelPlate);                ");
            txtStream.WriteLine("    return JoinTmpArrayOfEdges(tmpArrayOfEdges, cvname);                                     ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Writes JoinTmpArrayOfEdges, which folds an edge array into one curve from left to right.
        /// Each step joins the running curve with the next edge, and when the two do not connect
        /// and two curves come back, the longer is kept. Example: edges of 2 m and 3 m that
        /// connect, then a separate 1 m edge, give 5 m after the first step, and the second step
        /// keeps 5 m over 1 m. An empty array leaves the result undefined.
        /// </summary>
        internal void InjectFunction_JoinTmpArrayOfEdges(StreamWriter txtStream)
        {
            txtStream.WriteLine("function JoinTmpArrayOfEdges(tmpArrayOfEdges, cvName)                                        ");
            txtStream.WriteLine("{                                                                                            ");
            // The first edge seeds the result, so the loop starts at index 1.
            txtStream.WriteLine("    var tmpJoinedCurve = tmpArrayOfEdges[0];                                                 ");
            txtStream.WriteLine("    for(j=1; j<tmpArrayOfEdges.length; j++)                                                  ");
            txtStream.WriteLine("    {                                                                                        ");
            // The next edge is renamed 'tmpCurve' so the join call can refer to it by that name.
            txtStream.WriteLine("        Rename(tmpArrayOfEdges[j], 'tmpCurve');                                              ");
            txtStream.WriteLine("        tmpArrayOfCurves = JoinMultipleCurves(Array(tmpJoinedCurve, tmpCurve), true);        ");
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
        /// Writes CreateEndBeamByPlateX. Every edge of the plate lying on x = planeX, as found by
        /// GetPlateEdgesByPlane, becomes a beam with the end-beam material and section and no curve
        /// offset. Each beam is named EndBeamNamePrefix plus the running number GlobalEndBeamSN,
        /// and then the edge curve is deleted. Both globals must be set before the first call, and
        /// the counter keeps names unique across calls.
        /// </summary>
        internal void InjectFunction_CreateEndBeamByPlateX(StreamWriter txtStream)
        {
            txtStream.WriteLine("function CreateEndBeamByPlateX(plateName, planeX)                                     ");
            txtStream.WriteLine("{                                                                                     ");
            // GetPlateEdgesByPlane returns only edges within 1e-5 m of x = planeX, so a plate that
            // does not reach the plane produces no beams and no error.
            txtStream.WriteLine("    var curves = GetPlateEdgesByPlane(plateName, 'x', planeX );                       ");
            txtStream.WriteLine("    if(curves.length > 0)                                                             ");
            txtStream.WriteLine("    {                                                                                 ");
            txtStream.WriteLine("         for(var cur in curves)                                                       ");
            txtStream.WriteLine("         {                                                                            ");
            txtStream.WriteLine("               tempBeam = Beam(cur);                                                  ");
            // Material and section names are pasted as bare identifiers, so those objects must
            // already exist in the script.
            txtStream.WriteLine("               tempBeam.material = " + FeaConstants.EndBeamMaterialName + ";          ");
            txtStream.WriteLine("               tempBeam.section =  " + FeaConstants.EndBeamSectionName + ";           ");
            txtStream.WriteLine("               tempBeam.CurveOffset = NoCurveOffset();                                ");
            txtStream.WriteLine("               Rename(tempBeam, EndBeamNamePrefix + GlobalEndBeamSN);                 ");
            txtStream.WriteLine("               GlobalEndBeamSN = GlobalEndBeamSN + 1;                                 ");
            // The edge curve is deleted once the beam is built on it, so no guide curve is left
            // behind.
            txtStream.WriteLine("               Delete(cur);                                                           ");
            txtStream.WriteLine("         }                                                                            ");
            txtStream.WriteLine("    }                                                                                 ");
            txtStream.WriteLine("}                                                                                     ");
        }
        /// <summary>
        /// Writes GetPlateEdgesByPlane, LengthsEqual and LengthEqual. planeType is 'x', 'y' or 'z'
        /// and planeValue is a length. Despite its name, plateName is a plate object whose Bounding
        /// and Name are read. The result is the plate's boundary edges lying on that plane, with
        /// edges that turn back sharply split in two.
        /// </summary>
        internal void InjectFunction_GetPlateEdgeCurveByX(StreamWriter txtStream)
        {
            txtStream.WriteLine("function GetPlateEdgesByPlane(plateName, planeType, planeValue)                               ");
            txtStream.WriteLine("{                                                                                             ");
            txtStream.WriteLine("    var tmpResult = new Array();                                                              ");
            txtStream.WriteLine("    var result = new Array();                                                                 ");
            // Quick reject: if the plane misses the plate's bounding box, no edges are created at
            // all and an empty array is returned. CreateLocalModelBoundaryCondition relies on this
            // to skip a face by passing ±1e6 m.
            txtStream.WriteLine("    if(planeType == 'x' && (plateName.Bounding.Max.X < planeValue || plateName.Bounding.Min.X > planeValue)) return result;");
            txtStream.WriteLine("    if(planeType == 'y' && (plateName.Bounding.Max.Y < planeValue || plateName.Bounding.Min.Y > planeValue)) return result;");
            txtStream.WriteLine("    if(planeType == 'z' && (plateName.Bounding.Max.Z < planeValue || plateName.Bounding.Min.Z > planeValue)) return result;");
            // CreatePlateShellBoundaryEdges creates new curve objects in the model. Edges not kept
            // are deleted below. Edges returned belong to the caller, who has to delete them after
            // use, as CreateEndBeamByPlateX and CreateSupportCurveByPlateX do.
            txtStream.WriteLine("    tmpArrayOfEdges = CreatePlateShellBoundaryEdges(plateName);                               ");
            txtStream.WriteLine("    var len = tmpArrayOfEdges.Length;                                                         ");
            txtStream.WriteLine("    if(len > 0)                                                                               ");
            txtStream.WriteLine("    {                                                                                         ");
            txtStream.WriteLine("        var sn = 0;                                                                           ");
            txtStream.WriteLine("        for(var edge in tmpArrayOfEdges)                                                      ");
            txtStream.WriteLine("        {                                                                                     ");
            // Every edge gets a unique name from the plate name, the axis and a counter, e.g.
            // 'FeaCurve_temp_P1_x0', so edges from one call do not take each other's names.
            txtStream.WriteLine("           Rename(edge, 'FeaCurve_temp_' + plateName.Name + '_' + planeType + sn);            ");
            txtStream.WriteLine("           var edgeOnPlane = false;                                                           ");
            txtStream.WriteLine("           p1 = edge.end1;                                                                    ");
            txtStream.WriteLine("           p2 = edge.end2;                                                                    ");
            // The middle nodal point is checked as well as the two ends. A curved edge whose ends
            // touch the plane but which bulges away from it is therefore rejected.
            txtStream.WriteLine("           p3No = Math.floor(edge.GetNodalPointsArray().length / 2);                          ");
            txtStream.WriteLine("           p3 = edge.GetNodalPointsArray()[p3No];\t                                           ");
            txtStream.WriteLine("           var valueArray = new Array();       \t                                           ");
            txtStream.WriteLine("           if(planeType == 'x')                                                               ");
            txtStream.WriteLine("               valueArray = new Array(p1.x, p2.x, p3.x);                                      ");
            txtStream.WriteLine("           if(planeType == 'y')                                                               ");
            txtStream.WriteLine("               valueArray = new Array(p1.y, p2.y, p3.y);                                      ");
            txtStream.WriteLine("           if(planeType == 'z')                                                               ");
            txtStream.WriteLine("               valueArray = new Array(p1.z, p2.z, p3.z);                                      ");
            // All three coordinates must be within 1e-5 m of planeValue. Failing edges are deleted
            // at once, so no stray curves remain in the model.
            txtStream.WriteLine("            if(LengthsEqual(valueArray, planeValue))                                                                   ");
            txtStream.WriteLine("                {tmpResult.Push(edge);}                                                       ");
            txtStream.WriteLine("            else                                                                              ");
            txtStream.WriteLine("                {Delete(edge);}                                                               ");
            txtStream.WriteLine("            sn = sn + 1;                                                                      ");
            txtStream.WriteLine("        }                                                                                     ");
            txtStream.WriteLine("    }                                                                                         ");
            txtStream.WriteLine("     for(var rst in tmpResult)                                                                ");
            txtStream.WriteLine("     {                                                                                        ");
            // For each kept edge, the tangents at its two ends are compared. A cosine below -0.3,
            // an angle above about 107°, means the edge turns back on itself, so it is divided at
            // its midpoint and both halves are returned: the new half named with 'a' and the rest
            // with '_b'. A straight edge has cosine 1 and is returned as it is.
            txtStream.WriteLine("        var v_end1 = rst.TangentVector(rst.end1);                                             ");
            txtStream.WriteLine("        var v_end2 = rst.TangentVector(rst.end2);                                             ");
            txtStream.WriteLine("        var cosV = GetCosValueBtwVectors(v_end1, v_end2);                                     ");
            txtStream.WriteLine("        if(cosV < -0.3)                                                                       ");
            txtStream.WriteLine("        {                                                                                     ");
            txtStream.WriteLine("            tmpCurve = rst.divideAt(0.5);                                                     ");
            txtStream.WriteLine("            Rename(tmpCurve, rst.name + 'a');                                                 ");
            txtStream.WriteLine("            Rename(rst, rst.name + '_b');                                                     ");
            txtStream.WriteLine("            result.Push(tmpCurve);                                                            ");
            txtStream.WriteLine("        }                                                                                     ");
            txtStream.WriteLine("        result.Push(rst);                                                                     ");
            txtStream.WriteLine("      }                                                                                       ");
            txtStream.WriteLine("    return result;                                                                            ");
            txtStream.WriteLine("}                                                                                             ");
            // LengthsEqual returns false on the first value that LengthEqual rejects and true
            // otherwise, so an empty array gives true.
            txtStream.WriteLine("function LengthsEqual(valueArray, refValue)                                                   ");
            txtStream.WriteLine("{                                                                                             ");
            txtStream.WriteLine("   for(var v in valueArray)                                                                   ");
            txtStream.WriteLine("   {if(!LengthEqual(v, refValue)) return false;}                                              ");
            txtStream.WriteLine("   return true;                                                                               ");
            txtStream.WriteLine("}                                                                                             ");
            // Comparison is by absolute difference with a 1e-5 m tolerance: 10.000005 m matches 10
            // m, but 10.0001 m does not.
            txtStream.WriteLine("function LengthEqual(val, refValue)                                                           ");
            txtStream.WriteLine("{                                                                                             ");
            txtStream.WriteLine("   var tol = 1e-5 m;                                                                          ");
            txtStream.WriteLine("   if(math.abs(val - refValue) > tol) return false;\t                                       ");
            txtStream.WriteLine("   else return true;                                                                          ");
            txtStream.WriteLine("}                                                                                             ");
        }

        /// <summary>
        /// Writes CreateSupportCurveByPlateX, which works like CreateEndBeamByPlateX. Each edge on
        /// x = planeX becomes a support curve with the aft or forward stiffness set, chosen by
        /// isAftEnd. The two C# strings are pasted as the argument list of
        /// BoundaryStiffnessPerLength, so each must be a valid argument list in script syntax.
        /// Names come from SupportCurveNamePrefix and the global counter GlobalSupportCurveSN.
        /// </summary>
        internal void InjectFunction_CreateSupportCurveByPlateX(StreamWriter txtStream, string SupportCurveDofStr_aft, string SupportCurveDofStr_fwd)
        {
            txtStream.WriteLine("function CreateSupportCurveByPlateX(plateName, planeX, isAftEnd)                      ");
            txtStream.WriteLine("{                                                                                     ");
            txtStream.WriteLine("    var curves = GetPlateEdgesByPlane(plateName, 'x', planeX );                       ");
            txtStream.WriteLine("    if(curves.length > 0)                                                             ");
            txtStream.WriteLine("    {                                                                                 ");
            txtStream.WriteLine("         for(var cur in curves)                                                       ");
            txtStream.WriteLine("         {                                                                            ");
            txtStream.WriteLine("               tempSC = SupportCurve(cur);                                            ");
            // Every support curve gets the same constant local system, x along global X and z
            // along global Z, whatever direction the edge runs.
            txtStream.WriteLine("               tempSC.localSystemRule = ConstantLocalSystem(LocalSystem(Vector3d(1 m,0 m,0 m), Vector3d(0 m,0 m,1 m)));");
            txtStream.WriteLine("               if(isAftEnd)                                                           ");
            txtStream.WriteLine("                   {tempSC.boundary = BoundaryStiffnessPerLength(" + SupportCurveDofStr_aft + ");} ");
            txtStream.WriteLine("               else                                                                   ");
            txtStream.WriteLine("                   {tempSC.boundary = BoundaryStiffnessPerLength(" + SupportCurveDofStr_fwd + ");} ");
            txtStream.WriteLine("               Rename(tempSC, SupportCurveNamePrefix + GlobalSupportCurveSN);         ");
            txtStream.WriteLine("               GlobalSupportCurveSN = GlobalSupportCurveSN + 1;                       ");
            // The edge is deleted after the support curve has been made on it.
            txtStream.WriteLine("               Delete(cur);                                                           ");
            txtStream.WriteLine("         }                                                                            ");
            txtStream.WriteLine("    }                                                                                 ");
            txtStream.WriteLine("}                                                                                     ");
        }

        /// <summary>
        /// Writes IntersectCurvedShell, which intersects the plate with a plane and joins the edges
        /// into one curve named curveName. Where pieces do not connect, the longer curve at each
        /// join step is kept, as in JoinTmpArrayOfEdges.
        /// </summary>
        internal void InjectFunction_IntersectCurvedShell(StreamWriter txtStream)
        {
            txtStream.WriteLine("function IntersectCurvedShell(refPlane, refPlate, curveName)                                 ");
            txtStream.WriteLine("{                                                                                            ");
            txtStream.WriteLine("  tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(refPlate), refPlane);                   ");
            txtStream.WriteLine("  var result = JoinTmpArrayOfEdges(tmpArrayOfEdges, curveName);                              ");
            txtStream.WriteLine("  return result;                                                                             ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Writes SelectCurveCloserToPoint, which keeps one of two curves under curveName and
        /// deletes the other. refDist is the squared distance of curveA's farther end from refPnt.
        /// If either end of curveB is farther still, curveA is deleted and curveB is kept;
        /// otherwise curveB is deleted. Example: A's ends at 1 and 4 m^2 and B's at 4 and 9 m^2
        /// give 9 &gt; 4, so B is kept and renamed.
        /// </summary>
        internal void InjectFunction_SelectCurveCloserToPoint(StreamWriter txtStream)
        {
            txtStream.WriteLine("function SelectCurveCloserToPoint(refPnt, curveName, curveA, curveB)                         ");
            txtStream.WriteLine("{                                                                                            ");
            // refDist starts at zero and ends as the larger of curveA's two end distances.
            txtStream.WriteLine("  var refDist = 0 m*m;                                                                       ");
            txtStream.WriteLine("  var distA1 = TwoPointsDistanceSquare(curveA.end1, refPnt);                                 ");
            txtStream.WriteLine("  if(distA1 > refDist){refDist = distA1;}                                                    ");
            txtStream.WriteLine("  var distA2 = TwoPointsDistanceSquare(curveA.end2, refPnt);                                 ");
            txtStream.WriteLine("  if(distA2 > refDist){refDist = distA2;}                                                    ");
            txtStream.WriteLine("  var distB1 = TwoPointsDistanceSquare(curveB.end1, refPnt);                                 ");
            txtStream.WriteLine("  var distB2 = TwoPointsDistanceSquare(curveB.end2, refPnt);                                 ");
            txtStream.WriteLine("  if( distB1 > refDist || distB2 > refDist )                                                 ");
            txtStream.WriteLine("  {    Delete(curveA);     Rename(curveB, curveName);  }                                     ");
            txtStream.WriteLine("  else                                                                                       ");
            txtStream.WriteLine("  {    Delete(curveB);     Rename(curveA, curveName);  }                                     ");
            txtStream.WriteLine("}                                                                                            ");
        }

        /// <summary>
        /// Writes DeleteStiffenerIfEndTouchingAnyPnt and RemoveExtendedPartFromStiffener. The
        /// second explodes a stiffener that has more primitive parts than given points into pieces
        /// named Bm90001, Bm90002 and possibly Bm90003. The first then deletes each piece with an
        /// end within 1 mm of any point, and renames the rest to the stiffener's name plus '_p' and
        /// the piece number.
        /// </summary>
        internal void InjectFunction_RemoveExtendedPartFromStiffener(StreamWriter txtStream)
        {
            txtStream.WriteLine("function DeleteStiffenerIfEndTouchingAnyPnt(targetStiff, pntArray, newName)                    ");
            txtStream.WriteLine("{                                                                                              ");
            // The tolerance is squared: 0.000001 m^2 equals 1 mm of distance, because
            // TwoPointsDistanceSquare returns squared lengths.
            txtStream.WriteLine("  var tol = 0.000001 m*m;                                                                      ");
            txtStream.WriteLine("  for(var k=0; k<pntArray.length; k++)                                                         ");
            txtStream.WriteLine("  {                                                                                            ");
            // A piece is deleted if either of its ends touches any point. The return stops the
            // search, so a deleted piece is never renamed.
            txtStream.WriteLine("    if(TwoPointsDistanceSquare(targetStiff.End1, pntArray[k]) < tol || TwoPointsDistanceSquare(targetStiff.End2, pntArray[k]) < tol)");
            txtStream.WriteLine("    {                                                                                          ");
            txtStream.WriteLine("      Delete(targetStiff);                                                                     ");
            txtStream.WriteLine("      return;                                                                                  ");
            txtStream.WriteLine("    }                                                                                          ");
            txtStream.WriteLine("  }                                                                                            ");
            // Surviving pieces get the stiffener's name plus '_p' and the piece number, e.g.
            // 'L5_p2'.
            txtStream.WriteLine("  Rename(targetStiff, newName);                                                                ");
            txtStream.WriteLine("}                                                                                              ");
            txtStream.WriteLine("function RemoveExtendedPartFromStiffener(targetStiff, pntArray)                                ");
            txtStream.WriteLine("{                                                                                              ");
            txtStream.WriteLine("  var bmPrimCount = targetStiff.primitivePartCount;                                            ");
            txtStream.WriteLine("  var oriStiffName = targetStiff.name;                                                         ");
            // A stiffener with no more primitive parts than points is left as it is, neither
            // exploded nor renamed.
            txtStream.WriteLine("  if(bmPrimCount > pntArray.Length)                                                            ");
            txtStream.WriteLine("  {                                                                                            ");
            // IndexedNameMask(90001) gives the exploded pieces the names Bm90001, Bm90002 and so
            // on, which the next lines address directly by those names.
            txtStream.WriteLine("      targetStiff.explode(IndexedNameMask(90001));                                             ");
            txtStream.WriteLine("      DeleteStiffenerIfEndTouchingAnyPnt(Bm90001, pntArray, oriStiffName + '_p' + 1);          ");
            txtStream.WriteLine("      DeleteStiffenerIfEndTouchingAnyPnt(Bm90002, pntArray, oriStiffName + '_p' + 2);          ");
            // Only pieces 1 to 3 are checked. With three parts all of them are handled, and with
            // more, pieces from 90004 onward keep their exploded names.
            txtStream.WriteLine("      if(bmPrimCount > 2)                                                                      ");
            txtStream.WriteLine("      {                                                                                        ");
            txtStream.WriteLine("         DeleteStiffenerIfEndTouchingAnyPnt(Bm90003, pntArray, oriStiffName + '_p' + 3);       ");
            txtStream.WriteLine("      }                                                                                        ");
            txtStream.WriteLine("  }                                                                                            ");
            txtStream.WriteLine("}                                                                                              ");
        }

        /// <summary>
        /// Writes TimCurveWithInLimit and AddSeamsByIntersection. The first tests a curve against
        /// the box pntMin to pntMax and trims it in place to that box. The second intersects a face
        /// with a plane, trims each edge to the box and adds it as a seam. isTryCatchSupported
        /// decides whether the script wraps AddSeam in try/catch with a projection fallback.
        /// </summary>
        internal void InjectFunction_AddSeamsToSurface(StreamWriter txtStream, bool isTryCatchSupported)
        {
            txtStream.WriteLine("function TimCurveWithInLimit(refCurve, pntMin, pntMax)                                                                ");
            txtStream.WriteLine("{                                                                                                                     ");
            // The fifth of nine equidistant points is the middle of the curve. The reject test
            // therefore uses both ends and the midpoint, so a curve whose ends lie outside but
            // whose middle crosses the box is kept.
            txtStream.WriteLine("    midPnt = refCurve.GetPointsOnEquidistantLengths(9)[4];\t                                                           ");
            // tol is negative, so pntMax + tol lies 1e-6 m inside the box and pntMin - tol does
            // too. A curve that lies exactly on a box face, e.g. every x equal to pntMax.x, is
            // rejected.
            txtStream.WriteLine("    tol = -1e-6 m;                                                                                                    ");
            txtStream.WriteLine("    if(    Math.min(refCurve.end1.x, refCurve.end2.x, midPnt.x) > pntMax.x + tol                                      ");
            txtStream.WriteLine("        || Math.max(refCurve.end1.x, refCurve.end2.x, midPnt.x) < pntMin.x - tol                                      ");
            txtStream.WriteLine("        || Math.min(refCurve.end1.y, refCurve.end2.y, midPnt.y) > pntMax.y + tol                                      ");
            txtStream.WriteLine("        || Math.max(refCurve.end1.y, refCurve.end2.y, midPnt.y) < pntMin.y - tol                                      ");
            txtStream.WriteLine("        || Math.min(refCurve.end1.z, refCurve.end2.z, midPnt.z) > pntMax.z + tol                                      ");
            txtStream.WriteLine("        || Math.max(refCurve.end1.z, refCurve.end2.z, midPnt.z) < pntMin.z - tol)                                     ");
            txtStream.WriteLine("    { return false; }                                                                                                 ");
            // Each limit plane that the two ends straddle trims the curve: TrimBack at a min plane
            // and TrimFront at a max plane. Example: ends at x = 0 and x = 10 with limits 2 and 8
            // give a trim at x = 2 and then at x = 8. Straddling is tested on the ends only, and
            // they are read afresh after each trim.
            txtStream.WriteLine("    if(Math.min(refCurve.end1.x, refCurve.end2.x) < pntMin.x && Math.max(refCurve.end1.x, refCurve.end2.x) > pntMin.x)");
            txtStream.WriteLine("    { refCurve.TrimBack(XPlane3d(pntMin.x));  }                                                                       ");
            txtStream.WriteLine("    if(Math.min(refCurve.end1.x, refCurve.end2.x) < pntMax.x && Math.max(refCurve.end1.x, refCurve.end2.x) > pntMax.x)");
            txtStream.WriteLine("    { refCurve.TrimFront(XPlane3d(pntMax.x)); }                                                                       ");
            txtStream.WriteLine("    if(Math.min(refCurve.end1.y, refCurve.end2.y) < pntMin.y && Math.max(refCurve.end1.y, refCurve.end2.y) > pntMin.y)");
            txtStream.WriteLine("    { refCurve.TrimBack(YPlane3d(pntMin.y));  }                                                                       ");
            txtStream.WriteLine("    if(Math.min(refCurve.end1.y, refCurve.end2.y) < pntMax.y && Math.max(refCurve.end1.y, refCurve.end2.y) > pntMax.y)");
            txtStream.WriteLine("    { refCurve.TrimFront(YPlane3d(pntMax.y)); }                                                                       ");
            txtStream.WriteLine("    if(Math.min(refCurve.end1.z, refCurve.end2.z) < pntMin.z && Math.max(refCurve.end1.z, refCurve.end2.z) > pntMin.z)");
            txtStream.WriteLine("    { refCurve.TrimBack(ZPlane3d(pntMin.z));  }                                                                       ");
            txtStream.WriteLine("    if(Math.min(refCurve.end1.z, refCurve.end2.z) < pntMax.z && Math.max(refCurve.end1.z, refCurve.end2.z) > pntMax.z)");
            txtStream.WriteLine("    { refCurve.TrimFront(ZPlane3d(pntMax.z)); }                                                                       ");
            // true means the curve lies at least partly in the box and has been trimmed in place,
            // so the caller goes on using the same curve object.
            txtStream.WriteLine("    return true;                                                                                                      ");
            txtStream.WriteLine("}                                                                                                                     ");
            txtStream.WriteLine("function AddSeamsByIntersection(faceTarget, planePnt, planeNormal, boundingMin, boundingMax, shouldProject, refName)  ");
            txtStream.WriteLine("{                                                                                                                     ");
            // Plane3d is built from a point and a normal, so one call can cut the face along any
            // orientation, not only along axis planes.
            txtStream.WriteLine("    tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(faceTarget), Plane3d(planePnt, planeNormal));                  ");
            txtStream.WriteLine("    for(i = 0; i < tmpArrayOfEdges.length; i++)                                                                       ");
            txtStream.WriteLine("    {                                                                                                                 ");
            txtStream.WriteLine("       if(TimCurveWithInLimit(tmpArrayOfEdges[i], boundingMin, boundingMax))                                          ");
            txtStream.WriteLine("       {                                                                                                              ");
            if (isTryCatchSupported)
            {
                // If adding the seam throws and shouldProject is set, the edge is projected onto
                // the face and each projected piece is added instead. If shouldProject is false,
                // the failure is swallowed and the edge stays a plain curve.
                txtStream.WriteLine("           try{ faceTarget.AddSeam(tmpArrayOfEdges[i]);  }                                                         ");
                txtStream.WriteLine("           catch(ex){                                                                                              ");
                txtStream.WriteLine("                        if(shouldProject){                                                                         ");
                txtStream.WriteLine("                              tmpProjOfEdges = ProjectCurveOnPlateShell(tmpArrayOfEdges[i], faceTarget);           ");
                txtStream.WriteLine("                              for(j = 0; j < tmpProjOfEdges.length; j++)                                           ");
                txtStream.WriteLine("                        { faceTarget.AddSeam(tmpProjOfEdges[j]); } }                                               ");
            }
            else
            {
                // Without try/catch support, the seam is added directly, and a failure is not
                // caught here.
                txtStream.WriteLine("           faceTarget.AddSeam(tmpArrayOfEdges[i]);                                                                 ");
            }
            txtStream.WriteLine("           }                                                                                                           ");
            txtStream.WriteLine("       }                                                                                                               ");
            // Every edge, seamed or not, is renamed refName + '_' + index, e.g. 'S1_0', so later
            // steps can find them by prefix.
            txtStream.WriteLine("       Rename(tmpArrayOfEdges[i], refName + '_' + i);                                                                  ");
            txtStream.WriteLine("    }                                                                                                                  ");
            txtStream.WriteLine("}                                                                                                                      ");
        }

        /// <summary>
        /// Returns two script statements, each ending in a newline. The first sets the stiffener's
        /// local system from xVec and zVec, with each component printed invariant-culture with '
        /// m'. The second sets the aligned flush-top offset. Example: xVec (1,0,0) and zVec (0,0,1)
        /// give 'Vector3d(1 m, 0 m, 0 m)' and 'Vector3d(0 m, 0 m, 1 m)'.
        /// </summary>
        internal string GetJsCodeSetStiffenerNormal(FeaStiffener stiffener, Vector3DS xVec, Vector3DS zVec)
        {
            return stiffener.JsName + ".localSystem(LocalSystem(Vector3d(" + xVec.X.ToString(CultureInfo.InvariantCulture) + " m, " + xVec.Y.ToString(CultureInfo.InvariantCulture) + " m, " + xVec.Z.ToString(CultureInfo.InvariantCulture) + " m), Vector3d(" + zVec.X.ToString(CultureInfo.InvariantCulture) + " m, " + zVec.Y.ToString(CultureInfo.InvariantCulture) + " m, " + zVec.Z.ToString(CultureInfo.InvariantCulture) + " m)));\n"
                        + stiffener.JsName + ".CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);\n";
        }

        /// <summary>
        /// Returns script text that copies objName mirrored in the plane y = 0, through the origin
        /// with normal along Y, and names the copy newObjName. objName is written unquoted, so it
        /// must be a script variable; newObjName is quoted. MyModelTransformerMap is a script
        /// global, replaced on each use.
        /// </summary>
        internal string GetJsMirrorPlaneY0(string objName, string newObjName)
        {
            string result = "MyModelTransformerMap = ObjectNameMap(); \n";
            result = result + "MyModelTransformerMap.Add(" + objName + ", '" + newObjName + "'); \n";
            result += "ModelTransformer(MyModelTransformerMap).copyMirror(Point(0, 0, 0), Vector3d(0, 1, 0));\n";
            return result;
        }

        /// <summary>
        /// Returns two script lines. The first divides the named curve with a plane built by the
        /// function named in intersectType, such as XPlane3d, at intersectValue. The second calls
        /// SelectCurveCloserToPoint to keep one piece under the curve's name. The value is turned
        /// from metres to millimetres, so 2.5 is written as '2500mm'.
        /// </summary>
        private string GetStringSplitCurve(string curveName, FeaPoint refPnt, double intersectValue, string intersectType)
        {
            string str = string.Empty;
            str = str + "tmpCurve = " + curveName + ".divide(" + intersectType + "(" + (intersectValue * 1000.0).ToString(CultureInfo.InvariantCulture) + "mm ));\n";
            return str + "SelectCurveCloserToPoint(" + refPnt.JsCode + ", '"+curveName+"', tmpCurve, " + curveName + ");\n";
        }

        /// <summary>
        /// Writes RenameCurveWithNamePrefix. Every guide curve named exactly refNamePrefix, or
        /// starting with refNamePrefix + '_', is renamed to newNamePrefix + its name + '_' + a
        /// counter. The counter globalCurveSN is script-wide, so names stay unique across calls;
        /// e.g. 'S1_0' with new prefix 'K_' becomes 'K_S1_0_0'.
        /// </summary>
        internal void InjectFunction_RenameCurveWithNamePrefix(StreamWriter txtStream)
        {
            txtStream.WriteLine("var globalCurveSN = 0;                                                                   ");
            txtStream.WriteLine("function RenameCurveWithNamePrefix(refNamePrefix, newNamePrefix)                         ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                          ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("      if (obj.supportsType(typeGuideCurve)                                               ");
            // Matching needs the prefix followed by '_' at the start, or the exact name. So prefix
            // 'S1' matches 'S1' and 'S1_3' but not 'S10'.
            txtStream.WriteLine("         && (obj.name.indexOf(refNamePrefix + '_') == 0                                  ");
            txtStream.WriteLine("         || obj.name == refNamePrefix))                                                  ");
            txtStream.WriteLine("      {                                                                                  ");
            txtStream.WriteLine("           Rename(obj, newNamePrefix + obj.Name + '_' + globalCurveSN);                  ");
            txtStream.WriteLine("           globalCurveSN = globalCurveSN + 1;                                            ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
        }

        /// <summary>
        /// Writes the point-in-polygon test and its vector helpers. IsPointInPointsLoop first
        /// rejects points outside the loop's bounding box. It then casts a ray from the point
        /// through a sample point on the loop and counts crossings with the loop's edges, and an
        /// odd count means inside. Example: from a point inside a square the ray crosses one edge,
        /// giving 1 and true; from outside it crosses 0 or 2 edges.
        /// </summary>
        internal void InjectFunction_IsPointInPointsLoop(StreamWriter txtStream)
        {
            txtStream.WriteLine("function IsPointInPointsLoop(refPnt, pointsLoop, startI)                                 ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var refBox = GetBoundingFromPoints(pointsLoop);                                      ");
            // The 0.1 m widening keeps points lying on or just outside the loop's box in play for
            // the exact ray test.
            txtStream.WriteLine("    if( !IsPointInBounding(refBox, refPnt, 0.1m)) return false;                          ");
            // The ray is chosen so that it passes through no loop vertex, because a ray through a
            // corner touches two edges at once and would upset the parity count. If no such ray
            // exists, the empty array makes every crossing test false, and the point counts as
            // outside.
            txtStream.WriteLine("    var refPntCouple = GetPntCoupleNotOnPoints(refPnt, pointsLoop, startI);              ");
            txtStream.WriteLine("    intersectsCount = 0;                                                                 ");
            txtStream.WriteLine("    pntCouplesFromLoop = GetPointsCouplesFromPointsLoop(pointsLoop);                     ");
            txtStream.WriteLine("    for( I = 0; I < pntCouplesFromLoop.Length; I++)                                      ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        if(ArePointsCouplesIntersecting(refPntCouple, pntCouplesFromLoop[I])) intersectsCount++;");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    reminder = intersectsCount % 2;                                                      ");
            txtStream.WriteLine("    return reminder == 1;                                                                ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function IsPointOnPointCouple(refPnt, refPntCouple)                                      ");
            txtStream.WriteLine("{                                                                                        ");
            // IsPointOnPointCouple treats the couple as an infinite line: a distance below 1e-6 m
            // means on it, even beyond the two points.
            txtStream.WriteLine("    var d = GetPointToVectorDistance(refPnt, refPntCouple);                              ");
            txtStream.WriteLine("    return d < 1e-6m;                                                                    ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function GetPointToVectorDistance(refPnt, refPntCouple) ///to be test                    ");
            txtStream.WriteLine("{                                                                                        ");
            // The distance from a point to the line is |vA × vB| / |vB|, the length of the cross
            // product being the parallelogram area divided by the base length. Example: point
            // (0,1,0) and the line from (0,0,0) to (2,0,0) give area 2 and base 2, so 1 m.
            txtStream.WriteLine("    var vA = refPnt - refPntCouple[0];                                                   ");
            txtStream.WriteLine("    var vB = refPntCouple[1] - refPntCouple[0];                                          ");
            txtStream.WriteLine("    var tempSqrV = vA.Cross(vB);                                                         ");
            txtStream.WriteLine("    var tempV = Vector3d(tempSqrV.X / vB.Length, tempSqrV.Y / vB.Length, tempSqrV.Z / vB.Length);");
            txtStream.WriteLine("    return tempV.Length;                                                                 ");
            txtStream.WriteLine("}                                                                                        ");
            // Two segments cross when the ends of A lie on opposite sides of B and the ends of B
            // lie on opposite sides of A. For an end of A, the cross product of the vectors from
            // B's two ends to it gives its side, and opposite directions for A's two ends mean
            // opposite sides. Couples with fewer than two points, such as an empty ray, never
            // cross. The sides only mean something when both segments lie in one plane.
            txtStream.WriteLine("function ArePointsCouplesIntersecting (refPntCoupleA, refPntCoupleB)                     ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    if(refPntCoupleA.Length < 2 || refPntCoupleB.Length < 2)                             ");
            txtStream.WriteLine("        return false;                                                                    ");
            txtStream.WriteLine("    vAB00 = refPntCoupleA[0] - refPntCoupleB[0];                                         ");
            txtStream.WriteLine("    vAB01 = refPntCoupleA[0] - refPntCoupleB[1];                                         ");
            txtStream.WriteLine("    vAB10 = refPntCoupleA[1] - refPntCoupleB[0];                                         ");
            txtStream.WriteLine("    vAB11 = refPntCoupleA[1] - refPntCoupleB[1];                                         ");
            txtStream.WriteLine("    vBA00 = refPntCoupleB[0] - refPntCoupleA[0];                                         ");
            txtStream.WriteLine("    vBA01 = refPntCoupleB[0] - refPntCoupleA[1];                                         ");
            txtStream.WriteLine("    vBA10 = refPntCoupleB[1] - refPntCoupleA[0];                                         ");
            txtStream.WriteLine("    vBA11 = refPntCoupleB[1] - refPntCoupleA[1];                                         ");
            txtStream.WriteLine("    sqrVAB0 = vAB00.Cross(vAB01);                                                        ");
            txtStream.WriteLine("    sqrVAB1 = vAB10.Cross(vAB11);                                                        ");
            txtStream.WriteLine("    sqrVBA0 = vBA00.Cross(vBA01);                                                        ");
            txtStream.WriteLine("    sqrVBA1 = vBA10.Cross(vBA11);                                                        ");
            txtStream.WriteLine("    return !AreVecCrossSameDirection(sqrVAB0, sqrVAB1) && !AreVecCrossSameDirection(sqrVBA0, sqrVBA1);");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function AreVecCrossSameDirection (vecCross0, vecCross1)                                 ");
            txtStream.WriteLine("{                                                                                        ");
            // Cross products carry area units; dividing by 1 m turns them into length-valued
            // vectors so Vector3d accepts them and the cosine helper can compare them.
            txtStream.WriteLine("    var refVec0 = Vector3d(vecCross0.X / 1m, vecCross0.Y / 1m, vecCross0.Z / 1m);        ");
            txtStream.WriteLine("    var refVec1 = Vector3d(vecCross1.X / 1m, vecCross1.Y / 1m, vecCross1.Z / 1m);        ");
            txtStream.WriteLine("    return GetCosValueBtwVectors(refVec0, refVec1) > 0;                                  ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function GetCosValueBtwVectors (refVec0, refVec1)                                        ");
            txtStream.WriteLine("{                                                                                        ");
            // Cosine from dot product over lengths: 1 for the same direction, -1 for opposite, 0
            // for a right angle. A zero-length vector gives a division by zero.
            txtStream.WriteLine("    var cosAngle = refVec0.Dot(refVec1) / (refVec0.Length * refVec1.Length);             ");
            txtStream.WriteLine("    return cosAngle;                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function GetPntCoupleNotOnPoints (refPnt, pointsLoop, startI)                            ");
            txtStream.WriteLine("{                                                                                        ");
            // Candidate rays start at refPnt, run through a point one-third or two-thirds along a
            // loop edge, and are extended 1000 m beyond that point, which reaches past any loop
            // that the bounding-box check let through. startI chooses the first candidate tried,
            // so callers can try a different ray for the same loop.
            txtStream.WriteLine("    var dist = 1e3 m;                                                                    ");
            txtStream.WriteLine("    var otPntsFromLoop = GetOneThirdSpacedPntsFromPntsLoop(pointsLoop);                  ");
            // Candidates are tried in order from startI, and the first ray that passes no vertex
            // is returned.
            txtStream.WriteLine("    for(I = startI; I < otPntsFromLoop.Length; I++)                                      ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        var tempPc = new Array(refPnt, otPntsFromLoop[I]);                               ");
            txtStream.WriteLine("        var extendedPc = GetExtendedPntsCouple(tempPc, dist);                            ");
            txtStream.WriteLine("        anyPntOnPntCouple = false;                                                       ");
            txtStream.WriteLine("        for(J = 0; J < pointsLoop.Length; J++)                                           ");
            txtStream.WriteLine("        {                                                                                ");
            // The check uses the short couple tempPc as an infinite line, so a vertex anywhere
            // along that direction rules the candidate out, even one behind refPnt.
            txtStream.WriteLine("            if(IsPointOnPointCouple(pointsLoop[J], tempPc))                              ");
            txtStream.WriteLine("            {                                                                            ");
            txtStream.WriteLine("                anyPntOnPntCouple = true;                                                ");
            txtStream.WriteLine("                break;                                                                   ");
            txtStream.WriteLine("            }                                                                            ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("        if(!anyPntOnPntCouple)                                                           ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            return extendedPc;                                                           ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    return new Array();                                                                  ");
            txtStream.WriteLine("}                                                                                        ");
            // Two sample points per edge, so a loop of n points gives 2n candidates, ordered edge
            // by edge.
            txtStream.WriteLine("function GetOneThirdSpacedPntsFromPntsLoop(pointsLoop)                                   ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var otPnts = new Array();                                                            ");
            txtStream.WriteLine("       pntCouplesFromLoop = GetPointsCouplesFromPointsLoop(pointsLoop);                  ");
            txtStream.WriteLine("    for( I = 0; I < pntCouplesFromLoop.Length; I++)                                      ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        otPntsFromOneCouple = GetOneThirdSpacedPntsFromPntsCouple(pntCouplesFromLoop[I]);");
            txtStream.WriteLine("        for(J = 0; J < otPntsFromOneCouple.Length; J++)                                  ");
            txtStream.WriteLine("        {                                                                                ");
            txtStream.WriteLine("            otPnts.Add(otPntsFromOneCouple[J]);                                          ");
            txtStream.WriteLine("        }                                                                                ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    return otPnts;                                                                       ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function GetOneThirdSpacedPntsFromPntsCouple(refPntCouple)                               ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var oneThridPnts = new Array();                                                      ");
            // D takes the values 1 and 2, giving points at one-third and two-thirds of the edge.
            // The ends are skipped, so no candidate sits on a vertex. Example: edge (0,0,0) to
            // (3,0,0) yields (1,0,0) and (2,0,0).
            txtStream.WriteLine("    for(D = 1.0; D < 3.0; D ++)                                                          ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        pnt0 = refPntCouple[0];                                                          ");
            txtStream.WriteLine("        pnt1 = refPntCouple[1];                                                          ");
            txtStream.WriteLine("        newX = pnt0.X + (pnt1.X - pnt0.X) * D / 3.0;                                     ");
            txtStream.WriteLine("        newY = pnt0.Y + (pnt1.Y - pnt0.Y) * D / 3.0;                                     ");
            txtStream.WriteLine("        newZ = pnt0.Z + (pnt1.Z - pnt0.Z) * D / 3.0;                                     ");
            txtStream.WriteLine("                                                                                         ");
            txtStream.WriteLine("       newPnt = Point(newX, newY, newZ);                                                 ");
            txtStream.WriteLine("       oneThridPnts.Add(newPnt);                                                         ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    return oneThridPnts;                                                                 ");
            txtStream.WriteLine("}                                                                                        ");
            // Pairs each point with the next, and the last with the first, closing the loop:
            // points A, B, C give AB, BC, CA. A loop that repeats its first point at the end
            // therefore gets one zero-length edge.
            txtStream.WriteLine("function GetPointsCouplesFromPointsLoop(pointsLoop)                                      ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var pntCouples = new Array();                                                        ");
            txtStream.WriteLine("    for( I = 0; I < pointsLoop.Length; I++)                                              ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        J = I + 1;                                                                       ");
            txtStream.WriteLine("        if( J == pointsLoop.Length) J = 0;                                               ");
            txtStream.WriteLine("        pc = new Array(pointsLoop[I], pointsLoop[J]);                                    ");
            txtStream.WriteLine("        pntCouples.Add(pc);                                                              ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    return pntCouples;                                                                   ");
            txtStream.WriteLine("}                                                                                        ");
            // Returns [start, far point], where the far point is the second point moved another
            // dist along the start-to-second direction. Example: (0,0,0) and (1,0,0) with dist
            // 1000 m give (1001,0,0). Points closer than 1e-6 m give an empty array.
            txtStream.WriteLine("function GetExtendedPntsCouple(pntCouple, dist)                                          ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var pc = new Array(pntCouple[0]);                                                    ");
            txtStream.WriteLine("    pntV = pntCouple[1] - pntCouple[0];                                                  ");
            txtStream.WriteLine("    if(pntV.Length < 1e-6 m)                                                             ");
            txtStream.WriteLine("        return new Array();                                                              ");
            txtStream.WriteLine("    else                                                                                 ");
            txtStream.WriteLine("    {                                                                                    ");
            // Scaling the direction by dist over its own length makes the added vector exactly
            // dist long.
            txtStream.WriteLine("        newV = pntV * (dist / pntV.Length);                                              ");
            txtStream.WriteLine("        newP = GetPntByRefPntAndVector(pntCouple[1], newV);                              ");
            txtStream.WriteLine("        pc.Add(newP);                                                                    ");
            txtStream.WriteLine("        return pc;                                                                       ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function GetPntByRefPntAndVector(refPnt, refV)                                           ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    return Point(refPnt.X + refV.X, refPnt.Y + refV.Y, refPnt.Z + refV.Z);               ");
            txtStream.WriteLine("}                                                                                        ");
            // Axis-aligned box of all points, seeded with ±1e99 m so the first point sets every
            // bound. An empty list returns an inverted box, in which IsPointInBounding finds no
            // point.
            txtStream.WriteLine("function GetBoundingFromPoints(refBoundingPoints)                                        ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("    var maxX = -1e99 m;                                                                  ");
            txtStream.WriteLine("    var minX = 1e99 m;                                                                   ");
            txtStream.WriteLine("    var maxY = -1e99 m;                                                                  ");
            txtStream.WriteLine("    var minY = 1e99 m;                                                                   ");
            txtStream.WriteLine("    var maxZ = -1e99 m;                                                                  ");
            txtStream.WriteLine("    var minZ = 1e99 m;                                                                   ");
            txtStream.WriteLine("    for(var rp in refBoundingPoints)                                                     ");
            txtStream.WriteLine("    {                                                                                    ");
            txtStream.WriteLine("        if(rp.X > maxX) maxX = rp.X;                                                     ");
            txtStream.WriteLine("        if(rp.Y > maxY) maxY = rp.Y;                                                     ");
            txtStream.WriteLine("        if(rp.Z > maxZ) maxZ = rp.Z;                                                     ");
            txtStream.WriteLine("        if(rp.X < minX) minX = rp.X;                                                     ");
            txtStream.WriteLine("        if(rp.Y < minY) minY = rp.Y;                                                     ");
            txtStream.WriteLine("        if(rp.Z < minZ) minZ = rp.Z;                                                     ");
            txtStream.WriteLine("    }                                                                                    ");
            txtStream.WriteLine("    return Box3d(Point(minX, minY, minZ), Point(maxX, maxY, maxZ));                      ");
            txtStream.WriteLine("}                                                                                        ");
        }

        /// <summary>
        /// Writes CleanGuideGeometry, which deletes every point and then every guide curve whose
        /// name does not start with the kept-curve prefix.
        /// </summary>
        internal void InjectFunction_CleanGuideGeometry(StreamWriter txtStream)
        {
            txtStream.WriteLine("function CleanGuideGeometry()                                                            ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("      CleanPoints();                                                                     ");
            txtStream.WriteLine("      CleanCurves();                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function CleanPoints()                                                                   ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                          ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("      if (obj.supportsType(typePoint))                                                   ");
            txtStream.WriteLine("      {                                                                                  ");
            txtStream.WriteLine("           Delete(obj);                                                                  ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function CleanCurves()                                                                   ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                          ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("      if (obj.supportsType(typeGuideCurve))                                              ");
            txtStream.WriteLine("      {                                                                                  ");
            // The prefix test is at the start of the name: curves beginning with
            // KeptCurveNamePrefix survive, and every other guide curve is deleted.
            txtStream.WriteLine("         if(obj.Name.IndexOf('"+FeaConstants.KeptCurveNamePrefix+"') != 0)           ");
            txtStream.WriteLine("         {Delete(obj);}                                                                  ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
        }

        /// <summary>
        /// Writes the stiffener search, snapping and splitting functions. GetStiffenersByNamePrefix
        /// returns straight or curved beams whose name starts with a prefix; with the toolkit it
        /// calls GetBeamsByNamePrefix, and otherwise it scans the model, optionally through a
        /// cache. SnapStiffenerEndToAnotherStiffener moves one stiffener's nearer end onto the
        /// point where a plane cuts a reference stiffener. SplitStiffenerByPlane divides a
        /// stiffener and names the pieces by their nearness to a point.
        /// </summary>
        internal void InjectFunction_SnapStiffenerFunctions(StreamWriter txtStream, bool genieJsToolKitAvaiilable)
        {

            txtStream.WriteLine("// Global array to store stiffener searchings");
            // The cache is a flat array of pairs: a prefix string, then the result array found for
            // it. It lives for the whole script run, so a cached result reflects the model as it
            // was when that prefix was first searched.
            txtStream.WriteLine("var StiffenerArrayByNamePrefixs = new Array();                                           ");
            txtStream.WriteLine("function GetStiffenersByNamePrefix(namePrefix, useCache)                                 ");
            txtStream.WriteLine("{                                                                                        ");
            if (genieJsToolKitAvaiilable)
            {
                // The toolkit path ignores useCache and always calls GetBeamsByNamePrefix.
                txtStream.WriteLine("   return GetBeamsByNamePrefix(namePrefix);                                          ");
            }
            else
            {
                txtStream.WriteLine("   var result = new Array();                                                         ");
                txtStream.WriteLine("   var sourceArray = new Array();                                                    ");
                txtStream.WriteLine("   var searchExistsInCache = false;                                                  ");
                txtStream.WriteLine("   if(useCache)                                                                      ");
                txtStream.WriteLine("   {                                                                                 ");
                txtStream.WriteLine("       for(i = 0; i < StiffenerArrayByNamePrefixs.Length; i = i + 2)                 ");
                txtStream.WriteLine("       {                                                                             ");
                txtStream.WriteLine("           if(StiffenerArrayByNamePrefixs[i] == namePrefix)                          ");
                txtStream.WriteLine("           {                                                                         ");
                // The inner var names the same function-scoped variable as the one above, so
                // setting it here does record the cache hit.
                txtStream.WriteLine("                var searchExistsInCache = true;                                      ");
                txtStream.WriteLine("                sourceArray = StiffenerArrayByNamePrefixs[i + 1];                    ");
                txtStream.WriteLine("           }                                                                         ");
                txtStream.WriteLine("       }                                                                             ");
                txtStream.WriteLine("   }                                                                                 ");
                // On a hit, the cached result is filtered again instead of all model objects; on a
                // miss, the whole model is scanned.
                txtStream.WriteLine("   if(!searchExistsInCache) sourceArray = ModelObjects;                              ");
                txtStream.WriteLine("   for(var obj in sourceArray)                                                       ");
                txtStream.WriteLine("   {                                                                                 ");
                // Straight and curved beams qualify. The name must start with namePrefix, so 'L1'
                // also matches 'L10'.
                txtStream.WriteLine("      if ((obj.supportsType(typeStraightBeam) || obj.supportsType(typeCurvedBeam)) && obj.name.indexOf(namePrefix) == 0) ");
                txtStream.WriteLine("      {                                                                              ");
                txtStream.WriteLine("          result.add(obj);                                                           ");
                txtStream.WriteLine("      }                                                                              ");
                txtStream.WriteLine("   }                                                                                 ");
                // Only a fresh search with useCache set is stored, so each prefix enters the cache
                // once.
                txtStream.WriteLine("   if(useCache && !searchExistsInCache)                                              ");
                txtStream.WriteLine("   {                                                                                 ");
                txtStream.WriteLine("       StiffenerArrayByNamePrefixs.push(namePrefix);                                 ");
                txtStream.WriteLine("       StiffenerArrayByNamePrefixs.push(result);                                     ");
                txtStream.WriteLine("   }                                                                                 ");
                txtStream.WriteLine("   return result;                                                                    ");
            }
            txtStream.WriteLine("}                                                                                        ");
            // Returns the first intersection point any stiffener yields with the plane. Stiffeners
            // the plane misses throw and are skipped, and null means none intersected.
            txtStream.WriteLine("function GetStiffenerPlaneIntersection(stiffenerArray, refPlane)                         ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   for(var stiff in stiffenerArray)                                                      ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("      try {return stiff.intersect(refPlane);}                                            ");
            txtStream.WriteLine("      catch(ex) {continue;}                                                              ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("   return null;                                                                          ");
            txtStream.WriteLine("}                                                                                        ");
            txtStream.WriteLine("function SnapStiffenerEndToAnotherStiffener(stiffenerToBeExtended, refStiffenerNamePrefix, refPlane) ");
            txtStream.WriteLine("{                                                                                        ");
            // Reference stiffeners are looked up with the cache enabled, so repeated snaps against
            // the same prefix reuse the first search.
            txtStream.WriteLine("   var refStiffenerArray = GetStiffenersByNamePrefix(refStiffenerNamePrefix, true);");
            txtStream.WriteLine("   var targetPnt = GetStiffenerPlaneIntersection(refStiffenerArray, refPlane);           ");
            txtStream.WriteLine("   if(targetPnt != null)                                                                 ");
            txtStream.WriteLine("   {                                                                                     ");
            // The end nearer targetPnt is moved onto it. If End2 is farther than End1, End1 moves
            // by the vector from End1 to targetPnt; otherwise End2 does. Example: End1 at 1 m^2
            // and End2 at 16 m^2 from the target, so End1 is moved.
            txtStream.WriteLine("      if(TwoPointsDistanceSquare(targetPnt, stiffenerToBeExtended.End2) > TwoPointsDistanceSquare(targetPnt, stiffenerToBeExtended.End1)) ");
            txtStream.WriteLine("      {                                                                                  ");
            txtStream.WriteLine("          tmpVector = Vector3d(stiffenerToBeExtended.End1, targetPnt);                   ");
            txtStream.WriteLine("          stiffenerToBeExtended.moveEnd(1, tmpVector);                                   ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("      else                                                                               ");
            txtStream.WriteLine("      {                                                                                  ");
            txtStream.WriteLine("          tmpVector = Vector3d(stiffenerToBeExtended.End2, targetPnt);                   ");
            txtStream.WriteLine("          stiffenerToBeExtended.moveEnd(2, tmpVector);                                   ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
            // Splits only when both ends are more than 0.01 m from the plane. A stiffener with an
            // end on the plane is renamed newName1 whole, and an empty array is returned.
            // Otherwise the piece with an end nearer refPnt becomes newName1, the other becomes
            // newName2, and both are returned.
            txtStream.WriteLine("function SplitStiffenerByPlane(stiffenerToBeSplit, refPlane, refPnt, newName1, newName2) ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   var result = new Array();                                                             ");
            txtStream.WriteLine("   if(refPlane.distance(stiffenerToBeSplit.End1) > 0.01m && refPlane.distance(stiffenerToBeSplit.End2) > 0.01m) ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("       Rename(stiffenerToBeSplit, newName1 +'_temp');                                    ");
            txtStream.WriteLine("       newStiffener = stiffenerToBeSplit.Divide(refPlane);                               ");
            txtStream.WriteLine("       if(GetStiffenerClosestToPoint(stiffenerToBeSplit, newStiffener, refPnt) == stiffenerToBeSplit) ");
            txtStream.WriteLine("       {                                                                                 ");
            txtStream.WriteLine("           Rename(stiffenerToBeSplit, newName1);                                         ");
            txtStream.WriteLine("           Rename(newStiffener, newName2);                                               ");
            txtStream.WriteLine("       }                                                                                 ");
            txtStream.WriteLine("       else                                                                              ");
            txtStream.WriteLine("       {                                                                                 ");
            txtStream.WriteLine("           Rename(newStiffener, newName1);                                               ");
            txtStream.WriteLine("           Rename(stiffenerToBeSplit, newName2);                                         ");
            txtStream.WriteLine("       }                                                                                 ");
            txtStream.WriteLine("       result.Add(stiffenerToBeSplit);                                                   ");
            txtStream.WriteLine("       result.Add(newStiffener);                                                         ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("   else{Rename(stiffenerToBeSplit, newName1);}                                           ");
            txtStream.WriteLine("   return result;                                                                        ");
            txtStream.WriteLine("}                                                                                        ");
            // Compares each stiffener's nearer end with refPnt. When the distances are equal,
            // stiffenerB is returned.
            txtStream.WriteLine("function GetStiffenerClosestToPoint(stiffenerA, stiffenerB, refPnt)                      ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   dist_A_end1 = TwoPointsDistanceSquare(stiffenerA.End1, refPnt);                       ");
            txtStream.WriteLine("   dist_A_end2 = TwoPointsDistanceSquare(stiffenerA.End2, refPnt);                       ");
            txtStream.WriteLine("   dist_B_end1 = TwoPointsDistanceSquare(stiffenerB.End1, refPnt);                       ");
            txtStream.WriteLine("   dist_B_end2 = TwoPointsDistanceSquare(stiffenerB.End2, refPnt);                       ");
            txtStream.WriteLine("   dist_minA = math.min(dist_A_end1, dist_A_end2);                                       ");
            txtStream.WriteLine("   dist_minB = math.min(dist_B_end1, dist_B_end2);                                       ");
            txtStream.WriteLine("   if(dist_minA < dist_minB) {return stiffenerA;}                                        ");
            txtStream.WriteLine("   else {return stiffenerB;}                                                             ");
            txtStream.WriteLine("}                                                                                        ");
        }

        /// <summary>
        /// Writes AddStiffenerToSetByNamePrefix, which adds every stiffener whose name starts with
        /// the prefix to setObj, always through a fresh search without the cache.
        /// </summary>
        internal void InjectFunction_AddStiffenerToSetByNamePrefix(StreamWriter txtStream)
        {
            txtStream.WriteLine("function AddStiffenerToSetByNamePrefix(stiffenerNamePrefix, setObj)                      ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   var stiffArray = GetStiffenersByNamePrefix(stiffenerNamePrefix, false);               ");
            txtStream.WriteLine("   for(var st in stiffArray)                                                             ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("      setObj.add(st);                                                                    ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
        }

        /// <summary>
        /// Writes AddStiffenerToSet, which reads addToSetsArray as pairs [set, name prefix] and
        /// adds every stiffener with that prefix to the set. The extra i = i + 1 in the body,
        /// together with the loop's i++, moves two items per pass.
        /// </summary>
        internal void InjectFunction_AddStiffenerToSet(StreamWriter txtStream)
        {
            txtStream.WriteLine("function AddStiffenerToSet(addToSetsArray)                                               ");
            txtStream.WriteLine("{                                                                                        ");
            txtStream.WriteLine("   for(i = 0; i < addToSetsArray.Length; i++)                                            ");
            txtStream.WriteLine("   {                                                                                     ");
            txtStream.WriteLine("      var setT = addToSetsArray[i];                                                      ");
            txtStream.WriteLine("      var objT = addToSetsArray[i+1];                                                    ");
            txtStream.WriteLine("      i = i + 1;                                                                         ");
            txtStream.WriteLine("      var targetSts = GetStiffenersByNamePrefix(objT, false);                            ");
            txtStream.WriteLine("      for(j = 0; j < targetSts.Length; j++)                                              ");
            txtStream.WriteLine("      {                                                                                  ");
            txtStream.WriteLine("         setT.Add(targetSts[j]);                                                         ");
            txtStream.WriteLine("      }                                                                                  ");
            txtStream.WriteLine("   }                                                                                     ");
            txtStream.WriteLine("}                                                                                        ");
        }

        /// <summary>
        /// Writes TrimHullSideBeam, DivideSideBeam and TrimVerticalStiffenerByDeck. limitObj is
        /// either a number, used as a Y or Z limit depending on trimByY, or a string keyword naming
        /// plates to cut against. keepUpperEnd chooses which side survives. The surviving piece is
        /// returned after a cut, and null when the beam was kept or deleted whole.
        /// </summary>
        internal void InjectFunction_TrimHullSideBeam(StreamWriter txtStream)
        {
            txtStream.WriteLine("function TrimHullSideBeam(targetBeam, limitObj, trimByY, tLocalCoorSystem, keepUpperEnd)   ");
            txtStream.WriteLine("{                                                                                          ");
            // A null beam returns null without touching the model.
            txtStream.WriteLine("    if(targetBeam == null)                                                                 ");
            txtStream.WriteLine("        return null;                                                                       ");
            txtStream.WriteLine("    var targetPnt = targetBeam.End1;                                                       ");
            // targetPnt is the lower end when keepUpperEnd is true and the upper end otherwise.
            // With keepUpperEnd true and End1 higher, the comparison is true == true, so End2 is
            // used. It is only read in the plate branch, to find the plate whose XY box contains
            // it.
            txtStream.WriteLine("    if(targetBeam.End1.z > targetBeam.End2.z == keepUpperEnd)                              ");
            txtStream.WriteLine("        targetPnt = targetBeam.End2;                                                       ");
            txtStream.WriteLine("    if(typeof(limitObj) != 'string')                                                       ");
            txtStream.WriteLine("    {                                                                                      ");
            txtStream.WriteLine("        if(trimByY)                                                                        ");
            txtStream.WriteLine("        {                                                                                  ");
            // When the two ends fall on different sides of the limit in absolute Y, the beam is
            // divided by the plane y = limitObj. Otherwise it lies wholly on one side, and it is
            // deleted when that side does not match keepUpperEnd; keepUpperEnd true keeps beams
            // beyond the limit.
            txtStream.WriteLine("            if((math.abs(targetBeam.End1.Y) > math.abs(limitObj)) != math.abs((targetBeam.End2.Y) > math.abs(limitObj))) ");
            txtStream.WriteLine("            {                                                                              ");
            txtStream.WriteLine("               return DivideSideBeam(targetBeam, YPlane3d(limitObj), tLocalCoorSystem, keepUpperEnd);            ");
            txtStream.WriteLine("            }                                                                              ");
            txtStream.WriteLine("            else if((math.abs(targetBeam.End1.Y) > math.abs(limitObj)) != keepUpperEnd)    ");
            txtStream.WriteLine("                delete(targetBeam);                                                        ");
            txtStream.WriteLine("            return null;                                                                   ");
            txtStream.WriteLine("        }                                                                                  ");
            txtStream.WriteLine("        else                                                                               ");
            txtStream.WriteLine("        {                                                                                  ");
            // Same test against z = limitObj, using absolute Z.
            txtStream.WriteLine("            if((math.abs(targetBeam.End1.Z) > math.abs(limitObj)) != math.abs((targetBeam.End2.Z) > math.abs(limitObj))) ");
            txtStream.WriteLine("            {                                                                              ");
            txtStream.WriteLine("               return DivideSideBeam(targetBeam, ZPlane3d(limitObj), tLocalCoorSystem, keepUpperEnd);            ");
            txtStream.WriteLine("            }                                                                              ");
            txtStream.WriteLine("            else if((math.abs(targetBeam.End1.Z) > math.abs(limitObj)) != keepUpperEnd)    ");
            txtStream.WriteLine("                delete(targetBeam);                                                        ");
            txtStream.WriteLine("            return null;                                                                   ");
            txtStream.WriteLine("        }                                                                                  ");
            txtStream.WriteLine("    }                                                                                      ");
            txtStream.WriteLine("    else                                                                                   ");
            txtStream.WriteLine("    {                                                                                      ");
            // With a string limitObj, the first plate from GetPlateByNameKeyword whose XY box,
            // widened by 1e-6 m and ignoring z, contains targetPnt is used to divide the beam.
            txtStream.WriteLine("        var plateCandis = GetPlateByNameKeyword(limitObj);                                 ");
            txtStream.WriteLine("        for(var pc in plateCandis)                                                         ");
            txtStream.WriteLine("        {                                                                                  ");
            txtStream.WriteLine("            if(IsPointInBounding_XY(pc.Bounding, targetPnt, 1e-6m))                        ");
            txtStream.WriteLine("            {                                                                              ");
            txtStream.WriteLine("                return DivideSideBeam(targetBeam, pc, tLocalCoorSystem, keepUpperEnd);     ");
            txtStream.WriteLine("            }                                                                              ");
            txtStream.WriteLine("        }                                                                                  ");
            txtStream.WriteLine("    }                                                                                      ");
            txtStream.WriteLine("}                                                                                          ");
            // DivideSideBeam cuts targetBeam with limitObj and then decides which piece survives.
            // The larger of the new piece's z and y extents decides the axis. Along that axis, the
            // sum of the new piece's end coordinates, twice its midpoint, is compared with the
            // same sum for the remaining beam.
            txtStream.WriteLine("function DivideSideBeam(targetBeam, limitObj, tLocalCoorSystem, keepUpperEnd)              ");
            txtStream.WriteLine("{                                                                                          ");
            // divide returns the new piece, and targetBeam remains as the other piece.
            txtStream.WriteLine("    tmpSideBm = targetBeam.divide(limitObj);                                               ");
            txtStream.WriteLine("    var extent_z = math.abs(tmpSideBm.End1.z - tmpSideBm.End2.z);\t                        ");
            txtStream.WriteLine("    var extent_y = math.abs(tmpSideBm.End1.y - tmpSideBm.End2.y);\t                        ");
            txtStream.WriteLine("    var tmpPos = 0.0;                                                                      ");
            txtStream.WriteLine("    var oriPos = 0.0;                                                                      ");
            txtStream.WriteLine("    var resetLs = false;                                                                   ");
            // Equal z and y extents count as y, which also switches on the fixed local system
            // below.
            txtStream.WriteLine("    if(extent_z > extent_y)                                                                ");
            txtStream.WriteLine("    {                                                                                      ");
            txtStream.WriteLine("    \ttmpPos = tmpSideBm.End1.z + tmpSideBm.End2.z;                                       ");
            txtStream.WriteLine("    \toriPos = targetBeam.End1.z + targetBeam.End2.z;                                     ");
            txtStream.WriteLine("    }                                                                                      ");
            txtStream.WriteLine("    else                                                                                   ");
            txtStream.WriteLine("    {                                                                                      ");
            txtStream.WriteLine("    \ttmpPos = tmpSideBm.End1.y + tmpSideBm.End2.y;                                       ");
            txtStream.WriteLine("    \toriPos = targetBeam.End1.y + targetBeam.End2.y;                                     ");
            txtStream.WriteLine("    \tresetLs = true;                                                                     ");
            txtStream.WriteLine("    }                                                                                      ");
            // If the new piece lies farther from zero than the rest and keepUpperEnd is true, or
            // nearer and it is false, the new piece replaces targetBeam under its name; otherwise
            // the new piece is deleted. Example along z: new piece at z = 8 and 10 (sum 18)
            // against the rest at 2 and 8 (sum 10). Since 18 > 10, keepUpperEnd true keeps the new
            // upper piece.
            txtStream.WriteLine("    if(math.abs(tmpPos) > math.abs(oriPos) == keepUpperEnd)                                ");
            txtStream.WriteLine("    {                                                                                      ");
            // targetBeam is deleted before the new piece takes its name, so the name is free.
            txtStream.WriteLine("        tmpName = targetBeam.Name;                                                         ");
            txtStream.WriteLine("        delete(targetBeam);                                                                ");
            txtStream.WriteLine("        rename(tmpSideBm, tmpName);                                                        ");
            // Pieces running mostly in y get a fixed local system with x along +Y and z along -Z;
            // pieces running mostly in z take the caller's tLocalCoorSystem.
            txtStream.WriteLine("      \t if(resetLs) {tmpSideBm.LocalSystem = LocalSystem(Vector3d(0m,1 m,0 m),Vector3d(0 m, 0 m, -1 m));} ");
            txtStream.WriteLine("    \t else {tmpSideBm.LocalSystem = tLocalCoorSystem;}                                   ");
            txtStream.WriteLine("        return tmpSideBm;                                                                  ");
            txtStream.WriteLine("    }                                                                                      ");
            txtStream.WriteLine("    else                                                                                   ");
            txtStream.WriteLine("    {                                                                                      ");
            txtStream.WriteLine("        delete(tmpSideBm);                                                                 ");
            txtStream.WriteLine("    \t if(resetLs) {targetBeam.LocalSystem = LocalSystem(Vector3d(0m,1 m,0 m),Vector3d(0 m, 0 m, -1 m));} ");
            txtStream.WriteLine("    \t else {targetBeam.LocalSystem = tLocalCoorSystem;}                                  ");
            txtStream.WriteLine("        return targetBeam;                                                                 ");
            txtStream.WriteLine("    }                                                                                      ");
            txtStream.WriteLine("}                                                                                          ");
            // Writes TrimVerticalStiffenerByDeck. Every stiffener whose name starts with tBeamName
            // is cut by targetPlate, keeping the lower piece with its current local system.
            // Stiffeners the plate does not cut throw, and they are skipped without any message.
            txtStream.WriteLine("function TrimVerticalStiffenerByDeck(tBeamName, targetPlate)                     ");
            txtStream.WriteLine("{                                                                                ");
            txtStream.WriteLine("    targetBeams = GetStiffenersByNamePrefix(tBeamName, false);                   ");
            txtStream.WriteLine("    for(var tb in targetBeams)                                                   ");
            txtStream.WriteLine("    {                                                                            ");
            txtStream.WriteLine("        try{                                                                     ");
            txtStream.WriteLine("          DivideSideBeam(tb, targetPlate, tb.LocalSystem, false);}               ");
            txtStream.WriteLine("        catch(ex){}                                                              ");
            txtStream.WriteLine("    }                                                                            ");
            txtStream.WriteLine("}                                                                                ");
        }

        /// <summary>
        /// Writes CreateLocalModelBoundaryCondition. For each plate or shell, it takes the six
        /// faces of the box minX to maxZ and finds the plate's edges on each face with
        /// GetPlateEdgesByPlane. It turns each such edge into a support curve with every component
        /// Prescribed. Names use SupportCurveNamePrefix and GlobalSupportCurveSN.
        /// </summary>
        internal void InjectFunction_CreateLocalModelBoundaryCondition(StreamWriter txtStream)
        {
            txtStream.WriteLine("function CreateLocalModelBoundaryCondition(minX, minY, minZ, maxX, maxY, maxZ)        ");
            txtStream.WriteLine("{                                                                                     ");
            // typeArray and valueArray run in parallel: indices 0 to 2 are the minimum X, Y and Z
            // faces, and 3 to 5 the maximum ones.
            txtStream.WriteLine("   var typeArray = new Array('x', 'y', 'z', 'x', 'y', 'z');                           ");
            txtStream.WriteLine("   for(var obj in ModelObjects)                                                       ");
            txtStream.WriteLine("   {                                                                                  ");
            txtStream.WriteLine("      if (obj.supportsType(typeFlatPlate) || obj.supportsType(typeCurvedShell))       ");
            txtStream.WriteLine("      {                                                                               ");
            txtStream.WriteLine("         var valueArray = new Array();                                                ");
            //--- LengthEqual function is implemented to wrap math.abs(a - b) < 1e-6 as a - b cause "unable to multipy m^2" error
            txtStream.WriteLine("         var objCenter = obj.Bounding.Center;                                         ");
            // When the plate's bounding centre equals a face value within 1e-5 m, that face gets
            // ±1e6 m instead. GetPlateEdgesByPlane then rejects it by bounding box, and no support
            // is made on that face. Example: a plate centred at x = minX gets -1e6 m in slot 0,
            // while its edges on the y and z faces are still supported.
            txtStream.WriteLine("         if(LengthEqual(objCenter.X, minX)) valueArray.Push(-1e6 m);                  ");
            txtStream.WriteLine("         else valueArray.Push(minX);                                                  ");
            txtStream.WriteLine("         if(LengthEqual(objCenter.Y, minY)) valueArray.Push(-1e6 m);                  ");
            txtStream.WriteLine("         else valueArray.Push(minY);                                                  ");
            txtStream.WriteLine("         if(LengthEqual(objCenter.Z, minZ)) valueArray.Push(-1e6 m);                  ");
            txtStream.WriteLine("         else valueArray.Push(minZ);                                                  ");
            txtStream.WriteLine("         if(LengthEqual(objCenter.X, maxX)) valueArray.Push(1e6 m);                   ");
            txtStream.WriteLine("         else valueArray.Push(maxX);                                                  ");
            txtStream.WriteLine("         if(LengthEqual(objCenter.Y, maxY)) valueArray.Push(1e6 m);                   ");
            txtStream.WriteLine("         else valueArray.Push(maxY);                                                  ");
            txtStream.WriteLine("         if(LengthEqual(objCenter.Z, maxZ)) valueArray.Push(1e6 m);                   ");
            txtStream.WriteLine("         else valueArray.Push(maxZ);\t\t\t                                       ");
            // All six faces are tried, and a face that yields no edges is skipped.
            txtStream.WriteLine("         for(var ii = 0; ii < 6; ii = ii + 1)                                         ");
            txtStream.WriteLine("         {                                                                            ");
            txtStream.WriteLine("             var curves = GetPlateEdgesByPlane(obj, typeArray[ii], valueArray[ii]);   ");
            txtStream.WriteLine("             if(curves.length == 0) continue;                                         ");
            txtStream.WriteLine("             for(var cur in curves)                                                   ");
            txtStream.WriteLine("             {                                                                        ");
            txtStream.WriteLine("                  tempSC = SupportCurve(cur);                                         ");
            txtStream.WriteLine("                  tempSC.localSystemRule = ConstantLocalSystem(LocalSystem(Vector3d(1 m,0 m,0 m), Vector3d(0 m,0 m,1 m)));");
            // All six arguments are Prescribed, unlike CreateSupportCurveByPlateX, whose stiffness
            // list comes from the caller.
            txtStream.WriteLine("                  tempSC.boundary = BoundaryStiffnessPerLength(Prescribed, Prescribed, Prescribed, Prescribed, Prescribed, Prescribed);");
            txtStream.WriteLine("                  Rename(tempSC, SupportCurveNamePrefix + GlobalSupportCurveSN);      ");
            txtStream.WriteLine("                  GlobalSupportCurveSN = GlobalSupportCurveSN + 1;                    ");
            // Each edge curve is deleted after its support curve has been made.
            txtStream.WriteLine("                  Delete(cur);                                                        ");
            txtStream.WriteLine("              }                                                                       ");
            txtStream.WriteLine("           }                                                                          ");
            txtStream.WriteLine("        }                                                                             ");
            txtStream.WriteLine("    }                                                                                 ");
            txtStream.WriteLine("}                                                                                     ");
        }

        /// <summary>
        /// Writes the text built by GetGenieFunctions_SplitExtendedFace with one WriteLine; the
        /// text already contains its own line breaks.
        /// </summary>
        internal void InjectFunction_SplitExtendedFace(StreamWriter txtStream, bool isGenieJsToolkitAvaliable)
        {
            txtStream.WriteLine(GetGenieFunctions_SplitExtendedFace(isGenieJsToolkitAvaliable));
        }

        /// <summary>
        /// Returns the definition of SplitExtendedFaceByPlateSide. It gives the plate dummy
        /// properties, heals it against Hull or Hull_mirrored when it has a single part, and
        /// explodes it into Pl90001, Pl90002 and so on. Every piece that intersects the hull's
        /// front face is deleted, and the rest are joined back into one plate under the plate's
        /// earlier name.
        /// </summary>
        public string GetGenieFunctions_SplitExtendedFace_ByPlateSide()
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append("function SplitExtendedFaceByPlateSide(targetPlate , refPnt)                          \n");
            strBuilder.Append("{                                                                                    \n");
            strBuilder.Append("  try{                                                                               \n");
            // DummyMat_NS and DummyTh_10 are written here as literal identifiers rather than taken
            // from FeaConstants, so they must exist in the script under exactly those names.
            strBuilder.Append("      targetPlate.material = DummyMat_NS;                                            \n");
            strBuilder.Append("      targetPlate.thickness = DummyTh_10;                                            \n");
            strBuilder.Append("      tempName = targetPlate.name;                                                   \n");
            strBuilder.Append("      if(targetPlate.primitivePartCount == 1)                                        \n");
            strBuilder.Append("      {                                                                              \n");
            // The sign of the centroid's Y picks the hull half: positive Y heals against Hull,
            // zero or negative against Hull_mirrored.
            strBuilder.Append("     \t  if(targetPlate.Centroid.Y > 0 mm) {HealStructure(Hull);}                  \n");
            strBuilder.Append("     \t  else {HealStructure(Hull_mirrored);}                                      \n");
            strBuilder.Append("      }                                                                              \n");
            // The part count is read before exploding, because the loop needs it to fetch each
            // exploded piece by its indexed name 'Pl' + (90000 + i).
            strBuilder.Append("      var tempPCount = targetPlate.primitivePartCount;                               \n");
            strBuilder.Append("      targetPlate.explode(IndexedNameMask(90001));                                   \n");
            strBuilder.Append("      var innerPlateFound = 0;                                                       \n");
            strBuilder.Append("      var firstPiece;                                                                \n");
            strBuilder.Append("      for(i = 1; i < tempPCount + 1; i++)                                            \n");
            strBuilder.Append("      {                                                                              \n");
            // GetPlatesByNamePrefix('Pl90001') returns plates whose name starts with that text,
            // and [0] takes the first of them.
            strBuilder.Append("     \t  var explodedPiece = GetPlatesByNamePrefix('Pl' + (90000 + i))[0];         \n");
            // Hull_mirrored is only tested when a plate of that name exists; otherwise only Hull's
            // front face is checked.
            strBuilder.Append("     \t  if((GetPlatesByNamePrefix('Hull_mirrored').length > 0 && Hull_mirrored.Front.Intersects(explodedPiece)) || Hull.Front.Intersects(explodedPiece))\n");
            strBuilder.Append("     \t\t  Delete(explodedPiece);                                                \n");
            strBuilder.Append("     \t  else                                                                      \n");
            strBuilder.Append("     \t  {                                                                         \n");
            // The first surviving piece takes the plate's earlier name. Later pieces are named
            // with '_pl' and a number and joined into it, e.g. 'P' and then 'P_pl1' joined into
            // 'P'.
            strBuilder.Append("     \t\t  if(innerPlateFound == 0)                                              \n");
            strBuilder.Append("     \t\t  {                                                                     \n");
            strBuilder.Append("     \t\t\t  Rename(explodedPiece, tempName);                                  \n");
            strBuilder.Append("     \t\t\t  firstPiece = explodedPiece;                                       \n");
            strBuilder.Append("     \t\t  }                                                                     \n");
            strBuilder.Append("     \t\t  else                                                                  \n");
            strBuilder.Append("     \t\t  {                                                                     \n");
            strBuilder.Append("     \t\t\t  Rename(explodedPiece, tempName + '_pl' + innerPlateFound);        \n");
            strBuilder.Append("     \t\t\t  firstPiece.join(explodedPiece);                                   \n");
            strBuilder.Append("     \t\t  }                                                                     \n");
            strBuilder.Append("     \t\t  innerPlateFound = innerPlateFound + 1;                                \n");
            strBuilder.Append("     \t  }                                                                         \n");
            strBuilder.Append("      }                                                                              \n");
            // On any error, the exploded pieces from Pl90001 onward are deleted, so none stay in
            // the model. tempPCount is readable here because var is function-scoped; if the error
            // came before it was set, the loop does not run.
            strBuilder.Append("  } catch (ex)                                                                       \n");
            strBuilder.Append("  {                                                                                  \n");
            strBuilder.Append("  \tfor(i = 1; i < tempPCount + 1; i++)                                             \n");
            strBuilder.Append("    {                                                                                \n");
            strBuilder.Append("     \t  var explodedPiece = GetPlatesByNamePrefix('Pl' + (90000 + i));            \n");
            strBuilder.Append("  \t      if(explodedPiece.length() > 0){ delete(explodedPiece[0]);}                \n");
            strBuilder.Append("    }                                                                                \n");
            strBuilder.Append("  }                                                                                  \n");
            strBuilder.Append("}                                                                                    \n");
                   
            return strBuilder.ToString();
        }


        /// <summary>
        /// Returns SplitExtendedFace with GetDistanceArray and
        /// GetDistanceSquaredFromPlateBoundCenterToPoint, preceded by SplitExtendedFaceByPlateSide
        /// when the toolkit is available. SplitExtendedFace explodes a plate into its primitive
        /// parts, keeps the part nearest refPnt under the plate's name, deletes the other parts and
        /// then deletes refPnt itself.
        /// </summary>
        public string GetGenieFunctions_SplitExtendedFace(bool isGenieJsToolkitAvaliable)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append("// Functions: IntersectGeniEPointGenerationFunctions                                                   \n");
            if(isGenieJsToolkitAvaliable)
            {
                // The by-side function is only emitted with the toolkit, which is also the only
                // case in which SplitExtendedFace calls it.
                strBuilder.Append(GetGenieFunctions_SplitExtendedFace_ByPlateSide());
            }
            strBuilder.Append("   function SplitExtendedFace(targetPlate, refPnt )                                                    \n");
            strBuilder.Append("   {                                                                                                   \n");
            // The bounding box is read before exploding, while targetPlate still exists as one
            // object.
            strBuilder.Append("      refBounding = targetPlate.Bounding;                                                              \n");
            strBuilder.Append("      targetPlate.material = DummyMat_NS;                                                              \n");
            strBuilder.Append("      targetPlate.thickness = DummyTh_10;                                                              \n");
            strBuilder.Append("      tempName = targetPlate.name;                                                                     \n");
            strBuilder.Append("      if(targetPlate.primitivePartCount == 1)                                                          \n");
            strBuilder.Append("      {                                                                                                \n");
            strBuilder.Append("          if(targetPlate.Centroid.Y > 0 mm) {HealStructure(Hull);}                                     \n");
            strBuilder.Append("          else {HealStructure(Hull_mirrored);}                                                         \n");
            strBuilder.Append("      }                                                                                                \n");
            strBuilder.Append("      var tempPCount = targetPlate.primitivePartCount;                                                 \n");
            if (isGenieJsToolkitAvaliable)
            {
                // With the toolkit, a plate of more than two parts whose x range overlaps the
                // hull's is handed to SplitExtendedFaceByPlateSide. A plate lying wholly before or
                // after the hull in x continues below.
                strBuilder.Append("      if(tempPCount > 2 && !(refBounding.Max.x <= Hull.Bounding.Min.x || refBounding.Min.x >= Hull.Bounding.Max.x))\n");
                strBuilder.Append("      {SplitExtendedFaceByPlateSide(targetPlate, refPnt); return;}                                 \n");
            }
            else
            {
                // Without the toolkit, Validate requires two or three parts, the most
                // GetDistanceArray handles.
                strBuilder.Append("      Validate(tempPCount > 1 && tempPCount < 4);                                                  \n"); 
            }
            // Exploding names the parts Pl90001 to Pl90003, which GetDistanceArray reads by those
            // names. That function also reads refPnt by name rather than as a parameter.
            strBuilder.Append("      targetPlate.explode(IndexedNameMask(90001));                                                     \n");
            // The tolerance is squared: 0.04 m^2 is 0.2 m of distance.
            strBuilder.Append("      tol = 0.04m*m;                                                                                   \n");
            // Bounding-box centres are tried first. If even the nearest part is more than 0.2 m
            // from refPnt, the search is repeated with centroids.
            strBuilder.Append("      distArray = GetDistanceArray(tempPCount, false);                                                 \n");
            strBuilder.Append("      if(distArray[3] > tol)                                                                           \n");
            strBuilder.Append("         distArray = GetDistanceArray(tempPCount, true);                                               \n");
            strBuilder.Append("                                                                                                       \n");
            // distArray is [d1, d2, d3, nearest distance, nearest part, other parts...], so index
            // 4 is kept and renamed and every entry from 5 on is deleted. Example: d1 = 0.01 and
            // d2 = 0.5 with two parts give [0.01, 0.5, 1e6, 0.01, Pl90001, Pl90002], so Pl90001
            // takes the name and Pl90002 is deleted.
            strBuilder.Append("      rename(distArray[4], tempName);                                                                  \n");
            strBuilder.Append("      for(i = 5; i < distArray.length; i++)                                                            \n");
            strBuilder.Append("          Delete(distArray[i]);                                                                        \n");
            // refPnt is deleted after use, so a caller must not use that point object again.
            strBuilder.Append("      Delete(refPnt);                                                                                  \n");
            strBuilder.Append("   }                                                                                                   \n");
            strBuilder.Append("   function GetDistanceArray(tempCount, useCentroid)                                                   \n");
            strBuilder.Append("   {                                                                                                   \n");
            strBuilder.Append("      dist1 = GetDistanceSquaredFromPlateBoundCenterToPoint(Pl90001, refPnt, useCentroid);             \n");
            strBuilder.Append("      dist2 = GetDistanceSquaredFromPlateBoundCenterToPoint(Pl90002, refPnt, useCentroid);             \n");
            // With only two parts, dist3 stays at 1e6 m^2, so the third slot can never be the
            // nearest.
            strBuilder.Append("      dist3 = 1e6 m*m;                                                                                 \n");
            strBuilder.Append("      if(tempCount == 3)                                                                               \n");
            strBuilder.Append("         dist3 = GetDistanceSquaredFromPlateBoundCenterToPoint(Pl90003, refPnt, useCentroid);          \n");
            strBuilder.Append("      var result = Array(dist1, dist2, dist3);                                                         \n");
            // The branches use strict less-than, so when two distances tie none of them runs and
            // the array keeps only its first three entries.
            strBuilder.Append("       if(dist1 < dist2 && dist1 < dist3)                                                              \n");
            strBuilder.Append("       {                                                                                               \n");
            strBuilder.Append("           result.add(dist1);                                                                          \n");
            strBuilder.Append("           result.add(Pl90001);                                                                        \n");
            strBuilder.Append("           result.add(Pl90002);                                                                        \n");
            strBuilder.Append("           if(tempCount == 3)                                                                          \n");
            strBuilder.Append("           {result.add(Pl90003);};                                                                     \n");
            strBuilder.Append("       }                                                                                               \n");
            strBuilder.Append("       if(dist2 < dist1 && dist2 < dist3)                                                              \n");
            strBuilder.Append("       {                                                                                               \n");
            strBuilder.Append("           result.add(dist2);                                                                          \n");
            strBuilder.Append("           result.add(Pl90002);                                                                        \n");
            strBuilder.Append("           result.add(Pl90001);                                                                        \n");
            strBuilder.Append("           if(tempCount == 3)                                                                          \n");
            strBuilder.Append("           {result.add(Pl90003);};                                                                     \n");
            strBuilder.Append("       }                                                                                               \n");
            strBuilder.Append("       if(dist3 < dist1 && dist3 < dist2)                                                              \n");
            strBuilder.Append("       {                                                                                               \n");
            strBuilder.Append("           result.add(dist3);                                                                          \n");
            strBuilder.Append("           result.add(Pl90003);                                                                        \n");
            strBuilder.Append("           result.add(Pl90001);                                                                        \n");
            strBuilder.Append("           result.add(Pl90002);}                                                                       \n");
            strBuilder.Append("                                                                                                       \n");
            strBuilder.Append("       return result;                                                                                  \n");
            strBuilder.Append("   }                                                                                                   \n");
            strBuilder.Append("      function GetDistanceSquaredFromPlateBoundCenterToPoint(cobPlate, pnt2, useCentroid)              \n");
            strBuilder.Append("      {                                                                                                \n");
            // Bounding-box centre by default and centroid when useCentroid is set. The result is a
            // squared distance, compared with the squared tolerance above.
            strBuilder.Append("          var distCalcPnt = cobPlate.Bounding.Center;                                                  \n");
            strBuilder.Append("          if(useCentroid){distCalcPnt = cobPlate.Centroid;}                                            \n");
            strBuilder.Append("          return (distCalcPnt.x - pnt2.x)*(distCalcPnt.x - pnt2.x)                                     \n");
            strBuilder.Append("          + (distCalcPnt.y - pnt2.y)*(distCalcPnt.y - pnt2.y)                                          \n");
            strBuilder.Append("          + (distCalcPnt.z - pnt2.z)*(distCalcPnt.z - pnt2.z);                                         \n");
            strBuilder.Append("      }                                                                                                \n");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns script text, wrapped in the shared try/catch start and end snippets, that flips
        /// the hull normal. The normal is read at the hull centroid. If it is mainly vertical and
        /// points up (z &gt; 0), it is flipped. If it is mainly transverse and its Y sign is
        /// opposite to the centroid's Y, their product is negative and it is flipped. Example:
        /// centroid y = 5 m and normal y = -0.9 give a negative product, so the normal is flipped.
        /// </summary>
        public string GetHullFlipCodeForLocalModel()
        {
            return GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers.FeaGeoModelConstants.GenieTryCatchStart +
                "var hullVec = Hull.normal(Hull.Centroid);\n" +
                "if(Math.Abs(hullVec.Z) > Math.Abs(hullVec.Y) && hullVec.Z > 0m) {Hull.flipNormal();}\n" +
                "else if (Math.Abs(hullVec.Y) > Math.Abs(hullVec.Z) && (hullVec.Y * Hull.Centroid.Y < 0m*m)) {Hull.flipNormal();}\n" +
                GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers.FeaGeoModelConstants.GenieTryCatchEnd;
        }

    }
}
