/*
 * Keeps cross sections of a set of surfaces keyed by their rounded position, and converts between
 * 3D points, girth lengths and UV coordinates. Create and CreateSections register sections one
 * after another and then build their curves in parallel. Queries at other positions build a
 * section on demand and cache it in a concurrent dictionary. The transform function chosen in the
 * constructor sets how ComputeUVPoint forms UV values and how PointsComparerByLocation orders
 * points. CopyFrom fills this table from another one through a transformation.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading.Tasks;

    using GALDALOR.Commons.Plugin.Service.Helpers;
    using GALDALOR.Commons.RefGeometry;

    using Point3D = OBBEBEX.One.Geometry.Point3D;
    using Vector3D = OBBEBEX.One.Geometry.Vector3D;

    public class SectionTable
    {
        private List<Surface> surfaces;
        /// <summary>
        /// Created lazily, so Surfaces is never null.
        /// </summary>
        public List<Surface> Surfaces => this.surfaces ?? (this.surfaces = new List<Surface>());

        /// <summary>
        /// Sections created by Create or CreateSections, keyed by SectionPosInMToKey; a position
        /// whose key is already present adds nothing.
        /// </summary>
        public Dictionary<int, Section> Sections { get; } = new Dictionary<int, Section>();

        public TransformFunctionUv3D TransformFunction { get; }

        public bool IsValid
        {
            get
            {
                // A valid table has both end sections, at least two sections, and at least one
                // curve in every section.
                if (this.SectionStart == null || this.SectionEnd == null || this.Sections.Count < 2)
                {
                    return false;
                }
                return this.Sections.All(s => (s.Value.Curves != null) && s.Value.Curves.Any());
            }
        }

        /// <summary>
        /// Sections built on demand by lookups at positions that Sections lacks; it is a concurrent
        /// dictionary because such lookups may come from several threads.
        /// </summary>
        private readonly ConcurrentDictionary<int, Section> _internalSections = new ConcurrentDictionary<int, Section>();

        private readonly EnumIntersectPlane _direction;
        private readonly EnumSortCriterion _sortCriterion;

        public SectionTable(List<Surface> surfaces, EnumIntersectPlane direction, EnumSortCriterion sortCriterion, EnumUVPlane uvTransformation)
        {
            this.Surfaces.AddRange(surfaces);
            // Undefined falls back to the X-girth transform. YGirth and ZGirth leave
            // TransformFunction null, so ComputeUVPoint then returns null and UpdateTopologyUV
            // does nothing.
            switch (uvTransformation)
            {
                case EnumUVPlane.Undefined:
                    this.TransformFunction = new TransformFunctionXGirth(this);
                    break;
                case EnumUVPlane.XY:
                    this.TransformFunction = new TransformFunctionXY(surfaces);
                    break;
                case EnumUVPlane.XZ:
                    this.TransformFunction = new TransformFunctionXZ(surfaces);
                    break;
                case EnumUVPlane.YZ:
                    this.TransformFunction = new TransformFunctionYZ(surfaces);
                    break;
                case EnumUVPlane.XGirth:
                    this.TransformFunction = new TransformFunctionXGirth(this);
                    break;
                case EnumUVPlane.YGirth:
                case EnumUVPlane.ZGirth:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(uvTransformation), uvTransformation, null);
            }
            this._direction = direction;
            this._sortCriterion = sortCriterion;
        }

        public void Create(double coordStart, double coordEnd, int sectionsCount)
        {
            if (this.Surfaces.Count == 0)
            {
                return;
            }
            // Spreads the positions evenly, both ends included: start 0, end 10 and count 3 give
            // lastIndex 2 and positions 0, 5, 10. A count below 3 still yields the two end
            // positions.
            var framePositionList = new List<double> { coordStart };
            var lastIndex = sectionsCount - 1;
            for (var i = 1; i < lastIndex; i++)
            {
                framePositionList.Add(coordStart + (coordEnd - coordStart) * 1.0 * i / lastIndex);
            }
            framePositionList.Add(coordEnd);

            CreateSections(framePositionList);
        }

        public Section SectionStart { get; private set; }
        public Section SectionEnd { get; private set; }

        public void CreateSections(List<double> framePosListInM)
        {
            if (framePosListInM.Count < 2)
            {
                return;
            }
            var allSections = new List<KeyValuePair<int, Section>>();
            // Start and end are handled apart from the middle so SectionStart and SectionEnd can
            // be set. Each stays unchanged when its key is already in Sections.
            if (LookupOrCreateSection(framePosListInM[0], out var section))
            {
                allSections.Add(section);
                this.SectionStart = section.Value;
            }

            for (var i = 1; i < framePosListInM.Count - 1; i++)
            {
                if (LookupOrCreateSection(framePosListInM[i], out section))
                {
                    allSections.Add(section);
                }
            }

            if (LookupOrCreateSection(framePosListInM[framePosListInM.Count - 1], out section))
            {
                allSections.Add(section);
                this.SectionEnd = section.Value;
            }

            // Sections are registered sequentially above, so only one thread writes to the
            // Dictionary. The parallel loop only builds curves, each on its own Section.
            Parallel.ForEach(allSections, section =>
            {
                CreateSectionCurve(section.Value);
            });
        }

        private void CreateSectionCurve(Section section)
        {
            section.CreateCurve(this._direction, this.Surfaces, this._sortCriterion);
        }

        public int SectionPosInMToKey(double posInM)
        {
            // Rounds to three decimals and scales to an integer: 2.5004 becomes 2.5 and key 2500.
            // Positions that round to the same value share one section.
            return (int)(Math.Round(posInM, 3) * 1000);
        }

        private bool LookupOrCreateSection(double posInM, out KeyValuePair<int, Section> sectionEntry)
        {
            // The out entry stays default when the key already exists; false means there is no new
            // section to build.
            sectionEntry = new KeyValuePair<int, Section>();
            var key = this.SectionPosInMToKey(posInM);
            if (Sections.ContainsKey(key))
            {
                return false;
            }

            var section = new Section { UValue = posInM };
            sectionEntry = new KeyValuePair<int, Section>(key, section);
            Sections.Add(key, section);
            return true;
        }

        private Section LookupOrCreateInternalSection(double posInM)
        {
            Section section;
            int key = this.SectionPosInMToKey(posInM);
            // Public sections take precedence over the internal cache.
            if (Sections.TryGetValue(key, out section))
            {
                return section;
            }
            if (_internalSections.TryGetValue(key, out section))
            {
                return section;
            }

            // The curve is built before the section is cached, so a section added here is complete
            // when others can see it. If another thread added the key first, TryAdd leaves that
            // entry and this call returns its own section.
            section = new Section { UValue = posInM };
            this.CreateSectionCurve(section);
            _internalSections.TryAdd(key, section);
            return section;
        }

        /// <summary>
        /// Unlike the other lookups, this one never builds a section; it returns null when neither
        /// dictionary has the position.
        /// </summary>
        public Section LookupSection(double posInM)
        {
            Section section;
            int key = this.SectionPosInMToKey(posInM);
            if (this.Sections.TryGetValue(key, out section))
            {
                return section;
            }
            if (_internalSections.TryGetValue(key, out section))
            {
                return section;
            }
            return null;
        }

        public double GetTotalCurveLength(double x)
        {
            var section = this.LookupOrCreateInternalSection(x);
            // The section's arc length stays 0 when no curve could be built; -1 comes only from a
            // null section.
            return section?.ArcLength ?? -1;
        }

        public double GetTotalCurveLength(double x, out Section section)
        {
            section = this.LookupOrCreateInternalSection(x);
            return section?.ArcLength ?? -1;
        }

        public double GetGirthLength(Point3D p3D)
        {
            // The point's X coordinate selects the section, whatever _direction is.
            var section = this.LookupOrCreateInternalSection(p3D.X);
            return section != null ? GetCurveLength(section, p3D) : -1;
        }

        public double GetGirthLength(OBBEBEX.One.Geometry.Point3D p3D, out Section section)
        {
            section = this.LookupOrCreateInternalSection(p3D.X);
            return section != null ? GetCurveLength(section, p3D) : -1;
        }

        public List<Tuple<double, CurvePoint>> GetPointsAndLengths(double position, EnumIntersectPlane axis, double coordinate)
        {
            var section = this.LookupOrCreateInternalSection(position);
            return section != null ? this.GetPointsAndLengths(section, axis, coordinate) : new List<Tuple<double, CurvePoint>>();
        }

        public Tuple<double, CurvePoint> GetPointAndLength(double position, double arcLength)
        {
            var p3D = this.GetPointAtLength(position, arcLength);
            // The UV value uses the requested arcLength, not a length measured at the returned
            // point.
            var cp = new CurvePoint(p3D, this.ComputeUVPoint(p3D, arcLength));
            return new Tuple<double, CurvePoint>(arcLength, cp);
        }

        public double GetGirthLength(double xValue, EnumIntersectPlane axis, double coordinate)
        {
            var section = this.LookupOrCreateInternalSection(xValue);
            return section != null ? GetCurveLength(section, axis, coordinate) : -1;
        }

        public double GetGirthLength(double xValue, EnumIntersectPlane axis, OBBEBEX.One.Geometry.Point3D point)
        {
            // Only the Y and Z axes take a coordinate from the point; any other axis passes -1.
            var coord = -1.0;
            if (axis == EnumIntersectPlane.Y)
            {
                coord = point.Y;
            }
            else if (axis == EnumIntersectPlane.Z)
            {
                coord = point.Z;
            }
            var section = this.LookupOrCreateInternalSection(xValue);
            return section != null ? GetCurveLength(section, axis, coord) : -1;
        }

        public Point3D GetPointAtLength(double X, double girthLength)
        {
            var section = this.LookupOrCreateInternalSection(X);
            // Falls back to a new Point3D when no section is found.
            return section?.GetPointAtLength(girthLength) ?? new Point3D();
        }


        private static double GetCurveLength(Curve curve, Point3D p3D)
        {
            // Projects the point onto the curve within Snap, then measures the arc length from the
            // curve start to that projection.
            var pNear = curve.NearestPointOnCurve(p3D, Tolerance.Snap);

            return curve.GetArcLengthAtPoint(pNear);
        }

        private static double GetCurveLength(Curve curve, EnumIntersectPlane axis, double coordinate)
        {
            return curve.GetArcLength(axis, coordinate);
        }

        private static double GetCurveLength(Section section, Point3D p3D)
        {
            if (section.Curves.Count == 0)
            {
                return -1;
            }
            return GetCurveLength(section.Curves[0], p3D);
        }

        public PointUV ComputeUVPoint(Point3D p3D, double arcLengthAtPoint)
        {
            // XGirth pairs the point's X with its girth length, and the plane transforms drop the
            // third coordinate. Any other transform function, or none, yields null.
            if (this.TransformFunction is TransformFunctionXGirth)
            {
                return new PointUV(p3D.X, arcLengthAtPoint);
            }
            if (this.TransformFunction is TransformFunctionXY)
            {
                return new PointUV(p3D.X, p3D.Y);
            }
            if (this.TransformFunction is TransformFunctionXZ)
            {
                return new PointUV(p3D.X, p3D.Z);
            }
            if (this.TransformFunction is TransformFunctionYZ)
            {
                return new PointUV(p3D.Y, p3D.Z);
            }
            return null;
        }
        private List<Tuple<double, CurvePoint>> GetPointsAndLengths(Section section, EnumIntersectPlane axis, double coordinate)
        {
            if (section.Curves.Count == 0)
            {
                return new List<Tuple<double, CurvePoint>>();
            }
            var list = new List<Tuple<double, CurvePoint>>();
            double girthTotal = 0;
            // Girth builds up segment by segment: with segments of length 3 and 4, a hit 1.5 along
            // the second gives 4.5. The segments include the extension added by
            // Section.CreateCurve, so a hit can lie past the section's ArcLength.
            foreach (var cSeg in section.Curves[0].Segments)
            {
                List<Point3D> pList;
                List<double> lengths;
                if (cSeg.IntersectAxis(axis, coordinate, 0, cSeg.Spline3D.Length, out pList, out lengths))
                {
                    for (var i = 0; i < pList.Count; i++)
                    {
                        var gLength = girthTotal + cSeg.Spline3D.GetLength(lengths[i]);

                        var p3D = new CurvePoint(pList[i], this.ComputeUVPoint(pList[i], gLength));
                        list.Add(new Tuple<double, CurvePoint>(gLength, p3D));
                    }
                }
                // The full segment length is added whether or not the segment was hit, so later
                // hits are measured from the curve start.
                var addGirth = cSeg.Spline3D.GetLength(cSeg.Spline3D.Length);
                girthTotal += addGirth;
            }
            return list;
        }

        private static double GetCurveLength(Section section, EnumIntersectPlane axis, double coordinate)
        {
            if (section.Curves.Count == 0)
            {
                return -1;
            }

            return section.Curves.Count == 0 ? -1 : GetCurveLength(section.Curves[0], axis, coordinate);
        }

        public void SortCurvePointsByLocation(ref List<IntersectionPointDataUV> points)
        {
            // A stable sort keeps the input order of points the comparer calls equal, including
            // points without a PointUV.
            GALDALOR.Commons.Plugin.Service.Helpers.ListSortHelper.StableSortList(ref points, this.PointsComparerByLocation);
        }

        private int PointsComparerByLocation(IntersectionPointDataUV cp1, IntersectionPointDataUV cp2)
        {
            if (cp1.PointUV == null || cp2.PointUV == null)
            {
                return 0;
            }
            // X sections sort ascending by U and Z sections by V. Y sections sort by V under the
            // XY transform and by U otherwise. Any other direction throws.
            switch (this._direction)
            {
                case EnumIntersectPlane.X:
                    if (cp2.PointUV.U > cp1.PointUV.U)
                    {
                        return -1;
                    }
                    if (cp2.PointUV.U < cp1.PointUV.U)
                    {
                        return 1;
                    }
                    return 0;
                case EnumIntersectPlane.Y:
                    if (this.TransformFunction is TransformFunctionXY)
                    {
                        if (cp2.PointUV.V > cp1.PointUV.V)
                        {
                            return -1;
                        }
                        if (cp2.PointUV.V < cp1.PointUV.V)
                        {
                            return 1;
                        }
                        return 0;
                    }
                    if (cp2.PointUV.U > cp1.PointUV.U)
                    {
                        return -1;
                    }
                    if (cp2.PointUV.U < cp1.PointUV.U)
                    {
                        return 1;
                    }
                    return 0;
                case EnumIntersectPlane.Z:
                    if (cp2.PointUV.V > cp1.PointUV.V)
                    {
                        return -1;
                    }
                    if (cp2.PointUV.V < cp1.PointUV.V)
                    {
                        return 1;
                    }
                    return 0;
            }
            throw new ArgumentOutOfRangeException();
        }

        public bool IsEqualTo(OBBEBEX.One.Geometry.Point3D p3D, double sectionValue)
        {
            // Tests whether the point lies on the section plane at sectionValue along the table's
            // direction, within Snap1D.
            switch (this._direction)
            {
                case EnumIntersectPlane.X:
                    return Math.Abs(p3D.X - sectionValue) < Tolerance.Snap1D;
                case EnumIntersectPlane.Y:
                    return Math.Abs(p3D.Y - sectionValue) < Tolerance.Snap1D;
                case EnumIntersectPlane.Z:
                    return Math.Abs(p3D.Z - sectionValue) < Tolerance.Snap1D;
            }

            throw new ArgumentOutOfRangeException();
        }

        public void UpdateTopologyUV(RefTopology topology)
        {
            // The null-conditional covers YGirth and ZGirth, which leave no transform function.
            this.TransformFunction?.UpdateTopologyUV(topology);
        }

        public Curve GetIntersectingCurve(double u, Point3D p3D)
        {
            var section = LookupOrCreateInternalSection(u);
            if (section == null)
            {
                return null;
            }
            if (section.Curves.Count == 0)
            {
                return null;
            }
            if (section.Curves[0].IntersectionEntries == null)
            {
                return null;
            }
            // Returns the first intersection curve of the first curve point that has any and lies
            // within snap distance of p3D, or null when none matches.
            foreach (var cp in section.Curves[0].CurvePoints)
            {
                if (cp.IntersectionCurves.Count > 0)
                {
                    if ((cp.Point3D - p3D).LengthSquared < Tolerance.SnapSquared)
                    {
                        return cp.IntersectionCurves[0];
                    }
                }
            }
            return null;
        }

        public void CopyFrom(SectionTable originalTable, TransformationInfo transInfo)
        {
            foreach (var originalSection in originalTable.Sections)
            {
                // Sections already here under the same key are reused and overwritten. Sections
                // only this table holds are kept, and internal sections are not copied.
                if (!this.Sections.ContainsKey(originalSection.Key))
                {
                    this.Sections.Add(originalSection.Key, new Section());
                }
                this.Sections[originalSection.Key].CopyFrom(originalSection.Value, transInfo);

                // Re-assign reference
                if (originalTable.SectionStart == originalSection.Value)
                {
                    // Start and end are matched by reference, so they point at this table's
                    // copies; because of the else-if, a section that is both start and end sets
                    // only SectionStart.
                    this.SectionStart = this.Sections[originalSection.Key];
                }
                else if (originalTable.SectionEnd == originalSection.Value)
                {
                    this.SectionEnd = this.Sections[originalSection.Key];
                }
            }
        }
    }
}
