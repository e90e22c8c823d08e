/*
 * Selects one object of the hull cross-section model by its script id and makes it current in the
 * component's command state, optionally raising the object-changed notification. Execute
 * dispatches on SelectType to one Select method; each searches a collection under the currently
 * selected parent (extent, cross section or panel), comparing lower-cased ids, takes the first
 * match, records it through AddSelected or a Current property, and calls NotifySelectObject only
 * when the flag string equals "true" ignoring case. Results therefore depend on call order: an
 * extent must be selected before a cross section, a cross section before a panel or node, and a
 * panel before its segments, plates, stiffeners and other children.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Obrezo.Hull.CsisModel;
using GALDALOR.Obrezo.Hull.CrossSection;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
    public class SelectObject : GeometryBase
    {
        /// <summary>
        /// Source of the command state and of the extent collections that every Select method
        /// searches.
        /// </summary>
        public CrossSectionComponent Component = null;
        /// <summary>
        /// "Undefined" is the unset value that CanExecute rejects.
        /// </summary>
        public string ScriptID = "Undefined";
        public EnumSelectType SelectType = EnumSelectType.Undefined;
        /// <summary>
        /// Kept as a string; only "true" in any letter case turns notification on, and any other
        /// text leaves it off.
        /// </summary>
        public string SendObjectChangedEvent = "false";

        public SelectObject()
            : base()
        {
        }

        public override string ToString()
        {
            return ("Select " + SelectType.ToString() + " " + ScriptID);
        }

        public override bool Execute()
        {
            switch (this.SelectType)
            {
                case EnumSelectType.Extent: return this.SelectExtent(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.CrossSection: return this.SelectCrossSection(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Panel: return this.SelectPanel(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Segment: return this.SelectSegment(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Stiffener: return this.SelectStiffener(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.TransStiffener: return this.SelectTransverseStiffener(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Plate: return this.SelectPlate(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Epp: return this.SelectEpp(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Node: return this.SelectNode(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Lcp: return this.SelectLcp(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.FEAResult: return this.SelectFEAResult(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.Status: return this.SelectStatus(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.HotSpot: return this.SelectHotSpot(this.ScriptID, this.SendObjectChangedEvent);
                case EnumSelectType.CutOut: return this.SelectCutOut(this.ScriptID, this.SendObjectChangedEvent);
                // Undefined, and any type without a case here, reports failure.
                default: return false;
            }
        }

        public override bool CanExecute()
        {
            // Requires command state, a defined type and an id other than the "Undefined"
            // sentinel; whether the id exists is only found out by Execute.
            if (Component.Commands == null)
                return false;

            if (this.SelectType == EnumSelectType.Undefined)
                return false;

            if (this.ScriptID == "Undefined")
                return false;

            return true;
        }

        public override void Journalize(string journalFile)
        {
            string id = ScriptID;
            // Only extent, cross-section, panel and segment selections are written; other types
            // journal nothing. The flag is always written as "false", so replayed selections raise
            // no notification.
            switch (SelectType)
            {
                case EnumSelectType.Extent:
                    JournalFileWrite(journalFile, "CrossSection.Commands.SelectExtent(\"" + id + "\",\"false\");");
                    break;
                case EnumSelectType.CrossSection:
                    JournalFileWrite(journalFile, "CrossSection.Commands.SelectCrossSection(\"" + id + "\",\"false\");");
                    break;
                case EnumSelectType.Panel:
                    JournalFileWrite(journalFile, "CrossSection.Commands.SelectPanel(\"" + id + "\",\"false\");");
                    break;
                case EnumSelectType.Segment:
                    JournalFileWrite(journalFile, "CrossSection.Commands.SelectSegment(\"" + id + "\",\"false\");");
                    break;
            }
        }

        /// <summary>
        /// Searches three extent collections in order: CrossSectionExtents, TransBulkheadExtents,
        /// then FeaResultsPositions; the first match ends the search and false means none matched.
        /// </summary>
        public bool SelectExtent(string sExtent, string sendObjectChangedEventParam)
        {
            // select the extent
            foreach (MCrossSectionExtent o in Component.CrossSectionExtents)
            {
                if (o.ScriptId.ToLower() == sExtent.ToLower())
                {
                    // Only this branch adds the extent to the selection list, clears the current
                    // panel and updates the reference extent and reference cross section.
                    Component.Commands.AddSelected(o, EnumSelectType.Extent);
                    Component.Commands.CurrentPanel = null;
                    Component.Commands.CurrentCrossSectionExtent = o;
                    Component.Commands.ReferenceCrossSectionExtent = o;
                    // also select the first cross-section under the extent.
                    if (o.CrossSections.Count > 0)
                    {
                        Component.Commands.CurrentCrossSection = o.CrossSections[0];
                        Component.Commands.ReferenceCrossSection = o.CrossSections[0];
                    }
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }

            foreach (MCrossSectionExtent o in Component.TransBulkheadExtents)
            {
                if (o.ScriptId.ToLower() == sExtent.ToLower())
                {
                    // For a transverse bulkhead extent the second cross section becomes current
                    // when there are at least two: three cross sections give index 1, one gives
                    // index 0, and none leaves the current cross section as it was.
                    Component.Commands.CurrentCrossSectionExtent = o;

                    // also select the first cross-section under the extent.
                    if (o.CrossSections.Count > 1)
                        Component.Commands.CurrentCrossSection = o.CrossSections[1];
                    else if (o.CrossSections.Count > 0)
                        Component.Commands.CurrentCrossSection = o.CrossSections[0];

                    if (sendObjectChangedEventParam.ToLower() == "true")
                        Component.Commands.NotifySelectObject(o);

                    return true;
                }
            }

            foreach (MCrossSectionExtent o in Component.FeaResultsPositions)
            {
                if (o.ScriptId.ToLower() == sExtent.ToLower())
                {
                    Component.Commands.CurrentCrossSectionExtent = o;
                    // also select the first cross-section under the extent.
                    if (o.CrossSections.Count > 0)
                    {
                        Component.Commands.CurrentCrossSection = o.CrossSections[0];
                    }
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Needs an extent, cross section and panel to be current. Ids match as stiffener id plus a
        /// suffix: stiffener "S1" and id "s1HotSpotFwd" both lower-case to "s1hotspotfwd", which
        /// selects the forward hot spot. Nothing is added through AddSelected; a match only drives
        /// the notification.
        /// </summary>
        public bool SelectHotSpot(string sHotSpot, string sendObjectChangedEventParam)
        {
            // select the panel
            if (Component.Commands.CurrentCrossSectionExtent == null || Component.Commands.CurrentCrossSection == null ||
                Component.Commands.CurrentPanel == null)
                return false;

            // select the stiffeners
            foreach (MStiffener o in Component.Commands.CurrentPanel.Stiffeners)
            {
                if (o.ScriptId.ToLower() + "hotspotaft" == sHotSpot.ToLower())
                {
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o.HotSpotAft);
                    }
                    return true;
                }
                else if (o.ScriptId.ToLower() + "hotspotfwd" == sHotSpot.ToLower())
                {
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o.HotSpotFwd);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Without a current extent nothing changes and false is returned.
        /// </summary>
        public bool SelectCrossSection(string sCrossSection, string sendObjectChangedEventParam)
        {
            // if there is no extent selected return false.
            if (Component.Commands.CurrentCrossSectionExtent == null)
                return false;
            // Because the current cross section is cleared first, an id that matches nothing
            // leaves no cross section current while returning false.
            Component.Commands.CurrentCrossSection = null; // to support deselecting also here.
            // A null or empty id ends here as a successful deselection.
            if (sCrossSection == null || sCrossSection.Length <= 0)
                return true;
            // proceed to selecting the cross-section
            foreach (MCrossSection o in Component.Commands.CurrentCrossSectionExtent.CrossSections)
            {
                if (o.ScriptId.ToLower() == sCrossSection.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.CrossSection);
                    Component.Commands.CurrentPanel = null;
                    Component.Commands.CurrentCrossSection = o;
                    // Transverse bulkhead cross sections become current but do not replace the
                    // reference cross section.
                    if (!o.IsTransverseBulkhead)
                        Component.Commands.ReferenceCrossSection = o;
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }

        public bool SelectPanel(string sPanel, string sendObjectChangedEventParam)
        {
            // select the panel
            if (Component.Commands.CurrentCrossSection == null || sPanel == null)
            {
                // Unlike the other child selections, this path sends the null notification
                // whatever the flag says.
                Component.Commands.NotifySelectObject(null);
                return true;
            }
            foreach (MPanel o in Component.Commands.CurrentCrossSection.Panels)
            {
                if (o.ScriptId.ToLower() == sPanel.ToLower())
                {
                    // The panel becomes current without being added through AddSelected.
                    Component.Commands.CurrentPanel = o;
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }

        public bool SelectSegment(string sSegment, string sendObjectChangedEventParam)
        {
            // select the segment
            if (Component.Commands.CurrentPanel == null)
                return false;
            // Without a current panel false is returned, not a deselection.
            foreach (MSegment o in Component.Commands.CurrentPanel.Segments)
            {
                if (o.ScriptId.ToLower() == sSegment.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.Segment);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                        // CurrentSegment is set only inside the notification branch, so with the
                        // flag "false" the segment is added to the selection but not made current.
                        Component.Commands.CurrentSegment = o;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// SelectPlate, SelectCutOut, SelectStiffener, SelectTransverseStiffener, SelectLcp,
        /// SelectEpp and SelectFEAResult share one pattern: with no current panel or a null id they
        /// notify null when the flag is "true" and return true as a deselection; otherwise the
        /// first id match under the panel is added with AddSelected and true is returned, and false
        /// means no match.
        /// </summary>
        public bool SelectPlate(string sPlate, string sendObjectChangedEventParam)
        {
            // select the plate
            if (Component.Commands.CurrentPanel == null || sPlate == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }
                return true;
            }
            foreach (MPlate o in Component.Commands.CurrentPanel.Plates)
            {
                if (o.ScriptId.ToLower() == sPlate.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.Plate);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }

        public bool SelectCutOut(string aCutOut, string sendObjectChangedEventParam)
        {
            if (Component.Commands.CurrentPanel == null || aCutOut == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }
                return true;
            }
            foreach (MCutOut o in Component.Commands.CurrentPanel.Cutouts)
            {
                if (aCutOut.ToLower() == o.ScriptId.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.CutOut);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }

                    return true;
                }
            }

            return false;
        }
        public bool SelectStiffener(string sStiffener, string sendObjectChangedEventParam)
        {
            // select the stiffeners
            if (Component.Commands.CurrentPanel == null || sStiffener == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }

                return true;
            }

            foreach (MStiffener o in Component.Commands.CurrentPanel.Stiffeners)
            {
                if (o.ScriptId.ToLower() == sStiffener.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.Stiffener);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }

        public bool SelectTransverseStiffener(string transverseStiffener, string sendObjectChangedEventParam)
        {
            // select the stiffeners
            if (Component.Commands.CurrentPanel == null || transverseStiffener == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }

                return true;
            }

            foreach (MTransverseStiffener o in Component.Commands.CurrentPanel.TransverseStiffeners)
            {
                if (o.ScriptId.ToLower() == transverseStiffener.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.TransStiffener);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }
        public bool SelectLcp(string sLcp, string sendObjectChangedEventParam)
        {
            // select the lcp
            if (Component.Commands.CurrentPanel == null || sLcp == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }
                return true;
            }
            // Each stiffener carries one Lcp, so the search visits the Lcp of every stiffener in
            // panel order.
            foreach (MStiffener tmpStiff in Component.Commands.CurrentPanel.Stiffeners)
            {
                MLcp o = tmpStiff.Lcp;
                if (o.ScriptId.ToLower() == sLcp.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.Lcp);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }
        public bool SelectEpp(string sEpp, string sendObjectChangedEventParam)
        {
            // select the epp
            if (Component.Commands.CurrentPanel == null || sEpp == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }
                return true;
            }
            // Epps live under plates, so both levels are walked and the first matching Epp across
            // all plates wins.
            foreach (MPlate plate in Component.Commands.CurrentPanel.Plates)
            {
                foreach (MEpp i in plate.Epps)
                {
                    if (i.ScriptId.ToLower() == sEpp.ToLower())
                    {
                        Component.Commands.AddSelected(i, EnumSelectType.Epp);
                        if (sendObjectChangedEventParam.ToLower() == "true")
                        {
                            Component.Commands.NotifySelectObject(i);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        public bool SelectFEAResult(string sFEAResult, string sendObjectChangedEventParam)
        {
            if (Component.Commands.CurrentPanel == null || sFEAResult == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }
                return true;
            }
            foreach (MStiffener st in Component.Commands.CurrentPanel.Stiffeners)
            {
                // Each stiffener's single FEA result is compared, in the same way as the Lcp
                // search.
                MFEAResult feaRes = st.FEAResult;
                if (feaRes.ScriptId.ToLower() == sFEAResult.ToLower())
                {
                    Component.Commands.AddSelected(feaRes, EnumSelectType.FEAResult);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(feaRes);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Statuses hang off the current cross section rather than a panel; a missing cross section
        /// or a null id is treated as a deselection.
        /// </summary>
        public bool SelectStatus(string sStatus, string sendObjectChangedEventParam)
        {
            if (Component.Commands.CurrentCrossSection == null || sStatus == null)
            {
                if (sendObjectChangedEventParam.ToLower() == "true")
                {
                    Component.Commands.NotifySelectObject(null);
                }
                return true;
            }

            // The flag is lower-cased once here, so searchStatusList compares it directly with
            // "true".
            if (searchStatusList(Component.Commands.CurrentCrossSection.StatusList, sStatus, sendObjectChangedEventParam.ToLower()))

                return true;

            return false;
        }

        /// <summary>
        /// Depth-first: each status is checked before its own StatusList, so a parent wins over a
        /// child with the same id, and a match deep in an earlier branch wins over a later sibling.
        /// </summary>
        private bool searchStatusList(List<MStatus> statusList, string sStatus, string sendEvent)
        {
            foreach (MStatus i in statusList)
            {

                if (i.ScriptId.ToLower() == sStatus.ToLower())
                {
                    Component.Commands.AddSelected(i, EnumSelectType.Status);
                    if (sendEvent == "true")
                    {
                        Component.Commands.NotifySelectObject(i);
                    }

                    return true;
                }

                if (searchStatusList(i.StatusList, sStatus, sendEvent))

                    return true;
            }

            return false;
        }

        /// <summary>
        /// Nodes belong to the cross section, so no panel is needed; without a current cross
        /// section false is returned.
        /// </summary>
        public bool SelectNode(string sNode, string sendObjectChangedEventParam)
        {
            // select the node
            if (Component.Commands.CurrentCrossSection == null)
                return false;
            foreach (MNode o in Component.Commands.CurrentCrossSection.Nodes)
            {
                if (o.ScriptId.ToLower() == sNode.ToLower())
                {
                    Component.Commands.AddSelected(o, EnumSelectType.Node);
                    if (sendObjectChangedEventParam.ToLower() == "true")
                    {
                        Component.Commands.NotifySelectObject(o);
                    }
                    return true;
                }
            }
            return false;
        }
    }

}
