/*
 * Builds a room from surface limits, each a surface with a GreaterThan or LessThan restriction on
 * an axis, and turns them into surface geometry. The AddSurfaceLimit overloads put a SurfaceObject
 * copy of each surface into the room's GeometryPart. InitializeCurveTable then computes
 * intersection curves for pairs of limits, indexed by their positions in Limits, and
 * GenerateElementaryGeometry relies on that table. Its AddSurfaceLimits step merges limits sharing
 * an owner surface, registers intersecting pairs on each other's surfaces, and removes the merged
 * limits only at its end; per-surface curve and mesh steps then run in parallel. GenerateTopology
 * feeds the SurfaceObjects into the topology.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The class Room is the main class for the generation of Hull Structure
    /// </summary>
    [Serializable]
    public class Room : IDataFlowSource, IDataFlowObject,IDataFlowTarget
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The order of this list matters: the default axis and restriction depend on its count,
        /// and LimitCurveTable is indexed by positions in it.
        /// </summary>
        public List<SurfaceLimit> Limits { get; private set; }
        public List<Room> RoomManipulations { get; private set; }
        public bool IsSymmetric { get; set; }
        public bool IsReflected { get; set; }
        public bool IsAdd { get; set; }
        public bool IsReduction { get; set; }
        public bool IsTemporary { get; set; }
        public int SolidId { get; set; }
        public Room SymmetricPart { get; set; }
        public Room ReflectedPart { get; set; }
        public RefCellTopology Topology { get; private set; }
        public GeometryPart GeometryPart { get; private set; }
        /// <summary>
        /// Upper-triangular table where [i, j] (with i &lt; j) holds the intersection of Limits[i]
        /// and Limits[j]. It is null where no intersection is computed, and it stays null until
        /// InitializeCurveTable runs.
        /// </summary>
        public IntersectionCurve[,] LimitCurveTable { get; set; }
        public Room()
        {
            Limits = new List<SurfaceLimit>();
            RoomManipulations = new List<Room>();
            Topology = new RefCellTopology();
            GeometryPart = new GeometryPart();
            SolidId = 0;
        }

        public void AddSurfaceLimit(Surface surface, EnumIntersectPlane limitAxis, GeometryRestrictions restriction)
        {
            // The copy is registered in this room's GeometryPart before the limit is built, so the
            // limit refers to the room's own surface object.
            SurfaceObject newSurface = new SurfaceObject(surface, surface.Name + "SO", false); //Add as copy
            GeometryPart.Surfaces.Add(newSurface);
            newSurface.GeometryPart = GeometryPart;
            SurfaceLimit newSurfaceLimit = new SurfaceLimit(newSurface, restriction, limitAxis);
            Limits.Add(newSurfaceLimit);
            AddSurfaceLimitToSolidHandler(surface,limitAxis, restriction);
        }

        public void AddSurfaceLimit(EnumIntersectPlane limitAxis, double value, GeometryRestrictions restriction)
        {
            // The limit constructor supplies a surface for the axis value; it is wrapped in a
            // SurfaceObject with the same name, and that object is added to GeometryPart.
            SurfaceLimit newSurfaceLimit = new SurfaceLimit(limitAxis, (double)value, restriction);
            newSurfaceLimit.Surface = new SurfaceObject(newSurfaceLimit.Surface, newSurfaceLimit.Surface.Name, true);
            Limits.Add(newSurfaceLimit);

            GeometryPart.Surfaces.Add(newSurfaceLimit.Surface);
            newSurfaceLimit.Surface.GeometryPart = GeometryPart;

            AddSurfaceLimitToSolidHandler(limitAxis,(double)value, restriction);
        }

        public void AddSurfaceLimitToSolidHandler(Surface surface, EnumIntersectPlane limitAxis, GeometryRestrictions restriction)
        {

        }

        public void AddSurfaceLimitToSolidHandler(EnumIntersectPlane limitAxis, double value, GeometryRestrictions restriction)
        {
            
        }

        public void AddSurfaceLimit(double limitPlaneValue)
        {
            // Axis and restriction are chosen from how many limits already exist; for example,
            // with two limits present this call adds a Y limit with GreaterThan.
            EnumIntersectPlane limitAxis = DefaultLimitAxis();
            GeometryRestrictions restriction = DefaultRestriction();

            AddSurfaceLimit(limitAxis, limitPlaneValue, restriction);           
        }

        public void AddSurfaceLimit(Surface surface)
        {
            EnumIntersectPlane limitAxis = DefaultLimitAxis();
            GeometryRestrictions restriction = DefaultRestriction();

            AddSurfaceLimit(surface, limitAxis, restriction);           
        }

        public void Symmetrize()
        {
            
        }

        public void Reflect()
        {
            
        }

        /// <summary>
        /// Each source limit is copied into this room's GeometryPart under the same name. Limits
        /// whose surface is not a SurfaceObject, or whose copy has no owner surface, are skipped.
        /// </summary>
        public void CopyLimitsFrom(Room roomToCopy)
        {
            for (int i = 0; i < roomToCopy.Limits.Count; i++)
            {
                var limit = roomToCopy.Limits[i];
                var surface = limit.Surface as SurfaceObject;
                var newSurface = surface?.CreateCopy(GeometryPart, surface.Name, new TransformationInfo()) as SurfaceObject;
                if (newSurface?.OwnerSurface != null)
                {
                    // Restriction and axis are taken from the source limit.
                    var newSurfaceLimit = new SurfaceLimit(newSurface, limit.Restriction, limit.RestrictionPlane);
                    // The source limit's Value is carried over only when it is set.
                    if (limit.Value != null) newSurfaceLimit.Value = limit.Value;
                    Limits.Add(newSurfaceLimit);
                }
            }
        }
        
        /// <summary>
        /// The first six limits alternate GreaterThan and LessThan, so together with
        /// DefaultLimitAxis they bound the room on both sides of X, then Y, then Z; from the
        /// seventh limit on, the result is Undefined.
        /// </summary>
        GeometryRestrictions DefaultRestriction()
        {
            int limitCount = Limits.Count;
            switch (limitCount)
            {
                case 0:
                    return GeometryRestrictions.GreaterThan;
                case 1:
                    return GeometryRestrictions.LessThan;
                case 2:
                    return GeometryRestrictions.GreaterThan;
                case 3:
                    return GeometryRestrictions.LessThan;
                case 4:
                    return GeometryRestrictions.GreaterThan;
                case 5:
                    return GeometryRestrictions.LessThan;
                default:
                    return GeometryRestrictions.Undefined;
            }
        }
        /// <summary>
        /// Two limits per axis in the order X, X, Y, Y, Z, Z, matching DefaultRestriction's
        /// alternation; a count above five gives Undefined.
        /// </summary>
        EnumIntersectPlane DefaultLimitAxis()
        {
            int limitCount = Limits.Count;
            switch (limitCount)
            {
                case 0:
                    return EnumIntersectPlane.X;
                case 1:
                    return EnumIntersectPlane.X;
                case 2:
                    return EnumIntersectPlane.Y;
                case 3:
                    return EnumIntersectPlane.Y;
                case 4:
                    return EnumIntersectPlane.Z;
                case 5:
                    return EnumIntersectPlane.Z;
                default:
                    return EnumIntersectPlane.Undefined;
            }
        }

        public void GenerateElementaryGeometry()
        {
            // AddSurfaceLimits reads LimitCurveTable, so InitializeCurveTable must have run on the
            // current Limits before this call, or indexing the table fails.
            AddSurfaceLimits();
            AddCurvesToAndPrepareLimitSurfaces();
        }
        
        public void AddCurvesToAndPrepareLimitSurfaces()
        {
            // Limits are processed concurrently; the four steps on one surface run in order, and
            // limits whose surface is not a SurfaceObject are skipped.
            Parallel.ForEach(Limits, new SurfaceGeometryParallelOptions(), limit =>
            {
                var surface = limit.Surface as SurfaceObject;
                if (surface != null)
                {
                    surface.AddAndTrimLimitCurves();
                    surface.AddAndTrimOwnerSurfaceCurves();
                    surface.IncludeCurvesWithinLimit();
                    surface.PrepareSurfaceMesh();
                }
            });
        }

        /// <summary>
        /// sets the limitsurfaces according to the limitplanes
        /// </summary>
        public void AddSurfaceLimits()
        {
            // Maps the name of a kept limit to the later limits that share its owner surface;
            // those later limits are also listed in surfaceRemovalList and are dropped at the end.
            var surfaceDicitionary = new Dictionary<string, List<SurfaceLimit>>();
            var surfaceRemovalList = new List<SurfaceLimit>();
            // First pass: in each pair where both limits wrap the same owner surface, the later
            // limit is merged into the earlier one. A limit already merged is skipped, so it
            // cannot become a key itself; with owners A, A, A the second and third limits are both
            // listed under the first limit's name.
            for (int k = 0; k < Limits.Count - 1; k++)
            {
                SurfaceLimit limit1 = Limits[k];
                if (surfaceRemovalList.Contains(limit1))
                    continue;
                for (int l = k + 1; l < Limits.Count; l++)
                {
                    SurfaceLimit limit2 = Limits[l];
                    if (surfaceRemovalList.Contains(limit2))
                        continue;
                    // Every limit must wrap a SurfaceObject, because grouping compares owner
                    // surfaces.
                    if (!(limit1?.Surface is SurfaceObject && limit2?.Surface is SurfaceObject))
                        throw new Exception("Error in generation of Room " + Name);
                    SurfaceObject srf1 = (SurfaceObject)limit1.Surface;
                    SurfaceObject srf2 = (SurfaceObject)limit2.Surface;
                    Surface ownerSurface1 = srf1.OwnerSurface;
                    Surface ownerSurface2 = srf2.OwnerSurface;
                    if (ownerSurface1 == ownerSurface2)
                    {
                        surfaceRemovalList.Add(limit2);
                        if (surfaceDicitionary.TryGetValue(limit1.Name, out var restrictions))
                        {
                            restrictions.Add(limit2);
                        }
                        else
                        {
                            restrictions = new List<SurfaceLimit>();
                            restrictions.Add(limit2);
                            surfaceDicitionary.Add(limit1.Name, restrictions);
                        }
                    }
                }
            }
            // Second pass: walks the same index pairs as LimitCurveTable. The removed limits are
            // still in Limits here, so positions match the table.
            for (var i = 0; i < Limits.Count - 1; i++)
            {
                SurfaceLimit limit1 = Limits[i];
                for (int j = i + 1; j < Limits.Count; j++)
                {
                    // limit1 is reset for each j because a previous pair may have replaced it with
                    // its kept limit.
                    limit1 = Limits[i];
                    SurfaceLimit limit2 = Limits[j];
                    if (limit1 == null || limit2 == null)
                        throw new Exception("Error in generation of Room " + Name);

                    if (LimitCurveTable[i, j] != null)
                    {
                        List<Curve> curves = LimitCurveTable[i, j].Curves;
                        if (curves.Count != 0)
                        {
                            // Only pairs with at least one curve having two or more points and at
                            // least one segment are used.
                            if (!curves.All(c => c.CurvePoints.Count < 2 || c.Segments.Count == 0))
                            {
                                bool newCombination = false;
                                // A merged limit is replaced by the kept limit it was listed
                                // under, found by name, so intersections are attached to the
                                // surviving limit.
                                if (surfaceRemovalList.Contains(limit1))
                                {
                                    foreach (KeyValuePair<string, List<SurfaceLimit>> test in surfaceDicitionary)
                                    {
                                        if (test.Value.Contains(limit1))
                                        {
                                            limit1 = Limits.Find(lim => lim.Name == test.Key);
                                            newCombination = true;
                                            break;
                                        }
                                    }
                                }
                                if (surfaceRemovalList.Contains(limit2))
                                {
                                    foreach (KeyValuePair<string, List<SurfaceLimit>> test in surfaceDicitionary)
                                    {
                                        if (test.Value.Contains(limit2))
                                        {
                                            limit2 = Limits.Find(lim => lim.Name == test.Key);
                                            newCombination = true;
                                            break;
                                        }
                                    }
                                }

                                var surface1 = limit1.Surface as SurfaceObject;
                                var surface2 = limit2.Surface as SurfaceObject;

                                if (surface1 == null || surface2 == null)
                                    throw new Exception("Error in generation of Room " + Name);
                                if (newCombination)
                                {
                                    // First time this kept pair is met: the two limits are
                                    // registered on each other's surfaces.
                                    if (!surface1.LimitSurfaces.Exists(lim => lim.Surface == limit2.Surface))
                                    {
                                        GeometryRestrictions limit1Restriction = limit1.Restriction;
                                        EnumIntersectPlane limit1RestrictionPlane = limit1.RestrictionPlane;

                                        GeometryRestrictions limit2Restriction = limit2.Restriction;
                                        EnumIntersectPlane limit2RestrictionPlane = limit2.RestrictionPlane;

                                        // When both limits restrict on the same plane, a merged
                                        // sub-limit with a different plane is used for one side;
                                        // the first limit's sub-limits are checked before the
                                        // second's.
                                        if (limit1RestrictionPlane == limit2RestrictionPlane)
                                        {
                                            if (surfaceDicitionary.TryGetValue(limit1.Name, out List<SurfaceLimit> sublimits))
                                            {
                                                foreach (SurfaceLimit lim in sublimits)
                                                {
                                                    if (lim.RestrictionPlane != limit1RestrictionPlane)
                                                    {
                                                        limit1RestrictionPlane = lim.RestrictionPlane;
                                                        limit1Restriction = lim.Restriction;
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (surfaceDicitionary.TryGetValue(limit2.Name, out sublimits))
                                            {
                                                foreach (SurfaceLimit lim in sublimits)
                                                {
                                                    if (lim.RestrictionPlane != limit2RestrictionPlane)
                                                    {
                                                        limit2RestrictionPlane = lim.RestrictionPlane;
                                                        limit2Restriction = lim.Restriction;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        var limit1Copy = new SurfaceLimit(limit1.Surface, limit1Restriction, limit1RestrictionPlane);
                                        var limit2Copy = new SurfaceLimit(limit2.Surface, limit2Restriction, limit2RestrictionPlane);

                                        // Each surface receives a limit naming the other surface,
                                        // with that surface's restriction.
                                        surface1.AddSurfaceLimit(limit2Copy);
                                        surface2.AddSurfaceLimit(limit1Copy);

                                        foreach (Curve curve in curves)
                                        {
                                            if (curve.CurvePoints.Count >= 2 && curve.Segments.Count >= 1)
                                            {
                                                // Each usable curve is copied twice, and each copy
                                                // is named after the surface whose limit holds it.
                                                // For example, with surfaces Deck and Wall and curve
                                                // c, the limit on Wall gets Wall_c.
                                                Curve intCurve1 = curve.CreateCopy();
                                                intCurve1.Name = limit1.Surface.Name + "_" + curve.Name;
                                                intCurve1.GeometryPart = GeometryPart;
                                                Curve intCurve2 = curve.CreateCopy();
                                                intCurve2.Name = limit2.Surface.Name + "_" + curve.Name;
                                                intCurve2.GeometryPart = GeometryPart;
                                                limit1Copy.IntersectionCurves.Add(intCurve2);
                                                limit2Copy.IntersectionCurves.Add(intCurve1);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The pair was already registered, so the merged
                                        // sub-limits' restrictions are added to the existing entry
                                        // on the other surface; the first limit's sub-limits take
                                        // precedence.
                                        if (surfaceDicitionary.TryGetValue(limit1.Name, out List<SurfaceLimit> sublimits))
                                        {
                                            SurfaceLimit existingRes = surface2.LimitSurfaces.Find(lim => lim.Surface == limit1.Surface);
                                            if (existingRes != null)
                                            {
                                                foreach (SurfaceLimit lim in sublimits)
                                                {
                                                    existingRes.AddAdditionalRestriction(lim.Restriction, lim.RestrictionPlane);
                                                }
                                            }
                                        }
                                        else if (surfaceDicitionary.TryGetValue(limit2.Name, out sublimits))
                                        {
                                            SurfaceLimit existingRes = surface1.LimitSurfaces.Find(lim => lim.Surface == limit2.Surface);
                                            if (existingRes != null)
                                            {
                                                foreach (SurfaceLimit lim in sublimits)
                                                {
                                                    existingRes.AddAdditionalRestriction(lim.Restriction, lim.RestrictionPlane);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Plain case with no merged limit involved: each surface gets
                                    // a limit for the other with the original restriction and
                                    // plane, plus named copies of the usable curves.
                                    var limit1Copy = new SurfaceLimit(limit1.Surface, limit1.Restriction, limit1.RestrictionPlane);
                                    var limit2Copy = new SurfaceLimit(limit2.Surface, limit2.Restriction, limit2.RestrictionPlane);

                                    surface1.AddSurfaceLimit(limit2Copy);
                                    surface2.AddSurfaceLimit(limit1Copy);

                                    foreach (Curve curve in curves)
                                    {
                                        if (curve.CurvePoints.Count >= 2 && curve.Segments.Count >= 1)
                                        {
                                            Curve intCurve1 = curve.CreateCopy();
                                            intCurve1.Name = limit1.Surface.Name + "_" + curve.Name;
                                            intCurve1.GeometryPart = GeometryPart;
                                            Curve intCurve2 = curve.CreateCopy();
                                            intCurve2.Name = limit2.Surface.Name + "_" + curve.Name;
                                            intCurve2.GeometryPart = GeometryPart;
                                            limit1Copy.IntersectionCurves.Add(intCurve2);
                                            limit2Copy.IntersectionCurves.Add(intCurve1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Remove merged limitsurfaces AT LAST
            foreach (var item in surfaceRemovalList)
            {
                SurfaceLimit changeableLimit = null;
                for (int i = 0; i < Limits.Count; i++)
                {
                    SurfaceLimit limit = Limits[i];
                    // Another limit with the same name, if any, keeps the removed limit's
                    // restriction as an additional restriction.
                    if (limit != item && limit.Name == item.Name)
                    {
                        changeableLimit = limit;
                        break;
                    }
                }
                changeableLimit?.AddAdditionalRestriction(item.Restriction, item.RestrictionPlane);
                Limits.Remove(item);
            }
        }

        public void InitializeCurveTable(GeometryPart part)
        {
            // The table is sized from the current count, so limits added or removed afterwards
            // leave it out of step.
            LimitCurveTable = new IntersectionCurve[Limits.Count, Limits.Count];

            for (int i = 0; i < Limits.Count; i++)
            {
                SurfaceLimit limit1 = Limits[i];

                for (int j = 0; j < Limits.Count; j++)
                {
                    SurfaceLimit limit2 = Limits[j];
                    // Only j > i is filled; the diagonal and lower half stay null, so each pair is
                    // computed once.
                    if (j >= 0 && j < i + 1)
                    {
                        LimitCurveTable[i, j] = null;
                    }
                    else if (SurfaceLimit.AreLimitOpposite(limit1, limit2))
                    {
                        LimitCurveTable[i, j] = null;
                    }
                    else
                    {
                        var s1 = limit1.Surface as SurfaceObject;
                        var s2 = limit2.Surface as SurfaceObject;
                        if (s1 == null || s2 == null)
                            throw new Exception("Error in generation of Room " + Name);
                        Surface ownerSurface1 = s1.OwnerSurface;
                        Surface ownerSurface2 = s2.OwnerSurface;
                        // Limits on the same owner surface get no curve; AddSurfaceLimits merges
                        // them instead.
                        if (ownerSurface1 == ownerSurface2)
                        {
                            LimitCurveTable[i, j] = null;
                        }
                        else
                        {
                            // For owners named Deck and Wall, the curve is named
                            // intersection_Deck_Wall.
                            string name = "intersection_" + s1.OwnerSurface.Name + "_" + s2.OwnerSurface.Name;
                            LimitCurveTable[i, j] = part.CreateIntersectionCurve(name, ownerSurface1, ownerSurface2);
                        }
                    }
                }
            }
        }

        public void GenerateTopology()
        {
            // Only SurfaceObject entries of GeometryPart go into the topology, and Generate runs
            // after all of them are added.
            foreach (var surface in GeometryPart.Surfaces)
            {
                if (surface is SurfaceObject)
                    Topology.Add(surface);
            }
            Topology.Generate();
        }

        private void UpdateGeometry()
        {

        }

        /// <summary>
        /// Not written by XmlSerializer, so after deserialization it stays null until it is
        /// assigned again.
        /// </summary>
        [XmlIgnore]
        public IDataFlowEntry DataFlowEntry { get; set; }

        /// <summary>
        /// Notify all DataNodes with a reference to this dataelement that this element has been updated.
        /// </summary>
        public void NotifyChanged()
        {
            // DataFlowEntry is dereferenced without a check, so it must be assigned before this is
            // called.
            DataFlowEntry.NotifyChanged(this);
        }

        /// <summary>
        /// Add a relationship to a given dataelement. This dataelemnt will be updated each time the source is updated.
        /// </summary>
        public void AddReference(IDataFlowSource source)
        {
            // The reference is recorded only when both this room and the source have a data-flow
            // entry; otherwise the call does nothing.
            if (DataFlowEntry != null && source.DataFlowEntry != null)
                this.DataFlowEntry.AddReference(source);
        }

        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            UpdateGeometry();
        }

        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }

        public List<LimitRestriction> GetLimitRestrictions(string surfaceName)
        {
            var list = new List<LimitRestriction>();
            // Only the first limit whose surface has this name is used: its main restriction comes
            // first, then its additional ones. If no limit matches, the list is empty.
            foreach (var limit in Limits)
            {
                if (limit.Surface.Name == surfaceName)
                {
                    list.Add(new LimitRestriction(limit.Restriction, limit.RestrictionPlane));
                    if (limit.AdditionalRestrictions.Count > 0)
                    {
                        foreach (var additionalLimit in limit.AdditionalRestrictions)
                        {
                            list.Add(new LimitRestriction(additionalLimit.Restriction, additionalLimit.RestrictionPlane));
                        }
                    }
                    break;
                }
            }
            return list;
        }
    }
}
