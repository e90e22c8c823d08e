using GALDALOR.Nauticus.Hull.CrossSection;
using System.Collections.Generic;
using System;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Caches cross sections by the frame string they were requested with, so the strings "100" and
    /// "100.0" are separate keys even when they resolve to the same position.
    /// </summary>
    public class CrossSectionCollection
    {
        private readonly Ship _ship;

        private readonly Dictionary<string, MCrossSection> _crossSectionCache =
            new Dictionary<string, MCrossSection>();

        public CrossSectionCollection(Ship ship)
        {
            _ship = ship;
        }

        /// <summary>
        /// Overwrites any existing entry for the same key and does not round or set XPos.
        /// </summary>
        public void AddCrossectionAtPos(MCrossSection crossSection, string xPosString)
        {
            _crossSectionCache[xPosString] = crossSection;
        }

        /// <summary>
        /// Returns a cross section at the position. Using the resulting scantling attributes
        /// xpos, scantlingtable, and scantlingidentifier can be used to find properties.
        /// </summary>
        /// <param name="xPosString"></param>
        /// <returns></returns>
        public MCrossSection GetCrossectionAtPos(string xPosString)
        {
            // Throws both when no section exists and, through TryGetCrossectionAtPos, when the
            // frame string cannot be converted.
            if (TryGetCrossectionAtPos(xPosString, out var crossection))
            {
                return crossection;
            }

            throw new Exception("No cross section found at " + xPosString);
        }

        /// <summary>
        /// Tries to get the cross section at the position. Using the resulting scantling attributes
        /// xpos, scantlingtable, and scantlingidentifier can be used to find properties.
        /// </summary>
        /// <param name="xPosString"></param>
        /// <param name="scantlings"></param>
        /// <returns>true when the cross section is sucessfully found.</returns>
        public bool TryGetCrossectionAtPos(string xPosString, out MCrossSection scantlings)
        {
            if (_crossSectionCache.TryGetValue(xPosString, out var value))
            {
                // It is a cached cross section, move along. Mind that the non cached version
                // of this method will add a new entry, so the cache for this position will always
                // be populated after calling TryGetCrossectionAtPos
                scantlings = value;
                return true;
            }

            // Cache miss: convert the frame string to an x position, then ask the ship's component
            // for the section there.
            var xPos = 0.0;
            string errorMsg = null;
            if (!_ship.CsisShip.FrameTable.GetPosOfFrameNo(xPosString, out xPos, out errorMsg))
            {
                // An unknown frame string throws instead of returning false, so false means only
                // "no section at a valid position".
                throw new Exception(errorMsg);
            }

            CrossSectionComponent cscObject = _ship.CrossSectionComponent;
            scantlings = cscObject.GetCSAtPos(xPos, out errorMsg);
            // A miss is not cached, so the lookup is repeated on every later call for that
            // position.
            if (scantlings == null)
            {
                return false;
            }

            // Rounded to one decimal, so for example 12.3456 is stored as 12.3. This writes onto
            // the object returned by the component.
            scantlings.XPos = Math.Round(xPos, 1);
            // Add, not an indexer assignment; the key cannot already exist here because the cache
            // was checked above.
            _crossSectionCache.Add(xPosString, scantlings);
            return true;
        }

        /// <summary>
        /// Gets the unique cross sections from positions using the global cross section component
        /// The global inner and outer bottom tanks does not split in tank holes, be aware pf this and apply in post processing.
        /// </summary>
        /// <param name="xPositions"></param>
        /// <returns></returns>
        public MCrossSection[] GetUniqueCrossectionsFromPositions(string[] xPositions)
        {
            return GetUniqueCrossectionsFromPositions(xPositions, _ship.CrossSectionComponent);
        }

        /// <summary>
        /// Similar to GetUniqueCrossectionsFromPositions, but use a new instance of the CSC to generate the cross sections,
        /// Using a new instance will not be twincell/compartment panel aware, in addition all internal structures will be removed.
        /// This makes it suitable for applications looking at the hull as a whole such as Fairness.
        /// </summary>
        /// <param name="xPositions"></param>
        /// <returns></returns>
        public MCrossSection[] GetUniqueCrossectionsFromPositionsWithoutCompartments(string[] xPositions)
        {
            // A fresh component reads the extents again with the flag set to true, separately from
            // the ship's shared component.
            var csc = new CrossSectionComponent();
            csc.Ship = _ship.CsisShip;
            csc.LoadCrossectionExtentsOpt(true);
            return GetUniqueCrossectionsFromPositions(xPositions, csc);
        }

        private MCrossSection[] GetUniqueCrossectionsFromPositions(string[] xPositions, CrossSectionComponent csc)
        {
            var result = new List<MCrossSection>();
            var framePositions = new List<double>();

            string errorMsg = null;
            double xPos, xPosFrom = 0.0, xPosTo = 0.0;
            try
            {
                foreach (var framePos in xPositions)
                {
                    // Reset each time so that a failed conversion leaves no stale value; failed
                    // frame strings are skipped silently.
                    xPos = 0.0;
                    var converted = _ship.CsisShip.FrameTable.GetPosOfFrameNo(framePos, out xPos, out errorMsg);
                    if (converted)
                    {
                        framePositions.Add(xPos);
                    }
                }

                // Sorting has no effect on the result order; the order comes from the extent loops
                // below.
                framePositions.Sort();

                foreach (var crossSections in csc.CrossSectionExtents)
                {
                    foreach (var crossSection in crossSections.CrossSections)
                    {
                        foreach (var extent in crossSection.Extents)
                        {
                            // Extents whose frame numbers cannot be converted are skipped.
                            if (_ship.CsisShip.FrameTable.GetPosOfFrameNo(extent.FromFrameNo, out xPosFrom,
                                out errorMsg) &&
                                _ship.CsisShip.FrameTable.GetPosOfFrameNo(extent.ToFrameNo, out xPosTo, out errorMsg))
                            {
                                foreach (var framePos in framePositions)
                                {
                                    // The extent is half-open, so a position exactly on ToFrameNo
                                    // belongs to the next extent. Null sections are ignored.
                                    if (!((framePos >= xPosFrom) && (framePos < xPosTo)) ||
                                        crossSection == null) continue;

                                    // The same section can match through several extents, so
                                    // Contains keeps the result free of duplicates, in first-seen
                                    // order.
                                    if (!result.Contains(crossSection))
                                        result.Add(crossSection);
                                    // One matching position is enough for this extent.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an exception from the frame table, is wrapped with the
                // original as the inner exception.
                throw new Exception("Fail to retreive unique scantlings from calculated positions.", ex);
            }

            return result.ToArray();
        }
    }
}
