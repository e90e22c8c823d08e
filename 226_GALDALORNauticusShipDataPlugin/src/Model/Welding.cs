/*
 * Represents one welding definition backed by a CWeldings row of the ship data, keeping a cached
 * copy of each column in a field for the front end. The parameterless constructor creates and adds
 * a new row with the next free id and a default name. The other constructor wraps an existing row.
 * Both then run Init, which loads the fields and fills defaults for null columns. Each property
 * setter updates its field through SetValue and writes the row when the column is null or differs,
 * and the mId setter refuses an id already held by another live row.
 */
using System.Linq;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Commands;
    using GALDALOR.Nauticus.Hull.CsisModel;

    public class Welding : CompositeConcept
    {
        /// <summary>
        /// Enums for structural type and welding type
        /// </summary>
        public enum EStructuralType
        {
            plate = 0,
            stiffener = 1
        }

        public enum EWeldingType
        {
            [Description("Double continuous")]
            DoubleContWeld = 0,
        }
        
        #region PrivateProperty
        /// <summary>
        /// Backing row; every setter writes through it, so it must be set once a constructor has
        /// run.
        /// </summary>
        private ShipDataDS.CWeldingsRow _weldingsRow;
        private string _name;
        private int _panelName;
        private int _structuralType;
        private int _weldingType;
        private double _reHofDeposit;
        private double _t_gap;
        private double _f;
        private double _lw;
        private double _s_ctr;
        private double _l_weld;
        private int _mId;
        #endregion

        /// <summary>
        /// Constructor for creating a new welding from UI commands
        /// </summary>
        public Welding()
        {
            // Needs a current workspace that is a PluginWorkspace with a ShipData child. The new
            // row is added to that ship data's CWeldings table straight away.
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                PluginWorkspace currentPluginWorkspace = (PluginWorkspace)workspaceService.CurrentWorkspace;
                ShipData shipData =
                    currentPluginWorkspace.Children.OfType<ShipData>().FirstOrDefault();
                if (_weldingsRow== null)
                {
                    _weldingsRow = shipData.CsisShipData.DataSet.CWeldings.NewCWeldingsRow();
                    // The id is 0 for an empty table and NextFreeId otherwise, and the name is
                    // built from it: id 3 gives Welding3.
                    _weldingsRow.mId = shipData.CsisShipData.DataSet.CWeldings.Count == 0
                        ? 0 : shipData.CsisShipData.DataSet.CWeldings.NextFreeId();
                    _weldingsRow.mName = "Welding" + _weldingsRow.mId.ToString();
                    shipData.CsisShipData.DataSet.CWeldings.AddCWeldingsRow(_weldingsRow);
                }
            }
            else
            {
                // Thrown when no workspace service is registered.
                throw new Exception("Fail to get ShipData");
            } 

            this.Init();
        }

        ///<summary>
        /// Constructor for getting a welding from CSIS 
        ///</summary>
        public Welding(ShipDataDS.CWeldingsRow row)
        {
            _weldingsRow = row;
            this.Init();
        }

        private void Init()
        {
            this.ScriptableName = "Welding" +this._weldingsRow.mId.ToString();

            _mId = _weldingsRow.mId;
            _name = _weldingsRow.mName;
            // Null columns fall back to defaults: 0 for the panel and type fields, 355 for
            // ReHofDeposit and 2 for T_gap. The defaults live only in the fields; the row keeps
            // its nulls until a setter writes the column.
            _panelName = _weldingsRow.IsmPanelNameNull() ? 0 : _weldingsRow.mPanelName;
            _structuralType = _weldingsRow.IsmStructuralTypeNull() ? 0 : _weldingsRow.mStructuralType;
            _weldingType = _weldingsRow.IsmWeldingTypeNull() ? 0 : _weldingsRow.mWeldingType;
            _reHofDeposit = _weldingsRow.IsmReHofDepositNull() ? 355 : _weldingsRow.mReHofDeposit;
            _t_gap = _weldingsRow.IsmT_gapNull() ? 2 : _weldingsRow.mT_gap;
            _f = _weldingsRow.IsmFNull() ? 0 : _weldingsRow.mF;
            _lw = _weldingsRow.IsmLwNull() ? 0 : _weldingsRow.mLw;
            _s_ctr = _weldingsRow.IsmS_ctrNull() ? 0 : _weldingsRow.mS_ctr;
            _l_weld = _weldingsRow.IsmL_weldNull() ? 0 : _weldingsRow.mL_weld;
        }

        #region Properties for front-end
        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Name, PanelName, StructuralType and WeldingType write the row whenever its
                // column is null or differs, whatever SetValue returns.
                this.SetValue(ref _name, value, "Name");
                if (_weldingsRow.IsmNameNull() || _weldingsRow.mName != value)
                {
                    _weldingsRow.mName = value;
                }
            }
        }

        /// <summary>
        /// Ccustomized display name
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Same text as ToString, for example "3 Welding3".
                return ToString();
            }
        }


        public int PanelName
        {
            get
            {
                return this._panelName;
            }
            set
            {
                this.SetValue(ref _panelName, value, "PanelName");

                if (_weldingsRow.IsmPanelNameNull() || _weldingsRow.mPanelName != value)
                {
                    _weldingsRow.mPanelName = value;
                }
            }
        }

        /// <summary>
        /// Structural type property: plate or stiffener
        /// </summary>
        public int StructuralType
        {
            get
            {
                return _structuralType;
            }
            set
            {
                this.SetValue(ref _structuralType, value, "StructuralType");

                if (_weldingsRow.IsmStructuralTypeNull() || _weldingsRow.mStructuralType != value)
                {
                    _weldingsRow.mStructuralType = value;
                }
            }
        }

        /// <summary>
        /// Welding type property: Double Continuous Weld only now
        /// </summary>
        public int WeldingType
        {
            get
            {
                return _weldingType;
            }
            set
            {
                this.SetValue(ref _weldingType, value, "WeldingType");

                if (_weldingsRow.IsmWeldingTypeNull() || _weldingsRow.mWeldingType != value)
                {
                    _weldingsRow.mWeldingType = value;
                }
            }
        }

        /// <summary>
        /// Deposit Material Yield Strength
        /// </summary>
        public double ReHofDeposit
        {
            get
            {
                return _reHofDeposit;
            }
            set
            {
                // Unlike the int setters, this one writes the row only when SetValue returns true.
                // If SetValue returns false, the column is left as it is, even when it is still
                // null.
                if (this.SetValue(ref _reHofDeposit, value, "ReHofDeposit"))
                {
                    if (_weldingsRow.IsmReHofDepositNull() || _weldingsRow.mReHofDeposit != value)
                    {
                        _weldingsRow.mReHofDeposit = value;
                    }
                }
            }
        }

        /// <summary>
        /// T_Gap: Theoretical throat thickness increment (mm)
        /// </summary>
        public double T_gap
        {
            get
            {
                return _t_gap;
            }
            set
            {
                if (this.SetValue(ref _t_gap, value, "T_gap"))
                {
                    if (_weldingsRow.IsmT_gapNull() || _weldingsRow.mT_gap != value)
                    {
                        _weldingsRow.mT_gap = value;
                    }
                }
            }
        }

        /// <summary>
        /// F: Factor for consideration of type of weld
        /// </summary>
        public double F
        {
            get
            {
                return _f;
            }
            set
            {
                if (this.SetValue(ref _f, value, "F"))
                {
                    if (_weldingsRow.IsmFNull() || _weldingsRow.mF != value)
                    {
                        _weldingsRow.mF = value;
                    }
                }
            }
        }

        /// <summary>
        /// Lw: Leg length of weld (mm)
        /// </summary>
        public double Lw
        {
            get
            {
                return _lw;
            }
            set
            {
                if (this.SetValue(ref _lw, value, "Lw"))
                {
                    if (_weldingsRow.IsmLwNull() || _weldingsRow.mLw != value)
                    {
                        _weldingsRow.mLw = value;
                    }
                }
            }
        }

        /// <summary>
        /// S_ctr: Length between two consecutive welds (mm)
        /// </summary>
        public double S_ctr
        {
            get
            {
                return _s_ctr;
            }
            set
            {
                if (this.SetValue(ref _s_ctr, value, "S_ctr"))
                {
                    if (_weldingsRow.IsmS_ctrNull() || _weldingsRow.mS_ctr != value)
                    {
                        _weldingsRow.mS_ctr = value;
                    }
                }
            }
        }

        /// <summary>
        /// L_weld: Length of weld (mm)
        /// </summary>
        public double L_weld
        {
            get
            {
                return _l_weld;
            }
            set
            {
                if (this.SetValue(ref _l_weld, value, "L_weld"))
                {
                    if (_weldingsRow.IsmL_weldNull() || _weldingsRow.mL_weld != value)
                    {
                        _weldingsRow.mL_weld = value;
                    }
                }
            }
        }

        public int mId
        {
            get
            {
                return _mId;
            }
            set
            {
                // Ids are unique among live rows. Changing to an id that another non-deleted row
                // holds is logged and ignored, which leaves both the row and the field unchanged.
                // For example, with rows 0 and 1, setting this row from 0 to 1 is refused.
                if (_weldingsRow.mId != value)
                {
                    // Deleted rows are skipped before mId is read, because a deleted row's current
                    // values can't be accessed.
                    if (_weldingsRow.Table.Rows.OfType<ShipDataDS.CWeldingsRow>().Any(r => r.RowState != DataRowState.Deleted && r.mId == value))
                    {
                        LogService.Error("Can't set welding ID to '" + value +
                                         "' since this number is already used.");
                        return;
                    }
                    else
                    {
                        _weldingsRow.mId = value;
                    }

                }
                // Also runs when the row already had this id, keeping the field and its
                // notification in step with the row.
                this.SetValue(ref _mId, value, "mId");
            }
        }
        #endregion


        internal void OnRemove()
        {
            if(_weldingsRow != null)
            {
                // Delete removes a row still in Added state from the table outright and marks any
                // other row as Deleted.
                _weldingsRow.Delete();
            }
        }

        public ShipDataDS.CWeldingsRow dataRow
        {
            get
            {
                return _weldingsRow;
            }
            set
            {
                // Swapping the row doesn't rerun Init, so the cached fields and ScriptableName
                // keep the previous row's values until each setter is used.
                _weldingsRow = value;
            }
        }

        public override string ToString()
        {
            // mId first, then Name, separated by one space.
            return this.mId.ToString() + " " + this.Name;
        }
    }
}
