/*
 * Holds the fixed names and script snippets used when generating a text script for the surface
 * geometry model, and one method that builds a block of script function definitions. The string
 * fields are meant to be concatenated into the script. GenieMirrorModelSetUp has to be emitted
 * before GenieMirrorModelExe, because the mirror call uses the map it creates. GenieTryCatchStart
 * and GenieTryCatchEnd go around emitted statements, so that a failing statement goes to
 * ExceptionHandling. The method returns the helper functions as one string, which must come before
 * any script line that calls GetPoint_1Plane, GetPoint_2Planes or GetPoint_3Planes.
 */
using System.Text;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers
{
    public static class FeaGeoModelConstants
    {
        #region const strings
        public static string HullFormName = "Hull";
        public static string GenieDummyMaterialName = "DummyMat_NS";
        public static string GenieDummyUnitThicknessName = "DummyTh_10";
        public static string ExtendedFaceNameAffix = "_Extended";
        public static string GenieMirrorModelSetUp = "MyModelTransformerMap = ObjectNameMap();\n";
        public static string GenieMirrorModelPrefix = "ModelTransMap_";
        /// <summary>
        /// Mirrors copies of the objects in MyModelTransformerMap across the plane through the
        /// origin with normal (0, 1, 0), so y becomes -y.
        /// </summary>
        public static string GenieMirrorModelExe = "ModelTransformer(MyModelTransformerMap).copyMirror(Point(0, 0, 0), Vector3d(0, 1, 0));\n";
        public static string MirroredObjNameAffix = "_mirrored";

        public static string GenieTryCatchStart = "try{\n";
        public static string GenieTryCatchEnd = " } catch (ex) { ExceptionHandling(ex); }\n";
        public static string HullFormFaceMethodReserved = "HullFormFaceMethodReserved";
        #endregion

        /// <summary>
        /// Each appended line ends in a newline, so the result can be added to a script as is.
        /// GetPoint_2Planes calls GetPoint_3Planes, so all the functions have to stay in one block.
        /// </summary>
        public static string GetGenieFunctions_RedefinePoints()
        {
            StringBuilder str = new StringBuilder();
            str.Append("// Functions: redefine points                                                            \n");
            str.Append("function DotProduct(vec1, vec2)                                                          \n");
            str.Append("{                                                                                        \n");
            str.Append("    var result = vec1.X * vec2.X + vec1.Y * vec2.Y + vec1.Z * vec2.Z;                    \n");
            // Dividing by 1m*m strips the squared length unit and leaves a plain number for use as
            // a scale factor.
            str.Append("    return result / (1m*m);                                                              \n");
            str.Append("}                                                                                        \n");
            str.Append("function CrossProduct(vec1, vec2)                                                        \n");
            str.Append("{                                                                                        \n");
            str.Append("    newVecX = vec1.Y * vec2.Z - vec1.Z * vec2.Y;                                         \n");
            str.Append("    newVecY = vec1.Z * vec2.X - vec1.X * vec2.Z;                                         \n");
            str.Append("    newVecZ = vec1.X * vec2.Y - vec1.Y * vec2.X;                                         \n");
            // Each component is divided by 1m so the returned vector's components are not in
            // length units.
            str.Append("    return Vector3d(newVecX / 1m, newVecY / 1m, newVecZ / 1m);                           \n");
            str.Append("}                                                                                        \n");
            str.Append("function GetPoint_1Plane(refName, refPnt, refPlane)                                      \n");
            str.Append("{                                                                                        \n");
            // This is the orthogonal projection of refPnt onto refPlane: its distance along the
            // normal is removed. The distance is exact only when the normal has unit length.
            str.Append("    var planePosPnt = refPlane.Point;                                                    \n");
            str.Append("    var v = refPnt - planePosPnt;                                                        \n");
            str.Append("    var delt = DotProduct(v, refPlane.normal);                                           \n");
            str.Append("    var pntV = refPnt - Point(0,0,0);                                                    \n");
            str.Append("    var result = pntV - refPlane.normal * delt;                                          \n");
            // The input point is deleted and a new point is renamed to refName, so the script
            // object keeps its name but gets the new position.
            str.Append("    Delete(refPnt);\t                                                                     \n");
            str.Append("    tmpPnt =  Point(result.X, result.Y, result.Z);\t                                     \n");
            str.Append("    Rename(tmpPnt, refName);                   \t                                         \n");
            str.Append("    return tmpPnt;                                                                       \n");
            str.Append("}                                                                                        \n");
            str.Append("function GetPoint_2Planes(refName, refPnt, refPlaneA, refPlaneB)                         \n");
            str.Append("{                                                                                        \n");
            // The third plane passes through refPnt, and its normal is along the line where A and
            // B meet. So its intersection with A and B is the point on that line nearest refPnt.
            // If A and B are parallel, v3 is zero.
            str.Append("    var v3 = CrossProduct(refPlaneA.normal, refPlaneB.normal);                           \n");
            str.Append("    var refPlaneC = new Plane3d(refPnt, v3);                                             \n");
            str.Append("    var result = GetPoint_3Planes(refName, refPnt, refPlaneA, refPlaneB, refPlaneC);     \n");
            str.Append("    return result;                                                                       \n");
            str.Append("}                                                                                        \n");
            str.Append("function GetPoint_3Planes(refName, refPnt, refPlaneA, refPlaneB, refPlaneC)              \n");
            str.Append("{                                                                                        \n");
            // delt is the triple product of the three normals. It is zero when the normals are
            // coplanar, so the three planes must meet in a single point.
            str.Append("    var delt = DotProduct(CrossProduct(refPlaneB.Normal, refPlaneC.Normal), refPlaneA.Normal);\n");
            str.Append("    var v1 = - refPlaneA.D / 1m * CrossProduct(refPlaneB.Normal, refPlaneC.Normal);      \n");
            str.Append("    var v2 = refPlaneB.D / 1m * CrossProduct(refPlaneC.Normal, refPlaneA.Normal);        \n");
            str.Append("    var v3 = refPlaneC.D / 1m * CrossProduct(refPlaneA.Normal, refPlaneB.Normal);        \n");
            // The two minus signs on v1 cancel. Example: normals i, j, k with D values 1, 2, 3
            // give delt = 1, v1 = -i, v2 = 2j and v3 = 3k, so the result is (1, 2, 3).
            str.Append("    var result =  (- v1 + v2 + v3) / delt;                                               \n");
            str.Append("    Delete(refPnt);\t                                                                     \n");
            str.Append("    tmpPnt =  Point(result.X, result.Y, result.Z);                                       \n");
            str.Append("    Rename(tmpPnt, refName);                   \t                                         \n");
            str.Append("    return tmpPnt;                                                                       \n");
            str.Append("}                                                                                        \n");

            return str.ToString();
        }
    }
}
