/*
 * Holds one set of welding check values as plain properties with change notification, and
 * WeldingResults keeps a list of them. Unlike Welding, no table row stands behind it: every value
 * lives only in its fields. Each setter just passes through SetValue, and this class computes none
 * of the values itself.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class WeldingResult : CompositeConcept
    {
        #region PrivateProperty
        /// <summary>
        /// Fields change only through SetValue in the setters below or by direct assignment in the
        /// constructor.
        /// </summary>
        private int _mid;
        private string _memberToLink;
        private double _thicknessOfAbuttingMember;
        private double _reHofDeposit;
        private double _t_gap;
        private double _f;
        private double _lw;
        private double _s_ctr;
        private double _l_weld;
        private int _weldingType;
        private double _tLeg70;
        private double _tLegEnds;
        #endregion
        public WeldingResult()
        {
            // Every new instance starts with the same scriptable name, WeldingResult1, and mId 1,
            // whatever results already exist.
            this.ScriptableName = "WeldingResult1";

            this._mid = 1;
            // MemberToLink starts as a single space rather than empty. WeldingType, TLeg70 and
            // TLegEnds aren't set here and keep their default of 0.
            this._memberToLink = " ";
            this._thicknessOfAbuttingMember = 0.0;
            this._reHofDeposit = 0.0;
            this._t_gap = 0.0;
            this._f = 0.0;
            this._lw = 0.0;
            this._s_ctr = 0.0;
            this._l_weld = 0.0;

        }


        #region props

        public int mId
        {
            get
            {
                return _mid;
            }
            set
            {
                this.SetValue(ref _mid, value, "mId");
            }
        }
        public string MemberToLink
        {
            get
            {
                return _memberToLink;
            }
            set
            {
                this.SetValue(ref _memberToLink, value, "MemberToLink");
            }
        }
        public double ThicknessOfAbuttingMember
        {
            get
            {
                return _thicknessOfAbuttingMember;
            }
            set
            {
                this.SetValue(ref _thicknessOfAbuttingMember, value, "ThicknessOfAbuttingMember");
            }
        }
        public double ReHofDeposit
        {
            get
            {
                return _reHofDeposit;
            }
            set
            {
                this.SetValue(ref _reHofDeposit, value, "ReHofDeposit");
            }
        }
        public double T_gap
        {
            get
            {
                return _t_gap;
            }
            set
            {
                this.SetValue(ref _t_gap, value, "T_gap");
            }
        }
        public double F
        {
            get
            {
                return _f;
            }
            set
            {
                this.SetValue(ref _f, value, "F");
            }
        }
        public double Lw
        {
            get
            {
                return _lw;
            }
            set
            {
                this.SetValue(ref _lw, value, "Lw");
            }
        }
        public double S_ctr
        {
            get
            {
                return _s_ctr;
            }
            set
            {
                this.SetValue(ref _s_ctr, value, "S_ctr");
            }
        }
        public double L_weld
        {
            get
            {
                return _l_weld;
            }
            set
            {
                this.SetValue(ref _l_weld, value, "L_weld");
            }
        }
        public int WeldingType
        {
            get
            {
                return _weldingType;
            }
            set
            {
                this.SetValue(ref _weldingType, value, "WeldingType");
            }
        }
        /// <summary>
        /// Like every other property here, these two are only stored. Nothing in this class derives
        /// TLeg70 or TLegEnds from the input values.
        /// </summary>
        public double TLeg70
        {
            get
            {
                return _tLeg70;
            }
            set
            {
                this.SetValue(ref _tLeg70, value, "TLeg70");
            }
        }
        public double TLegEnds
        {
            get
            {
                return _tLegEnds;
            }
            set
            {
                this.SetValue(ref _tLegEnds, value, "TLegEnds");
            }
        }
        #endregion  props
    }
}
