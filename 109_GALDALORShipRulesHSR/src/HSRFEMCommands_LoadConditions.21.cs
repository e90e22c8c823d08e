/*
 * Copies the selected load conditions into the XML store and into a session text file, and creates
 * default compartment loads for load conditions that lack them: dry cargo loads for cargo holds,
 * liquid loads for every other compartment type. It also works out the transverse bulkhead
 * positions around a mid hold, the target calculation positions for the VBM, VSF, HBM and TM
 * checks, and a still-water bending moment read from a curve. Both copy methods return at once on
 * an empty _csisLoadConditionIDs list; otherwise they call GetVesselData and GetCommonData before
 * any load condition row is read. Rows are looked up by ID in
 * _csisCompAndLoadsDS.CLoadConditionTable. Most positional helpers rest on
 * GetTransverseBulkheadPositionsForMidHold, which brackets a hold's x position between two
 * consecutive main transverse bulkheads.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Copy From API to XML Database
        //====================================================================

        public override void CopyLoadConditionsToXML()
        {
            // An empty selection returns before any data is read or the progress bar is touched,
            // so nothing is logged or saved.
            if (this._csisLoadConditionIDs.Count <= 0) return;

            // Vessel and common data are read once here, ahead of every CreateXMLLoadCondition
            // call in the loop below.
            this.GetVesselData();
            GetCommonData();

            base.LogFileFlush();

            // The maximum is the ID count plus two: one step per ID, one after the loop and one
            // after the heavy unit loads. For example, 3 IDs give a maximum of 5, reached as 3 + 1
            // + 1.
            base.SetProgressBarMaximum(this._csisLoadConditionIDs.Count + 2);

            // Holds every XML name handed out during this call, so GetXMLLoadCondName can spot a
            // repeated name. It starts empty on each call, so names from earlier exports are not
            // compared.
            List<string> loadCondNamesCopied = new List<string>();
            for (int i = 0; i < this._csisLoadConditionIDs.Count; i++)
            {
                // The step is taken before the skip checks, so skipped IDs still advance the bar
                // and the total still reaches the ID count plus two.
                base.IncrementProgressBar();
                string iD = this._csisLoadConditionIDs[i];
                // A null result means no row matches the ID; such IDs are skipped, as are rows
                // that are deleted or detached from the table.
                CLoadCondition csisLoadCondition = LoadConditionDSF.GetLoadConditionByOID(this._csisCompAndLoadsDS.CLoadConditionTable, iD);
                if (csisLoadCondition == null) continue;
                if (csisLoadCondition.RowState == System.Data.DataRowState.Deleted) continue;
                if (csisLoadCondition.RowState == System.Data.DataRowState.Detached) continue;

                // Rows with no OID, mid hold number or name are left out of the XML; the name and
                // OID are needed below to build a unique XML name.
                if ((csisLoadCondition.IsC_OIDNull()) || (csisLoadCondition.IsmMidHoldNoNull()) || (csisLoadCondition.IsmNameNull()))
                {
                    continue;
                }

                //-----------------------------------------------                
                string loadCondName = GetXMLLoadCondName(loadCondNamesCopied, csisLoadCondition.mName, csisLoadCondition.C_OID);

                // The adjusted, unique name is used instead of the raw row name.
                CreateXMLLoadCondition(csisLoadCondition, loadCondName);
            }

            // Second-to-last progress step, taken after all load conditions are done.
            base.IncrementProgressBar();

            // Heavy unit loads are copied once for the whole export, not once per load condition.
            base.CopyHeavyUnitLoadsToXml();

           
            base.IncrementProgressBar();

            // Log content is saved only after all conditions and heavy unit loads have been
            // copied.
            base.LogFileSaveContent();
            base.ResetProgressBar();
        }

        /// <summary>
        /// Checks if a given load condition has been already added. If so it generates a new load condition
        /// Name for the load condition too.
        /// </summary>
        /// <param name="loadCondNamesCopied">Output</param>
        static string GetXMLLoadCondName(List<string> loadCondNamesCopied, string loadCondName, string loadCondId)
        {
            // A null or empty name becomes "Unnamed". Two unnamed conditions with IDs A and B
            // therefore come out as "Unnamed" and "Unnamed_ID_B".
            if (string.IsNullOrEmpty(loadCondName))
                loadCondName = "Unnamed";

            //empty spaces are not accepted for this mName when it is being used in the COG definition in the FEModel,
            // as it is being read from a textbox input box. Only '_' work.
            loadCondName = loadCondName.Replace(" ", "_");

            //Sometimes, in the load conditions editor of Nauticus, the user sometimes renames a load condition 
            //to map the name of an existing load condition!.
            if (loadCondNamesCopied.Contains(loadCondName))
                loadCondName = loadCondName + "_ID_" + loadCondId;

            // The returned name, including any "_ID_" suffix, is recorded so that later calls in
            // the same export compare against it. For example, "Full Load" becomes "Full_Load",
            // and a second "Full Load" with ID 42 becomes "Full_Load_ID_42".
            loadCondNamesCopied.Add(loadCondName);
            return loadCondName;
        }

        //====================================================================

        #endregion


        #region Copy from API to Patran Session File
        public override void CopyLoadConditionsToPatran(string sessionFileName,
            LengthUnit lengthUnit, ForceUnit forceUnit, double xAft, double xFwd)
        {
            // Nothing is written, and no file is created, when no load conditions are selected.
            if (this._csisLoadConditionIDs.Count <= 0) return;

            // Length and force units come from the caller. Angle and time units are fixed to
            // degrees and seconds, and all four are set before any output is produced.
            base.SetXMLLengthUnit(lengthUnit);
            base.SetXMLForceUnit(forceUnit);
            base.SetXMLAngleUnit(AngleUnit.deg);
            base.SetXMLTimeUnit(TimeUnit.s);

            // Vessel and common data are loaded before the rows are gathered and written.
            this.GetVesselData();

            GetCommonData();

            // Only a null lookup result is dropped here. Row state and null fields are not checked
            // the way they are in CopyLoadConditionsToXML, so every row that exists for an ID is
            // written.
            List<CLoadCondition> csisLCList = new List<CLoadCondition>();
            for (int i = 0; i < this._csisLoadConditionIDs.Count; i++)
            {
                string iD = this._csisLoadConditionIDs[i];
                CLoadCondition csisLoadCondition = LoadConditionDSF.GetLoadConditionByOID(this._csisCompAndLoadsDS.CLoadConditionTable, iD);
                if (csisLoadCondition != null)
                {
                    csisLCList.Add(csisLoadCondition);
                }

            }

            try
            {
                // One progress step per gathered condition, with no extra steps, unlike the XML
                // copy.
                base.SetProgressBarMaximum(csisLCList.Count);

                // The writer only opens if the file path is writable. Any exception, including an
                // IO failure, resets the progress bar and is shown in a message box.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(sessionFileName, false);
                if (sw != null)
                {
                    // The load application regions are written once for the whole list, before any
                    // per-condition block, so they come first in the file.
                    base.WriteLoadApplicationRegionsToPatran(sw, csisLCList);

                    foreach (CLoadCondition csisLoadCondition in csisLCList)
                    {
                        base.IncrementProgressBar();

                        // The same xAft and xFwd values are passed unchanged to every load
                        // condition.
                        CreatePatranLoadCondition(sw, csisLoadCondition, xAft, xFwd);
                    }

                    // Closing the writer flushes the buffered session text to disk.
                    sw.Close();

                    base.ResetProgressBar();
                }
            }
            catch (Exception ex)
            {
                // Resetting the bar here keeps the progress display from staying part-filled after
                // a failed export.
                base.ResetProgressBar();
                System.Windows.Forms.MessageBox.Show("The Patran session file could not be written.\n" + ex.Message, "Patran export failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion


        /// <summary>
        /// Calls CreateNewCompartmentLoads once per condition with the same compartment list and
        /// the same output list, so compartmentLoads collects new loads for all conditions
        /// together. A null loadingConditions list throws at the foreach.
        /// </summary>
        public void CreateNewCompartmentLoadsForMultiSelectedLoadConditions(List<CLoadCondition> loadingConditions,
            bool fatigue,
            List<CCompartment> compartments, List<CCompLoad> compartmentLoads)
        {
            foreach (CLoadCondition loadCondition in loadingConditions)
            {
                this.CreateNewCompartmentLoads(loadCondition, fatigue, compartments, compartmentLoads);
            }
        }

        /// <summary>
        ///  
        ///  Called from: 
        ///    this.CreateNewCompartmentLoadsForMultiSelectedLoadConditions
        /// 
        /// </summary>
        /// <param name="loadingCondition"> 
        ///     If the compartment is a tank, ...
        ///     If the compartment is a hold, the load type is dry cargo. If the loading condition
        ///     is fatigue the MC1 draught is used to calculate cargo density and to standardized
        ///     the load density to 30 kN/m3, 35 kN/m3. If the loading condition is not fatigue
        ///     the actual condition draught is used to set the cargo density.</param>
        public void CreateNewCompartmentLoads(
            CLoadCondition loadingCondition, 
            bool fatigue,
            List<CCompartment> compartments, List<CCompLoad> compartmentLoads)
        {
            // A missing condition, a null or empty compartment list, or a null output list returns
            // without adding anything.
            if (loadingCondition == null) return;
            if (compartments == null || compartments.Count <= 0) return;
            if (compartmentLoads == null) return;

            // The cast throws InvalidCastException if CompCmd is not an
            // HSRFEMCommands_Compartments object. The cast object supplies the bounding box and
            // hatch volume below.
            HSRFEMCommands_Compartments hsrCompartmentsCommandsObj = ((HSRFEMCommands_Compartments)this.CompCmd);
            FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(loadingCondition);

            foreach (CCompartment compartment in compartments)
            {
                // A fresh list for each compartment, so the count check sees only this
                // compartment's loads in this condition.
                List<CCompLoad> loads = new List<CCompLoad>();
                this.GetCompartmentLoads(loadingCondition, compartment, loads);
                // Only compartments with no existing load in the condition get a new one;
                // compartments that already have loads are left as they are.
                if (loads.Count <= 0) // no existing load
                {
                    int compartmentType = FEMCommands_Compartments.GetCSISCompartmentCSRType(compartment);

                    double xAft = 0.0, xFwd = 0.0;
                    double yTop = 0.0, yBottom = 0.0, zMax = 0.0, zMin = 0.0;
                    double height = 0.0;
                    // The bounding box gives the vertical extent. For example, zMax 12.0 and zMin
                    // 2.0 give a height of 10.0, which is passed as the last argument of
                    // CreateCSISLiquidLoad in the liquid-load paths.
                    hsrCompartmentsCommandsObj.GetCSISCompartmentMaxBoundingBox(compartment, ref xAft, ref xFwd, ref yTop, ref yBottom, ref zMax, ref zMin);
                    height = zMax - zMin;

                    CCompLoad cLoad = null;
                    // Cargo holds get a dry cargo load, except for ballast or harbour fatigue
                    // conditions. Every other compartment type goes to the liquid-load branch.
                    if (compartmentType == (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold)
                    {
                        // cargo density is calculated using MC1 draft, for fatigue loading conditions
                        double Tm = FEMCommands_Compartments.GetCSISCompartmentMh(compartment);
                        double Tmd = FEMCommands_Compartments.GetCSISCompartmentMhd(compartment);
                        double Mfull = HSRFEMCommands_Compartments.GetCSISCompartmentMFull(compartment);
                        double Vcompartment = FEMCommands_Compartments.GetCSISCompartmentVolume(compartment);
                        double Vhatch = hsrCompartmentsCommandsObj.GetCSISCompartmentHatchVolume(compartment);
                        double Vh = Vcompartment - Vhatch;


                        // With fatigue set, the load type, the value passed as the fourth argument
                        // and the final constant all depend on the load condition type.
                        if (fatigue)
                        {
                            double ballastDensity = 0.0;
                            double bulkCargoDensity = 1.025;
                            LoadingTypeEnum loadingCondType = FEMCommands_LoadConditions.GetCSISLoadConditionCondition(loadingCondition);
                            // BulkCargoHold uses load type 5, passes Tm and uses the constant
                            // 30.0.
                            if (loadingCondType == LoadingTypeEnum.BulkCargoHold)
                            {
                                ballastDensity = Tm;

                                bulkCargoDensity = this.GetBulkCargoDensity(5, fatigue, loadingCondType, Tm, Tmd, Vh, Mfull, Vcompartment);

                                cLoad = CreateCSISDryCargoLoad(loadingCondition, compartment, 5, ballastDensity, bulkCargoDensity, 30.0);
                            }
                            else if (loadingCondType == LoadingTypeEnum.BulkCargoDoubleDensityHold)
                            {
                                ballastDensity = Tmd;

                                bulkCargoDensity = this.GetBulkCargoDensity(7, fatigue, loadingCondType, Tm, Tmd, Vh, Mfull, Vcompartment);

                                cLoad = CreateCSISDryCargoLoad(loadingCondition, compartment, 7, ballastDensity, bulkCargoDensity, 35.0);
                            }
                            else if (loadingCondType == LoadingTypeEnum.Ballast || loadingCondType == LoadingTypeEnum.Harbour)
                            {
                                cLoad = CreateCSISLiquidLoad(loadingCondition, compartment, 1, bulkCargoDensity, 0.0, height);
                            }
                            else
                            {
                                // Any other condition type is treated as BulkCargoHold.
                                // BulkCargoHold is also passed to GetBulkCargoDensity instead of
                                // the actual type.
                                ballastDensity = Tm;

                                bulkCargoDensity = this.GetBulkCargoDensity(5, fatigue, LoadingTypeEnum.BulkCargoHold, Tm, Tmd, Vh, Mfull, Vcompartment);
                                
                                cLoad = CreateCSISDryCargoLoad(loadingCondition, compartment, 5, ballastDensity, bulkCargoDensity, 30.0);
                            }
                        }
                        else
                        {
                            double bulkCargoDensity = 1.025;

                            // Without fatigue, the actual condition type goes to
                            // GetBulkCargoDensity, but the load is always type 5 with Tm and 30.0,
                            // whatever the condition type.
                            LoadingTypeEnum eLoadingCondType = FEMCommands_LoadConditions.GetCSISLoadConditionCondition(loadingCondition);
                            bulkCargoDensity = this.GetBulkCargoDensity(5, fatigue, eLoadingCondType, Tm, Tmd, Vh, Mfull, Vcompartment);

                            cLoad = CreateCSISDryCargoLoad(loadingCondition, compartment, 5, Tm, bulkCargoDensity, 30.0);
                        }
                    }//end of if (compartmentType == cargo)
                    else // if (compartmentType == tank)
                    {
                        // Liquid-load branch, used for every compartment type other than cargo
                        // hold.
                        double density = 1.025; 
                        double pvSetting = 0.0;

                        int loadType = 1;
                        // Double bottom tanks map to load type 2, pipe tunnels to 16, and all
                        // other types to 1. The load type then selects which existing loads the
                        // defaults below are copied from.
                        switch (compartmentType)
                        {
                            case (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DoubleBottomTank:
                                loadType = 2;
                                pvSetting = 25.0;
                                break;
                            case (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.PipeTunnel:
                                loadType = 16;
                                break;
                            default:
                                loadType = 1;
                                break;
                        }

                        // density, according to loading condition type
                        density = this.GetDefaultLiquidDensity(loadingCondition, loadType);

                        //pressure valve setting, for Bulk Carrier, According to Patran macro 
                        if (base.IsBulkCarrier)
                        {
                            // On bulk carriers the compartment's own overpressure is used. Other
                            // ship types copy the setting from the first existing load of the same
                            // type in the condition, or fall back to 25.0.
                            pvSetting = FEMCommands_Compartments.GetCSISCompartmentOverpressure(compartment);
                        }
                        else
                        {
                            pvSetting = this.GetDefaultPressureValveSetting(loadingCondition, loadType);
                        }

                        // Density, pressure valve setting and box height are combined into one
                        // liquid load for the compartment.
                        cLoad = CreateCSISLiquidLoad(loadingCondition, compartment, loadType, density, pvSetting, height);
                    }

                    // A null result from either create call is not added to the output list.
                    if (cLoad != null)
                    {
                        compartmentLoads.Add(cLoad);
                    }
                }//end of if (0 == loads.Count) // no existing load
            }//end of  foreach (CCompartment compartment in compartments)
        }

        /// <summary>
        /// Takes the density of the first compartment load in the condition whose load type
        /// matches. With no match, it returns 1.025, or 0.9 for load type 2 when the condition's
        /// mType is 21. For example, mType 21 with no type-2 loads gives 0.9, while an existing
        /// type-2 load of density 1.1 gives 1.1.
        /// </summary>
        private double GetDefaultLiquidDensity(CLoadCondition csisLC, int loadType)
        {
            double density = 1.025;
            if (loadType == 2)
            {
                if (!csisLC.IsmTypeNull() && csisLC.mType == 21)
                {
                    density = 0.9;
                }
            }

            bool foundFlagOK = false;
            CCompLoad[] cCompLoadRows = csisLC.GetCCompLoadRows();
            if (cCompLoadRows != null && cCompLoadRows.Length > 0)
            {
                // The flag ends the loop at the first match, so later loads of the same type do
                // not change the result.
                for (int i = 0; i < cCompLoadRows.Length && !foundFlagOK; i++)
                {
                    CCompLoad cCompLoad = cCompLoadRows[i];
                    // Null entries in the row array are skipped rather than ending the search.
                    if (cCompLoad != null)
                    {
                        int loadTypeCmp = FEMCommands_LoadConditions.GetCSISCompartmentLoadType(cCompLoad);
                        if (loadTypeCmp == loadType)
                        {
                            foundFlagOK = true;
                            density = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(cCompLoad);
                        }
                    }
                }
            }

            return density;
        }

        /// <summary>
        /// Same first-match search as GetDefaultLiquidDensity, but it reads the pressure valve
        /// setting. The default is 25.0 when no load of that type exists.
        /// </summary>
        private double GetDefaultPressureValveSetting(CLoadCondition csisLC, int loadType)
        {
            double pressureValveSetting = 25.0;
            bool foundFlagOK = false;
            CCompLoad[] cCompLoadRows = csisLC.GetCCompLoadRows();
            if (cCompLoadRows != null && cCompLoadRows.Length > 0)
            {
                for (int i = 0; i < cCompLoadRows.Length && !foundFlagOK; i++)
                {
                    CCompLoad cCompLoad = cCompLoadRows[i];
                    if (cCompLoad != null)
                    {
                        int loadTypeCmp = FEMCommands_LoadConditions.GetCSISCompartmentLoadType(cCompLoad);
                        if (loadTypeCmp == loadType)
                        {
                            foundFlagOK = true;
                            pressureValveSetting = FEMCommands_LoadConditions.GetCSISCompartmentLoadPressureValveSettingS(cCompLoad);
                        }
                    }
                }
            }

            return pressureValveSetting;
        }

        #region Database interface class member methods  // compliant format of Nauticus 6.x
        //=====================================================================

        public static AftBulkheadForAdjustmentOfSFEnum GetCSISLoadConditionAftBulkheadForAdjustmentOfSF(CLoadCondition csisLoadCondition)
        {
            // A null row, or a null field, returns the enum's zero value, whichever member that
            // is.
            if (csisLoadCondition == null) return 0;
            if (csisLoadCondition.IsmAftBhdForAdjustmentOfSFNull()) return 0;
            return (AftBulkheadForAdjustmentOfSFEnum)csisLoadCondition.mAftBhdForAdjustmentOfSF;
        }

        /// <summary>
        /// Only the first attribute row is read. With no rows, or a null density factor in that
        /// row, the result is 0.0.
        /// </summary>
        public static double GetCSISCompartmentLoadDensityFactor(CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null) return 0.0;
            double retValue = 0.0;
            CCompLoadAttr[] cCompLoadAttrRows = csisCompLoad.GetCCompLoadAttrRows();
            if (cCompLoadAttrRows != null && cCompLoadAttrRows.Length > 0 && !cCompLoadAttrRows[0].IsmDensityFactorNull()) retValue = cCompLoadAttrRows[0].mDensityFactor;
            return retValue;
        }

        //=====================================================================
        #endregion

        /// <summary>
        ///  Return a vector with four positions
        ///      Usually it should contain the positions of the transverse bulkhead in the
        ///      mid hold and the transverse bulkhead for the adjacent hold based on the
        ///      position of the bulkhead in xMidTank. 
        ///      The second and third position correspond to the transverse bulkheads in the hold 
        ///      based on xMidTank, that means the bulkheads in the mid hold.
        ///      The first and fourth position correspond to the transverse bulkheads in the 
        ///      adjacent hold based on xMidTank, that means the bulkheads  bordering the 
        ///      adjacent hold.
        ///      Usually, adjacent hold in Aft Mid Hold for Oil Tanker, Chemical Tanker and Ore Carrier
        ///      pay attention to the structures at the end of cargo region or cargo holds
        /// </summary>
        /// <param name="xMidTank"></param>
        /// <param name="bhdPos">Output as four positions: bhdPos[0] < bhdPos[1] < bhdPos[2] < bhdPos[3]</param>
        public override bool GetCargoHoldModelTransverseBulkheadPositions(double xMidTank, List<double> bhdPos)
        {
            // A null list returns false untouched. Otherwise the list is cleared here, and it
            // stays empty if the mid hold's bulkheads cannot be found below.
            if (bhdPos == null) return false;
            bhdPos.Clear();

            //determined the cargo hold in which the position xMidTank is
            int midHoldNo = CompCmd.GetCSISTankHoldNoAtX(xMidTank);

            //obtain the x positions of the two transverse bulkheads bordering the mid cargo hold
            double midHoldBhdAft = 0.0, midHoldBhdFwd = 0.0;

            // The cargo region of the mid hold decides which neighbour bulkhead is looked up
            // directly and which comes from the model extent.
            GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum cargoRegion = CompCmd.GetCargoRegion(midHoldNo);

            if (!this.GetTransverseBulkheadPositionsForMidHold(midHoldNo, out midHoldBhdAft, out midHoldBhdFwd))
                return false;

              double nextHoldBhd = 0.0;
              double bhdForwardOfMidHold = 0, bhdAftOfMidHold = 0;
              double xModelAft = 0.0, xModelFwd = 0.0;
              bool flagOk = true;

              List<double> bhdPositions = new List<double>();
              // All transverse bulkheads in a wide x window are collected, not only the main ones,
              // to search for the neighbour bulkhead near the model end.
              base.TransBhdCmd.GetTransBulkheadPositions(-1000.0, 1000.0, bhdPositions);

              switch (cargoRegion)
              {
                  // In the midship area the aft neighbour is the model's aft end, unless a
                  // bulkhead lies within 2.0 forward of it and aft of the mid hold. For example,
                  // with the model aft end at 10.0, bulkheads at 11.5 and 30.0, and the mid hold
                  // starting at 40.0, the result is 11.5; with the nearest bulkhead at 13.0 it
                  // stays 10.0.
                  case GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.MidshipCargoArea:
                   if (bcCmd.GetFEModelExtent(ref xModelAft, ref xModelFwd))
                   {
                       bhdAftOfMidHold = xModelAft;
                       double minDiffDist = 1e+99;
                       foreach (double position in bhdPositions)
                       {
                           if (position > xModelAft)
                           {
                               if (position < midHoldBhdAft)
                               {
                                   if (position - xModelAft < minDiffDist)
                                   {
                                       minDiffDist = position - xModelAft;
                                       if (minDiffDist < 2.0)
                                       {
                                           bhdAftOfMidHold = position;
                                       }
                                   }
                               }
                           }
                       }
                   }
                   else
                   {
                       // With no model extent, the aft neighbour is the nearest bulkhead aft of
                       // the mid hold. flagOk stays false if there is none.
                       flagOk = false;
                       double minDiffDist = 1e+99;
                       foreach (double position in bhdPositions)
                       {
                           if (position < midHoldBhdAft)
                           {
                                   if (midHoldBhdAft - position < minDiffDist)
                                   {
                                       bhdAftOfMidHold = position;
                                       minDiffDist = midHoldBhdAft - position;
                                       flagOk = true;
                                   }
                           }
                       }
                   }
                   
                   // The forward neighbour is the forward bulkhead of hold midHoldNo − 1. The aft
                   // value from that call lands in nextHoldBhd and is not used further.
                   flagOk = flagOk && this.GetTransverseBulkheadPositionsForMidHold(midHoldNo - 1, out nextHoldBhd, out bhdForwardOfMidHold);
                  break;
                  // Mirror of the midship case: the forward neighbour is the model's forward end,
                  // or a bulkhead within 2.0 aft of it and forward of the mid hold.
                  case GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.AftmostCargoHold: //last hold
                      if (bcCmd.GetFEModelExtent(ref xModelAft, ref xModelFwd))
                      {
                          bhdForwardOfMidHold = xModelFwd;
                          double minDiffDist = 1e+99;
                          foreach (double position in bhdPositions)
                          {
                              if (position < xModelFwd)
                              {
                                  if (position > midHoldBhdFwd)
                                  {
                                      if (xModelFwd - position < minDiffDist)
                                      {
                                          minDiffDist = xModelFwd - position;
                                          if (minDiffDist < 2.0)
                                          {
                                              bhdForwardOfMidHold = position;
                                          }
                                      }
                                  }
                              }
                          }
                      }
                      else
                      {
                          // With no model extent, the forward neighbour is the nearest bulkhead
                          // forward of the mid hold's forward bulkhead.
                          flagOk = false;
                          double minDiffDist = 1e+99;
                          foreach (double position in bhdPositions)
                          {
                                  if (position > midHoldBhdFwd)
                                  {
                                      if (position - midHoldBhdFwd < minDiffDist)
                                      {
                                          bhdForwardOfMidHold = position;
                                          minDiffDist = position - midHoldBhdFwd;
                                          flagOk = true;
                                      }
                                  }
                          }
                      }

                      // The aft neighbour comes from hold midHoldNo + 1, whose aft bulkhead is
                      // written to bhdAftOfMidHold.
                      flagOk = flagOk && this.GetTransverseBulkheadPositionsForMidHold(midHoldNo + 1, out bhdAftOfMidHold, out nextHoldBhd); //few is better, but is closed
                  break;
                  // Other regions take both neighbours from the adjacent holds, midHoldNo + 1 for
                  // aft and midHoldNo − 1 for forward, and either failing lookup clears flagOk.
                  default: // FP: usually for tanker; AP+1: usually for bulk carrier
                      flagOk = flagOk && this.GetTransverseBulkheadPositionsForMidHold(midHoldNo + 1, out bhdAftOfMidHold, out nextHoldBhd);
                      flagOk = flagOk && this.GetTransverseBulkheadPositionsForMidHold(midHoldNo - 1, out nextHoldBhd, out bhdForwardOfMidHold); //few is better, but is closed
                  break;
              }

              // On success the order is aft neighbour, mid hold aft, mid hold forward, forward
              // neighbour.
              if (flagOk)
              {
                  bhdPos.Add(bhdAftOfMidHold);
                  bhdPos.Add(midHoldBhdAft);
                  bhdPos.Add(midHoldBhdFwd);
                  bhdPos.Add(bhdForwardOfMidHold);
              }
              else // this is used in the case of FEModel is not exist, thus there are not enough space for modeling range of hold -1, hold, hold +1
              {                  
                  // On failure the list still gets four entries, but the method returns false. For
                  // example, a mid hold spanning 40.0 to 60.0 gives 0.0, 40.0, 60.0, 70.0.
                  bhdPos.Add(0.0);
                  bhdPos.Add(midHoldBhdAft);
                  bhdPos.Add(midHoldBhdFwd);
                  bhdPos.Add(midHoldBhdFwd + 10.0);
              }
           
            return flagOk;
        }

        public bool GetTransverseBulkheadPositionsForMidHold(int holdNo,
            out double xAft,
            out double xFwd)
        {
            // Both outputs start at 0.0 and stay there when no bracketing pair is found.
            xAft = 0.0; xFwd = 0.0;
            HSRFEMCommands_Compartments cc = ((HSRFEMCommands_Compartments)this.CompCmd);
            // The hold is located by its x position, then bracketed by the main bulkheads found in
            // the −1000 to 1000 window.
            double xMidTank = cc.GetXAtCSISTankHoldNo(holdNo);

            List<double> bhdPos = new List<double>();
            cc.GetMainTransverseBulkheadPositions(-1000.0, 1000.0, bhdPos);
            bool foundFlagOK = false;
            int indexOfBhdAt = -1;
            // Looks for the first consecutive pair in the list with x strictly between them. An x
            // equal to a bulkhead position, or a list with fewer than two entries, gives no match
            // and returns false.
            for (int i = 0; i < bhdPos.Count - 1 && !foundFlagOK; i++)
            {
                double bh1 = bhdPos[i];
                double bh2 = bhdPos[i + 1];
                if (xMidTank > bh1 && xMidTank < bh2)
                {
                    foundFlagOK = true;

                    xAft = bhdPos[i];
                    xFwd = bhdPos[i + 1];
                    indexOfBhdAt = i;
                }
            }

            if (foundFlagOK)
            {
                // For a tanker hold in the midship area, a short bay just aft of the found pair is
                // merged into the hold. With bulkheads at 20, 24 and 44 and x at 34, the pair is
                // 24 to 44 (length 20). The bay aft of it is 4, and 4/20 = 0.2 < 0.5, so xAft
                // becomes 20.
                if (base.IsTanker)
                {
                    if (cc.GetCargoRegion(xMidTank) == CargoRegionEnum.MidshipCargoArea)
                    {
                        // An index of 0 has no bulkhead aft of it, so the merge is skipped.
                        if (indexOfBhdAt > 0)
                        {
                            double holdLength = xFwd - xAft;
                            if ((bhdPos[indexOfBhdAt] - bhdPos[indexOfBhdAt - 1]) / holdLength < 0.50)
                            {
                                xAft = bhdPos[indexOfBhdAt - 1];
                            }
                        }
                    }
                }
            }

            return foundFlagOK;
        }


        /// <summary>
        ///  Calculate the target positions from a given load condition
        ///  Given the load condition, the a mid hold Number can be given, afte that 
        ///  the TransverseBulkheadsPoistion for the mid hold can be given
        ///  then Application Target Postion, primarily according to adjustment SF option, is calculated 
        ///  
        ///  if it is oil Tanker or chemical tanker -> get the bhd pos in Aft/ Fwd of mid hold if the 
        ///     target SF option is AftBhdForMidHold, thus Aft Bhd or Fwd Bhd of mid hold is targeted
        /// </summary>
        public override bool GetTargetTransverseBulkheadPositionsForLoadCondition(CLoadCondition lc,
            out double xAft,
            out double xFwd)
        {
            // Both positions start at 0.0; a null condition returns false with those values.
            xAft = 0.0; xFwd = 0.0;
            if (lc == null) return false;
            bool flagOk = false;

            //The target bulkhead positions are read from the grid in the Load Conditions page, if they have been inputted there.
            if (!lc.IsmPosAftTargetBhdNull() && !lc.IsmPosFwdTargetBhdNull())
            {
                xAft = lc.mPosAftTargetBhd;
                xFwd = lc.mPosFwdTargetBhd;
                flagOk = true;
            }
            else
            {
                int midHoldNo = FEMCommands_LoadConditions.GetCSISLoadConditionMidHoldNo(lc);
                if (this.GetTransverseBulkheadPositionsForMidHold(midHoldNo, out xAft, out xFwd))
                {
                    flagOk = true;
                    // For tankers with the MidHold option, the hold's aft end is moved forward
                    // past a short first bay. With computed limits 20 to 44 and main bulkheads at
                    // 20, 24 and 44, the first gap 4 over the length 24 is below 0.5, so xAft
                    // becomes 24.
                    if (base.IsTanker)
                    {
                        AftBulkheadForAdjustmentOfSFEnum val = GetCSISLoadConditionAftBulkheadForAdjustmentOfSF(lc);
                        if (val == AftBulkheadForAdjustmentOfSFEnum.MidHold)
                        {
                            HSRFEMCommands_Compartments cc = ((HSRFEMCommands_Compartments)this.CompCmd);
                            double xMidTank = cc.GetXAtCSISTankHoldNo(midHoldNo);

                            List<double> bhdPos = new List<double>();
                            // The 0.01 margin keeps bulkheads at the exact hold ends in the list;
                            // the 0.1 check confirms that the first one is the aft end itself.
                            cc.GetMainTransverseBulkheadPositions(xAft - 0.01, xFwd + 0.01, bhdPos);
                            if (bhdPos.Count > 2 && Math.Abs(xAft - bhdPos[0]) < 0.1)
                            {
                                double holdLength = xFwd - xAft;
                                if ((bhdPos[1] - bhdPos[0]) / holdLength < 0.50)
                                {
                                    xAft = bhdPos[1];
                                }
                            }
                        }
                    }
                }
            }
            return flagOk;
        }

        public override bool GetCargoHoldModelFramePositions(List<double> framePositions)
        {
            if (framePositions == null) return false;

            double xModelAft = 0.0, xModelFwd = 0.0;
            // A missing model extent, or a forward end at or aft of the aft end, returns false
            // without adding positions.
            if (!bcCmd.GetFEModelExtent(ref xModelAft, ref xModelFwd)) return false;
            if (xModelFwd <= xModelAft) return false;
            // The range is pulled in by 0.1 at both ends before frames are collected from it.
            this.GetFramePositions(xModelAft + 0.1, xModelFwd - 0.1, framePositions);
            return true;
        }

        //=====================================================================
        // Default target positions for VM Calculation  (Tanker /Bulk) (/Chemical Tanker)
        //=====================================================================

        public static GALDALOR.Nauticus.Hull.CsisModel.Enums.TargetCalculationPositionEnum GetTargetCalcPosVBM(bool fatigue,
            GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum cargoRegion)
        {
            // The fatigue argument does not affect the result. The aftmost hold uses both
            // transverse bulkheads, and every other region uses the maximum within the mid hold.
            TargetCalculationPositionEnum result = TargetCalculationPositionEnum.AtBothTransverseBHDs;
            if (cargoRegion != CargoRegionEnum.AftmostCargoHold)
            {
                result = TargetCalculationPositionEnum.MaxWithinMidHold;
            }
            return result;
        }

        public static GALDALOR.Nauticus.Hull.CsisModel.Enums.TargetCalculationPositionEnum GetTargetCalcPosVSF(bool fatigue,
            GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum cargoRegion)
        {
            // Returns the same position for every fatigue flag and cargo region.
            TargetCalculationPositionEnum result = TargetCalculationPositionEnum.AtAllWFandBHDPositions;

            return result;
        }

        public static GALDALOR.Nauticus.Hull.CsisModel.Enums.TargetCalculationPositionEnum GetTargetCalcPosHBM(bool fatigue,
            GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum cargoRegion)
        {
            //modified: no ui in HM, temporary modifie the target postions for HSR, only two possibilities including Fwd Bhd of MidHold, and MidHold
            TargetCalculationPositionEnum result = TargetCalculationPositionEnum.AtBothTransverseBHDs;
            // Only two outcomes: both bulkheads for the aftmost hold, and the middle of the hold
            // for every other region.
            if (cargoRegion != CargoRegionEnum.AftmostCargoHold)
            {
                result = TargetCalculationPositionEnum.AtMiddleOfHold;
            }
            return result;
        }

        /// <summary>
        ///  //: Tanker, bulk carrier, ore carrier
        /// </summary>
        public double GetDefaultTargetAppPosTM(GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum cargoRegion,
            int midHoldNo,
            GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase)
        {
            // The default is the mid hold's midpoint. When the bulkhead lookup fails, both
            // bulkheads stay 0.0, so the midpoint and every case below give 0.0.
            double xAppPos = 0.0;
            double xMidFwdHoldBhd = 0.0;
            double xMidAftHoldBhd = 0.0;
            // The out parameters receive aft then fwd, so "xMidAftHoldBhd" holds the aft bulkhead
            // and "xMidFwdHoldBhd" holds the forward one. Their average is the hold midpoint,
            // whatever the order.
            bool flagOk = this.GetTransverseBulkheadPositionsForMidHold(midHoldNo, out xMidAftHoldBhd, out xMidFwdHoldBhd);
            double xMidTank = 0.5 * (xMidFwdHoldBhd + xMidAftHoldBhd);
            xAppPos = xMidTank;

            // Bulkhead targets apply only to the load cases accepted by
            // IsCalculationOfTargetTMApplicable; otherwise the midpoint is returned.
            if (IsCalculationOfTargetTMApplicable(loadCase))
            {
                switch (cargoRegion)
                {
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.MidHolds:
                        // The threshold is Lbp − L + 0.531·L. With Lbp 200 and L 195 it is 5 +
                        // 103.545 = 108.545, so a mid hold centred at 100 targets its forward
                        // bulkhead, and one centred at 120 targets its aft bulkhead.
                        double xThreePointSixTwo = this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L + 0.531 * this.ShipHM.MainDimensions.L;
                        if (xMidTank < xThreePointSixTwo)
                        {
                            xAppPos = xMidFwdHoldBhd; //target at bhd of FORE MID hord
                        }
                        else
                        {
                            xAppPos = xMidAftHoldBhd; //target at bhd of AFT MID hord
                        }
                        break;
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.MidshipCargoArea:
                        xAppPos = xMidFwdHoldBhd; //target at bhd of FORE MID hord
                        break;
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.AftmostCargoHold:
                        xAppPos = xMidAftHoldBhd; //target at bhd of AFT MID hord
                        break;
                    // Foremost holds target the aft bulkhead, while FP_and_AP targets the forward
                    // one.
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.ForemostCargoHold:
                        xAppPos = xMidAftHoldBhd; 
                        break;
                    case GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum.FP_and_AP:
                        xAppPos = xMidFwdHoldBhd;
                        break;
                    default:
                        xAppPos = xMidTank;
                        break;
                }
            }

            return xAppPos;
        }


        /// <summary>
        ///  //: Tanker, bulk carrier, ore carrier, mid/bulk
        /// </summary>
        public GALDALOR.Nauticus.Hull.CsisModel.Enums.TargetTMPositionEnum GetTargetCalcPosTM(
            GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum cargoRegion,
            int midHoldNo,
            GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase)
        {
            // MiddleOfHold unless the load case qualifies. MidHolds then chooses a bulkhead by the
            // same threshold as GetDefaultTargetAppPosTM, and every other region returns
            // Calculate.
            TargetTMPositionEnum result = TargetTMPositionEnum.MiddleOfHold;
            if (IsCalculationOfTargetTMApplicable(loadCase))
            {
                if (cargoRegion == CargoRegionEnum.MidHolds)
                {
                    double xFwdBhd = .0, xAftBhd = .0;
                    // Only the midpoint of the two outputs is used, so which variable receives
                    // which bulkhead does not change the result.
                    bool flagOk = this.GetTransverseBulkheadPositionsForMidHold(midHoldNo, out xFwdBhd, out xAftBhd);
                    double xMid = 0.5 * (xFwdBhd + xAftBhd);
                    double xThreePointSixTwo = this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L + 0.531 * this.ShipHM.MainDimensions.L;
                    if (xMid < xThreePointSixTwo)
                    {
                        result = TargetTMPositionEnum.FwdBhd;
                    }
                    else
                    {
                        result = TargetTMPositionEnum.AftBhd;
                    }
                }
                else
                {
                    result = TargetTMPositionEnum.Calculate;                
                }
            }
            return result;
        }

        protected override double GetTargetCalcPosTM(CLoadCondition loadingCondition, List<double> pos)
        {
            // A null condition or list returns 0 without adding anything.
            if (loadingCondition == null) return 0;
            if (pos == null) return 0;

            int midHoldNo = GetCSISLoadConditionMidHoldNo(loadingCondition);

            double fwdBhd = 0.0; double aftBhd = 0.0;
            // The mid hold's bulkheads supply the positions. If the lookup fails, both are 0.0 and
            // those zeros are what get added.
            bool flagOk = this.GetTransverseBulkheadPositionsForMidHold(midHoldNo, out aftBhd, out fwdBhd);

            // FwdBhd and AftBhd add one position each, Calculate adds forward then aft, and any
            // other value adds none.
            switch (GetCSISLoadConditionCalculationPositionTargetTM(loadingCondition))
            {
                case TargetTMPositionEnum.FwdBhd:
                    pos.Add(fwdBhd);
                    break;
                case TargetTMPositionEnum.AftBhd:
                    pos.Add(aftBhd);
                    break;
                case TargetTMPositionEnum.Calculate:
                    pos.Add(fwdBhd);
                    pos.Add(aftBhd);
                    break;
            }
            // The list is not cleared here, so the returned count includes entries the caller had
            // already added.
            return pos.Count;
        }

        private bool IsCalculationOfTargetTMApplicable(HSRLoadCaseEnum loadCase)
        {
            // TM is calculated for dry tankers only
            if (this.IsTanker) return false; //hardcoded for detailed Tanker HBM Fwd

            switch (loadCase)
            {
                // Only these eight OST and OSA load cases return true; every other case falls
                // through to false.
                case HSRLoadCaseEnum.OST_1P:
                case HSRLoadCaseEnum.OST_2P:
                case HSRLoadCaseEnum.OST_1S:
                case HSRLoadCaseEnum.OST_2S:
                case HSRLoadCaseEnum.OSA_1P:
                case HSRLoadCaseEnum.OSA_2P:
                case HSRLoadCaseEnum.OSA_1S:
                case HSRLoadCaseEnum.OSA_2S:
                    return true;
                default:
                    break;
            }
            return false;
        }
        
        private bool IsCalculationOfTargetTMApplicable(CLoadCondition loadingCondition)
        {
            // TM is calculated for dry tankers only
            if (this.IsTanker) return false; //hardcoded for detailed Tanker HBM Fwd

            // The stored load case is cast to the enum and judged by the overload above; a null
            // condition returns false.
            if (loadingCondition == null) return false;
            HSRLoadCaseEnum loadCase = (HSRLoadCaseEnum)GetCSISLoadConditionLoadCase(loadingCondition);
            return this.IsCalculationOfTargetTMApplicable(loadCase);
        }

        private double GetStillWaterBendingMomentFromCurve(HSRLoadScenarioEnum loadScenario,
            bool isSagging, double x)
        {
            // Without ship data the moment is 0.0, and the curve is not read.
            if (this._csisShip == null) return 0.0;

            string strShipType = (string)CSRCurveShipType.HSR;

            // Seagoing curves are the default; only Harbour_S, Harbour_SD and Testing switch to
            // the harbour curve.
            string strCondition = (string)CSRCurveCondition.Seagoing;
            switch (loadScenario)
            {
                case HSRLoadScenarioEnum.Harbour_S:
                case HSRLoadScenarioEnum.Harbour_SD:
                case HSRLoadScenarioEnum.Testing:
                    strCondition = (string)CSRCurveCondition.Harbour;
                    break;
                default:
                    break;
            }

            string strSag = "";
            if (isSagging)
            {
                strSag = (string)CSRCurveHogOrSag.Sagging;
            }
            else
            {
                strSag = (string)CSRCurveHogOrSag.Hogging;
            }
            // The curve is chosen by ship type, bending, condition, hogging or sagging, and still
            // water, then read at x.
            return GetCSISCurveValue(this._csisShip, strShipType,
                (string)CSRCurveBendingOrShear.Bending, strCondition, strSag, (string)CSRCurveStillwaterOrWave.Stillwater,
               x, 1);
        }
    }
}
