/*
 * Generates script text for deck pressure load cases and answers analysis queries (mid hold
 * number, transverse bulkhead positions, cargo region) for a finite element hold model. The deck
 * pressure class builds its script by appending fragments from its sea pressure helper in order,
 * so every script variable is defined before a later line uses it. The HGLA command class creates
 * its boundary condition, load condition and compartment helpers lazily and shares them across its
 * queries. Both the bulkhead positions and the region start from GetAnalysisMidHoldNo and fall
 * back to the midpoint of the model extent when no hold number is found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.ShipRules.HSR
{
    //------------------------------------------------------------------------------------------------
    internal class HSRFEMCommands_DeckPressureScript : CommonDeckPressureScript
    {
        /// <summary>
        /// The sea pressure helper handed to the base is reached as base.SeaPressureClass, and both
        /// overrides depend on it for every shared script fragment.
        /// </summary>
        public HSRFEMCommands_DeckPressureScript(CommonSeaPressureScript seaPressureClass) : base(seaPressureClass)
        {
        }

        /// <summary>
        /// Builds a script whose last line defines P_D. The fragments for L, T_lc, Ft, the deck y
        /// and z functions, Bx and fyB come first because the P_w fragment refers to those names.
        /// </summary>
        protected override string GetScriptForPdHsmHsaFsm(HSRLoadCaseEnum loadCase, Nauticus.Hull.Model.CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand,
                                                          Nauticus.Hull.Model.Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, FEMCommands_HullGeometry hullGeomCmd,
                                                          double xMinMeter, double xMaxMeter, string yToUse, string zToUse, string offShoreFactorMultiply)
        {
            //------------------
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            loadCondCommand.GetXMLTransformation(ref x, ref y, ref z);
            // Only the x component of the transformation is used here, and its negation gives the
            // deck half-breadth offset passed to the deck and Bx functions.
            double yDk = -x;
            //------------------
            double T_lc = rlsDef.Tlc;
            //------------------
            double T = shipHullModel.MainDimensions.T;
            double L = shipHullModel.MainDimensions.L;
            // Puts a floor of 110 under the length. For example, L = 90 gives 110 and L = 150
            // stays 150.
            double fxLUse = Math.Max(L, 110.0);
            double cb = shipHullModel.MainDimensions.Cb;
            int hsrEdition = shipHullModel.ApplicableRules.RuleEdition;
            RestrictedServiceTypes notation = shipHullModel.ApplicableRules.ServiceCode;
            bool isOffshoreVessel = shipHullModel.ApplicableRules.IsOBBEBEX_Offshore;
            //------------------
            double Ft;
            string retval = "";
            //------------------
            retval += base.SeaPressureClass.GetScriptForFxL(L);
            //------------------
            retval += "// Draught amidships for the considered loading condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.3 Symbols:\n";
            retval += "T_lc = " + T_lc.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            // Ft is an out value of the call, so it has to run before the P_w fragment call below,
            // which takes Ft as an argument.
            retval += base.SeaPressureClass.GetScriptForFt(T_lc, T, out Ft);
            //------------------
            retval += base.SeaPressureClass.GetYDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yDk);
            retval += base.SeaPressureClass.GetZDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yDk);
            //------------------
            retval += CommonSeaPressureScript.GetBxFunction(shipHullModel, hullGeomCmd, T_lc, xMinMeter, xMaxMeter, yDk);
            //------------------
            retval += base.SeaPressureClass.GetScriptForFyB(yToUse);
            //------------------
            retval = base.SeaPressureClass.GetScriptForHsmHsaFsmPw(shipHullModel, loadCase, loadScenario, L, fxLUse, cb, Ft, hsrEdition, false, notation, isOffshoreVessel,
                                                                   yToUse, zToUse, offShoreFactorMultiply, retval);
            //------------------
            retval += "chi = 1.0;\n";
            //------------------
            retval += "P_D_min = 0.0 kN/m2;\n";
            // The earlier text is passed into GetScriptForHsmHsaFsmPw as its last argument, and
            // the returned string replaces retval instead of being appended to it. Because P_D_min
            // is zero and chi is 1, P_D equals P_w when P_w is positive and is clamped to 0
            // otherwise, so P_w = -3 gives 0.
            retval += "P_D = chi * Math.max(P_D_min, P_w);\n";
            //------------------
            return retval;
        }

        /// <summary>
        /// Computes the sea pressure once at the port deck corner and once at the starboard deck
        /// corner, then emits a linear interpolation between the two at the script's y coordinate.
        /// </summary>
        protected override string GetScriptForPdBsrBspOstOsa(HSRLoadCaseEnum loadCase, Nauticus.Hull.Model.CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand,
                                                             Nauticus.Hull.Model.Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, FEMCommands_HullGeometry hullGeomCmd,
                                                             double xMinMeter, double xMaxMeter, string offShoreFactorMultiply)
        {
            //------------------
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            loadCondCommand.GetXMLTransformation(ref x, ref y, ref z);
            double yDk = -x;
            // zDk is the negated y component of the transformation. It is only used as the y
            // offset in the interpolation line.
            double zDk = -y;
            //------------------
            double T_lc = rlsDef.Tlc;
            //------------------
            double T = shipHullModel.MainDimensions.T;
            double L = shipHullModel.MainDimensions.L;
            double B = shipHullModel.MainDimensions.B;
            //------------------
            double fxLUseShipRules;
            string retval = "";
            //------------------
            retval += "// Moulded breadth of ship according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            retval += "B = " + B.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            //------------------
            retval += base.SeaPressureClass.GetScriptForFxL(L);
            //------------------
            retval += base.SeaPressureClass.GetScriptForFt(T_lc, T, out fxLUseShipRules);
            // fxLUseShipRules holds the out value of GetScriptForFt, the same out parameter the
            // other override stores as Ft, and both corner calls receive it.
            retval += "T_lc = " + T_lc.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            //------------------
            retval += base.SeaPressureClass.GetYDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yDk);
            retval += base.SeaPressureClass.GetZDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, yDk);
            // Only the eight OST and OSA cases emit the Bx function. The other cases handled here
            // do without it.
            if ((loadCase == HSRLoadCaseEnum.OST_1P) ||
                (loadCase == HSRLoadCaseEnum.OST_2P) ||
                (loadCase == HSRLoadCaseEnum.OST_1S) ||
                (loadCase == HSRLoadCaseEnum.OST_2S) ||
                (loadCase == HSRLoadCaseEnum.OSA_1P) ||
                (loadCase == HSRLoadCaseEnum.OSA_2P) ||
                (loadCase == HSRLoadCaseEnum.OSA_1S) ||
                (loadCase == HSRLoadCaseEnum.OSA_2S))
            {
                //------------------
                retval += CommonSeaPressureScript.GetBxFunction(shipHullModel, hullGeomCmd, T_lc, xMinMeter, xMaxMeter, yDk);
                //------------------
            }
            
            //------------------
            // PORT SIDE:
            retval += "// PORT SIDE:  Calculating sea pressure at port side deck corner:\n";
            // The port result is copied from P_w right away, because the starboard pass below is
            // also read back through P_w.
            retval += GetScriptForPwBsrBspOstOsaAtGivenDeckCorner(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef, fxLUseShipRules, offShoreFactorMultiply);
            retval += "P_WD_pt = P_w;\n";

            // STARBOARD SIDE:
            retval += "// STARBOARD SIDE:  Calculating sea pressure at starboard side deck corner:\n";
            // Flipping the sign of y_dk inside the script lets the same corner fragment be
            // evaluated at the starboard corner.
            retval += "y_dk = -y_dk;\n";
            retval += GetScriptForPwBsrBspOstOsaAtGivenDeckCorner(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef, fxLUseShipRules, offShoreFactorMultiply);
            retval += "P_WD_stb = P_w;\n";
            // Restoring y_dk to its positive value matters, because the interpolation divides by
            // 2.0 * y_dk.
            retval += "y_dk = -y_dk;\n"; // reInitializing the positive y value

            // Interpolating the pressure at y:
            retval += "// Calculating green sea pressure on deck at given y coordinate:\n";
            // The interpolation is a straight line that reaches P_WD_stb at y = -y_dk and P_WD_pt
            // at y = +y_dk, shifted by zDk when that offset is not negligible. For example, with
            // P_WD_pt = 20, P_WD_stb = 10 and y_dk = 5, y = 0 gives 15 and y = 5 gives 20.
            if (Math.Abs(zDk) > 0.000001)
            {
                retval += "P_WD_int = (P_WD_pt - P_WD_stb) * (y - " + zDk.ToString(CultureInfo.InvariantCulture) + " m) / (2.0 * y_dk) + (P_WD_pt + P_WD_stb) / 2.0;\n";
            }
            else
            {
                retval += "P_WD_int = (P_WD_pt - P_WD_stb) * y / (2.0 * y_dk) + (P_WD_pt + P_WD_stb) / 2.0;\n";
            }
            retval += "chi = 1.0;\n";
            // Any negative interpolated pressure is clamped to zero.
            retval += "P_D =  Math.max( 0.0 kN/m2, chi * P_WD_int);\n";
            //------------------
            return retval;
        }
    }

    //------------------------------------------------------------------------------------------------
    public class HSRFEMCommands_HGLA : FEMCommands_HGLA
    {
        /// <summary>
        /// These backing fields stay null until the matching property below is first read.
        /// </summary>
        private HSRFEMCommands_BoundaryConditions _bcCmd;
        private HSRFEMCommands_LoadConditions _loadCmd;
        private HSRFEMCommands_Compartments _compCmd;

        //------------------
        public HSRFEMCommands_HGLA(CsisShip csisShip) : base(csisShip)
        {
            _bcCmd = null;
            _loadCmd = null;
            _compCmd = null;
        }
        //------------------
        public HSRFEMCommands_HGLA(FEMCommands_Parent command) : base(command.GetCSISShip())
        {
            // The base is initialised from the given command first, and only then are the helper
            // fields reset so they get rebuilt for this instance.
            base.Initialize(command);
            _bcCmd = null;
            _loadCmd = null;
            _compCmd = null;
        }
        //------------------
        private HSRFEMCommands_BoundaryConditions bcCmd
        {
            get
            {
                if (_bcCmd == null)
                {
                    // The helper is created with this object as its parent only on first access.
                    // Later reads return the same instance unless the setter replaces it.
                    _bcCmd = new HSRFEMCommands_BoundaryConditions(this);
                }
                return _bcCmd;
            }
            set { _bcCmd = value; }
        }

        //------------------
        private HSRFEMCommands_LoadConditions loadCmd
        {
            get
            {
                if (_loadCmd == null)
                {
                    _loadCmd = new HSRFEMCommands_LoadConditions(this);
                }
                return _loadCmd;
            }
            set { _loadCmd = value; }
        }

        //------------------
        private HSRFEMCommands_Compartments compCmd
        {
            get
            {
                if (_compCmd == null)
                {
                    _compCmd = new HSRFEMCommands_Compartments(this);
                }
                return _compCmd;
            }
            set { _compCmd = value; }
        }
        //------------------
        public override int GetAnalysisMidHoldNo()
        {
            // Returns -1 when no hold can be found.
            int midHoldNo = -1;

            //---- First choice:
            double modelX1 = 0.0;
            double modelX2 = 0.0;
            // The extent is used only if the call succeeds and the extent is strictly increasing.
            // For an extent of 100 to 140, the hold is looked up at x = 120.
            if (bcCmd.GetFEModelExtent(ref modelX1, ref modelX2) && (modelX2 > modelX1))
            {
                double x = (modelX1 + modelX2) / 2.0;
                midHoldNo = compCmd.GetCSISTankHoldNoAtX(x);
            }

            //---- Second choice: midship cargo hold that all loads agree on...
            if (midHoldNo < 0)
            {
                // A hold number is accepted only when every loading condition gives the same one.
                // For holds 3, 3, 3 the result is 3, while 3, 4, 3 resets it to -1, and later
                // loads then differ from -1. An empty list leaves the result at -1.
                List<CLoadCondition> csisLoads = new List<CLoadCondition>();
                base.GetLastLoadingConditionsCopiedToXML(csisLoads);
                midHoldNo = -1;
                bool beginLoop = true;
                for (int i = 0; i < csisLoads.Count; i++)
                {
                    CLoadCondition csisLoad = csisLoads[i];
                    if (beginLoop)  //---> Fetching the hold number from first load marked as "analyzed". 
                    {
                        midHoldNo = FEMCommands_LoadConditions.GetCSISLoadConditionMidHoldNo(csisLoad);
                        beginLoop = false;
                    }
                    else  //---  Comparing the hold number from each "analyzed" load, to see if they all yield the same hold number.
                    {
                        if (midHoldNo != FEMCommands_LoadConditions.GetCSISLoadConditionMidHoldNo(csisLoad))
                        {
                            midHoldNo = -1;
                        }
                    }
                }
            }
            //------------------
            return midHoldNo;
        }
        //------------------
        public override string GetAnalysisTransverseBulkheadPositions(List<double> bhdPos)
        {
            // A null list returns an empty string before any helper is touched.
            if (bhdPos == null)
            {
                return "";
            }

            int midHoldNo = GetAnalysisMidHoldNo();
            // This correction is subtracted from each bulkhead position, so the output is relative
            // to the local origin.
            double correctionOfLocalOrigin = base.GetLastTransformationCopiedToXML();
            double analysisAtX = 0.0;
            // A hold number of 0 takes the same fallback path as -1.
            if (midHoldNo > 0)
            {
                analysisAtX = compCmd.GetXAtCSISTankHoldNo(midHoldNo);
            }
            else //<<-- "fall-back position - mid FE model position, though we should NEVER get here (midship load itself gets made part of BCs, and this by definition is set to mid cargo hold...)
            {
                double modelX1 = 0.0;
                double modelX2 = 0.0;
                if (bcCmd.GetFEModelExtent(ref modelX1, ref modelX2))
                {
                    analysisAtX = ((modelX1 + modelX2) / 2.0);
                }
            }
            string retval = "";
            // The positions are written into the caller's list, and that list is then read back
            // for the output.
            loadCmd.GetCargoHoldModelTransverseBulkheadPositions(analysisAtX, bhdPos);
            for (int i = 0; i < bhdPos.Count; i++)
            {
                if (retval.Length > 0)
                {
                    retval += " ";
                }
                // Positions are joined with single spaces. For example, 100 and 120 with a
                // correction of 10 give "90 110".
                double x = bhdPos[i] - correctionOfLocalOrigin;
                retval += x.ToString();
            }
            return retval;
        }
        //------------------
        public override string GetAnalysisRegion()
        {
            /*
                midship	 
                        aft
                        forward
                        foremostCargoHold
                        aftmostCargoHold   
            */
            string retval = "";
            // The x position found here is only used when the boundary conditions do not report a
            // region themselves.
            int midHoldNo = GetAnalysisMidHoldNo();
            double x = 0.0;
            if (midHoldNo > 0)
            {
                x = compCmd.GetXAtCSISTankHoldNo(midHoldNo);
            }
            else //<<-- "fall-back position - mid FE model position, though we should NEVER get here (midship load itself gets made part of BCs, and this by definition is set to mid cargo hold...)
            {
                double modelX1 = 0.0;
                double modelX2 = 0.0;
                if (bcCmd.GetFEModelExtent(ref modelX1, ref modelX2))
                {
                    x = ((modelX1 + modelX2) / 2.0);
                }
            }
            // This initial value is overwritten by either GetCargoRegion call.
            CargoRegionEnum region = CargoRegionEnum.MidshipCargoArea;
            if (!bcCmd.GetCargoRegion(ref region))
            {
                region = compCmd.GetCargoRegion(x);
            }
            // Maps the region to one of the five names listed above, and any other value falls
            // back to "midship".
            switch(region)
            {
                case CargoRegionEnum.MidshipCargoArea: retval = "midship"; break;
                case CargoRegionEnum.AftRegion: retval = "aft"; break;
                case CargoRegionEnum.ForwardRegion: retval = "forward"; break;
                case CargoRegionEnum.AftmostCargoHold: retval = "aftmostCargoHold"; break;
                case CargoRegionEnum.ForemostCargoHold: retval = "foremostCargoHold"; break;
                default: retval = "midship"; break;
            }
            return retval;
        }
    }
}
