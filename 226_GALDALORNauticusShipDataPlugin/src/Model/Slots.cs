/*
 * Keeps the ship's slot list and slot template list as workspace collections mirrored from the
 * CSlots and CSlotTemplates tables of the current ship data set. Assigning CsisShipData rebuilds
 * both lists from the table rows and re-hooks their change handlers. After that, an item added to
 * either list with a detached or deleted row gets a new table row, and removed items are told to
 * clean up through OnRemove. A shared id-and-label list for selection controls is rebuilt after
 * every slot list change. The class also classifies slots by their connection and collar plate
 * flags, converts slots to and from the HMX exchange format for import and export, and seeds one
 * catch-all template per slot family.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using ExportImportHMX = GALDALOR.Nauticus.Hull.ExportImportHMX;

#endregion

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class Slots : WorkspaceObject
    {
        /// <summary>
        /// Created on the first non-null CsisShipData assignment and reused after that; it stays
        /// null until then.
        /// </summary>
        private RelationalList<Slot> _slotList;

        /// <summary>
        /// Static, so it is shared by every instance and holds whatever the most recent rebuild
        /// produced. Its first entry is always -1 labelled Undefined, followed by one entry per
        /// slot.
        /// </summary>
        public static List<KeyValuePair<int, string>> SlotsSelectionList { get; private set; }

        #region OK

        /// <summary>
        /// Left out of XML serialization. Setting it unhooks each list's handler, refills the list
        /// from its table and hooks the handler again, so the Clear and the refill run while the
        /// handlers are detached.
        /// </summary>
        [XmlIgnore]
        public CsisShipData CsisShipData
        {
            get { return csisShipData; }
            set
            {
                if (_slotList != null)
                    _slotList.CollectionChanged -= SlotListOnCollectionChanged;

                csisShipData = value;

                if (csisShipData != null)
                {
                    // An existing list object is cleared and reused rather than replaced, so
                    // anything already holding the SlotList reference keeps seeing the current
                    // slots.
                    if (_slotList != null)
                        _slotList.Clear();
                    else
                        _slotList = new RelationalList<Slot>(this, "SlotList", true);

                    // Select() with no filter returns the table's current rows, so rows marked
                    // deleted are not wrapped; each remaining row becomes a Slot bound to it.
                    var r = csisShipData.DataSet.CSlots.Select();

                    foreach (ShipDataDS.CSlotsRow row in r)
                        _slotList.Add(new Slot(row));
                }

                if (_slotList != null)
                    _slotList.CollectionChanged += SlotListOnCollectionChanged;

                // Rebuilt here because the refill above ran while the list handler, which normally
                // rebuilds it, was unhooked.
                UpdateStaticSlotsSelectionList();

                if (SlotTemplates != null)
                    SlotTemplates.CollectionChanged -= SlotTemplatesOnCollectionChanged;

                csisShipData = value;

                if (csisShipData != null)
                {
                    if (SlotTemplates != null)
                        SlotTemplates.Clear();
                    else
                        SlotTemplates = new RelationalList<SlotTemplate>(this, "SlotTemplates", true);

                    // Same refill for templates, one SlotTemplate per current row of
                    // CSlotTemplates.
                    var r = csisShipData.DataSet.CSlotTemplates.Select();

                    foreach (ShipDataDS.CSlotTemplatesRow row in r)
                        SlotTemplates.Add(new SlotTemplate(row));
                }

                if (SlotTemplates != null)
                    SlotTemplates.CollectionChanged += SlotTemplatesOnCollectionChanged;
            }
        }

        /// <summary>
        /// Null until CsisShipData is first set to a non-null value; GetSlotTemplate and
        /// AddDefaultTemplates read it.
        /// </summary>
        public RelationalList<SlotTemplate> SlotTemplates { get; private set; }

        /// <summary>
        /// Keeps CSlotTemplates in step with the template list. Removed templates clean up through
        /// OnRemove; an added template whose row is not live in the table gets a new row with its
        /// family, criterion and whichever of D1 to D5 are set, and is rebound to that row. Both
        /// cases raise the SlotTemplates property change.
        /// </summary>
        private void SlotTemplatesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) // Delete
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Only items that are SlotTemplate get OnRemove; any others are skipped, and the
                // property change is raised either way.
                foreach (var o in e.OldItems)
                {
                    var item = o as SlotTemplate;

                    if (item != null) item.OnRemove();
                }

                RaisePropertyChanged("SlotTemplates");
            }
            else 
            if (e.Action == NotifyCollectionChangedAction.Add) // Insert
            {
                foreach (var o in e.NewItems)
                {                    
                    var slotTemplate = o as SlotTemplate;

                    // Templates built from existing table rows already have an attached row and
                    // are left alone; only a detached or deleted row is replaced.
                    if (slotTemplate != null)
                        if (slotTemplate.dataRow.RowState == DataRowState.Detached ||
                            slotTemplate.dataRow.RowState == DataRowState.Deleted)
                        {
                            var newRow = CsisShipData.DataSet.CSlotTemplates.NewCSlotTemplatesRow();
                            newRow.mSlotFamily = slotTemplate.mSlotFamily;
                            newRow.mCriteria = slotTemplate.mCriteria;
                            // Unset D values are not written, so those columns keep whatever the
                            // new row starts with.
                            if (slotTemplate.mD1.HasValue) newRow.mD1 = slotTemplate.mD1.Value;
                            if (slotTemplate.mD2.HasValue) newRow.mD2 = slotTemplate.mD2.Value;
                            if (slotTemplate.mD3.HasValue) newRow.mD3 = slotTemplate.mD3.Value;
                            if (slotTemplate.mD4.HasValue) newRow.mD4 = slotTemplate.mD4.Value;
                            if (slotTemplate.mD5.HasValue) newRow.mD5 = slotTemplate.mD5.Value;

                            CsisShipData.DataSet.CSlotTemplates.AddCSlotTemplatesRow(newRow);
                            // From here on the template points at the row that is in the table.
                            slotTemplate.dataRow = newRow;
                        }
                }

                RaisePropertyChanged("SlotTemplates");
            }
        }

        /// <summary>
        /// Instance shortcut that runs the extension lookup over this object's SlotTemplates.
        /// </summary>
        public SlotTemplate GetSlotTemplate(double hw, PrimarySlotTypes type, bool IsAsymetric)
        {
            return SlotTemplateExtensions.GetSlotTemplate(SlotTemplates, hw, type, IsAsymetric);
        }

        public RelationalList<Slot> SlotList
        {
            get { return _slotList; }
        }
        
        /// <summary>
        /// Mirrors the template handler for slots: removed slots call OnRemove, and an added slot
        /// whose row is detached or deleted is written into CSlots as a new row built from all its
        /// fields. Both cases raise FilteredSlotList so bound views refresh, and every change,
        /// whatever its action, ends by rebuilding the selection list.
        /// </summary>
        private void SlotListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var o in e.OldItems)
                {
                    if (o is Slot)
                        (o as Slot).OnRemove();
                }

                RaisePropertyChanged("FilteredSlotList");
            }
            else
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (var o in e.NewItems)
                        if (o is Slot)
                            if ((o as Slot).dataRow.RowState == DataRowState.Detached ||
                                (o as Slot).dataRow.RowState == DataRowState.Deleted)
                            {
                                var sc = (Slot) o;

                                // Profile types other than I, L, T and HP, such as Undefined, are
                                // stored as an empty string.
                                string profileType = string.Empty;
                                switch (sc.mProfType)
                                {
                                    case Slot.ProfileType.I:
                                        profileType = "I";
                                        break;
                                    case Slot.ProfileType.L:
                                        profileType = "L";
                                        break;
                                    case Slot.ProfileType.T:
                                        profileType = "T";
                                        break;
                                    case Slot.ProfileType.HP:
                                        profileType = "HP";
                                        break;
                                }

                                // The typed AddCSlotsRow creates, fills and adds the row in one
                                // call and returns it, which binds the slot to the table row. Its
                                // arguments follow the table's column order, so a column change
                                // means updating this call.
                                sc.dataRow = CsisShipData.DataSet.CSlots.AddCSlotsRow(sc.mIdNo, sc.mItem,
                                                                                      profileType, sc.mRTop,
                                                                                      sc.mRBot, sc.mPos1Conn,
                                                                                      sc.mPos2Conn, sc.mPos1CollarPlate,
                                                                                      sc.mPos2CollarPlate, sc.mPos1HTop,
                                                                                      sc.mPos1HBot, sc.mPos2HTop,
                                                                                      sc.mPos2HBot, sc.mMat1,
                                                                                      sc.mMat2,
                                                                                      sc.mFlange,
                                                                                      sc.mPos1Offset,
                                                                                      sc.mPos2Offset,
                                                                                      sc.mPos1Thickness,
                                                                                      sc.mPos2Thickness,
                                                                                      sc.mFlangeThickness,
                                                                                      sc.mMatFlange,
                                                                                      sc.mWidthCollarPlate,
                                                                                      sc.mWidthCollarPlateMinusFlange);
                            }

                    RaisePropertyChanged("FilteredSlotList");
                }

            UpdateStaticSlotsSelectionList();
        }


        private string _filter;

        /// <summary>
        /// Also raises FilteredSlotList, since that list is computed from the filter on every read.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                RaisePropertyChanged("Filter");
                RaisePropertyChanged("FilteredSlotList");
            }
        }

        /// <summary>
        /// Computed on each read. A blank or whitespace filter returns the live SlotList itself;
        /// otherwise a new list holds the slots whose item name contains the filter, ignoring case.
        /// Example: filter "frame" keeps "Imp: Frame 12" but drops "Web".
        /// </summary>
        public IEnumerable<Slot> FilteredSlotList 
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_filter))
                    return SlotList; // if no filter is provided full list should be returned

                return SlotList
                    .Where(p => p != null && p.mItem.IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    .ToList();
            }
        }

        #endregion

        /// <summary>
        /// Does nothing for null or for a slot that is not in the list. Removal goes through the
        /// list, so the slot handler calls OnRemove and rebuilds the selection list.
        /// </summary>
        internal void DeleteSlot(Slot slot)
        {
            if (slot != null && _slotList.Contains(slot))
            {
                _slotList.Remove(slot);
            }
        }

        /// <summary>
        /// Attaching and detaching both refresh the data-flow references from the current children.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            UpdateDataFlowRelations();
        }

        protected override void OnDetached()
        {
            base.OnDetached();
            UpdateDataFlowRelations();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Each child is passed through its IDataFlowSource view, obtained with an as cast.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            foreach (var child in GetChildren())
            {
                AddReference(child as IDataFlowSource);
            }
        }

        /// <summary>
        /// Builds a new list and assigns it only at the end, so readers see either the old list or
        /// the complete new one. Labels read "(short) item", with the short part from
        /// SlotShortString; with no slot list the result holds only the Undefined entry.
        /// </summary>
        public void UpdateStaticSlotsSelectionList()
        {
            var lst = new List<KeyValuePair<int, string>>();
            lst.Add(new KeyValuePair<int, string>(-1, "Undefined"));
            
            if (_slotList != null)
            {
                foreach (Slot slot in _slotList)
                {
                    lst.Add(new KeyValuePair<int, string>(slot.mIdNo,
                        string.Format("({0}) {1}", slot.SlotShortString, slot.mItem)));
                }
            }
            SlotsSelectionList = lst;
        }

        #region Shear connection object

        /// <summary>
        /// Backing field of CsisShipData; CreateShearConnectionHMX reads it directly, so the
        /// property must be set before exporting.
        /// </summary>
        private CsisShipData csisShipData;

        internal static SlotTypes TypeOfSlot(Slot slot)
        {
            if (slot == null) return SlotTypes.Unknown;
            if (slot.mProfType == Slot.ProfileType.L || slot.mProfType == Slot.ProfileType.HP) // If L or HP profile
            {
                if (slot.mPos1Conn && slot.mPos2Conn && slot.mPos1CollarPlate && slot.mPos2CollarPlate) // ID1
                    return SlotTypes.ID1;
                if (slot.mPos1Conn && !slot.mPos2Conn && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID6
                    return SlotTypes.ID6;
                if (slot.mPos1Conn && !slot.mPos2Conn && !slot.mPos1CollarPlate && slot.mPos2CollarPlate) // ID7
                    return SlotTypes.ID7;
                if (!slot.mPos1Conn && !slot.mPos2Conn && slot.mPos1CollarPlate && slot.mPos2CollarPlate) // ID8
                    return SlotTypes.ID8;
                if (slot.mPos1Conn && slot.mPos2Conn && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID9
                    return SlotTypes.ID9;
                if (!slot.mPos1Conn && slot.mPos2Conn && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID6
                    return SlotTypes.ID6;
                if (!slot.mPos1Conn && slot.mPos2Conn && slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID7
                    return SlotTypes.ID7;
            }
            else // If I Profil
            {
                //First check if slot defines ID1, ID2 (asym), ID3 (asym), ID4 or ID5.
                if (slot.mPos1Conn && slot.mPos2Conn && slot.mPos1CollarPlate && slot.mPos2CollarPlate) // ID1
                    return SlotTypes.ID1;
                if (slot.mPos1Conn && !slot.mPos2Conn && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID2
                    return SlotTypes.ID2;
                if (slot.mPos1Conn && !slot.mPos2Conn && !slot.mPos1CollarPlate && slot.mPos2CollarPlate) // ID3
                    return SlotTypes.ID3;
                if (!slot.mPos1Conn && !slot.mPos2Conn && slot.mPos1CollarPlate && slot.mPos2CollarPlate) // ID4
                    return SlotTypes.ID4;
                if (slot.mPos1Conn && slot.mPos2Conn && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID5
                    return SlotTypes.ID5;
                if (!slot.mPos1Conn && slot.mPos2Conn && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID2
                    return SlotTypes.ID2;
                if (!slot.mPos1Conn && slot.mPos2Conn && slot.mPos1CollarPlate && !slot.mPos2CollarPlate) // ID3
                    return SlotTypes.ID3;
            }

            return SlotTypes.Unknown;
        }

        /// <summary>
        /// Looks the row up by primary key in CSlots and returns null when it is missing, deleted
        /// or detached; otherwise returns a new HMX slot filled from the row.
        /// </summary>
        public ExportImportHMX.Slot CreateShearConnectionHMX(int id)
        {
            //find attachment in database
            ShipDataDS.CSlotsRow shearConRow = (ShipDataDS.CSlotsRow) csisShipData.DataSet.CSlots.Rows.Find(id);
            if ((shearConRow == null) || (shearConRow.RowState == DataRowState.Deleted) ||
                (shearConRow.RowState == DataRowState.Detached))
                return null;


            ExportImportHMX.Slot slot = new ExportImportHMX.Slot();

            SetHMXFromRow(slot, shearConRow);

            return slot;
        }

        /// <summary>
        /// Imports an HMX slot as a new library slot named "Imp: " plus its item name. The row
        /// values come from the HMX object, the type is derived with TypeOfSlot after Init, and
        /// adding to SlotList hands the slot to the list handler, which creates its table row when
        /// its row is not yet in the table. Any exception is logged under Importing and null is
        /// returned.
        /// </summary>
        public Slot AddShearConnection(ExportImportHMX.Slot nsc, bool useItemName = false)
        {
            try
            {
                Slot newSlot = new Slot();
                string newName = "Imp: " + nsc.mItem;

                // With useItemName true the prefixed name is kept even if another slot already
                // uses it; otherwise GetUniqueName supplies a free variant.
                string validName = useItemName ? newName : newSlot.GetUniqueName(newName);

                //set new name
                newSlot.mItem = validName;

                //set the data
                SetRowFromHMX(newSlot.dataRow, nsc);
                newSlot.Init();

                //update SlotType
                newSlot.SlotType = TypeOfSlot(newSlot);

                SlotList.Add(newSlot);

                return newSlot;
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Importing", "Error adding shear connection to libraries", false);
                LogService.Error(ex, true, true);
            }
            return null;
        }

        /// <summary>
        /// Returns the id of the first slot whose connection, collar plate, flange, material,
        /// height, thickness, radius, collar plate width, profile and offset values all equal those
        /// of the HMX slot, or -1 when none matches or an error is logged. Names do not take part
        /// in the match, nor does mWidthCollarPlateMinusFlange.
        /// </summary>
        public int FindShearConnection(ExportImportHMX.Slot nsc)
        {
            //check if name is available
            try
            {
                var item = _slotList.ToList().Find(x => (x.mItem == nsc.mItem));
                foreach (Slot slot in _slotList.ToList())
                {
                    // The profile matches when the strings agree, or when the slot's profile is
                    // Undefined and the HMX profile is empty or whitespace.
                    if (nsc.mPos1Conn == slot.mPos1Conn &&
                        nsc.mPos2Conn == slot.mPos2Conn &&
                        nsc.mPos1CollarPlate == slot.mPos1CollarPlate &&
                        nsc.mPos2CollarPlate == slot.mPos2CollarPlate &&
                        nsc.mFlange == slot.mFlange &&
                        nsc.mFlangeThickness == slot.mFlangeThickness &&
                        nsc.mMatFlange == slot.mMatFlange &&
                        nsc.mMat1 == slot.mMat1 &&
                        nsc.mMat2 == slot.mMat2 &&
                        nsc.mPos1HBot == slot.mPos1HBot &&
                        nsc.mPos1HTop == slot.mPos1HTop &&
                        nsc.mPos2HBot == slot.mPos2HBot &&
                        nsc.mPos2HTop == slot.mPos2HTop &&
                        nsc.mPos1Thickness == slot.mPos1Thickness &&
                        nsc.mPos2Thickness == slot.mPos2Thickness &&
                        nsc.mRBot == slot.mRBot &&
                        nsc.mRTop == slot.mRTop &&
                        nsc.mWidthCollarPlate == slot.mWidthCollarPlate &&
                        (nsc.mProfileType == Slot.GetProfileTypeString(slot.mProfType) ||
                         (slot.mProfType == Slot.ProfileType.Undefined &&
                          string.IsNullOrWhiteSpace(nsc.mProfileType))) &&
                        nsc.mPos1Offset == slot.mPos1Offset &&
                        nsc.mPos2Offset == slot.mPos2Offset)
                    {
                        //a match exist, so return this slot
                        return slot.mIdNo;
                    }
                }
                return -1; //not found
            }
            catch (Exception Ex)
            {
                LogService.ErrorMessage("Importing",
                                        "Error trying to find shear-connections in library!",
                                        false);
                LogService.Error(Ex, true, true);
            }
            return -1;
        }

        /// <summary>
        /// Copies each column into the HMX object, using false, 0 or the Undefined profile string
        /// for null columns, and sets every matching Specified flag so the value is serialized even
        /// when it is a default. The profile has no Specified flag here, and
        /// mWidthCollarPlateMinusFlange is not exported.
        /// </summary>
        private void SetHMXFromRow(ExportImportHMX.Slot nsc, ShipDataDS.CSlotsRow shearConRow)
        {
            nsc.mIdNo = shearConRow.mIdNo;
            nsc.mIdNoSpecified = true;
            if (!shearConRow.IsmItemNull()) nsc.mItem = shearConRow.mItem;
            else nsc.mItem = "";
            if (!shearConRow.IsmPos1ConnNull()) nsc.mPos1Conn = shearConRow.mPos1Conn;
            else nsc.mPos1Conn = false;
            nsc.mPos1ConnSpecified = true;
            if (!shearConRow.IsmPos2ConnNull()) nsc.mPos2Conn = shearConRow.mPos2Conn;
            else nsc.mPos2Conn = false;
            nsc.mPos2ConnSpecified = true;
            if (!shearConRow.IsmPos1CollarPlateNull()) nsc.mPos1CollarPlate = shearConRow.mPos1CollarPlate;
            else nsc.mPos1CollarPlate = false;
            nsc.mPos1CollarPlateSpecified = true;
            if (!shearConRow.IsmPos2CollarPlateNull()) nsc.mPos2CollarPlate = shearConRow.mPos2CollarPlate;
            else nsc.mPos2CollarPlate = false;
            nsc.mPos2CollarPlateSpecified = true;
            if (!shearConRow.IsmFlangeNull()) nsc.mFlange = shearConRow.mFlange;
            else nsc.mFlange = false;
            nsc.mFlangeSpecified = true;
            if (!shearConRow.IsmFlangeThicknessNull()) nsc.mFlangeThickness = shearConRow.mFlangeThickness;
            else nsc.mFlangeThickness = 0;
            nsc.mFlangeThicknessSpecified = true;
            if (!shearConRow.IsmMatFlangeNull()) nsc.mMatFlange = shearConRow.mMatFlange;
            else nsc.mMatFlange = 0;
            nsc.mMatFlangeSpecified = true;
            if (!shearConRow.IsmMat1Null()) nsc.mMat1 = shearConRow.mMat1;
            else nsc.mMat1 = 0;
            nsc.mMat1Specified = true;
            if (!shearConRow.IsmMat2Null()) nsc.mMat2 = shearConRow.mMat2;
            else nsc.mMat2 = 0;
            nsc.mMat2Specified = true;
            if (!shearConRow.IsmPos1HBotNull()) nsc.mPos1HBot = shearConRow.mPos1HBot;
            else nsc.mPos1HBot = 0;
            nsc.mPos1HBotSpecified = true;
            if (!shearConRow.IsmPos1HTopNull()) nsc.mPos1HTop = shearConRow.mPos1HTop;
            else nsc.mPos1HTop = 0;
            nsc.mPos1HTopSpecified = true;
            if (!shearConRow.IsmPos2HBotNull()) nsc.mPos2HBot = shearConRow.mPos2HBot;
            else nsc.mPos2HBot = 0;
            nsc.mPos2HBotSpecified = true;
            if (!shearConRow.IsmPos2HTopNull()) nsc.mPos2HTop = shearConRow.mPos2HTop;
            else nsc.mPos2HTop = 0;
            nsc.mPos2HTopSpecified = true;
            if (!shearConRow.IsmPos1ThicknessNull()) nsc.mPos1Thickness = shearConRow.mPos1Thickness;
            else nsc.mPos1Thickness = 0;
            nsc.mPos1ThicknessSpecified = true;
            if (!shearConRow.IsmPos2ThicknessNull()) nsc.mPos2Thickness = shearConRow.mPos2Thickness;
            else nsc.mPos2Thickness = 0;
            nsc.mPos2ThicknessSpecified = true;
            if (!shearConRow.IsmRBotNull()) nsc.mRBot = shearConRow.mRBot;
            else nsc.mRBot = 0;
            nsc.mRBotSpecified = true;
            if (!shearConRow.IsmRTopNull()) nsc.mRTop = shearConRow.mRTop;
            else nsc.mRTop = 0;
            nsc.mRTopSpecified = true;
            if (!shearConRow.IsmWidthCollarPlateNull()) nsc.mWidthCollarPlate = shearConRow.mWidthCollarPlate;
            else nsc.mWidthCollarPlate = 0;
            nsc.mWidthCollarPlateSpecified = true;
            if (!shearConRow.IsmProfileTypeNull()) nsc.mProfileType = shearConRow.mProfileType;
            else nsc.mProfileType = Slot.GetProfileTypeString(Slot.ProfileType.Undefined);
            if (!shearConRow.IsmPos1OffsetNull()) nsc.mPos1Offset = shearConRow.mPos1Offset;
            else nsc.mPos1Offset = 0;
            nsc.mPos1OffsetSpecified = true;
            if (!shearConRow.IsmPos2OffsetNull()) nsc.mPos2Offset = shearConRow.mPos2Offset;
            else nsc.mPos2Offset = 0;
            nsc.mPos2OffsetSpecified = true;
        }


        /// <summary>
        /// Writes the HMX values straight into the row without reading any Specified flag. Neither
        /// the id nor the item name is copied; AddShearConnection sets the name on the slot itself.
        /// </summary>
        private void SetRowFromHMX(ShipDataDS.CSlotsRow shearConRow, ExportImportHMX.Slot nsc)
        {
            shearConRow.mPos1Conn = nsc.mPos1Conn;
            shearConRow.mPos2Conn = nsc.mPos2Conn;
            shearConRow.mPos1CollarPlate = nsc.mPos1CollarPlate;
            shearConRow.mPos2CollarPlate = nsc.mPos2CollarPlate;
            shearConRow.mFlange = nsc.mFlange;
            shearConRow.mFlangeThickness = nsc.mFlangeThickness;
            shearConRow.mMatFlange = nsc.mMatFlange;
            shearConRow.mMat1 = nsc.mMat1;
            shearConRow.mMat2 = nsc.mMat2;
            shearConRow.mPos1HBot = nsc.mPos1HBot;
            shearConRow.mPos1HTop = nsc.mPos1HTop;
            shearConRow.mPos2HBot = nsc.mPos2HBot;
            shearConRow.mPos2HTop = nsc.mPos2HTop;
            shearConRow.mPos1Thickness = nsc.mPos1Thickness;
            shearConRow.mPos2Thickness = nsc.mPos2Thickness;
            shearConRow.mRBot = nsc.mRBot;
            shearConRow.mRTop = nsc.mRTop;
            shearConRow.mWidthCollarPlate = nsc.mWidthCollarPlate;
            shearConRow.mProfileType = nsc.mProfileType;
            shearConRow.mPos1Offset = nsc.mPos1Offset;
            shearConRow.mPos2Offset = nsc.mPos2Offset;
        }

        #endregion

        #region SlotTemplate

        /// <summary>
        /// Makes sure each of the eight families, plain and with the asymmetric "a" suffix, has a
        /// catch-all template with criterion "*" and all five dimensions set to 50. The additions
        /// share one undo scope, which is marked complete after the last one.
        /// </summary>
        public void AddDefaultTemplates()
        {
            using (UndoTransactionScope scope = BeginUndoScope())
            {
                AddIfNotExist("D");
                AddIfNotExist("Da");
                AddIfNotExist("S");
                AddIfNotExist("Sa");
                AddIfNotExist("DL");
                AddIfNotExist("DLa");
                AddIfNotExist("LL");
                AddIfNotExist("LLa");
                
                scope.Complete();
            }
        }

        /// <summary>
        /// A family counts as present only if it already has a "*" template; other templates of
        /// that family do not stop the addition. The add goes through the template handler, which
        /// creates the table row when the new template's row is not in the table.
        /// </summary>
        private void AddIfNotExist(string attTyp)
        {
            var first = SlotTemplates.FirstOrDefault(b => b.mSlotFamily == attTyp && b.mCriteria == "*");
            if (first == null)
            SlotTemplates.Add(
                new SlotTemplate() { mCriteria = "*", mSlotFamily = attTyp, mD1 = 50, mD2 = 50, mD3 = 50, mD4 = 50, mD5 = 50});
        }
        #endregion

        /// <summary>
        /// Resolves the workspace service, takes the first ShipData item of the current workspace
        /// and returns its Slots; a missing service, workspace or ShipData item yields null.
        /// </summary>
        public static Slots CurrentInstance()
        {
            var workspace = ServiceContainer.Current
                ?.Resolve<IWorkspaceService>()
                ?.CurrentWorkspace;

            return workspace
                ?.Items.OfType<ShipData>()
                .FirstOrDefault()
                ?.Slots;
        }
    }
}
