/*
 * Decides which columns the compartment loads grid shows, from the analysis mode flags (fatigue,
 * intact, special operation, flooding, survival), the numeric rule category and several ship and
 * class flags. The main method gathers the names of the columns to show in a list, then makes one
 * pass over the grid so that every other column is hidden. Two virtual methods adjust the deck
 * load and dynamic sea pressure grids, and derived controls can override them. None of these
 * methods shares state with the others, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        /// <summary>
        /// Works as a whitelist: only the columns named in the list stay visible. The mode flags
        /// are tested as an else-if chain, so only the first one that is true counts. If no flag is
        /// true, or the rule category has no case under that mode, the list stays empty and every
        /// column in the grid is hidden.
        /// </summary>
        private void ShowRelevantCompLoadColumns()
        {
            // Entries are matched against DataGridViewColumn.Name. A literal that does not exactly
            // match a designer column name hides that column without any error.
            List<string> lstVisibleColumn = new List<string>();

            // Fatigue comes first in the chain, so it wins even when another mode flag is also
            // set.
            if (IsFatigue)
            {
                switch (_ctrl.RuleCategory)
                {
                    // Category 2 shows the most columns under fatigue: eleven, including the
                    // centre of gravity and free surface centre positions. Category 0 shows only
                    // three.
                    case 2:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        lstVisibleColumn.Add("colBulkCargoMass");
                        lstVisibleColumn.Add("colAngleOfRepose");
                        lstVisibleColumn.Add("colCGDistAP");
                        lstVisibleColumn.Add("colCGDistCL");
                        lstVisibleColumn.Add("colCGDistBL");
                        lstVisibleColumn.Add("colFreeSurfaceCentreAP");
                        lstVisibleColumn.Add("colFreeSurfaceCentreCL");
                        break;
                    case 0:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        break;
                    case 1:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        lstVisibleColumn.Add("colBulkCargoMass");
                        lstVisibleColumn.Add("colAngleOfRepose");
                        break;
                    case 3:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        // Any positive value counts as a bulk carrier here. Zero or a negative
                        // value leaves the bulk cargo mass and angle of repose columns hidden.
                        if (_ctrl.ClassNotationBulkCarrier > 0)
                        {
                            lstVisibleColumn.Add("colBulkCargoMass");
                            lstVisibleColumn.Add("colAngleOfRepose");
                        }
                        break;
                    case 4:
                    case 5:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        // If ShipHM or ApplicableRules is null, the null-conditional chain gives
                        // null, which is not equal to true. The pressure valve column then stays
                        // hidden and no exception is thrown.
                        if (_ctrl.ShipHM?.ApplicableRules?.IsLFL==true)
                            lstVisibleColumn.Add("colPressureValveSetting");
                        // Under fatigue, a dry cargo ship in category 4 or 5 adds only the bulk
                        // cargo columns. The steel coil columns are never shown in fatigue mode.
                        if (_ctrl.IsDryCargoShip)
                        {
                            lstVisibleColumn.Add("colBulkCargoMass");
                            lstVisibleColumn.Add("colAngleOfRepose");
                        }
                        break;
                }            
            }
            else if (IsIntact)
            {
                switch (_ctrl.RuleCategory)
                {
                    case 1:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        lstVisibleColumn.Add("colBulkCargoMass");
                        lstVisibleColumn.Add("colAngleOfRepose");
                        // Under intact mode, category 1 is the only case that shows permeability.
                        lstVisibleColumn.Add("colPermeability");
                        break;
                    case 3:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        // For category 3 the pressure valve setting is shown either way. Non-bulk
                        // carriers get it through the else branch. Bulk carriers get it only when
                        // the combination carrier check below is true.
                        if (_ctrl.ClassNotationBulkCarrier > 0)
                        {
                            lstVisibleColumn.Add("colBulkCargoMass");
                            lstVisibleColumn.Add("colAngleOfRepose");
                           
                            if (_ctrl.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier == true)
                                lstVisibleColumn.Add("colPressureValveSetting");
                            // These coil columns are named through the designer fields' Name
                            // property rather than literals, so renaming a field in the designer
                            // keeps the match. Here they appear only when the ship is a bulk
                            // carrier and has steel coil loads.
                            if (_ctrl.Ship.ShipData.HasSteelCoilLoads)
                            {
                                lstVisibleColumn.Add(colCoilLength.Name);
                                lstVisibleColumn.Add(colNoOfTiers.Name);
                                lstVisibleColumn.Add(colNoOfDunnages.Name);
                                lstVisibleColumn.Add(colBreadthOfDunnage.Name);
                                lstVisibleColumn.Add(colKeyCoil.Name);
                                lstVisibleColumn.Add(colCoilDiameter.Name);
                                lstVisibleColumn.Add(colCoilMass.Name);
                                lstVisibleColumn.Add(colKeyCoilIndex.Name);
                                lstVisibleColumn.Add(colCoilArr.Name);
                                lstVisibleColumn.Add(colDunnageOutermostDist.Name);
                            }
                        }
                        else
                            lstVisibleColumn.Add("colPressureValveSetting");
                        break;
                    case 4:
                    case 5:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        // Here the pressure valve setting is added unconditionally, unlike the
                        // fatigue case for the same categories, where it depends on IsLFL.
                        lstVisibleColumn.Add("colPressureValveSetting");
                        // The second pressure valve column is added only when
                        // ClassNotationLiquefiedGasTanker is true. The first one is always shown
                        // in this case.
                        if (_ctrl.ClassNotationLiquefiedGasTanker)
                            lstVisibleColumn.Add("colPressureValveSettingAlt2");
                        if (_ctrl.IsDryCargoShip)
                        {
                            lstVisibleColumn.Add("colBulkCargoMass");
                            lstVisibleColumn.Add("colAngleOfRepose");
                            if (_ctrl.Ship.ShipData.HasSteelCoilLoads)
                            {
                                lstVisibleColumn.Add(colCoilLength.Name);
                                lstVisibleColumn.Add(colNoOfTiers.Name);
                                lstVisibleColumn.Add(colNoOfDunnages.Name);
                                lstVisibleColumn.Add(colBreadthOfDunnage.Name);
                                lstVisibleColumn.Add(colKeyCoil.Name);
                                lstVisibleColumn.Add(colCoilDiameter.Name);
                                lstVisibleColumn.Add(colCoilMass.Name);
                                lstVisibleColumn.Add(colKeyCoilIndex.Name);
                                lstVisibleColumn.Add(colCoilArr.Name);
                                lstVisibleColumn.Add(colDunnageOutermostDist.Name);
                            }
                        }
                        break;
                    // Categories 6 and 7 get only the four basic columns. No bulk, pressure or
                    // coil columns are ever added for them in intact mode.
                    case 6:
                    case 7:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        break;
                }
            }
            else if (IsSpecialOperation)
            {
                // Special operation has a case only for category 4. Any other category leaves the
                // list empty, which hides every column.
                switch (_ctrl.RuleCategory)
                {
                    case 4:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        lstVisibleColumn.Add("colPressureValveSetting");
                        if (_ctrl.IsDryCargoShip)
                        {
                            lstVisibleColumn.Add("colBulkCargoMass");
                            lstVisibleColumn.Add("colAngleOfRepose");
                            if (_ctrl.Ship.ShipData.HasSteelCoilLoads)
                            {
                                lstVisibleColumn.Add(colCoilLength.Name);
                                lstVisibleColumn.Add(colNoOfTiers.Name);
                                lstVisibleColumn.Add(colNoOfDunnages.Name);
                                lstVisibleColumn.Add(colBreadthOfDunnage.Name);
                                lstVisibleColumn.Add(colKeyCoil.Name);
                                lstVisibleColumn.Add(colCoilDiameter.Name);
                                lstVisibleColumn.Add(colCoilMass.Name);
                                lstVisibleColumn.Add(colKeyCoilIndex.Name);
                                lstVisibleColumn.Add(colCoilArr.Name);
                                lstVisibleColumn.Add(colDunnageOutermostDist.Name);
                            }
                        }
                        break;
                }
            }
            else if (IsFlooding)
            {
                switch (_ctrl.RuleCategory)
                {
                    // Under flooding, the filling height column is conditional. Here it appears
                    // only for bulk carriers, together with bulk mass, angle of repose and
                    // permeability. In the other modes it is added unconditionally.
                    case 3:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        if (_ctrl.ClassNotationBulkCarrier > 0)
                        {
                            lstVisibleColumn.Add("colFillingHeight");
                            lstVisibleColumn.Add("colBulkCargoMass");
                            lstVisibleColumn.Add("colAngleOfRepose");
                            lstVisibleColumn.Add("colPermeability");
                        }
                        break;
                    case 4:
                    case 5:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        // A static check on MelvenixRv5Command decides, as a group, whether the
                        // same four extra columns appear for categories 4 and 5.
                        if (MelvenixRv5Command.IsFloodedTransverseBulkheadLoadsApplicable())
                        {
                            lstVisibleColumn.Add("colFillingHeight");
                            lstVisibleColumn.Add("colBulkCargoMass");
                            lstVisibleColumn.Add("colAngleOfRepose");
                            lstVisibleColumn.Add("colPermeability");
                        }
                        break;
                    case 6:
                    case 7:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        break;
                }
            }
            else if (IsSurvival)
            {
                // Survival has a case only for category 5, which shows five columns including the
                // pressure valve setting.
                switch (_ctrl.RuleCategory)
                {
                    case 5:
                        lstVisibleColumn.Add("colCompartment");
                        lstVisibleColumn.Add("colLoadType");
                        lstVisibleColumn.Add("colDensity");
                        lstVisibleColumn.Add("colFillingHeight");
                        lstVisibleColumn.Add("colPressureValveSetting");
                        break;
                }
            }
            // A column is visible only if its name appears in the list. Names in the list with no
            // matching grid column are ignored, and duplicate entries do no harm. Because every
            // column is assigned, a column shown earlier is hidden again when its name is absent.
            foreach (DataGridViewColumn col in dataGridViewCompartmentLoads.Columns)
                col.Visible = lstVisibleColumn.Contains(col.Name);
        }

        /// <summary>
        /// The base version only hides the load type column of the load area grid. The null check
        /// lets the call run when that column field was never created. Nothing here makes the
        /// column visible again.
        /// </summary>
        protected virtual void ShowRelevantDeckLoadColumns()
        {
            if (colLoadTypeForLoadArea != null && colLoadTypeForLoadArea.Visible)
                colLoadTypeForLoadArea.Visible = false;
        }

        /// <summary>
        /// In special operation mode both the rule and user dynamic pressure columns are hidden. In
        /// any other mode their visibility is left as it is, so this method never turns them back
        /// on.
        /// </summary>
        protected virtual void ShowRelevantDynamicSeapressureColumns()
        {
            if (IsSpecialOperation)
            {
                colDPRule.Visible = false;
                colDPUser.Visible = false;
            }
        }
    }
}
