/*
 * Copies HMX data between a cross-section and a 2DLX object, together with the library materials,
 * end connections and shear connections (slots) that the section uses. Export converts the
 * section, gathers every id its stiffeners and panels reference, loads those entries from the
 * workspace ship data, and stores them as the 2DLX global data before saving. Import converts a
 * 2DLX string into the section and verifies it, then queues a UI-thread step that merges the
 * pasted entries into the library. That step remaps ids through old-to-new dictionaries, materials
 * first, because end connections and slots themselves hold material ids.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
#endregion

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class HmxHelper
    {

        /// <summary>
        /// Writes only what the section needs. The converter gets null as its second argument, and
        /// the global data is then filled by ConvertGlobalDataTo2Dlx before Save, so the saved file
        /// carries the referenced library entries.
        /// </summary>
        public static void Save2Dlx(string fileNamePath, MCrossSection mCrossection)
        {
            var xCrossSection = Converter2DLX.ConvertTo2dlxObject(mCrossection, null);
            ConvertGlobalDataTo2Dlx(mCrossection, xCrossSection);
            xCrossSection.Save(fileNamePath);
        }

        /// <summary>
        /// Replaces the 2DLX global data with just the entries the section refers to. End
        /// connections and slots are resolved before materials because their own material fields
        /// (web stiffener, brackets, slot materials) add ids to the material list. Ids missing from
        /// the library are logged and left out.
        /// </summary>
        private static void ConvertGlobalDataTo2Dlx(MCrossSection mCrossection, Section2DLX xCrossSection)
        {
            //Create list of endconnections
            var usedEndConnectionIds = new List<int>();
            AddToUsedEndconnectionIds(mCrossection, usedEndConnectionIds);
            var usedEndConnections = new List<EndConnection>();
            AddToUsedEndconnections(usedEndConnectionIds, usedEndConnections);

            //Create list of shearconnections
            var usedShearConnectionIds = new List<int>();
            AddToUsedSlotIds(mCrossection, usedShearConnectionIds);
            var usedShearConnections = new List<Slot>();
            AddToUsedShearconnections(usedShearConnectionIds, usedShearConnections);

            //Create list of Materials
            var usedMaterialIds = new List<int>();
            // Material ids are collected from three sources into one list. The Contains checks
            // inside each overload keep an id shared by a slot and a plate from appearing twice.
            AddToUsedMaterialIds(usedEndConnections, usedMaterialIds);
            AddToUsedMaterialIds(usedShearConnections, usedMaterialIds);
            AddToUsedMaterialIds(mCrossection, usedMaterialIds);
            var usedMaterials = new List<Material>();
            AddToUsedMaterials(usedMaterialIds, usedMaterials);

            //update Dlx GlobalData

            if(xCrossSection.GlobalData == null)
                xCrossSection.GlobalData = new GlobalElements();
            // The arrays are assigned outright, so any global data the converter had placed in
            // these three slots is overwritten.
            xCrossSection.GlobalData.Materials = usedMaterials.ToArray();
            xCrossSection.GlobalData.EndConnections = usedEndConnections.ToArray();
            xCrossSection.GlobalData.Slots = usedShearConnections.ToArray();
        }

        #region Paste HMX to model

        /// <summary>
        /// Returns the messages produced by ConvertFrom2dlxObject. It throws only when
        /// VerifyCanBeEqual reports a difference. The library merge and id remapping are queued
        /// with BeginInvoke, so they run later on the UI thread. When this method returns, the
        /// section can still hold the pasted library ids.
        /// </summary>
        public static string[] Read2DlxFromString(MCrossSection cs, string csString)
        {
            var cross = MCrossSection2dlxExtensions.Read2DLXFromString(csString);
            var error = Converter2DLX.ConvertFrom2dlxObject(cross, cs, null);

            // A non-empty verification text aborts the paste before anything is queued, so the
            // library is not touched for a section that failed verification.
            string toBePushedBack = Converter2DLX.VerifyCanBeEqual(cross, cs);
            if (!string.IsNullOrWhiteSpace(toBePushedBack))
            {
                throw new Exception($"Verification fail: {toBePushedBack}");
            }
            //Update Library in MainThread
            Application.Current.Dispatcher.BeginInvoke(new UpdateLibrariesGuiDelegate(UpdateLibrariesGui), cross, cs);

            return error;
        }

        /// <summary>
        /// Gives Dispatcher.BeginInvoke a delegate type matching UpdateLibrariesGui, so the two
        /// arguments travel with the queued call.
        /// </summary>
        private delegate void UpdateLibrariesGuiDelegate(Section2DLX cross, MCrossSection cs);

        /// <summary>
        /// Materials must be merged first. ImportMaterials2Dlx rewrites the material ids inside the
        /// pasted end connection and slot objects, and those rewritten objects are what the next
        /// two calls match against the library.
        /// </summary>
        private static void UpdateLibrariesGui(Section2DLX cross, MCrossSection cs)
        {
            ImportMaterials2Dlx(cross, cs);
            ImportEndconnections2Dlx(cross, cs);
            ImportShearconnections2Dlx(cross, cs);
        }

        #region Materials

        /// <summary>
        /// Merges pasted materials into the library. When at least one id changed, the new ids are
        /// pushed into the end connections, the slots and the section. The lists passed on are
        /// ToList copies, but they hold the same objects that sit in the GlobalData arrays, so the
        /// edits are visible to the later import steps. When nothing changed, no remapping is done.
        /// </summary>
        private static void ImportMaterials2Dlx(Section2DLX cross, MCrossSection cs)
        {
            if (cross.GlobalData?.Materials == null)
                return;
            var allMats = cross.GlobalData.Materials.ToList();
            var currentWorkSpace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            var shipData = currentWorkSpace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            Dictionary<int, int> idDict;
            List<string> addedNames;
            if (UpdateLibraryFromUsedMaterials(allMats, shipData, out addedNames, out idDict))
            {
                if (cross.GlobalData?.EndConnections != null)
                    UpdateMaterialsInEndConnections(cross.GlobalData.EndConnections.ToList(), idDict);

                if (cross.GlobalData?.Slots != null)
                    UpdateMaterialsInShearConnections(cross.GlobalData.Slots.ToList(), idDict);

                UpdateMaterialIds(cs, idDict);
            }
        }

        /// <summary>
        /// Builds idDict, mapping each pasted material id to a library id. An existing match is
        /// reused, otherwise the material is added and its new id used. For example, pasted ids 3
        /// and 7, where 3 matches library id 5 and 7 has no match and is added as 12, give {3→5,
        /// 7→12} and addedNames holding the new material's name. The result is true because 3≠5. It
        /// is false only when every id maps to itself.
        /// </summary>
        public static bool UpdateLibraryFromUsedMaterials(List<Material> usedMaterials, ShipData.Plugin.Model.ShipData shipData, out List<string> addedNames, out Dictionary<int, int> idDict)
        {
            // UpdateMaterialList runs before any FindMaterial or AddMaterial call in the loop.
            shipData.Materials.UpdateMaterialList();
            addedNames = new List<string>();
            idDict = new Dictionary<int, int>();
            var foundChange = false;
            foreach (var oldMat in usedMaterials)
            {
                int newId;
                if (idDict.ContainsKey(oldMat.mId))
                    newId = idDict[oldMat.mId];
                else
                    newId = shipData.Materials.FindMaterial(oldMat);

                // A result of -1 from FindMaterial means no match. After AddMaterial, newId is
                // always the added material's id, so -1 never ends up in idDict here.
                if (newId == -1) //If no material with same name and values found into lib, create new material
                {
                    var newMat = shipData.Materials.AddMaterial(oldMat);
                    newId = newMat.mId;
                    addedNames.Add(newMat.Name);
                }

                if (oldMat.mId != newId)
                    foundChange = true;
                idDict.Add(oldMat.mId, newId);
            }

            return foundChange;
        }

        /// <summary>
        /// Rewrites material references on plates, stiffeners and transverse stiffeners. Negative
        /// references mean no material and are skipped. Every non-negative reference must be a key
        /// in idDict, otherwise the indexer throws KeyNotFoundException partway through, leaving
        /// some members remapped and others not.
        /// </summary>
        public static void UpdateMaterialIds(MCrossSection cs, Dictionary<int, int> idDict)
        {
            foreach (var mp in cs.Panels)
            {
                //Plates
                foreach (var mplate in mp.Plates)
                {
                    if (mplate.Material.RefIdToCMaterials >= 0)
                    {
                        var newId = idDict[mplate.Material.RefIdToCMaterials];
                        mplate.Material.RefIdToCMaterials = newId;
                    }
                }
                //Stiffener
                foreach (var mStiff in mp.Stiffeners)
                {
                    if (mStiff.Material.RefIdToCMaterials >= 0)
                    {
                        var newId = idDict[mStiff.Material.RefIdToCMaterials];
                        mStiff.Material.RefIdToCMaterials = newId;
                    }
                }
                //TransverseStiffener
                foreach (var mStiff in mp.TransverseStiffeners)
                {
                    if (mStiff.Material.RefIdToCMaterials >= 0)
                    {
                        var newId = idDict[mStiff.Material.RefIdToCMaterials];
                        mStiff.Material.RefIdToCMaterials = newId;
                    }
                }
            }
        }

        /// <summary>
        /// Gathers distinct non-negative material ids from every plate, stiffener and transverse
        /// stiffener, in first-seen order. Ids already in listIDs are not added again, so calling
        /// this after the end connection and slot overloads only appends new ids.
        /// </summary>
        private static void AddToUsedMaterialIds(MCrossSection mCrossection, List<int> listIDs)
        {
            foreach (var mp in mCrossection.Panels)
            {
                //Plates
                foreach (var mplate in mp.Plates)
                {
                    if (mplate.Material.RefIdToCMaterials >= 0 && !listIDs.Contains(mplate.Material.RefIdToCMaterials))
                        listIDs.Add(mplate.Material.RefIdToCMaterials);
                }
                //Stiffener
                foreach (var mStiff in mp.Stiffeners)
                {
                    if (mStiff.Material.RefIdToCMaterials >= 0 && !listIDs.Contains(mStiff.Material.RefIdToCMaterials))
                        listIDs.Add(mStiff.Material.RefIdToCMaterials);
                }
                //TransverseStiffener
                foreach (var mStiff in mp.TransverseStiffeners)
                {
                    if (mStiff.Material.RefIdToCMaterials >= 0 && !listIDs.Contains(mStiff.Material.RefIdToCMaterials))
                        listIDs.Add(mStiff.Material.RefIdToCMaterials);
                }
            }
        }

        /// <summary>
        /// Turns ids into HMX materials from the workspace ship data, appending to usedMaterials in
        /// id order. If the workspace has no ship data, it returns without adding or logging
        /// anything. Ids the library cannot produce are skipped and reported in one warning, such
        /// as "Material(s) missing in Library: 4 9. Please check materials!".
        /// </summary>
        public static void AddToUsedMaterials(List<int> listIDs, List<Material> usedMaterials)
        {
            var currentWorkSpace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            var shipData = currentWorkSpace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData == null)
                return;

            var missing = new List<int>();
            foreach (var id in listIDs)
            {
                var mat = shipData.Materials.CreateMaterialHMX(id);
                if (mat == null)
                    missing.Add(id);
                else
                    usedMaterials.Add(mat);
            }

            if (missing.Count > 0)
            {
                var sb = new StringBuilder();
                sb.Append("Material(s) missing in Library:");
                foreach (var id in missing)
                    sb.Append(" " + id);
                sb.Append(". Please check materials!");
                LogService.WarningMessage("Copy/Paste", sb.ToString());
            }
        }

        #endregion

        #region Endconnections

        /// <summary>
        /// Rewrites the three optional material ids of each end connection. A field is touched only
        /// when its Specified flag is set, and each set field must have a key in idDict or the
        /// indexer throws.
        /// </summary>
        public static void UpdateMaterialsInEndConnections(List<EndConnection> usedEndConnections, Dictionary<int, int> idDict)
        {
            foreach (var hmxEndConnection in usedEndConnections)
            {
                if (hmxEndConnection.mWebStiffenerMaterialSpecified)
                {
                    var newId = idDict[hmxEndConnection.mWebStiffenerMaterial];
                    hmxEndConnection.mWebStiffenerMaterial = newId;
                }
                if (hmxEndConnection.mAftBracketMaterialSpecified)
                {
                    var newId = idDict[hmxEndConnection.mAftBracketMaterial];
                    hmxEndConnection.mAftBracketMaterial = newId;
                }
                if (hmxEndConnection.mFwdBracketMaterialSpecified)
                {
                    var newId = idDict[hmxEndConnection.mFwdBracketMaterial];
                    hmxEndConnection.mFwdBracketMaterial = newId;
                }
            }
        }

        /// <summary>
        /// Adds the web stiffener, aft bracket and fwd bracket material ids of each end connection,
        /// but only those whose Specified flag is set and that are not already listed.
        /// </summary>
        private static void AddToUsedMaterialIds(List<EndConnection> usedEndConnections, List<int> listIDs)
        {
            foreach (var hmxEndConnection in usedEndConnections)
            {
                if (hmxEndConnection.mWebStiffenerMaterialSpecified &&
                    !listIDs.Contains(hmxEndConnection.mWebStiffenerMaterial))
                    listIDs.Add(hmxEndConnection.mWebStiffenerMaterial);
                if (hmxEndConnection.mAftBracketMaterialSpecified &&
                    !listIDs.Contains(hmxEndConnection.mAftBracketMaterial))
                    listIDs.Add(hmxEndConnection.mAftBracketMaterial);
                if (hmxEndConnection.mFwdBracketMaterialSpecified &&
                    !listIDs.Contains(hmxEndConnection.mFwdBracketMaterial))
                    listIDs.Add(hmxEndConnection.mFwdBracketMaterial);
            }
        }

        /// <summary>
        /// Merges pasted end connections into the library and, if any id changed, remaps the
        /// stiffener references in the section. It runs after the material import, so the end
        /// connections' material ids already point at library materials when they are matched. It
        /// calls with checkNames true and isNameUnique false.
        /// </summary>
        private static void ImportEndconnections2Dlx(Section2DLX cross, MCrossSection cs)
        {
            if (cross.GlobalData?.EndConnections == null)
                return;
            var allEndConnections = cross.GlobalData.EndConnections.ToList();

            var currentWorkSpace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            var shipData = currentWorkSpace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            Dictionary<int, int> idDict;
            List<string> addedNames;
            if (UpdateLibraryFromUsedEndConnections(allEndConnections, shipData, out addedNames, out idDict))
                UpdateEndconnectionIds(cs, idDict);
        }

        /// <summary>
        /// Works like the material version: reuse an id already mapped, else look for a match
        /// (checkNames is passed to FindEndConnection), else add. If AddEndConnection returns null,
        /// newId stays -1 and that -1 is stored in idDict and counts as a change.
        /// UpdateEndconnectionIds then writes -1, which later &gt;= 0 checks treat as no end
        /// connection.
        /// </summary>
        public static bool UpdateLibraryFromUsedEndConnections(List<EndConnection> usedEndConnections, ShipData.Plugin.Model.ShipData shipData, out List<string> addedNames, out Dictionary<int, int> idDict, bool checkNames = true, bool isNameUnique = false)
        {
            addedNames = new List<string>();
            idDict = new Dictionary<int, int>();
            var foundChange = false;
            foreach (var oldEndConnection in usedEndConnections)
            {
                int newId;
                if (idDict.ContainsKey(oldEndConnection.mId))
                    newId = idDict[oldEndConnection.mId];
                else
                    newId = shipData.EndConnections.FindEndConnection(oldEndConnection, checkNames);

                if (newId == -1) //If no matching end connection found in lib, create new end connection
                {
                    var newEndConnection = shipData.EndConnections.AddEndConnection(oldEndConnection, isNameUnique);
                    if (newEndConnection != null)
                    {
                        newId = newEndConnection.mId;
                        addedNames.Add(newEndConnection.mName);
                    }

                }

                if (oldEndConnection.mId != newId)
                    foundChange = true;
                idDict.Add(oldEndConnection.mId, newId);
            }
            return foundChange;
        }

        /// <summary>
        /// Only stiffeners carry end connections. Each aft and fwd side is remapped when it is
        /// specified and has a non-negative reference. Such a reference must be a key in idDict.
        /// </summary>
        public static void UpdateEndconnectionIds(MCrossSection cs, Dictionary<int, int> idDict)
        {

            foreach (var mp in cs.Panels)
            {
                //Stiffener
                foreach (var mStiff in mp.Stiffeners)
                {
                    if (mStiff.EndConnectionAft.IsEndConnSpecified && mStiff.EndConnectionAft.RefIdToCEndConnections >= 0)
                    {
                        var newInsertedId = idDict[mStiff.EndConnectionAft.RefIdToCEndConnections];
                        mStiff.EndConnectionAft.RefIdToCEndConnections = newInsertedId;
                    }
                    if (mStiff.EndConnectionFwd.IsEndConnSpecified && mStiff.EndConnectionFwd.RefIdToCEndConnections >= 0)
                    {
                        var newInsertedId = idDict[mStiff.EndConnectionFwd.RefIdToCEndConnections];
                        mStiff.EndConnectionFwd.RefIdToCEndConnections = newInsertedId;
                    }
                }

            }


        }

        /// <summary>
        /// Collects distinct end connection ids from the aft and fwd ends of every stiffener. An
        /// end is skipped when IsEndConnSpecified is false or its reference is negative.
        /// </summary>
        private static void AddToUsedEndconnectionIds(MCrossSection mCrossection, List<int> listIDs)
        {
            foreach (var mp in mCrossection.Panels)
            {
                //Stiffener
                foreach (var mStiff in mp.Stiffeners)
                {
                    if (mStiff.EndConnectionAft.IsEndConnSpecified && mStiff.EndConnectionAft.RefIdToCEndConnections >= 0 && !listIDs.Contains(mStiff.EndConnectionAft.RefIdToCEndConnections))
                        listIDs.Add(mStiff.EndConnectionAft.RefIdToCEndConnections);
                    if (mStiff.EndConnectionFwd.IsEndConnSpecified && mStiff.EndConnectionFwd.RefIdToCEndConnections >= 0 && !listIDs.Contains(mStiff.EndConnectionFwd.RefIdToCEndConnections))
                        listIDs.Add(mStiff.EndConnectionFwd.RefIdToCEndConnections);
                }
            }
        }

        /// <summary>
        /// Same lookup pattern as AddToUsedMaterials, but for end connections. It needs ship data
        /// in the workspace, skips ids the library cannot supply, and lists them in one Copy/Paste
        /// warning.
        /// </summary>
        public static void AddToUsedEndconnections(List<int> listIDs, List<EndConnection> usedEndConnections)
        {
            var currentWorkSpace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            var shipData = currentWorkSpace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData == null)
                return;

            var missing = new List<int>();
            foreach (var id in listIDs)
            {
                var ec = shipData.EndConnections.CreateEndConnectionHMX(id);
                if (ec == null)
                    missing.Add(id);
                else
                    usedEndConnections.Add(ec);
            }

            if (missing.Count > 0)
            {
                var sb = new StringBuilder();
                sb.Append("End connection(s) missing in Library:");
                foreach (var id in missing)
                    sb.Append(" " + id);
                sb.Append(". Please check end connections!");
                LogService.WarningMessage("Copy/Paste", sb.ToString());
            }
        }

        /// <summary>
        /// Builds a space-separated list of the aft then fwd end connection ids, each followed by a
        /// space. For example, aft 4 and fwd 9 give "4 9 ", and an unspecified or negative side
        /// adds nothing, so the result can be empty.
        /// </summary>
        public static string MakeEndConnectionDistributionString(MStiffener mStiff)
        {
            var cEClength = new StringBuilder();
            if (mStiff.EndConnectionAft.IsEndConnSpecified && mStiff.EndConnectionAft.RefIdToCEndConnections >= 0)
                cEClength.Append(mStiff.EndConnectionAft.RefIdToCEndConnections + " ");

            if (mStiff.EndConnectionFwd.IsEndConnSpecified && mStiff.EndConnectionFwd.RefIdToCEndConnections >= 0)
                cEClength.Append(mStiff.EndConnectionFwd.RefIdToCEndConnections + " ");

            return cEClength.ToString();
        }

        #endregion

        #region Shearconnections

        /// <summary>
        /// Rewrites the slot material fields mMat1, mMat2 and mMatFlange, each only when its
        /// Specified flag is set. Every rewritten id must be a key in idDict.
        /// </summary>
        public static void UpdateMaterialsInShearConnections(List<Slot> usedShearConnections, Dictionary<int, int> idDict)
        {
            foreach (var slot in usedShearConnections)
            {
                if (slot.mMat1Specified)
                {
                    var newId = idDict[slot.mMat1];
                    slot.mMat1 = newId;
                }
                if (slot.mMat2Specified)
                {
                    var newId = idDict[slot.mMat2];
                    slot.mMat2 = newId;
                }
                if (slot.mMatFlangeSpecified)
                {
                    var newId = idDict[slot.mMatFlange];
                    slot.mMatFlange = newId;
                }
            }
        }

        /// <summary>
        /// Adds each specified slot material id once. This runs during export before the section's
        /// own material ids are gathered, so slot materials come earlier in the resulting list.
        /// </summary>
        private static void AddToUsedMaterialIds(List<Slot> usedShearConnections, List<int> listIDs)
        {
            foreach (var hmxShearConnection in usedShearConnections)
            {
                if (hmxShearConnection.mMat1Specified && !listIDs.Contains(hmxShearConnection.mMat1))
                    listIDs.Add(hmxShearConnection.mMat1);
                if (hmxShearConnection.mMat2Specified && !listIDs.Contains(hmxShearConnection.mMat2))
                    listIDs.Add(hmxShearConnection.mMat2);
                if (hmxShearConnection.mMatFlangeSpecified && !listIDs.Contains(hmxShearConnection.mMatFlange))
                    listIDs.Add(hmxShearConnection.mMatFlange);
            }
        }

        /// <summary>
        /// Merges pasted slots after materials and end connections. It passes false for
        /// ismItemUnique, the same as the default. Slot references in the section are remapped only
        /// when some id changed.
        /// </summary>
        private static void ImportShearconnections2Dlx(Section2DLX cross, MCrossSection cs)
        {
            if (cross.GlobalData?.Slots == null)
                return;
            var allSlots = cross.GlobalData.Slots.ToList();

            var currentWorkSpace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            var shipData = currentWorkSpace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            Dictionary<int, int> idDict;
            List<string> addedNames;
            if (UpdateLibraryFromUsedShearConnections(allSlots, shipData, out addedNames, out idDict, false))
                UpdateSlotIds(cs, idDict);
        }

        /// <summary>
        /// Maps each pasted slot id (mIdNo) to a library id, either an existing match from
        /// FindShearConnection or the id of a slot added with AddShearConnection. New slots' mItem
        /// values go to addedNames. The result is true when any id differs from its pasted value.
        /// </summary>
        public static bool UpdateLibraryFromUsedShearConnections(List<Slot> usedShearConnections, ShipData.Plugin.Model.ShipData shipData, out List<string> addedNames, out Dictionary<int, int> idDict, bool ismItemUnique = false)
        {
            addedNames = new List<string>();
            idDict = new Dictionary<int, int>();
            var foundChange = false;
            foreach (var oldSlot in usedShearConnections)
            {
                int newId;
                if (idDict.ContainsKey(oldSlot.mIdNo))
                    newId = idDict[oldSlot.mIdNo];
                else
                    newId = shipData.Slots.FindShearConnection(oldSlot);

                if (newId == -1) //If no matching shear connection found in lib, create new shear connection
                {
                    var newSlot = shipData.Slots.AddShearConnection(oldSlot, ismItemUnique);
                    newId = newSlot.mIdNo;
                    addedNames.Add(newSlot.mItem);
                }

                if (oldSlot.mIdNo != newId)
                    foundChange = true;
                idDict.Add(oldSlot.mIdNo, newId);
            }
            return foundChange;
        }

        /// <summary>
        /// Slot references sit on the aft and fwd end connections of stiffeners. A side whose
        /// IsEndConnSpecified is false keeps its RefIdToCSlot unchanged even if that id is
        /// non-negative, matching how AddToUsedSlotIds ignores such sides on export.
        /// </summary>
        public static void UpdateSlotIds(MCrossSection cs, Dictionary<int, int> idDict)
        {
            foreach (var mp in cs.Panels)
            {
                //Stiffener
                foreach (var mStiff in mp.Stiffeners)
                {
                    if (mStiff.EndConnectionAft.IsEndConnSpecified && mStiff.EndConnectionAft.RefIdToCSlot >= 0)
                    {
                        var newInsertedId = idDict[mStiff.EndConnectionAft.RefIdToCSlot];
                        mStiff.EndConnectionAft.RefIdToCSlot = newInsertedId;
                    }
                    if (mStiff.EndConnectionFwd.IsEndConnSpecified && mStiff.EndConnectionFwd.RefIdToCSlot >= 0)
                    {
                        var newInsertedId = idDict[mStiff.EndConnectionFwd.RefIdToCSlot];
                        mStiff.EndConnectionFwd.RefIdToCSlot = newInsertedId;
                    }
                }

            }
        }

        /// <summary>
        /// Collects distinct slot ids from stiffener end connections. A side counts only when its
        /// end connection is specified and its slot reference is non-negative.
        /// </summary>
        private static void AddToUsedSlotIds(MCrossSection mCrossection, List<int> listIDs)
        {
            foreach (var mp in mCrossection.Panels)
            {
                //Stiffener
                foreach (var mStiff in mp.Stiffeners)
                {
                    if (mStiff.EndConnectionAft.IsEndConnSpecified && mStiff.EndConnectionAft.RefIdToCSlot >= 0 && !listIDs.Contains(mStiff.EndConnectionAft.RefIdToCSlot))
                        listIDs.Add(mStiff.EndConnectionAft.RefIdToCSlot);
                    if (mStiff.EndConnectionFwd.IsEndConnSpecified && mStiff.EndConnectionFwd.RefIdToCSlot >= 0 && !listIDs.Contains(mStiff.EndConnectionFwd.RefIdToCSlot))
                        listIDs.Add(mStiff.EndConnectionFwd.RefIdToCSlot);
                }
            }
        }

        /// <summary>
        /// Loads each slot id from the ship data library as an HMX slot. If there is no ship data,
        /// it adds nothing and logs nothing. Otherwise, unknown ids are left out and named in one
        /// warning.
        /// </summary>
        public static void AddToUsedShearconnections(List<int> listIDs, List<Slot> usedShearConnections)
        {
            var currentWorkSpace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;
            var shipData = currentWorkSpace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData == null)
                return;

            var missing = new List<int>();
            foreach (var id in listIDs)
            {
                var slot = shipData.Slots.CreateShearConnectionHMX(id);
                if (slot == null)
                    missing.Add(id);
                else
                    usedShearConnections.Add(slot);
            }

            if (missing.Count > 0)
            {
                var sb = new StringBuilder();
                sb.Append("Shear connection(s) missing in Library:");
                foreach (var id in missing)
                    sb.Append(" " + id);
                sb.Append(". Please check shear connections!");
                LogService.WarningMessage("Copy/Paste", sb.ToString());
            }
        }

        /// <summary>
        /// Same format as MakeEndConnectionDistributionString, but lists the aft then fwd slot ids.
        /// For example, aft slot 2 and no fwd slot give "2 ".
        /// </summary>
        public static string MakeSlotsAndLugsDistributionString(MStiffener mStiff)
        {
            var cEClength = new StringBuilder();
            if (mStiff.EndConnectionAft.IsEndConnSpecified && mStiff.EndConnectionAft.RefIdToCSlot >= 0)
                cEClength.Append(mStiff.EndConnectionAft.RefIdToCSlot + " ");

            if (mStiff.EndConnectionFwd.IsEndConnSpecified && mStiff.EndConnectionFwd.RefIdToCSlot >= 0)
                cEClength.Append(mStiff.EndConnectionFwd.RefIdToCSlot + " ");

            return cEClength.ToString();
        }

        #endregion
        #endregion
    }
}
