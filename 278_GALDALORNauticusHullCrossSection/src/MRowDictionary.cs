/*
 * Maps plates and stiffeners of a cross section to their rows in loaded results. Initialize builds
 * two dictionaries from the status tree, one from StatusList[0] and one from StatusList[1], each
 * keyed by a normalized RowID plus an integer frame number. The GetMrow overloads rebuild that key
 * from an element's parent and own script ids. The lookup is static and shared, so Initialize must
 * run before any GetMrow, and each call replaces the lookup for every caller.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// AutoDual makes COM generate a dual interface from this class's public members, so COM
    /// clients can call them directly.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("41B04E08-ABA5-4252-BEDB-CB01C2FC5755")]
    public class MRowDictionary
    {
        class CrossSectionToRow
        {
            MCrossSection mCrossSection;
            Dictionary<string, MRow> mPlateToMRow;
            Dictionary<string, MRow> mStiffenerToMRow;
            string defaultFramePosition;

            public CrossSectionToRow(MCrossSection mCrossSection)
            {
                this.mCrossSection = mCrossSection;
                mPlateToMRow = new Dictionary<string, MRow>();
                //we need to check whether we are in ChangeDims mode. In that case first status (postloaded) will be empty.
                if (mCrossSection.StatusList.Count == 0)
                    throw new MelvenixException("Results were not correclty loaded. Make sure calculations for given cross section succeeded.", null, null, MessageType.Error);
                // Only the first status is read before the break. It throws if that status has no
                // children, and otherwise takes the default frame from the first row of its first
                // child's table.
                foreach (MStatus scriptInstance in mCrossSection.StatusList)
                {
                    if (scriptInstance.StatusList.Count == 0)
                        throw new MelvenixException("Results were not correclty loaded. Make sure calculations for given cross section succeeded.", null, null, MessageType.Error);
                    defaultFramePosition = GetFramePosString(scriptInstance.StatusList[0].StatusTable.Rows[0]);
                    break;
                }
                // Key example: a row with RowID "Deck1 P2" and Frame No "12" gives "deck1p2-12". A
                // plate with parent script id "Deck1" and own script id "P 2" builds the same key
                // at frame 12.
                foreach (MStatus scriptStatus in mCrossSection.StatusList[0].StatusList)
                {
                    foreach (MRow mRow in scriptStatus.StatusTable.Rows)
                    {
                        string key = GetKey(mRow);
                        // A repeated key aborts construction. Because crossSectionToRow is
                        // assigned only after the constructor returns, the previous lookup stays
                        // in place.
                        if (mPlateToMRow.ContainsKey(key)) throw new MelvenixException(key + " id duplicated. Result file is corrupt.", null, null, MessageType.Error);
                        mPlateToMRow.Add(key, mRow);
                    }
                }

                mStiffenerToMRow = new Dictionary<string, MRow>();
                foreach (MStatus scriptStatus in mCrossSection.StatusList[1].StatusList)
                {
                    foreach (MRow mRow in scriptStatus.StatusTable.Rows)
                    {
                        string key = GetKey(mRow);
                        if (mStiffenerToMRow.ContainsKey(key)) throw new MelvenixException(key + " id duplicated. Result file is corrupt.", null, null, MessageType.Error);
                        mStiffenerToMRow.Add(key, mRow);
                    }
                }
            }

            public MRow GetMRow(MPlate mPlate, double framePos)
            {
                // The frame is formatted with no decimals, so 12.6 looks up frame "13". A missing
                // key makes the dictionary indexer throw KeyNotFoundException.
                return mPlateToMRow[GetKey(mPlate, framePos.ToString("0"))];
            }

            public MRow GetMRow(MStiffener mStiffener, double framePos)
            {
                return mStiffenerToMRow[GetKey(mStiffener, framePos.ToString("0"))];
            }

            public MRow GetMRow(MPlate mPlate)
            {
                return mPlateToMRow[GetKey(mPlate, defaultFramePosition)];
            }

            public MRow GetMRow(MStiffener mStiffener)
            {
                return mStiffenerToMRow[GetKey(mStiffener, defaultFramePosition)];
            }

            private string GetKey(MPlate mPlate, string framePos)
            {
                return mPlate.Parent.ScriptId.Replace(" ", "").ToLower() + mPlate.ScriptId.Replace(" ", "").ToLower() + "-" + framePos;
            }

            private string GetKey(MStiffener mStiffener, string framePos)
            {
                return mStiffener.Parent.ScriptId.Replace(" ", "").ToLower() + mStiffener.ScriptId.Replace(" ", "").ToLower() + "-" + framePos;
            }

            private string GetKey(MRow mRow)
            {
                return mRow.Cells["RowID"].ToString().Replace(" ", "").ToLower() + "-" + GetFramePosString(mRow);
            }

            private string GetFramePosString(MRow mRow)
            {
                // Parsing and reformatting normalizes the cell text, so "012" and "12" give the
                // same key; text such as "12.5" makes int.Parse throw.
                return int.Parse(mRow.Cells["Frame No"].ToString()).ToString();
            }
        }

        static CrossSectionToRow crossSectionToRow;
        static MRowDictionary ptr;

        public static MRowDictionary GetInstance()
        {
            // Creates a single instance on first call. The lookup itself lives in a static field
            // rather than in this instance.
            ptr = (ptr == null ? new MRowDictionary() : ptr);
            return ptr;
        }

        public void Initialize(MCrossSection crossSection)
        {
            crossSectionToRow = new CrossSectionToRow(crossSection);
        }        

        public MRow GetMrow(MPlate mPlate)
        {
            return crossSectionToRow.GetMRow(mPlate);
        }

        public MRow GetMrow(MStiffener mStiffener)
        {
            return crossSectionToRow.GetMRow(mStiffener);
        }

        public MRow GetMrow(MPlate mPlate, double framePos)
        {
            return crossSectionToRow.GetMRow(mPlate, framePos);
        }

        public MRow GetMrow(MStiffener mStiffener, double framePos)
        {
            return crossSectionToRow.GetMRow(mStiffener, framePos);
        }

        /// <summary>
        /// Wraps the stiffener's row for typed access and fails the same way GetMrow does when no
        /// row matches.
        /// </summary>
        public MRuleSummaryResult GetStronglyTypedResults(MStiffener mStiffener, double framePos)
        {
            return new MRuleSummaryResult(GetMrow(mStiffener, framePos));
        }
    }

}
