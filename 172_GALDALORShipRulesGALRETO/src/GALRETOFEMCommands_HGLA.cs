/*
 * Answers questions about the hold-length FE analysis: which hold is the mid hold, where the
 * transverse bulkheads lie and which cargo region applies. It takes the answers from boundary
 * condition, load condition and compartment commands. Each helper command is created on first
 * access with this object as its parent. Where no mid hold can be found, it falls back to the
 * midpoint of the FE model extent.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public class GALRETOFEMCommands_HGLA : FEMCommands_HGLA
    {
        private GALRETOFEMCommands_BoundaryConditions _bcCmd;
        private GALRETOFEMCommands_LoadConditions _loadCmd;
        private GALRETOFEMCommands_Compartments _compCmd;


        public GALRETOFEMCommands_HGLA(CsisShip csisShip)
            : base(csisShip)
        {
            // The helpers start null so that the lazy properties below create them on first use.
            _bcCmd = null;
            _loadCmd = null;
            _compCmd = null;
        }
        
        public GALRETOFEMCommands_HGLA(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            // Initialize runs before the helper fields are reset, so the new object is set up from
            // the given command and its helpers are still created lazily.
            Initialize(command);
            _bcCmd = null;
            _loadCmd = null;
            _compCmd = null;
        }

        //-------------------------------------------------------------------------------
        // Boundary Condition Command for HGLA:
        //-------------------------------------------------------------------------------
        private GALRETOFEMCommands_BoundaryConditions bcCmd
        {
            get
            {
                // Created once per instance and then reused; the setter can replace it, and
                // setting null makes the next access create a new one.
                if (_bcCmd == null)
                {
                    _bcCmd = new GALRETOFEMCommands_BoundaryConditions(this);
                }
                return _bcCmd;
            }
            set { _bcCmd = value; }
        }

        //-------------------------------------------------------------------------------
        // Load Condition Command for HGLA:
        //-------------------------------------------------------------------------------
        private GALRETOFEMCommands_LoadConditions loadCmd
        {
            get
            {
                if (_loadCmd == null)
                {
                    _loadCmd = new GALRETOFEMCommands_LoadConditions(this);
                }
                return _loadCmd;
            }
            set { _loadCmd = value; }
        }

        //-------------------------------------------------------------------------------
        // Compartment Command for HGLA:
        //-------------------------------------------------------------------------------
        private GALRETOFEMCommands_Compartments compCmd
        {
            get
            {
                if (_compCmd == null)
                {
                    _compCmd = new GALRETOFEMCommands_Compartments(this);
                }
                return _compCmd;
            }
            set { _compCmd = value; }
        }

        /// <summary>
        /// First tries the tank hold at the middle of the FE model extent. This needs a valid
        /// extent with xMax &gt; xMin and a hold number of 0 or more. Otherwise it uses the load
        /// conditions last copied to XML. If they all report the same mid hold, that number is
        /// returned, for example [3, 3, 3] gives 3. Any mismatch, for example [3, 4, 3], or an
        /// empty list gives -1.
        /// </summary>
        public override int GetAnalysisMidHoldNo()
        {
            // returns -1 if no such number exist
            int midHoldNo = -1;

            double xMin = 0;
            double xMax = 0;
            if (bcCmd.GetFEModelExtent(ref xMin, ref xMax) && xMax > xMin)
            {
                double xMid = (xMin + xMax) / 2;
                int tankNo = compCmd.GetCSISTankHoldNoAtX(xMid);
                if (tankNo >= 0) return tankNo;
            }

            List<GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition> loadingConditions = new List<GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition>();
            GetLastLoadingConditionsCopiedToXML(loadingConditions);
            midHoldNo = -1;
            bool first = true;
            for (int i = 0; i < loadingConditions.Count; ++i)
            {
                GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition csisLoadCond = loadingConditions[i];

                if (first)
                {
                    midHoldNo = GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISLoadConditionMidHoldNo(csisLoadCond);
                    first = false;
                }
                else if (midHoldNo != GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISLoadConditionMidHoldNo(csisLoadCond))
                {
                    // Once the value is -1 it stays -1, because any later condition either equals
                    // -1 or differs from it.
                    midHoldNo = -1;
                }
            }

            return midHoldNo;
        }

        /// <summary>
        /// Returns "" when the list is null. Otherwise it takes a reference x from the mid hold or
        /// from the model extent midpoint, or 0 if neither is available. Each position read back
        /// from bhdPos is reduced by the last transformation copied to XML, and the values are
        /// joined by single spaces. Example: positions 100 and 125 with moveBack 10 give "90 115".
        /// </summary>
        public override string GetAnalysisTransverseBulkheadPositions(List<double> bhdPos)
        {
            if (bhdPos == null) return "";
            int midAnaHold = GetAnalysisMidHoldNo();

            double moveBack = GetLastTransformationCopiedToXML();

            double xPos = 0;
            if (midAnaHold > 0)
            {
                xPos = compCmd.GetXAtCSISTankHoldNo(midAnaHold);
            }
            else
            {
                double xMin = 0;
                double xMax = 0;
                if (bcCmd.GetFEModelExtent(ref xMin, ref xMax))
                {
                    xPos = (xMin + xMax) / 2;
                }
            }
            
            string bhdPosSt = "";
            loadCmd.GetCargoHoldModelTransverseBulkheadPositions(xPos, bhdPos);
            for (int i = 0; i < bhdPos.Count; ++i)
            {
                if (bhdPosSt.Length > 0) bhdPosSt += " ";
                double val = bhdPos[i] - moveBack;
                bhdPosSt += val.ToString();
            }

            return bhdPosSt;
        }


        /// <summary>
        /// A cargo region from the boundary condition command takes precedence. Only if it returns
        /// false is the region looked up from the compartments at the reference x, which is found
        /// the same way as for the bulkhead positions.
        /// </summary>
        public override string GetAnalysisRegion()
        {
            string region = "";
            int midHoldNo = GetAnalysisMidHoldNo();
            double xPos = 0;
            if (midHoldNo > 0)
            {
                xPos = compCmd.GetXAtCSISTankHoldNo(midHoldNo);
            }
            else
            {
                double xMin = 0;
                double xMax = 0;
                if (bcCmd.GetFEModelExtent(ref xMin, ref xMax))
                {
                    xPos = (xMin + xMax) / 2;
                }
            }

            
            Nauticus.Hull.CsisModel.Enums.CargoRegionEnum region2 = Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.MidshipCargoArea;
            if (!bcCmd.GetCargoRegion(ref region2))
            {
                region2 = compCmd.GetCargoRegion(xPos);
            }
            // Maps the region to the lowercase keyword; any value not listed falls back to
            // "midship".
            switch (region2)
            {
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.MidshipCargoArea:
                    region = "midship";
                    break;
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.AftmostCargoHold:
                    region = "aftmostCargoHold";
                    break;
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.AftRegion:
                    region = "aft";
                    break;
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.ForwardRegion:
                    region = "forward";
                    break;
                case Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.ForemostCargoHold:
                    region = "foremostCargoHold";
                    break;
                default:
                    region = "midship";
                    break;
            }
            return region;
        }
    }

}
