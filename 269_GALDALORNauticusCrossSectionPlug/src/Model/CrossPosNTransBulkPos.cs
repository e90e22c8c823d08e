/*
 * Keeps two lazily created relational lists of positions in step with typed tables of a ship data
 * set: adding an item to a list adds a row, and removing an item deletes the row with the same
 * name. ShipDataDs and the two public table fields must be set by outside code; while a table
 * field is null, changes to its list are not written anywhere. Each added row takes its ship ID
 * from the first row of the vessel attribute table. The two collection views are plain properties
 * that raise PropertyChanged when set.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.ComponentModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    [Serializable]
    public class CrossPosNTransBulkPos : CompositeConcept
    {
        public CrossPosNTransBulkPos()
        {
            // Every instance made through this constructor gets the same fixed scriptable name.
            ScriptableName = "CrossPosNTransBulkPos";
        }
        #region Members

        private ICollectionView _transBulkCollectionView;
        /// <summary>
        /// Must hold at least one row in its vessel attribute table before an item is added while a
        /// table field is set, since both add branches read row 0 for the ship ID.
        /// </summary>
        public ShipDataDS ShipDataDs;
        private RelationalList<GirderPosition> _transBulkPositionsList;
        /// <summary>
        /// Target table for TransBulkPositionsList changes; while it is null the handler returns at
        /// once.
        /// </summary>
        public ShipDataDS.CTransBulkPositionsDataTable _transBulkPositionsDataTable;
        private ICollectionView _crossCollectionView;
        private RelationalList<CrossSectPositions> _crossSectPosList;
        public ShipDataDS.CCrossSectPositionsDataTable _crossSectPositionsDataTable;

        #endregion

        #region Properties

        // ReSharper disable once InconsistentNaming
        public ICollectionView CrossCollectionView
        {
            get { return _crossCollectionView; }
            set
            {
                _crossCollectionView = value;
                NotifyPropertyChanged("CrossCollectionView");
            }
        }
        public RelationalList<CrossSectPositions> CrossSectPosList
        {
            get
            {
                // Created on first read and wired to its handler at that moment, so the handler is
                // attached once for the life of the list.
                if (_crossSectPosList == null)
                {
                    _crossSectPosList = new RelationalList<CrossSectPositions>(this, "CrossSectPosList", true);
                    _crossSectPosList.CollectionChanged += CrossSectPosListOnCollectionChanged;
                }
                return _crossSectPosList;
            }
        }
        public ICollectionView TransBulkCollectionView
        {
            get { return _transBulkCollectionView; }

            set
            {
                _transBulkCollectionView = value;
                NotifyPropertyChanged("TransBulkCollectionView");
            }
        }
        public RelationalList<GirderPosition> TransBulkPositionsList
        {
            get
            {
                if (_transBulkPositionsList == null)
                {
                    _transBulkPositionsList = new RelationalList<GirderPosition>(this, "TransBulkPositionsList", true);
                    _transBulkPositionsList.CollectionChanged += TransBulkPositionsListOnCollectionChanged;
                }

                return _transBulkPositionsList;
            }

        }
        #endregion

        #region Methods
        /// <summary>
        /// Only the first matching item of each event is handled, and actions other than Add and
        /// Remove, such as Replace, Move or Reset, leave the table unchanged.
        /// </summary>
        private void CrossSectPosListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_crossSectPositionsDataTable == null)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // First throws if the event carries no CrossSectPositions item.
                    var newItem = e.NewItems.OfType<CrossSectPositions>().First();
                    var newRow = _crossSectPositionsDataTable.NewCCrossSectPositionsRow();
                    newRow.mShipID = ShipDataDs.CVesselShipDataAttrTable[0].mShipID;
                    newRow.mName = newItem.Name;
                    newRow.mPosStart = newItem.PosStart;
                    newRow.mPosEnd = newItem.PosEnd;
                    // Starts from the row count before the add (with 3 rows, "CrossSection3") and
                    // counts up past any ID already in use.
                    var scriptIndex = _crossSectPositionsDataTable.Rows.Count;
                    while (_crossSectPositionsDataTable.Any(x => x.mScriptID == "CrossSection" + scriptIndex.ToString()))
                        scriptIndex++;
                    newRow.mScriptID = "CrossSection" + scriptIndex.ToString();
                    _crossSectPositionsDataTable.AddCCrossSectPositionsRow(newRow);
                    // The new row is handed back to the item inside a suspended journal scope that
                    // ends with the using block.
                    using (this.GetJournalService().Suspend())
                    {
                        newItem.SetNewCrossSectionPositions(newRow);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var oldItem = e.OldItems.OfType<CrossSectPositions>().First();
                    // Rows are matched by name, so with duplicate names the first such row is
                    // deleted; with no match the table is left as it is.
                    var delRow = _crossSectPositionsDataTable.FirstOrDefault(x => x.mName == oldItem.Name);
                    if (delRow != null)
                        _crossSectPositionsDataTable.RemoveCCrossSectPositionsRow(delRow);
                    break;
            }
        }
        /// <summary>
        /// New and old items are filtered to TransBulkPositions, and First throws when the event
        /// carries none.
        /// </summary>
        private void TransBulkPositionsListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_transBulkPositionsDataTable == null)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newItem = e.NewItems.OfType<TransBulkPositions>().First();
                    var newRow = _transBulkPositionsDataTable.NewCTransBulkPositionsRow();
                    newRow.mShipID = ShipDataDs.CVesselShipDataAttrTable[0].mShipID;
                    // Null or empty name and position are stored as empty strings.
                    newRow.mName = string.IsNullOrEmpty(newItem.Name) ? string.Empty : newItem.Name;
                    newRow.mPos = string.IsNullOrEmpty(newItem.Pos) ? string.Empty : newItem.Pos;
                    // An empty script ID text gets a unique ID built with the "TrvBlkh" prefix;
                    // otherwise the item's own ID is kept.
                    newRow.mScriptID = string.IsNullOrEmpty(newItem.ScriptId.ToString()) ?
                        _transBulkPositionsDataTable.GetUniqueScriptID("TrvBlkh") : newItem.ScriptId.ToString();

                    // If a row with the same position already exists, the handler returns without
                    // adding, so the list item has no row of its own. Single quotes are doubled to
                    // stay inside the filter's string literal, e.g. 5'A becomes 5''A.
                    if (_transBulkPositionsDataTable.Select("mPos ='" + newRow.mPos?.Replace("'", "''") + "'").Length != 0) return;

                    _transBulkPositionsDataTable.AddCTransBulkPositionsRow(newRow);
                    using (this.GetJournalService().Suspend())
                    {

                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var oldItem = e.OldItems.OfType<TransBulkPositions>().First();
                    var delRow =
                        _transBulkPositionsDataTable.FirstOrDefault(x =>x.mName == oldItem.Name);
                    if (delRow != null)
                         _transBulkPositionsDataTable.RemoveCTransBulkPositionsRow(delRow);
                    break;
            }
        }
        #endregion

        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached; the two collection view setters call
        /// it with their property names.
        /// </summary>
        private void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        #endregion
    }
}
