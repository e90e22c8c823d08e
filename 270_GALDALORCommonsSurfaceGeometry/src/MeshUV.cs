/*
 * Keeps a structured grid of mesh points over a surface patch and turns it into a triangle mesh.
 * Create builds the grid: each U-direction line owns its points, and the V-direction lines reuse
 * those same point objects, so a change made through either list shows in both. Interpolate places
 * interior points on the surface and stamps u and v on all of them. UpdateDirectionVectors blends
 * boundary directions and spacings inward. CreateMesh3D flattens the grid, drops cells touching
 * points whose ICurvePointSet is false, and caches the mesh that GetArea and GetCog read.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;


namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class MeshUV : MeshBase
    {

        /// <summary>
        /// One line per V step; each line runs along U and owns its points, which Create links
        /// through NextU and PrevU. Not written when the object is serialized.
        /// </summary>
        [NonSerialized]
        public List<MeshLine> MeshLinesUDir = [];

        /// <summary>
        /// One line per U step; each line reuses the point objects of MeshLinesUDir at the same
        /// position, linked through NextV and PrevV, so it adds no points of its own.
        /// </summary>
        [NonSerialized]
        public List<MeshLine> MeshLinesVDir = [];

        /// <summary>
        /// Unit normals of the retained grid points in flattened U-line order, filled by
        /// CreateMesh3D and carried into copies by CreateCopy.
        /// </summary>
        [NonSerialized]
        private readonly List<Vector3D> _normals = [];

        /// <summary>
        /// Null until CreateMesh3D runs; GetArea and GetCog treat null as an empty mesh.
        /// </summary>
        [NonSerialized]
        private TriangularMesh3D _mesh3D;

        /// <summary>
        /// Hands out the list itself, so changes by the caller alter this mesh's normals.
        /// </summary>
        public List<Vector3D> GetNormals()
        {
            return _normals;
        }

        public TriangularMesh3D GetTriangularMesh()
        {
            return _mesh3D;
        }

        public MeshUV(SurfacePatch patch)
            : base(patch)
        {

        }

        /// <summary>
        /// Discards any existing grid and builds countV U-lines of countU points each. Every U-line
        /// gets at least two points even when countU is below two, and the second loop reads
        /// MeshLinesUDir[1], so countV must be at least two. Example: countU 3 and countV 4 give
        /// four U-lines of three points and three V-lines of four shared points.
        /// </summary>
        public void Create(int countU, int countV)
        {
            MeshLinesUDir.Clear();
            MeshLinesVDir.Clear();
            // Eerst de x-cordianten opzetten
            for (int i = 0; i < countV; i++)
            {
                // The first two points are created and linked before the loop, which is why the
                // inner loop starts at j = 2.
                MeshLine meshLine = new();
                MeshLinesUDir.Add(meshLine);
                MeshPoint meshPoint = new();
                meshLine.Points.Add(meshPoint);
                MeshPoint meshPointPrev = new();
                meshLine.Points.Add(meshPointPrev);
                meshPointPrev.PrevU = meshPoint;
                meshPoint.NextU = meshPointPrev;
                for (int j = 2; j < countU; j++)
                {
                    MeshPoint meshpoint = new();
                    meshLine.Points.Add(meshpoint);
                    meshPointPrev.NextU = meshpoint;
                    meshpoint.PrevU = meshPointPrev;
                    meshPointPrev = meshpoint;
                }
            }

            // V-line i collects point i of each U-line in order, so it threads through existing
            // points without creating new ones.
            for (int i = 0; i < countU; i++)
            {
                MeshLine meshLine = new();
                MeshLinesVDir.Add(meshLine);

                //Voeg het meshpoint van Udir hierin.
                MeshPoint meshPoint = MeshLinesUDir[0].Points[i];
                meshLine.Points.Add(meshPoint);
                MeshPoint meshPointPrev = MeshLinesUDir[1].Points[i];
                meshLine.Points.Add(meshPointPrev);
                meshPoint.NextV = meshPointPrev;
                meshPointPrev.PrevV = meshPoint;


                for (int j = 2; j < countV; j++)
                {
                    MeshPoint meshpoint = MeshLinesUDir[j].Points[i];
                    meshLine.Points.Add(meshpoint);
                    meshPointPrev.NextV = meshpoint;
                    meshpoint.PrevV = meshPointPrev;
                    meshPointPrev = meshpoint;
                }
            }


        }

        public void Interpolate()
        {
            UpdatePositionsFromSurface();
        }

        private void UpdatePositionsFromSurface()
        {
            // The names cross: the number of V-lines equals the point count along U, and the
            // number of U-lines equals the point count along V. Both counts must be at least two
            // for the steps to be finite.
            int vCount = MeshLinesVDir.Count;
            int uCount = MeshLinesUDir.Count;
            double vStep = 1.0 / (vCount - 1);
            double uStep = 1.0 / (uCount - 1);

            // uValues has one entry per V-line and vValues one per U-line, each spread evenly from
            // 0 to 1. Example: three V-lines and five U-lines give uValues {0, 0.5, 1} and vValues
            // {0, 0.25, 0.5, 0.75, 1}.
            double[] uValues = new double[vCount];
            double[] vValues = new double[uCount];

            for (int i = 0; i < vCount; i++)
            {
                double value = i * vStep;
                uValues[i] = value;
            }

            for (int i = 0; i < uCount; i++)
            {
                double value = i * uStep;
                vValues[i] = value;
            }

            // The loop below reads points[i, j] for V-line i and its point j, so the matrix is
            // indexed as [uValues index, vValues index].
            var points = SurfacePatch.GetPointMatrix3D(uValues, vValues);

            for (int i = 0; i < vCount; i++)
            {
                MeshLine vDir = MeshLinesVDir[i];
                for (int j = 0; j < uCount; j++)
                {
                    MeshPoint aPoint = vDir.Points[j];

                    // Only interior points move; points on the outer lines keep the position they
                    // already had, while every point, boundary included, gets its u and v.
                    if (i > 0 && i < vCount - 1 && j > 0 && j < uCount - 1)
                    {
                        aPoint.Point = points[i, j];
                    }

                    aPoint.U = uValues[i];
                    aPoint.V = vValues[j];
                }
            }
        }

        /// <summary>
        /// Needs the grid from Create. Works on the four boundary lines first, then fills the
        /// interior lines by linear blending between them, so boundary directions and sizes must be
        /// settled before the interior loops read them.
        /// </summary>
        public void UpdateDirectionVectors()
        {
            int vCount = MeshLinesVDir.Count;
            int uCount = MeshLinesUDir.Count;


            MeshLine umin = MeshLinesUDir[0];
            MeshLine umax = MeshLinesUDir[uCount - 1];
            MeshLine vmin = MeshLinesVDir[0];
            MeshLine vmax = MeshLinesVDir[vCount - 1];

            umin.CheckVectorsUDirection();
            umax.CheckVectorsUDirection();
            vmin.CheckVectorsVDirection();
            vmax.CheckVectorsVDirection();




            //If the new direction vector has all points equal to the zero vector, then it means it requires calculation.
            //Find somevector on the umax that is not equal to the zero vector.
            bool isDirectionZeroVector = umax.Points[0].DirU.Equals(new Vector3DS(0, 0, 0));

            // isDirectionZeroVector, tested on the first point of umax only, decides two things:
            // whether umax gets one shared direction here, and whether the umax SizeU values are
            // skipped below. The shared direction also needs more than two U-lines and set flags
            // at both ends of U-line uCount-2.
            if (isDirectionZeroVector && uCount >2 && vmax.Points[uCount-2].ICurvePointSet
                && vmin.Points[uCount - 2].ICurvePointSet)
            {
                //create vector between this point and the vmin point on the same place,
                //then set this that in the entire line.
                Vector3DS dirVectorNew = (Vector3DS)((Vector3DS)vmax.Points[uCount - 2] - (Vector3DS)vmin.Points[uCount - 2]);
                // The vector runs along U-line uCount-2 from its first point to its last point; it
                // is normalized before being copied to every point of umax.
                dirVectorNew.Normalize();

                for (int i = 0; i < vCount; i++)
                {
                    umax.Points[i].DirU = dirVectorNew;
                }
            }


            //Find the direction vectors, then set them in the end points of the patch.
            for (int i = 0; i < vCount-1; i++)
            {
                // SizeU of point i is its distance to point i+1, so the last point of each
                // boundary line keeps its old size. The set flags of umin alone decide whether
                // umax is updated too.
                if(umin.Points[i].ICurvePointSet && umin.Points[i+1].ICurvePointSet)
                {
                    Vector3D vector3D_ = (Vector3DS)umin.Points[i] - (Vector3DS)umin.Points[i + 1];

                    umin.Points[i].SizeU = vector3D_.Length;
                    if (!isDirectionZeroVector)
                    {
                        vector3D_ = (Vector3DS)umax.Points[i] - (Vector3DS)umax.Points[i + 1];
                        umax.Points[i].SizeU = vector3D_.Length;
                    }
                }
           
            }

            for (int j = 0; j < uCount - 1; j++)
            {
                // Same spacing rule along the V boundaries; vmax is written whenever the vmin pair
                // is set, with no zero-direction test.
                if (vmin.Points[j].ICurvePointSet && vmin.Points[j + 1].ICurvePointSet)
                {
                    Vector3D vector3D_ = (Vector3DS)vmin.Points[j] - (Vector3DS)vmin.Points[j + 1];

                    vmin.Points[j].SizeV = vector3D_.Length;
                    
                        vector3D_ = (Vector3DS)vmax.Points[j] - (Vector3DS)vmax.Points[j + 1];
                        vmax.Points[j].SizeV = vector3D_.Length;
                    
                }
            }

            //Set the direction vectors for MeshLinesUDir
            for (int i = 1; i < uCount - 1; i++)
            {
                // Interior U-line i sits a fraction i/(uCount-1) of the way from umin to umax, for
                // direction and size alike. Example: uCount 5, i 2, start size 1 and end size 3
                // give diffSizePerStep 0.5 and size 2.
                MeshLine uLine = MeshLinesUDir[i];
                for (int j = 0; j < vCount; j++)
                {
                    // A point is blended only when both boundary ends and the point itself are
                    // set; all others keep their values.
                    if (umin.Points[j].ICurvePointSet && umax.Points[j].ICurvePointSet)
                    {

                        Vector3D start = (Vector3D)umin.Points[j].DirU;
                        double startSize = umin.Points[j].SizeU;
                        Vector3D end = (Vector3D)umax.Points[j].DirU;
                        double endSize = umax.Points[j].SizeU;

                        Vector3D diff = end - start;
                        double diffSize = endSize - startSize;
                        Vector3D diffPerStep = diff / (uCount - 1);
                        double diffSizePerStep = diffSize / (uCount - 1);
                        if (uLine.Points[j].ICurvePointSet)
                        {
                            // Renormalized because a linear blend of two unit vectors is generally
                            // shorter than one.
                            uLine.Points[j].DirU = (Vector3DS)(start + diffPerStep * i);
                            uLine.Points[j].DirU.Normalize();
                            uLine.Points[j].SizeU = startSize + diffSizePerStep * i;
                        }
                    }
                }
            }

            for (int i = 1; i < vCount - 1; i++)
            {
                // Same blending across V-lines, with fraction i/(vCount-1) between vmin and vmax.
                MeshLine vLine = MeshLinesVDir[i];
                for (int j = 0; j < uCount; j++)
                {
                    if (vmin.Points[j].ICurvePointSet && vmax.Points[j].ICurvePointSet)
                    {

                        Vector3D start = (Vector3D)vmin.Points[j].DirV;
                        double startSize = vmin.Points[j].SizeV;
                        Vector3D end = (Vector3D)vmax.Points[j].DirV;
                        double endSize = vmax.Points[j].SizeV;

                        Vector3D diff = end - start;
                        double diffSize = endSize - startSize;
                        Vector3D diffPerStep = diff / (vCount - 1);
                        double diffSizePerStep = diffSize / (vCount - 1);
                        if (vLine.Points[j].ICurvePointSet)
                        {
                            vLine.Points[j].DirV = (Vector3DS)(start + diffPerStep * i);
                            vLine.Points[j].DirV.Normalize();
                            vLine.Points[j].SizeV = startSize + diffSizePerStep * (i);
                        }
                    }
                }
            }
        }

        public override double GetArea()
        {
            // Zero until CreateMesh3D has built a mesh.
            if (_mesh3D == null)
            {
                return 0.0;
            }

            return _mesh3D.GetSurfaceArea();

        }

        public override Point3D GetCog()
        {
            // Origin until a mesh exists; otherwise the mesh's centre of volume.
            if (_mesh3D == null)
            {
                return new Point3D(0, 0, 0);
            }

            return _mesh3D.GetCenterOfVolume();
        }

        /// <summary>
        /// Flattens the grid U-line by U-line, so a point's flat index is line index times points
        /// per line plus position. Points whose ICurvePointSet is false are recorded, every
        /// triangle touching them is dropped, and they are then cut from the list. With
        /// computeNormals false the normal list is left untouched, which CreateCopy relies on.
        /// </summary>
        private void CreateMesh3D(bool computeNormals)
        {
            int n = MeshLinesUDir.Count * MeshLinesVDir.Count;

            List<Point3D> points = new(n);
            List<int> triangleIndices = new(n);
            // Filled in ascending order, which the removal step below depends on.
            List<int> interpolatedIndices = [];

            if (computeNormals)
            {
                _normals.Clear();
            }

            for (int i = 0; i < MeshLinesUDir.Count; i++)
            {
                MeshLine meshLine = MeshLinesUDir[i];
                for (int j = 0; j < meshLine.Points.Count; j++)
                {
                    MeshPoint meshPoint = meshLine.Points[j];
                    points.Add(new Point3D(meshPoint.Point.X, meshPoint.Point.Y, meshPoint.Point.Z));

                    if (!meshPoint.ICurvePointSet)
                    {
                        interpolatedIndices.Add(points.Count - 1);
                    }

                    // Normals are added only for set points, so _normals lines up one to one with
                    // the points left after removal. A stored nonzero normal is reused; otherwise
                    // it is fetched from the surface and cached on the point.
                    if (computeNormals && meshPoint.ICurvePointSet)
                    {
                        Vector3DS vector;
                        if (meshPoint.Normal.LengthSquared > 0.0)
                        {
                            vector = meshPoint.Normal;
                        }
                        else
                        {
                            vector = (Vector3DS)SurfacePatch.GetNormal(meshPoint.U, meshPoint.V, false, meshPoint.Point);
                            meshPoint.Normal = vector;
                        }

                        vector.Normalize();
                        _normals.Add((Vector3D)vector);
                    }
                }
            }

            // With no lines this returns before assigning _mesh3D, so any earlier mesh stays, even
            // though _normals may already have been cleared.
            if (MeshLinesUDir.Count <= 0)
            {
                return;
            }

            //We only need to create triangles if there is stuff within the arrays.
            MeshLine firstLine = MeshLinesUDir[0];
            // The first line's point count is the stride for flat indices, so every line is
            // expected to have that many points. Example: four points per line, i 2 and j 1 give
            // corners 4, 5, 8 and 9.
            for (int i = 1; i < MeshLinesUDir.Count; i++)
            {
                for (int j = 1; j < firstLine.Points.Count; j++)
                {
                    // The four corners of one grid cell: corner00 and corner01 on line i-1, corner10 and corner11
                    // on line i. The cell is split along the diagonal from corner01 to corner10.
                    int corner00 = firstLine.Points.Count * (i - 1) + (j - 1);
                    int corner01 = firstLine.Points.Count * (i - 1) + j;
                    int corner10 = firstLine.Points.Count * i + (j - 1);
                    int corner11 = firstLine.Points.Count * i + j;
                    var isTriangle0Good = true;
                    var isTriangle1Good = true;

                    // A triangle is kept only if none of its three corners is an interpolated
                    // point.
                    if (interpolatedIndices.Count > 0)
                    {
                        if (interpolatedIndices.Contains(corner00) ||
                                    interpolatedIndices.Contains(corner01) ||
                                    interpolatedIndices.Contains(corner10))
                        {
                            isTriangle0Good = false;
                        }

                        if (interpolatedIndices.Contains(corner10) ||
                                   interpolatedIndices.Contains(corner01) ||
                                   interpolatedIndices.Contains(corner11))
                        {
                            isTriangle1Good = false;
                        }
                    }

                    if (isTriangle0Good)
                    {
                        triangleIndices.Add(corner00);
                        triangleIndices.Add(corner01);
                        triangleIndices.Add(corner10);
                    }

                    if (isTriangle1Good)
                    {
                        triangleIndices.Add(corner10);
                        triangleIndices.Add(corner01);
                        triangleIndices.Add(corner11);
                    }

                }
            }

            if (interpolatedIndices.Count > 0)
            {
                //Remove all the interpolated points.
                for (int removedCount = 0; removedCount < interpolatedIndices.Count; removedCount++)
                {
                    // Each earlier removal shifts later points down by one, so the stored index
                    // minus removedCount is the point's current position. Triangle indices above
                    // it are decremented; none equals it, since triangles touching it were
                    // dropped. Example: interpolated {3, 7} removes position 3, then position 6.
                    int shiftedInterpolatedIndex = interpolatedIndices[removedCount] - removedCount;
                    points.RemoveAt(shiftedInterpolatedIndex);
                    for (int j = 0; j < triangleIndices.Count; j++)
                    {
                        var originalTriangleIndex = triangleIndices[j];
                        if (originalTriangleIndex > shiftedInterpolatedIndex)
                        {
                            triangleIndices[j] = originalTriangleIndex - 1;
                        }
                    }
                }
            }

            _mesh3D = new TriangularMesh3D(points, triangleIndices, null);
        }

        /// <summary>
        /// Recomputes the normal list as well as the mesh.
        /// </summary>
        public void CreateMesh3D()
        {
            CreateMesh3D(true);
        }
        /// <summary>
        /// Fetches a surface normal for every point whose normal has squared length below
        /// Tolerance.Default, set or not, and leaves all other normals as they are.
        /// </summary>
        public void UpdateMeshPointNormal()
        {
            for (int i = 0; i < MeshLinesUDir.Count; i++)
            {
                MeshLine meshLine = MeshLinesUDir[i];
                for (int j = 0; j < meshLine.Points.Count; j++)
                {
                    MeshPoint meshPoint = meshLine.Points[j];
                    if (meshPoint.Normal.LengthSquared < Tolerance.Default)
                    {
                        Vector3D vector3D = SurfacePatch.GetNormal(meshPoint.U, meshPoint.V, false, meshPoint.Point);
                        meshPoint.Normal = (Vector3DS)vector3D;
                    }
                }
            }
        }

        /// <summary>
        /// Copies each U-line with MeshLine.CreateCopy, then rebuilds the V-lines over the copied
        /// points and relinks NextV and PrevV. Normals go through TransformRelativeVector, as
        /// directions, and CreateMesh3D(false) keeps them instead of recomputing them.
        /// </summary>
        public override MeshBase CreateCopy(SurfacePatch newPatch, TransformationInfo transInfo)
        {
            MeshUV meshGeometry = new(newPatch);

            foreach (MeshLine meshLine in MeshLinesUDir)
            {
                MeshLine meshLine2 = meshLine.CreateCopy(transInfo);
                meshGeometry.MeshLinesUDir.Add(meshLine2);
            }

            for (int i = 0; i < MeshLinesVDir.Count; i++)
            {
                MeshLine meshLine2 = new();
                meshGeometry.MeshLinesVDir.Add(meshLine2);
                for (int j = 0; j < meshGeometry.MeshLinesUDir.Count; j++)
                {
                    // V-line i takes point i of each copied U-line, mirroring Create.
                    MeshPoint meshPoint = meshGeometry.MeshLinesUDir[j].Points[i];
                    if (j > 0)
                    {
                        MeshPoint meshPointPrev = meshLine2.Points[j - 1];
                        meshPointPrev.NextV = meshPoint;
                        meshPoint.PrevV = meshPointPrev;
                    }
                    meshLine2.Points.Add(meshPoint);
                }
            }

            foreach (Vector3D normal in _normals)
            {
                meshGeometry._normals.Add(transInfo.TransformRelativeVector(normal));
            }

            meshGeometry.CreateMesh3D(false);

            return meshGeometry;
        }
    }
}
