/*
 * Lets a dialog edit how a heavy unit load object rests on deck, either as a rectangular equipment
 * footprint around its centre of gravity or as a list of individual support points.
 * InitialiseDialog reads the load object's CPoint rows into the view model: row 0 holds the
 * equipment length, width and deck Z, and each later row is one support point. The
 * UseEquipmentSize and UseSupportPoints flags switch between the two modes. Equipment mode derives
 * one, two or four points from the size and CoG. UpdateLoadObject writes the edited values back
 * into the same rows, adding or removing rows to match. CopySupportsFromOldToNewLoadObject copies
 * the same row layout between two load objects.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using System.Windows;
using System.Collections.ObjectModel;
using System;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class HeavyUnitLoadSupportPointsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Centre of gravity of the load object, read from the footprint or set through
        /// SetCurrentCog; UpdateEquipmentPoints places the generated points symmetrically around
        /// it.
        /// </summary>
        private double _currentCogPosX;
        private double _currentCogPosY;
        private double _currentCogPosZ;

        /// <summary>
        /// Captured from the controller in InitialiseDialog; UpdateLoadObject links row 0 of the
        /// footprint to this condition.
        /// </summary>
        private CompAndLoadsDS.CLoadCondition _currentLoadCondition = null;
        private CompAndLoadsDS.CLoadObject? _originalFootPrint = null;
        /// <summary>
        /// Supplies the conversions between X positions and frame numbers; it must be set by
        /// InitialiseDialog before any point is built or saved.
        /// </summary>
        private EditCompartmentController _ctrl;

        public ObservableCollection<HeavyUnitLoadSupportPoint> SupportPointRows { get; set; }
        /// <summary>
        /// Only element 0 is ever read or written; it is created on demand with the CoG Z as its
        /// argument.
        /// </summary>
        public List<HeavyUnitLoadEquipmentSize> EquipmentSizeRow { get; set; }

        /// <summary>
        /// True means equipment-size mode and false means support-point mode; null leaves the mode
        /// undecided, and in that state both grids are visible.
        /// </summary>
        private bool? _useEquipmentSize = true;
        /// <summary>
        /// Holds the support point objects that were in the grid when equipment mode was last
        /// entered, so that switching back to support points restores them.
        /// </summary>
        private readonly List<HeavyUnitLoadSupportPoint> _supportPointBackup = [];

        public HeavyUnitLoadSupportPointsViewModel()
        {
            SupportPointRows = new ObservableCollection<HeavyUnitLoadSupportPoint>();
            EquipmentSizeRow = new List<HeavyUnitLoadEquipmentSize>();
        }

        /// <summary>
        /// The controller argument is cast to EditCompartmentController without a check, so it must
        /// be of that type; the method returns true in every path.
        /// </summary>
        public bool InitialiseDialog(object editCompartmentController, CompAndLoadsDS.CLoadObject originalFootPrint,
            string lcName, bool useSimplifiedEquipmentLoad)
        {
            _originalFootPrint = originalFootPrint;
            _ctrl = (EditCompartmentController)editCompartmentController;

            if (originalFootPrint != null)
            {
                // Each CoG component is copied only if the row has a value; a null field keeps
                // whatever SetCurrentCog or an earlier call stored.
                if (!originalFootPrint.IsmXcogNull()) { _currentCogPosX = originalFootPrint.mXcog; }
                if (!originalFootPrint.IsmYcogNull()) { _currentCogPosY = originalFootPrint.mYcog; }
                if (!originalFootPrint.IsmZcogNull()) { _currentCogPosZ = originalFootPrint.mZcog; }

                if (EquipmentSizeRow.Count < 1)
                {
                    EquipmentSizeRow.Add(new HeavyUnitLoadEquipmentSize(_currentCogPosZ));
                }

                var cPointRows = originalFootPrint.GetCPointRows();

                if (cPointRows.Length != 0)
                {
                    // The first CPoint row is the equipment footprint, so its X, Y and Z fields
                    // hold length, width and deck height, not a position.
                    var tableRow = cPointRows[0];
                    if (!tableRow.IsmXPosNull()) { EquipmentSizeRow[0].EqLength = tableRow.mXPos; }
                    if (!tableRow.IsmYPosNull()) { EquipmentSizeRow[0].EqWidth = tableRow.mYPos; }
                    if (!tableRow.IsmZPosNull()) { EquipmentSizeRow[0].EqDeckZ = tableRow.mZPos; }
                }

                if (cPointRows.Length > 1)
                {
                    // Rows from index 1 onwards are support points; PointIndex keeps the table
                    // index, so the first support point gets 1. The X position is also shown as a
                    // frame number taken from its millimetre value.
                    for (int k = 1; k < cPointRows.Length; k++)
                    {
                        var tableRow = cPointRows[k];
                        var supportPointItem = new HeavyUnitLoadSupportPoint();
                        supportPointItem.PointIndex = k;

                        if (!tableRow.IsmXPosNull())
                        {
                            supportPointItem.XPosInMillimeter = tableRow.mXPos;
                            supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                        }

                        if (!tableRow.IsmYPosNull()) { supportPointItem.YPos = tableRow.mYPos; }
                        if (!tableRow.IsmZPosNull()) { supportPointItem.ZPos = tableRow.mZPos; }

                        SupportPointRows.Add(supportPointItem);
                    }
                }
            }

            _currentLoadCondition = _ctrl.CurrentLoadCondition;
            // The field is set directly rather than through the UseEquipmentSize setter, so no
            // backup is taken here. UpdateEquipmentPoints then replaces the loaded support points
            // only when the mode is not support points.
            _useEquipmentSize = useSimplifiedEquipmentLoad;
            UpdateEquipmentPoints();

            // The four notifications are raised by hand because setting the field directly skipped
            // the notifications that the property setters raise.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.UseSupportPoints)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.UseEquipmentSize)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.ShowSupportPoints)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.ShowEquipmentSize)));

            return true;
        }

        /// <summary>
        /// Create Load Object from data in dialog
        /// </summary>
        /// <param name="dataSet"></param>
        public void UpdateLoadObject(CompAndLoadsDS dataSet)
        {
            // EquipmentSizeRow must hold an entry here; InitialiseDialog or UpdateEquipmentPoints
            // creates it.
            if (_originalFootPrint != null)
            {
                // The row array is a snapshot taken before any row is added below. New rows
                // therefore never appear in it, and the index checks further down compare only
                // against rows that already existed.
                var tableRows = _originalFootPrint.GetCPointRows();

                if (tableRows.Length != 0)
                {
                    var tableRow = tableRows[0];
                    tableRow.mXPos = EquipmentSizeRow[0].EqLength;
                    tableRow.mYPos = EquipmentSizeRow[0].EqWidth;
                    tableRow.mZPos = EquipmentSizeRow[0].EqDeckZ;
                    // Only the equipment row is linked to the load condition; support point rows
                    // are written without a link.
                    CreateLinkToLoadingCondition(_currentLoadCondition, tableRow, dataSet);
                }
                else
                {
                    var tableRow = dataSet.CPointTable.NewCPoint();

                    if (tableRow != null)
                    {
                        tableRow.C_OID = Guid.NewGuid().ToString();
                        tableRow.mName = "Equipment size";
                        tableRow.CLoadObject = _originalFootPrint;
                        tableRow.CLoadObject_Id = _originalFootPrint.CLoadObject_Id;
                        tableRow.mXPos = EquipmentSizeRow[0].EqLength;
                        tableRow.mYPos = EquipmentSizeRow[0].EqWidth;
                        tableRow.mZPos = EquipmentSizeRow[0].EqDeckZ;
                        dataSet.CPointTable.AddCPoint(tableRow);

                        CreateLinkToLoadingCondition(_currentLoadCondition, tableRow, dataSet);
                    }
                }

                // Support point i goes to table row i + 1, because row 0 is the equipment row.
                // Existing rows are overwritten, and rows past the end are created and named from
                // PointIndex.
                for (int i = 0; i < SupportPointRows.Count; i++)
                {
                    var row = SupportPointRows[i];

                    if ((i + 1) < tableRows.Length)
                    {
                        var tableRow = tableRows[i + 1];
                        // X is stored from the frame number text, not from XPosInMillimeter, so an
                        // edited frame number is what gets saved.
                        tableRow.mXPos = GetPosOfFrameNumber(row.XPosFrameNo);
                        tableRow.mYPos = row.YPos;
                        tableRow.mZPos = row.ZPos;
                    }
                    else
                    {
                        var tableRow = dataSet.CPointTable.NewCPoint();

                        if (tableRow != null)
                        {
                            tableRow.C_OID = Guid.NewGuid().ToString();
                            tableRow.mName = $"SupportPoint{row.PointIndex.ToString()}";
                            tableRow.CLoadObject = _originalFootPrint;
                            tableRow.CLoadObject_Id = _originalFootPrint.CLoadObject_Id;
                            tableRow.mXPos = GetPosOfFrameNumber(row.XPosFrameNo);
                            tableRow.mYPos = row.YPos;
                            tableRow.mZPos = row.ZPos;
                            dataSet.CPointTable.AddCPoint(tableRow);
                        }
                    }
                }

                // Surplus rows are removed from the end down to index Count + 1. For example, with
                // 5 table rows and 2 support points, j takes the values 4 and 3, so rows 1 and 2
                // stay. Rows already deleted or detached are skipped.
                if (SupportPointRows.Count < (tableRows.Length - 1))
                {
                    for (int j = (tableRows.Length - 1); j > SupportPointRows.Count; j--)
                    {
                        var tableRow = tableRows[j];
                        if (tableRow.RowState != System.Data.DataRowState.Deleted && tableRow.RowState != System.Data.DataRowState.Detached)
                        {
                            dataSet.CPointTable.RemoveCPoint(tableRow);
                        }
                    }
                }

                if (_useEquipmentSize.HasValue)
                {
                    // The footprint is renamed to reflect the mode. With 1 support point it
                    // becomes "1 Point", with 3 it becomes "3 Points", and in equipment mode it
                    // becomes "Equipment". When the mode is null the name is left unchanged.
                    _originalFootPrint.mName = _useEquipmentSize == true ? "Equipment" : $"{SupportPointRows.Count.ToString()} Point" + (SupportPointRows.Count > 1 ? "s" : "");
                }
            }
        }

        /// <summary>
        /// The text to be shown in the link cell
        /// </summary>
        /// <returns></returns>
        public string GetLinkCellText()
        {
            if (this._originalFootPrint != null)
            {
                return this._originalFootPrint.mName;
            }

            return "<none>";
        }


        /// <summary>
        /// Makes the new load object's CPoint rows mirror the old one's. Row 0 is reset to zero,
        /// filled from the old row 0 and linked to the given condition. Later rows are then updated
        /// or appended, and new rows beyond the old count are removed. The method returns without
        /// changes if either object is null.
        /// </summary>
        public static void CopySupportsFromOldToNewLoadObject(CompAndLoadsDS dataSet, CompAndLoadsDS.CLoadCondition? currentLoadCondition, CompAndLoadsDS.CLoadObject oldLoadObject, CompAndLoadsDS.CLoadObject newLoadObject)
        {
            if (oldLoadObject == null || newLoadObject == null) return;

            var newTableRows = newLoadObject.GetCPointRows();
            var oldTableRows = oldLoadObject.GetCPointRows();

            // If the new object has no equipment row, a new one is created. In either case the old
            // row's non-null coordinates overwrite the zeros.
            if (newTableRows.Length != 0)
            {
                var tableRow = newTableRows[0];
                tableRow.mXPos = 0;
                tableRow.mYPos = 0;
                tableRow.mZPos = 0;

                if (oldTableRows.Length != 0)
                {
                    var oldRow = oldTableRows[0];
                    if (!oldRow.IsmXPosNull()) { tableRow.mXPos = oldRow.mXPos; }
                    if (!oldRow.IsmYPosNull()) { tableRow.mYPos = oldRow.mYPos; }
                    if (!oldRow.IsmZPosNull()) { tableRow.mZPos = oldRow.mZPos; }
                }

                CreateLinkToLoadingCondition(currentLoadCondition, tableRow, dataSet);
            }
            else
            {
                var tableRow = dataSet.CPointTable.NewCPoint();

                if (tableRow != null)
                {
                    tableRow.C_OID = Guid.NewGuid().ToString();
                    tableRow.mName = "Equipment size";
                    tableRow.CLoadObject = newLoadObject;
                    tableRow.CLoadObject_Id = newLoadObject.CLoadObject_Id;
                    tableRow.mXPos = 0;
                    tableRow.mYPos = 0;
                    tableRow.mZPos = 0;

                    if (oldTableRows.Length != 0)
                    {
                        var oldRow = oldTableRows[0];
                        if (!oldRow.IsmXPosNull()) { tableRow.mXPos = oldRow.mXPos; }
                        if (!oldRow.IsmYPosNull()) { tableRow.mYPos = oldRow.mYPos; }
                        if (!oldRow.IsmZPosNull()) { tableRow.mZPos = oldRow.mZPos; }
                    }

                    dataSet.CPointTable.AddCPoint(tableRow);
                    CreateLinkToLoadingCondition(currentLoadCondition, tableRow, dataSet);
                }
            }

            // Old rows that are deleted or detached are skipped. The new row at the same index
            // then keeps its previous values. Null old fields also leave the matching new field as
            // it was.
            for (int i = 1; i < oldTableRows.Length; i++)
            {
                var oldRow = oldTableRows[i];
                if (oldRow.RowState != System.Data.DataRowState.Deleted && oldRow.RowState != System.Data.DataRowState.Detached)
                {

                    if (i < newTableRows.Length)
                    {
                        var newRow = newTableRows[i];

                        if (!oldRow.IsmXPosNull()) { newRow.mXPos = oldRow.mXPos; }
                        if (!oldRow.IsmYPosNull()) { newRow.mYPos = oldRow.mYPos; }
                        if (!oldRow.IsmZPosNull()) { newRow.mZPos = oldRow.mZPos; }
                    }
                    else
                    {
                        var newRow = dataSet.CPointTable.NewCPoint();

                        if (newRow != null)
                        {
                            newRow.C_OID = System.Guid.NewGuid().ToString();
                            newRow.mName = oldRow.mName;
                            newRow.CLoadObject = newLoadObject;
                            newRow.CLoadObject_Id = newLoadObject.CLoadObject_Id;
                            if (!oldRow.IsmXPosNull()) { newRow.mXPos = oldRow.mXPos; }
                            if (!oldRow.IsmYPosNull()) { newRow.mYPos = oldRow.mYPos; }
                            if (!oldRow.IsmZPosNull()) { newRow.mZPos = oldRow.mZPos; }
                            dataSet.CPointTable.AddCPoint(newRow);
                        }
                    }
                }
            }

            // newTableRows is the snapshot from before rows were appended, so only the rows the
            // new object already had beyond the old count are removed here, walking from the end.
            if (newTableRows.Length > oldTableRows.Length)
            {
                for (int j = (newTableRows.Length - 1); j >= oldTableRows.Length; j--)
                {
                    var newRow = newTableRows[j];
                    if (newRow.RowState != System.Data.DataRowState.Deleted && newRow.RowState != System.Data.DataRowState.Detached)
                    {
                        dataSet.CPointTable.RemoveCPoint(newRow);
                    }
                }
            }

            newLoadObject.mName = oldLoadObject.mName;
        }

        /// <summary>
        /// Use to copy heavy unit load points from the current footprint to another load object.
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="newLoadObject">target footprint whose heavy unit points are to be aligned</param>
        /// <param name="newLoadCondition"></param>
        public void AlignMultiEditLoadObjects(CompAndLoadsDS dataSet, CompAndLoadsDS.CLoadObject newLoadObject, CompAndLoadsDS.CLoadCondition? newLoadCondition = null)
        {
            // Copies from this dialog's footprint. The optional condition overrides the captured
            // one, and nothing is copied when the footprint, target or condition is missing, or
            // when the target is the footprint itself (same id).
            CompAndLoadsDS.CLoadCondition? loadCondition = _currentLoadCondition;
            CompAndLoadsDS.CLoadObject? oldLoadObject = _originalFootPrint;

            if (newLoadCondition != null) { loadCondition = newLoadCondition; }
            if (oldLoadObject == null || newLoadObject == null || loadCondition == null || oldLoadObject.CLoadObject_Id == newLoadObject.CLoadObject_Id)
                return;

            CopySupportsFromOldToNewLoadObject(dataSet, loadCondition, oldLoadObject, newLoadObject);
        }

        private double GetPosOfFrameNumber(string frameNo)
        {
            // An empty or null frame number maps to 0. Otherwise a "#" prefix is added when
            // missing before the controller converts it; for example "45" becomes "#45".
            if (string.IsNullOrEmpty(frameNo))
            {
                return 0;
            }
            else
            {
                if (!frameNo.Contains("#")) { frameNo = "#" + frameNo; }
                return _ctrl.PosOfFrameNo(frameNo);
            }
        }

        private static void CreateLinkToLoadingCondition(CompAndLoadsDS.CLoadCondition? currentLoadCondition, CompAndLoadsDS.CPoint pointInTable, CompAndLoadsDS dataSet)
        {
            // Reuses the first existing point-load row and points it at the condition, or creates
            // one link row when none exists. A null condition is stored with condition id 0.
            var pointLoadRows = pointInTable.GetCPointLoadRows();
            if (pointLoadRows is null)
                return;

            int loadConditionID = 0;
            if (currentLoadCondition is not null)
            {
                loadConditionID = currentLoadCondition.CLoadCondition_Id;
            }

            if (pointLoadRows.Length != 0)
            {
                var linkRow = pointLoadRows[0];
                if (linkRow != null)
                {
                    linkRow.CLoadCondition_Id = loadConditionID;
                    linkRow.CLoadCondition = currentLoadCondition;
                }
            }
            else
            {
                var linkRow = dataSet.CPointLoadTable.NewCPointLoad();
                linkRow.CLoadCondition_Id = loadConditionID;
                linkRow.CLoadCondition = currentLoadCondition;
                linkRow.CPoint = pointInTable;
                linkRow.C_OID = System.Guid.NewGuid().ToString();
                linkRow.mName = "Link between LC and LoadObject";
                dataSet.CPointLoadTable.AddCPointLoad(linkRow);
            }
        }

        #region P R O P E R T I E S
        public bool? UseSupportPoints
        {
            get
            {
                // The inverse of UseEquipmentSize, except that null stays null.
                return _useEquipmentSize.HasValue ? !_useEquipmentSize.GetValueOrDefault() : null;
            }
            set
            {
                // A non-null value is passed on as its negation to UseEquipmentSize, which does
                // the mode switch. Null changes nothing but still raises a notification.
                if (value.HasValue)
                {
                    this.UseEquipmentSize = !value;
                }

                this.OnPropertyChanged();
            }
        }

        public bool? UseEquipmentSize
        {
            get
            {
                return _useEquipmentSize;
            }
            set
            {
                // Switching to true saves the current support points and builds the equipment
                // points. Switching to false restores the saved points. Setting null only stores
                // the value.
                if (value != _useEquipmentSize)
                {
                    _useEquipmentSize = value;

                    if (value == true)
                    {
                        this.CreateEquipmentPoints();
                    }
                    else if (value == false)
                    {
                        this.CopyFromBackup();
                    }

                    this.OnPropertyChanged();
                    // This is needed to change the visibility of the grids
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.ShowSupportPoints)));
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.ShowEquipmentSize)));
                }
            }
        }

        /// <summary>
        /// Visible for false and for null; hidden only in equipment mode.
        /// </summary>
        public Visibility ShowSupportPoints => !_useEquipmentSize.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;

        /// <summary>
        /// Hidden only when the mode is false, so for null both grids are visible.
        /// </summary>
        public Visibility ShowEquipmentSize => _useEquipmentSize == false ? Visibility.Hidden : Visibility.Visible;
        #endregion

        /// <summary>
        /// Only stores the CoG; the points change only when UpdateEquipmentPoints runs next.
        /// </summary>
        public void SetCurrentCog(double xPos, double yPos, double zPos)
        {
            this._currentCogPosX = xPos;
            this._currentCogPosY = yPos;
            this._currentCogPosZ = zPos;
        }

        #region CreateEquipmentPoints - [SESAMINANIMATION-19166]
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CopyToBackup()
        {
            _supportPointBackup.Clear();
            foreach (var supportPoint in SupportPointRows)
            {
                // The backup holds references to the same point objects, not copies. This works
                // because UpdateEquipmentPoints clears the collection and adds new objects rather
                // than editing the old ones.
                _supportPointBackup.Add(supportPoint);
            }
        }

        private void CopyFromBackup()
        {
            // With an empty backup (for example, when the dialog opened in equipment mode), a lone
            // point is replaced by one zeroed point. Otherwise the equipment-derived points are
            // left in place.
            if (_supportPointBackup.Count > 0)
            {
                SupportPointRows.Clear();
                foreach (var supportPoint in _supportPointBackup)
                {
                    SupportPointRows.Add(supportPoint);
                }

                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SupportPointRows)));
            }
            else if (this.SupportPointRows.Count == 1)
            {
                this.SupportPointRows.Clear();
                this.SupportPointRows.Add(new HeavyUnitLoadSupportPoint() { XPosFrameNo = "0", YPos = 0, ZPos = 0 });
            }
        }

        private void CreateEquipmentPoints()
        {
            CopyToBackup();
            UpdateEquipmentPoints();
        }

        /// <summary>
        /// Update the support point positions from the equipment size and the footprint CoG when equipment size is used.
        /// </summary>
        internal void UpdateEquipmentPoints()
        {
            // Does nothing in support-point mode; for true and for null the points are rebuilt.
            if (UseSupportPoints == true)
            {
                return;
            }

            if (EquipmentSizeRow.Count < 1)
            {
                EquipmentSizeRow.Add(new HeavyUnitLoadEquipmentSize(_currentCogPosZ));
            }

            double xPosOffSet = 0;
            double yPosOffSet = 0;
            double deckZPos = 0;

            // Zero or negative sizes give a zero offset, and a zero or negative deck Z gives 0.
            if (EquipmentSizeRow[0].EqLength > 0)
            {
                xPosOffSet = EquipmentSizeRow[0].EqLength / 2;
            }

            if (EquipmentSizeRow[0].EqWidth > 0)
            {
                yPosOffSet = EquipmentSizeRow[0].EqWidth / 2;
            }

            if (EquipmentSizeRow[0].EqDeckZ > 0)
            {
                deckZPos = EquipmentSizeRow[0].EqDeckZ;
            }

            this.SupportPointRows.Clear();

            // A zero offset on both axes gives one point at the CoG, and a zero offset on one axis
            // gives two points along the other. For example, with CoG (10000, 0), length 4000,
            // width 2000 and deck Z 5000, the offsets are 2000 and 1000. The four points are then
            // at X 8000/12000 and Y −1000/1000, all with Z 5000.
            if (xPosOffSet <= 0 && yPosOffSet <= 0) // COG
            {
                var supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 0, XPosInMillimeter = _currentCogPosX, YPos = _currentCogPosY, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);
            }
            else if (xPosOffSet <= 0)
            {
                var supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 0, XPosInMillimeter = _currentCogPosX, YPos = _currentCogPosY - yPosOffSet, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);

                supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 1, XPosInMillimeter = _currentCogPosX, YPos = _currentCogPosY + yPosOffSet, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);
            }
            else if (yPosOffSet <= 0)
            {
                var supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 0, XPosInMillimeter = _currentCogPosX - xPosOffSet, YPos = _currentCogPosY, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);

                supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 1, XPosInMillimeter = _currentCogPosX + xPosOffSet, YPos = _currentCogPosY, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);
            }
            else
            {
                // [0] [2]
                // [1] [3]
                var supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 0, XPosInMillimeter = _currentCogPosX - xPosOffSet, YPos = _currentCogPosY - yPosOffSet, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);

                supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 1, XPosInMillimeter = _currentCogPosX - xPosOffSet, YPos = _currentCogPosY + yPosOffSet, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);

                supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 2, XPosInMillimeter = _currentCogPosX + xPosOffSet, YPos = _currentCogPosY - yPosOffSet, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);

                supportPointItem = new HeavyUnitLoadSupportPoint { PointIndex = 3, XPosInMillimeter = _currentCogPosX + xPosOffSet, YPos = _currentCogPosY + yPosOffSet, ZPos = deckZPos };
                supportPointItem.XPosFrameNo = _ctrl.FrameNoOfPos(supportPointItem.XPosInMillimeter);
                SupportPointRows.Add(supportPointItem);
            }

            // A notification is raised for the whole collection as well, in addition to the
            // collection's own change events.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SupportPointRows)));
        }
        #endregion
    }
}
