/*
 * Collects stiffeners that can share a prescriptive check and stores one result object per
 * stiffener for the Z and t_w requirements. CheckStiffenerAndAdd admits a stiffener when the group
 * is empty, or when it matches the first member's section, materials, plating, spacing and angle
 * and lies about one spacing from the farthest member. Each admitted stiffener gets its
 * StiffenerGroup set to this group. Callers store results through the Add methods and read them
 * back through the Get methods. AreZresultsOK and AreTwresultsOK compare result counts with the
 * member count.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    public class PrStiffenerGroup
    {
        #region Properties
        public List<PrStiffener> Stiffeners { get { return _stiffeners; } }

        #endregion

        #region Public methods

        public void AddZReqResult(PrStiffener stiffener, object resultObject)
        {
            // Dictionary.Add throws if this stiffener already has a Z result, so each stiffener
            // can be recorded only once.
            _ZReqList.Add(stiffener, resultObject);
        }

        public void AddtwReqResult(PrStiffener stiffener, object resultObject)
        {
            _twReqList.Add(stiffener, resultObject);
        }

        /// <summary>
        /// Returns null both when no result was stored and when a null object was stored, so
        /// callers cannot tell these apart.
        /// </summary>
        public object GetZreqObject(PrStiffener stiffener)
        {
            if (_ZReqList.ContainsKey(stiffener))
            {
                return _ZReqList[stiffener];
            }
            return null;
        }
        

        public object GettwreqObject(PrStiffener stiffener)
        {
            if (_twReqList.ContainsKey(stiffener))
            {
                return _twReqList[stiffener];
            }
            return null;
        }
        

        #endregion

        #region Private methods

        /// <summary>
        /// Null or non-matching stiffeners are rejected with false and the group is left unchanged.
        /// </summary>
        public bool CheckStiffenerAndAdd(PrStiffener stiffener)
        {
            if (stiffener == null) { return false; }

            // An empty group accepts any non-null stiffener without comparison, even a buckling
            // stiffener. If that first member is a buckling stiffener, every later comparison
            // fails, so the group keeps one member.
            if (Stiffeners.Count == 0)
            {
                this._stiffeners.Add(stiffener);
                stiffener.StiffenerGroup = this;
                return true;
            }

            // Compare it with the existing stiffeners
            if (CompareStiffenerPropertiesForStiffenerGrouping(Stiffeners[0], stiffener))
            {
                this._stiffeners.Add(stiffener);
                stiffener.StiffenerGroup = this;
                return true;
            }

            return false;
        }

        private bool CompareStiffenerPropertiesForStiffenerGrouping(PrStiffener stiffener1, PrStiffener stiffener2)
        {
            if (stiffener1 == null || stiffener2 == null) { return false; }

            if (stiffener1.IsBucklingStiffener || stiffener2.IsBucklingStiffener) { return false; }

            // The farthest curve distance starts from the first member's own value and then takes
            // the maximum over all members. Example: members at 0 and 800 with spacing 800 give a
            // maximum of 800. A candidate at 1600 gives |800 − 800| = 0 ≤ 80 and passes. A
            // candidate at 1700 gives 100 > 80 and fails. A candidate at 0 also passes, because
            // the outer Math.Abs accepts one spacing on either side.
            double lsMaxCurveDist = stiffener1.Stiffener.CurveDistance;
            if (_stiffeners.Count > 0)
            {
                foreach (PrStiffener stf in _stiffeners)
                    lsMaxCurveDist = Math.Max(lsMaxCurveDist, stf.Stiffener.CurveDistance);

                // Allow a tolerance of 0.1 x the stiffener spacing on the distance between the lss
                if (Math.Abs(Math.Abs(stiffener2.Stiffener.CurveDistance - lsMaxCurveDist) - stiffener1.Spacing) > (stiffener1.Spacing / 10d)) 
                {
                    return false;
                }
            }

            // 1) Profile Type
            // 2) Web height net
            // 3) Web thickness net
            // 4) Flange breadth net
            // 5) Flange thickness net
            // 6) Stiffener SigmaF
            // 7) Plating thickness net
            // 8) Plating bending efficiency
            // 9) Plating shear efficiency
            // 10) Plating SigmaF
            // 11) Spcaing
            // 12) Angle

            if (stiffener1.ProfileTypeName == stiffener2.ProfileTypeName &&
                Math.Abs(stiffener1.NetWebHeightInMilliMeter - stiffener2.NetWebHeightInMilliMeter) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.WebThicknessNet - stiffener2.WebThicknessNet) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.FlangeBreadthNet - stiffener2.FlangeBreadthNet) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.FlangeThicknessNet - stiffener2.FlangeThicknessNet) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.Stiffener.Material.SigmaF - stiffener2.Stiffener.Material.SigmaF) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.AttacedPlating.NetThickness - stiffener2.AttacedPlating.NetThickness) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.AttacedPlating.BendingEfficiency - stiffener2.AttacedPlating.BendingEfficiency) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.AttacedPlating.ShearEfficiency - stiffener2.AttacedPlating.ShearEfficiency) <= CrossSection.MConst.TOLERANCE &&
                Math.Abs(stiffener1.AttacedPlating.Plate.Material.SigmaF - stiffener2.AttacedPlating.Plate.Material.SigmaF) <= CrossSection.MConst.TOLERANCE &&

                Math.Abs(stiffener1.Spacing - stiffener2.Spacing) <= (stiffener1.Spacing / 10d) && // Allow a tolerance of 0.1 x the stiffener spacing on the spacing

                Math.Abs(stiffener1.AngleBetweenWebAndPlate - stiffener2.AngleBetweenWebAndPlate) <= 1d)
            {
                // Every criterion must hold. Section and material values match within
                // CrossSection.MConst.TOLERANCE. Spacing may differ by up to a tenth of the first
                // member's spacing. The web-to-plate angle may differ by up to 1.
                return true;
            }

            return false;
        }

        public bool AreZresultsOK()
        {
            // Compares counts only. True means there are as many Z results as members, not that
            // each member has its own result.
            return _ZReqList.Count == _stiffeners.Count;
        }

        public bool AreTwresultsOK()
        {
            return _twReqList.Count == _stiffeners.Count;
        }

        #endregion

        #region Members
        private List<PrStiffener> _stiffeners = new List<PrStiffener>();

        /// <summary>
        /// Group-wide values and flags set by callers; nothing in this class reads or writes them.
        /// </summary>
        public double Z_min_net_ForGroup { get; set; }
        public double t_w_min_net_ForGroup { get; set; }

        public bool ZisCalculated { get; set; }
        public bool twisCalculated { get; set; }

        /// <summary>
        /// Keyed by stiffener, so a stiffener that is not in _stiffeners can still hold a result
        /// and count toward the OK checks.
        /// </summary>
        private Dictionary<PrStiffener, object> _twReqList = new Dictionary<PrStiffener, object>();
        private Dictionary<PrStiffener, object> _ZReqList = new Dictionary<PrStiffener, object>();

        #endregion
    }
}
