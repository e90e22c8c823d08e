/*
 * Converts surface meshes into flat vertex, normal and index lists, choosing each triangle's
 * winding from a reference normal, and writes per-triangle volume figures for a compartment's
 * cells as semicolon-separated text. CreateMeshVertexAndIndices handles two mesh shapes: indexed
 * triangles, copied through with one normal per vertex, and grids of points laid out along U
 * lines, split into two triangles per cell. The private GetVerticesAndNormals overloads fill the
 * vertex and normal lists first, and the index pass then reads them back by position.
 * GetTrianglesOnCSV drives that conversion for each non-planar face and compares three volume
 * estimates per triangle: SignedVolumeOfTetrahedron, a prism over the XY projection using Heron's
 * formula, and VolZSortInsertPoint.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public static class GeometryMeshHelper
    {
        /// <summary>
        /// With turnNormalInside false both reversal flags are ignored, so triangle meshes keep
        /// their stored winding and grids get the fixed (vLast, vNew, uLast), (uLast, vNew, uNew)
        /// pattern.
        /// </summary>
        public static void CreateMeshVertexAndIndices(MeshBase mesh, List<Point3D> vertexList,
                                                      List<Vector3D> normals, List<int> indices)
        {
            CreateMeshVertexAndIndices(mesh, vertexList, normals, indices, false, false, false);
        }

        /// <summary>
        /// Produces the same list layout as the main overload, with these differences in the code
        /// below: triangle normals come straight from meshTriangles.Normals with no plane or
        /// trimmed-patch handling, grid normals come from SurfacePatch.GetNormal at each point's U
        /// and V, there is no face-reversal flag, and the grid branch keeps the default winding
        /// when SameDirection returns true.
        /// </summary>
        public static void CreateMeshVertexAndIndices_BuggedOldVersion(MeshBase mesh, List<Point3D> vertexList,
                                                      List<Vector3D> normals, List<int> indices, bool turnNormalInside,
                                                      bool isCoFaceReversed)
        {
            var meshTriangles = mesh as MeshTriangles;
            if (meshTriangles != null)
            {
                // Add all the vertices
                for (int i = 0; i < meshTriangles.VertexList.Count; i++)
                {
                    vertexList.Add((Point3D)meshTriangles.VertexList[i]);
                    var normal = new Vector3D();
                    // Vertices past the end of Normals get a zero vector so the normal list stays
                    // index-aligned with vertexList.
                    if (i < meshTriangles.Normals.Count)
                    {
                        normal = meshTriangles.Normals[i];
                    }
                    normals.Add(normal);
                }

                // Add all the triangles
                foreach (SurfaceTriangle surfaceTriangle in meshTriangles.Triangles)
                {
                    if (turnNormalInside)
                    {
                        var normalVec = meshTriangles.Normals[surfaceTriangle.V1];
                        if (isCoFaceReversed)
                        {
                            normalVec *= -1;
                        }
                        var v0 = vertexList[surfaceTriangle.V0] - vertexList[surfaceTriangle.V1];
                        var v2 = vertexList[surfaceTriangle.V2] - vertexList[surfaceTriangle.V1];
                        var crossProduct = Vector3D.CrossProduct(v0, v2);
                        var cpNormalized = crossProduct.Normalized();
                        if (!SameDirection(normalVec, cpNormalized))
                        {
                            indices.Add(surfaceTriangle.V0);
                            indices.Add(surfaceTriangle.V1);
                            indices.Add(surfaceTriangle.V2);
                        }
                        else
                        {
                            indices.Add(surfaceTriangle.V0);
                            indices.Add(surfaceTriangle.V2);
                            indices.Add(surfaceTriangle.V1);
                        }
                    }
                    else
                    {
                        indices.Add(surfaceTriangle.V0);
                        indices.Add(surfaceTriangle.V1);
                        indices.Add(surfaceTriangle.V2);
                    }
                }
            }
            else
            {
                var meshUv = mesh as MeshUV;
                if (meshUv != null)
                {
                    // Add all the vertices
                    foreach (var line in meshUv.MeshLinesUDir)
                    {
                        for (int j = 0; j < line.Points.Count; j++)
                        {
                            MeshPoint meshPoint = line.Points[j];
                            vertexList.Add(new Point3D(meshPoint.Point.X, meshPoint.Point.Y, meshPoint.Point.Z));
                            Vector3D surfaceNormal = mesh.SurfacePatch.GetNormal(meshPoint.U, meshPoint.V);
                            normals.Add(surfaceNormal.Normalized());
                        }
                    }
                    // With no U lines nothing was appended; returning here avoids reading
                    // MeshLinesUDir[0].
                    if (meshUv.MeshLinesUDir.Count <= 0) return;

                    // Add all triangles
                    var uLines = meshUv.MeshLinesUDir[0];
                    for (int j = 1; j < meshUv.MeshLinesUDir.Count; j++)
                    {
                        for (int k = 1; k < uLines.Points.Count; k++)
                        {
                            int vLast = (uLines.Points.Count * (j - 1)) + k - 1;
                            int vNew = (uLines.Points.Count * (j - 1)) + k;
                            int uLast = (uLines.Points.Count * j) + k - 1;
                            int uNew = (uLines.Points.Count * j) + k;

                            if (turnNormalInside)
                            {
                                var normalVec = normals[vNew];
                                if (isCoFaceReversed)
                                {
                                    normalVec *= -1;
                                }
                                var v0 = vertexList[vLast] - vertexList[vNew];
                                var v2 = vertexList[uLast] - vertexList[vNew];
                                var crossProduct = Vector3D.CrossProduct(v0, v2);
                                var cpNormalized = crossProduct.Normalized();
                                // Keeps the default grid order when the reference normal and the
                                // cross product agree.
                                if (SameDirection(normalVec, cpNormalized))
                                {
                                    indices.Add(vLast);
                                    indices.Add(vNew);
                                    indices.Add(uLast);
                                    indices.Add(uLast);
                                    indices.Add(vNew);
                                    indices.Add(uNew);
                                }
                                else
                                {
                                    indices.Add(vLast);
                                    indices.Add(uLast);
                                    indices.Add(vNew);
                                    indices.Add(uLast);
                                    indices.Add(uNew);
                                    indices.Add(vNew);
                                }
                            }
                            else
                            {
                                indices.Add(vLast);
                                indices.Add(vNew);
                                indices.Add(uLast);
                                indices.Add(uLast);
                                indices.Add(vNew);
                                indices.Add(uNew);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Appends to the caller's lists without clearing them; indices are written as positions
        /// within this mesh and vertex lookups use the same positions, so the lists must start
        /// empty for the two to line up. When turnNormalInside is set, the reference normal is
        /// negated once for each set reversal flag, so two set flags cancel.
        /// </summary>
        public static void CreateMeshVertexAndIndices(MeshBase mesh, List<Point3D> vertexList,
                                                      List<Vector3D> normals, List<int> indices,
                                                      bool turnNormalInside, bool isFaceReversed,
                                                      bool isCoFaceReversed)
                                                      
        {
            var meshTriangles = mesh as MeshTriangles;
            if (meshTriangles != null)
            {
                // Vertices and normals are filled first because the winding test below reads them
                // back by index.
                GetVerticesAndNormals(meshTriangles, vertexList, normals);

                // Add all the triangles
                foreach (SurfaceTriangle surfaceTriangle in meshTriangles.Triangles)
                {
                    if (turnNormalInside)
                    {
                        // The normal at the middle vertex V1 is the reference; V1 is also the
                        // corner from which both edge vectors are taken.
                        var normalVec = normals[surfaceTriangle.V1];
                        if (isCoFaceReversed)
                        {
                            normalVec *= -1;
                        }
                        if (isFaceReversed)
                        {
                            normalVec *= -1;
                        }
                        var v0 = vertexList[surfaceTriangle.V0] - vertexList[surfaceTriangle.V1];
                        var v2 = vertexList[surfaceTriangle.V2] - vertexList[surfaceTriangle.V1];
                        var crossProduct = Vector3D.CrossProduct(v0, v2);
                        var cpNormalized = crossProduct.Normalized();
                        // cpNormalized is (V0-V1)x(V2-V1), the negative of the right-hand normal
                        // of V0,V1,V2, so the stored order is kept when that right-hand normal
                        // leans along the reference. Example: V0=(0,0,0), V1=(1,0,0), V2=(0,1,0),
                        // reference (0,0,1): the cross product is (0,0,-1), the dot product is -1,
                        // so the order stays and its normal is +Z. A zero or perpendicular
                        // reference also keeps the order.
                        if (!SameDirection(normalVec, cpNormalized))
                        {
                            indices.Add(surfaceTriangle.V0);
                            indices.Add(surfaceTriangle.V1);
                            indices.Add(surfaceTriangle.V2);
                        }
                        else
                        {
                            indices.Add(surfaceTriangle.V0);
                            indices.Add(surfaceTriangle.V2);
                            indices.Add(surfaceTriangle.V1);
                        }
                    }
                    else
                    {
                        indices.Add(surfaceTriangle.V0);
                        indices.Add(surfaceTriangle.V1);
                        indices.Add(surfaceTriangle.V2);
                    }
                }
            }
            else
            {
                var meshUv = mesh as MeshUV;
                if (meshUv != null)
                {
                    // Vertices are appended one U line after another, which is the layout the
                    // index formulas below assume.
                    GetVerticesAndNormals(meshUv, vertexList, normals);
                    // With no U lines nothing was appended; returning here avoids reading
                    // MeshLinesUDir[0].
                    if (meshUv.MeshLinesUDir.Count <= 0) return;

                    // Add all triangles
                    var uLines = meshUv.MeshLinesUDir[0];
                    // Each cell between line j-1 and line j at columns k-1 and k becomes two
                    // triangles, giving 2*(lines-1)*(N-1) triangles for N points per line. The row
                    // stride is the first line's point count, so every line must hold that many
                    // points.
                    for (int j = 1; j < meshUv.MeshLinesUDir.Count; j++)
                    {
                        for (int k = 1; k < uLines.Points.Count; k++)
                        {
                            // Example with 3 points per line, j=1, k=1: vLast=0, vNew=1, uLast=3,
                            // uNew=4, giving triangles (0,1,3) and (3,1,4), which share the edge
                            // 1-3.
                            int vLast = (uLines.Points.Count * (j - 1)) + k - 1;
                            int vNew = (uLines.Points.Count * (j - 1)) + k;
                            int uLast = (uLines.Points.Count * j) + k - 1;
                            int uNew = (uLines.Points.Count * j) + k;

                            if (turnNormalInside)
                            {
                                // The reference normal is taken at vNew, and the winding chosen
                                // from it is applied to both triangles of the cell.
                                var normalVec = normals[vNew];
                                if (isCoFaceReversed)
                                {
                                    normalVec *= -1;
                                }
                                if (isFaceReversed)
                                {
                                    normalVec *= -1;
                                }
                                var v0 = vertexList[vLast] - vertexList[vNew];
                                var v2 = vertexList[uLast] - vertexList[vNew];
                                var crossProduct = Vector3D.CrossProduct(v0, v2);
                                var cpNormalized = crossProduct.Normalized();
                                // Same test as the triangle branch, using
                                // (vLast-vNew)x(uLast-vNew) as the cross product; the else branch
                                // swaps the last two vertices of each triangle, which flips both.
                                if (!SameDirection(normalVec, cpNormalized))
                                {
                                    indices.Add(vLast);
                                    indices.Add(vNew);
                                    indices.Add(uLast);
                                    indices.Add(uLast);
                                    indices.Add(vNew);
                                    indices.Add(uNew);
                                }
                                else
                                {
                                    indices.Add(vLast);
                                    indices.Add(uLast);
                                    indices.Add(vNew);
                                    indices.Add(uLast);
                                    indices.Add(uNew);
                                    indices.Add(vNew);
                                }
                            }
                            else
                            {
                                indices.Add(vLast);
                                indices.Add(vNew);
                                indices.Add(uLast);
                                indices.Add(uLast);
                                indices.Add(vNew);
                                indices.Add(uNew);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each vertex and picks one normal for it, keeping both lists the same length as
        /// VertexList.
        /// </summary>
        private static void GetVerticesAndNormals(MeshTriangles meshTriangles, ICollection<Point3D> vertexList, ICollection<Vector3D> normals)
        {
            for (int i = 0; i < meshTriangles.VertexList.Count; i++)
            {
                vertexList.Add((Point3D)meshTriangles.VertexList[i]);
                var normal = new Vector3D();
                // A vertex without a stored normal keeps the zero vector, which SameDirection
                // treats as not aligned, so triangles using it as V1 keep their stored order.
                if (i < meshTriangles.Normals.Count)
                {
                    var surfacePlanePatch = meshTriangles.SurfacePatch as SurfacePlanePatch;
                    if (surfacePlanePatch != null)
                    {
                        // Plane patches use one normal, evaluated at parameter (0,0), for every
                        // vertex.
                        normal = surfacePlanePatch.GetNormal(0, 0, false);
                    }
                    else if (meshTriangles.SurfacePatch is SurfaceTrimmedPatch)
                    {
                        // Trimmed patches pass the stored normal through the face's
                        // GetOutsideNormal; neither this result nor the raw normal below is
                        // normalized here.
                        normal = meshTriangles.SurfacePatch.Face.GetOutsideNormal(meshTriangles.Normals[i]);
                    }
                    else
                    {
                        normal = meshTriangles.Normals[i];
                    }
                }
                normals.Add(normal);
            }
        }

        /// <summary>
        /// Emits points in U-line order, matching the grid index formulas; the normal is the stored
        /// one when it has nonzero length, otherwise DirU x DirV, and it is normalized in both
        /// cases.
        /// </summary>
        private static void GetVerticesAndNormals(MeshUV meshUV, ICollection<Point3D> vertexList, ICollection<Vector3D> normals)
        {
            // Add all the vertices
            foreach (var line in meshUV.MeshLinesUDir)
            {
                for (int j = 0; j < line.Points.Count; j++)
                {
                    MeshPoint meshPoint = line.Points[j];
                    vertexList.Add(new Point3D(meshPoint.Point.X, meshPoint.Point.Y, meshPoint.Point.Z));
                   
                    var surfaceNormal = meshPoint.Normal.LengthSquared > 0 ? (Vector3D) meshPoint.Normal : 
                                        Vector3D.CrossProduct(meshPoint.DirU, meshPoint.DirV);
                    normals.Add(surfaceNormal.Normalized());
                }
            }
        }

        /// <summary>
        /// Uses only the dot product, so neither vector needs unit length; it returns true when the
        /// angle is below 90 degrees and false for perpendicular or zero-length input.
        /// </summary>
        private static bool SameDirection(Vector3D v1, Vector3D v2)
        {
            var dotProduct = (v1.X * v2.X) + (v1.Y * v2.Y) + (v1.Z * v2.Z);
            return dotProduct > 0;
        }

        /// <summary>
        /// Writes a Compartment line, then for each cell a numbered header and one row per
        /// non-degenerate triangle of each non-planar face, then three summed volumes. comp must
        /// not be null: the null-forgiving access below throws otherwise. Numbers come from
        /// double.ToString(), so they follow the current culture's format.
        /// </summary>
        public static string GetTrianglesOnCSV(Compartment? comp)
        {
            var sb = new System.Text.StringBuilder();
            var cellCount = 0;
            sb.Append("Compartment;" + comp!.Name);
            // The counter is 1 after this, so the first cell is labeled 1.
            cellCount++;
            sb.AppendLine();

            foreach (RefCell3D cell in comp.Cells)
            {
                // Three running totals, one per volume method, reset for every cell.
                var volSum = 0.00;
                var volSumHerons = 0.00;
                var volSumZSort = 0.00;
                sb.Append("Cell;" + cellCount); cellCount++;
                sb.AppendLine();
                sb.Append("x1;y1;z1;x2;y2;z2;x3;y3;z3;n1;n2;n3;c1;c2;c3;dA;zl;dV;V-Fact;Vz;CoReversed;FaceReversed;CoEdgeReversed;dAY;yl;dVY;V-FactY;Vy;dvCell;AHerons;VHerons");
                sb.AppendLine();
                foreach (RefCoFace coFace in cell.Faces)
                {
                    // Planar faces are skipped and add to no total.
                    if (coFace.Face.IsPlane) { continue; }
                    MeshBase mesh = coFace.Face.Geometry.Mesh;
                    var vertexList = new List<OBBEBEX.One.Geometry.Point3D>();
                    var normals = new List<OBBEBEX.One.Geometry.Vector3D>();
                    var indices = new List<int>();
                    // Winding is chosen against the face normals, with both the face's and the
                    // co-face's reversal applied; fresh lists for each face keep the indices
                    // aligned with vertexList.
                    CreateMeshVertexAndIndices(mesh, vertexList, normals, indices, true, coFace.Face.IsReversed, coFace.IsReversed);
                    for (int cnt = 0; cnt < indices.Count; cnt += 3)
                    {
                        int indx0 = indices[cnt];
                        int indx1 = indices[cnt + 1];
                        int indx2 = indices[cnt + 2];
                        OBBEBEX.One.Geometry.Point3D p1 = vertexList[indx0];
                        OBBEBEX.One.Geometry.Point3D p2 = vertexList[indx1];
                        OBBEBEX.One.Geometry.Point3D p3 = vertexList[indx2];
                        // Signed volume of the tetrahedron from the all-zero point to the
                        // triangle.
                        var vol = SignedVolumeOfTetrahedron(p1, p2, p3);
                        // Added before the degenerate check below, so volSum also counts triangles
                        // that produce no row.
                        volSum += vol;

                        // The row's normal is the vertex normal at the triangle's second index.
                        var n = normals[indx1];
                        // Shoelace area of the triangle projected onto the XY plane; times the
                        // mean Z it gives the prism volume between that projection and Z=0.
                        // Example: (0,0,1), (1,0,1), (0,1,1) gives dAx=0.5, zl=1, dVz=0.5.
                        double dAx = Math.Abs(p1.X * (p3.Y - p2.Y) + p3.X * (p2.Y - p1.Y) + p2.X * (p1.Y - p3.Y)) / 2;
                        double zl = (p1.Z + p2.Z + p3.Z) / 3;
                        double dVz = dAx * zl;

                        // Same projection onto the XZ plane, weighted by the mean Y.
                        double dAy = Math.Abs(p1.X * (p3.Z - p2.Z) + p3.X * (p2.Z - p1.Z) + p2.X * (p1.Z - p3.Z)) / 2;
                        double yl = (p1.Y + p2.Y + p3.Y) / 3;
                        double dVy = dAy * yl;

                        var side1 = p1 - p2;
                        var side2 = p3 - p2;
                        var side3 = p3 - p1;

                        // (p1-p2)x(p3-p2), normalized, which is the negative of the right-hand
                        // normal of p1,p2,p3.
                        OBBEBEX.One.Geometry.Vector3D cpTri = OBBEBEX.One.Geometry.Vector3D.CrossProduct(side1, side2).Normalized();
                        // Collinear or repeated points give a zero cross product, which normalizes
                        // to a short or NaN vector; such triangles write no row and add nothing to
                        // the Heron or Z-sort totals.
                        if (cpTri.LengthSquared < Tolerance.SnapSquared || double.IsNaN(cpTri.X) || double.IsNaN(cpTri.Y) || double.IsNaN(cpTri.Z))
                        {
                            continue;
                        }
                        sb.Append(p1.X.ToString() + ";" + p1.Y.ToString() + ";" + p1.Z.ToString() + ";");
                        sb.Append(p2.X.ToString() + ";" + p2.Y.ToString() + ";" + p2.Z.ToString() + ";");
                        sb.Append(p3.X.ToString() + ";" + p3.Y.ToString() + ";" + p3.Z.ToString() + ";");
                        sb.Append(n.X.ToString() + ";" + n.Y.ToString() + ";" + n.Z.ToString() + ";");
                        sb.Append(cpTri.X.ToString() + ";" + cpTri.Y.ToString() + ";" + cpTri.Z.ToString() + ";");
                        sb.Append(dAx.ToString() + ";" + zl.ToString() + ";" + dVz.ToString() + ";" );

                        // The sign of cpTri.Z becomes the factor applied to the Heron and Z-sort
                        // volumes, so triangles facing opposite ways in Z add with opposite signs;
                        // the Y sign below is only written out.
                        int factor = 1;
                        if(cpTri.Z < 0)
                        {
                            factor = -1;
                            sb.Append("-1.0;;");
                        }
                        else
                        {
                            sb.Append("1.0;;");
                        }

                        // Writes the co-face reversal, face reversal and edge-orientation flags,
                        // in that order.
                        sb.Append(coFace.IsReversed.ToString()+";"+coFace.Face.IsReversed.ToString()+";"+ coFace.ReverseEdgeOrientation.ToString()+";");
                        sb.Append(";" + dAy.ToString() + ";"+ yl.ToString()+";" + dVy.ToString() + ";");
                        if(cpTri.Y < 0)
                        {
                            sb.Append("-1.0;");
                        }
                        else
                        {
                            sb.Append("1.0;");
                        }
                        sb.Append(vol.ToString() + ";");

                        //Herons formula area calculation.
                        double side1Len = new OBBEBEX.One.Geometry.Vector(side1.X, side1.Y).Length;
                        // Side lengths use only X and Y, so area2D is the area of the XY
                        // projection and matches dAx up to rounding.
                        double side2Len = new OBBEBEX.One.Geometry.Vector(side2.X, side2.Y).Length;
                        double side3Len = new OBBEBEX.One.Geometry.Vector(side3.X, side3.Y).Length;
                        // Semi-perimeter for Heron's formula.
                        double perim = (side1Len + side2Len + side3Len) / 2;
                        // Rounding can make the product slightly negative for near-degenerate
                        // triangles, so it is clamped at zero before Sqrt.
                        var area2D = Math.Abs(Math.Sqrt(Math.Max(0.0, perim * (perim - side1Len) * (perim - side2Len) * (perim - side3Len))));

                        // Signed prism volume: projected area times mean Z, signed by the Z-facing
                        // factor.
                        double vol2 = zl * area2D * factor;
                        volSumHerons += vol2;
                        sb.Append(area2D.ToString() +";"+ vol2.ToString() + ";");

                        //Manuel method.
                        var volZSort = VolZSortInsertPoint(p1, p2, p3, out double areaZVol);
                        // The Z-sort volume is signed with the same factor for the total, while
                        // its unsigned value and area go into the row.
                        volSumZSort += volZSort * factor;

                        sb.Append(areaZVol.ToString() + ";" + volZSort.ToString() + ";");
                        sb.AppendLine();
                    }
                }

                // Per-cell totals in the order tetrahedron sum, Heron sum, Z-sort sum.
                sb.Append("Volume;V Herons; V Z Sort;");
                sb.AppendLine();
                sb.Append(volSum.ToString() + ";" + volSumHerons.ToString()+";"+ volSumZSort.ToString() + ";");
            }
            return sb.ToString();
        }


        /// <summary>
        /// Sorts the corners by Z and cuts the triangle with the horizontal line through the middle
        /// corner, then adds up a volume for each half over the XY plane. The area out-parameter is
        /// the summed projected area of the halves.
        /// </summary>
        public static double VolZSortInsertPoint(OBBEBEX.One.Geometry.Point3D v1, OBBEBEX.One.Geometry.Point3D v2, OBBEBEX.One.Geometry.Point3D v3, out double area)
        {
            double volume;

            var points = new List<OBBEBEX.One.Geometry.Point3D>() { v1, v2, v3 };
            // Ascending Z: p1 is the lowest corner and p3 the highest.
            points.Sort(new Comparison<OBBEBEX.One.Geometry.Point3D>((p1, p2) => { if (p1.Z > p2.Z) return 1; else if (p1.Z < p2.Z) return -1; else return 0; }));

            OBBEBEX.One.Geometry.Point3D p1 = points[0];
            OBBEBEX.One.Geometry.Point3D p2 = points[1];
            OBBEBEX.One.Geometry.Point3D p3 = points[2];


            // Flat case, with all three corners at one height within Tolerance.Snap. The area is
            // the base |p2-p1| times the XY distance of p3 from the line through p1 and p2.
            // Example: (0,0,2), (2,0,2), (0,3,2) gives base 2, height 3, area 3 and volume 6.
            if (Math.Abs(p3.Z - p1.Z) < Tolerance.Snap)
            {
                var lineBaseVec = p2 - p1;
                var side1 = lineBaseVec.Length;
                double x11 = p2.Y;
                double x21 = p1.Y;
                double x12 = p2.X;
                double x22 = p1.X;
                var side2 = Math.Abs((x11 - x21) * p3.X - (x12 - x22) * p3.Y + x12 * x21 - x11 * x22) / (Math.Sqrt(Math.Pow(x11 - x21, 2) + Math.Pow(x12 - x22, 2)));
                area = side1 * side2 / 2;
                volume = area * p1.Z;
                return volume;
            }

            // insertPoint lies on edge p1-p3 at p2's height, the fraction (p2.Z-p1.Z)/(p3.Z-p1.Z)
            // along it; deltaMinMaxZ is nonzero here because the flat case has already returned.
            var minMaxVec = p3 - p1;
            var deltaMinMaxZ = p3.Z - p1.Z;
            var deltaZ = (p2.Z - p1.Z) / deltaMinMaxZ;

            var insertPoint = p1 + minMaxVec * deltaZ;
            // When p2 shares a height with p1 or p3, the cut point snaps to that corner, which
            // gives the matching half zero height so it is skipped below.
            if (Math.Abs(p2.Z - p1.Z) <= Tolerance.Snap)
            {
                insertPoint = p1;
            }
            if (Math.Abs(p3.Z - p2.Z) <= Tolerance.Snap)
            {
                insertPoint = p3;
            }

            // The segment from p2 to insertPoint is horizontal, so its length is the base of both
            // halves; x1, x2, y1 and y2 define the same line in XY for the distance formulas.
            var deltaVec = insertPoint - p2;
            var deltaLen = deltaVec.Length;
            var x1 = insertPoint.Y;
            var x2 = p2.Y;
            var y1 = insertPoint.X;
            var y2 = p2.X;

            double volumeBegin = 0, areaBegin = 0;
            // Lower half: its area is the base times the XY distance from p1 to the cut line, and
            // its volume is that area at p1's height plus half the area times the rise to p2.
            if (Math.Abs(p2.Z - p1.Z) > Tolerance.Snap)
            {
                var sideBegin2 = Math.Abs((x1 - x2) * p1.X - (y1 - y2) * p1.Y + y1 * x2 - x1 * y2) / (Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2)));
                areaBegin = deltaLen * sideBegin2 / 2;
                var beginPyramide = areaBegin * p1.Z;
                var heightDiff = p2.Z - p1.Z;
                var tetra = areaBegin * heightDiff / 2;
                volumeBegin = beginPyramide + tetra;
            }

            double volumeEnd = 0, areaEnd = 0;

            // Upper half, same scheme from p2's height up to p3. Example: (0,0,0), (2,0,1),
            // (0,2,2) is cut at (0,1,1) with base sqrt(5); each half has area 1, with volumes 0.5
            // and 1.5, so the area is 2 and the volume is 2.
            if (Math.Abs(p3.Z - p2.Z) > Tolerance.Snap)
            {
                var sideEnd2 = Math.Abs((x1 - x2) * p3.X - (y1 - y2) * p3.Y + y1 * x2 - x1 * y2) / (Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2)));
                areaEnd = deltaLen * sideEnd2 / 2;
                var endPyramide = areaEnd * p2.Z;
                var heightDiff = p3.Z - p2.Z;
                var tetra = areaEnd * heightDiff / 2;
                volumeEnd = endPyramide + tetra;
            }

            area = areaBegin + areaEnd;
            volume = volumeBegin + volumeEnd;
            return volume;
        }

        /// <summary>
        /// Scalar triple product over 6 of the corners taken relative to top, which defaults to the
        /// all-zero point. The result is positive when the right-hand normal of p1,p2,p3 points
        /// away from top; for example (1,0,0), (0,1,0), (0,0,1) gives 1/6.
        /// </summary>
        public static double SignedVolumeOfTetrahedron(OBBEBEX.One.Geometry.Point3D p1, OBBEBEX.One.Geometry.Point3D p2,
            OBBEBEX.One.Geometry.Point3D p3, OBBEBEX.One.Geometry.Point3D top = new OBBEBEX.One.Geometry.Point3D())
        {
            var p2_top = p1 - top;
            var p3_top = p2 - top;
            var p4_top = p3 - top;

            var c1_3_x_c2_4 = Vector3D.CrossProduct(p3_top, p4_top);
            return Vector3D.DotProduct(p2_top, c1_3_x_c2_4) / 6.0;
        }
    }
}
