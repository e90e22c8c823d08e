/*
 * Splits a pool of face-intersection entries into connected chains and then builds intersection
 * curves over those chains. BuildEntryLists has to run first. It takes a start entry with
 * FindFirst and extends it with FindNext until nothing continues. Each taken entry is removed from
 * the pool, and each finished chain becomes a ListFaceIntersectEntry held by this list with its
 * own named Curve. The BuildIntersectionCurves overloads then build a curve for every chain and
 * append the SubEntries produced by each chain to this list.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable()]
    public class ListListFaceIntersectEntry : List<ListFaceIntersectEntry>
    {
        /// <summary>
        /// Pool that BuildEntryLists drains: every entry placed in a chain is removed from it, so
        /// the caller's collection shrinks as chains are built.
        /// </summary>
        private readonly ListFaceIntersectEntry _entryList;
        private readonly string _baseName;

        public ListListFaceIntersectEntry(ListFaceIntersectEntry entries, string name = null)
        {
            _entryList = entries;
            _baseName = name;
        }

        public void BuildEntryLists(EnumSortCriterion sortBy = EnumSortCriterion.Undefined, bool splitOnOverlap = false)
        {
            // Create curves for each continuous sub-sets
            _entryList.InitCurveBuilding();
            EdgeCurvePointEntry previousPoint;
            FaceIntersectEntry nextFaceInter = _entryList.FindFirst(sortBy, out previousPoint);
            while (nextFaceInter != null)
            {
                // Create a new curve that will take points
                string name = _baseName;
                // Chain names follow the current count: base "A" gives "A", "A_1", "A_2". A null
                // base name yields "", "_1", "_2", because C# concatenates null as empty.
                if (Count > 0)
                    name = name + "_" + Count;
                Curve curve = new Curve { Name = name, ProjectionPlane  = EnumProjection.XYZ, CurvePlane = EnumProjection.XYZ };

                Add(new ListFaceIntersectEntry(curve) { SkipSorting = true, DuplicatesAlreadyRemoved = true, SplitOnOverlap = splitOnOverlap});
                this[Count - 1].Add(nextFaceInter);
                _entryList.Remove(nextFaceInter);

                // The copy keeps the point passed to FindNext separate from the out argument that
                // FindNext overwrites.
                EdgeCurvePointEntry endOfCurvePoint = previousPoint; // The last dump point is the last known point = ahead of next pick, make a copy for the while loop below
                nextFaceInter = _entryList.FindNext(nextFaceInter, endOfCurvePoint, out previousPoint);
                while (nextFaceInter != null)
                {
                    this[Count - 1].Add(nextFaceInter);
                    _entryList.Remove(nextFaceInter);

                    endOfCurvePoint = previousPoint;
                    nextFaceInter = _entryList.FindNext(nextFaceInter, endOfCurvePoint, out previousPoint);
                }
                // Prepare for next batch
                nextFaceInter = _entryList.FindFirst(sortBy, out previousPoint);
            }
        }

        public void BuildIntersectionCurves(PlaneObject planeObj, PlaneObject planeObjStart, PlaneObject planeObjEnd, EnumSortCriterion sortBy, bool onEdgeAllFaces, bool intersectEntriesIfExisting, bool returnExistingCurvesOnIntersectionIfPossible = true)
        {
            // Sub-entries are gathered separately because adding to this list inside its own
            // foreach would throw InvalidOperationException; the appended ones are not processed
            // in this call.
            var intersectForSubEntries = new List<ListFaceIntersectEntry>();
            foreach (var listFaceIntersectEntry in this)
            {
                listFaceIntersectEntry.BuildIntersectionCurve(sortBy, planeObjStart, planeObjEnd, planeObj, onEdgeAllFaces, true, intersectEntriesIfExisting, returnExistingCurvesOnIntersectionIfPossible);
                intersectForSubEntries.AddRange(listFaceIntersectEntry.SubEntries);
            }
            AddRange(intersectForSubEntries);
        }

        public void BuildIntersectionCurves(PlaneObject planeObj, Curve curveStart, Curve curveEnd, EnumSortCriterion sortBy, bool onEdgeAllFaces, bool intersectEntriesIfExisting, bool returnExistingCurvesOnIntersectionIfPossible = true)
        {
            var intersectForSubEntries = new List<ListFaceIntersectEntry>();
            foreach (var listFaceIntersectEntry in this)
            {
                listFaceIntersectEntry.BuildIntersectionCurve(sortBy, curveStart, curveEnd, planeObj, onEdgeAllFaces, true, intersectEntriesIfExisting, returnExistingCurvesOnIntersectionIfPossible);
                intersectForSubEntries.AddRange(listFaceIntersectEntry.SubEntries);
            }
            AddRange(intersectForSubEntries);
        }

        public void BuildIntersectionCurves(EnumSortCriterion sortBy)
        {
            var intersectForSubEntries = new List<ListFaceIntersectEntry>();
            foreach (var listFaceIntersectEntry in this)
            {
                listFaceIntersectEntry.BuildIntersectionCurve(sortBy);
                intersectForSubEntries.AddRange(listFaceIntersectEntry.SubEntries);
            }
            AddRange(intersectForSubEntries);
        }
    }
}
