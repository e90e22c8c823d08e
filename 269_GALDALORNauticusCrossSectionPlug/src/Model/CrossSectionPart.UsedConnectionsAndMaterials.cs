/*
 * Works out which end connections, shear connections, Gen2 slot and bracket templates and
 * materials a cross-section part's panels use, and fills the part's Used* lists from them. Each
 * Update method clears its list first and then walks the scantlings of every descendant panel.
 * UseGen2ConnectionsOnLongitudinalStiffeners decides which connection family gets filled: the end
 * and shear lists or the slot and bracket template lists, never both. Material ids come from
 * stiffeners and plates plus whatever UsedEndConnections and UsedShearConnections hold at that
 * moment, so the connection updates must run before the material lookup. GetUsedMaterialIds and
 * WhoIsUsingMaterialId run that sequence themselves and empty both connection lists afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Xml.Schema;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.Hull.CsisModel;
using logger = GALDALOR.Commons.Plugin.Service.LogService;
using GALDALOR.Commons.StructuralModelConcept;
using System.Linq.Expressions;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : StructuralPartModel, ICrossSectionPart, IConceptCategory
    {
        #region Private Methods

        /// <summary>
        /// Replaces toe and backing bracket references equal to oldId with newId across the given
        /// connections. The references are strings, so the match is on the decimal text: with oldId
        /// 3 and newId 7, "3" becomes "7" but "03" is left alone. Equal ids return at once.
        /// </summary>
        private static void UpdateBracketIds(IEnumerable<StiffenerConnectionConcept> connections, int oldId, int newId)
        {
            if (oldId == newId)
                return;
            foreach (StiffenerConnectionConcept c in connections)
            {
                if (c.User_Bracket_Toe == oldId.ToString())
                    c.User_Bracket_Toe = newId.ToString();
                if (c.User_Bracket_Backing == oldId.ToString())
                    c.User_Bracket_Backing = newId.ToString();
            }
        }

        /// <summary>
        /// Null equals null, and null against a value is unequal. Two values count as equal when
        /// they differ by less than Tolerance.Default.
        /// </summary>
        private static bool AreNullableDoublesEqual(double? d1, double? d2)
        {
            if (d1 is not null && !d2.HasValue)
                return false;
            if (!d1.HasValue && d2 is not null)
                return false;
            if (!d1.HasValue)
                return true;

            return Math.Abs(d1.Value - d2.Value) < Tolerance.Default;
        }

        #endregion //Private Methods

        #region Public Methods

        /// <summary>
        /// Update all end connections that might be used either at the ends of the 
        /// cross-section itself or at splitting lines.
        /// </summary>
        public void UpdateUsedEndConnections()
        {
            // Clearing first keeps repeated calls from piling up entries, and in Gen2 mode it
            // leaves the list empty.
            UsedEndConnections.Clear();

            if (UseGen2ConnectionsOnLongitudinalStiffeners)
                return;

            var allEndConnIds = new List<int>();
            // Snapshots the descendant panels once before iterating them.
            var allPanels = GetDescendantsOfTypeGeneralPanel3DBase().ToList();
            foreach (var panel in allPanels)
            {
                var longs = panel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.LongitudinalStiffeners);
                foreach (var longitudinal in longs)
                {
                    var distString = longitudinal.Connections.Value.EndConnectionDistributionString;
                    // Longitudinals without an end connection distribution add nothing.
                    if (string.IsNullOrEmpty(distString))
                        continue;
                    // The distribution is laid over this part's XStart to XEnd span in metres, so
                    // parsed positions relate to the part's own length.
                    var endConnDist = new EndConnectionDistribution(XStart.ValueInMeter, XEnd.ValueInMeter, 0d);
                    var connPosList = endConnDist.ParseDistributionString(distString);
                    foreach (var connPos in connPosList)
                    {
                        // Negative ids and repeats are skipped. For example, parsed ids 2, -1, 2,
                        // 5 give [2, 5].
                        if (connPos.EndConnectionId < 0 || allEndConnIds.Contains(connPos.EndConnectionId))
                            continue;
                        allEndConnIds.Add(connPos.EndConnectionId);
                    }
                }
            }
            // The helper turns the collected ids into EndConnection records in UsedEndConnections.
            HmxHelper.AddToUsedEndconnections(allEndConnIds, UsedEndConnections);
        }

        /// <summary>
        /// Update all shear connections used in the cross-section model
        /// </summary>
        public void UpdateUsedShearConnections()
        {
            // Cleared first for the same reason as the end connections; in Gen2 mode this list
            // stays empty too.
            UsedShearConnections.Clear();

            if (UseGen2ConnectionsOnLongitudinalStiffeners)
                return;

            var allIds = new List<int>();
            foreach (var panel in GetDescendantsOfTypeGeneralPanel3DBase().ToList())
            {
                var longitudinals = panel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.LongitudinalStiffeners);
                foreach (var longitudinal in longitudinals)
                {
                    // Only the first and last ids of each slots-and-lugs distribution are
                    // collected, and ids between them are ignored. For example, [4, 1, 6] adds 4
                    // and 6.
                    var connIds = EndConnectionDistribution.GetEndConIdArray(longitudinal.Connections.Value.SlotsAndLugsDistributionString);
                    if (connIds.Count == 0)
                        continue;
                    var first = (connIds).First();
                    if (first >= 0 && !allIds.Contains(first))
                        allIds.Add(first);
                    var last = (connIds).Last();
                    if (last >= 0 && !allIds.Contains(last))
                        allIds.Add(last);
                }
            }
            // The helper turns the collected ids into Slot records in UsedShearConnections.
            HmxHelper.AddToUsedShearconnections(allIds, UsedShearConnections);
        }

        /// <summary>
        /// Update all Gen2 connections (brackets and slots) used in the cross-section model
        /// </summary>
        public void UpdateUsedGen2Connections()
        {
            UsedSlotTemplates.Clear();
            UsedBracketTemplates.Clear();

            // This gate is the reverse of the two updates above: templates are gathered only in
            // Gen2 mode.
            if (!UseGen2ConnectionsOnLongitudinalStiffeners)
                return;

            var allSlotTemplates = new List<string>();
            var allBracketTemplates = new List<string>();
            var longitudinalStiffeners = GetDescendantsOfTypeGeneralPanel3DBase().ToList().SelectMany(p => p.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.LongitudinalStiffeners));

            var shipData = ShipData.Plugin.Model.ShipData.CurrentInstance();

            // Without current ship data both template lists stay empty.
            if (shipData is null) return;

            // The connections are materialised once, because each template below is checked
            // against all of them.
            var connections = longitudinalStiffeners.SelectMany(s => s.StiffenerConnectionConcepts).ToList();
            // A slot template counts as used when any connection's current slot template compares
            // equal to it with ==.
            var usedSlotTemplates = shipData.Slots.SlotTemplates
                .Where(t => connections.Any(c => c.CurrentSlotTemplate() == t));
            // A bracket template counts as used when it is the tripping, toe or backing bracket of
            // any connection.
            var usedBracketTemplates = shipData.BracketTemplates.BracketList
                .Where(t => connections.Any(c => c.CurrentTrippingBracket() == t || c.CurrentToeBracket() == t || c.CurrentBackingBracket() == t));
            foreach (SlotTemplate st in usedSlotTemplates)
            {
                // Each used template is stored as the tab-separated text of its data row, not as
                // the object itself.
                string dataString = st.dataRow.Stringify('\t');
                allSlotTemplates.Add(dataString);
            }
            foreach (BracketTemplate bt in usedBracketTemplates)
            {
                string dataString = bt.dataRow.Stringify('\t');
                allBracketTemplates.Add(dataString);
            }

            UsedSlotTemplates.AddRange(allSlotTemplates);
            UsedBracketTemplates.AddRange(allBracketTemplates);
        }

        /// <summary>
        /// Update all materials used in the cross-section model
        /// </summary>
        public void UpdateUsedMaterials()
        {
            UsedMaterials.Clear();
            // Connection materials come from UsedEndConnections and UsedShearConnections as they
            // stand now. If they are empty, only stiffener and plate materials are returned.
            var ids = GetUsedMaterialIdsInternal();
            HmxHelper.AddToUsedMaterials(ids, UsedMaterials);
        }

        /// <summary>
        /// Get all materials; beam, plate and all connections.
        /// Should be called from update methods above which are responsible for
        /// filling endconnections list and shear connections list.
        /// </summary>
        /// <returns></returns>
        private List<int> GetUsedMaterialIdsInternal()
        {
            // Ids keep the order in which they are first met: stiffeners, then plates, then end
            // connections, then shear connections.
            var materialIds = new List<int>();

            foreach (var panel in GetDescendantsOfTypeGeneralPanel3DBase().ToList())
            {
                var stiffeners = panel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.Stiffeners);
                foreach (var s in stiffeners)
                {
                    // Negative ids and ids already collected are skipped.
                    if (s.MaterialId < 0 || materialIds.Contains(s.MaterialId))
                        continue;
                    materialIds.Add(s.MaterialId);
                }

                var plates = panel.GetScantlingsPanel().PlateGroups.SelectMany(x => x.Plates);
                foreach (var p in plates)
                {
                    if (p.MaterialId < 0 || materialIds.Contains(p.MaterialId))
                        continue;
                    materialIds.Add(p.MaterialId);
                }
            }
            // End connections add their aft bracket, forward bracket and web stiffener materials,
            // under the same rules against negatives and duplicates.
            foreach (var ec in UsedEndConnections)
            {
                if (ec.mAftBracketMaterial >= 0 && !materialIds.Contains(ec.mAftBracketMaterial))
                    materialIds.Add(ec.mAftBracketMaterial);
                if (ec.mFwdBracketMaterial >= 0 && !materialIds.Contains(ec.mFwdBracketMaterial))
                    materialIds.Add(ec.mFwdBracketMaterial);
                if (ec.mWebStiffenerMaterial >= 0 && !materialIds.Contains(ec.mWebStiffenerMaterial))
                    materialIds.Add(ec.mWebStiffenerMaterial);
            }
            // Shear connections add their two material ids and their flange material.
            foreach (var sc in UsedShearConnections)
            {
                if (sc.mMat1 >= 0 && !materialIds.Contains(sc.mMat1))
                    materialIds.Add(sc.mMat1);
                if (sc.mMat2 >= 0 && !materialIds.Contains(sc.mMat2))
                    materialIds.Add(sc.mMat2);
                if (sc.mMatFlange >= 0 && !materialIds.Contains(sc.mMatFlange))
                    materialIds.Add(sc.mMatFlange);
            }
            return materialIds;
        }

        public List<int> GetUsedMaterialIds()
        {
            try
            {
                // The finally block clears both connection lists even when an update throws, so
                // the part keeps no end or shear connection entries after this call.
                UpdateUsedEndConnections();
                UpdateUsedShearConnections();
                return GetUsedMaterialIdsInternal();
            }
            finally { UsedEndConnections.Clear(); UsedShearConnections.Clear(); }
        }

        /// <summary>
        /// Builds a report on where any of the given material ids is used. It has one line per
        /// category with at least one match, joined by newlines. It returns an empty string when
        /// nothing matches and "Unknown" if anything throws.
        /// </summary>
        public string WhoIsUsingMaterialId(List<int> id)
        {
            var output = new List<string>();
            try
            {
                UpdateUsedEndConnections();
                UpdateUsedShearConnections();
                var stiffeners = new List<string>();
                var plates = new List<string>();
                var endConnections = new List<string>();
                var shearConnections = new List<string>();
                foreach (var panel in GetDescendantsOfTypeGeneralPanel3DBase().ToList())
                {
                    // This per-panel buffer is reused for the plate check below, which is why it
                    // is cleared after each use.
                    var thisPanelsStiffeners = new List<string>();
                    var stiffenersList = panel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.Stiffeners);
                    foreach (var s in stiffenersList)
                    {
                        if (!id.Contains(s.MaterialId)) continue;
                        thisPanelsStiffeners.Add(s.IdNo.ToString());
                    }
                    if (thisPanelsStiffeners.Count > 0)
                    {
                        // Each panel entry is its name followed by the matching stiffener IdNo
                        // values, e.g. "Deck 3, 5. ".
                        stiffeners.Add(panel.Name + " " + string.Join(", ", thisPanelsStiffeners) + ". ");
                        thisPanelsStiffeners.Clear();
                    }

                    var plateslist = panel.GetScantlingsPanel().PlateGroups.SelectMany(x => x.Plates);
                    foreach (var p in plateslist)
                    {
                        if (id.Contains(p.MaterialId))
                        {
                            thisPanelsStiffeners.Add("plates");
                            // A single matching plate is enough to list the panel under plates, so
                            // the loop stops at the first match.
                            break;
                        }
                    }
                    if (thisPanelsStiffeners.Count > 0)
                    {
                        plates.Add(panel.Name + " " + string.Join(", ", thisPanelsStiffeners) + ". ");
                        thisPanelsStiffeners.Clear();
                    }
                }
                foreach (var ec in UsedEndConnections)
                {
                    // An end connection is listed by name once if any of its three material ids is
                    // among the given ids.
                    if (id.Contains(ec.mAftBracketMaterial) || id.Contains(ec.mFwdBracketMaterial) || id.Contains(ec.mWebStiffenerMaterial))
                        endConnections.Add(ec.mName);
                }
                foreach (var sc in UsedShearConnections)
                {
                    // Shear connections are listed by their mItem value when any of their three
                    // material ids matches.
                    if (id.Contains(sc.mMat1) || id.Contains(sc.mMat2) || id.Contains(sc.mMatFlange))
                        shearConnections.Add(sc.mItem);
                }
                if (stiffeners.Count > 0) output.Add("- Stiffeners: " + string.Join(", ", stiffeners));
                if (plates.Count > 0) output.Add("- Plates: " + string.Join(", ", plates));
                if (endConnections.Count > 0) output.Add("- End connections: " + string.Join(", ", endConnections));
                if (shearConnections.Count > 0) output.Add("- Shear connections: " + string.Join(", ", shearConnections));
            }
            catch (Exception ex)
            {
                logger.Error("WhoIsUsingMaterialId failed. " + ex, ex, true, false);
                // Returning here still runs the finally block, so the connection lists are cleared
                // on failure too.
                return "Unknown";
            }
            finally { UsedEndConnections.Clear(); UsedShearConnections.Clear(); }
            // Reached only when no exception occurred; the category lines are joined with
            // newlines.
            return string.Join("\n", output);
        }

        #endregion Public Methods

        #region Public Virtual Methods

        /// <summary>
        /// Get all supported panel view modes for this cross section
        /// </summary>
        public virtual IEnumerable<PanelViewModeEnum> SupportedModes { get; } = new List<PanelViewModeEnum>() { PanelViewModeEnum.Standard3D, PanelViewModeEnum.PRIMIndex, PanelViewModeEnum.SecondaryCapacity };

        /// <summary>
        /// Determine whether this cross section supports late loading of loads.
        /// Some like VCTB, VCLB templates does not support late loading.
        /// </summary>
        public bool IsSupportingLateLoading { get; set; } = true;

        #endregion Public Virtual Method

        #region Private Fields
        /// <summary>
        /// A new part starts as a normal cross-section type.
        /// </summary>
        private CrossSectionType _CrossSectionType = CrossSectionType.CrossSectionType_Normal;
        private List<Hull.ExportImportHMX.EndConnection> _usedEndConnections = new List<Hull.ExportImportHMX.EndConnection>();
        private List<Hull.ExportImportHMX.Slot> _usedShearConnections = new List<Hull.ExportImportHMX.Slot>();
        private List<Hull.ExportImportHMX.Material> _usedMaterials = new List<Hull.ExportImportHMX.Material>();
        #endregion //Private Fields

        #region Construction
        public CrossSectionPart()
        {
        }

        public CrossSectionPart(CompositeConcept parent, String name)
            : base(parent, name)
        {
        }
        #endregion Construction

        #region  ISupportLocalCacheJson

        public void CallOnDeserializedIfNotDone()
        {
            // Runs OnDeserialized only if the model state shows it has not run yet, and does so
            // inside an InitializationScope created with false.
            if (!this.ModelState.IsOnDeserializedCalled)
                using (new InitializationScope(false))
                    this.OnDeserialized();
        }

        #endregion // ISupportLocalCacheJson

    }
}
