using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
	/// <summary>
	/// Commands for hatch cover arrangements and their stoppers. Positions are stored in the data
	/// set scaled by CsisInterface.mmInMeter and every getter divides by it again, so callers pass
	/// and receive metres. Weight and counts are stored unscaled.
	/// </summary>
	public class FEMCommands_HatchCovers : FEMCommands_Parent
	{
        private FEMCommands_Compartments _compCmd;
        private FEMCommands_LoadConditions _loadCmd;
        private FEMCommands_CrossSections _crossSecCmd;

        public FEMCommands_HatchCovers(CsisShip csisShip)
            : base(csisShip)
        {
            _compCmd = null;
            _loadCmd = null;
            _crossSecCmd = null;
        }

        public FEMCommands_HatchCovers(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            Initialize(command);
            _compCmd = null;
            _loadCmd = null;
            _crossSecCmd = null;
        }

        private FEMCommands_Compartments CompCmd
        {
            get
            {
                if (_compCmd == null)
                {
                    _compCmd = new FEMCommands_Compartments(this);
                }
                return _compCmd;
            }
        }

        private FEMCommands_LoadConditions LoadCmd
        {
            get
            {
                if (_loadCmd == null)
                {
                    _loadCmd = new FEMCommands_LoadConditions(this);
                }
                return _loadCmd;
            }
        }

        private FEMCommands_CrossSections CrossSecCmd
        {
            get
            {
                if (_crossSecCmd == null)
                {
                    _crossSecCmd = new FEMCommands_CrossSections(this);
                }
                return _crossSecCmd;
            }
        }

        /// <summary>
        /// Inputs are in metres and are stored scaled. Only the first four entries of hcWidth are
        /// used, and missing entries become 0. Returns null if the data set factory creates no row.
        /// </summary>
        public CHatchCoverArr CreateHatchCoverArr(string name, double xAft, double xFwd, double height, double weight, int noOfHatchCovers,
            double[] hcWidth, double zBottom, double freeSpaceStacks, int stanchionsPosInput, double stanchionPosAft, double stanchionPosMid, double stanchionPosFwd)
        {
            CHatchCoverArr hatchCoverArr = csisCompAndLoadsDSF.CreateHatchCoverArrangement(_csisCompAndLoadsDS, System.Guid.NewGuid());
            if (hatchCoverArr != null)
            {
                hatchCoverArr.mName = name;
                hatchCoverArr.mXAft = xAft * CsisInterface.mmInMeter;
                hatchCoverArr.mXFwd = xFwd * CsisInterface.mmInMeter;
                hatchCoverArr.mHeight = height * CsisInterface.mmInMeter;
                hatchCoverArr.mWeight = weight;
                hatchCoverArr.mNoOfHatchCovers = noOfHatchCovers;
                hatchCoverArr.mFreeSpaceStacks = freeSpaceStacks * CsisInterface.mmInMeter;
                hatchCoverArr.mStanchionsPosInput = stanchionsPosInput;
                hatchCoverArr.mStanchionPosAft = stanchionPosAft * CsisInterface.mmInMeter;
                hatchCoverArr.mStanchionPosMid = stanchionPosMid * CsisInterface.mmInMeter;
                hatchCoverArr.mStanchionPosFwd = stanchionPosFwd * CsisInterface.mmInMeter;
                if (hcWidth.Length > 0)
                {
                    hatchCoverArr.mWidthHC1 = hcWidth[0] * CsisInterface.mmInMeter;
                }
                else
                {
                    hatchCoverArr.mWidthHC1 = 0;
                }
                
                if (hcWidth.Length > 1)
                {
                    hatchCoverArr.mWidthHC2 = hcWidth[1] * CsisInterface.mmInMeter;
                }
                else
                {
                    hatchCoverArr.mWidthHC2 = 0;
                }
                
                if (hcWidth.Length > 2)
                {
                    hatchCoverArr.mWidthHC3 = hcWidth[2] * CsisInterface.mmInMeter;
                }
                else
                {
                    hatchCoverArr.mWidthHC3 = 0;
                }
                
                if (hcWidth.Length > 3)
                {
                    hatchCoverArr.mWidthHC4 = hcWidth[3] * CsisInterface.mmInMeter;
                }
                else 
                {
                    hatchCoverArr.mWidthHC4 = 0;
                }
                
                hatchCoverArr.mZBottom = zBottom * CsisInterface.mmInMeter;
            }
            return hatchCoverArr;
        }

        /// <summary>
        /// Builds an arrangement over the aft-most container bay that has no arrangement yet. If no
        /// such bay exists, the placeholder name and xAft = xFwd = 0 are kept. Stanchion positions
        /// default to half the breadth B.
        /// </summary>
        public CHatchCoverArr CreateDefaultHatchCoverArr(bool isDryCargoMultiPurposeVessel)
        {
            string name = "New_HCA";
            double xAft = 0.0;
            double xFwd = 0.0;
            double height = 1.0;
            double weight = 0.0;
            int noOfHatchCovers = 4;
            double[] hcWidth = new double[4];
            double zBottom = 0.0;
            int stanchionsPosInput = 1;
            double stanchionPosAft = 0.5 * ShipHM.MainDimensions.B;
            double stanchionPosMid = 0.5 * ShipHM.MainDimensions.B;
            double stanchionPosFwd = 0.5 * ShipHM.MainDimensions.B;

            if (isDryCargoMultiPurposeVessel)
            {
                noOfHatchCovers = 1;
                // The comparison with false is used because the null-conditional chain yields null
                // when any link is missing. This way an absent ship or data row skips the width
                // setup instead of throwing.
                if (_csisShip?.ShipData?.CVesselPrincipleDataAttr.IsmBNull() == false)
                {
                    double b = _csisShip.ShipData.CVesselPrincipleDataAttr.mB;
                    hcWidth = new double[] { b, b, 0.0, 0.0 };
                }
            }

            List<CCompartment> csisComps = new List<CCompartment>();
     	    CompCmd.GetCSISCompartments(csisComps, FEMCommands_Compartments.containerHoldType);
            List<CContainerBay> csisContainers = new List<CContainerBay>();
            foreach (CCompartment csisComp in csisComps)
            {
                FEMCommands_Compartments.GetCSISCompartmentContainerBays(csisComp, csisContainers);
            }
            // The aft-most free bay is chosen by the midpoint of its x range.
            double xMid = double.MaxValue;
            CContainerBay csisContainer = null;
            foreach (CContainerBay csisCont in csisContainers)
            {
                if (GetHatchCoverArrangement(csisCont) == null)
                {
                    double xPos = (FEMCommands_Compartments.GetCSISContainerBayXAft(csisCont) + FEMCommands_Compartments.GetCSISContainerBayXFwd(csisCont)) / 2.0;
                    if (xPos < xMid)
                    {
                        csisContainer = csisCont;
                        xMid = xPos;
                    }
                }
            }

            if (csisContainer != null)
            {
                xAft = FEMCommands_Compartments.GetCSISContainerBayXAft(csisContainer);
                xFwd = FEMCommands_Compartments.GetCSISContainerBayXFwd(csisContainer);
                CCompartment csisComp = csisContainer.CCompartment;
                if (csisComp != null)
                {
                    name = FEMCommands_Compartments.GetCSISCompartmentName(csisComp) + "_" + FEMCommands_Compartments.GetCSISContainerBayName(csisContainer);
                    double width = GetHatchCoverArrangementDefaultWidth(xAft, xFwd);

                    // The default width is split evenly over the covers. Example: a 20 m width
                    // with 4 covers gives 5 m each. In the multi-purpose case the single cover
                    // takes the full width in slot 0, and slot 1 keeps b.
                    for (int iHC = 0; iHC < noOfHatchCovers; iHC++)
                    {
                        hcWidth[iHC] = width / (noOfHatchCovers * 1.0);
                    }    
                }
            }
            CHatchCoverArr hatchCoverArr = CreateHatchCoverArr(name, xAft, xFwd, height, weight, noOfHatchCovers, hcWidth, zBottom, 0.0, 
                stanchionsPosInput, stanchionPosAft, stanchionPosMid, stanchionPosFwd);
            // The bottom must be set after creation, because the lookup of the hold below needs
            // the row's x range to be in place.
            UpdateHatchCoverArrangementZBottom(hatchCoverArr);
            return hatchCoverArr;
        }
        
		public void DeleteHatchCoverArr(CHatchCoverArr hatchCoverArr )
		{
			if (hatchCoverArr == null)
			{
				return;
			}

			if (hatchCoverArr.IsC_OIDNull())
			{
				return;
			}

			if ( _csisCompAndLoadsDS == null)
			{
				return;
			}

            // The matching loads are collected first and deleted afterwards, so that the table is
            // not changed while it is being enumerated.
            List<CHatchCoverLoad> relevantHCLoads = new List<CHatchCoverLoad>();

			foreach (CHatchCoverLoad hatchCoverLoad in _csisCompAndLoadsDS.CHatchCoverLoadTable)
			{
				if ( hatchCoverLoad != null)
				{
					if (hatchCoverLoad.RowState != DataRowState.Deleted && hatchCoverLoad.RowState != DataRowState.Detached)
					{
						if (!hatchCoverLoad.IsrHatchCoverArrNull() && hatchCoverLoad.rHatchCoverArr == hatchCoverArr.C_OID)
						{
							relevantHCLoads.Add(hatchCoverLoad);
						}
					}
				}
			}

            foreach (var cRow in relevantHCLoads)
            {
                LoadCmd.DeleteCSISHatchCoverLoad(cRow);
            }

            // The loads go before the arrangement so that no load is left pointing at a deleted
            // arrangement. Stoppers are not removed here.
            hatchCoverArr.Delete();
		}

        /// <summary>
        /// The copy is shifted by dx in x, and all other fields are kept. Its bottom is recomputed
        /// for the new x range, and every stopper is copied with the same dx shift.
        /// </summary>
        public CHatchCoverArr DuplicateHatchCoverArr(CHatchCoverArr hatchCoverArr, double dx)
        {
            if (hatchCoverArr == null)
            {
                return null;
            }

            string name = "Copy_of_" + GetHatchCoverArrangementName(hatchCoverArr);
            double xAft = dx + GetHatchCoverArrangementXAft(hatchCoverArr);
            double xFwd = dx + GetHatchCoverArrangementXFwd(hatchCoverArr);
            double height = GetHatchCoverArrangementHeight(hatchCoverArr);
            double weight = GetHatchCoverArrangementWeight(hatchCoverArr);
            int noOfHatchCovers = GetHatchCoverArrangementNoOfHatchCovers(hatchCoverArr);
            // The widths are read with the multi-support flag off, so all four widths carry over
            // to the copy.
            double[] hcWidth = GetHatchCoverArrangementHatchCoverWidths(hatchCoverArr, false);
    
            double zBottom = GetHatchCoverArrangementZBottom(hatchCoverArr);
            double freeSpaceStacks = GetHatchCoverArrangementFreeSpaceStacks(hatchCoverArr);
            int stanchionsPosInput = (int)GetHatchCoverArrangementStanchionsPosInput(hatchCoverArr);
            double stanchionPosAft = GetHatchCoverArrangementStanchionPosAft(hatchCoverArr);
            double stanchionPosMid = GetHatchCoverArrangementStanchionPosMid(hatchCoverArr);
            double stanchionPosFwd = GetHatchCoverArrangementStanchionPosFwd(hatchCoverArr);

            CHatchCoverArr hatchCoverArrangement = CreateHatchCoverArr(name, xAft, xFwd, height, weight, noOfHatchCovers, hcWidth, zBottom, freeSpaceStacks, stanchionsPosInput,
                stanchionPosAft, stanchionPosMid, stanchionPosFwd);

            UpdateHatchCoverArrangementZBottom(hatchCoverArrangement);
            CStopper[] stoppers = hatchCoverArr.GetCStopperRows();
            if (stoppers != null && stoppers.Length > 0)
            {
                foreach (CStopper stopper in stoppers)
                {
                    DuplicateStopper(stopper, hatchCoverArrangement, dx, 0.0);
                }
            }
            return hatchCoverArrangement;
        }
        
        /// <summary>
        /// Suggests the x shift for copying a single arrangement onto the next bay without one.
        /// Returns 0.0 for anything but one arrangement, or fewer than two bays.
        /// </summary>
        public double GetDefaultHatchCoverArrangementTranslation(List<CHatchCoverArr> hatchCoverArrangements)
        {
            if (hatchCoverArrangements == null)
            {
                return 0.0;
            }

            if (hatchCoverArrangements.Count != 1)
            {
                return 0.0;
            }

            CHatchCoverArr hatchCoverArrangement = hatchCoverArrangements[0];
            if (hatchCoverArrangement == null)
            {
                return 0.0;
            }

            List<CContainerBay> csisContainers = new List<CContainerBay>();
            CompCmd.GetCSISContainerBays(csisContainers);
            if (csisContainers.Count < 2)
            {
                return 0.0;
            }
            
            CContainerBay firstHCAContainer = null;
            CContainerBay firstContainerNoHCA = null;
            
            // The forward scan looks for this arrangement's bay and then the first later bay
            // without an arrangement. Bay list order is taken as it comes from
            // GetCSISContainerBays.
            for (int iContainer = 0; iContainer < csisContainers.Count && (firstHCAContainer == null || firstContainerNoHCA == null); iContainer++)
            {
                CContainerBay csisContainer = csisContainers[iContainer];
                if (firstHCAContainer == null)
                {
                    if (GetHatchCoverArrangement(csisContainer) == hatchCoverArrangement)
                    {
                        firstHCAContainer = csisContainer;
                    }
                }
                else if (GetHatchCoverArrangement(csisContainer) == null)
                {
                    firstContainerNoHCA = csisContainer;
                }
            }

            // If no free bay follows, the scan repeats backwards, so the result can be negative.
            // Example: the arrangement's bay has xAft 50 and the free bay before it has xAft 30,
            // giving dx = -20.
            if (firstContainerNoHCA == null)
            {
                firstHCAContainer = null;

                for (int iContainer = csisContainers.Count - 1; iContainer >= 0 && (firstHCAContainer == null || firstContainerNoHCA == null); --iContainer)
                {
                    CContainerBay csisContainer = csisContainers[iContainer];
                    if (firstHCAContainer == null)
                    {
                        if (GetHatchCoverArrangement(csisContainer) == hatchCoverArrangement)
                        {
                            firstHCAContainer = csisContainer;
                        }
                    }
                    else if (GetHatchCoverArrangement(csisContainer) == null)
                    {
                        firstContainerNoHCA = csisContainer;
                    }
                }
            }

            double dx = 0.0;
            if (firstHCAContainer != null && firstContainerNoHCA != null)
            {
                dx = FEMCommands_Compartments.GetCSISContainerBayXAft(firstContainerNoHCA) - FEMCommands_Compartments.GetCSISContainerBayXAft(firstHCAContainer);
            }

            return dx;
        }

        /// <summary>
        ///     Returns the name of the specified hatch cover arrangement.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the name of, cannot be null.
        /// </param>
        /// <returns>
        ///     The name, or an empty string if it is not set.
        /// </returns>
        public static string GetHatchCoverArrangementName(CHatchCoverArr hatchCoverArr)
        {
            if ( hatchCoverArr == null)
            {
                return "";
            }

            if ( hatchCoverArr.IsmNameNull())
            {
                return "";
            }

            return hatchCoverArr.mName;
        }
        
        /// <summary>
        ///     Returns the aft position of the specified hatch cover arrangement from the after perpendicular in 
        ///     meters. 
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the aft position of, cannot be null.
        /// </param>
        /// <returns>
        ///     The aft position, or 0.0 if it is not set.
        /// </returns>
        public static double GetHatchCoverArrangementXAft(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }
            
            if (hatchCoverArr.IsmXAftNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mXAft / CsisInterface.mmInMeter;
        }
        
        /// <summary>
        ///     Returns the fwd position of the specified hatch cover arrangement from the after perpendicular in 
        ///     meters. 
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the fwd position of, cannot be null.
        /// </param>
        /// <returns>
        ///     The fwd position, or 0.0 if it is not set.
        /// </returns>
        public static double GetHatchCoverArrangementXFwd(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            if (hatchCoverArr.IsmXFwdNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mXFwd / CsisInterface.mmInMeter;
        }
        
        /// <summary>
        ///     Returns the height of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the height of, cannot be null.
        /// </param>
        /// <returns>
        ///     The height, or 0.0 if it is not set.
        /// </returns>
        public static double GetHatchCoverArrangementHeight(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }
            
            if (hatchCoverArr.IsmHeightNull())
            {
                return 0.0;
            }

            // A zero or unset cover count makes the height read as 0.0 even when mHeight is set,
            // so deck areas have a top equal to their bottom.
            if (hatchCoverArr.IsmNoOfHatchCoversNull() || hatchCoverArr.mNoOfHatchCovers == 0)
            {
                return 0.0;
            }
            
            return hatchCoverArr.mHeight / CsisInterface.mmInMeter;
        }
        
        /// <summary>
        ///     Returns the weight that the specified hatch cover arrangement contributes to.
        ///     Unit is [tonnes].
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the weight of, cannot be null.
        /// </param>
        /// <returns>
        ///     The weight, or 0.0 if it is not set.
        /// </returns>
        public static double GetHatchCoverArrangementWeight(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            if (hatchCoverArr.IsmWeightNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mWeight;
        }
        
        /// <summary>
        ///     Returns the number of hatch covers used in the specified hatch cover arrangement.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the number of hatch covers of, cannot be null.
        /// </param>
        /// <returns>
        ///     The number of hatch covers, or 0 if it is not set.
        /// </returns>
        public static int GetHatchCoverArrangementNoOfHatchCovers(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0;
            }

            if (hatchCoverArr.IsmNoOfHatchCoversNull())
            {
                return 0;
            }

            return hatchCoverArr.mNoOfHatchCovers;
        }
        
        /// <summary>
        ///     Returns the hatch cover widths of the specified hatch cover arrangement in meters.
        ///     Widths that are not set are returned as 0.0.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the hatch cover widths of, cannot be null.
        /// </param>
        /// <returns>
        ///     The hatch cover widths.
        /// </returns>
        static private double[] GetHatchCoverArrangementHatchCoverWidths(CHatchCoverArr hatchCoverArr, bool isDryCargoMultiSupportVessel)
        {
            double[] hatchCoverWidths = new double[4];

            if (hatchCoverArr == null)
            {
                return hatchCoverWidths;
            }

            if (!hatchCoverArr.IsmWidthHC1Null())
            {
                hatchCoverWidths[0] = hatchCoverArr.mWidthHC1 / CsisInterface.mmInMeter;
            }
            // For the multi-support case only the first width is returned, and the others stay
            // 0.0.
            if (!isDryCargoMultiSupportVessel)
            {
                if (!hatchCoverArr.IsmWidthHC2Null())
                {
                    hatchCoverWidths[1] = hatchCoverArr.mWidthHC2 / CsisInterface.mmInMeter;
                }
                if (!hatchCoverArr.IsmWidthHC3Null())
                {
                    hatchCoverWidths[2] = hatchCoverArr.mWidthHC3 / CsisInterface.mmInMeter;
                }
                if (!hatchCoverArr.IsmWidthHC4Null())
                {
                    hatchCoverWidths[3] = hatchCoverArr.mWidthHC4 / CsisInterface.mmInMeter;
                }   
            }

            return hatchCoverWidths;
        }
        
        /// <summary>
        ///     The total width of the specified hatch cover arrangement in meters.
        ///     return 0.0 if the specified hatch cover arrangement is null.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the total width of, cannot be null.
        /// </param>
        /// <returns>
        ///     The total width.
        /// </returns>
        public static double GetHatchCoverArrangementTotalWidth(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            // At least one width is always summed, even when the cover count is 0 or unset.
            int noOfHatchCovers = Math.Max(1, GetHatchCoverArrangementNoOfHatchCovers(hatchCoverArr));
            
            double[] hatchCoverWidths = GetHatchCoverArrangementHatchCoverWidths(hatchCoverArr, false);
            double width = 0.0;
            for (int iHC = 0; iHC < Math.Min(noOfHatchCovers, hatchCoverWidths.Length); iHC++)
            {
                width += hatchCoverWidths[iHC];
            }
            
            return width;
        }
        
        /// <summary>
        ///     Returns the y positions of the hatch cover boundaries of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the y positions of the hatch covers of, cannot be null.
        /// </param>
        /// <param name="yPos">
        ///     A list to store the y positions of the hatch covers of the specified hatch cover arrangement, cannot be null.
        /// </param>
        static public void GetHatchCoverArrangementHatchCoversYpos(CHatchCoverArr hatchCoverArr, List<double> yPos, bool isDryCargoMultiSupportVessel)
        {
            if (hatchCoverArr == null)
            {
                return;
            }

            if (yPos == null)
            {
                return;
            }

            // The total width counts only the first mNoOfHatchCovers widths, with a minimum of 1.
            // The boundaries below step through every positive width. If an unused slot beyond the
            // cover count still holds a width, the boundaries run past +width/2.
            double width = GetHatchCoverArrangementTotalWidth(hatchCoverArr);
            double[] hcWidth = GetHatchCoverArrangementHatchCoverWidths(hatchCoverArr, isDryCargoMultiSupportVessel);
            // The boundaries are centred on y = 0. Example: widths [5, 5, 0, 0] with 2 covers give
            // boundaries -5, 0, 5. Zero or negative widths add no boundary.
            double yPrev = -width / 2.0;
            yPos.Add(yPrev);
            for (int iHC = 0; iHC < hcWidth.Length; iHC++)
            {
                if (hcWidth[iHC] > 0.0)
                {
                    yPrev += hcWidth[iHC];
                    yPos.Add(yPrev);
                }
            }
        }

        /// <summary>
        ///     Returns the bottom z position of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the bottom z position of, cannot be null.
        /// </param>
        /// <returns>
        ///     The bottom z position, or 0.0 if it is not set.
        /// </returns>
        public double GetHatchCoverArrangementZBottom(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }
            
            if (hatchCoverArr.IsmZBottomNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mZBottom / CsisInterface.mmInMeter;
        }

        /// <summary>
        ///     Updates the bottom z position of the specified hatch cover arrangement.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to update the bottom z position of.
        /// </param>
        public void UpdateHatchCoverArrangementZBottom(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return;
            }

            // If there is no hold below and no cross section is found, tankTop stays 0.0, and the
            // bottom is still overwritten whenever it differs from 0.0.
            double equalZBottomMeter = 1e-06;
            double tankTop = 0.0;

            CCompartment csisComp = CompCmd.GetContainerHoldBelowHatchCoverArr(hatchCoverArr);
            if (csisComp != null)
            {
                double xMin = 0.0, yMin = 0.0, zMin = 0.0, xMax = 0.0, yMax = 0.0, zMax = 0.0;
                CompCmd.GetCSISCompartmentMaxBoundingBox(csisComp, ref xMin, ref yMin, ref zMin, ref xMax, ref yMax, ref zMax);
                // zMax is scaled by mmInMeter here, but the cross section maxZ below is stored as
                // it is. Both paths write straight into mZBottom.
                tankTop = zMax * CsisInterface.mmInMeter;
            }
            else
            {
                double hcArrXAft = GetHatchCoverArrangementXAft(hatchCoverArr);
                double hcArrXFwd = GetHatchCoverArrangementXFwd(hatchCoverArr);

                MCrossSection crossSection = CrossSecCmd.GetCrossSectionAtX((hcArrXAft + hcArrXFwd) / 2.0, null);
                if (crossSection != null)
                {
                    MMinMax minMax = new MMinMax();
                    crossSection.FindMinMax(ref minMax);
                    tankTop = minMax.maxZ;
                }
            }

            // For the long cargo hold case, a bottom already set above 1e-06 is kept. Otherwise
            // the bottom is reset whenever it differs from the computed level by more than 1e-06.
            // mZBottom holds scaled units, so that tolerance and tankTop are compared in those
            // units.
            if (IsDryCargoMultiPurposeVesselWithLongCargoHold)
            {
                if (hatchCoverArr.IsmZBottomNull() || hatchCoverArr.mZBottom <= equalZBottomMeter)
                {
                    hatchCoverArr.mZBottom = tankTop;
                }
            }
            else if (hatchCoverArr.IsmZBottomNull() || Math.Abs(hatchCoverArr.mZBottom - tankTop) > equalZBottomMeter)
            {
                hatchCoverArr.mZBottom = tankTop;
            }
        }

        /// <summary>
        ///     Returns the top z position of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the top z position of, cannot be null.
        /// </param>
        /// <returns>
        ///     The top z position.
        /// </returns>
        public double GetHatchCoverArrangementTop(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            double bottom = GetHatchCoverArrangementZBottom(hatchCoverArr);
            double height = GetHatchCoverArrangementHeight(hatchCoverArr);
            return bottom + height;
        }
        
        /// <summary>
        ///     Returns the stoppers of the specified hatch cover arrangement.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the stoppers of, cannot be null.
        /// </param>
        /// <param name="stoppers">
        ///     A list to store the stoppers of the specified hatch cover arrangement, cannot be null.
        /// </param>
        static public void GetHatchCoverArrangementStoppers(CHatchCoverArr hatchCoverArr, List<CStopper> stoppers)
        {
            if (hatchCoverArr == null)
            {
                return;
            }

            if (stoppers == null)
            {
                return;
            }

            CStopper[] csisStoppers = hatchCoverArr.GetCStopperRows();
            if (csisStoppers != null && csisStoppers.Length > 0)
            {
                stoppers.AddRange(csisStoppers);
            }
        }

        /// <summary>
        ///     Returns the vertical type Z stoppers of the specified hatch cover arrangement.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the stoppers of, cannot be null.
        /// </param>
        /// <param name="stoppers">
        ///     A list to store the stoppers of the specified hatch cover arrangement, cannot be null.
        /// </param>
        static public void GetHatchCoverArrangementVerticalStoppersTypeZ(CHatchCoverArr hatchCoverArr, List<CStopper> stoppers)
        {
            if (hatchCoverArr == null)
            {
                return;
            }

            if (stoppers == null)
            {
                return;
            }

            CStopper[] csisStoppers = hatchCoverArr.GetCStopperRows();
            if (csisStoppers != null && csisStoppers.Length > 0)
            {
                foreach (CStopper csisStopper in csisStoppers)
                {
                    if (csisStopper.RowState != DataRowState.Deleted && csisStopper.RowState != DataRowState.Detached &&
                        !csisStopper.IsmSupportTypeNull() && csisStopper.mSupportType == (int)StopperTypeEnum.TypeZ)
                    {
                        stoppers.Add(csisStopper);
                    }
                }
            }
        }

        /// <summary>
        ///     Returns the stoppers of the specified hatch cover arrangement and support type.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the stoppers of, cannot be null.
        /// </param>
        /// <param name="supportType">
        ///     The support type of the hatch cover arrangement stoppers to get.
        /// </param>
        /// <param name="stoppers">
        ///     A list to store the stoppers of the specified hatch cover arrangement and of the specified support type, cannot be null.
        /// </param>
        static public void GetHatchCoverArrangementStoppers(CHatchCoverArr hatchCoverArr, int supportType, 
            List<CStopper> stoppers)
        {
            if (hatchCoverArr == null)
            {
                return;
            }

            if (stoppers == null)
            {
                return;
            }

            List<CStopper> stoppersTmp = new List<CStopper>();
            GetHatchCoverArrangementStoppers(hatchCoverArr, stoppersTmp);

            foreach (CStopper stopper in stoppersTmp)
            {
                if (GetStopperSupportType(stopper) == supportType)
                {
                    stoppers.Add(stopper);
                }
            }

        }

        /// <summary>
        ///     Returns the stoppers of the specified hatch cover arrangement, support type and position.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the stoppers of, cannot be null.
        /// </param>
        /// <param name="supportType">
        ///     The support type of the hatch cover arrangement stoppers to get.
        /// </param>
        /// <param name="miny">
        ///     The minimum y position of the hatch cover arrangement stoppers to get.
        /// </param>
        /// <param name="maxy">
        ///     The maximum y position of the hatch cover arrangement stoppers to get.
        /// </param>
        /// <param name="stoppers">
        ///     A list to store the stoppers of the specified hatch cover arrangement, of the specified support type
        ///     and with the specified position, cannot be null.
        /// </param>
        static public void GetHatchCoverArrangementStoppers(CHatchCoverArr hatchCoverArr, int supportType,
            double miny, double maxy, List<CStopper> stoppers)
        {
            if (hatchCoverArr == null)
            {
                return;
            }

            if (stoppers == null)
            {
                return;
            }

            List<CStopper> stoppersTmp = new List<CStopper>();
            GetHatchCoverArrangementStoppers(hatchCoverArr, supportType, stoppersTmp);
            foreach (CStopper stopper in stoppersTmp)
            {
                double tmpy = GetStopperYPos(stopper);
                if (tmpy >= miny && tmpy <= maxy)
                {
                    stoppers.Add(stopper);
                }
            }
        }
        
        /// <summary>
        ///     Returns the default width of the specified hatch cover arrangement.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the default width, cannot be null.
        /// </param>
        /// <returns>
        ///     The default width.
        /// </returns>
        public double GetHatchCoverArrangementDefaultWidth(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            double xAft = GetHatchCoverArrangementXAft(hatchCoverArr);
            double xFwd = GetHatchCoverArrangementXFwd(hatchCoverArr);
            return GetHatchCoverArrangementDefaultWidth(xAft, xFwd);
        }
        
        /// <summary>
        ///     Returns the default width of the hatch cover arrangement from the specified parameters.
        /// </summary>
        /// <param name="xAft">
        ///     The aft position of the hatch cover arrangement in meters.
        /// </param>
        /// <param name="xFwd">
        ///     The fwd position of the hatch cover arrangement in meters.
        /// </param>
        /// <returns>
        ///     The default width in meters.
        /// </returns>
        public double GetHatchCoverArrangementDefaultWidth(double xAft, double xFwd)
        {
            double width = 0.0;

            CCompartment csisComp = CompCmd.GetContainerHoldBelowHatchCoverArr(xAft, xFwd);
            if (csisComp != null)
            {
                Vector cMin = new Vector();
                Vector cMax = new Vector();
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, cMin, cMax);
                width = cMax.y - cMin.y;
                // The width is at least the hold's hatch breadth. Without a hold below, the ship
                // breadth B is used, and without that, 0.0.
                width = Math.Max(width, FEMCommands_Compartments.GetCSISCompartmentBreadthOfHatch(csisComp));
            }
            else if (CrossSecCmd?.ShipHM?.CsisShip?.ShipData?.CVesselPrincipleDataAttr.IsmBNull() == false)
            {
                width = CrossSecCmd.ShipHM.CsisShip.ShipData.CVesselPrincipleDataAttr.mB;
            }

            return width;
        }
        
        /// <summary>
        ///     Returns the free space on deck for stacks of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the free space on deck for stacks of, cannot be null.
        /// </param>
        /// <returns>
        ///     The free space on deck for stacks.
        /// </returns>
        public static double GetHatchCoverArrangementFreeSpaceStacks(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            if (hatchCoverArr.IsmFreeSpaceStacksNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mFreeSpaceStacks / CsisInterface.mmInMeter;
        }
        
        /// <summary>
        ///     Returns the stanchions position input of the specified hatch cover arrangement.
        /// </summary>
        public static StanchionsPosEnum GetHatchCoverArrangementStanchionsPosInput(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return StanchionsPosEnum.DeckCorner;
            }

            if (hatchCoverArr.IsmStanchionsPosInputNull())
            {
                return StanchionsPosEnum.DeckCorner;
            }

            return (StanchionsPosEnum)hatchCoverArr.mStanchionsPosInput;
        }
        
        /// <summary>
        ///     Returns the aft position of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the aft position of, cannot be null.
        /// </param>
        /// <returns>
        ///     The aft position.
        /// </returns>
        public static double GetHatchCoverArrangementStanchionPosAft(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            if (hatchCoverArr.IsmStanchionPosAftNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mStanchionPosAft / CsisInterface.mmInMeter;
        }
        
        /// <summary>
        ///     Returns the mid position of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the mid position of, cannot be null.
        /// </param>
        /// <returns>
        ///     The mid position.
        /// </returns>
        public static double GetHatchCoverArrangementStanchionPosMid(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            if (hatchCoverArr.IsmStanchionPosMidNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mStanchionPosMid / CsisInterface.mmInMeter;
        }
        
        /// <summary>
        ///     Returns the fwd position of the specified hatch cover arrangement in meters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to get the fwd position of, cannot be null.
        /// </param>
        /// <returns>
        ///     The fwd position.
        /// </returns>
        public static double GetHatchCoverArrangementStanchionPosFwd(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return 0.0;
            }

            if (hatchCoverArr.IsmStanchionPosFwdNull())
            {
                return 0.0;
            }

            return hatchCoverArr.mStanchionPosFwd / CsisInterface.mmInMeter;
        }
        
        /// <summary>
        ///     Returns true if the specified hatch cover arrangement has space for containers that are at least 80% of the length of a
        ///     40ft standard container. The method returns false otherwise.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to check if it has space for containers that are at least 80% 
        ///     of the length of a 40ft standard container, cannot be null.
        /// </param>
        /// <returns>
        ///     True if the specifed hatch cover arrangement has space for containers that are at least 80% of the 
        ///     length of a 40ft standard container, otherwise false.
        /// </returns>
        public static bool GetHatchCoverArrangement40ft(CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return false;
            }

            double xAft = GetHatchCoverArrangementXAft(hatchCoverArr);
            double xFwd = GetHatchCoverArrangementXFwd(hatchCoverArr);
            // Compares the arrangement length against 80 % of the length of container type 1.
            return (xFwd - xAft) > 0.8 * FEMCommands_Containers.GetContainerLength(1);
        }
        
        /// <summary>
        ///     Returns the hatch cover arrangements of the specified Csis ship.
        /// </summary>
        /// <param name="hatchCoverArrangements">
        ///     A list to store the hatch cover arrangements of the specified Csis ship, cannot be null.
        /// </param>
        public void GetHatchCoverArrangements(List<CHatchCoverArr> hatchCoverArrangements)
        {
            if (hatchCoverArrangements == null)
            {
                return;
            }

            if (_csisCompAndLoadsDS == null)
            {
                return;
            }

            foreach (CHatchCoverArr hatchCoverArrangement in _csisCompAndLoadsDS.CHatchCoverArrTable)
            {
                if (hatchCoverArrangement != null)
                {
                    if (hatchCoverArrangement.RowState != DataRowState.Deleted && hatchCoverArrangement.RowState != DataRowState.Detached)
                    {
                        hatchCoverArrangements.Add(hatchCoverArrangement);
                    }
                }
            }
        }
        
        /// <summary>
        ///		Returns the hatch cover arrangements relevant for the specified CCompartment.
		/// </summary>
		/// <param name="csisComp">
		///		The CCompartment to return the relevant hatch cover arrangement for, cannot be null.
		/// </param>
		/// <param name="hatchCoverArrangements">
		///		A list to store the relevant hatch cover arrangement for the specified CCompartment, cannot be null.
		/// </param>
		public void GetHatchCoverArrangements(CCompartment csisComp, List<CHatchCoverArr> hatchCoverArrangements)
		{
			if (csisComp == null)
			{
				return;
			}

			if (hatchCoverArrangements == null)
			{
				return;
			}

			Vector cMin = new Vector();
			Vector cMax = new Vector();
			FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, cMin, cMax);

			List<CHatchCoverArr> possibleHatchCoverArr = new List<CHatchCoverArr>();
			GetHatchCoverArrangements(possibleHatchCoverArr);

            foreach (var hatchCoverArr in possibleHatchCoverArr)
			{
				double xAftHCArr = GetHatchCoverArrangementXAft(hatchCoverArr);
				double xFwdHCArr = GetHatchCoverArrangementXFwd(hatchCoverArr);
				double xMidHCArr = 0.5 * (xAftHCArr + xFwdHCArr);
				// Arrangements are matched by midpoint, strictly inside the compartment's x
				// bounding box. An arrangement straddling two holds goes to only one of them.
				if (xMidHCArr > cMin.x && xMidHCArr < cMax.x)
				{
					hatchCoverArrangements.Add(hatchCoverArr);
				}
			}
		}
        
        /// <summary>
        ///     Returns true if the hatch cover arrangements could be retrieved for the specified
        ///     container bays.
        ///     
        ///     The hatch cover arrangements are returned via the specified list. Note that the 
        ///     length of this list will be equal to the size of the container bays list, and that for each 
        ///     index an entry corresponding to the container bay is returned. If a container bay does
        ///     not have a corresponding hatch cover arrangement, the corresponding entry will be null.
        ///     
        ///     Finally, deck area arrangements (arrangements without hatch covers) are placed into
        ///     free entries of the returned list.
        /// </summary>
        /// <param name="containerBays">
        ///     The container bays to retrieve the corresponding hatch cover arrangements for, cannot be null.
        /// </param>
        /// <param name="hatchCoverArrangements">
        ///     A list to store the hatch cover arrangements corresponding to the specified container bays, cannot be null.
        /// </param>
        /// <param name="message">
        ///     A string for a status message.
        /// </param>
		/// <returns>
        ///     True if the methods returns successfully, otherwise false.
		/// </returns>
        public bool GetHatchCoverArrangements(List<CContainerBay> containerBays, List<CHatchCoverArr> hatchCoverArrangements, ref string message)
        {
            if (containerBays == null)
            {
                return false;
            }

            if (hatchCoverArrangements == null)
            {
                return false;
            }

            // Set all hatch cover arrangements to be equal to null if they have not already been initialized.
            if (hatchCoverArrangements.Count <= 0)
            {
                for (int i = 0; i < containerBays.Count; i++)
                {
                    hatchCoverArrangements.Add(null);
                }
            }

            // Iterate over the container bays and retrieve the corresponding hatch cover arrangements.
            for (int i = 0; i < containerBays.Count; i++)
            {
                hatchCoverArrangements[i] = GetHatchCoverArrangement(containerBays[i]);
            }

            // Add the deck area arrangements.
            AddDeckAreaArrangement(hatchCoverArrangements);

            return true;
        }

        /// <summary>
        ///     Returns the hatch cover arrangement corresponding to the specified container bay.
        /// </summary>
        /// <param name="containerBay">
        ///     The container bay to return the corresponding hatch cover arrangement for, cannot be null.
        /// </param>
        /// <returns>
        ///     The hatch cover arrangement corresponding to the specifed container bay, or null if no hatch
        ///     cover arrangement exists for the container bay.
        /// </returns>
        public CHatchCoverArr GetHatchCoverArrangement(CContainerBay containerBay)
        {
            if (containerBay == null)
            {
                return null;
            }

            // Get the aft, fwd and mid positions of the container bay.
            double xAft = FEMCommands_Compartments.GetCSISContainerBayXAft(containerBay);
            double xFwd = FEMCommands_Compartments.GetCSISContainerBayXFwd(containerBay);
            double xMid = 0.5 * (xAft + xFwd);

            List<CHatchCoverArr> hatchCoverArrangements = new List<CHatchCoverArr>();
            GetHatchCoverArrangements(hatchCoverArrangements);

            // Select the hatch cover arrangement whose mid point lies within the container bay
            // and is closest to the mid point of the container bay.
            CHatchCoverArr hatchCoverArrangement = null;
            double distanceMin = double.MaxValue;
            foreach (var c in hatchCoverArrangements)
            {
                double xMidHCArr = 0.5 * (GetHatchCoverArrangementXAft(c) + GetHatchCoverArrangementXFwd(c));

                double distance = Math.Abs(xMid - xMidHCArr);
                // The arrangement midpoint must lie strictly between the bay ends. Among those,
                // the one closest to the bay midpoint wins. On a tie the earlier table row stays,
                // because the comparison is strict.
                if (distance < distanceMin && xMidHCArr > xAft && xMidHCArr < xFwd)	// Check if within the bounds in x axis.
                {
                    hatchCoverArrangement = c;
                    distanceMin = distance;
                }
            }

            return hatchCoverArrangement;
        }

        /// <summary>
        ///     Adds all relevant hatch cover and deck area arrangements to the specified hatch cover and deck area
        ///     arrangement list.
        ///     
        ///     The intention is that after adding the deck area arrangements, you will have a list that
        ///     contains all continuous areas of the deck of the ship (whether there are or are not 
        ///     hatch covers on them).
        /// </summary>
        /// <param name="relevantHatchCoverAndDeckAreaArrangements">
        ///     The hatch cover arrangement and deck area arrangement list to add the deck area arrangements to,
        ///     cannot be null or empty.
        /// </param>
        public void AddDeckAreaArrangement(List<CHatchCoverArr> relevantHatchCoverAndDeckAreaArrangements)
        {
            if (relevantHatchCoverAndDeckAreaArrangements == null)
            {
                return;
            }

            List<CHatchCoverArr> possibleHatchCoverAndDeckAreaArrangements = new List<CHatchCoverArr>();
            GetHatchCoverArrangements(possibleHatchCoverAndDeckAreaArrangements);
            foreach (var hatchCoverArrangement in possibleHatchCoverAndDeckAreaArrangements)
            {
                // Only arrangements with zero hatch covers count as deck areas here.
                // mNoOfHatchCovers is read without a null check, so a row with that field unset
                // throws from the typed accessor instead of being skipped.
                if (hatchCoverArrangement.mNoOfHatchCovers == 0 && !relevantHatchCoverAndDeckAreaArrangements.Contains(hatchCoverArrangement))
                {
                    // clearedAxialPos is the fwd end of the last non-null entry seen so far. A
                    // deck area may only fill a null slot whose predecessor ends aft of the deck
                    // area's aft end. Example: entries [A(0..10), null, B(20..30)] and a deck area
                    // with xAft 12 puts the deck area at index 1, because 12 > 10.
                    double clearedAxialPos = 0.0;
                    for (int iHCA = 0; iHCA < relevantHatchCoverAndDeckAreaArrangements.Count; iHCA++)
                    {
                        CHatchCoverArr existingArr = relevantHatchCoverAndDeckAreaArrangements[iHCA];
                        if (existingArr == null)
                        {
                            if (GetHatchCoverArrangementXAft(hatchCoverArrangement) > clearedAxialPos)
                            {
                                relevantHatchCoverAndDeckAreaArrangements[iHCA] = hatchCoverArrangement;
                                // Each deck area takes at most the first qualifying null slot. A
                                // deck area that fits nowhere is left out of the list.
                                break;
                            }
                        }
                        else
                        {
                            clearedAxialPos = GetHatchCoverArrangementXFwd(existingArr);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///     Returns the hatch cover arrangement with the specified ID.
        /// </summary>
        /// <param name="hatchCoverArrId">
        ///     The id of the hatch cover arrangement to return.
        /// </param>
        /// <returns>
        ///     The hatch cover arrangement with the specified id, or null if there is no hatch cover 
        ///     arrangement with the specified id.
        /// </returns>
        public CHatchCoverArr GetHatchCoverArrangement(string hatchCoverArrId)
        {
            if (_csisCompAndLoadsDS == null)
            {
                return null;
            }

            CHatchCoverArr hatchCoverArr = null;
            // No break here, so if several live rows share the same C_OID the last one in table
            // order is returned.
            foreach (CHatchCoverArr tmp in _csisCompAndLoadsDS.CHatchCoverArrTable)
            {
                if (tmp != null)
                {
                    if (tmp.RowState != DataRowState.Deleted && tmp.RowState != DataRowState.Detached)
                    {
                        if (!tmp.IsC_OIDNull() && tmp.C_OID == hatchCoverArrId)
                        {
                            hatchCoverArr = tmp;
                        }
                    }
                }
            }
            return hatchCoverArr;
        }
        
        public void UpdateHatchCoverArrangementsZBottom()
        {
            List<CHatchCoverArr> hcArrs = new List<CHatchCoverArr>();
            GetHatchCoverArrangements(hcArrs);
            foreach (var hca in hcArrs)
            {
                UpdateHatchCoverArrangementZBottom(hca);
            }
        }
        
        /// <summary>
        ///     Creates a new stopper with the specified parameters.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement the stopper belongs to.
        /// </param>
        /// <param name="xPos">
        ///     The x position of the stopper in meters.
        /// </param>
        /// <param name="yPos">
        ///     The y position of the stopper in meters.
        /// </param>
        /// <param name="supportType">
        ///     The supportType of the stopper.
        /// </param>
        /// <returns>
        ///     The new stopper, or null if it was not created.
        /// </returns>
        public CStopper CreateStopper(CHatchCoverArr hatchCoverArr, double xPos, double yPos, int supportType)
        {
            if (_csisCompAndLoadsDS == null)
            {
                return null;
            }

            if (hatchCoverArr == null)
            {
                return null;
            }

            if (hatchCoverArr.IsC_OIDNull())
            {
                return null;
            }

            // The stopper row is linked to its arrangement through the arrangement's C_OID parsed
            // as a Guid. new Guid throws FormatException if C_OID is not in a Guid format.
            CStopper stopper = csisCompAndLoadsDSF.CreateStopper(_csisCompAndLoadsDS, Guid.NewGuid(), new Guid(hatchCoverArr.C_OID));
            if (stopper != null)
            {
                stopper.mXPos = xPos * CsisInterface.mmInMeter;
                stopper.mYPos = yPos * CsisInterface.mmInMeter;
                stopper.mSupportType = supportType;
            }

            return stopper;
        }
        
        /// <summary>
        ///     Creates a new default stopper for the specified hatch cover arrangement.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The specified hatch cover arrangement.
        /// </param>
        /// <returns>
        ///     The new default stopper, or null if there was a problem with the creation.
        /// </returns>
        public CStopper CreateDefaultStopper(CHatchCoverArr hatchCoverArr)
        {
            if (_csisCompAndLoadsDS == null)
            {
                return null;
            }

            if (hatchCoverArr == null)
            {
                return null;
            }

            if (hatchCoverArr.IsC_OIDNull())
            {
                return null;
            }

            CStopper stopper;
            List<double> xPos = new List<double>();
            List<double> yPos = new List<double>();
            List<int> support = new List<int>();
            // If standard stoppers are missing, the first missing standard position is used.
            // Otherwise a fallback stopper is placed at the fwd end on the centre line with
            // support type 0. This relies on StandardStoppersExist returning false only after it
            // has added at least one entry, which the loop in that method guarantees.
            if (!StandardStoppersExist(hatchCoverArr, xPos, yPos, support, false))
            {
                stopper = CreateStopper(hatchCoverArr, xPos[0], yPos[0], support[0]);
            }
            else
            {
                double xFwd = GetHatchCoverArrangementXFwd(hatchCoverArr);
                stopper = CreateStopper(hatchCoverArr, xFwd, 0.0, 0);
            }

            return stopper;
        }

        /// <summary>
        ///     Adds the standard stoppers to the specified hatch cover arrangement and returns 
        ///     them in the specified list. 
        ///     
        ///     The standard stoppers are currently defined according to the technical 
        ///     requirements for loading conditions and hull girder
        ///     bending computations for Ro-Ro vessels, Revision 1, April 2016,
        ///     section 2 and figure 2 on page 7. However if any of the standard
        ///     stoppers already exist as normal stoppers, these will be used
        ///     instead.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to add the standard stoppers to, cannot be null.
        /// </param>
        /// <param name="stoppers">
        ///     A list to store the standard stoppers of the specified hatch cover arrangement, cannot be null.
        /// </param>
        public void CreateStandardStoppers(CHatchCoverArr hatchCoverArr, List<CStopper> stoppers, bool isDryCargoMultiSupportVessel)
        {
            if (hatchCoverArr == null)
            {
                return;
            }
            
            if (stoppers == null)
            {
                return;
            }

            if (_csisCompAndLoadsDS == null)
            {
                return;
            }

            // Create all default stopper positions.
            List<double> xPos = new List<double>();
            List<double> yPos = new List<double>();
            List<int> support = new List<int>();
            if (!StandardStoppersExist(hatchCoverArr, xPos, yPos, support, isDryCargoMultiSupportVessel))
            {
                for (int i = 0; i < xPos.Count; i++)
                {
                    CStopper stopper = CreateStopper(hatchCoverArr, xPos[i], yPos[i], support[i]);
                    if (stopper != null)
                    {
                        stoppers.Add(stopper);
                    }
                }                
            }
        }

        /// <summary>
        ///     Tests whether or not the standard stoppers exist on the specified hatch cover arrangement.
        ///     If they exist, the method returns true, otherwise handing the specified lists optionally
        ///     with the default positions.
        ///     
        ///     The standard stoppers are currently defined according to the technical 
        ///     requirements for loading conditions and hull girder
        ///     bending computations for Ro-Ro vessels, Revision 1, April 2016,
        ///     section 2 and figure 2 on page 7. However if any of the standard
        ///     stoppers already exist as normal stoppers, these will be used
        ///     instead.
        /// </summary>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to test whether or not 
        ///     the standard stoppers exist, cannot be null.
        /// </param>
        /// <param name="xPos">
        ///     An optional list to store the default standard stopper positions in, can be null, in which
        ///     case it is disregarded.
        /// </param>
        /// <param name="yPos">
        ///     An optional list to store the default standard stopper positions in, can be null, in which
        ///     case it is disregarded.
        /// </param>
        /// <param name="support">
        ///     An optional list to store the default standard stopper support types in, can be null, in which
        ///     case it is disregarded.
        /// </param>
        /// <returns>
        ///     True if the standard stoppers exist on the specified hatch cover arrangement, otherwise false.
        /// </returns>
        public bool StandardStoppersExist(CHatchCoverArr hatchCoverArr, List<double> xPos, List<double> yPos, List<int> support, bool isDryCargoMultiSupportVessel)
        {
            if (hatchCoverArr == null)
            {
                return true;
            }

            if (_csisCompAndLoadsDS == null)
            {
                return true;
            }

            List<CStopper> stoppers = new List<CStopper>();
            GetHatchCoverArrangementStoppers(hatchCoverArr, stoppers);

            // Get the positions.
            double xAft = GetHatchCoverArrangementXAft(hatchCoverArr);
            double xFwd = GetHatchCoverArrangementXFwd(hatchCoverArr);
            double xMid = 0.5 * (xAft + xFwd);

            // Get the widths.
            List<double> yPosHatchCoverArrBoundaries = new List<double>();
            GetHatchCoverArrangementHatchCoversYpos(hatchCoverArr, yPosHatchCoverArrBoundaries, isDryCargoMultiSupportVessel);

            // The flag starts true, so an arrangement with fewer than two y boundaries reports
            // that the stoppers exist and adds no positions.
            bool standardStoppersExist = true;
            // Add standard stoppers to any dimensions without standard stoppers.
            for (int iHCBoundary = 0; iHCBoundary < yPosHatchCoverArrBoundaries.Count - 1; iHCBoundary++)
            {
                if (isDryCargoMultiSupportVessel)
                {
                    double yAft = yPosHatchCoverArrBoundaries[iHCBoundary];
                    double yFwd = yPosHatchCoverArrBoundaries[iHCBoundary + 1];
                    double ySmallPos = yAft;
                    double ySmallNeg = yFwd;
                    // ySmallPos and ySmallNeg are ±half of hatch cover 2's stored width, converted
                    // to metres. Example: mWidthHC2 of 8 m gives ySmallPos = -4 and ySmallNeg = 4.
                    // Without that width, both fall back to the strip's own boundaries.
                    if (!hatchCoverArr.IsmWidthHC2Null())
                    {
                        ySmallPos = -hatchCoverArr.mWidthHC2 / (2.0 * CsisInterface.mmInMeter);
                        ySmallNeg = -ySmallPos;
                    }

                    // Select the relevant stoppers.
                    CStopper xAftYAftStopper = null;
                    CStopper xAftYFwdStopper = null;
                    CStopper xFwdYAftStopper = null;
                    CStopper xFwdYFwdStopper = null;
                    // In this branch the matching does not look at y strip bounds. The last
                    // stopper in the list that meets a condition wins, and one stopper can fill
                    // several roles at once. For example, a stopper fwd of xMid with y > 0 inside
                    // the x range counts as both the fwd-y and the fwd-x stopper.
                    foreach (var stopper in stoppers)
                    {
                        double xPosStopper = GetStopperXPos(stopper);
                        double yPosStopper = GetStopperYPos(stopper);
                        if (yPosStopper > 0.0 && xPosStopper > xAft && xPosStopper < xFwd)
                        {
                            xFwdYFwdStopper = stopper;
                        }
                        if (yPosStopper < 0.0 && xPosStopper > xAft && xPosStopper < xFwd)
                        {
                            xFwdYAftStopper = stopper;
                        }
                        if (xPosStopper < xMid)
                        {
                            xAftYAftStopper = stopper;
                        }
                        if (xPosStopper > xMid)
                        {
                            xAftYFwdStopper = stopper;
                        }
                    }

                    if (xFwdYFwdStopper == null)
                    {
                        standardStoppersExist = false;
                        xPos?.Add(xMid);
                        yPos?.Add((yFwd + ySmallNeg) / 2.0);
                        support?.Add((int)StopperTypeEnum.TypeY);
                    }
                    if (xFwdYAftStopper == null)
                    {
                        standardStoppersExist = false;
                        xPos?.Add(xMid);
                        yPos?.Add((yAft + ySmallPos) / 2.0);
                        support?.Add((int)StopperTypeEnum.TypeYn);
                    }
                    // One missing aft-x stopper adds two TypeZ positions, one at each strip edge.
                    // The missing fwd-x case below likewise adds two TypeZ positions at ±ySmall.
                    if (xAftYAftStopper == null)
                    {
                        standardStoppersExist = false;
                        xPos?.Add(xAft);
                        yPos?.Add(yAft);
                        support?.Add((int)StopperTypeEnum.TypeZ);
                        xPos?.Add(xAft);
                        yPos?.Add(yFwd);
                        support?.Add((int)StopperTypeEnum.TypeZ);
                    }
                    if (xAftYFwdStopper == null)
                    {
                        standardStoppersExist = false;
                        xPos?.Add(xFwd);
                        yPos?.Add(ySmallPos);
                        support?.Add((int)StopperTypeEnum.TypeZ);
                        xPos?.Add(xFwd);
                        yPos?.Add(ySmallNeg);
                        support?.Add((int)StopperTypeEnum.TypeZ);
                    }
                }
                else
                {
                    double yAft = yPosHatchCoverArrBoundaries[iHCBoundary];
                    double yFwd = yPosHatchCoverArrBoundaries[iHCBoundary + 1];
                    // The strip midpoint is rounded to whole metres, half away from zero. Example:
                    // boundaries -6.5 and 0 give -3.25, which rounds to -3, so yMid can fall
                    // outside a strip narrower than 1 m.
                    double yMid = Math.Round(0.5 * (yAft + yFwd), 0, MidpointRounding.AwayFromZero);

                    // Select the relevant stoppers.
                    CStopper xAftYAftStopper = null;
                    CStopper xFwdYAftStopper = null;
                    foreach (var stopper in stoppers)
                    {
                        double xPosStopper = GetStopperXPos(stopper);
                        double yPosStopper = GetStopperYPos(stopper);
                        // A stopper belongs to a strip when yAft ≤ y < yFwd. A stopper exactly on
                        // the outermost fwd boundary therefore matches no strip.
                        if (xPosStopper < xMid && yPosStopper >= yAft && yPosStopper < yFwd)
                        {
                            xAftYAftStopper = stopper;
                        }
                        if (xPosStopper > xMid && yPosStopper >= yAft && yPosStopper < yFwd)
                        {
                            xFwdYAftStopper = stopper;
                        }
                    }

                    if (xAftYAftStopper == null)
                    {
                        standardStoppersExist = false;
                        // A missing aft stopper is placed at xAft as TypeX, and a missing fwd
                        // stopper at xFwd as TypeY. Both go at the strip's rounded mid y.
                        xPos?.Add(xAft);
                        yPos?.Add(yMid);
                        support?.Add((int)StopperTypeEnum.TypeX);
                    }
                    if (xFwdYAftStopper == null)
                    {
                        standardStoppersExist = false;
                        xPos?.Add(xFwd);
                        yPos?.Add(yMid);
                        support?.Add((int)StopperTypeEnum.TypeY);
                    }
                }
            }

            return standardStoppersExist;
        }

        /// <summary>
        ///     Deletes the specified stopper.
        /// </summary>
        /// <param name="stopper">
        ///     The stopper to delete, cannot be null.
        /// </param>
        public void DeleteStopper(CStopper stopper)
        {
            stopper?.Delete();
        }

        /// <summary>
        ///     Duplicates the specified stopper to the specified hatch cover arrangement
        ///     with the specified spatial relation from the original stopper.
        /// </summary>
        /// <param name="stopper">
        ///     The stopper to duplicate, cannot be null.
        /// </param>
        /// <param name="hatchCoverArr">
        ///     The hatch cover arrangement to assign the new duplicates to, cannot be null.
        /// </param>
        /// <param name="dx">
        ///     The x distance from the original arrangement in meters.
        /// </param>
        /// <param name="dy">
        ///     The y distance from the original arrangement in meters.
        /// </param>
        /// <returns>
        ///     The duplicate stopper.
        /// </returns>
        public CStopper DuplicateStopper(CStopper stopper, CHatchCoverArr hatchCoverArr, 
            double dx, double dy)
        {
            if (stopper == null)
            {
                return null;
            }
            
            if (hatchCoverArr == null)
            {
                return null;
            }

            double xPos = dx + GetStopperXPos(stopper);
            double yPos = dy + GetStopperYPos(stopper);
            int supportType = GetStopperSupportType(stopper);
            return CreateStopper(hatchCoverArr, xPos, yPos, supportType);
        }

        /// <summary>
        ///     Returns the xPos of the specified stopper in meters.
        /// </summary>
        /// <param name="stopper">
        ///     The stopper to get the xPos of, cannot be null.
        /// </param>
        /// <returns>
        ///     The xPos, or 0.0 if it is not set.
        /// </returns>
        public static double GetStopperXPos(CStopper stopper)
        {
            if (stopper == null)
            {
                return 0.0;
            }

            if (stopper.IsmXPosNull())
            {
                return 0.0;
            }

            return stopper.mXPos / CsisInterface.mmInMeter;
        }

        /// <summary>
        ///     Returns the yPos of the specified stopper in meters.
        /// </summary>
        /// <param name="stopper">
        ///     The stopper to get the yPos of, cannot be null.
        /// </param>
        /// <returns>
        ///     The yPos, or 0.0 if it is not set.
        /// </returns>
        static public double GetStopperYPos(CStopper stopper)
        {
            if (stopper == null)
            {
                return 0.0;
            }

            if (stopper.IsmYPosNull())
            {
                return 0.0;
            }

            return stopper.mYPos / CsisInterface.mmInMeter;
        }

        /// <summary>
        ///     Returns the support type of the specified stopper.
        /// </summary>
        /// <param name="stopper">
        ///     The stopper to get the support type of, cannot be null.
        /// </param>
        /// <returns>
        ///     The support type, or 0 if it is not set.
        /// </returns>
        static public int GetStopperSupportType(CStopper stopper)
        {
            if (stopper == null)
            {
                return 0;
            }

            if (stopper.IsmSupportTypeNull())
            {
                return 0;
            }

            return stopper.mSupportType;
        }

        /// <summary>
        ///     Returns the minimum and maximum x and y coordinates of the specified list
        ///     of stopper objects.
        /// </summary>
        /// <param name="stoppers">
        ///     The stoppers to get the bounding box of, cannot be null.
        /// </param>
        /// <param name="pMin">
        ///     The minimum coordinate point of the specified list of stoppers, cannot be null.
        /// </param>
        /// <param name="pMax">
        ///     The maximum coordinate point of the specified list of stoppers , cannot be null.
        /// </param>
        static public void GetStoppersBoundingBoxXY(List<CStopper> stoppers, Vector pMin, Vector pMax)
        {
            // 1.) Reset input.
            pMin.init(0.0, 0.0, 0.0);
            pMax.init(0.0, 0.0, 0.0);
            if (stoppers == null)
            {
                return;
            }

            // 2.) Loops over all stoppers and retain min and max coordinates.
            for (int iStopper = 0; iStopper < stoppers.Count; iStopper++)
            {
                CStopper stopper = stoppers[iStopper];
                // The first stopper seeds both corners. If the list is empty, both corners stay at
                // the origin. pMin and pMax are dereferenced before the null check, so they must
                // not be null.
                if (iStopper == 0)
                {
                    pMin.x = GetStopperXPos(stopper);
                    pMax.x = GetStopperXPos(stopper);
                    pMin.y = GetStopperYPos(stopper);
                    pMax.y = GetStopperYPos(stopper);
                }
                else
                {
                    pMin.x = Math.Min(pMin.x, GetStopperXPos(stopper));
                    pMax.x = Math.Max(pMax.x, GetStopperXPos(stopper));
                    pMin.y = Math.Min(pMin.y, GetStopperYPos(stopper));
                    pMax.y = Math.Max(pMax.y, GetStopperYPos(stopper));
                }
            }
        }
	}
}
