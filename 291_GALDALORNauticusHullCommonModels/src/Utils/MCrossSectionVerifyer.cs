using GALDALOR.Nauticus.Hull.CrossSection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Nauticus.Hull.CommonModels.Utils
{
    /// <summary>
    /// Verify the MCrossSection. This is needed since some old data have patterns that it is not recommended to use
    /// Still we try to read the data
    /// </summary>
    static class MCrossSectionVerifyer
    {
        /// <summary>
        /// Verify the MCrossSection data.
        /// Returns true if it is ok, and false with and error messages if not ok
        /// </summary>
        /// <param name="mCs">The MCrossSection data</param>
        /// <param name="err">The error message. Empty string if ok</param>
        /// <returns>True if ok</returns>
        public static bool IsModelOK(MCrossSection mCs, out string err, bool tryFix = true)
        {
            // Problems from both checks are collected here, so err is empty exactly when neither
            // check reports anything, and the method returns true in that case.
            StringBuilder? errBld = new();
            // The fix flag is passed as true here no matter what tryFix the caller gave, so
            // duplicates and plate definitions are always repaired where possible.
            var dups = DuplicatedPanels(mCs, true);
            if (dups.Count > 0)
            {
                errBld.Append("\tThere are duplicated panels. Please check the model you try to import.\n");
                foreach (var p in dups)
                {
                    errBld.Append("\t\t" + p + "\n");
                }
            }
            // This runs after duplicate removal, so it only inspects panels that survived the
            // first check.
            var alongRefOnPlateProb = IncorrectAlongRefOnPlates(mCs, true);
            if (alongRefOnPlateProb.Count > 0)
            {
                errBld.Append("\tThere some plates with incorrect definition. Please check the model you try to import.\n");
                foreach (var p in alongRefOnPlateProb)
                {
                    errBld.Append("\t\t" + p + "\n");
                }
            }
            err = errBld.ToString();
            return err.Length == 0;
        }

        /// <summary>
        /// Check that there are no duplicated panels.
        /// Two panels that exist on the same curve would cause a problems
        /// To fix we just remove one of them if it has not plates and stiffeners
        /// </summary>
        /// <param name="mCs">The model</param>
        /// <returns>List of panels that are duplicates and have plates or stiffeners</returns>
        private static List<string> DuplicatedPanels(MCrossSection mCs, bool tryFix = true)
        {
            // Every ordered pair is visited, so each duplicate pair is seen twice, once as (p, p1)
            // and once as (p1, p).
            List<string> retVal = new();
            foreach (var p in mCs.Panels)
            {
                foreach (var p1 in mCs.Panels)
                {
                    if (p == p1) continue;
                    // Panels count as duplicates only if they have the same number of segments,
                    // start and end nodes within 0.1 of each other, and every segment end node
                    // within 1.0.
                    if (p.Segments.Count != p1.Segments.Count) continue;
                    if (p.StartNode.Distance(p1.StartNode) >= 0.1) continue;
                    if (p.EndNode.Distance(p1.EndNode) >= 0.1) continue;
                    bool isDup = true;
                    for (int i = 0; i < p.Segments.Count; i++)
                    {
                        // The tolerance for segment end nodes (1.0) is looser than the one for the
                        // panel ends (0.1).
                        if (p.Segments[i].EndNode.Distance(p1.Segments[i].EndNode) > 1.0)
                        {
                            isDup = false;
                            break;
                        }
                    }
                    if (!isDup) continue;
                    if (tryFix)
                    {
                        if (p.Plates.Count == 0 && p.Stiffeners.Count == 0 && p.TransverseStiffeners.Count == 0 && p.Cutouts.Count == 0)
                        {
                            GALDALOR.Commons.Plugin.Service.LogService.WarningMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceImportClassicCategory,
                                mCs.Name + " have duplicated panels. Program will try to fix by removing " + p.Name);
                            // Removing from the collection while it is being enumerated would
                            // break the enumeration, so the scan restarts from scratch by
                            // recursion after each removal.
                            mCs.Panels.Remove(p);
                            // Each recursion removes one panel, so the depth is at most the number
                            // of removable duplicates.
                            return DuplicatedPanels(mCs, tryFix);
                        }
                        // The empty panel p is preferred for removal; p1 is only removed when p
                        // holds plates, stiffeners or cutouts.
                        if (p1.Plates.Count == 0 && p1.Stiffeners.Count == 0 && p1.TransverseStiffeners.Count == 0 && p1.Cutouts.Count == 0)
                        {
                            GALDALOR.Commons.Plugin.Service.LogService.WarningMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceImportClassicCategory,
                                mCs.Name + " have duplicated panels. Program will try to fix by removing " + p1.Name);
                            mCs.Panels.Remove(p1);
                            return DuplicatedPanels(mCs, tryFix);
                        }
                    }
                    // This is reached only when both panels carry content, or when fixing is off;
                    // both names are then reported, and each name is listed once.
                    if (!retVal.Contains(p.Name)) retVal.Add(p.Name);
                    if (!retVal.Contains(p1.Name)) retVal.Add(p1.Name);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Check for incorrect alongRef on plates
        /// Incorrect is defined as alongRef==offsetY for
        /// a vertical plate and alongRef==offsetX for
        /// a horizontal plate.
        /// </summary>
        /// <param name="mCs">The model</param>
        /// <returns>List of panels that have the problem</returns>
        private static List<string> IncorrectAlongRefOnPlates(MCrossSection mCs, bool tryFix = true)
        {
            List<string> retVal = new();
            foreach (var p in mCs.Panels)
            {
                foreach (var pl in p.Plates)
                {
                    // Plates measured by offset are already in the form the fix produces, so they
                    // are skipped.
                    if (pl.MessureAlong == MEnumDistRef.OffsetType) continue;
                    // The angle is taken at the plate's end point, so a panel that bends is judged
                    // by the segment where the plate ends.
                    var ang = p.curAngle(pl.EndPoint);
                    // A cosine near zero means the segment is vertical; an end given as a vertical
                    // position (above/below) cannot be located on it, so the definition is changed
                    // to an offset.
                    if (Math.Abs(Math.Cos(ang)) < 1e-6)// Vertical line
                    {
                        if (pl.MessureAlong == MEnumDistRef.FromAbove || pl.MessureAlong == MEnumDistRef.FromBelow)
                        {
                            if (tryFix)
                            {
                                GALDALOR.Commons.Plugin.Service.LogService.WarningMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceImportClassicCategory,
                                    pl.Name + " on " + mCs.Name + " " + p.Name + " is defined to end at given Y. This can't be used for a vertical segment. Program will try to fix ");
                                pl.MessureAlong = MEnumDistRef.OffsetType;
                                // The continue skips the horizontal test, which cannot also match
                                // a vertical segment.
                                continue;//We could do like this but the plate would now start at given Y
                            }
                            else
                            {
                                if (retVal.Contains(p.Name)) continue;
                                retVal.Add(p.Name);
                            }
                        }

                    }
                    // A sine near zero means the segment is horizontal; an end given from the aft
                    // or forward side is the invalid case here.
                    if (Math.Abs(Math.Sin(ang)) < 1e-6)// Horizontal line
                    {
                        if (pl.MessureAlong == MEnumDistRef.FromAftSide || pl.MessureAlong == MEnumDistRef.FromFwdSide)
                        {
                            if (tryFix)
                            {
                                GALDALOR.Commons.Plugin.Service.LogService.WarningMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceImportClassicCategory,
                                    pl.Name + " on " + mCs.Name + " " + p.Name + " is defined to end at given Z. This can't be used for a horizontal segment. Program will try to fix ");
                                pl.MessureAlong = MEnumDistRef.OffsetType;
                            }
                            else
                            {
                                // Each panel name is added at most once, even when several of its
                                // plates are wrong.
                                if (!retVal.Contains(p.Name)) retVal.Add(p.Name);
                            }
                        }
                    }
                }
            }
            return retVal;
        }
    }
}
