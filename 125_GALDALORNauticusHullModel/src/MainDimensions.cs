/*
 * Gives typed access to a ship's principal dimensions, which are stored in the
 * CVesselPrincipleDataAttr row of the ship's CSIS data. Each getter reads its column once, caches
 * the result in a nullable field, and returns it on every later read. A column marked null reads
 * as 0. Each setter writes both the cache and the row, so the model and the stored data stay in
 * step. Displacement and DisplacementHSLC are not stored: they are computed from the other
 * properties on each read. Changes made directly to the row after a property has been read are not
 * seen by that property.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("MainDimensions", "object", false, "The Main Dimensions of the ship")]
    public class MainDimensions : ObservableBase
    {
        /// <summary>
        /// Source of every stored value. It must have CsisShip.ShipData loaded before any property
        /// is read, because the constructor does not check it and each getter dereferences it.
        /// </summary>
        private readonly Ship _ship;

        #region fields

        /// <summary>
        /// Null means "not read yet". After the first get or set, a field holds a value and its row
        /// column is never read again.
        /// </summary>
        private double? _lbp;
        private double? _l;
        private double? _lll;
        private double? _b;
        private double? _bwl;
        private double? _bwl2;
        private double? _buw;
        private double? _lcg;
        private double? _d;
        private double? _dll;
        private double? _t;
        private double? _cb;
        private double? _cbHSLC;
        private double? _cwp;
        private double? _fwdEndFreeboardLength;

        #endregion

        /// <summary>
        /// Only stores the reference; no data is read until a property is first accessed.
        /// </summary>
        public MainDimensions(Ship ship)
        {
            _ship = ship;
        }

        #region property accessors

        [RuleInterfaceVisible("Lbp", "double", false, "The length between perpendiculars")]
        public double Lbp
        {
            get
            {
                if (_lbp == null)
                {
                    // A null Lpp column is cached as 0, so callers cannot tell a missing length
                    // from a stored zero, and the 0 stays cached.
                    _lbp = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmLppNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLpp;
                }
                return (double)_lbp;
            }
            set
            {
                // The order is cache, then row, then frame table, so the three values agree once
                // the setter returns.
                _lbp = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLpp = value;
			    // ShipLbp is set through the type name rather than an instance, so the last Lbp
			    // assigned on any MainDimensions is the value the frame table sees.
			    GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.ShipLbp = value;
			}
        }

        [RuleInterfaceVisible("L", "double", false, "The rule length")]
        public double L
        {
            get
            {
                if (_l == null)
                {
                    // Same read-once pattern as Lbp, over the mLrule column.
                    _l = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmLruleNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLrule;
                }
                return (double)_l;
            }
            set
            {
                _l = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLrule = value;
            }
        }

        [RuleInterfaceVisible("Lll", "double", false, "The length of ... ")]
        public double Lll
        {
            get
            {

                if (_lll == null)
                {

                    // Uses the mLll column, which is also the basis of the freeboard-related
                    // values below.
                    _lll = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmLllNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLll;
                }
                return (double)_lll;
            }
            set
            {
                _lll = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLll = value;
            }
        }

        [RuleInterfaceVisible("B", "double", false, "The Breadth of the ship, moulded ")]
        public double B
        {
            get
            {
                if (_b == null)
                {
                    // Moulded breadth, used by Displacement; a missing value makes Displacement 0.
                    _b = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmBNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mB;
                }
                return (double)_b;
            }
            set
            {
                _b = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mB = value;
            }
        }

        [RuleInterfaceVisible("Bwl", "double", false, "The WL breadth of monohull, moulded ")]
        public double Bwl
        {
            get
            {
                if (_bwl == null)
                {
                    // Used instead of B by DisplacementHSLC.
                    _bwl = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmBwlNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mBwl;
                }
                return (double)_bwl;
            }
            set
            {
                _bwl = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mBwl = value;
            }
        }

        [RuleInterfaceVisible("Bwl2", "double", false, "The WL breadth of multihull, moulded ")]
        public double Bwl2
        {
            get
            {
                if (_bwl2 == null)
                {
                    _bwl2 = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmBwl2Null() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mBwl2;
                }
                return (double)_bwl2;
            }
            set
            {
                _bwl2 = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mBwl2 = value;
            }
        }

        [RuleInterfaceVisible("BUW", "double", false, "maximum moulded breadth of the submerged hull with draught")]
        public double BUW
        {
            get
            {
                if (_buw == null)
                {
                    _buw = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmBUWNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mBUW;
                }
                return (double)_buw;
            }
            set
            {
                _buw = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mBUW = value;
            }
        }

        [RuleInterfaceVisible("LCG", "double", false, "position of the centre of gravity of the naval vessel")]
        public double LCG
        {
            get
            {
                if (_lcg == null)
                {
                    _lcg = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmLCGNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLCG;
                }
                return (double)_lcg;
            }
            set
            {
                _lcg = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLCG = value;
            }
        }
        [RuleInterfaceVisible("D", "double", false, "The Depth of the ship, moulded ")]
        public double D
        {
            get
            {
                if (_d == null)
                {
                    _d = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmDNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mD;
                }
                return (double)_d;
            }
            set
            {
                _d = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mD = value;
            }
        }

        [RuleInterfaceVisible("Dll", "double", false, "The Depth of the ship, moulded ")]
        public double Dll
        {
            get
            {
                if (_dll == null)
                {
                    // Reads its own mDll column, separate from mD, even though the description
                    // text is the same as D's.
                    _dll = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmDllNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mDll;
                }
                return (double)_dll;
            }
            set
            {
                _dll = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mDll = value;
            }
        }

        [RuleInterfaceVisible("T", "double", false, "Draught moulded")]
        public double T
        {
            get
            {
                if (_t == null)
                {
                    // Draught feeds both displacement formulas, so a missing T gives 0 for both.
                    _t = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmTNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mT;
                }
                return (double)_t;
            }
            set
            {
                _t = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mT = value;
            }
        }

        [RuleInterfaceVisible("Cb", "double", false, "Block coefficient, Cb")]
        public double Cb
        {
            get
            {
                if (_cb == null)
                {
                    _cb = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmCbNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mCb;
                }
                return (double)_cb;
            }
            set
            {
                _cb = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mCb = value;
            }
        }

        [RuleInterfaceVisible("Displacement", "double", false, "Displacement")]
        public double Displacement
        {
            get
            {
                // Reads L, B, T and Cb through their getters, so each one is loaded on first use.
                // For example, L=100, B=20, T=8 and Cb=0.7 give 11200, and multiplying by 1.025
                // gives 11480.
                return L*B*T*Cb*1.025;
            }
            // Assignments are discarded. The value is always recomputed from the four inputs.
            set
            {

            }
        }

        /// <summary>
        /// The script-facing name is "CbHSLC", distinct from the ordinary block coefficient above.
        /// </summary>
        [RuleInterfaceVisible("CbHSLC", "double", false, "Block coefficient for HSLC, Cb")]
        public double CbHSLC
        {
            get
            {
                if (_cbHSLC == null)
                {
                    _cbHSLC = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmCbHSLCNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mCbHSLC;
                }
                return (double)_cbHSLC;
            }
            set
            {
                _cbHSLC = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mCbHSLC = value;
            }
        }

        /// <summary>
        /// The script-facing name is "DisplacementHSLC", distinct from the ordinary displacement above.
        /// </summary>
        [RuleInterfaceVisible("DisplacementHSLC", "double", false, "Displacement for HSLC")]
        public double DisplacementHSLC
        {
            get
            {
                // Swaps B for Bwl and Cb for CbHSLC. For example, L=30, Bwl=6, T=1.5 and
                // CbHSLC=0.5 give 135, and multiplying by 1.025 gives 138.375.
                return L * Bwl * T * CbHSLC * 1.025;
            }
            // Assignments are discarded, as with Displacement.
            set
            {

            }
        }

        [RuleInterfaceVisible("Cwp", "double", false, "Waterplane area coefficient, Cwp")]
        public double Cwp
        {
            get
            {
                if (_cwp == null)
                {
                    // Read-once and default-to-0 like the other stored dimensions.
                    _cwp = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmCwpNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mCwp;
                }
                return (double)_cwp;
            }
            set
            {
                _cwp = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mCwp = value;
            }
        }

        [RuleInterfaceVisible("FwdEndFreeboardLength", "double", false, "Distance from AP to forward end of freeboard length")]
		public double FwdEndFreeboardLength
		{
			get
			{
				if (_fwdEndFreeboardLength == null)
				{
                    // The property name differs from its column: it is backed by mFwdXofLll and
                    // its null check IsmFwdXofLllNull.
                    _fwdEndFreeboardLength = _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmFwdXofLllNull() ? 0 : _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mFwdXofLll;
                }
				return (double)_fwdEndFreeboardLength;
			}
			set
			{
				_fwdEndFreeboardLength = value;
                _ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mFwdXofLll = value;
			}
		}

        #endregion
    }
}
