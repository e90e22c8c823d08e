using System;
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Wraps one fatigue loading condition row and the ship it belongs to; every value is read from
    /// the row, and a null field gives false or 0.0 rather than failing.
    /// </summary>
    public class MELVENIX1A1FatigueCondition : LoadingCondition
    {
        /// <summary>
        /// Built on first read of CompartmentLoads and kept for the life of this object, so rows
        /// added to the condition afterwards are not picked up.
        /// </summary>
        private List<MELVENIX1A1CompartmentLoadFatigue> _compartmentLoads = null;
        /// <summary>
        /// </summary>
        /// <param name="lc"></param>
        /// <param name="ship"></param>
        public MELVENIX1A1FatigueCondition(CLoadCondition lc, Ship ship)
        {
            _loadCondition = lc;
            _ship = ship;
        }

        /// <summary>
        /// True if we ignore mean stresses for Hull Girder Fatigue check
        /// </summary>
        public bool IgnoreMeanStresses
        {
            get
            {
                // The typed row throws on a null column, so the null test must come first; a
                // missing flag counts as false.
                if (!_loadCondition.IsmIgnoreMeanStressesNull())
                {
                    return _loadCondition.mIgnoreMeanStresses;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True if this is a Past operation condition
        /// </summary>
        public bool PastOperation
        {
            get
            {
                if (!_loadCondition.IsmPastOperationNull())
                {
                    return _loadCondition.mPastOperation;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Get the proportion of time this condition occurs
        /// </summary>
        public double PartOfTime
        {
            get
            {
                // A missing time share gives 0.0, so the condition carries no weight wherever the
                // share is used as a weight.
                if (!_loadCondition.IsmFatiguePartOfTimeNull())
                {
                    return _loadCondition.mFatiguePartOfTime;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Get the effective cargo height
        /// </summary>
        public double fe
        {
            get
            {
                // Null yields 0.0, which cannot be told apart from a stored zero.
                if (!_loadCondition.IsmfeNull())
                {
                    return _loadCondition.mfe;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Get the partially or fully loaded block coefficient, C(B_LC),
        /// </summary>
        public double Cb
        {
            get
            {
                if (!_loadCondition.IsmCB_LCNull())
                {
                    return _loadCondition.mCB_LC;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Get the draught at FP (m)
        /// </summary>
        public double DraughtForward
        {
            get
            {
                if (!_loadCondition.IsmTForwardNull())
                {
                    return _loadCondition.mTForward;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Get the draught at AP (m)
        /// </summary>
        public double DraughtAft
        {
            get
            {
                if (!_loadCondition.IsmTAftNull())
                {
                    return _loadCondition.mTAft;
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Get thedraftat xposition
        /// </summary>
        /// <param name="xPositionP"></param>
        /// <returns></returns>
        public double Draught(double xPositionP)
        {
            // Linear interpolation between AP and FP over Lbp; x is measured from AP. Example:
            // TAft 10, TForward 12, Lbp 200, x 50 gives 10 + 2 * 0.25 = 10.5. x outside 0..Lbp
            // extrapolates, and an Lbp of zero divides by zero.
            double dAft = this.DraughtAft;
            double dForward = this.DraughtForward;
            return dAft + ((dForward - dAft) * (xPositionP / _ship.MainDimensions.Lbp));
        }

        /// <summary>
        /// Get the compartment loads from this condition.
        /// </summary>
        public List<MELVENIX1A1CompartmentLoadFatigue> CompartmentLoads
        {
            get
            {
                // Stays null when there is no load condition row, so callers can get null back
                // here.
                if ((_compartmentLoads == null) && (_loadCondition != null))
                {
                    _compartmentLoads = new List<MELVENIX1A1CompartmentLoadFatigue>();
                    CCompLoad[] csisCompLoads = _loadCondition.GetCCompLoadRows();
                    if (csisCompLoads != null)
                    {
                        foreach (CCompLoad csisCompLoad in csisCompLoads)
                        {
                            // Deleted and detached rows are still returned by the relation, and
                            // reading their columns would throw, so they are skipped.
                            if ((csisCompLoad != null) &&
                                (csisCompLoad.RowState != System.Data.DataRowState.Deleted) &&
                                (csisCompLoad.RowState != System.Data.DataRowState.Detached))
                            {
                                MELVENIX1A1CompartmentLoadFatigue compLoad = new MELVENIX1A1CompartmentLoadFatigue(csisCompLoad, _ship);
                                _compartmentLoads.Add(compLoad);
                            }
                        }
                    }
                }
                return _compartmentLoads;
            }
        }

        /// <summary>
        /// Get the compartment load (if any) for the given compartment for this condition.
        /// </summary>
        /// <param name="csisComp">Compartment</param>
        /// <param name="tryMirrored">Try mirrored compartment if none found for actual one</param>
        /// <returns>Compartment load or null</returns>
        internal override CompartmentLoad CompartmentBaseLoad(CCompartment csisComp, bool tryMirrored = false)
        {
            // The mirrored flag is ignored here; only the compartment itself is looked up.
            return this.CompartmentLoad(csisComp);
        }

        /// <summary>
        /// Get the compartment load (if any) for the given compartment for this condition.
        /// </summary>
        /// <param name="compData"></param>
        /// <returns></returns>
        public MELVENIX1A1CompartmentLoadFatigue CompartmentLoad(MCompartment3D compData)
        {
            CCompartment csisComp = null;
            if (compData != null)
            {
                csisComp = UtilityMethods.GetCCompartment(_ship.CsisShip, compData);
            }
            return this.CompartmentLoad(csisComp);
        }

        /// <summary>
        /// Get the compartment load (if any) for the given compartment for this condition.
        /// </summary>
        /// <param name="CsisComp"></param>
        /// <returns></returns>
        internal MELVENIX1A1CompartmentLoadFatigue CompartmentLoad(CCompartment CsisComp)
        {
            if (CsisComp != null)
            {
                // Only the first matching row is used when a compartment has several loads in this
                // condition.
                CCompLoad[] rows = UtilityMethods.GetCompartmentLoads(_loadCondition, CsisComp, false);
                if (rows.Length > 0)
                {
                    //Make a new class
                    return new MELVENIX1A1CompartmentLoadFatigue(rows[0]);
                }
            }
            // Never returns null: a missing compartment or load gives an empty wrapper, so callers
            // must test the wrapper's contents rather than null.
            return new MELVENIX1A1CompartmentLoadFatigue((CCompLoad)null);
        }


        /// <summary>
        /// Added this for the Accelerator. For some reason he can not read the "IgnoreMeanStresses" bool so I'll add it as a string here.
        /// </summary>
        [RuleInterfaceVisible("IgnoreMeanStressesAsString", "string", false, "Yes or No")]
        public string IgnoreMeanStressesAsString
        {
            get
            {
                // Mirrors the bool as "Yes" or "No"; a null flag reads as "No".
                if (IgnoreMeanStresses)
                {
                    return "Yes";
                }
                return "No";
            }
            //Neccessary for RuleInterfaceVisible
            set
            {
            }
        }

        /// <summary>
        /// Added this for the Accelerator. For some reason he can not read the "PastOperation" bool so I'll add it as a string here.
        /// </summary>
        [RuleInterfaceVisible("PastOperationAsString", "string", false, "Yes or No")]
        public string PastOperationAsString
        {
            get
            {
                if (PastOperation)
                {
                    return "Yes";
                }
                return "No";
            }
            //Neccessary for RuleInterfaceVisible
            set
            {
            }
        }

        /// <summary>
        /// Get the information about this curve that is relevant for fatigue analysis
        /// </summary>
        /// <param name="Analysis"></param>
        /// <param name="Type"></param>
        /// <param name="Description"></param>
        /// <param name="Loading"></param>
        public void GetMomentCurveInfo(out string Analysis, out string Type, out string Description, out string Loading)
        {
            // Outputs are set to empty strings first so every early return leaves them defined.
            Analysis = "";
            Type = "";
            Description = "";
            Loading = "";
            if (this._loadCondition.IsmStillWaterBMCurveNull())
            {
                return;
            }
            string strStillWaterBMCurve = this._loadCondition.mStillWaterBMCurve;
            char[] chrs = new char[] { ',' };
            // The stored key is expected as "shipType,condition,hogOrSag[,index]"; with fewer than
            // three parts no curve is looked up.
            string[] sWs = strStillWaterBMCurve.Split(chrs);
            if ((sWs == null) || (sWs.Length < 3))
            {
                return;
            }
            // Values are placed into the DataTable filter expression as they are, so a part
            // containing a quote breaks the filter.
            string strRow = "mShipType = '" + sWs[0] + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + sWs[1] + "' AND mHogOrSag = '" + sWs[2] + "'";
            //Is this an in-service or a new building curve?
            if (sWs.Length > 3)
            {
                strRow = strRow + " AND mIndex = '" + sWs[3] + "'";
            }
            CMomentAndShearForceCurves curve = UtilityMethods.GetTheCurve(this._ship.CsisShip, strRow);
            if (curve == null)
            {
                return;
            }
            Analysis = (curve.IsmConditionNull() ? "" : curve.mCondition);
            Type = (curve.IsmCurveTypeNull() ? "" : curve.mCurveType);
            Description = (curve.IsmDescriptionNull() ? "" : curve.mDescription);
            Loading = (curve.IsmHogOrSagNull() ? "" : curve.mHogOrSag);
        }

        /// <summary>
        /// Get the compartment loads (if any) for the given condition, loadcase and frame position
        /// </summary>
        /// <param name="xPos">x-position from AP in m</param>
        /// <returns></returns>
        public List<MELVENIX1A1CompartmentLoadFatigue> CompartmentLoadsAtXpos(double xPos)
        {
            List<MELVENIX1A1CompartmentLoadFatigue> loads = new List<MELVENIX1A1CompartmentLoadFatigue>();
            List<CCompartment> csisComps = UtilityMethods.GetCompartmentsAtXpos(_ship.CsisShip, xPos);
            // CompartmentLoad never returns null, so every compartment found at x gets an entry,
            // including empty ones for compartments with no load.
            foreach (CCompartment csisComp in csisComps)
            {
                MELVENIX1A1CompartmentLoadFatigue MELVENIX1A1CompartmentLoad = this.CompartmentLoad(csisComp);
                if (MELVENIX1A1CompartmentLoad != null)
                {
                    loads.Add(MELVENIX1A1CompartmentLoad);
                }
            }
            return loads;
        }

        /// <summary>
        /// Get the compartment loads at given frames
        /// </summary>
        /// <param name="FrameNos"></param>
        /// <returns></returns>
        public List<MELVENIX1A1CompartmentLoadFatigue> GetCompartmentLoadsAtFrames(object[] FrameNos)
        {
            List<MELVENIX1A1CompartmentLoadFatigue> loads = new List<MELVENIX1A1CompartmentLoadFatigue>();
            CompartmentsCollection cCompartments = new CompartmentsCollection(_ship);
            List<MELVENIX1A1CompartmentData> c99s = cCompartments.GetMELVENIX1A1CompartmentsAtFrames(FrameNos);
            // Matches this condition's loads against the compartments at those frames by object
            // id; a load is added once for each matching compartment entry, so duplicate
            // compartments give duplicate loads.
            foreach (MELVENIX1A1CompartmentLoadFatigue CondLoad in CompartmentLoads)
            {
                foreach (MELVENIX1A1CompartmentData csisComp in c99s)
                {
                    if (CondLoad.CompartmentReference == csisComp.C_OID)
                    {
                        loads.Add(CondLoad);
                    }
                }
            }
            return loads;
        }//END GetCompartmentLoadsAtFrames
    }//END class MELVENIX1A1FatigueCondition
}
