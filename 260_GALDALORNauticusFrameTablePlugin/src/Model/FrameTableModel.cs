/*
 * Wraps a CsisFrameTable, made of a frame table row plus a dataset of frame section rows, as an
 * observable plugin model. Assigning CsisFrameTable copies the row's header values into observable
 * properties and builds FrameSectionEntry items while isLoading makes the collection handler
 * ignore those additions. After loading, each property setter writes its value back into the row,
 * and adding or removing a FrameSections entry adds or removes a dataset row and then calls
 * RemapIndices, which renumbers the entries and publishes a refresh message. The converter methods
 * pass frame numbers and positions on to csisFrameTableDSF or the CsisFrameTable, and ParseFrames
 * rebuilds the dataset from a comma- or space-separated macro.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
    public class FrameTableModel : PluginModelBase
    {
        /// <summary>
        /// Most setters, converters and VesselID dereference this without a null check, so
        /// CsisFrameTable must be assigned, or ParseFrames called, before they are used.
        /// </summary>
        private CsisFrameTable csisFrameTable;
        /// <summary>
        /// True only while the CsisFrameTable setter copies data in; OnFrameSectionsChanged returns
        /// early then, so building entries for rows that already exist does not add those rows a
        /// second time.
        /// </summary>
        private bool isLoading;
        private double frame0Offset;
        private bool isLengthened;
        private string exFrameFromFrame;
        private string exFrameFirstNo;
        private string exFrameLastNo;
        private double exFrameSpacing;
        private RelationalList<FrameSectionEntry> frameSections;
        /// <summary>
        /// Holds the two row flags mFrame0Fwd and mFrame0AP as one of four PosType values.
        /// </summary>
        private PosType relativePosition;

        public CsisFrameTable CsisFrameTable
        {
            get { return csisFrameTable; }
            set
            {
                csisFrameTable = value;

                // Set before PopulateFrameSections so that the Add events it raises do not reach
                // the dataset.
                this.isLoading = true;

                // These go through the public setters, so each value is written back into the same
                // row it came from and a change notification is raised.
                this.Frame0Offset = csisFrameTable.CFrametable.mFrame0Offset;
                this.IsLengthened = csisFrameTable.CFrametable.mIsLengthened;
                this.ExFrameFromFrame = csisFrameTable.CFrametable.mExFrameFromFrame;
                this.ExFrameFirstNo = csisFrameTable.CFrametable.mExFrameFirstNo;
                this.ExFrameLastNo = csisFrameTable.CFrametable.mExFrameLastNo;
                this.ExFrameSpacing = csisFrameTable.CFrametable.mExFrameSpacing;

                PopulateFrameSections();

                // Flag pairs map as follows: Fwd false and AP true give AftAp, both true give
                // FwdAp, both false give AftFp, and Fwd true with AP false give FwdFp. The field
                // is set directly, which skips the setter's notification and its RemapIndices
                // call.
                if ((!csisFrameTable.CFrametable.mFrame0Fwd) && (csisFrameTable.CFrametable.mFrame0AP))
                {
                    // aft ap
                    this.relativePosition = PosType.AftAp;
                }
                else if ((csisFrameTable.CFrametable.mFrame0Fwd) && (csisFrameTable.CFrametable.mFrame0AP))
                {
                    this.relativePosition = PosType.FwdAp;
                }
                else if ((!csisFrameTable.CFrametable.mFrame0Fwd) && (!csisFrameTable.CFrametable.mFrame0AP))
                {
                    this.relativePosition = PosType.AftFp;
                }
                else if ((csisFrameTable.CFrametable.mFrame0Fwd) && (!csisFrameTable.CFrametable.mFrame0AP))
                {
                    this.relativePosition = PosType.FwdFp;
                }
                else
                {
                    this.relativePosition = PosType.AftAp;
                }

                // From here on, changes to FrameSections are copied into the dataset.
                this.isLoading = false;
            }
        }

        public string VesselID
        {
            get { return csisFrameTable.VesselID; }
        }

        public double Frame0Offset
        {
            get { return frame0Offset; }
            set
            {
                // The row is written before SetValue runs, so it gets the value whatever SetValue
                // then decides about notifying.
                csisFrameTable.CFrametable.mFrame0Offset = value;
                SetValue(ref frame0Offset, value, () => Frame0Offset);
            }
        }

        public bool IsLengthened
        {
            get { return isLengthened; }
            set
            {
                csisFrameTable.CFrametable.mIsLengthened = value;
                SetValue(ref isLengthened, value, () => IsLengthened);
            }
        }

        public string ExFrameFromFrame
        {
            get { return exFrameFromFrame; }
            set
            {
                csisFrameTable.CFrametable.mExFrameFromFrame = value;
                SetValue(ref exFrameFromFrame, value, () => ExFrameFromFrame);
            }
        }       

        public string ExFrameFirstNo
        {
            get { return exFrameFirstNo; }
            set
            {
                csisFrameTable.CFrametable.mExFrameFirstNo = value;
                SetValue(ref exFrameFirstNo, value, () => ExFrameFirstNo);
            }
        }

        public string ExFrameLastNo
        {
            get { return exFrameLastNo; }
            set
            {
                csisFrameTable.CFrametable.mExFrameLastNo = value;
                SetValue(ref exFrameLastNo, value, () => ExFrameLastNo);
            }
        }

        public double ExFrameSpacing
        {
            get { return exFrameSpacing; }
            set
            {
                csisFrameTable.CFrametable.mExFrameSpacing = value;
                SetValue(ref exFrameSpacing, value, () => ExFrameSpacing);
            }
        }

        public RelationalList<FrameSectionEntry> FrameSections
        {
            get
            {
                if (frameSections == null)
                {
                    // Created on first access, with the handler that copies Add and Remove changes
                    // into the dataset.
                    frameSections = new RelationalList<FrameSectionEntry>(this, () => FrameSections);
                    frameSections.CollectionChanged += this.OnFrameSectionsChanged;
                }

                return frameSections;
            }
        }

        /// <summary>
        /// Starts the candidate at 1 and raises it by one each time a section's ID is at least the
        /// current candidate. For example, IDs 1, 2, 3 in that order give 4.
        /// </summary>
        public int FindNextFrameSectionId()
        {
            var next = 1;

            foreach (var section in this.FrameSections)
            {
                if (section.ID >= next) next++;
            }

            return next;
        }

        public PosType RelativePosition
        {
            get { return relativePosition; }
            set
            {
                // The row flags are written and the indices remapped only when SetValue returns
                // true.
                if (SetValue(ref relativePosition, value, () => RelativePosition))
                {
                    switch (relativePosition)
                    {
                        case PosType.AftAp:
                            csisFrameTable.CFrametable.mFrame0AP = true;
                            csisFrameTable.CFrametable.mFrame0Fwd = false;
                            break;
                        case PosType.FwdAp:
                            csisFrameTable.CFrametable.mFrame0AP = true;
                            csisFrameTable.CFrametable.mFrame0Fwd = true;
                            break;
                        case PosType.AftFp:
                            csisFrameTable.CFrametable.mFrame0AP = false;
                            csisFrameTable.CFrametable.mFrame0Fwd = false;
                            break;
                        case PosType.FwdFp:
                            csisFrameTable.CFrametable.mFrame0AP = false;
                            csisFrameTable.CFrametable.mFrame0Fwd = true;
                            break;
                    }

                    // RemapIndices orders the entries by mFrame0AP, so it has to run after the
                    // flags are written.
                    this.RemapIndices();
                }
            }
        }

        /// <summary>
        /// Gives the entry whose FrameNo is "Stern", in any letter case, index 0, and numbers the
        /// others from 1 by their integer frame number: ascending when mFrame0AP is true,
        /// descending when it is false. For example, "Stern", "10", "-5", "3" with mFrame0AP true
        /// become Stern 0, -5 1, 3 2, 10 3. If any non-stern FrameNo is not an integer, only the
        /// stern index is set and no message is published.
        /// </summary>
        public void RemapIndices()
        {
            // get stern index
            var stern = this.FrameSections.FirstOrDefault(x => x.FrameNo.Equals("Stern", StringComparison.OrdinalIgnoreCase));

            if (stern != null)
            {
                stern.Index = 0;
            }

            // get other indices
            var others = this.FrameSections
                .Where(x => x != stern)
                .Select(x =>
                              {
                                  int frameNo;
                                  var parseOk = int.TryParse(x.FrameNo, out frameNo);
                                  return new { FrameSection = x, FrameNo = frameNo, ParseOk = parseOk };
                              }).ToList();

            // All returns true for an empty list, so when there is only a stern entry the refresh
            // message is still published.
            if (others.All(x => x.ParseOk))
            {
                // valid
                var orderedItems = this.csisFrameTable.CFrametable.mFrame0AP ? others.OrderBy(x => x.FrameNo).ToList() : others.OrderByDescending(x => x.FrameNo).ToList();

                for (var i=0; i<orderedItems.Count; i++)
                {
                    orderedItems[i].FrameSection.Index = i + 1;
                }

                // The aggregator is resolved from the service container on each call; the message
                // goes out only after every entry has its new index.
                var messagingService = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
                messagingService.Publish(new RequestRefreshFrameSectionsMessage());
            }
        }

        #region Converters

        /// <summary>
        /// Trims '#' and spaces from both ends, so "#12" and "12" resolve alike. It returns "ERROR"
        /// when the looked-up position equals uint.MaxValue and otherwise the number formatted in
        /// the current culture. Any exception comes back as its message, so callers always receive
        /// a string.
        /// </summary>
        public string Convert_FrameToPos(string frame)
        {

            try
            {
                FrameTableDS.CFrametable row = this.csisFrameTable.CFrametable;
                string frameNo= frame.Trim(new char[] {'#', ' '});
                double converted = csisFrameTableDSF.GetPosOfFrameNo(row, frameNo);
                // The comparison is made in double, against 4294967295.
                if (converted == uint.MaxValue)
                {
                    return "ERROR";
                }
                else
                {
                    return converted.ToString();
                }
            }
            catch (Exception eX)
            {
                return eX.Message;
            }
        }

        /// <summary>
        /// Returns the frame number string that GetFrameNoAtPos finds, "NOT DOUBLE" when pos does
        /// not parse, or the exception message when a call throws.
        /// </summary>
        public string Convert_PosToFrame(string pos)
        {
            try
            {
                double d;
                // Parses with the invariant culture, like ParseFrames.
                if (double.TryParse(pos, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    FrameTableDS.CFrametable row = this.csisFrameTable.CFrametable;
                    string result = csisFrameTableDSF.GetFrameNoAtPos(row, row.GetCFrameSectionRows(), d);

                    return result;
                }
                return "NOT DOUBLE";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Passes the call on to the CsisFrameTable; the bool reports success and error holds the
        /// reason when it fails.
        /// </summary>
        public bool GetFrameNoAtPos(double xPos, out string frame, out string error)
        {
            bool result = this.csisFrameTable.GetFrameNoAtPos(xPos, out frame, out error);
            return result;
        }

        public bool GetPosOfFrameNo(string frame, out double xPos, out string error)
        {
            bool result = this.csisFrameTable.GetPosOfFrameNo(frame, out xPos, out error);
            return result;
        }

        /// <summary>
        /// Returns 0 when evaluation fails, so a failure looks the same as a real position of 0;
        /// use the overload below to get the error text.
        /// </summary>
        public double TryEvaluateXPosString(string frame)
        {
            double xpos;
            string result, error;
            // the respective pos to the front of the fp or the end of the ap.
            if (this.csisFrameTable.TryEvaluateXPosString(frame, out result, out xpos, out error))
            {
                return xpos;
            }
            return 0;
        }

        // the respective pos to the front of the fp or the end of the ap.
        public bool TryEvaluateXPosString(string proposedXPos, out string frame, out double xpos, out string error)
        {
            return this.csisFrameTable.TryEvaluateXPosString(proposedXPos, out frame, out xpos, out error);
        }
        #endregion


        /// <summary>
        /// Token 0 is the frame 0 offset in metres. After it, odd positions hold spacings and even
        /// positions hold frame numbers, and each spacing adds a row for the frame number read most
        /// recently, which starts as "Stern". For example, "-2.5, 0.6, 10, 0.7" gives an offset of
        /// -2500 mm, a row "Stern" with spacing 600 and sequence 0, and a row "10" with spacing 700
        /// and sequence 1. Neither the observable properties nor FrameSections are refreshed, and
        /// the method returns true whenever it finishes.
        /// </summary>
        public bool ParseFrames(string macro)
        {
            // An empty macro swaps in a new table, so the previous one is dropped before the
            // dataset is cleared.
            if (csisFrameTable == null || string.IsNullOrEmpty(macro))
                csisFrameTable = new CsisFrameTable();
            if (csisFrameTable.VesselID == null)
                csisFrameTable.VesselID = "testVessel";

            if (csisFrameTable.DataSet == null)
            {
                csisFrameTable.DataSet = new FrameTableDS();
            }
            csisFrameTable.DataSet.Clear();

            // Fixes frame 0 as aft of the AP for every parsed table.
            csisFrameTable.CFrametable.mFrame0AP = true;
            csisFrameTable.CFrametable.mFrame0Fwd = false;

            // Splitting on commas and spaces with RemoveEmptyEntries makes "1, 2", "1 2" and
            // "1,,2" give the same tokens.
            string[] split = macro.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            List<string> macroString = split.ToList<string>();

            int count = 0;
            int frameCount = 0; string frameStr = "Stern";
            foreach (string tempStr in macroString)
            {
                string token = tempStr.Trim();
                if (0 == count)
                {
                    // Throws on bad input, unlike the spacing values.
                    double startPosMM = double.Parse(token, NumberStyles.Any, CultureInfo.InvariantCulture);
                    csisFrameTable.CFrametable.mFrame0Offset = startPosMM * 1000; // convert m to mm
                    count++;
                    continue;
                }
                // Any even count past 0 is a frame number, because count 0 is handled above.
                if (count % 2 == 0) // parse out frameNo string
                {
                    frameStr = token;
                    count++;
                    continue;
                }
                // convert inter to double m
                double tempDBL = 0;
                // A spacing that does not parse adds no row but still advances count, so the
                // spacing and frame-number alternation stays in step.
                if (double.TryParse(token, NumberStyles.Any, CultureInfo.InvariantCulture, out tempDBL))
                {
                    tempDBL *= 1000; // get value in mm for csis db
                    csisFrameTable.DataSet.CFrameSectionTable.AddCFrameSection(csisFrameTable.CFrametable,
                                                                               string.Empty,
                                                                               string.Empty,
                                                                               0,
                                                                               string.Empty,
                                                                               frameStr,
                                                                               tempDBL,
                                                                               frameCount,
                                                                               string.Empty,
                                                                               string.Empty);
                    frameCount++;
                }
                count++;
            }

            return true;
        }

        /// <summary>
        /// Runs while isLoading is set, so each entry is linked to its existing row through
        /// SetNewCFrameSectionRow and no new row is created. Each entry is added before its ID is
        /// computed, so FindNextFrameSectionId counts it too.
        /// </summary>
        private void PopulateFrameSections()
        {
            this.FrameSections.Clear();
            foreach (FrameTableDS.CFrameSection csisFrameSectionRow in csisFrameTable.DataSet.CFrameSectionTable.Rows)
            {
                var frameSection = new FrameSectionEntry();
                this.FrameSections.Add(frameSection);

                frameSection.ID = this.FindNextFrameSectionId();
                frameSection.SetNewCFrameSectionRow(csisFrameSectionRow);
            }
        }

        /// <summary>
        /// Handles only the first item of NewItems or OldItems. Replace, Move and Reset are not
        /// copied into the dataset, but they still reach RemapIndices.
        /// </summary>
        private void OnFrameSectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isLoading) return;
            if (csisFrameTable == null) return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {                        
                        // The new row takes the entry's Name and FrameNo, with empty strings for
                        // nulls, plus VesselID and sequence 0.
                        var frameSection = e.NewItems.OfType<FrameSectionEntry>().First();
                        var addedCFrameSection = csisFrameTable.DataSet.CFrameSectionTable.AddCFrameSection(
                            csisFrameTable.CFrametable,
                            frameSection.Name ?? string.Empty,
                            string.Empty, 0, VesselID,
                            frameSection.FrameNo ?? string.Empty,
                            frameSection.FrameSpacing, 
                            0, 
                            string.Empty, 
                            string.Empty);

                        // Add new row back into item, before we return, do not track this journal entry,
                        // as we will do it below.
                        using (this.GetJournalService().Suspend())
                        {
                            frameSection.SetNewCFrameSectionRow(addedCFrameSection);
                        }                       
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {                        
                        var oldItem = e.OldItems.OfType<FrameSectionEntry>().First();
                        // The row is matched by frame number, so the first row with the same
                        // mFrameNo is removed. If none matches, null is passed to
                        // RemoveCFrameSection.
                        var removeCFrameSection = csisFrameTable.DataSet.CFrameSectionTable.FirstOrDefault(x => x.mFrameNo == oldItem.FrameNo);

                        csisFrameTable.DataSet.CFrameSectionTable.RemoveCFrameSection(removeCFrameSection);
                        break;
                    }
            }

            this.RemapIndices();
        }
    }
}

namespace GALDALOR.Nauticus.FrameTable.Plugin
{
    #region Messages

    /// <summary>
    /// A message with no data that RemapIndices publishes after renumbering.
    /// </summary>
    public class RequestRefreshFrameSectionsMessage { }


    #endregion
}
