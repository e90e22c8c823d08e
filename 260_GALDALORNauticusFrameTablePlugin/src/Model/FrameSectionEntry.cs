/*
 * Keeps a frame-table row in step with its backing CFrameSection data row. Setters for ship id,
 * frame number and spacing write into that row when one is attached, then raise change
 * notification; the Index setter writes into it unconditionally. A frame-number change asks the
 * parent FrameTable to remap indices, and a spacing change reports a table update. RecalculateAll
 * turns the parent table's position lookups into formatted strings for display.
 * FrameSectionEntryBase is the plain, non-notifying storage that the entry overrides.
 */
using System;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using static GALDALOR.Nauticus.Hull.CsisModel.FrameTableDS;


namespace GALDALOR.Nauticus.FrameTable.Plugin.Model
{
    public class FrameSectionEntry : FrameSectionEntryBase
    {
        #region Private Fields
        /// <summary>
        /// Backing field for Index; kept separate from the row's mIndex, which the setter compares
        /// on its own.
        /// </summary>
        private int index;
        private double frameSpacing;
        private string frameNo;
        private string shipId;
        private CFrameSection cFrameSection;
        #endregion

        #region Public Properties

        public CFrameSection CFrameSection => cFrameSection;

        public int ID { get; set; }

        public override string Name { get; set; }

        public string ShipId
        {
            get { return shipId; }
            set
            {
                // The row is written even when the value is unchanged; only the notification
                // depends on SetValue.
                if (cFrameSection != null)
                    cFrameSection.mShipID = value;
                SetValue(ref shipId, value, nameof(ShipId), PropertyChangedFlags.None);
            }
        }

        public override string FrameNo
        {
            get { return frameNo; }
            set
            {
                try
                {
                    // A null frame number is stored as "0".
                    if (value == null)
                        value = "0";
                    if (value != "Stern")
                    {
                        // Accepts any value with at least one non-letter character, so "12" or
                        // "12A" pass. An all-letter value, and also an empty string (Any is
                        // false), shows the error box and leaves the field unchanged.
                        if (value.Any(x => !char.IsLetter(x)))
                        {
                            if (cFrameSection != null)
                                cFrameSection.mFrameNo = value;
                            // RemapIndices runs only when SetValue returns true, so re-entering
                            // the same number does not reorder the table.
                            if (SetValue(ref frameNo, value, nameof(FrameNo), PropertyChangedFlags.None))
                            {
                                (GetParent() as FrameTable)?.RemapIndices();
                            }
                        }
                        else
                        {
                            MessageBox.Show("The value: " + value + " is invalid. Please fill in a valid FrameNo.",
                                "Invalid input", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        // This branch writes to the row without a null check, so a row must be
                        // attached before "Stern" is assigned.
                        cFrameSection.mFrameNo = value;
                        if (SetValue(ref frameNo, value, nameof(FrameNo), PropertyChangedFlags.None))
                        {
                            (GetParent() as FrameTable)?.RemapIndices();
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any exception from the branches above is printed to the console and not
                    // rethrown.
                    Console.WriteLine(exception.Message);
                }

                // Raised on every set, including rejected or unchanged values, so bindings to
                // IsStern re-read FrameNo.
                RaisePropertyChanged(nameof(IsStern));
            }
        }

        public override double FrameSpacing
        {
            get { return frameSpacing; }
            set
            {
                if (cFrameSection != null)
                    cFrameSection.mFrameSpacing = value;
                if (SetValue(ref frameSpacing, value, nameof(FrameSpacing), PropertyChangedFlags.None))
                {
                    (GetParent() as FrameTable)?.OnFrameTableUpdated();
                }
            }
        }

        public override int Index
        {
            get { return index; }
            set
            {
                // Row and field are compared separately, so a row whose mIndex drifted is brought
                // back in line even when the field already matches. The row must be attached
                // first.
                if (cFrameSection.mIndex != value)
                {
                    cFrameSection.mIndex = value;
                }

                if (index != value)
                {
                    index = value;
                    RaisePropertyChanged(nameof(Index));
                }
            }
        }

        public  bool IsStern
        {
            get { return FrameNo == "Stern"; }
        }


        /// <summary>
        /// For adding a new FrameSectionEntry this function can be used to create a new CFrameSection and to reference this 
        /// CFrameSection to this FrameSectionEntry
        /// </summary>
        /// <param name="frameSection">A CFrameSection row</param>
        internal void SetNewCFrameSectionRow(CFrameSection frameSection)
        {
            // The row is attached first so the setters below write its own values back into it and
            // raise notifications. Index comes last because its setter needs the row.
            cFrameSection = frameSection;
            Name = frameSection.mName;
            ShipId = frameSection.mShipID;
            FrameNo = frameSection.mFrameNo;
            FrameSpacing = frameSection.mFrameSpacing;
            Index = frameSection.mIndex;
        }

        #endregion
        #region Abstract Methods

        /// <summary>
        /// Returns null.
        /// </summary>
        protected override string GetVariableName()
        {
            return null;
        }

        #endregion

        #region Other Fields from FrameTable tab
        private string _xp;

        /// <summary>
        /// Set only by RecalculateAll, like the other three strings below.
        /// </summary>
        public string Xp
        {
            get { return _xp; }
            internal set
            {
                if (value != _xp)
                {
                    _xp = value;
                    RaisePropertyChanged(nameof(Xp));
                }
            }
        }

        private string _xdL;

        public string XdL
        {
            get { return _xdL; }
            internal set
            {
                if (value != _xdL)
                {
                    _xdL = value;
                    RaisePropertyChanged(nameof(XdL));
                }
            }
        }

        private string _xll;

        public string Xll
        {
            get { return _xll; }
            internal set
            {
                if (value != _xll)
                {
                    _xll = value;
                    RaisePropertyChanged(nameof(Xll));
                }
            }
        }

        private string _xlldLll;

        public string XlldLll
        {
            get { return _xlldLll; }
            internal set
            {
                if (value != _xlldLll)
                {
                    _xlldLll = value;
                    RaisePropertyChanged(nameof(XlldLll));
                }
            }
        }

        public void RecalculateAll()
        {
            var frameTable = GetParent() as FrameTable;
            // Stern rows have no numeric position, so their computed strings keep whatever they
            // held before.
            if (frameTable == null || this.FrameNo == "Stern")
                return;

            double xp;
            string reason;
            // On a failed lookup the reason is discarded and the previous strings stay.
            if (!frameTable.GetPosOfFrameNo(this.FrameNo, out xp, out reason))
            {
                return;
            }
            // xp comes back in millimetres; 12345 becomes "12.345" metres.
            this.Xp = $"{xp / 1000:0.000}";
            // Uses the position in metres, e.g. 12.345, not the millimetre value.
            double xdL = FrameTable.GetXdlAtPos(xp / 1000);
            this.XdL = $"{xdL:0.0000}";
            // For example, 5000 mm becomes 5 and is shown as "5.000".
            double xll = FrameTable.GetXllInMillimeterAtPos(xp / 1000) / 1000; //calculated in mm, converted to m
            this.Xll = $"{xll:0.000}";
            // Takes xll in metres as computed above, not the rounded display string.
            double xlldLll = FrameTable.GetXlldLll(xll);
            this.XlldLll = $"{xlldLll:0.0000}";
        }

        #endregion

    }

    /// <summary>
    /// Supplies plain virtual storage with no change notification; FrameSectionEntry replaces it
    /// with row-backed, notifying versions.
    /// </summary>
    public class FrameSectionEntryBase : WorkspaceObject
    {
        #region Private Fields

        private int _index;
        private string _frameNo;
        private double _frameSpacing;
        private string _name;

        #endregion
        #region Virtual Properties

        public virtual int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public virtual string FrameNo
        {
            get { return _frameNo; }
            set { _frameNo = value; }
        }

        public virtual double FrameSpacing
        {
            get { return _frameSpacing; }
            set { _frameSpacing = value; }
        }

        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        #endregion
    }
}
