/*
 * Decides how a freshly traced UV intersection range should join or merge with the ranges already
 * collected in _listOfUvIntersectionRanges. FindExistingNearestNotOverlappingUvRange picks the
 * existing range whose end lies nearest to an end of the new range, and reports which end of each
 * meets and whether the new range must be reversed. For a single-entry existing range it asks
 * SetRangeSortingDirectionsCompareOtherRange to settle the direction from a neighbouring range.
 * OverlapAndAddUvIntersectionRanges moves new entries that fall on an existing range into it,
 * using IsUvEntryOverlappingInsideRange and its U/V betweenness tests. Those tests use root
 * finding on DiffSurfPlane against _intersectPlane.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry;

public partial class FaceIntersectHelper
{
	/// <summary>
	/// Returns the existing range to connect to, or null when none is collected. atExistingStart
	/// tells whether the existing range's first entry is the meeting end. opposite is true when
	/// like ends meet (start to start, or end to end), so the new range's order runs against the
	/// existing one. minSquareDist is the squared 3D distance of the chosen pair. Every candidate
	/// is a tuple of (priority, squared distance, existing range, new-range entry, atExistingStart,
	/// opposite).
	/// </summary>
	private UVIntersectionRange FindExistingNearestNotOverlappingUvRange(UVIntersectionRange uvIntersectionRange, double uvTolerance, out bool atExistingStart, out bool opposite, out double minSquareDist)
	{
		// The out values are set before the early return, so callers see false/false/MaxValue when
		// nothing is collected.
		atExistingStart = false;
		opposite = false;
		minSquareDist = double.MaxValue;
		if (_listOfUvIntersectionRanges.Count == 0)
		{
			return null;
		}
		UVIntersectionRange uvIntersectionRange2 = null;
		List<Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>> list = new List<Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>>();
		UVEntry uvEntry = uvIntersectionRange.Entries[0];
		// A one-entry new range has only one end; uvEntry2 stays null and every end-pair check for
		// it is skipped.
		UVEntry uvEntry2 = ((uvIntersectionRange.Entries.Count > 1) ? uvIntersectionRange.Entries[uvIntersectionRange.Entries.Count - 1] : null);
		foreach (UVIntersectionRange listOfUvIntersectionRange in _listOfUvIntersectionRanges)
		{
			// Priority 2 records end pairs where both ends sit on the same parameter boundary
			// (UMin, UMax, VMin or VMax) within uvTolerance. For example, two ends with U near
			// UMax both qualify.
			int priority = 2;
			// Existing start against new start is flagged opposite; a few lines down, existing end
			// against new start is not.
			CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[0], UMax, EnumUVCoordinate.U, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: true, opposite: true, priority, uvTolerance);
			CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[0], VMax, EnumUVCoordinate.V, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: true, opposite: true, priority, uvTolerance);
			CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[0], UMin, EnumUVCoordinate.U, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: true, opposite: true, priority, uvTolerance);
			CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[0], VMin, EnumUVCoordinate.V, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: true, opposite: true, priority, uvTolerance);
			// A one-entry existing range has no separate last entry, so only its first entry is
			// tested.
			if (listOfUvIntersectionRange.Entries.Count > 1)
			{
				CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], UMax, EnumUVCoordinate.U, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: false, opposite: false, priority, uvTolerance);
				CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], VMax, EnumUVCoordinate.V, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: false, opposite: false, priority, uvTolerance);
				CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], UMin, EnumUVCoordinate.U, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: false, opposite: false, priority, uvTolerance);
				CheckUvRangeEndsEqualMaxValues(uvEntry, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], VMin, EnumUVCoordinate.V, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: false, opposite: false, priority, uvTolerance);
			}
			if (uvEntry2 != null)
			{
				// New end against existing start needs no reversal: the new range runs into the
				// existing one.
				CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[0], UMax, EnumUVCoordinate.U, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: true, opposite: false, priority, uvTolerance);
				CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[0], VMax, EnumUVCoordinate.V, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: true, opposite: false, priority, uvTolerance);
				CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[0], UMin, EnumUVCoordinate.U, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: true, opposite: false, priority, uvTolerance);
				CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[0], VMin, EnumUVCoordinate.V, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: true, opposite: false, priority, uvTolerance);
				if (listOfUvIntersectionRange.Entries.Count > 1)
				{
					CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], UMax, EnumUVCoordinate.U, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: false, opposite: true, priority, uvTolerance);
					CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], VMax, EnumUVCoordinate.V, checkMax: true, list, listOfUvIntersectionRange, atExistingStart: false, opposite: true, priority, uvTolerance);
					CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], UMin, EnumUVCoordinate.U, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: false, opposite: true, priority, uvTolerance);
					CheckUvRangeEndsEqualMaxValues(uvEntry2, listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1], VMin, EnumUVCoordinate.V, checkMax: false, list, listOfUvIntersectionRange, atExistingStart: false, opposite: true, priority, uvTolerance);
				}
			}
			// Priority 1 adds the plain 3D squared distance for every end pair, whether or not it
			// lies on a boundary. The flag pattern matches the boundary checks above.
			priority = 1;
			list.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, uvEntry.Point3D.DistanceToSquared(listOfUvIntersectionRange.Entries[0].Point3D), listOfUvIntersectionRange, uvEntry, true, true));
			if (uvEntry2 != null)
			{
				list.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, uvEntry2.Point3D.DistanceToSquared(listOfUvIntersectionRange.Entries[0].Point3D), listOfUvIntersectionRange, uvEntry2, true, false));
			}
			// For a one-entry existing range only the distances to its first entry are added,
			// marked as at the start.
			if (listOfUvIntersectionRange.Entries.Count <= 1)
			{
				continue;
			}
			list.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, uvEntry.Point3D.DistanceToSquared(listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1].Point3D), listOfUvIntersectionRange, uvEntry, false, false));
			if (uvEntry2 != null)
			{
				list.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, uvEntry2.Point3D.DistanceToSquared(listOfUvIntersectionRange.Entries[listOfUvIntersectionRange.Entries.Count - 1].Point3D), listOfUvIntersectionRange, uvEntry2, false, true));
			}
		}
		UVEntry uvEntry3 = null;
		// The nearest priority-1 pair wins. Ties keep the earlier candidate, because the
		// comparison is strict.
		foreach (var item in list.Where((Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool> c) => c.Item1 == 1))
		{
			if (item.Item2 < minSquareDist)
			{
				minSquareDist = item.Item2;
				uvIntersectionRange2 = item.Item3;
				uvEntry3 = item.Item4;
				atExistingStart = item.Item5;
				opposite = item.Item6;
			}
		}
		if (uvIntersectionRange2 != null)
		{
			// A single-entry existing range has no direction of its own, so the ends are re-chosen
			// by looking at the range next to it in the list. Singles found at the list end pair
			// with the one before them; other singles pair with the one after.
			if (uvIntersectionRange2.Entries.Count == 1 && _listOfUvIntersectionRanges.Count > 1)
			{
				int foundIndex = _listOfUvIntersectionRanges.IndexOf(uvIntersectionRange2);
				if (foundIndex == _listOfUvIntersectionRanges.Count - 1)
				{
					UVIntersectionRange rangeFound = _listOfUvIntersectionRanges[_listOfUvIntersectionRanges.Count - 1];
					UVIntersectionRange otherRangeBefore = _listOfUvIntersectionRanges[_listOfUvIntersectionRanges.Count - 2];
					// Here the found range is passed as the "after" range and its predecessor as
					// the "before" range. In the branch below, the found range is the "before"
					// range.
					SetRangeSortingDirectionsCompareOtherRange(uvIntersectionRange, uvEntry3, uvEntry3 == uvEntry, uvIntersectionRange2, rangeFound, otherRangeBefore, list, out atExistingStart, out opposite);
				}
				else
				{
					UVIntersectionRange rangeFound2 = _listOfUvIntersectionRanges[foundIndex + 1];
					UVIntersectionRange otherRangeBefore2 = _listOfUvIntersectionRanges[foundIndex];
					SetRangeSortingDirectionsCompareOtherRange(uvIntersectionRange, uvEntry3, uvEntry3 == uvEntry, uvIntersectionRange2, rangeFound2, otherRangeBefore2, list, out atExistingStart, out opposite);
				}
			}
			return uvIntersectionRange2;
		}
		// Fallback to the boundary pairs, used only when no priority-1 pair had a distance below
		// double.MaxValue. uvEntry3 is not set in this loop.
		minSquareDist = double.MaxValue;
		foreach (var item2 in list.Where((Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool> c) => c.Item1 == 2))
		{
			if (item2.Item2 < minSquareDist)
			{
				minSquareDist = item2.Item2;
				uvIntersectionRange2 = item2.Item3;
				atExistingStart = item2.Item5;
				opposite = item2.Item6;
			}
		}
		if (uvIntersectionRange2 != null)
		{
			if (uvIntersectionRange2.Entries.Count == 1 && _listOfUvIntersectionRanges.Count > 1)
			{
				int foundIndex = _listOfUvIntersectionRanges.IndexOf(uvIntersectionRange2);
				if (foundIndex == _listOfUvIntersectionRanges.Count - 1)
				{
					UVIntersectionRange rangeFound3 = _listOfUvIntersectionRanges[_listOfUvIntersectionRanges.Count - 1];
					UVIntersectionRange otherRangeBefore3 = _listOfUvIntersectionRanges[_listOfUvIntersectionRanges.Count - 2];
					SetRangeSortingDirectionsCompareOtherRange(uvIntersectionRange, uvEntry3, uvEntry3 == uvEntry, uvIntersectionRange2, rangeFound3, otherRangeBefore3, list, out atExistingStart, out opposite);
				}
				else
				{
					UVIntersectionRange rangeFound4 = _listOfUvIntersectionRanges[foundIndex + 1];
					UVIntersectionRange otherRangeBefore4 = _listOfUvIntersectionRanges[foundIndex];
					SetRangeSortingDirectionsCompareOtherRange(uvIntersectionRange, uvEntry3, uvEntry3 == uvEntry, uvIntersectionRange2, rangeFound4, otherRangeBefore4, list, out atExistingStart, out opposite);
				}
			}
			return uvIntersectionRange2;
		}
		return null;
	}

	/// <summary>
	/// Chooses atExistingStart and opposite for a single-entry found range by comparing two squared
	/// distances. The first is between the chosen ends of the two neighbouring ranges; the second
	/// is from the new range's matched entry to the chosen end of the "after" range.
	/// atExistingStart is true exactly when "neighbours closer" equals "found range is the before
	/// range". opposite stays false for a one-entry new range; otherwise it is true when
	/// entryAtNewRangeStart equals atExistingStart.
	/// </summary>
	private static void SetRangeSortingDirectionsCompareOtherRange(UVIntersectionRange newRange, UVEntry uvEntry, bool entryAtNewRangeStart, UVIntersectionRange rangeFound, UVIntersectionRange otherRangeAfter, UVIntersectionRange otherRangeBefore, List<Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>> candidates, out bool atExistingStart, out bool opposite)
	{
		opposite = false;
		// Each neighbour's end is taken from its own nearest candidate in the list, at any
		// priority. If that candidate met the neighbour's start, the first entry is used;
		// otherwise the last.
		UVEntry item = ((!GetUVEntryFromRangeCandidateWithShortestDist(otherRangeBefore, candidates).Item5) ? otherRangeBefore.Entries[otherRangeBefore.Entries.Count - 1] : otherRangeBefore.Entries[0]);
		UVEntry uVEntry = (GetUVEntryFromRangeCandidateWithShortestDist(otherRangeAfter, candidates).Item5 ? otherRangeAfter.Entries[0] : otherRangeAfter.Entries[otherRangeAfter.Entries.Count - 1]);
		double neighbourEndsDistSquared = item.Point3D.DistanceToSquared(uVEntry.Point3D);
		double entryToAfterEndDistSquared = uvEntry.Point3D.DistanceToSquared(uVEntry.Point3D);
		// Example: neighbour ends 1 apart and the new entry 4 from the after end gives 1 < 4. With
		// the found range as the before range, the new range attaches at its start.
		if (neighbourEndsDistSquared < entryToAfterEndDistSquared)
		{
			if (rangeFound == otherRangeBefore)
			{
				atExistingStart = true;
				if (newRange.Entries.Count > 1)
				{
					if (entryAtNewRangeStart)
					{
						opposite = true;
					}
					else
					{
						opposite = false;
					}
				}
			}
			else
			{
				atExistingStart = false;
				if (newRange.Entries.Count > 1)
				{
					if (entryAtNewRangeStart)
					{
						opposite = false;
					}
					else
					{
						opposite = true;
					}
				}
			}
		}
		else if (rangeFound == otherRangeBefore)
		{
			atExistingStart = false;
			if (newRange.Entries.Count > 1)
			{
				if (entryAtNewRangeStart)
				{
					opposite = false;
				}
				else
				{
					opposite = true;
				}
			}
		}
		else
		{
			atExistingStart = true;
			if (newRange.Entries.Count > 1)
			{
				if (entryAtNewRangeStart)
				{
					opposite = true;
				}
				else
				{
					opposite = false;
				}
			}
		}
	}

	/// <summary>
	/// Scans only the candidates for the given range, by reference, and returns the one with the
	/// smallest squared distance. It returns null if none is below double.MaxValue.
	/// </summary>
	private static Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool> GetUVEntryFromRangeCandidateWithShortestDist(UVIntersectionRange range, List<Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>> candidates)
	{
		Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool> result = null;
		double shortestDist = double.MaxValue;
		foreach (var item in candidates.Where((Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool> c) => c.Item3 == range))
		{
			if (item.Item2 < shortestDist)
			{
				shortestDist = item.Item2;
				result = item;
			}
		}
		return result;
	}

	/// <summary>
	/// Adds a candidate only when entry1 and entry2 both lie within uvTolerance of the same
	/// boundary value on the chosen coordinate. checkMax selects the upper side. The stored
	/// distance is their 3D squared distance. Example: UMax = 1, uvTolerance = 0.001, U values
	/// 0.9995 and 1.0 both exceed 0.999, so a candidate is added.
	/// </summary>
	private static void CheckUvRangeEndsEqualMaxValues(UVEntry entry1, UVEntry entry2, double value, EnumUVCoordinate coord, bool checkMax, List<Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>> candidates, UVIntersectionRange currentRange, bool atExistingStart, bool opposite, int priority, double uvTolerance)
	{
		if (coord == EnumUVCoordinate.U)
		{
			if (checkMax)
			{
				if (entry1.U > value - uvTolerance && entry2.U > value - uvTolerance)
				{
					candidates.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, entry1.Point3D.DistanceToSquared(entry2.Point3D), currentRange, entry1, atExistingStart, opposite));
				}
			}
			else if (entry1.U < value + uvTolerance && entry2.U < value + uvTolerance)
			{
				candidates.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, entry1.Point3D.DistanceToSquared(entry2.Point3D), currentRange, entry1, atExistingStart, opposite));
			}
		}
		else if (checkMax)
		{
			if (entry1.V > value - uvTolerance && entry2.V > value - uvTolerance)
			{
				candidates.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, entry1.Point3D.DistanceToSquared(entry2.Point3D), currentRange, entry1, atExistingStart, opposite));
			}
		}
		else if (entry1.V < value + uvTolerance && entry2.V < value + uvTolerance)
		{
			candidates.Add(new Tuple<int, double, UVIntersectionRange, UVEntry, bool, bool>(priority, entry1.Point3D.DistanceToSquared(entry2.Point3D), currentRange, entry1, atExistingStart, opposite));
		}
	}

	/// <summary>
	/// Moves every entry of uvIntersectionRange that lies on existingUvIntersectionRange into it,
	/// removing it from the new range. It returns true if any entry was absorbed, or if a segment
	/// was found spanning the existing range. When the new range leaves the existing range after
	/// entering it mid-way, the range is split at that entry and the split-off range goes to
	/// newRangesCreated. The scan then restarts on the now shorter uvIntersectionRange.
	/// </summary>
	private bool OverlapAndAddUvIntersectionRanges(UVIntersectionRange existingUvIntersectionRange, UVIntersectionRange uvIntersectionRange, List<UVIntersectionRange> newRangesCreated, double toleranceSquared, double uvTolerance)
	{
		bool anyAbsorbed = false;
		bool rangeWasSplit;
		do
		{
			bool previousAbsorbed = false;
			bool crossedIn = false;
			rangeWasSplit = false;
			// The loop walks a copy, because absorbed entries are removed from
			// uvIntersectionRange.Entries during the walk.
			List<UVEntry> list = uvIntersectionRange.Entries.ToList();
			for (int i = 0; i < list.Count; i++)
			{
				UVEntry uvEntry = list[i];
				if (IsUvEntryOverlappingInsideRange(existingUvIntersectionRange, uvEntry, uvIntersectionRange.Direction, uvTolerance, out var indexInRange, toleranceSquared, out var isDuplicate))
				{
					// A duplicate is only dropped from the new range; a non-duplicate is inserted
					// into the existing range at indexInRange.
					if (!isDuplicate)
					{
						AddToUvRangeAndFoundListUpdateIndexes(existingUvIntersectionRange, uvEntry, indexInRange);
					}
					uvIntersectionRange.Entries.Remove(uvEntry);
					uvIntersectionRange.Update();
					anyAbsorbed = true;
					// previousAbsorbed marks that the previous entry was absorbed. crossedIn marks that absorbing
					// began after the first entry, or that a segment spans the whole existing
					// range. Together they mean the new range crossed into the existing range and
					// out again, so it is split at the current entry.
					if (i > 0 && !previousAbsorbed)
					{
						crossedIn = true;
					}
					previousAbsorbed = true;
					continue;
				}
				// The segment from the previous entry to this one may step over the whole existing
				// range without any entry landing on it. That also counts as crossing in, so the
				// split below happens at this entry.
				if (i > 0 && UvRangeBetweenTwoEntries(existingUvIntersectionRange, uvEntry, list[i - 1], uvTolerance))
				{
					previousAbsorbed = true;
					crossedIn = true;
					anyAbsorbed = true;
				}
				// Example: entries A, B, C, D where B and C are absorbed. B sets crossedIn at i =
				// 1, and D, not absorbed, follows C, so the range is split at D. If absorbing had
				// begun at A, crossedIn would stay false and no split would happen.
				if (previousAbsorbed && crossedIn)
				{
					UVIntersectionRange item = uvIntersectionRange.Split(uvEntry);
					newRangesCreated.Add(item);
					rangeWasSplit = true;
					break;
				}
				previousAbsorbed = false;
			}
		}
		while (rangeWasSplit);
		return anyAbsorbed;
	}

	/// <summary>
	/// True when the UV box spanned by the two entries, widened by uvTolerance, contains the
	/// existing range's extent. For UDir, MinVal/MaxVal are compared on U and the lock values on V;
	/// otherwise the roles swap. Example: entries at U 0.1/0.9 and V 0.4/0.6 contain a UDir range
	/// with MinVal 0.3, MaxVal 0.7 and lock values 0.5.
	/// </summary>
	private static bool UvRangeBetweenTwoEntries(UVIntersectionRange existingUvIntersectionRange, UVEntry uvEntry1, UVEntry uvEntry2, double uvTolerance)
	{
		double minU = Math.Min(uvEntry1.U, uvEntry2.U);
		double maxU = Math.Max(uvEntry1.U, uvEntry2.U);
		double minV = Math.Min(uvEntry1.V, uvEntry2.V);
		double maxV = Math.Max(uvEntry1.V, uvEntry2.V);
		if (existingUvIntersectionRange.Direction == EnumIntersectDirection.UDir)
		{
			double minVal = existingUvIntersectionRange.MinVal;
			double maxVal = existingUvIntersectionRange.MaxVal;
			double minLockVal = existingUvIntersectionRange.MinLockVal;
			double maxLockVal = existingUvIntersectionRange.MaxLockVal;
			if (minVal > minU - uvTolerance && maxVal < maxU + uvTolerance && minLockVal > minV - uvTolerance && maxLockVal < maxV + uvTolerance)
			{
				return true;
			}
		}
		else
		{
			double minLockVal2 = existingUvIntersectionRange.MinLockVal;
			double maxLockVal2 = existingUvIntersectionRange.MaxLockVal;
			double minVal2 = existingUvIntersectionRange.MinVal;
			double maxVal2 = existingUvIntersectionRange.MaxVal;
			if (minLockVal2 > minU - uvTolerance && maxLockVal2 < maxU + uvTolerance && minVal2 > minV - uvTolerance && maxVal2 < maxV + uvTolerance)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reports whether uvEntry lies on existingUvIntersectionRange. isDuplicate means it coincides
	/// with an existing entry within Tolerance.SnapSquared. Otherwise indexInRange is the index of
	/// the later entry of the segment it falls on.
	/// </summary>
	private bool IsUvEntryOverlappingInsideRange(UVIntersectionRange existingUvIntersectionRange, UVEntry uvEntry, EnumIntersectDirection otherDirection, double uvTolerance, out int indexInRange, double toleranceSquared, out bool isDuplicate)
	{
		indexInRange = -1;
		isDuplicate = false;
		// An empty range never overlaps. A one-entry range only matches a coincident point, as a
		// duplicate.
		if (existingUvIntersectionRange.Entries.Count < 2)
		{
			if (existingUvIntersectionRange.Entries.Count == 1 && existingUvIntersectionRange.Entries[0].Point3D.DistanceToSquared(uvEntry.Point3D) < Tolerance.SnapSquared)
			{
				isDuplicate = true;
				return true;
			}
			return false;
		}
		for (int i = 1; i < existingUvIntersectionRange.Entries.Count; i++)
		{
			UVEntry uvEntry2 = existingUvIntersectionRange.Entries[i - 1];
			UVEntry uvEntry3 = existingUvIntersectionRange.Entries[i];
			// The first entry is checked only once, at i == 1. Each later entry is checked as the
			// segment end, so every entry is tested for coincidence once.
			if (i == 1 && uvEntry2.Point3D.DistanceToSquared(uvEntry.Point3D) < Tolerance.SnapSquared)
			{
				isDuplicate = true;
				return true;
			}
			if (uvEntry3.Point3D.DistanceToSquared(uvEntry.Point3D) < Tolerance.SnapSquared)
			{
				isDuplicate = true;
				return true;
			}
			// otherDirection is the new range's direction: for VDir the U betweenness test runs
			// first, otherwise the V test. A segment accepted by either test returns at once with
			// its index.
			if (otherDirection == EnumIntersectDirection.VDir)
			{
				if (IsUvEntryBetweenExistingEntriesU(uvEntry, uvEntry2, uvEntry3, uvTolerance, toleranceSquared))
				{
					indexInRange = i;
					return true;
				}
				if (IsUvEntryBetweenExistingEntriesV(uvEntry, uvEntry2, uvEntry3, uvTolerance, toleranceSquared))
				{
					indexInRange = i;
					return true;
				}
			}
			else
			{
				if (IsUvEntryBetweenExistingEntriesV(uvEntry, uvEntry2, uvEntry3, uvTolerance, toleranceSquared))
				{
					indexInRange = i;
					return true;
				}
				if (IsUvEntryBetweenExistingEntriesU(uvEntry, uvEntry2, uvEntry3, uvTolerance, toleranceSquared))
				{
					indexInRange = i;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Accepts uvEntry as lying on segment entryPrev–entryCurr when its U is strictly between their
	/// U values, followed by any of the V checks below. Example: prev (0.2, 0.5), curr (0.4, 0.7)
	/// and entry (0.3, 0.6) pass the direct V check, since 0.6 lies in [0.5, 0.7).
	/// </summary>
	private bool IsUvEntryBetweenExistingEntriesU(UVEntry uvEntry, UVEntry entryPrev, UVEntry entryCurr, double uvTolerance, double toleranceSquared)
	{
		if ((entryPrev.U < entryCurr.U && uvEntry.U > entryPrev.U && uvEntry.U < entryCurr.U) || (entryCurr.U < entryPrev.U && uvEntry.U > entryCurr.U && uvEntry.U < entryPrev.U))
		{
			// The V check is half-open: equal to the lower V passes, equal to the upper V does
			// not.
			if (entryPrev.V < entryCurr.V && uvEntry.V >= entryPrev.V && uvEntry.V < entryCurr.V)
			{
				return true;
			}
			if (entryCurr.V < entryPrev.V && uvEntry.V >= entryCurr.V && uvEntry.V < entryPrev.V)
			{
				return true;
			}
			// For a segment of nearly constant V (span below uvTolerance), an entry within ten
			// times uvTolerance of either end's V is accepted.
			if (Math.Abs(entryCurr.V - entryPrev.V) < uvTolerance)
			{
				if (Math.Abs(uvEntry.V - entryPrev.V) < uvTolerance * 10.0 || Math.Abs(uvEntry.V - entryCurr.V) < uvTolerance * 10.0)
				{
					return true;
				}
			}
			// Otherwise the surface is probed along V at the entry's fixed U. A root of
			// DiffSurfPlane between the segment's V values marks where the intersection curve
			// crosses that U line.
			FaceIntersectHelper helper = new FaceIntersectHelper(this, uvEntry.U, EnumIntersectDirection.VDir);
			double numMin = ((entryPrev.V < entryCurr.V) ? entryPrev.V : entryCurr.V);
			double numMax = ((entryPrev.V < entryCurr.V) ? entryCurr.V : entryPrev.V);
			if (FindRoot(helper.DiffSurfPlane, numMin, numMax, toleranceSquared, out var root, false, false))
			{
				// The root must give a residual below toleranceSquared. It must also either lie
				// within ten times uvTolerance of the entry's V, or the segment must span a small
				// fraction of the V domain while the entry does not turn back: the angle between
				// prev→entry and entry→curr is under 90.
				if (Math.Abs(helper.DiffSurfPlane(uvEntry.U, root, _intersectPlane, false)) < toleranceSquared && (Math.Abs(root - uvEntry.V) < uvTolerance * 10.0 || (Math.Abs(entryPrev.V - entryCurr.V) / (VMax - VMin) < uvTolerance && Vector3D.AngleBetween(uvEntry.Point3D - entryPrev.Point3D, entryCurr.Point3D - uvEntry.Point3D) < 90.0)))
				{
					return true;
				}
			}
			else if (FindRoots(helper.DiffSurfPlane, VMin + uvTolerance, VMax - uvTolerance, toleranceSquared, out var rootPoints, 40))
			{
				// When no single root lies in the segment's span, the roots over the whole inset V
				// domain are collected, passing 40 to FindRoots. The root with the smallest summed
				// V distance to both segment ends is tested like the single root, but without the
				// residual check.
				double nearestRoot = double.MaxValue;
				double minRootDistanceSum = double.MaxValue;
				foreach (double item in rootPoints)
				{
					double rootDistanceSum = Math.Abs(item - entryPrev.V) + Math.Abs(item - entryCurr.V);
					if (rootDistanceSum < minRootDistanceSum)
					{
						minRootDistanceSum = rootDistanceSum;
						nearestRoot = item;
					}
				}
				if (Math.Abs(nearestRoot - uvEntry.V) < uvTolerance * 10.0 || (Math.Abs(entryPrev.V - entryCurr.V) / (VMax - VMin) < uvTolerance && Vector3D.AngleBetween(uvEntry.Point3D - entryPrev.Point3D, entryCurr.Point3D - uvEntry.Point3D) < 90.0))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Mirror of the U test with the U and V roles swapped: V strictly between, U in the half-open
	/// span, then root finding along U at the entry's fixed V. Unlike the U test, it has no
	/// shortcut for a segment of nearly constant U.
	/// </summary>
	private bool IsUvEntryBetweenExistingEntriesV(UVEntry uvEntry, UVEntry entryPrev, UVEntry entryCurr, double uvTolerance, double toleranceSquared)
	{
		if ((entryPrev.V < entryCurr.V && uvEntry.V > entryPrev.V && uvEntry.V < entryCurr.V) || (entryCurr.V < entryPrev.V && uvEntry.V > entryCurr.V && uvEntry.V < entryPrev.V))
		{
			if (entryPrev.U < entryCurr.U && uvEntry.U >= entryPrev.U && uvEntry.U < entryCurr.U)
			{
				return true;
			}
			if (entryCurr.U < entryPrev.U && uvEntry.U >= entryCurr.U && uvEntry.U < entryPrev.U)
			{
				return true;
			}
			// The probe fixes V at the entry's value and searches in U between the segment ends,
			// and in the fallback over the inset U domain.
			FaceIntersectHelper helper = new FaceIntersectHelper(this, uvEntry.V, EnumIntersectDirection.UDir);
			double numMin = ((entryPrev.U < entryCurr.U) ? entryPrev.U : entryCurr.U);
			double numMax = ((entryPrev.U < entryCurr.U) ? entryCurr.U : entryPrev.U);
			if (FindRoot(helper.DiffSurfPlane, numMin, numMax, toleranceSquared, out var root, false, false))
			{
				if (Math.Abs(helper.DiffSurfPlane(root, uvEntry.V, _intersectPlane, false)) < toleranceSquared && (Math.Abs(root - uvEntry.U) < uvTolerance * 10.0 || (Math.Abs(entryPrev.U - entryCurr.U) / (UMax - UMin) < uvTolerance && Vector3D.AngleBetween(uvEntry.Point3D - entryPrev.Point3D, entryCurr.Point3D - uvEntry.Point3D) < 90.0)))
				{
					return true;
				}
			}
			else if (FindRoots(helper.DiffSurfPlane, UMin + uvTolerance, UMax - uvTolerance, toleranceSquared, out var rootPoints, 40))
			{
				// Choosing by summed distance to both ends favours a root inside or near the
				// segment's U span over one elsewhere in the domain.
				double nearestRoot = double.MaxValue;
				double minRootDistanceSum = double.MaxValue;
				foreach (double item in rootPoints)
				{
					double rootDistanceSum = Math.Abs(item - entryPrev.U) + Math.Abs(item - entryCurr.U);
					if (rootDistanceSum < minRootDistanceSum)
					{
						minRootDistanceSum = rootDistanceSum;
						nearestRoot = item;
					}
				}
				if (Math.Abs(nearestRoot - uvEntry.U) < uvTolerance * 10.0 || (Math.Abs(entryPrev.U - entryCurr.U) / (UMax - UMin) < uvTolerance && Vector3D.AngleBetween(uvEntry.Point3D - entryPrev.Point3D, entryCurr.Point3D - uvEntry.Point3D) < 90.0))
				{
					return true;
				}
			}
		}
		return false;
	}
}
