/*
 * Builds and maintains the UV samples where a face's surface crosses an intersection plane.
 * IntersectUVMeshFromEntryList fixes one parameter at each grid value made by
 * InitializeUvEntriesLists and root-finds the other through DiffSurfPlane, which is the signed
 * squared distance to _intersectPlane. Accepted samples become UVEntry objects; the two insert
 * methods splice them into the shared found list and keep each UVIntersectionRange's global slice
 * of that list consistent. Discontinuity values then flag neighbouring entries in found as
 * boundary ends and starts. FindConnectedEdgeOnFaceAtVertex and AddIfValueNotExisting are separate
 * topology and point-list helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
	public partial class FaceIntersectHelper
	{
        private partial class UVIntersectionRange
        {
            internal EnumIntersectDirection Direction { get; set; }
            internal double MinVal { get; private set; }
            internal double MaxVal { get; private set; }
            internal double MinLockVal { get; private set; }
            internal double MaxLockVal { get; private set; }
            /// <summary>
            /// GlobalStartIndex and GlobalEndIndex are a half-open slice of found: the insert
            /// methods keep End = Start + Entries.Count, so a range starting at 5 with 3 entries
            /// owns found[5], found[6] and found[7].
            /// </summary>
            internal int GlobalStartIndex { get; set; }
            internal int GlobalEndIndex { get; set; }
        }
		/// <summary>
		/// Wraps either an edge point entry or a free intersection point. Only one of the two is
		/// set, depending on the constructor used.
		/// </summary>
		private class FaceIntersectionPoint
		{
            internal EdgeCurvePointEntry EdgePoint { get; }

			private readonly CurvePoint intersectionPoint;
			internal CurvePoint Point
		    {
		        // For edge-based instances the point is read from the entry on each access, and
		        // intersectionPoint stays unset.
		        get { return EdgePoint == null ? intersectionPoint : EdgePoint.Point; }
		    }

			/// <summary>
			/// True whenever no edge entry was given, which is the case for the CurvePoint
			/// constructor.
			/// </summary>
			internal bool IsInternalPoint
		    {
		        get { return EdgePoint == null; }
		    }

			internal bool OnIntersectionFaceBoundary { get; }

            internal FaceIntersectionPoint(EdgeCurvePointEntry point)
            {
                EdgePoint = point;
                OnIntersectionFaceBoundary = false;
            }

            internal FaceIntersectionPoint(EdgeCurvePointEntry point, bool onIntersectionFaceBoundary)
			{
			    EdgePoint = point;
				OnIntersectionFaceBoundary = onIntersectionFaceBoundary;
			}

			internal FaceIntersectionPoint(CurvePoint point)
			{
				intersectionPoint = point;
				OnIntersectionFaceBoundary = false;
			}

			/// <summary>
			/// Prefers the edge entry's text, then the point's, and falls back to the type name
			/// when neither is set.
			/// </summary>
			public override string ToString()
			{
				if (EdgePoint != null)
				{
					return EdgePoint.ToString();
				}
				if (Point != null)
				{
					return Point.ToString();
				}
				return base.ToString();
			}
		}

		/// <summary>
		/// One sampled (U, V) parameter pair on the face. The flags start false and are set later
		/// by the sampling, degenerate-edge and discontinuity passes.
		/// </summary>
		private class UVEntry
		{
			public UVEntry(double u, double v)
			{
				U = u;
				V = v;
			}

		    internal double U { get; set; }
		    internal double V { get; set; }
		    /// <summary>
		    /// IntersectUVMeshFromEntryList sets this true only after the surface-plane residual
		    /// check passes. AreUVEntriesOnDegeneratedEdge can set it back to false.
		    /// </summary>
		    internal bool IsValid { get; set; }
		    internal bool UseInCurve { get; set; }
		    internal bool IsOnCurve { get; set; }
            internal Point3D Point3D { get; set; }
            /// <summary>
            /// These are set in pairs by AddFoundUvDiscontinuities: the entry before a jump gets
            /// IsOnBoundaryEnd and the entry after it gets IsOnBoundaryStart.
            /// </summary>
            internal bool IsOnBoundaryStart { get; set; }
            internal bool IsOnBoundaryEnd { get; set; }
            /// <summary>
            /// These are set when a grid line yields more than one root and its locked value lies
            /// within uvTolerance of the opposite parameter's bounds.
            /// </summary>
            internal bool PartOfMultipleRootsUAtBoundary { get; set; }
            internal bool PartOfMultipleRootsVAtBoundary { get; set; }

            public override string ToString()
			{
				// Invariant culture with at most three decimals keeps the text independent of
				// locale, for example "(0.5 , 1.25) - True".
				return "(" + U.ToString("0.###", CultureInfo.InvariantCulture) + " , " +
				        V.ToString("0.###", CultureInfo.InvariantCulture) + ") - " + IsValid.ToString();
			}
        }

		/// <summary>
		/// Splices a whole range into found next to an existing range: before its start when
		/// atExistingStart, otherwise after its end. A null existing range means position 0 in both
		/// lists. Later ranges are then shifted by the inserted count.
		/// </summary>
		private void AddUvRangeToFoundListUpdateIndexes(UVIntersectionRange existingUvIntersectionRange,
			UVIntersectionRange uvIntersectionRange, bool atExistingStart = false, bool opposite = false)
		{
			// An empty range inserts nothing and is not added to the range list either.
			if (uvIntersectionRange.Entries.Count == 0)
			{
				return;
			}

            var entries = new List<UVEntry>();
			int existingIndex, iStartInFoundList, iEndInFoundList;
			// Reversing rewrites the range's own Entries in place, so the range and found hold the
			// entries in the same order.
			if (opposite)
			{
				for (var j = uvIntersectionRange.Entries.Count - 1; j >= 0; j--)
				{
					entries.Add(uvIntersectionRange.Entries[j]);
				}
				uvIntersectionRange.Entries.Clear();
				uvIntersectionRange.Entries.AddRange(entries);
			}
			else
			{
				entries.AddRange(uvIntersectionRange.Entries);
			}

			existingIndex = 0;
			iStartInFoundList = 0;
			iEndInFoundList = 0;

			if (existingUvIntersectionRange != null)
			{
				existingIndex = _listOfUvIntersectionRanges.IndexOf(existingUvIntersectionRange);
				iStartInFoundList = existingUvIntersectionRange.GlobalStartIndex;
				iEndInFoundList = existingUvIntersectionRange.GlobalEndIndex;
			}

			if (atExistingStart)
			{
				uvIntersectionRange.GlobalStartIndex = iStartInFoundList;
				uvIntersectionRange.GlobalEndIndex = iStartInFoundList + uvIntersectionRange.Entries.Count;

				found.InsertRange(uvIntersectionRange.GlobalStartIndex, entries);
				_listOfUvIntersectionRanges.Insert(existingIndex, uvIntersectionRange);
			}
			else
			{
				// When inserting after the existing range, the new range takes the next list slot.
				// Example: existing at slot 2 owning [5,9) and 3 new entries give the new range
				// slot 3 and [9,12).
				existingIndex++;
				uvIntersectionRange.GlobalStartIndex = iEndInFoundList;
				uvIntersectionRange.GlobalEndIndex = iEndInFoundList + uvIntersectionRange.Entries.Count;
				// A start equal to found.Count cannot be used with InsertRange's position, so the
				// entries are appended instead.
				if (uvIntersectionRange.GlobalStartIndex < found.Count)
				{
					found.InsertRange(uvIntersectionRange.GlobalStartIndex, entries);
				}
				else
				{
					found.AddRange(entries);
				}

			    if (existingIndex < _listOfUvIntersectionRanges.Count)
				    _listOfUvIntersectionRanges.Insert(existingIndex, uvIntersectionRange);
			    else 
				    _listOfUvIntersectionRanges.Add(uvIntersectionRange);
            }

			// Every range after the new one moves by the inserted count. Continuing the example, a
			// following range [9,14) becomes [12,17). With atExistingStart this loop also moves
			// the existing range itself, which now sits right after the new one.
			for (var i = existingIndex + 1; i < _listOfUvIntersectionRanges.Count; i++)
			{
				var range = _listOfUvIntersectionRanges[i];
				range.GlobalStartIndex = range.GlobalStartIndex + uvIntersectionRange.Entries.Count;
				range.GlobalEndIndex = range.GlobalEndIndex + uvIntersectionRange.Entries.Count;
			}
		}

		/// <summary>
		/// Inserts one entry at position index inside a range and at the matching global position
		/// in found. It then widens the range by one and shifts every later range by one.
		/// </summary>
		private void AddToUvRangeAndFoundListUpdateIndexes(UVIntersectionRange uvIntersectionRange,
			UVEntry uvEntry, int index)
		{
			if (index < uvIntersectionRange.Entries.Count)
			{
				uvIntersectionRange.Entries.Insert(index, uvEntry);
				found.Insert(uvIntersectionRange.GlobalStartIndex + index, uvEntry);
			}
			else
			{
				uvIntersectionRange.Entries.Add(uvEntry);
				// Example: a range starting at 4 with 3 entries and index 3 maps to found position
				// 7. The entry is appended only if found holds 7 items or fewer.
				if (uvIntersectionRange.GlobalStartIndex + index >= found.Count)
				{
					found.Add(uvEntry);
				}
				else 
					found.Insert(uvIntersectionRange.GlobalStartIndex + index, uvEntry);
			}
			uvIntersectionRange.Update();
			
			// Entries grew by one, so the slice end moves while the start stays fixed.
			uvIntersectionRange.GlobalEndIndex++;
			var iUvRange = _listOfUvIntersectionRanges.IndexOf(uvIntersectionRange) + 1;
			for (var rangeIndex = iUvRange; rangeIndex < _listOfUvIntersectionRanges.Count; rangeIndex++)
			{
				var range = _listOfUvIntersectionRanges[rangeIndex];
				range.GlobalStartIndex++;
				range.GlobalEndIndex++;
			}
		}

		/// <summary>
		/// Picks which parameter direction leads. Merged ranges take uEntries' tag and its
		/// complement. Otherwise U leads by default, and V leads when the U grid values span more
		/// than the V grid values, or when V has none.
		/// </summary>
		private void SetDominantDirectionsFromEntries(bool rangesAreMerged, out EnumIntersectDirection dominantDirection, out EnumIntersectDirection notDominantDirection,
			Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>> uEntries, Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>> vEntries)
		{
			if (rangesAreMerged)
			{
				dominantDirection = uEntries.Item1;
				notDominantDirection = dominantDirection == EnumIntersectDirection.UDir ? EnumIntersectDirection.VDir : EnumIntersectDirection.UDir;
			}
			else
			{
				dominantDirection = EnumIntersectDirection.UDir;
				notDominantDirection = EnumIntersectDirection.VDir;

				if (found.Count > 0)
				{
					var maxUValue = double.NaN;
					var maxVValue = double.NaN;

					var itemsWithValue = vEntries.Item2.Where(e => !double.IsNaN(e.Item1)).ToList();
					if (itemsWithValue.Any())
					{
						// The spread is max minus min over the non-NaN grid values. Example: U
						// values 0..2 give 2 and V values 0..1 give 1, so V becomes dominant. With
						// an empty found list the U/V default is kept.
						maxVValue = itemsWithValue.Max(e => e.Item1) - itemsWithValue.Min(e => e.Item1);
					}
					itemsWithValue = uEntries.Item2.Where(e => !double.IsNaN(e.Item1)).ToList();
					if (itemsWithValue.Any())
					{
						maxUValue = itemsWithValue.Max(e => e.Item1) - itemsWithValue.Min(e => e.Item1);
					}

					if (!double.IsNaN(maxUValue))
					{
						if (double.IsNaN(maxVValue) || maxUValue > maxVValue)
						{
							dominantDirection = EnumIntersectDirection.VDir;
							notDominantDirection = EnumIntersectDirection.UDir;
						}
					}
				}
			}
		}

		/// <summary>
		/// The first list is applied along _intersectDirection and the second along the other
		/// direction.
		/// </summary>
		private void AddFoundDiscontinuities(List<double> discontinuityIndexes1, List<double> discontinuityIndexes2)
		{
			if (discontinuityIndexes1.Count > 0)
			{
				AddFoundUvDiscontinuities(discontinuityIndexes1, _intersectDirection);
			}
			if (discontinuityIndexes2.Count > 0)
			{
				if (_intersectDirection == EnumIntersectDirection.UDir)
				{
					AddFoundUvDiscontinuities(discontinuityIndexes2, EnumIntersectDirection.VDir);
				}
				else
				{
					AddFoundUvDiscontinuities(discontinuityIndexes2, EnumIntersectDirection.UDir);
				}
			}
		}

		/// <summary>
		/// For each discontinuity value, finds the first adjacent pair in found whose varying
		/// parameter straddles the value by more than Tolerance.Snap on both sides while the other
		/// parameter stays equal within Snap. That pair is marked as an end and a start.
		/// </summary>
		private void AddFoundUvDiscontinuities(
			List<double> discontinuityIndexes, EnumIntersectDirection direction)
		{
			// With fewer than two entries there is no adjacent pair to test.
			if (found.Count < 2) return;

			foreach (var discontinuityUv in discontinuityIndexes)
			{
				if (direction == EnumIntersectDirection.VDir)
				{
					for (var i = 0; i < found.Count - 1; i++)
					{
						// Only pairs whose U increases from i to i+1 can match. Example: U 0.2 and
						// 0.4 with equal V straddle a discontinuity at 0.3 when Snap is well below
						// 0.1. The break marks at most one pair per value.
						if (found[i].U + Tolerance.Snap < discontinuityUv && discontinuityUv < found[i + 1].U - Tolerance.Snap
							&& Math.Abs((found[i + 1].V - found[i].V)) < Tolerance.Snap)
						{
							found[i].IsOnBoundaryEnd = true;
							found[i + 1].IsOnBoundaryStart = true;
							break;
						}
					}
				}
				else
				{
					for (var i = 0; i < found.Count - 1; i++)
					{
						if (found[i].V + Tolerance.Snap < discontinuityUv && discontinuityUv < found[i + 1].V - Tolerance.Snap
							&& Math.Abs((found[i + 1].U - found[i].U)) < Tolerance.Snap)
						{
							found[i].IsOnBoundaryEnd = true;
							found[i + 1].IsOnBoundaryStart = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Samples each grid line: the parameter is locked to uvLockValues[i], the other parameter
		/// is root-found between its bounds, and accepted points are added to uvEntries[i].Item2.
		/// The two lists must share indexing. Lines found to jump have their lock values appended
		/// to discontinuityIndexes.
		/// </summary>
		private void IntersectUVMeshFromEntryList(bool skipAlongEdges,
			List<Tuple<double, List<UVEntry>>> uvLockValues, List<Tuple<double, List<UVEntry>>> uvEntries, int iFirst, int iLast, 
			List<double> discontinuityIndexes, double toleranceSquared, double uvTolerance, bool findMultipleRootsPerGridLine = false)
		{
			// Skipping edges narrows the search interval by Snap at each end, and widens the
			// degenerate-edge tolerance by the same amount.
			var gapFromEdge = skipAlongEdges ? Tolerance.Snap : 0;
			var tolLongEdge = gapFromEdge + Tolerance.Default;

			// One hundredth of each parameter span is the half-width of the window used to
			// re-search around a root that failed the residual check.
			var smallRangeU = Math.Abs(UMax - UMin) / 100;
			var smallRangeV = Math.Abs(VMax - VMin) / 100;

			var iBegin = iFirst;
			var iEnd = iLast + 1;
			// A negative iFirst means every grid line is processed.
			if (iFirst < 0)
			{
				iBegin = 0;
				iEnd = uvEntries.Count;
			}

		    // One slot per grid line, written only at its own index inside the parallel loop. This
		    // keeps results in grid order without appending to a shared list from several threads.
		    var discontinuities = new List<Tuple<bool, double>>();
		    for (var x = 0; x <= iEnd; x++)
		    {
		        discontinuities.Add(new Tuple<bool, double>(false, 0));
		    }

            // Each iteration writes only uvEntries[i] and discontinuities[i]. The shared
            // _multipleRootsPerGridLineFound flag is only ever set to true.
            Parallel.For(iBegin, iEnd, new SurfaceGeometryParallelOptions(), i =>
            {
                if (double.IsNaN(uvLockValues[i].Item1)) return;

                var lockedUv = uvLockValues[i].Item1;
                // A separate helper built with the locked value gives each iteration its own
                // DiffSurfPlane. The shared _uvLocked of this instance is not touched.
                var tempFaceIntersectHelper = new FaceIntersectHelper(this, lockedUv);
                var min = UVMin + gapFromEdge;
                var max = UVMax - gapFromEdge;

			    // This covers a line whose own grid value is NaN and already holds exactly one
			    // entry. A second root more than 0.005 away from that entry marks the line as a
			    // discontinuity.
			    var treatGridInBoundary = double.IsNaN(uvEntries[i].Item1) && uvEntries[i].Item2.Count == 1;
			    var treatGridAsDiscontinuity = false;
                if (findMultipleRootsPerGridLine)
                {
                    if (FindRoots(tempFaceIntersectHelper.DiffSurfPlane, min, max, toleranceSquared,
                        out var roots, 30))
                    {
                        // Results with no roots or with five or more roots add nothing for this
                        // line.
                        if (roots.Count > 0 && roots.Count < 5)
                        {
                            var uIsAtDirectionTransition =
                                _intersectDirection == EnumIntersectDirection.UDir && roots.Count > 1 &&
                                (lockedUv > VMax - uvTolerance || lockedUv < VMin + uvTolerance);
                            var vIsAtDirectionTransition =
                                _intersectDirection == EnumIntersectDirection.VDir && roots.Count > 1 &&
                                (lockedUv > UMax - uvTolerance || lockedUv < UMin + uvTolerance);

                            if (roots.Count > 1)
                            {
                                _multipleRootsPerGridLineFound = true;
                            }

						    foreach (var foundUv in roots)
						    {
						        if (_intersectDirection == EnumIntersectDirection.UDir)
						        {
						            // Roots are accepted only if the residual at the root is below
						            // toleranceSquared, so roots reported by a coarse bracket are
						            // filtered again.
						            if (Math.Abs(tempFaceIntersectHelper.DiffSurfPlane(foundUv, lockedUv,
						                    _intersectPlane, false)) < toleranceSquared)
						            {
						                uvEntries[i].Item2.Add(new UVEntry(foundUv, lockedUv)
						                {
						                    IsValid = true, PartOfMultipleRootsUAtBoundary = uIsAtDirectionTransition
						                });

						                if (treatGridInBoundary && Math.Abs(foundUv - uvEntries[i].Item2[0].U) > 0.005)
						                {
						                    treatGridAsDiscontinuity = true;
						                }
						            }
						            else
						            {
						                // A rejected root is searched again in a window of
						                // ±smallRangeU, clamped to the bounds. Example: U span
						                // 0..10 gives a half-width of 0.1, so a root at 0.05 is
						                // searched again in 0..0.15.
						                var low = foundUv - smallRangeU >= UMin ? foundUv - smallRangeU : UMin;
						                var high = foundUv + smallRangeU <= UMax ? foundUv + smallRangeU : UMax;

						                if (FindRoot(tempFaceIntersectHelper.DiffSurfPlane, low, high, toleranceSquared,
						                    out var foundUInSmallRange))
						                {
						                    if (Math.Abs(tempFaceIntersectHelper.DiffSurfPlane(foundUInSmallRange, lockedUv,
						                            _intersectPlane, false)) < toleranceSquared)
						                    {
						                        uvEntries[i].Item2.Add(new UVEntry(foundUInSmallRange, lockedUv)
						                        {
						                            IsValid = true
						                        });
						                    }
						                }
						            }
						        }
						        else
						        {
						            if (Math.Abs(tempFaceIntersectHelper.DiffSurfPlane(lockedUv, foundUv,
						                    _intersectPlane, false)) < toleranceSquared)
						            {
						                uvEntries[i].Item2.Add(new UVEntry(lockedUv, foundUv) { IsValid = true, PartOfMultipleRootsVAtBoundary = vIsAtDirectionTransition });

						                if (treatGridInBoundary && Math.Abs(foundUv - uvEntries[i].Item2[0].V) > 0.005)
						                {
						                    treatGridAsDiscontinuity = true;
						                }
						            }
						            else
						            {
						                var low = foundUv - smallRangeV >= VMin ? foundUv - smallRangeV : VMin;
						                var high = foundUv + smallRangeV <= VMax ? foundUv + smallRangeV : VMax;

						                if (FindRoot(tempFaceIntersectHelper.DiffSurfPlane, low, high, toleranceSquared,
						                            out var foundVInSmallRange))
						                {
						                    if (Math.Abs(tempFaceIntersectHelper.DiffSurfPlane(lockedUv,
						                            foundVInSmallRange, _intersectPlane, false)) < toleranceSquared)
						                    {
						                        uvEntries[i].Item2.Add(new UVEntry(lockedUv, foundVInSmallRange)
						                        {
						                            IsValid = true
						                        });
						                    }
						                }
						            }
						        }
						    }
						}
					}
                    else
                    {
                        // A NaN-valued line with no root at all is also treated as a
                        // discontinuity.
                        if (double.IsNaN(uvEntries[i].Item1)) treatGridAsDiscontinuity = true;
                    }
                }
                else
                {
                    // Single-root mode keeps at most one entry per grid line, with the same
                    // residual check.
                    if (FindRoot(tempFaceIntersectHelper.DiffSurfPlane, min, max, toleranceSquared, out var foundUv))
                    {
                        if (_intersectDirection == EnumIntersectDirection.UDir)
                        {
                            if (Math.Abs(tempFaceIntersectHelper.DiffSurfPlane(foundUv, lockedUv,
                                _intersectPlane, false)) < toleranceSquared)
                            {
                                uvEntries[i].Item2.Add(new UVEntry(foundUv, lockedUv) { IsValid = true });
                            }
                        }
                        else
                        {
                            if (Math.Abs(tempFaceIntersectHelper.DiffSurfPlane(lockedUv, foundUv,
                                        _intersectPlane, false)) < toleranceSquared)
                            {
                                uvEntries[i].Item2.Add(new UVEntry(lockedUv, foundUv) { IsValid = true });
                            }
                        }
                    }
                    else
                    {
                        if (double.IsNaN(uvEntries[i].Item1)) treatGridAsDiscontinuity = true;
                    }
                }

                if (treatGridAsDiscontinuity)
                    discontinuities[i] = new Tuple<bool, double>(true, uvLockValues[i].Item1);
            });

            // Lock values are collected in grid order after the parallel loop has finished.
            foreach (var discontinuity in discontinuities)
		    {
		        if (discontinuity.Item1)
		            discontinuityIndexes.Add(discontinuity.Item2);
		    }

            // Valid entries lying on degenerated edges are invalidated here; the returned flag is
            // not used.
            AreUVEntriesOnDegeneratedEdge(uvEntries.Select(entries => entries.Item2).ToList(), tolLongEdge);
		}

		/// <summary>
		/// Builds one grid of nCount evenly spaced values from min to max inclusive for each
		/// parameter. Example: 5 points over U 0..1 step by 0.25. skipEdges makes it 7 points with
		/// step 1/6 and iFirst 1, iLast 5, so the exact bounds exist but are not sampled.
		/// </summary>
		private void InitializeUvEntriesLists(bool skipEdges, int countIntersectPoints,
			out List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> uEntries,
			out List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> vEntries,
			out int iFirst, out int iLast)
		{
			var nCount = countIntersectPoints;
			// With countIntersectPoints of 1 the divisor is zero, which in double arithmetic gives
			// an infinite or NaN step rather than an exception.
			var uCount = (UMax - UMin) / (nCount - 1);
			var vCount = (VMax - VMin) / (nCount - 1);

			iFirst = 0;
			iLast = countIntersectPoints - 1;

			if (skipEdges)
			{
				nCount += 2;
				uCount = (UMax - UMin) / (nCount - 1);
				vCount = (VMax - VMin) / (nCount - 1);
				iFirst = 1;
				iLast = nCount - 2;
			}

			uEntries = new List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>
			{
				new Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>(
					EnumIntersectDirection.UDir, new List<Tuple<double, List<UVEntry>>>())
			};
			vEntries = new List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>
			{
				new Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>(
					EnumIntersectDirection.UDir, new List<Tuple<double, List<UVEntry>>>())
			};

			for (var i = 0; i < nCount; i++)
			{
				uEntries[0].Item2.Add(new Tuple<double, List<UVEntry>>(UMin + i * uCount, new List<UVEntry>()));
				vEntries[0].Item2.Add(new Tuple<double, List<UVEntry>>(VMin + i * vCount, new List<UVEntry>()));
			}
		}

		/// <summary>
		/// Marks every valid entry lying on a degenerated edge of the face geometry as invalid, and
		/// reports whether any such entry was found.
		/// </summary>
		private bool AreUVEntriesOnDegeneratedEdge(List<List<UVEntry>> entries, double toleranceDegeneratedEdge)
		{
			var foundFirstOnDegeneratedEdge = false;
			foreach (var entry in entries.SelectMany(e => e).Where(entry => entry.IsValid))
			{
				if (!foundFirstOnDegeneratedEdge && Face.Geometry.IsAtDegeneratedEdge(entry.U, entry.V, toleranceDegeneratedEdge))
				{
					foundFirstOnDegeneratedEdge = true;
					entry.IsValid = false;
				}
				else if (foundFirstOnDegeneratedEdge && Face.Geometry.IsAtDegeneratedEdge(entry.U, entry.V, toleranceDegeneratedEdge))
				{
					entry.IsValid = false;
				}
			}
			return foundFirstOnDegeneratedEdge;
		}

		internal static bool FindRoot(Func<double, double> f, double xLow, double xHigh, double tol,
			out double root, bool forceUseFTolerance = false, bool returnNearestPointIfNoSolution = false)
		{
			return IntersectHelper.FindRoot(f, xLow, xHigh, tol, out root, forceUseFTolerance, returnNearestPointIfNoSolution);
		}

		private static bool FindRoots(Func<double, double> f, double xLow, double xHigh, double tol,
			out List<double> roots, int numberOfSearchIntervals = 20)
		{
			return IntersectHelper.FindRoots(f, xLow, xHigh, tol, out roots, numberOfSearchIntervals);
		}

		/// <summary>
		/// Locks the parameter at vImp on this instance and finds where the surface crosses the
		/// intersection plane along the other parameter. It returns that point's signed squared
		/// distance to _limitPlane, or 500 when no root exists.
		/// </summary>
		private double DiffSurfPlanePlane(double vImp, double toleranceSquared, bool forceUseFTolerance = false)
		{
			_uvLocked = vImp;
			double result;

			if (!FindRoot(DiffSurfPlane, UVMin, UVMax, toleranceSquared, out var root, forceUseFTolerance))
			{
				return 500;
			}

			double u;
			double v;
			if (_intersectDirection == EnumIntersectDirection.UDir)
			{
				u = root;
				v = _uvLocked;
			}
			else
			{
				u = _uvLocked;
				v = root;
			}
			// Roots outside [UVMin, UVMax] are not evaluated on the surface; they return large
			// scaled values instead.
			if (root > UVMax)
				result = UVMin + 400 * root;
			else if (root < UVMin)
				result = 400 * (UVMax + root);
			else
			{
				var point3D = Face.Geometry.GetPoint3D(u, v);
				result = _limitPlane.A * point3D.X + _limitPlane.B * point3D.Y + _limitPlane.C * point3D.Z +
				         _limitPlane.D;
				// Multiplying by the absolute value squares the term but keeps its sign. Dividing
				// by |n|² turns it into the true squared distance. Example: normal (0,0,2) with a
				// term of -2 gives -4, then -4/4 = -1, the square of the real distance -1 with its
				// sign kept.
				result *= Math.Abs(result);
				result /= _limitPlane.A * _limitPlane.A + _limitPlane.B * _limitPlane.B + _limitPlane.C * _limitPlane.C;
			}
			return result;
		}

		/// <summary>
		/// Objective for the root finders: it maps the free parameter to a surface point with the
		/// other parameter locked and returns the signed squared distance to _intersectPlane.
		/// Inputs outside the parameter bounds return 400-scaled values without evaluating the
		/// surface.
		/// </summary>
		private double DiffSurfPlane(double uvInp)
		{
			double u, v, result;

			if (_intersectDirection == EnumIntersectDirection.UDir)
			{
				u = uvInp;
				v = _uvLocked;
			}
			else
			{
				u = _uvLocked;
				v = uvInp;
			}
			if (uvInp > UVMax)
				result = 400 * uvInp;
			else if (uvInp < UVMin)
				result = 400 * (UVMax + Math.Abs(uvInp));
			else
			{
				var point3D = Face.Geometry.GetPoint3D(u, v);
				result = PlaneObject.DistanceSquaredFromPlaneSigned(_intersectPlane, point3D);
			}
			return result;
		}
		
		/// <summary>
		/// Adds a point unless an existing point lies within Tolerance.Snap of it, so the first of
		/// any near-duplicates is kept. A null point is ignored.
		/// </summary>
		private static void AddIfValueNotExisting(List<FaceIntersectionPoint> pointList, FaceIntersectionPoint point)
		{
			if (point == null) return;
			foreach (var pListPoint in pointList)
			{
				if (pListPoint.Point != null && pListPoint.Point.DistanceToSquared(point.Point) < Tolerance.SnapSquared)
				{
					return;
				}
			}
            pointList.Add(point);
		}

		/// <summary>
		/// Among the other edges at the vertex that belong to the face, returns the only one, or
		/// the one leaving the vertex at the smallest angle to intEdge. Null inputs, or no
		/// candidate edge, give null.
		/// </summary>
		private static Edge FindConnectedEdgeOnFaceAtVertex(Face face, Edge intEdge, Vertex vertex)
        {
            if (intEdge == null || face == null || vertex == null) return null;

            var adjacentEdgesOnFace = vertex.Edges.Where(e => !ReferenceEquals(e, intEdge) && face.Edges.Contains(e)).ToList();
            if (adjacentEdgesOnFace.Count == 0) return null; 
            if (adjacentEdgesOnFace.Count == 1) return adjacentEdgesOnFace[0];
            Vector3D commonPointToIntEdgeVector;
			var commonPt = vertex.Point.Point3D;
			// The tangent is taken pointing away from the shared vertex. At the end vertex the end
			// direction is negated so both vectors start at the vertex.
			if (ReferenceEquals(intEdge.Start, vertex))
			{
				commonPointToIntEdgeVector = intEdge.GetStartDirection(false);
			}
			else
			{
				commonPointToIntEdgeVector = intEdge.GetEndDirection(false) * -1; // Complement to 'other'
			}
			Edge adjacentEdgeOnFaceInSimilarDirection = null;
			double minAngle = double.MaxValue;
			foreach (var edgeOnFace in adjacentEdgesOnFace)
			{
				Vector3D commonPointToEdgeVector;
				// Which end of the candidate touches the vertex is decided by distance, and that
				// end's tangent is used, flipped where needed to point away.
				if (edgeOnFace.GetStartPoint().DistanceToSquared(commonPt) < edgeOnFace.GetEndPoint().DistanceToSquared(commonPt))
				{
					commonPointToEdgeVector = edgeOnFace.GetStartDirection(false);
				}
				else
				{
					commonPointToEdgeVector = edgeOnFace.GetEndDirection(false) * -1; // Complement to 'other'
				}
				var angle = Vector3D.AngleBetween(commonPointToIntEdgeVector, commonPointToEdgeVector);
				// The 1e-9 margin means a nearly equal angle does not replace the current best, so
				// ties keep the earlier candidate.
				if (angle < minAngle - 1e-9)
				{
					minAngle = angle;
					adjacentEdgeOnFaceInSimilarDirection = edgeOnFace;
				}
			}
			return adjacentEdgeOnFaceInSimilarDirection;
		}
    }
}
