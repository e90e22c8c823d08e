/*
 * Loads per-bulkhead deepest damage waterlines from an XML file and answers lookups by
 * longitudinal position in millimetres. The constructor reads the file once and keys each
 * bulkhead's five waterline heights by the position the frame table gives for its frame number.
 * After that, lookups only read that dictionary. A query first looks for a bulkhead within 1 mm of
 * the position. Otherwise it falls back to the nearest bulkheads on either side, and either merges
 * their values or checks that they are positive and builds a warning text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using System.Xml;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public class MainStructuralArrangementSubstitute : IDeepestEquilibriumWaterlineDataProvider
    {
        /// <summary>
        /// Keyed by bulkhead position in millimetres. Values are boxed
        /// DeepestEquilibriumWaterlineDataStruct instances, so a position with no match shows up as
        /// a default KeyValuePair whose Value is null, which the lookups below test for.
        /// </summary>
        private readonly Dictionary<double, IDeepestEquilibriumWaterlineData> bulkheads;
        private CsisFrameTable frametable;

        /// <summary>
        /// A missing file is not an error: the dictionary stays empty and every lookup falls
        /// through to its no-bulkhead result. Read errors from an existing file propagate out of
        /// the constructor.
        /// </summary>
        public MainStructuralArrangementSubstitute(string file, CsisFrameTable frametable)
        {
            bulkheads = new Dictionary<double, IDeepestEquilibriumWaterlineData>();
            this.frametable = frametable;
            if (File.Exists(file))
                ReadXmlFile(file);
        }

        private void ReadXmlFile(string file)
        {
            bulkheads.Clear();

            // Any parse failure is written to the console and then passed on to the caller.
            try
            {
                using (var reader = XmlReader.Create(file))
                {
                    // If no GirderPosition exists, nothing is read and the dictionary stays empty.
                    if (!reader.ReadToFollowing("GirderPosition"))
                        return;

                    do
                    {
                        // The reader only moves forward, so each GirderPosition must hold its
                        // XPosition before its HasBulkhead element.
                        reader.ReadToFollowing("XPosition");
                        var xPositionAsFrameNo = reader.ReadElementContentAsString();

                        reader.ReadToFollowing("HasBulkhead");
                        // Girders without a bulkhead, or whose frame number the frame table cannot
                        // convert, are skipped. Their waterline elements are passed over when the
                        // loop searches for the next GirderPosition.
                        if (reader.ReadElementContentAsBoolean() && frametable.GetPosOfFrameNo(xPositionAsFrameNo, out double XpositionAsMm, out string distanceAbaft))
                        {
                            var newBulkhead = new DeepestEquilibriumWaterlineDataStruct();

                            reader.ReadToFollowing("DeepestEquilibriumWaterline");

                            reader.ReadToFollowing("DamageWaterlinePortSide");
                            newBulkhead.DamageWaterlinePortSide = reader.ReadElementContentAsDouble();
                            reader.ReadToFollowing("DamageWaterlinePortMid");
                            newBulkhead.DamageWaterlinePortMid = reader.ReadElementContentAsDouble();
                            reader.ReadToFollowing("DamageWaterlineCL");
                            newBulkhead.DamageWaterlineCL = reader.ReadElementContentAsDouble();
                            reader.ReadToFollowing("DamageWaterlineStbMid");
                            newBulkhead.DamageWaterlineStbMid = reader.ReadElementContentAsDouble();
                            reader.ReadToFollowing("DamageWaterlineStbSide");
                            newBulkhead.DamageWaterlineStbSide = reader.ReadElementContentAsDouble();

                            // Add throws if two bulkheads resolve to the same millimetre position,
                            // and the catch below rethrows it, so construction fails instead of
                            // keeping either value.
                            bulkheads.Add(XpositionAsMm, newBulkhead);
                        }
                    } while (reader.ReadToFollowing("GirderPosition"));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                throw;
            }
        }

        public IDeepestEquilibriumWaterlineData GetDeepestEquilibriumWaterline(double xPosMM)
        {
            // The match tolerance is strictly less than 1 mm. With a bulkhead at 12000, a query of
            // 12000.5 finds it, but 12001 does not and returns null.
            var result = bulkheads.FirstOrDefault(b => Math.Abs(b.Key - xPosMM) < 1);
            return result.Value;
        }

        /// <summary>
        /// Returns the bulkhead within 1 mm if there is one. Otherwise it takes the nearest
        /// bulkhead at or above xPosMM and the nearest below it, and if both exist it returns each
        /// of the five heights as the larger of the two: CL 5.0 on one side and 5.6 on the other
        /// gives 5.6. With one neighbour it returns that one, and with none it returns null.
        /// </summary>
        public IDeepestEquilibriumWaterlineData GetDeepestEquilibriumWaterline_WorstCase(double xPosMM)
        {
            var result = bulkheads.FirstOrDefault(b => Math.Abs(b.Key - xPosMM) < 1);
            if (result.Value != null)
                return result.Value;

            // Sorting by position lets FirstOrDefault and LastOrDefault pick the closest bulkhead
            // on each side of xPosMM.
            var ordered = bulkheads.OrderBy(b => b.Key);
            var forward = ordered.FirstOrDefault(b => b.Key >= xPosMM);
            var aft = ordered.LastOrDefault(b => b.Key < xPosMM);
            if (forward.Value != null && aft.Value != null)
                return new DeepestEquilibriumWaterlineDataStruct
                {
                    DamageWaterlinePortSide = Math.Max(aft.Value.DamageWaterlinePortSide, forward.Value.DamageWaterlinePortSide),
                    DamageWaterlinePortMid = Math.Max(aft.Value.DamageWaterlinePortMid, forward.Value.DamageWaterlinePortMid),
                    DamageWaterlineCL = Math.Max(aft.Value.DamageWaterlineCL, forward.Value.DamageWaterlineCL),
                    DamageWaterlineStbMid = Math.Max(aft.Value.DamageWaterlineStbMid, forward.Value.DamageWaterlineStbMid),
                    DamageWaterlineStbSide = Math.Max(aft.Value.DamageWaterlineStbSide, forward.Value.DamageWaterlineStbSide),
                };
            if (forward.Value != null)
                return forward.Value;
            if (aft.Value != null)
                return aft.Value;

            return null;
        }

        /// <summary>
        /// Returns true only when the values that apply at xPosInmm are all strictly positive.
        /// Otherwise it returns false with a warning that names the bulkhead positions involved;
        /// warning stays empty on success.
        /// </summary>
        public bool IsDeepestEquilibriumWaterlineInputOk_xPos(double xPosInmm, out string warning)
        {
            warning = String.Empty;
            var deepestEquilibriumWLoption

            = bulkheads.FirstOrDefault(b => Math.Abs(b.Key - xPosInmm) < 1) //< Key Represent XPos
                  ;

            if (deepestEquilibriumWLoption.Value != null)
            {
                // Any of the five heights at zero or below rejects an exactly matched bulkhead, so
                // a height of 0.0 counts the same as an unset one.
                if (deepestEquilibriumWLoption.Value.DamageWaterlinePortSide <= 0 || deepestEquilibriumWLoption.Value.DamageWaterlinePortMid <= 0 || deepestEquilibriumWLoption.Value.DamageWaterlineCL <= 0 || deepestEquilibriumWLoption.Value.DamageWaterlineStbMid <= 0 || deepestEquilibriumWLoption.Value.DamageWaterlineStbSide <= 0)
                {
                    warning = "The deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for bulkhead " + deepestEquilibriumWLoption.Key + ". This might cause incorrect flooding results.";
                    return false;
                }

                return true;
            }

            // In this method, forward is the nearest bulkhead below xPosInmm and aft is the
            // nearest at or above it. Both must exist, so a position before the first or past the
            // last bulkhead is reported even if its single neighbour is valid.
            var ordered = bulkheads.OrderBy(b => b.Key);
            var forward = ordered.LastOrDefault(b => b.Key < xPosInmm);
            var aft = ordered.FirstOrDefault(b => b.Key >= xPosInmm);

            if (forward.Value == null && aft.Value == null)
            {
                warning = "The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found forward or aft of the calculated position. This might cause incorrect flooding results.";
                return false;
            }

            if (forward.Value == null)
            {
                warning = "The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found forward of the calculated position. This might cause incorrect flooding results.";
                return false;
            }

            if (aft.Value == null)
            {
                warning = "The deepest equilibrium WL specified in Main structural arrangement is not set. No bulkheads found aft of the calculated position. This might cause incorrect flooding results.";
                return false;
            }

            // Both neighbours are checked with the same strictly positive rule so the warning can
            // say which side failed.
            bool forwardIsOk = true;
            bool aftIsOk = true;

            if (forward.Value.DamageWaterlinePortSide <= 0 || forward.Value.DamageWaterlinePortMid <= 0 || forward.Value.DamageWaterlineCL <= 0 || forward.Value.DamageWaterlineStbMid <= 0 || forward.Value.DamageWaterlineStbSide <= 0)
            {
                forwardIsOk = false;
            }

            if (aft.Value.DamageWaterlinePortSide <= 0 || aft.Value.DamageWaterlinePortMid <= 0 || aft.Value.DamageWaterlineCL <= 0 || aft.Value.DamageWaterlineStbMid <= 0 || aft.Value.DamageWaterlineStbSide <= 0)
            {
                aftIsOk = false;
            }

            if (forwardIsOk && aftIsOk)
                return true;

            if (!forwardIsOk && aftIsOk)
            {
                warning = "The deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for the bulkhead forward (" + forward.Key + ") of calculated frame. This might cause incorrect flooding results.";
                return false;
            }

            if (forwardIsOk && !aftIsOk)
            {
                warning = "The deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for the bulkhead aft (" + aft.Key + ") of calculated frame. This might cause incorrect flooding results.";
                return false;
            }

            // Reached only when both neighbours fail the check.
            warning = "Deepest equilibrium WL specified in Main structural arrangement is 0 or less than 0 for the bulkhead forward(" + forward.Key + ") and aft (" + aft.Key + ") of calculated frame. This might cause incorrect flooding results.";

            return false;
        }
    }

    /// <summary>
    /// Holds the five damage waterline heights read for one bulkhead, one for each transverse
    /// location named by its properties.
    /// </summary>
    public struct DeepestEquilibriumWaterlineDataStruct : IDeepestEquilibriumWaterlineData
    {
        public double DamageWaterlinePortSide { get; set; }
        public double DamageWaterlinePortMid { get; set; }
        public double DamageWaterlineCL { get; set; }
        public double DamageWaterlineStbMid { get; set; }
        public double DamageWaterlineStbSide { get; set; }
    }
}
