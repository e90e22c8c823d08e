/*
 * Builds the container bay list for a compartment load row and decides which columns are visible
 * on the loading condition, compartment load, hatch cover, container-on-deck, deck, point and
 * crane load grids. It also attaches input-disable rules to the grid columns. Every visibility
 * method works the same way: it collects column names in a list, then sets each grid column's
 * Visible to whether its Name is in that list. Rule-dependent choices branch on
 * _ctrl.RuleCategory, where 3 takes the Csrh methods and 4 or 5 take the Rv5 or GalreTo ones. The
 * methods share _ctrl, IsFatigue, _currentLoadCondition and the column fields of the control, and
 * SetDisableRulesCsrh finishes by calling the deck and point load rule setup.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Summary description for LoadCondAndCompLoads.
    /// </summary>
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        /// <summary>
        /// Returns null when the ship's comp-and-loads dataset is missing, when the row has no
        /// compartment reference, or when that reference matches no compartment. Otherwise the list
        /// starts with the row's current bay choice, followed by the bays that
        /// GetEmptyContainerBays reports for the current loading condition. For example, a current
        /// bay with OID "B2" and empty bays "B1" and "B3" gives the entries B2, B1, B3 in that
        /// order.
        /// </summary>
        private List<MELVENIXContainerBayEntry> CreateContainerBaysDataSource(
            CsisModel.CompAndLoadsDS.CCompLoadAttr compLoadAttr)
        {
            // A missing controller, ship or dataset ends here with null instead of a null
            // dereference further down.
            if (_ctrl?.Ship?.CompAndLoads.DataSet == null)
            { 
                return null;
            }
            // The row must exist and hold a compartment OID, because the compartment lookup below
            // needs that OID.
            if (compLoadAttr?.CCompLoad == null || compLoadAttr.CCompLoad.IsrCompartmentNull())
            {
                return null;
            }

            var compAndLoads = _ctrl.Ship.CompAndLoads;
            var compartmentsDS = compAndLoads.DataSet;

            // Looks up the compartment row by OID in the same dataset. If no row matches, the
            // method returns null just below.
            CsisModel.CompAndLoadsDS.CCompartment cComp = CompartmentsDSF.GetCompartmentByOID(compartmentsDS, compLoadAttr.CCompLoad.rCompartment);

            if (cComp == null)
            {
                return null;
            }

            // These are all bay rows of the compartment. They are used only to find the row of the
            // currently chosen bay by its OID.
            CsisModel.CompAndLoadsDS.CContainerBay[] containerBays = cComp.GetCContainerBayRows();
            List<CsisModel.CompAndLoadsDS.CContainerBay> emptyContainerBays = new List<CsisModel.CompAndLoadsDS.CContainerBay>();

            // The empty list is passed in and filled by the call rather than returned. It depends
            // on _currentLoadCondition, so the result changes with the loading condition being
            // edited.
            MelvenixRv5CommandLoad.GetEmptyContainerBays(_currentLoadCondition, cComp, emptyContainerBays);

            var containerBaysList = new List<MELVENIXContainerBayEntry>();

            // Reading a null typed-dataset column through its property would throw. The null is
            // therefore written back as an empty string, which changes the dataset row as a side
            // effect and lets the string comparison below run.
            if (compLoadAttr.IsrContainerBayNull())
            {
                compLoadAttr.rContainerBay = "";
            }
          
            // When no bay is chosen, a single blank entry with an empty OID and an empty name
            // heads the list.
            if(compLoadAttr.rContainerBay == "")
            {
                containerBaysList.Add(new MELVENIXContainerBayEntry("",""));
            }
            else
            {
                // A chosen bay is added only if a row with the same C_OID is among the
                // compartment's bays. If none matches, no entry is added for it. If several rows
                // share the OID, each one is added.
                foreach (CsisModel.CompAndLoadsDS.CContainerBay cBay in containerBays)
                {
                    if (cBay != null && !cBay.IsC_OIDNull() && cBay.C_OID == compLoadAttr.rContainerBay)
                    {
                        string cBayName = "";
                        // A null name becomes an empty string, so every entry carries a non-null
                        // name.
                        if (!cBay.IsmNameNull()) cBayName = cBay.mName;

                        containerBaysList.Add(new MELVENIXContainerBayEntry(cBay.C_OID, cBayName));
                    }
                }
            }

            // The empty bays are appended after the current choice. No check is made here against
            // the entry already added for the chosen bay.
            foreach (CsisModel.CompAndLoadsDS.CContainerBay cBayEmpty in emptyContainerBays)
            {
                string cBayName = "";
                if (!cBayEmpty.IsmNameNull()) cBayName = cBayEmpty.mName;

                containerBaysList.Add(new MELVENIXContainerBayEntry(cBayEmpty.C_OID, cBayName));
            }

            // Each call returns a new list. A row with no bay chosen and no empty bays yields a
            // list holding only the blank entry.
            return containerBaysList;
        }

        /// <summary>
        /// The Loading Conditions tab shows current requirements differently. 
        /// This function only shows the relevant columns for relevant requirement
        /// </summary>
        private void ShowRelevantLoadingConditionColumns()
        {
            // The list starts empty. For a rule category other than 3, 4 or 5 no getter runs, and
            // the loop below hides every loading condition column.
            List<string> relevantColumns = new List<string>();

            // Category 3 uses the Csrh column set, and categories 4 and 5 share the Rv5 set.
            switch (_ctrl.RuleCategory)
            {
                case 3:
                    GetRelevantLoadingConditionColumnsCsrH(relevantColumns);
                    break;
                case 4:
                case 5:
                    GetRelevantLoadingConditionColumnsRv5(relevantColumns);
                    break;
            }

            // Now show only these no matter what requirement:
            foreach (DataGridViewColumn dgvc in dataGridViewLoadingConditions.Columns)
            {
                // Visibility is assigned to every column, so a column whose Name is missing from
                // the list is hidden even if it was shown before. The order and duplicates in the
                // list make no difference, since only membership is checked.
                dgvc.Visible = relevantColumns.Contains(dgvc.Name);
            }
        }

        /// <summary>
        /// Sets for the CSR-H (both Secondary and Primary) rules which columns in the
        /// Loading Conditions page that is relevant. The provided columns will not be altered
        /// </summary>
        /// <param name="relevantColumns">The loading condition page is very wide. Only the applicable columns are visible</param>
        private void GetRelevantLoadingConditionColumnsCsrH(List<string> relevantColumns)
        {
            // Parameter check:
            if (relevantColumns == null)
            {
                return;
            }

            // The fatigue and non-fatigue lists share most names. Only the fatigue list adds
            // colConditionFatigue, and only the non-fatigue list adds colTargetVSFaft and
            // colTargetVSFfwd.
            if (IsFatigue)
            {
                relevantColumns.Add(colName.Name);
                relevantColumns.Add(colMidHold.Name);
                relevantColumns.Add(colConditionFatigue.Name);
                relevantColumns.Add(colLoadCase.Name);
                relevantColumns.Add(colDraughtFEA.Name);
                relevantColumns.Add(colKrFEA.Name);
                relevantColumns.Add(colGMFEA.Name);
                relevantColumns.Add(colDisplFEA.Name);
                relevantColumns.Add(colWPAFEA.Name);
                relevantColumns.Add(colPosAftTargetBhd.Name);
                relevantColumns.Add(colPosFwdTargetBhd.Name);
                relevantColumns.Add(colHogSag.Name);
                relevantColumns.Add(colBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosVBM.Name);
                relevantColumns.Add(colFactorSwvBm.Name);
                relevantColumns.Add(colTargetVbmStr.Name);
                relevantColumns.Add(colSFCorrection.Name);
                relevantColumns.Add(colTargetSFBulkhead.Name);
                relevantColumns.Add(colFactorSwvSf.Name);
                relevantColumns.Add(colTargetVSFAftPos.Name);
                relevantColumns.Add(colTargetVSFAftNeg.Name);
                relevantColumns.Add(colTargetVSFFwdPos.Name);
                relevantColumns.Add(colTargetVSFFwdNeg.Name);
                // The aft and forward SF correction columns show only when
                // ClassNotationBulkCarrier is positive. A value of zero or less leaves them
                // hidden.
                if (_ctrl.ClassNotationBulkCarrier > 0)
                {
                    relevantColumns.Add(colSFCorrectionAft.Name);
                    relevantColumns.Add(colSFCorrectionFwd.Name);
                }
                relevantColumns.Add(colHBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosHBM.Name);
                relevantColumns.Add(colTargetHbmStr.Name);
                relevantColumns.Add(colTMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosTM.Name);
                relevantColumns.Add(colTargetTmStr.Name);
                relevantColumns.Add(colTargetAppPosTM.Name);
            }
            else
            {
                relevantColumns.Add(colName.Name);
                relevantColumns.Add(colMidHold.Name);
                relevantColumns.Add(colLoadCase.Name);
                relevantColumns.Add(colDraughtFEA.Name);
                relevantColumns.Add(colKrFEA.Name);
                relevantColumns.Add(colGMFEA.Name);
                relevantColumns.Add(colDisplFEA.Name);
                relevantColumns.Add(colWPAFEA.Name);
                relevantColumns.Add(colPosAftTargetBhd.Name);
                relevantColumns.Add(colPosFwdTargetBhd.Name);
                relevantColumns.Add(colHogSag.Name);
                relevantColumns.Add(colBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosVBM.Name);
                relevantColumns.Add(colFactorSwvBm.Name);
                relevantColumns.Add(colTargetVbmStr.Name);
                relevantColumns.Add(colSFCorrection.Name);
                relevantColumns.Add(colTargetSFBulkhead.Name);
                relevantColumns.Add(colFactorSwvSf.Name);
                relevantColumns.Add(colTargetVSFAftPos.Name);
                relevantColumns.Add(colTargetVSFAftNeg.Name);
                relevantColumns.Add(colTargetVSFFwdPos.Name);
                relevantColumns.Add(colTargetVSFFwdNeg.Name);
                if (_ctrl.ClassNotationBulkCarrier > 0)
                {
                    // The non-fatigue list uses the same bulk carrier test as the fatigue list for
                    // the aft and forward SF correction columns.
                    relevantColumns.Add(colSFCorrectionAft.Name);
                    relevantColumns.Add(colSFCorrectionFwd.Name);
                }
                relevantColumns.Add(colTargetVSFaft.Name);
                relevantColumns.Add(colTargetVSFfwd.Name);
                relevantColumns.Add(colHBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosHBM.Name);                
                relevantColumns.Add(colTargetHbmStr.Name);
                relevantColumns.Add(colTMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosTM.Name);
                relevantColumns.Add(colTargetTmStr.Name);
                relevantColumns.Add(colTargetAppPosTM.Name);
            }
        }

        /// <summary>
        /// Sets for the RendaFen for ships (i.e. Rv5 and later) which columns in the
        /// Loading Conditions page that is relevant. The provided columns will not be altered
        /// </summary>
        /// <param name="relevantColumns">The loading condition page is very wide. Only the applicable columns are visible</param>
        private void GetRelevantLoadingConditionColumnsRv5(List<string> relevantColumns)
        {
            // Parameter check:
            if (relevantColumns == null)
            {
                return;
            }

            // Unlike the Csrh list, the SF correction columns here depend on
            // MelvenixRv5CommandLoad.IsShearForceCorrectionApplicable rather than on the bulk
            // carrier notation. The different ordering of names has no effect on the result.
            if (IsFatigue)
            {
                relevantColumns.Add(colName.Name);
                relevantColumns.Add(colMidHold.Name);
                relevantColumns.Add(colConditionFatigue.Name);
                relevantColumns.Add(colLoadCase.Name);
                relevantColumns.Add(colDraughtFEA.Name);
                relevantColumns.Add(colKrFEA.Name);
                relevantColumns.Add(colGMFEA.Name);
                relevantColumns.Add(colDisplFEA.Name);
                relevantColumns.Add(colWPAFEA.Name);
                relevantColumns.Add(colHogSag.Name);
                relevantColumns.Add(colBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosVBM.Name);
                relevantColumns.Add(colFactorSwvBm.Name);
                relevantColumns.Add(colTargetVbmStr.Name);
                relevantColumns.Add(colSFCorrection.Name);
                relevantColumns.Add(colPosAftTargetBhd.Name);
                relevantColumns.Add(colPosFwdTargetBhd.Name);
                relevantColumns.Add(colFactorSwvSf.Name);
                relevantColumns.Add(colTargetSFBulkhead.Name);
                relevantColumns.Add(colTargetVSFAftPos.Name);
                relevantColumns.Add(colTargetVSFAftNeg.Name);
                relevantColumns.Add(colTargetVSFFwdPos.Name);
                relevantColumns.Add(colTargetVSFFwdNeg.Name);
                // This is the same shear force correction test that the non-fatigue branch uses
                // below.
                if (MelvenixRv5CommandLoad.IsShearForceCorrectionApplicable())
                {
                    relevantColumns.Add(colSFCorrectionAft.Name);
                    relevantColumns.Add(colSFCorrectionFwd.Name);
                }
                relevantColumns.Add(colHBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosHBM.Name);
                relevantColumns.Add(colTargetHbmStr.Name);
                relevantColumns.Add(colTMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosTM.Name);
                relevantColumns.Add(colTargetTmStr.Name);
                relevantColumns.Add(colTargetAppPosTM.Name);
            }
            else
            {
                // The non-fatigue list shows colLoadScenario in the place that colConditionFatigue
                // takes in the fatigue list.
                relevantColumns.Add(colName.Name);
                relevantColumns.Add(colMidHold.Name);
                relevantColumns.Add(colLoadScenario.Name);
                relevantColumns.Add(colLoadCase.Name);
                relevantColumns.Add(colDraughtFEA.Name);
                relevantColumns.Add(colKrFEA.Name);
                relevantColumns.Add(colGMFEA.Name);
                relevantColumns.Add(colDisplFEA.Name);
                relevantColumns.Add(colWPAFEA.Name);
                // Container carriers get the still water vertical moment button column instead of
                // colHogSag, and every other ship type gets colHogSag.
                if (_ctrl.ShipHM.ApplicableRules.IsContainerCarrier)
                {
                    relevantColumns.Add(colStillWaterVerticalMomentButton.Name);
                }
                else
                {
                    relevantColumns.Add(colHogSag.Name);
                }
                relevantColumns.Add(colBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosVBM.Name);
                relevantColumns.Add(colFactorSwvBm.Name);
                // The three branches are exclusive and tested in this order. The liquefied gas
                // subnotation adds colFactorWvBm plus the three additional-load columns, while
                // container carrier or IGC loads add only those three. For example, a container
                // carrier that also has the gas subnotation takes the first branch and does show
                // colFactorWvBm.
                if (_ctrl.ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation)
                {
                    relevantColumns.Add(colFactorWvBm.Name);
                    relevantColumns.Add(colAdditionalLoadType.Name);
                    relevantColumns.Add(colCollisionLongitudinalAcceleration.Name);
                    relevantColumns.Add(colHeelAngle.Name);
                }
                else if (_ctrl.ShipHM.ApplicableRules.IsContainerCarrier)
                {
                    relevantColumns.Add(colAdditionalLoadType.Name);
                    relevantColumns.Add(colCollisionLongitudinalAcceleration.Name);
                    relevantColumns.Add(colHeelAngle.Name);
                }
                else if (_ctrl.ShipHM.ApplicableRules.IsIgcLoadsToBeIncluded)
                {
                    relevantColumns.Add(colAdditionalLoadType.Name);
                    relevantColumns.Add(colCollisionLongitudinalAcceleration.Name);
                    relevantColumns.Add(colHeelAngle.Name);
                }
                relevantColumns.Add(colTargetVbmStr.Name);
                relevantColumns.Add(colSFCorrection.Name);
                relevantColumns.Add(colPosAftTargetBhd.Name);
                relevantColumns.Add(colPosFwdTargetBhd.Name);
                relevantColumns.Add(colFactorSwvSf.Name);
                relevantColumns.Add(colTargetSFBulkhead.Name);
                relevantColumns.Add(colTargetVSFAftPos.Name);
                relevantColumns.Add(colTargetVSFAftNeg.Name);
                relevantColumns.Add(colTargetVSFFwdPos.Name);
                relevantColumns.Add(colTargetVSFFwdNeg.Name);
                if (MelvenixRv5CommandLoad.IsShearForceCorrectionApplicable())
                {
                    relevantColumns.Add(colSFCorrectionAft.Name);
                    relevantColumns.Add(colSFCorrectionFwd.Name);
                }
                // The aft and forward VSF target columns are part of the non-fatigue Rv5 list
                // only, as in the Csrh lists.
                relevantColumns.Add(colTargetVSFaft.Name);
                relevantColumns.Add(colTargetVSFfwd.Name);
                relevantColumns.Add(colHBMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosHBM.Name);
                relevantColumns.Add(colTargetHbmStr.Name);
                relevantColumns.Add(colTMCorrection.Name);
                relevantColumns.Add(colTargetCalcPosTM.Name);
                relevantColumns.Add(colTargetTmStr.Name);
                relevantColumns.Add(colTargetAppPosTM.Name);
            }
        }

        /// <summary>
        /// The Comp Loads tab shows current requirements differently. 
        /// This function only shows the relevant columns for the current requirement
        /// </summary>
        private void ShowRelevantCompLoadColumns()
        {
            // Same pattern as the loading condition grid. An unknown rule category hides every
            // compartment load column.
            List<string> relevantColumns = new List<string>();

            switch (_ctrl.RuleCategory)
            {
                case 3:
                    GetRelevantCompLoadColumnsCsrh(relevantColumns);
                    break;
                case 4:
                case 5:
                    GetRelevantCompLoadColumnsRv5(relevantColumns);
                    break;
            }

            foreach (DataGridViewColumn dgvc in dataGridViewCompartmentLoads.Columns)
            {
                // Only the compartment load grid is changed here; the other grids are handled by
                // their own Show methods.
                dgvc.Visible = relevantColumns.Contains(dgvc.Name);
            }
        }

        /// <summary>
        /// Sets for the CSR-H (both Secondary and Primary) rules which columns in the
        /// Comp Loads page that is relevant. The provided columns will not be altered
        /// </summary>
        /// <param name="relevantColumns">The comp loads page is very wide. Only the applicable columns are visible</param>
        private void GetRelevantCompLoadColumnsCsrh(List<string> relevantColumns)
        {
            // Parameter check:
            if (relevantColumns == null)
            {
                return;
            }

            // Both branches start with the same three base columns and add the same bulk carrier
            // group. Non-fatigue additionally shows the pressure valve setting for non-bulk
            // carriers and shows the density factor in every case.
            if (IsFatigue)
            {
                relevantColumns.Add(colCompartment.Name);
                relevantColumns.Add(colLoadType.Name);
                relevantColumns.Add(colDensity.Name);

                if (_ctrl.ClassNotationBulkCarrier > 0)
                {
                    relevantColumns.Add(colBulkCargoMass.Name);
                    relevantColumns.Add(colAngleOfRepose.Name);
                    relevantColumns.Add(colFillCalculationUsed.Name);
                    relevantColumns.Add(colFillingHeight.Name);
                }
            }
            else
            {
                relevantColumns.Add(colCompartment.Name);
                relevantColumns.Add(colLoadType.Name);
                relevantColumns.Add(colDensity.Name);
                if (_ctrl.ClassNotationBulkCarrier > 0)
                {
                    relevantColumns.Add(colBulkCargoMass.Name);
                    relevantColumns.Add(colAngleOfRepose.Name);
                    relevantColumns.Add(colFillCalculationUsed.Name);
                    relevantColumns.Add(colFillingHeight.Name);
                }
                else
                    relevantColumns.Add(colPressureValveSettingFEA.Name);

                // Example: non-fatigue with ClassNotationBulkCarrier 0 gives Compartment,
                // LoadType, Density, PressureValveSettingFEA and DensityFactor, then the four
                // reference point columns below.
                relevantColumns.Add(colDensityFactor.Name);
            }
            // The reference point columns are added after the if/else, so they show in fatigue and
            // non-fatigue alike.
            relevantColumns.Add(colRefPointCalculationUsed.Name);
            relevantColumns.Add(colReferencePointX.Name);
            relevantColumns.Add(colReferencePointY.Name);
            relevantColumns.Add(colReferencePointZ.Name);
        }

        /// <summary>
        /// Sets for the RendaFen for ships (i.e. Rv5 and later) which columns in the
        /// Comp Loads page that is relevant. The provided columns will not be altered
        /// </summary>
        /// <param name="relevantColumns">The comp loads page is very wide. Only the applicable columns are visible</param>
        private void GetRelevantCompLoadColumnsRv5(List<string> relevantColumns)
        {
            // Parameter check:
            if (relevantColumns == null)
            {
                return;
            }

            // Rv5 fatigue: dry cargo ships get the bulk columns, and the container carrier
            // notation adds the bay columns. The pressure valve setting appears only when the ship
            // is a container carrier and IGC loads apply as well.
            if (IsFatigue)
            {
                relevantColumns.Add(colCompartment.Name);
                relevantColumns.Add(colLoadType.Name);
                relevantColumns.Add(colDensity.Name);
                if (_ctrl.IsDryCargoShip)
                {
                    relevantColumns.Add(colBulkCargoMass.Name);
                    relevantColumns.Add(colAngleOfRepose.Name);
                    relevantColumns.Add(colFillCalculationUsed.Name);
                    relevantColumns.Add(colFillingHeight.Name);
                }
                if (_ctrl.ClassNotationContainerCarrier)
                {
                    relevantColumns.Add(colContainerBay.Name);
                    relevantColumns.Add(colContainersInBay.Name);
                    // The ?? false makes a missing ShipHM or missing rules count as not
                    // applicable, so no exception is raised there.
                    if (_ctrl.ShipHM?.ApplicableRules?.IsIgcLoadsToBeIncluded ?? false)
                    {
                        relevantColumns.Add(colPressureValveSettingFEA.Name);
                    }
                }
            }
            else
            {
                relevantColumns.Add(colCompartment.Name);
                relevantColumns.Add(colLoadType.Name);
                relevantColumns.Add(colDensity.Name);
                if (_ctrl.IsDryCargoShip)
                {
                    relevantColumns.Add(colBulkCargoMass.Name);
                    relevantColumns.Add(colAngleOfRepose.Name);
                    relevantColumns.Add(colFillCalculationUsed.Name);
                    relevantColumns.Add(colFillingHeight.Name);
                    // For dry cargo ships the pressure valve setting shows only with IsLFL, while
                    // every ship that isn't dry cargo gets it unconditionally.
                    if (_ctrl.ShipHM?.ApplicableRules?.IsLFL ?? false)
                    {
                        relevantColumns.Add(colPressureValveSettingFEA.Name);
                    }
                }
                else
                    relevantColumns.Add(colPressureValveSettingFEA.Name);

                relevantColumns.Add(colDensityFactor.Name);
                // The container bay columns are independent of the dry cargo branch above, so a
                // ship can show both groups.
                if (_ctrl.ClassNotationContainerCarrier)
                {
                    relevantColumns.Add(colContainerBay.Name);
                    relevantColumns.Add(colContainersInBay.Name);
                }
            }
            // This block runs after both branches. The Contains check keeps colFillingHeight from
            // being added a second time when the dry cargo group already added it. The temperature
            // link column is added only when _ctrl.IsBdf is false.
            if (_ctrl.ShipHM?.ApplicableRules?.IsIgcLoadsToBeIncluded ?? false)
            {
                if (!relevantColumns.Contains(colFillingHeight.Name))
                    relevantColumns.Add(colFillingHeight.Name);


                if (!_ctrl.IsBdf)// Not applicable for .bdf files.
                    relevantColumns.Add(colCLTemperatureLink.Name);
            }
            // As in the Csrh list, the reference point columns show for every case.
            relevantColumns.Add(colRefPointCalculationUsed.Name);
            relevantColumns.Add(colReferencePointX.Name);
            relevantColumns.Add(colReferencePointY.Name);
            relevantColumns.Add(colReferencePointZ.Name);
        }

        /// <summary>
        /// The hatch cover grid always shows its two arrangement and container columns. The five
        /// block load columns are added only for the multipurpose long-hold case, and a null _ctrl
        /// counts as false through the ??, which leaves just the two columns.
        /// </summary>
        private void ShowRelevantHatchCoverLoadColumns()
        {
            List<string> relevantColumns = new List<string>();

            relevantColumns.Add(colHatchCoverArrangement.Name);
            relevantColumns.Add(colContainersOnHatchCovers.Name);

            if (_ctrl?.IsDryCargoMultiPurposeVesselWithLongCargoHold ?? false)
            {
                relevantColumns.Add(colBlockLoadsOnHatchCovers.Name);
                relevantColumns.Add(colLoadTypeOnHatchCovers.Name);
                relevantColumns.Add(colUdlForBlockLoadOnHatchCovers.Name);
                relevantColumns.Add(colCogForBlockLoadOnHatchCovers.Name);
                relevantColumns.Add(colUseEnvelopeAccelerationOnHatchCovers.Name);
            }


            foreach (DataGridViewColumn dgvc in dataGridViewHatchCoverLoads.Columns)
            {
                dgvc.Visible = relevantColumns.Contains(dgvc.Name);
            }
        }

        /// <summary>
        /// The container-on-deck grid shows a fixed pair of columns regardless of rule category or
        /// ship type, and every other column in it is hidden.
        /// </summary>
        private void ShowRelevantContOnDeckLoadColumns()
        {
            List<string> relevantColumns = new List<string>();

            relevantColumns.Add(colContOnDeckArrangement.Name);
            relevantColumns.Add(colContainersOnDeck.Name);
            

            foreach (DataGridViewColumn dgvc in dataGridViewContOnDeckLoads.Columns)
            {
                dgvc.Visible = relevantColumns.Contains(dgvc.Name);
            }
        }

        /// <summary>
        /// The Deck Loads tab shows current requirements differently. 
        /// This function only shows the relevant columns for relevant requirement
        /// </summary>
        protected override void ShowRelevantDeckLoadColumns()
        {
            // Category 3 shows four columns. Categories 4 and 5 show three common columns plus a
            // load type column chosen by the multipurpose check. Any other category hides all deck
            // load columns.
            List<string> relevantColumns = new List<string>();

            switch (_ctrl.RuleCategory)
            {
                case 3:
                    relevantColumns.Add(colDLDeckHeight.Name);
                    relevantColumns.Add(colDLUDL.Name);
                    relevantColumns.Add(colLoadTypeForLoadArea.Name);
                    relevantColumns.Add(colBlockLoadAreaForDeckLoad.Name);
                    break;

                case 4:
                case 5:
                    relevantColumns.Add(colDLDeckHeight.Name);
                    relevantColumns.Add(colDLUDL.Name);
                    relevantColumns.Add(colDLUseEnvelopeAcc.Name);
                    // Both branches add colBlockLoadAreaForDeckLoad. They differ only in which
                    // load type column is shown: colLoadTypeForDeckLoad in the multipurpose
                    // long-hold case, and colLoadTypeForLoadArea otherwise.
                    if (_ctrl?.IsDryCargoMultiPurposeVesselWithLongCargoHold ?? false)
                    {
                        relevantColumns.Add(colLoadTypeForDeckLoad.Name);
                        relevantColumns.Add(colBlockLoadAreaForDeckLoad.Name);
                    }
                    else
                    {
                        relevantColumns.Add(colLoadTypeForLoadArea.Name);
                        relevantColumns.Add(colBlockLoadAreaForDeckLoad.Name);
                    }
                    break;
            }

            // Now show only these no matter what requirement:
            foreach (DataGridViewColumn dgvc in dataGridViewDeckLoads.Columns)
            {
                dgvc.Visible = relevantColumns.Contains(dgvc.Name);
            }
        }

        /// <summary>
        /// The point load grid shows a fixed set of six columns for every rule category: mass,
        /// three centre-of-gravity coordinates, the acceleration link and the footprint
        /// description.
        /// </summary>
        private void ShowRelevantPointLoadColumns()
        {
            List<string> relevantColumns = new List<string>();

            relevantColumns.Add(colPLMass.Name);
            relevantColumns.Add(colPLXcog.Name);
            relevantColumns.Add(colPLYcog.Name);
            relevantColumns.Add(colPLZcog.Name);
            relevantColumns.Add(colPLAccelerationLink.Name);
            relevantColumns.Add(colPLFootPrintDescription.Name);

            foreach (DataGridViewColumn dgvc in dataGridViewPointLoads.Columns)
            {
                dgvc.Visible = relevantColumns.Contains(dgvc.Name);
            }
        }

        /// <summary>
        /// The crane grid likewise shows a fixed set of six columns that doesn't depend on the rule
        /// category.
        /// </summary>
        private void ShowRelevantCraneLoadColumns()
        {
            List<string> relevantColumns = new List<string>();

            relevantColumns.Add(colCraneFswl.Name);
            relevantColumns.Add(colCraneBoom.Name);
            relevantColumns.Add(colCraneAngl.Name);
            relevantColumns.Add(colCranePosX.Name);
            relevantColumns.Add(colCranePosY.Name);
            relevantColumns.Add(colCranePosZ.Name);

            foreach (DataGridViewColumn dgvc in dataGridViewCraneLoads.Columns)
            {
                dgvc.Visible = relevantColumns.Contains(dgvc.Name);
            }
        }

        /// <summary>
        /// This acts only when SpecialOperationsApplicable is true: it hides the rule and user
        /// pressure columns and replaces the factor header and tooltip. When the flag is false
        /// nothing is touched, so no earlier change is undone here.
        /// </summary>
        protected override void ShowRelevantDynamicSeapressureColumns()
        {
            if (_ctrl.ShipHM.ApplicableRules.SpecialOperationsApplicable)
            {
                colDPRule.Visible = false;
                colDPUser.Visible = false;
                colDPFactor.HeaderText = "Factor\nPw";
                colDPFactor.ToolTipText = "Dynamic sea pressure factor";
            }
        }

        /// <summary>
        /// This functions enables or disables proper columns and rows for input
        /// </summary>
        protected override void SetDisableRules()
        {
            // Parameter check:
            if (_ctrl == null)
            {
                // Without a controller no manager is attached and no rule-specific setup runs.
                return;
            }


            //
            // Disable Loading Conditions Tab:
            //
            if (dataGridViewLoadingConditions.Columns["colName"] != null)
            {
                // Name:
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                // The manager lives in the column's Tag. Because cm is a reference, setting
                // IsMultiEditable after the assignment still changes the stored object.
                dataGridViewLoadingConditions.Columns["colName"].Tag = cm;
                cm.IsMultiEditable = false;
            }

            //
            // Disable Comp Loads Tab:
            //
            if (dataGridViewCompartmentLoads.Columns["colCompartment"] != null)
            {
                // Compartment:
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                dataGridViewCompartmentLoads.Columns["colCompartment"].Tag = cm;
                // The compartment column gets a read-only rule with the single trigger string
                // "<allValues>" and itself as the target column.
                cm.AddReadOnlyColumns(new object[] { "<allValues>" }, new string[] { colCompartment.Name });
            }
            // The rule-specific managers are attached after the two shared ones. Category 3 goes
            // to SetDisableRulesCsrh, and categories 4 and 5 go to SetDisableRulesGalreTo. Any
            // other category keeps only the shared rules.
            switch (_ctrl.RuleCategory)
            {
                case 3:
                    SetDisableRulesCsrh();
                    break;
                case 4:
                case 5:
                    SetDisableRulesGalreTo();
                    break;
            }
        }

        /// <summary>
        /// Sets disable rules for CSR-H (both Primary and Secondary) rule set.
        /// </summary>
        private void SetDisableRulesCsrh()
        {
            //
            // Disable Loading Conditions Tab:
            //

            //
            // load case 
            // 

            if (colLoadCase != null)
            {
                // Each block below follows the same steps: create a new manager, store it in the
                // controlling column's Tag, then register trigger values together with the
                // dependent column names. An existing Tag on that column is replaced, so repeated
                // calls start from fresh managers.
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colLoadCase.Tag = cm;
                cm.AddDisableColumns(new object[] { (int)LoadingTypeEnum.Homogenous }, new string[] { colKrFEA.Name, colGMFEA.Name });
            }

            //
            // Loading condition for load case
            //
            if (colLoadingConditionLC != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colLoadingConditionLC.Tag = cm;
                // The trigger is the Homogenous enum cast to int, matching the load case rule
                // above, with only the density factor as its target.
                cm.AddDisableColumns(new object[] { (int)LoadingTypeEnum.Homogenous }, new string[] { colDensityFactor.Name });
            }

            // 
            // normal or emergency loading condition
            // 

            if (!IsFatigue && colCompartmentType != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colCompartmentType.Tag = cm;
                // This rule is registered only outside fatigue. Its trigger is a string made of
                // "!" followed by the integer value of Flooding, not a plain int like the load
                // case trigger.
                cm.AddDisableColumns(new object[] { "!" + ((int)ConditionTypeEnum.Flooding).ToString() }, new string[] { colPressureValveSettingFEA.Name });
            }

            //
            // BM correction
            //
            if (colBMCorrection != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colBMCorrection.Tag = cm;
                // The trigger is the No value cast to int, and four vertical bending moment
                // columns depend on it.
                cm.AddDisableColumns(new object[] { (int)HSRMomentCorrectionEnum.No }, new string[] { colTargetCalcPosVBM.Name, colHogSag.Name, colFactorSwvBm.Name, colTargetVbmStr.Name });
            }

            //
            // SF correction
            //
            if (colSFCorrection != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colSFCorrection.Tag = cm;
                // One manager carries two rules. No, cast to int, targets the shear factor, aft
                // and forward correction and the four VSF target columns.
                cm.AddDisableColumns(new object[] { (int)HSRMomentCorrectionEnum.No }, new string[] { colFactorSwvSf.Name, colSFCorrectionAft.Name, colSFCorrectionFwd.Name, colTargetVSFAftPos.Name, colTargetVSFAftNeg.Name, colTargetVSFFwdPos.Name, colTargetVSFFwdNeg.Name });
                // The second trigger is "!" followed by the integer value of Yes, and its only
                // target is the target bulkhead column.
                cm.AddDisableColumns(new object[] { "!" + ((int)HSRMomentCorrectionEnum.Yes).ToString() }, new string[] { colTargetSFBulkhead.Name });
            }

            //
            // horizontal BM correction
            //
            if (colHBMCorrection != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colHBMCorrection.Tag = cm;
                // The horizontal bending moment correction follows the same int-cast No pattern,
                // with two dependent columns.
                cm.AddDisableColumns(new object[] { (int)HSRMomentCorrectionEnum.No }, new string[] { colTargetCalcPosHBM.Name, colTargetHbmStr.Name });
            }

            //
            // TM correction
            //
            if (colTMCorrection != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colTMCorrection.Tag = cm;
                // The torsional moment correction follows the same pattern, with three dependent
                // columns including the applied position.
                cm.AddDisableColumns(new object[] { (int)HSRMomentCorrectionEnum.No }, new string[] { colTargetCalcPosTM.Name, colTargetTmStr.Name, colTargetAppPosTM.Name });
            }

            //
            // TM pos
            //
            if (colTargetCalcPosTM != null)
            {
                // On this column the trigger is the plain int literal 3 and not an enum value, and
                // only colTargetAppPosTM depends on it.
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colTargetCalcPosTM.Tag = cm;
                // Only enabled on OBBEBEX Rules
                cm.AddDisableColumns(new object[] { 3 /* RENDAFEN */ }, new string[] { colTargetAppPosTM.Name });
            }

            //
            // target VBM
            //
            if (colTargetVbmStr != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colTargetVbmStr.Tag = cm;
                // The target columns get no disable rule. Instead a MomentTargetsDlg is attached
                // as the LinkDialog and multi-edit is turned off. A new dialog instance is built
                // each time this method runs.
                cm.LinkDialog = new MomentTargetsDlg(_ctrl,
                                                     TargetConfigurationEnum.PosAndTargets,
                                                     "Target vertical bending moments", "Target VBM\n(kNm)",
                                                     true);
                cm.IsMultiEditable = false;
            }

            //
            // target HBM
            //
            if (colTargetHbmStr != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colTargetHbmStr.Tag = cm;
                cm.LinkDialog = new MomentTargetsDlg(_ctrl,
                                                     TargetConfigurationEnum.PosAndTargets,
                                                     "Target horizontal bending moments", "Target HBM\n(kNm)",
                                                     true);
                cm.IsMultiEditable = false;
            }

            //
            // target TM
            //
            if (colTargetTmStr != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colTargetTmStr.Tag = cm;
                // The TM dialog receives false as its last argument, where the VBM and HBM dialogs
                // receive true.
                cm.LinkDialog = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.PosAndTargets, "Target torsional moments",
                                                     "Target TM\n(kNm)", false);
                cm.IsMultiEditable = false;
            }

            //
            // load type
            //
            DataGridViewComboBoxColumn dgvc_LoadType = GetDataGridViewColumn(dataGridViewCompartmentLoads, colLoadType.Name) as DataGridViewComboBoxColumn;

            // The column comes from the compartment grid through a cast with as, so a missing
            // column or one that isn't a combo column gives null and this block is skipped. The
            // triggers here are the enum values themselves, not int casts.
            if (dgvc_LoadType != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                dgvc_LoadType.Tag = cm;
                cm.AddDisableColumns(new object[] { CompLoadTypeEnum.EmptyHold },
                                     new string[] {
                                                    colDensity.Name, colFillCalculationUsed.Name, colBulkCargoMass.Name, colAngleOfRepose.Name, colPressureValveSettingFEA.Name, colDensityFactor.Name
                                                  });
                // Several load types share a rule by being listed in one trigger array. Double
                // bottom and deep tanks disable the pressure valve setting, the density factor and
                // all four reference point columns.
                cm.AddDisableColumns(new object[] { CompLoadTypeEnum.DOUBLE_BOTTOM_TANK,  CompLoadTypeEnum.DeepTank },
                                     new string[] {
                                                    colPressureValveSettingFEA.Name, colDensityFactor.Name, colRefPointCalculationUsed.Name, colReferencePointX.Name, colReferencePointY.Name, colReferencePointZ.Name
                                                  });
                // Peaks and fresh water disable the same six columns as the tanks above, plus the
                // angle of repose.
                cm.AddDisableColumns(new object[] { CompLoadTypeEnum.PEAK_FORE,  CompLoadTypeEnum.PEAK_AFT, CompLoadTypeEnum.FreshWater },
                                     new string[] {
                                                    colPressureValveSettingFEA.Name, colDensityFactor.Name, colRefPointCalculationUsed.Name, colReferencePointX.Name, colReferencePointY.Name, colReferencePointZ.Name, colAngleOfRepose.Name
                                                  });
                // Ballast water and sea disable only the reference point columns, so their
                // pressure valve setting and density factor stay editable.
                cm.AddDisableColumns(new object[] { CompLoadTypeEnum.BALLAST_WATER, CompLoadTypeEnum.Sea },
                                     new string[] {
                                                    colRefPointCalculationUsed.Name, colReferencePointX.Name, colReferencePointY.Name, colReferencePointZ.Name
                                                  });
                cm.AddDisableColumns(new object[] { CompLoadTypeEnum.CapesizeLike },
                                     new string[] { colFillCalculationUsed.Name, colBulkCargoMass.Name, colAngleOfRepose.Name, colPressureValveSettingFEA.Name });
                cm.AddDisableColumns(new object[] { CompLoadTypeEnum.Bulk, CompLoadTypeEnum.Reefer, CompLoadTypeEnum.Ore,
                                                    CompLoadTypeEnum.ForwardReefer, CompLoadTypeEnum.AftReefer, CompLoadTypeEnum.ForwardAftReefer, CompLoadTypeEnum.WellTank,
                                                    CompLoadTypeEnum.UniformWater
                                                  },
                                     new string[] { colFillCalculationUsed.Name, colBulkCargoMass.Name, colAngleOfRepose.Name });
                // The alternate loadings disable only the reference point method column, leaving
                // its X, Y and Z inputs untouched by this rule.
                cm.AddDisableColumns(new object[] { CompLoadTypeEnum.BulkCarrierAlternateLoading1, CompLoadTypeEnum.BulkCarrierAlternateLoading2 },
                                     new string[] { colRefPointCalculationUsed.Name });
            }
            //
            // Filling calculation used
            //
            DataGridViewComboBoxColumn dgvc_FillCalcUsed = GetDataGridViewColumn(dataGridViewCompartmentLoads, colFillCalculationUsed.Name) as DataGridViewComboBoxColumn;
            // The same filling height column gets a read-only rule for NhDefault but a disable
            // rule for GenieCalc, registered through different calls. Specified disables the bulk
            // cargo mass instead.
            if (dgvc_FillCalcUsed != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                dgvc_FillCalcUsed.Tag = cm;
                cm.AddReadOnlyColumns(new object[] { HsrFillingHeightCalcEnum.NhDefault }, new string[] { colFillingHeight.Name });
                cm.AddDisableColumns(new object[] { HsrFillingHeightCalcEnum.GenieCalc }, new string[] { colFillingHeight.Name });
                cm.AddDisableColumns(new object[] { HsrFillingHeightCalcEnum.Specified }, new string[] { colBulkCargoMass.Name });
            }

            //
            // Reference point calc
            //
            DataGridViewComboBoxColumn dgvc_RefPointCalc = GetDataGridViewColumn(dataGridViewCompartmentLoads, colRefPointCalculationUsed.Name) as DataGridViewComboBoxColumn;
            if (dgvc_RefPointCalc != null)
            {
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                dgvc_RefPointCalc.Tag = cm;
                // Both NhDefault and AverageInTank disable the three coordinate columns. Any other
                // choice leaves them unaffected by this manager.
                cm.AddDisableColumns(new object[] { HsrReferencePointCalcEnum.NhDefault,
                                                    HsrReferencePointCalcEnum.AverageInTank },
                                     new string[] { colReferencePointX.Name, colReferencePointY.Name, colReferencePointZ.Name });
            }

            // Block Load Area For Deck Load
            if (colBlockLoadAreaForDeckLoad != null)
            {
                // The block load area column gets no disable rule. It gets multi-edit enabled and
                // a HatchCoverLoadAreaLinkDlg built from the controller and this control.
                DataGridColumnDisableManager cm = new DataGridColumnDisableManager();
                colBlockLoadAreaForDeckLoad.Tag = cm;
                cm.IsMultiEditable = true;
                cm.LinkDialog = new HatchCoverLoadAreaLinkDlg(_ctrl, this);
            }

            // The deck load and point load rules are set up last, after all the compartment load
            // managers.
            SetDisableRulesDeckLoads(true);
            SetDisableRulesPointLoads();
        }
    }

}
