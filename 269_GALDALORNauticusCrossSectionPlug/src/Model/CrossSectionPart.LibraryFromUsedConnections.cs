/*
 * Re-links a cross-section part's copied scantling data to the library held by the current
 * workspace's ship data. For shear connections and materials, HmxHelper merges the part's used
 * entries into the library and returns a map from old to new ids. The methods then walk the part's
 * panels, connections and slots, rewrite every id found in the map, and log any id that has no
 * entry as a "Copy/Paste" warning. Gen2 slot templates are parsed from tab-separated strings and
 * compared with the library template each stiffener connection currently resolves to; differences
 * become per-connection user values. Gen2 bracket templates are added to the bracket table, and
 * bracket references on connections are renamed through a string id map.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

#endregion Namespaces

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : StructuralPartModel, ICrossSectionPart
    {
        #region Public Methods

        /// <summary>
        /// Merges UsedShearConnections into the ship data library, then rewrites the end-connection
        /// ids held in each longitudinal stiffener's slots-and-lugs distribution string. It does
        /// nothing when there are no used shear connections or when the helper returns false.
        /// </summary>
        public void UpdateLibraryFromUsedShearConnections()
        {
            if (UsedShearConnections.Count <= 0)
                return;

            // FirstOrDefault yields null when the workspace has no ShipData child, and that null
            // is passed on to the helper unchanged.
            var shipData = ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (!HmxHelper.UpdateLibraryFromUsedShearConnections(UsedShearConnections, shipData,
                out List<string> newSlotsAdded, out System.Collections.Generic.Dictionary<int, int> idUpdates, false))
                return;

            var infoMessage = new System.Text.StringBuilder();
            if (newSlotsAdded.Count > 0)
            {
                infoMessage.Append("Missing shear connections added to library:");
                foreach (var text in newSlotsAdded)
                    infoMessage.Append($" {text}");

                LogService.InfoMessage("Copy/Paste", infoMessage.ToString(), true, false);
            }

            // Collects one entry per unresolved reference, so an id used by several stiffeners is
            // listed several times.
            var missingConIds = new List<int>();
            var obj = this;
            var panels = obj.GetDescendantsOfTypeGeneralPanel3DBase().ToList();
            foreach (var panel in panels)
            {
                var stiffeners = panel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.LongitudinalStiffeners);
                foreach (var stiffener in stiffeners)
                {
                    // Only the first (forward) and last (aft) ids of the parsed list are carried
                    // into the rebuilt string, and negative ids are left out. For example, [3, 8]
                    // with the map {3→10, 8→12} gives "10 12", and [-1, 8] gives "12".
                    var conIds = EndConnectionDistribution.GetEndConIdArray(stiffener.Connections.Value.SlotsAndLugsDistributionString);
                    if (conIds.Count == 0)
                        continue;

                    var sb = new System.Text.StringBuilder();
                    var fwdConId = conIds.First();
                    if (fwdConId >= 0)
                    {
                        if (!idUpdates.TryGetValue(fwdConId, out int newId))
                        {
                            missingConIds.Add(fwdConId);
                            // The continue skips the rest of this stiffener, so its distribution
                            // string stays as it was even if the other end could be mapped.
                            continue;
                        }
                        sb.Append(newId.ToString() + " ");
                    }

                    var aftConId = conIds.Last();
                    if (aftConId >= 0)
                    {
                        if (!idUpdates.TryGetValue(aftConId, out int newId))
                        {
                            missingConIds.Add(aftConId);
                            continue;
                        }
                        sb.Append(newId.ToString() + " ");
                    }

                    var distString = sb.ToString().Trim();
                    // The string is written only when it differs, so stiffeners that need no
                    // change are not touched.
                    if (stiffener.Connections.Value.SlotsAndLugsDistributionString != distString)
                        stiffener.Connections.Value.SlotsAndLugsDistributionString = distString;
                }
            }

            // The warning asks the user to check the listed ids because their stiffeners kept the
            // old distribution text.
            if (missingConIds.Count > 0)
            {
                var message = new System.Text.StringBuilder();
                message.Append($"Shear connection(s) missing in Library:");
                foreach (var missing in missingConIds)
                {
                    message.Append($" {missing.ToString()}");
                }
                message.Append(". Please check shear connections!");
                LogService.WarningMessage("Copy/Paste", message.ToString(), true);
            }
        }

        /// <summary>
        /// Merges UsedMaterials into the library, then remaps the material id of every stiffener
        /// and plate in the part's panels. It also remaps the bracket and web-stiffener materials
        /// of UsedEndConnections and the three materials of UsedShearConnections.
        /// </summary>
        public void UpdateLibraryFromUsedMaterials()
        {
            if (UsedMaterials.Count <= 0)
                return;

            var shipData = ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (!HmxHelper.UpdateLibraryFromUsedMaterials(UsedMaterials, shipData, out List<string> newMaterialsAdded,
                out System.Collections.Generic.Dictionary<int, int> idUpdates))
                return;

            var infoMessage = new System.Text.StringBuilder();
            if (newMaterialsAdded.Count > 0)
            {
                infoMessage.Append("Missing materials added to library:");
                foreach (var text in newMaterialsAdded)
                    infoMessage.Append($" {text}");

                LogService.InfoMessage("Copy/Paste", infoMessage.ToString(), true, false);
            }

            var missingMaterials = new List<int>();
            var obj = this;
            var panels = obj.GetDescendantsOfTypeGeneralPanel3DBase().ToList();
            foreach (var panel in panels)
            {
                // Unlike the shear-connection pass, this uses all Stiffeners of each group, not
                // only the longitudinal ones.
                var stiffeners = panel.GetScantlingsPanel().StiffenerGroups.SelectMany(x => x.Stiffeners);
                foreach (var stiffener in stiffeners)
                {
                    // An id missing from the map is recorded and the stiffener keeps its current
                    // material id.
                    if (!idUpdates.TryGetValue(stiffener.MaterialId, out int newId))
                    {
                        missingMaterials.Add(stiffener.MaterialId);
                        continue;
                    }

                    if (stiffener.MaterialId != newId)
                        stiffener.MaterialId = newId;
                }

                var plates = panel.GetScantlingsPanel().PlateGroups.SelectMany(x => x.Plates);
                foreach (var plate in plates)
                {
                    if (!idUpdates.TryGetValue(plate.MaterialId, out int newId))
                    {
                        missingMaterials.Add(plate.MaterialId);
                        continue;
                    }

                    if (plate.MaterialId != newId)
                        plate.MaterialId = newId;
                }
            }

            // Each of the three material fields is checked on its own, so one missing id does not
            // stop the other fields of the same connection from being remapped.
            foreach (var conn in UsedEndConnections)
            {
                if (!idUpdates.TryGetValue(conn.mAftBracketMaterial, out int newId))
                    missingMaterials.Add(conn.mAftBracketMaterial);
                else
                {
                    if (conn.mAftBracketMaterial != newId)
                        conn.mAftBracketMaterial = newId;
                }

                if (!idUpdates.TryGetValue(conn.mFwdBracketMaterial, out newId))
                    missingMaterials.Add(conn.mFwdBracketMaterial);
                else
                {
                    if (conn.mFwdBracketMaterial != newId)
                        conn.mFwdBracketMaterial = newId;
                }

                if (!idUpdates.TryGetValue(conn.mWebStiffenerMaterial, out newId))
                    missingMaterials.Add(conn.mWebStiffenerMaterial);
                else
                {
                    if (conn.mWebStiffenerMaterial != newId)
                        conn.mWebStiffenerMaterial = newId;
                }
            }

            // The shear-connection entries themselves get their material ids remapped here, in the
            // same way as the end connections above.
            foreach (var slot in UsedShearConnections)
            {
                if (!idUpdates.TryGetValue(slot.mMat1, out int newId))
                    missingMaterials.Add(slot.mMat1);
                else
                {
                    if (slot.mMat1 != newId)
                        slot.mMat1 = newId;
                }

                if (!idUpdates.TryGetValue(slot.mMat2, out newId))
                    missingMaterials.Add(slot.mMat2);
                else
                {
                    if (slot.mMat2 != newId)
                        slot.mMat2 = newId;
                }

                if (!idUpdates.TryGetValue(slot.mMatFlange, out newId))
                    missingMaterials.Add(slot.mMatFlange);
                else
                {
                    if (slot.mMatFlange != newId)
                        slot.mMatFlange = newId;
                }
            }

            // Every unmapped material id gathered from stiffeners, plates, end connections and
            // slots is reported in a single warning.
            if (missingMaterials.Count > 0)
            {
                var message = new System.Text.StringBuilder();
                message.Append($"Material(s) missing in Library:");
                foreach (var missing in missingMaterials)
                {
                    message.Append($" {missing.ToString()}");
                }
                message.Append(". Please check materials!");
                LogService.WarningMessage("Copy/Paste", message.ToString(), true);
            }


        }

        /// <summary>
        /// Slot templates are handled first, then bracket templates; the two steps share no state.
        /// </summary>
        public void UpdateLibraryFromUsedGen2Connections()
        {
            UpdateLibraryFromUsedGen2Slots();
            UpdateLibraryFromUsedGen2Brackets();
        }

        private void UpdateLibraryFromUsedGen2Slots()
        {
            // The whole pass runs inside an InitializationScope, which is disposed when the block
            // ends, including on each early return.
            using (new InitializationScope(false, false))
            {
                if (UsedSlotTemplates.Count <= 0)
                    return;

                var slots = Slots.CurrentInstance();
                if (slots == null)
                    return;

                // An empty slot library is filled with the default templates before the data set
                // table is checked.
                if (!slots.SlotTemplates.Any())
                    slots.AddDefaultTemplates();

                if (slots.CsisShipData.DataSet.CSlotTemplates == null)
                    return;

                // The copied strings are parsed into a new standalone table rather than into the
                // library table, so this pass adds no slot templates to the library.
                var templates = new ShipDataDS.CSlotTemplatesDataTable();
                var sl = new List<SlotTemplate>();
                DataRow row = null;
                foreach (var slotTemplateString in UsedSlotTemplates)
                {
                    // Each string is split on tabs, and only rows of the typed slot-template row
                    // type become SlotTemplate objects.
                    templates.FindExistingOrAddNewRow(slotTemplateString, out row, '\t');
                    if (row is ShipDataDS.CSlotTemplatesRow newRow)
                    {
                        var t = new SlotTemplate(newRow);
                        sl.Add(t);
                    }
                }

                var panels = GetPanels();
                var connections = panels.SelectMany(p => p.LongitudinalStiffeners).SelectMany(s => s.StiffenerConnectionConcepts).ToList();
                foreach (var conn in connections)
                {
                    // The copied template is matched the same way as the library one, by the
                    // stiffener's web height, primary slot type and asymmetry.
                    var copiedSlot = CurrentSlotTemplate(conn, sl);
                    var currentSlot = conn.CurrentSlotTemplate();
                    // A connection is left alone when either template cannot be found or when both
                    // have identical values.
                    if (copiedSlot == null || currentSlot == null || AreSlotValuesEqual(copiedSlot, currentSlot))
                        continue;

                    // Differences are stored as user values on the connection, while the library
                    // template itself stays unchanged.
                    SetValuesOnSlot(currentSlot, conn, copiedSlot.mD1, copiedSlot.mD2, copiedSlot.mD3, copiedSlot.mD4, copiedSlot.mD5);
                }
            }
        }

        /// <summary>
        /// Picks from the given templates the one that fits the connection's parent stiffener. It
        /// uses the web height in millimetres and the asymmetry flag of the first profile property
        /// entry, so the stiffener must have at least one entry.
        /// </summary>
        private SlotTemplate CurrentSlotTemplate(StiffenerConnectionConcept conn, IEnumerable<SlotTemplate> slotTemplates)
        {
            var slotType = conn.CurrentPrimarySlotType();
            var stiffener = conn.ParentStiffener;
            var webHeight = stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter;
            var slot = slotTemplates.GetSlotTemplate(webHeight, slotType, stiffener.ProfilePropertyEntries[0].Properties.IsAsymetric);
            return slot;
        }

        /// <summary>
        /// Two templates are equal only when slot type, all five dimensions, symmetry text and slot
        /// family match; the first difference returns false.
        /// </summary>
        private static bool AreSlotValuesEqual(SlotTemplate slot1, SlotTemplate slot2)
        {
            if (slot1.SlotType != slot2.SlotType)
                return false;

            if (!AreNullableDoublesEqual(slot1.mD1, slot2.mD1))
                return false;

            if (!AreNullableDoublesEqual(slot1.mD2, slot2.mD2))
                return false;

            if (!AreNullableDoublesEqual(slot1.mD3, slot2.mD3))
                return false;

            if (!AreNullableDoublesEqual(slot1.mD4, slot2.mD4))
                return false;

            if (!AreNullableDoublesEqual(slot1.mD5, slot2.mD5))
                return false;

            if (slot1.SymetryText != slot2.SymetryText)
                return false;

            if (slot1.mSlotFamily != slot2.mSlotFamily)
                return false;

            return true;
        }

        /// <summary>
        /// A dimension is written only when the user has not already set it and the current
        /// template's value differs. For example, a current D1 of 50 and a copied D1 of 60 with no
        /// User_D1 gives User_D1 = 60, while an existing User_D1 of 55 is kept.
        /// </summary>
        private static void SetValuesOnSlot(SlotTemplate currentSlot, StiffenerConnectionConcept conn, double? D1, double? D2, double? D3, double? D4, double? D5)
        {
            if (!conn.User_D1.HasValue && !AreNullableDoublesEqual(currentSlot.mD1, D1))
                conn.User_D1 = D1;

            if (!conn.User_D2.HasValue && !AreNullableDoublesEqual(currentSlot.mD2, D2))
                conn.User_D2 = D2;

            if (!conn.User_D3.HasValue && !AreNullableDoublesEqual(currentSlot.mD3, D3))
                conn.User_D3 = D3;

            if (!conn.User_D4.HasValue && !AreNullableDoublesEqual(currentSlot.mD4, D4))
                conn.User_D4 = D4;

            if (!conn.User_D5.HasValue && !AreNullableDoublesEqual(currentSlot.mD5, D5))
                conn.User_D5 = D5;
        }

        /// <summary>
        /// Adds copied bracket templates that are missing from the library, records for each one
        /// how its pasted id maps to a library row id, and rewrites the connections' bracket
        /// references through that map.
        /// </summary>
        private void UpdateLibraryFromUsedGen2Brackets()
        {
            var brackets = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance()?.BracketTemplates;
            var templateTable = brackets?.CsisShipData.DataSet.CBracketTemplates;
            // When the table is non-null, the null-conditional chain has also proved that brackets
            // is non-null, which the loop below relies on.
            if (templateTable == null)
                return;

            var panels = this.GetPanels();
            var connections = panels.SelectMany(p => p.LongitudinalStiffeners).SelectMany(s => s.StiffenerConnectionConcepts).ToList();

            var newTemplatesAdded = new List<string>();
            var idMap = new Dictionary<string, string>();
            DataRow row = null;
            foreach (var bracketTemplateString in UsedBracketTemplates)
            {
                // Strings whose first tab field is empty or null are skipped and get no mapping.
                var id = GetIdFromBracketString(bracketTemplateString);
                if (string.IsNullOrEmpty(id))
                    continue;

                // The return value tells whether a new row was created; in either case row holds
                // the matching library row.
                var added = templateTable.FindExistingOrAddNewRow(bracketTemplateString, out row, '\t');
                if (added)
                {
                    if (row is ShipDataDS.CBracketTemplatesRow newRow)
                    {
                        var bracketTemplate = new BracketTemplate(newRow);
                        brackets.BracketList.Add(bracketTemplate);
                        newTemplatesAdded.Add(bracketTemplate.mName);
                        // New rows are also wrapped as BracketTemplate objects and added to
                        // BracketList, so the in-memory list stays in step with the table.
                        idMap.Add(id, newRow.mId.ToString());
                    }
                }
                else
                {
                    // An existing library row still gets a mapping, because its library id can
                    // differ from the pasted id.
                    if (row is ShipDataDS.CBracketTemplatesRow foundRow)
                        idMap.Add(id, foundRow.mId.ToString());
                }
            }

            UpdateBracketIds(connections, idMap);

            if (newTemplatesAdded.Count > 0)
            {
                var infoMessage = new System.Text.StringBuilder();
                // The message wording switches between singular and plural according to how many
                // templates were added.
                if (newTemplatesAdded.Count == 1)
                    infoMessage.Append("Missing bracket added to library:");
                else
                    infoMessage.Append("Missing brackets added to library:");

                newTemplatesAdded.ForEach(n => { infoMessage.Append($" {n}"); });
                LogService.InfoMessage("Copy/Paste", infoMessage.ToString(), true, false);
            }
        }

        /// <summary>
        /// Returns the first tab-separated field, for example "12" from "12\tName"; null text gives
        /// null.
        /// </summary>
        private static string GetIdFromBracketString(string text)
        {
            var values = text?.Split('\t');
            return values?.FirstOrDefault();
        }

        /// <summary>
        /// Rewrites the toe and backing bracket ids of each connection through the map; empty
        /// references and ids with no entry in the map are left unchanged.
        /// </summary>
        private static void UpdateBracketIds(IEnumerable<StiffenerConnectionConcept> connections, Dictionary<string, string> idMap)
        {
            foreach (var conn in connections)
            {
                if (!string.IsNullOrEmpty(conn.User_Bracket_Toe))
                {
                    if (idMap.TryGetValue(conn.User_Bracket_Toe, out var newValue))
                        conn.User_Bracket_Toe = newValue;
                }

                if (!string.IsNullOrEmpty(conn.User_Bracket_Backing))
                {
                    if (idMap.TryGetValue(conn.User_Bracket_Backing, out var newValue))
                        conn.User_Bracket_Backing = newValue;
                }
            }
        }

        #endregion Public Methods
    }
}
