/*
 * Keeps a ship's material table and an observable list of material wrappers in step, and ties the
 * deck, mid-section, bottom and above-deck material choices to the ship's vessel material
 * attributes. Assigning CsisShipData starts the chain: it loads attribute values, sets the rule
 * flags, fills in default rows, rebuilds the list and subscribes to table column changes. List
 * adds and removes, yield and name edits, and rule-flag changes all end in a rebuild of the
 * selection list. That rebuild also makes the ship's table the static current table, which every
 * static lookup reads, so the ship most recently handled wins. Import and export go through plain
 * HMX material objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.ExportImportHMX;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>Class for managing materials</summary>
    public class Materials : WorkspaceObject
    {
        #region Private Fields

        /// <summary>
        /// Runs the one-time creation of the static type lists before MaterialList exists. Only the
        /// first instance in a process fills them, because each list is guarded by a null check.
        /// </summary>
        public Materials()
        {
            // This must stay ahead of the MaterialList assignment only if CreateSteelTypeList
            // starts to use the list; today it touches static lists alone.
            CreateSteelTypeList();

            MaterialList = new RelationalList<Material>(this, "MaterialList", true);
        }

        /// <summary>
        /// Filter method used for preventing Aluminium materials to show up in certain Combobox controls.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Steel_Filter(object sender, FilterEventArgs e)
        {
            // If this function returns false, the item will not be added to the items control

            e.Accepted = (e.Item as Material)?.MaterialTypeId < 5;
        }

        #endregion

        #region Public Fields

        /// <summary>List of materials</summary>
        public RelationalList<Material> MaterialList { get; }

        /// <summary>Static list of all material names
        /// Used for filling list in Surface|FaceElements.
        /// </summary>
        public static List<KeyValuePair<int, string>> MaterialSelectionList { get; private set; }

        /// <summary>
        /// Gets the same list object as the static MaterialSelectionList on every rebuild. It gives
        /// instance bindings a property whose change notification refers to this object.
        /// </summary>
        public List<KeyValuePair<int, string>> MaterialSelectionListInst { get; private set; }

        /// <summary>
        /// A Static list of available Steel types to choose.
        /// This list is used in LoadingConditions Plugin to fill a Combobox.
        /// </summary>
        public static List<KeyValuePair<int, string>> SteelTypeSelectionList { get; private set; }

        /// <summary>
        /// A Static list of available Aluminium types to choose.
        /// This list is used in LoadingConditions Plugin to fill a Combobox.
        /// </summary>
        public static List<KeyValuePair<int, string>> AluminiumTypeSelectionList { get; private set; }

        /// <summary>
        /// A Static list containing both Steel and Aluminium material types.
        /// </summary>
        public static List<KeyValuePair<int, string>> MaterialTypeSelectionList { get; private set; }

        /// <summary>
        /// Points at the CMaterials table of whichever instance last rebuilt its selection list, or
        /// null after a rebuild with no ship. Every static Get/Exist/Find method below reads it, so
        /// with several instances the lookups follow the latest one.
        /// </summary>
        private static CMaterialsDataTable _currentMaterialTable;

        [XmlIgnore]
        public CsisShipData CsisShipData
        {
            get { return csisShipData; }
            set
            {
                // Handlers are detached from the old ship and from the list before the swap, so
                // events from the old ship or the rebuild do not reach this object twice.
                if (csisShipData != null)
                    csisShipData.DataSet.CMaterials.ColumnChanged -= CMaterials_ColumnChanged;

                if (MaterialList != null)
                    MaterialList.CollectionChanged -= _materialList_CollectionChanged;

                csisShipData = value;
                if (csisShipData != null)
                {
                    // Null attribute values are replaced with 0 first, because the typed row
                    // getters read on the next lines cannot return a null column.
                    if (csisShipData.CVesselMaterialAttr.IsmHSSteelDeckNull()) csisShipData.CVesselMaterialAttr.mHSSteelDeck = 0.0;
                    if (csisShipData.CVesselMaterialAttr.IsmHSSteelBottomNull()) csisShipData.CVesselMaterialAttr.mHSSteelBottom = 0.0;

                    // These go through the property setters, which write the same value back into
                    // the attributes. The frame setters may also rewrite the frame strings after
                    // checking them against FrameTable.
                    DeckHsHeight = csisShipData.CVesselMaterialAttr.mHSSteelDeck;
                    BottomHsHeight = csisShipData.CVesselMaterialAttr.mHSSteelBottom;
                    EntireShip = csisShipData.CVesselMaterialAttr.mEntireShipHS;

                    HsFrameStart = csisShipData.CVesselMaterialAttr.mFrameStartHS;
                    HsFrameEnd = csisShipData.CVesselMaterialAttr.mFrameEndHS;

                    // Setting IsHSLC here can add or remove aluminium rows before the list is
                    // rebuilt. The CollectionChanged handler is detached at this point, so those
                    // list changes do not run it.
                    IsHSLC = csisShipData.IsOBBEBEX_HSLC();

                    UpdateMaterialList();
                    // Column-change tracking starts only after UpdateMaterialList, so the default
                    // and derived rows it adds are in place before yield edits start syncing back
                    // to the attributes.
                    csisShipData.DataSet.CMaterials.ColumnChanged += CMaterials_ColumnChanged;
                }
            }
        }

        /// <summary>
        /// Used only by VerifyFrameInput. While it is null, frame strings are stored as typed.
        /// </summary>
        [XmlIgnore]
        public IFrameTable FrameTable { get; set; }

        #endregion

        #region Private Methods

        /// <inheritdoc />
        public override void UpdateDataFlowRelations()
        {
            // Each child is cast with 'as', so a child that is not an IDataFlowSource is passed to
            // AddReference as null.
            foreach (var child in GetChildren())
            {
                // For beams and shells
                AddReference(child as IDataFlowSource);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Updates the materials table with required and "basis" materials.
        /// </summary>
        public void ForceDefaultMaterial()
        {
            //If no default material is defined, give it the first material. Only for newer dno-files with materials table
            try {
                // Id 1 is the marker for whether defaults exist. With id 1 missing, six rows with
                // ids 1 to 6 are inserted. The arguments follow the order used at the
                // CollectionChanged add: id, name, yield, modulus, tensile strength, density,
                // shear modulus, type id, temper, filler and two factors.
                if ((CMaterialsRow)csisShipData.DataSet.CMaterials.Rows.Find(1) == null)
                {
                    // If id 1 is missing but one of ids 2 to 6 is present, the duplicate key makes
                    // AddCMaterialsRow throw. The catch below then logs the error, and the rows
                    // added before the failure stay in the table.
                    csisShipData.DataSet.CMaterials.AddCMaterialsRow(1, "VL-NS", 235, 206000, 400, 7850, 79231, 1, null, null, 1, 1);
                    csisShipData.DataSet.CMaterials.AddCMaterialsRow(2, "VL-32", 315, 206000, 440, 7850, 79231, 1, null, null, 1.28, 1.28);
                    csisShipData.DataSet.CMaterials.AddCMaterialsRow(3, "VL-36", 355, 206000, 490, 7850, 79231, 1, null, null, 1.39, 1.39);
                    csisShipData.DataSet.CMaterials.AddCMaterialsRow(4, "VL-40", 390, 206000, 510, 7850, 79231, 1, null, null, 1.49, 1.49);
                    csisShipData.DataSet.CMaterials.AddCMaterialsRow(6, "VL-40FA", 390, 206000, 510, 7850, 79231, 1, null, null, 1.49, 1.49);
                    csisShipData.DataSet.CMaterials.AddCMaterialsRow(5, "VL-47", 460, 206000, 570, 7850, 79231, 1, null, null, 1.92, 1.92);
                }

                // Covers tables that already hold id 1 but lack id 6. For example, a table with
                // ids 1 to 5 receives only this row.
                if ((CMaterialsRow)csisShipData.DataSet.CMaterials.Rows.Find(6) == null)
                {
                    //VL-40FA
                    csisShipData.DataSet.CMaterials.AddCMaterialsRow(6, "VL-40FA", 390, 206000, 510, 7850, 79231, 1, null, null, 1.49, 1.49);
                }
            } catch (System.Exception e) {
                // Any failure is logged rather than thrown, so UpdateMaterialList goes on to
                // CopyMaterialsFromMidshipDef even when the defaults are incomplete.
                LogService.Error("Materials", "Fail to define default metarials. " + e.Message, e);
            }
        }

        /// <summary>Creates new defaults if old defaults have been removed</summary>
        private void CopyMaterialsFromMidshipDef()
        {
            // For HSLC ships none of the four backing ids are changed here; they keep whatever
            // values they held before.
            if (csisShipData.IsOBBEBEX_HSLC())
                return;
            
            // The filter uses invariant-culture formatting, so a yield of 315.5 is written as
            // "315.5" and not "315,5", which the expression parser would reject.
            string sGetName = string.Format(CultureInfo.InvariantCulture,
                "mYield = {0} and mModulusElasticity=206000", csisShipData.CVesselMaterialAttr.mSigmaFDeck);

            // Looking for counterpart of material defined formerly
            var deckMaterialFirstFound = (CMaterialsRow) csisShipData.DataSet.CMaterials.Select(sGetName).FirstOrDefault();
            // With no row matching the deck yield and a modulus of 206000, a row is created with
            // the next free id, that yield, tensile strength 400 and the name "Material" plus the
            // id. For example, id 7 gets the name "Material7".
            if (deckMaterialFirstFound == null)
            {
                deckMaterialFirstFound = (CMaterialsRow) csisShipData.DataSet.CMaterials.NewRow();
                deckMaterialFirstFound.mId = csisShipData.DataSet.CMaterials.NextFreeId();
                deckMaterialFirstFound.mYield = csisShipData.CVesselMaterialAttr.mSigmaFDeck;
                deckMaterialFirstFound.mModulusElasticity = 206000;
                deckMaterialFirstFound.mTensileStrength = 400;
                deckMaterialFirstFound.mName = "Material" + deckMaterialFirstFound.mId;

                csisShipData.DataSet.CMaterials.AddCMaterialsRow(deckMaterialFirstFound);   // Add this material!
            }
            // The backing field is set directly rather than through MaterialDeck, so no attribute
            // write-back and no change notification happen during load.
            materialDeck = deckMaterialFirstFound.mId;

            // The same lookup is repeated for the mid-section yield. The row for the deck yield is
            // added before this query, so equal deck and mid yields resolve to a single row
            // instead of two.
            sGetName = string.Format(CultureInfo.InvariantCulture, "mYield = {0} and mModulusElasticity=206000", csisShipData.CVesselMaterialAttr.mSigmaFMid);
            deckMaterialFirstFound = (CMaterialsRow) csisShipData.DataSet.CMaterials.Select(sGetName).FirstOrDefault();
            if (deckMaterialFirstFound == null)
            {
                deckMaterialFirstFound = (CMaterialsRow) csisShipData.DataSet.CMaterials.NewRow();
                deckMaterialFirstFound.mId = csisShipData.DataSet.CMaterials.NextFreeId();
                deckMaterialFirstFound.mYield = csisShipData.CVesselMaterialAttr.mSigmaFMid;
                deckMaterialFirstFound.mModulusElasticity = 206000;
                deckMaterialFirstFound.mTensileStrength = 400;
                deckMaterialFirstFound.mName = "Material" + deckMaterialFirstFound.mId;

                csisShipData.DataSet.CMaterials.AddCMaterialsRow(deckMaterialFirstFound);   // Add this material!
            }
            // The mid-section id goes into materialBetween. The same variable is reused for each
            // lookup even though it is named after the deck.
            materialBetween = deckMaterialFirstFound.mId;

            // The third lookup, for the bottom yield, follows the same find-or-create steps.
            sGetName = string.Format(CultureInfo.InvariantCulture, "mYield = {0} and mModulusElasticity=206000", csisShipData.CVesselMaterialAttr.mSigmaFBott);
            deckMaterialFirstFound = (CMaterialsRow) csisShipData.DataSet.CMaterials.Select(sGetName).FirstOrDefault();
            if (deckMaterialFirstFound == null)
            {
                deckMaterialFirstFound = (CMaterialsRow) csisShipData.DataSet.CMaterials.NewRow();
                deckMaterialFirstFound.mId = csisShipData.DataSet.CMaterials.NextFreeId();
                deckMaterialFirstFound.mYield = csisShipData.CVesselMaterialAttr.mSigmaFBott;
                deckMaterialFirstFound.mModulusElasticity = 206000;
                deckMaterialFirstFound.mTensileStrength = 400;
                deckMaterialFirstFound.mName = "Material" + deckMaterialFirstFound.mId;

                csisShipData.DataSet.CMaterials.AddCMaterialsRow(deckMaterialFirstFound);   // Add this material!
            }
            materialBottom = deckMaterialFirstFound.mId;
            
            // A null above-deck id in the attributes falls back to id 1.
            materialAboveDeck = 
                csisShipData.CVesselMaterialAttr.IsmMaterialIdAboveDeckNull()
                    ? 1 // first material... 
                    : csisShipData.CVesselMaterialAttr.mMaterialIdAboveDeck;

            // The above-deck id is only checked for existence; unlike the three yield-based ids,
            // no new row is created for it.
            deckMaterialFirstFound = 
                (CMaterialsRow)csisShipData.DataSet.CMaterials.Rows.Find(materialAboveDeck);
            
            if (deckMaterialFirstFound == null)
            {
                // Goes through the property, so id 1 is also written back into the attribute's
                // above-deck id.
                MaterialAboveDeck = 1; // first material...
                Console.WriteLine("Default material used above strength deck is no longer available. Using default material.");
            }
        }


        /// <summary>
        /// Adds up to ten aluminium rows, ids 500 to 509, each with type id 5, zero yield, modulus,
        /// density and shear modulus, and its own tensile strength, temper, filler and factors. The
        /// Find check before each add keeps repeated calls from adding duplicates.
        /// </summary>
        private void IncludeAluminiumHSLC()
        {
            using (new InitializationScope(false, false))
            {
                // Locking the DataSet keeps the check for each id and its insert together for
                // other code that locks the same DataSet.
                lock (csisShipData.DataSet)
                {
                    // Include the Aluminium materials, but not if they already exists.
                    if (csisShipData.DataSet.CMaterials.Rows.Find(500) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(500, "VL-5086", 0.0, 0.0, 275, 0.0, 0.0, 5, "H116",
                            "5356-5183", 0.42, 0.83)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(501) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(501, "VL-5083-1", 0.0, 0.0, 305, 0.0, 0.0, 5, "H116, H321",
                            "5356", 0.53, 0.9)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(502) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(502, "VL-5083-2", 0.0, 0.0, 305, 0.0, 0.0, 5, "H116, H321",
                                "5183", 0.6, 0.9)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(503) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(503, "VL-5383", 0.0, 0.0, 305, 0.0, 0.0, 5, "H116, H321", "5183",
                                                    0.64, 0.9)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(504) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(504, "VL-6060", 0.0, 0.0, 170, 0.0, 0.0, 5, "T6", "5356-5183",
                            0.27, 0.55)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(505) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(505, "VL-6061", 0.0, 0.0, 240, 0.0, 0.0, 5, "T5/T6", "5356-5183",
                                                    0.48, 0.76)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(506) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(506, "VL-6063", 0.0, 0.0, 205, 0.0, 0.0, 5, "T6", "5356-5183",
                                                  0.27, 0.6)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(507) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(507, "VL-6005A", 0.0, 0.0, 250, 0.0, 0.0, 5, "T5/T6",
                                                    "5356-5183", 0.48, 0.76)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(508) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(508, "VL-6082-1", 0.0, 0.0, 270, 0.0, 0.0, 5, "T5", "5356-5183",
                            0.48, 0.8)));
                    if (csisShipData.DataSet.CMaterials.Rows.Find(509) == null)
                        MaterialList.Add(new Material(csisShipData.DataSet.CMaterials.AddCMaterialsRow(509, "VL-6082-2", 0.0, 0.0, 290, 0.0, 0.0, 5, "T6", "5356-5183",
                            0.48, 0.9)));
                }
            }
        }

        /// <summary>
        /// Removes every listed material with type id 5 or above, and warns once if any were
        /// removed.
        /// </summary>
        private void ExcludeAluminiumHSLC()
        {
            using (new InitializationScope(false, false))
            {

                // The matches are copied into an array first, because DeleteMaterial changes
                // MaterialList while the loop runs.
                Material[] aluminiumMaterials = this.MaterialList.Where(m => m.MaterialTypeId >= 5).ToArray();

                if (aluminiumMaterials.Length>0)
                {

                    object lockObject=null;
                    // The lock target is the DataSet of the first material whose row is still in a
                    // table and is neither Deleted nor Detached. If no row qualifies, nothing is
                    // deleted and no warning is logged.
                    for (int i = 0; i < aluminiumMaterials.Length && lockObject==null; i++)
                    {
                        DataSet dataSet = aluminiumMaterials[i].dataRow?.Table?.DataSet;
                        if (dataSet != null && aluminiumMaterials[i].dataRow.RowState != DataRowState.Deleted && aluminiumMaterials[i].dataRow.RowState != DataRowState.Detached)
                        {
                            lockObject = dataSet;
                        }
                    }
                    
                    if (lockObject!=null)
                    {
                        lock (lockObject)
                        {
                            // Deletes run from last to first. Each one goes through
                            // DeleteMaterial, so any deck, mid, bottom or above-deck reference to
                            // a removed id falls back to 1.
                            for (int i = aluminiumMaterials.Length - 1; i >= 0; i--)
                            {
                                    this.DeleteMaterial(aluminiumMaterials[i]);
                            }
                        }

                        LogService.WarningMessage("Materials",
                            "Vessel was previously HSLC with aluminium materials. These materials are no longer available.",
                            true);
                    }

                }

            }
        }

        /// <summary>
        /// Rebuilds the wrapper list from scratch. Defaults come first because
        /// CopyMaterialsFromMidshipDef looks for existing rows by yield, and the default rows are
        /// usually what it should find.
        /// </summary>
        public void UpdateMaterialList()
        {
            MaterialList.Clear();

            ForceDefaultMaterial();

            CopyMaterialsFromMidshipDef();

            // Select() with no filter returns the rows in the table, leaving out deleted ones.
            // Each row gets a fresh Material wrapper.
            foreach (var mat in csisShipData.DataSet.CMaterials.Select())
                MaterialList.Add(new Material((CMaterialsRow)mat));
            UpdateStaticMaterialSelectionList();
 
            // Make sure calculation engine is only run every time a value is changed
            MaterialList.CollectionChanged += _materialList_CollectionChanged;
        }

        private void CMaterials_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Only yield and name edits matter here; changes to other columns are ignored.
            if (e.Column.ColumnName == "mYield")
            {
                UpdateStaticMaterialSelectionList();

                // For non-HSLC ships an edited yield is pushed into every attribute whose material
                // id matches the row. For example, if row 3 is used for both deck and bottom and
                // its yield changes to 360, both mSigmaFDeck and mSigmaFBott become 360.
                if (!IsHSLC)
                {
                    CMaterialsRow materialRow = (CMaterialsRow)e.Row;
                    if (materialRow.mId == MaterialDeck) csisShipData.CVesselMaterialAttr.mSigmaFDeck = materialRow.mYield;
                    if (materialRow.mId == MaterialBetween) csisShipData.CVesselMaterialAttr.mSigmaFMid = materialRow.mYield;
                    if (materialRow.mId == MaterialBottom) csisShipData.CVesselMaterialAttr.mSigmaFBott = materialRow.mYield;
                }
            }
            else if (e.Column.ColumnName == "mName")
            {
                UpdateStaticMaterialSelectionList();
            }
        }

        private void _materialList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removed materials get OnRemove. The table row itself is not touched in this method.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is Material)
                    {
                        (item as Material).OnRemove();
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is Material)
                    {
                        // A material enters the table only when its row is Detached or Deleted, as
                        // with a material built outside the table. Materials that wrap rows
                        // already in the table are left alone.
                        if ((item as Material).dataRow.RowState == DataRowState.Detached || (item as Material).dataRow.RowState == DataRowState.Deleted)
                        {
                            Material addedMat = (Material)item;
                            // The new row replaces the material's dataRow. For steel types (id
                            // below 5) both factors come from MaterialFactor_f1_Steel_HSLC,
                            // rounded to three decimals; for aluminium they are 0.
                            addedMat.dataRow = CsisShipData.DataSet.CMaterials.AddCMaterialsRow(addedMat.mId,
                                addedMat.Name, addedMat.Yield, addedMat.ModulusElasticity, addedMat.TensileStrength, addedMat.Density, addedMat.ShearModulus, addedMat.MaterialTypeId, addedMat.Temper, addedMat.Filler,
                                        addedMat.MaterialTypeId < 5
                                            ? Math.Round(MMaterial.MaterialFactor_f1_Steel_HSLC(addedMat.Yield), 3)
                                            : 0,
                                      addedMat.MaterialTypeId < 5
                                              ? Math.Round(MMaterial.MaterialFactor_f1_Steel_HSLC(addedMat.Yield), 3)
                                              : 0);

                            // Update material selection if properties changed in a material that is referenced
                            if (MaterialAboveDeck == addedMat.mId) RaisePropertyChanged("MaterialAboveDeck");
                            // Re-raising the reference properties lets selectors bound to these
                            // ids refresh once the material behind them has a live row again.
                            if (MaterialDeck == addedMat.mId) RaisePropertyChanged("MaterialDeck");
                            if (MaterialBetween == addedMat.mId) RaisePropertyChanged("MaterialBetween");
                            if (MaterialBottom == addedMat.mId) RaisePropertyChanged("MaterialBottom");
                        }
                    }
                }  // foreach (var item in e.NewItems)
            }

            // Runs for every action, including Reset and Replace, so the selection list always
            // follows the current contents of the list.
            UpdateStaticMaterialSelectionList();
        }

        public static void UpdateStaticMaterialsList()
        {
            // Clears only the static list. It raises no notification and leaves
            // _currentMaterialTable as it was.
            MaterialSelectionList = new List<KeyValuePair<int, string>>();
        }

        /// <summary>Notify class that rule category has changed</summary>
        internal void OnRuleCategoryChange()
        {
            // With no ship both flags become false. Any flag that was true then runs
            // ExcludeAluminiumHSLC.
            IsHSLC = csisShipData?.IsOBBEBEX_HSLC() ?? false;
            IsRUNAV = csisShipData?.IsOBBEBEX_RUNAV() ?? false;
            UpdateStaticMaterialSelectionList();
        }

        private void UpdateStaticMaterialSelectionList()
        {
            // Without a ship, the static table and list are cleared and the method returns early,
            // without updating the instance list or raising notifications.
            if (CsisShipData == null)
            {
                _currentMaterialTable = null;
                MaterialSelectionList = new List<KeyValuePair<int, string>>();
                return;
            }

            // Create an empty list if MaterialSelection is null
            if (MaterialSelectionList == null)
                MaterialSelectionList = new List<KeyValuePair<int, string>>();

            // This is the only place the static table is set, which is why every static lookup
            // depends on this method having run for the current ship.
            _currentMaterialTable = CsisShipData.DataSet.CMaterials;
            List<KeyValuePair<int, string>> updatedMaterialSelectionList = new List<KeyValuePair<int, string>>();
            foreach (Material mat in MaterialList)
            {
                // Aluminium, type id 5, is offered only when IsHSLC is set; IsRUNAV has no effect
                // on this filter. CSR-H ships also hide ids 5 and 6. For example, a non-HSLC CSR-H
                // ship with ids 1 to 6 and 500 gets 1, 2, 3 and 4.
                if (IsHSLC || mat.MaterialTypeId != 5)
                {
                    if (!IsCSRH || (mat.mId != 5 && mat.mId != 6))
                    {
                        updatedMaterialSelectionList.Add(new KeyValuePair<int, string>(mat.mId, mat.ToString()));
                    }
                } 
            }

            // A new list object is swapped in instead of the old one being edited, so bound
            // controls receive a new reference along with the notifications below.
            MaterialSelectionList = updatedMaterialSelectionList;
            MaterialSelectionListInst = updatedMaterialSelectionList;

            RaisePropertyChanged("MaterialList");
            RaisePropertyChanged("MaterialSelectionList");
            RaisePropertyChanged("MaterialSelectionListInst");
        }

        /// <summary>Used to delete a material from the Model class in the inspector menu</summary>
        public void DeleteMaterial(Material mat)
        {
            // A null material, or one not in the list, is ignored without error.
            if (mat != null && MaterialList.Contains(mat))
            {
                // The removal raises CollectionChanged, so OnRemove runs if the handler is
                // attached.
                MaterialList.Remove(mat);

                // Overwrite with default material if deleting material which is in use
                if (MaterialAboveDeck == mat.mId)
                    MaterialAboveDeck = 1;
                // Resetting through the properties also updates the attributes. For example,
                // deleting id 3 while it is the deck material sets MaterialDeck to 1, and
                // mSigmaFDeck to the yield of row 1 in the static table.
                if (MaterialDeck == mat.mId)
                    MaterialDeck = 1;
                if (MaterialBetween == mat.mId)
                    MaterialBetween = 1;
                if (MaterialBottom == mat.mId)
                    MaterialBottom = 1;
            }
        }

        public void CreateSteelTypeList()
        {
            // Each static list is built once per process; later calls, including from new
            // instances, find it set and skip it. The steel ids are 1, 2 and 4, aluminium is 5,
            // and the combined list holds all four in that order.
            if (SteelTypeSelectionList == null)
            {
                SteelTypeSelectionList = new List<KeyValuePair<int, string>>();
                SteelTypeSelectionList.Add(new KeyValuePair<int, string>(1, "Standard steel"));
                SteelTypeSelectionList.Add(new KeyValuePair<int, string>(2, "Stainless, austenitic"));
                SteelTypeSelectionList.Add(new KeyValuePair<int, string>(4, "Stainless, duplex"));

                // Notifications go out through this instance, so only bindings to this instance
                // see them.
                RaisePropertyChanged(nameof(SteelTypeSelectionList));
            }

            if (AluminiumTypeSelectionList == null)
            {
                AluminiumTypeSelectionList = new List<KeyValuePair<int, string>>();
                AluminiumTypeSelectionList.Add(new KeyValuePair<int, string>(5, "Aluminium"));

                RaisePropertyChanged(nameof(AluminiumTypeSelectionList));
            }

            if (MaterialTypeSelectionList == null)
            {
                MaterialTypeSelectionList = new List<KeyValuePair<int, string>>();
                MaterialTypeSelectionList.Add(new KeyValuePair<int, string>(1, "Standard steel"));
                MaterialTypeSelectionList.Add(new KeyValuePair<int, string>(2, "Stainless, austenitic"));
                MaterialTypeSelectionList.Add(new KeyValuePair<int, string>(4, "Stainless, duplex"));
                MaterialTypeSelectionList.Add(new KeyValuePair<int, string>(5, "Aluminium"));
                RaisePropertyChanged(nameof(MaterialTypeSelectionList));
            }

        }
        #endregion

        #region Public Properties

        [XmlIgnore]
        public bool IsHSLC
        {
            get { return _isHSLC; }
            set
            {
                // Assigning the current value does nothing; a real change adds or removes the
                // aluminium rows.
                if (_isHSLC == value) return;
                _isHSLC = value;

                if (_isHSLC) IncludeAluminiumHSLC();
                else ExcludeAluminiumHSLC();

                RaisePropertyChanged();
            }
        }

        [XmlIgnore]
        public bool IsRUNAV
        {
            get => _isRUNAV;
            set
            {
                if (_isRUNAV == value) return;
                _isRUNAV = value;

                // IsRUNAV drives the same include and exclude methods as IsHSLC, so clearing
                // either flag removes the aluminium materials whatever the other flag holds.
                if (_isRUNAV) IncludeAluminiumHSLC();
                else ExcludeAluminiumHSLC();

                RaisePropertyChanged();
            }

        }

        /// <summary>
        /// False when no ship is assigned. It is read on each selection-list rebuild to hide ids 5
        /// and 6.
        /// </summary>
        public bool IsCSRH => csisShipData?.IsCSR_H() ?? false;

        public int MaterialDefault
        {
            get { return materialDefault; }
            // Only stored and notified; nothing else in this class reads it.
            set { SetValue(ref materialDefault, value); }
        }

        public int MaterialAboveDeck
        {
            get { return materialAboveDeck; }
            set
            {
                SetValue(ref materialAboveDeck, value);
                // Needs a ship assigned, because the id is written into the attributes as soon as
                // the value is stored.
                csisShipData.CVesselMaterialAttr.mMaterialIdAboveDeck = value;
            }
        }

        public int MaterialDeck
        {
            get { return materialDeck; }
            set
            {
                SetValue(ref materialDeck, value);
                // The yield comes from the static current table through GetYieldFromId. That table
                // belongs to the last instance to rebuild its selection list, and an unknown id
                // falls back to the yield of id 1.
                csisShipData.CVesselMaterialAttr.mSigmaFDeck = GetYieldFromId(value);
            }
        }

        public int MaterialBetween
        {
            get { return materialBetween; }
            set
            {
                SetValue(ref materialBetween, value);
                csisShipData.CVesselMaterialAttr.mSigmaFMid = GetYieldFromId(value);
            }
        }

        public int MaterialBottom
        {
            get { return materialBottom; }
            set
            {
                SetValue(ref materialBottom, value);
                csisShipData.CVesselMaterialAttr.mSigmaFBott = GetYieldFromId(value);
            }
        }

        public double DeckHsHeight
        {
            get => deckHsHeight;
            set
            {
                // The attribute is written before SetValue, so it is updated even when the stored
                // value does not change.
                csisShipData.CVesselMaterialAttr.mHSSteelDeck = value;
                SetValue(ref deckHsHeight, value);
            }
        }

        public double BottomHsHeight
        {
            get => bottomHsHeight;
            set
            {
                csisShipData.CVesselMaterialAttr.mHSSteelBottom = value;
                SetValue(ref bottomHsHeight, value);
            }
        }

        public bool EntireShip
        {
            get => entireShip;
            set
            {
                csisShipData.CVesselMaterialAttr.mEntireShipHS = value;
                SetValue(ref entireShip, value);
            }
        }

        public bool FromFrame
        {
            // Returns true whenever the entire-ship flag is off, and otherwise returns the stored
            // flag. For example, with mEntireShipHS false the result is true even if fromFrame is
            // false.
            get => !csisShipData.CVesselMaterialAttr.mEntireShipHS || fromFrame;
            set => SetValue(ref fromFrame, value);
        }

        public string HsFrameStart
        {
            get => hsFrameStart;
            set
            {
                // value may be rewritten before storing: frame text that the frame table accepts
                // is normalised, and text it rejects becomes an empty string.
                VerifyFrameInput(ref value);
                // The attribute is written only when it is null or holds a different string, which
                // avoids redundant row writes.
                if (csisShipData.CVesselMaterialAttr.IsmFrameStartHSNull() ||
                    csisShipData.CVesselMaterialAttr.mFrameStartHS != value)
                {
                    csisShipData.CVesselMaterialAttr.mFrameStartHS = value;
                }

                SetValue(ref hsFrameStart, value);
            }
        }

        public string HsFrameEnd
        {
            get => hsFrameEnd;
            set
            {
                VerifyFrameInput(ref value);
                if (csisShipData.CVesselMaterialAttr.IsmFrameEndHSNull() ||
                    csisShipData.CVesselMaterialAttr.mFrameEndHS != value)
                {
                    csisShipData.CVesselMaterialAttr.mFrameEndHS = value;
                }

                SetValue(ref hsFrameEnd, value);
            }
        }

        private void VerifyFrameInput(ref string value)
        {
            // Blank input, or no frame table, leaves the value unchanged. Otherwise it is replaced
            // by the frame string from TryEvaluateXPosString, or by "" when evaluation fails.
            if (!string.IsNullOrWhiteSpace(value) && FrameTable != null)
            {
                if (FrameTable.TryEvaluateXPosString(value, out string valueFrameStr, out double valueX, out string refFrame))
                {
                    value = valueFrameStr;
                }
                else
                {
                    value = "";
                }
            }
        }

        #endregion

        #region ExportImport related methods

        /// <summary>
        /// Returns null for an id with no row, or for a row that is Deleted or Detached.
        /// </summary>
        public Hull.ExportImportHMX.Material CreateMaterialHMX(int id)
        {
            // Create a new material from CsisDataSet value instead of database lookup.
            CMaterialsRow matRow = (CMaterialsRow)csisShipData.DataSet.CMaterials.Rows.Find(id);
            if (matRow != null && matRow.RowState != DataRowState.Deleted && matRow.RowState != DataRowState.Detached)
            {
                var newMaterial = new Hull.ExportImportHMX.Material();
                SetHMXFromRow(newMaterial, matRow);

                return newMaterial;
            }
            return null;
        }

        public Material AddMaterial(Hull.ExportImportHMX.Material nm)
        {
            try
            {
                Material myNewMat = new Material();

                // The "Imp: " prefix marks imported materials. FindMaterial does not compare names
                // directly, so the prefix does not stop later matches.
                string sNewMatName = "Imp: " + nm.mName;

                myNewMat.Name = sNewMatName;
                // Numeric values are rounded to whole numbers with midpoint away from zero, so an
                // imported yield of 315.5 is stored as 316. Name and id are not copied by
                // SetRowFromHMX.
                SetRowFromHMX(myNewMat.dataRow, nm);
                myNewMat.Init();  // Init the material after row has been set with internal flags...

                // The type id is taken from the imported material.
                myNewMat.MaterialTypeId = nm.mMaterialTypeId;


                // Adding to the list runs the CollectionChanged handler, which puts the row into
                // CMaterials if it is still detached.
                MaterialList.Add(myNewMat);

                return myNewMat;
            }
            catch (Exception e)
            {
                // Any failure is logged and the method returns null, so callers must check the
                // result.
                LogService.ErrorMessage("Importing", "Error adding material to libraries");
                LogService.Error(e, true);
            }
            return null;
        }

        public int FindMaterial(Hull.ExportImportHMX.Material nm)
        {
            try
            {
                Material material = MaterialList.ToList().Find(x => x.Name == nm.mName);
                foreach (var item in MaterialList.ToList())
                {
                    // The imported values are rounded the same way SetRowFromHMX rounds them, so a
                    // material that was imported before matches again. For example, a yield of
                    // 354.6 matches a stored 355. Names are compared only through the
                    // fatigue-assessment flag, and the first matching id in list order is
                    // returned.
                    if ((Math.Round(nm.mYield, MidpointRounding.AwayFromZero) == item.Yield) &&
                        (nm.mMaterialTypeId == item.MaterialTypeId) &&
                        (Math.Round(nm.mDensity, MidpointRounding.AwayFromZero) == item.Density) &&
                        (Math.Round(nm.mModulusElasticity, MidpointRounding.AwayFromZero) == item.ModulusElasticity) &&
                        (Math.Round(nm.mShearModulus, MidpointRounding.AwayFromZero) == item.ShearModulus) &&
                        (Math.Round(nm.mTensileStrength, MidpointRounding.AwayFromZero) == item.TensileStrength) &&
                        (Material.UsedForFatigueAssessment(nm.mName) == Material.UsedForFatigueAssessment(item.Name)))
                    {
                        //Material already exists
                        return item.mId;
                    }
                }

                // -1 means no match was found, and it is also returned after an exception.
                return -1; //Did not find matching material
            }
            catch (Exception ex)
            {

                LogService.ErrorMessage("Importing", "Error trying to find material in library!");
                LogService.Error(ex, true);
            }

            return -1;
        }

        #region private methods for Material
        private void SetHMXFromRow(Hull.ExportImportHMX.Material nm, CMaterialsRow matRow)
        {
            nm.mId = matRow.mId;
            // The Specified flags are set to true so that XmlSerializer writes the matching
            // values.
            nm.mIdSpecified = true;

            nm.mName = matRow.mName;
            //Material type
            if (!matRow.IsmMaterialTypeIdNull())
            {
                nm.mMaterialTypeId = matRow.mMaterialTypeId;
            }
            else
            {
                // A null type id is exported as 0, and the null numeric columns below are exported
                // as 0 as well.
                nm.mMaterialTypeId = 0; // Invalid
            }
            nm.mMaterialTypeIdSpecified = true;

            //Yield strength
            if (!matRow.IsmYieldNull())
            {
                nm.mYield = matRow.mYield;
            }
            else
            {
                nm.mYield = 0;
            }
            //Density
            if (!matRow.IsmDensityNull())
            {
                nm.mDensity = matRow.mDensity;
            }
            else
            {
                nm.mDensity = 0;
            }
            //Elasticity modulus
            if (!matRow.IsmModulusElasticityNull())
            {
                nm.mModulusElasticity = matRow.mModulusElasticity;
            }
            else
            {
                nm.mModulusElasticity = 0;
            }

            //Shear modulus
            if (!matRow.IsmShearModulusNull())
            {
                nm.mShearModulus = matRow.mShearModulus;
            }
            else
            {
                nm.mShearModulus = 0;
            }
            //Tension strength
            if (!matRow.IsmTensileStrengthNull())
            {
                nm.mTensileStrength = matRow.mTensileStrength;
            }
            else
            {
                nm.mTensileStrength = 0;
            }
        }

        private void SetRowFromHMX(CMaterialsRow matRow, Hull.ExportImportHMX.Material nm)
        {
            // Only the type id and the five numeric columns are copied; name and id stay with the
            // caller.
            matRow.mMaterialTypeId = nm.mMaterialTypeId;
            matRow.mYield = Math.Round(nm.mYield, MidpointRounding.AwayFromZero);
            matRow.mDensity = Math.Round(nm.mDensity, MidpointRounding.AwayFromZero);
            matRow.mModulusElasticity = Math.Round(nm.mModulusElasticity, MidpointRounding.AwayFromZero);
            matRow.mShearModulus = Math.Round(nm.mShearModulus, MidpointRounding.AwayFromZero);
            matRow.mTensileStrength = Math.Round(nm.mTensileStrength, MidpointRounding.AwayFromZero);
        }
        #endregion

        #endregion

        #region public static methods
        public static double GetYield(string strengthGroup)
        {
            // Known strength-group names are resolved here. Any other name has its "VL-" prefix
            // turned into "NV-" and is passed to Rlibgen. A null argument reaches the default
            // branch, where Replace throws.
            switch (strengthGroup)
            {
                case "VL-27":
                    return 265.0;
                case "VL-32":
                    return 315.0;
                case "VL-34":
                    return 335.0;
                case "VL-36":
                    return 355.0;
                case "VL-40":
                    return 390.0;
                case "VL-47":
                    return 460.0;
                case "VL-NS":
                    return 235.0;
                default:
                    return Rlibgen.NVToSigmaF(strengthGroup.Replace("VL-", "NV-"));
            }
        }
        public static string GetStrengthGroup(double yield)
        {
            // The reverse direction: Rlibgen's "NV-" name is returned with the prefix changed to
            // "VL-".
            return Rlibgen.SigmaFToNV(yield).Replace("NV-", "VL-");
        }

        public static bool Exist(int matId)
        {
            // Returns false while no table has been set, where IsMaterialIdDefined would throw.
            if (_currentMaterialTable != null &&
                (CMaterialsRow)_currentMaterialTable.Rows.Find(matId) != null)
                return true;
            return false;
        }

        public static CMaterialsRow GetRowFromId(int matId)
        {
            if (_currentMaterialTable == null)
                return null;

            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable.Rows.Find(matId);
            if (matRow != null)
                return matRow;
            // An unknown id gives a new detached row with default values rather than null; null
            // comes back only when no table is set.
            return _currentMaterialTable.NewCMaterialsRow();
        }
        public static double GetYieldFromId(int matId)
        {
            // With no table, or with a row whose yield is null, the result is 235. An unknown id
            // uses the table's own GetYieldFromId with id 1.
            if (_currentMaterialTable == null)
                return 235.0;

            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable.Rows.Find(matId);
            if (matRow != null)
            {
                if (!matRow.IsmYieldNull())
                    return matRow.mYield;
                return 235.0;
            }
            return _currentMaterialTable.GetYieldFromId(1);
        }

        public static string GetStrengthGroupFromId(int matId)
        {
            return GetStrengthGroup(GetYieldFromId(matId));
        }

        public static double GetTensileStrengthFromId(int matId)
        {
            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable?.Rows.Find(matId);
            if (matRow != null && !matRow.IsmTensileStrengthNull())
                return matRow.mTensileStrength;
            // The fallback is 400 when there is no table, no row or a null value. The getters
            // below follow the same pattern with their own fallbacks: 0 for f1, 206000 for
            // modulus, "undefined" for name and 1 for type.
            return 400.0;
        }

        public static double GetMaterialFactorF1FromId(int matId)
        {
            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable?.Rows.Find(matId);
            if (matRow != null && !matRow.Ismf1_weldedNull())
                return matRow.mf1_welded;
            return 0.0;
        }

        public static double GetEmoduleFromId(int matId)
        {
            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable?.Rows.Find(matId);
            if (matRow != null && !matRow.IsmModulusElasticityNull())
                return matRow.mModulusElasticity;
            return 206000.0;
        }

        public static string GetNameFromId(int matId)
        {
            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable?.Rows.Find(matId);
            if (matRow != null && !matRow.IsmNameNull())
                return matRow.mName;
            return "undefined";
        }

        public static int GetMaterialTypeIdFromId(int matId)
        {
            // An empty table is treated the same as no table, and type 1 is returned.
            if (_currentMaterialTable == null || _currentMaterialTable.Rows.Count == 0)
                return 1;
            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable.Rows.Find(matId);
            if (matRow != null && !matRow.IsmMaterialTypeIdNull())
                return matRow.mMaterialTypeId;
            return 1;
        }

        public static double GetMaterialFactorFromId(int matId, RuleCategories ruleCategory, int ruleVersion)
        {
            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable?.Rows.Find(matId);
            // All four columns must be non-null, or the fallback 1.0 is returned. When they are
            // all present, MaterialFactor_k_OK is called with 20 as its fixed fifth argument.
            if (matRow != null && !matRow.IsmMaterialTypeIdNull() && !matRow.IsmYieldNull() &&
                !matRow.IsmTensileStrengthNull() && !matRow.IsmNameNull())
            {
                return MMaterial.MaterialFactor_k_OK(
                    (MEnumSteelType) matRow.mMaterialTypeId, 
                    matRow.mYield, 
                    matRow.mTensileStrength, 
                    matRow.mName,
                    20, 
                    ruleCategory,
                    ruleVersion);
            }
            return 1.0;
        }

        public static double GetMaterialDensityFromId(int matId)
        {
            // Unlike the getters above, this one reads the table without a null check, so it needs
            // a current table. A null type id also leads to the 0.0 fallback.
            CMaterialsRow matRow = (CMaterialsRow)_currentMaterialTable.Rows.Find(matId);
            if (matRow != null && !matRow.IsmMaterialTypeIdNull() && !matRow.IsmDensityNull())
                return matRow.mDensity;

            return 0.0;
        }


        /// <summary>
        /// Search the global steel tables for a material, with the specified tensile and yield strengths.
        /// </summary>
        /// <param name="yield">The material yield strength in MPa.</param>
        /// <param name="tensileStrength">The material tensile strength in MPa</param>
        /// <returns>Returns the material id matching the specified material. If no match is found the return value equals -1.</returns>
        public static int GetMaterialId(double yield, double tensileStrength)
        {
            // Both values are quoted into a filter expression. The first row Select returns gives
            // the id, and no match gives -1. A current table is required.
            CMaterialsRow[] resultRows = (CMaterialsRow[])_currentMaterialTable.Select("mYield = '" + yield + "' AND mTensileStrength = '" + tensileStrength + "'");
            return resultRows.Length > 0 ? resultRows.First().mId : -1;
        }

        /// <summary>
        /// Search the global steel tables for a material, with the specified yield strength.
        /// </summary>
        /// <param name="yield">The material yield strength in MPa.</param>
        /// <returns>Returns the material id matching the specified material. If no match is found the return value equals -1.</returns>
        public static int GetMaterialId(double yield)
        {
            CMaterialsRow[] resultRows = (CMaterialsRow[])_currentMaterialTable.Select("mYield = '" + yield + "'");
            return resultRows.Length > 0 ? resultRows.First().mId : -1;
        }
        /// <summary>
        /// Search the global steel tables for a material, with the specified tensile and yield strengths. If no match is found a new material is created.
        /// </summary>
        /// <param name="yield">The material yield strength in MPa.</param>
        /// <param name="tensileStrength">The material tensile strength in MPa</param>
        /// <returns>Returns the material id matching the specified material. If no match is found a new material is created and the new material id is returned.</returns>
        public static int GetOrCreateMaterialId(double yield, double tensileStrength)
        {
            int matId = GetMaterialId(yield, tensileStrength);
            if (matId < 0)
            {
                // A created row gets the next free id, modulus 206000, the given strengths and the
                // name "Material" plus the id. Its type id is left unset.
                CMaterialsRow newMat = _currentMaterialTable.NewCMaterialsRow();
                newMat.mId = _currentMaterialTable.NextFreeId();
                newMat.mYield = yield;
                newMat.mModulusElasticity = 206000;
                newMat.mTensileStrength = tensileStrength;
                newMat.mName = "Material" + newMat.mId;
                _currentMaterialTable.AddCMaterialsRow(newMat);
                return newMat.mId;
            }

            return matId;
        }

        /// <summary>
        /// Search the global steel tables for a material, with the specified yield strength. If no match is found a new material is created.
        /// </summary>
        /// <param name="yield">The material yield strength in MPa.</param>
        /// <returns>Returns the material id matching the specified material. If no match is found a new material is created and the new material id is returned.</returns>
        public static int GetOrCreateMaterialId(double yield)
        {
            // A yield of zero or below is replaced with 235 before the search.
            if (yield <= 0)
                yield = 235.0;
            int matId = GetMaterialId(yield);
            if (matId < 0)
            {
                CMaterialsRow newMat = _currentMaterialTable.NewCMaterialsRow();
                newMat.mId = _currentMaterialTable.NextFreeId();
                newMat.mYield = yield;
                newMat.mModulusElasticity = 206000;
                newMat.mTensileStrength = 400;
                // The name of a new row is the Rlibgen strength group for the yield, with "NV-"
                // changed to "VL-".
                string name = Rlibgen.SigmaFToNV(yield).Replace("NV-", "VL-");
                if (((CMaterialsRow[])_currentMaterialTable.Select("mYield = '" + yield + "'")).Count() > 0)
                    name = "Material" + newMat.mId;
                newMat.mName = name;
                _currentMaterialTable.AddCMaterialsRow(newMat);
                return newMat.mId;
            }

            return matId;
        }

        /// <summary>
        /// Search the global steel tables for a material with the specified name. If no match is found a new material is created.
        /// </summary>
        /// <param name="name">The material name to create material from</param>
        /// <param name="yield">The material yield strength in MPa. This value is only used if a material with the specified name is not found int the tables.</param>
        /// <param name="tensileStrength">The material tensile strength in MPa. This value is only used if a material with the specified name is not found int the tables.</param>
        /// <param name="modulusElasticity">The material modulus of elasticity in MPa. This parameter is optional, if not specified default is 206000. This value is only used if a material with the specified name is not found int the tables.</param>
        /// <param name="steelType">The type of steel to assign if a new material needs to be created.</param>
        /// <param name="isNewMaterial">isNewMaterial is true if a match is not found in the current table and there by a new material is created</param>
        /// <returns>Returns the material id matching the specified material. If no match is found a new material is created and the new material id is returned.</returns>
        public static int GetOrCreateMaterialIdByName(string name, out bool isNewMaterial, double yield = 235.0, double tensileStrength = 400.0, double modulusElasticity = 206000.0, int steelType = 1)
        {
            isNewMaterial = false;
            // Single quotes are doubled so that they survive in the filter expression; for example
            // a'b is searched as a''b. The first row with that name supplies the id.
            CMaterialsRow[] resultRows = (CMaterialsRow[])_currentMaterialTable.Select("mName = '" + name?.Replace("'", "''") + "'");
            if (resultRows.Length > 0)
                return resultRows.First().mId;
            CMaterialsRow newMat = _currentMaterialTable.NewCMaterialsRow();
            newMat.mId = _currentMaterialTable.NextFreeId();
            newMat.mYield = yield;
            newMat.mModulusElasticity = modulusElasticity;
            newMat.mTensileStrength = tensileStrength;
            newMat.mName = name;
            newMat.mMaterialTypeId = steelType;
            _currentMaterialTable.AddCMaterialsRow(newMat);
            // isNewMaterial is true only on this path; when an existing match is found it stays
            // false.
            isNewMaterial = true;
            return newMat.mId;
        }

        public void AddRowFromThread(CMaterialsRow row)
        {
            // A null row, or a row without a type id, is ignored.
            if (row == null) return;
            if (row.IsmMaterialTypeIdNull()) return;

            Application app = Application.Current;
            if (app != null)
            {
                // Inside a WPF application the add is queued on the UI thread and the method
                // returns before it happens. Without an Application, the add runs on the calling
                // thread.
                app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
                {
                    Material mat = new Material(row);
                    MaterialList.Add(mat);
                });
            }
            else
            {
                Material mat = new Material(row);
                MaterialList.Add(mat);
            }
        }

        public static bool IsMaterialIdDefined(int matId)
        {
            // Needs a current table; with none, the Rows access throws rather than returning
            // false.
            return _currentMaterialTable.Rows.Find(matId) != null;
        }
        #endregion

        #region Private Fields

        private CsisShipData csisShipData;
        private double bottomHsHeight;
        private double deckHsHeight;
        private bool entireShip;
        private bool fromFrame;
        private string hsFrameEnd;
        private string hsFrameStart;
        private bool _isHSLC;
        private bool _isRUNAV = false;
        private int materialDefault;
        /// <summary>
        /// These four ids refer to rows in CMaterials; 1 is the fallback whenever a referenced
        /// material is deleted or cannot be found.
        /// </summary>
        private int materialAboveDeck;
        private int materialDeck;
        private int materialBetween;
        private int materialBottom;
        #endregion



     
    }
}
