/*
 * Settings and button logic for a Windows Forms dialog that collects per-loading-pattern input for
 * a bulk carrier hold analysis. Two helpers decide, for a loading pattern, load case and hog/sag
 * state, whether a case is a maximum shear force case in the aft or forward cargo region, and
 * which bulkhead it targets. GetXMLString writes the dialog's state to an XML string, and
 * SetXMLString reads that same element layout back. That state is the draught text boxes, the six
 * entries of _MBLK, the load case selections, the still-water bending moment and shear force
 * factors, and _targetPositions. The click handlers open sub-dialogs that edit this shared state,
 * check input on OK, and save a parameters file and a settings file into _setupDirectory.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Xml;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class HSR_Design_Bulk_BCA_MidHoldLoaded : HSR_ParentLCDialogBulk 
	{
        /// <summary>
        /// Appends entries to two parallel lists, maxSFLC (is this a maximum shear force case) and
        /// targetSFBhd (which bulkhead), and returns maxSFLC.Count. If either list is null it
        /// returns 0 before appending anything. Each pattern adds exactly one pair, except pattern
        /// 16, which adds two. So the lists stay parallel only if they had equal lengths on entry.
        /// Example: pattern 10 with Ballasted_LightCargo and Hog on empty lists appends (true,
        /// Cargo_Region_Both) and returns 1.
        /// </summary>
        private int GetMaxSFLCAftCargoRegion(int loadingPattern, int loadCase, HSRHogSagEnum hogsag,
            List<bool> maxSFLC, List<TargetSFBulkheadEnum> targetSFBhd)
        {
            if (maxSFLC == null)
                return 0;
            if (targetSFBhd == null)
                return 0;

            // GetLoadCase maps the pattern and the case index to a case category, and every branch
            // below tests that category.
            HSRLoadCaseEnum CaseSelect = GetLoadCase(loadingPattern, loadCase);

            switch(loadingPattern)
            {
                // Patterns 5 and 11 share one rule: only heavy cargo loaded in hog, or light cargo
                // loaded in sag, is flagged. Any other combination adds false.
                case (5):
                    if ((CaseSelect == HSRLoadCaseEnum.Loaded_HeavyCargo) && (hogsag == HSRHogSagEnum.Hog))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    else if ((CaseSelect == HSRLoadCaseEnum.Loaded_LightCargo) && (hogsag == HSRHogSagEnum.Sag))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    break;
                // Pattern 10 uses a wider rule. Loaded heavy or ballasted light cases are flagged
                // only in hog, and loaded light or ballasted heavy cases only in sag. Any other
                // category adds false whatever the hog/sag state.
                case (10):
                    if ((CaseSelect == HSRLoadCaseEnum.Loaded_HeavyCargo) || (CaseSelect == HSRLoadCaseEnum.Ballasted_LightCargo))
                    {
                        if ((hogsag == HSRHogSagEnum.Hog))
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                        else
                        {
                            maxSFLC.Add(false);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                    }
                    else if ((CaseSelect == HSRLoadCaseEnum.Loaded_LightCargo) || (CaseSelect == HSRLoadCaseEnum.Ballasted_HeavyCargo))
                    {
                        if (hogsag == HSRHogSagEnum.Sag)
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                        else
                        {
                            maxSFLC.Add(false);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    break;
                case (11):
                    if ((CaseSelect == HSRLoadCaseEnum.Loaded_HeavyCargo) && (hogsag == HSRHogSagEnum.Hog))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    else if ((CaseSelect == HSRLoadCaseEnum.Loaded_LightCargo) && (hogsag == HSRHogSagEnum.Sag))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    break;
                // Pattern 16 ignores the case and the hog/sag state and always adds two flagged
                // entries, Aft first and then Forward. Callers that read the lists by position
                // depend on this order.
                case (16):
                    maxSFLC.Add(true);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
                    maxSFLC.Add(true);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
                    break;
                // Patterns without a rule still add one unflagged pair, so each call grows the
                // lists by at least one entry.
                default:
                    maxSFLC.Add(false);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    break;
            }
            // This is the total length of the list, not the number added by this call, so a list
            // passed in non-empty gives a larger value.
            return maxSFLC.Count;
        }
        /// <summary>
        /// Forward-region counterpart with the same null handling, append-and-count contract and
        /// pattern 16 and default behaviour. Its rules differ. Pattern 10 flags only ballasted
        /// light in hog or loaded light in sag. Pattern 11 gets the wider rule, but its sag branch
        /// covers loaded light only. Pattern 5 falls to the default and is never flagged here.
        /// </summary>
        private int GetMaxSFLCForwardCargoRegion(int loadingPattern, int loadCase, HSRHogSagEnum hogsag,
            List<bool> maxSFLC, List<TargetSFBulkheadEnum> targetSFBhd)
        {
            if (maxSFLC == null)
                return 0;
            if (targetSFBhd == null)
                return 0;

            HSRLoadCaseEnum CaseSelect = GetLoadCase(loadingPattern, loadCase);

            switch(loadingPattern)
            {
                case (10):
                    // Narrower than the aft rule for pattern 10: loaded heavy and ballasted heavy
                    // cases always add false here.
                    if ((CaseSelect == HSRLoadCaseEnum.Ballasted_LightCargo) && (hogsag == HSRHogSagEnum.Hog))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    else if ((CaseSelect == HSRLoadCaseEnum.Loaded_LightCargo) && (hogsag == HSRHogSagEnum.Sag))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    break;
                case (11):
                    // Loaded heavy or ballasted light is flagged in hog. Ballasted heavy has no
                    // branch of its own and reaches the final else, so it adds false.
                    if ((CaseSelect == HSRLoadCaseEnum.Loaded_HeavyCargo) || (CaseSelect == HSRLoadCaseEnum.Ballasted_LightCargo))
                    {
                        if ((hogsag == HSRHogSagEnum.Hog))
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                        else
                        {
                            maxSFLC.Add(false);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                    }
                    else if ((CaseSelect == HSRLoadCaseEnum.Loaded_LightCargo))
                    {
                        if(hogsag == HSRHogSagEnum.Sag)
                        {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                        else
                        {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                        }
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    }
                    break;
                case (16):
                    maxSFLC.Add(true);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Aft);
                    maxSFLC.Add(true);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Forward);
                    break;
                default:
                    maxSFLC.Add(false);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Cargo_Region_Both);
                    break;
            }
            return maxSFLC.Count;
        }

        /// <summary>
        /// GetXMLString.
        /// </summary>
        public override string GetXMLString()
		{
            string str = "";
			// The root element name must match the one SetXMLString selects, or loading that
			// string returns without reading anything.
			str = "<HSR_Design_Bulk_BCA_Loaded>\n";

            str += "\t<Draught";
            // One attribute per loading pattern, named LP plus the two-digit pattern number and
            // taken from the matching text box. For example, pattern 7 gives LP07 from
            // textDraught07. Patterns with no such control are left out of the element.
            for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
            {
                string lpString = lp.ToString().PadLeft(2, '0');
                Control ctrl = GetControl(this.Controls, "textDraught" + lpString);
                if (ctrl != null)
                {
                    str += " LP" + lpString + "=\"" + ctrl.Text + "\"";
                }
            }
            str += "></Draught>\n";

            str += "\t<MaxCargoMass";
            // The six _MBLK slots have a fixed order: indices 0–2 are LP12 Aft/Mid/For and 3–5 are
            // LP13 Aft/Mid/For. This is the same layout as the (cargotype - 1) * 3 + cargoregion -
            // 1 index in buttonMaxCargoMass_Click. Convert.ToString on a double formats with the
            // current culture.
            str += " LP12Aft=\"" + Convert.ToString(_MBLK[0]) + "\"";
            str += " LP12Mid=\"" + Convert.ToString(_MBLK[1]) + "\"";
            str += " LP12For=\"" + Convert.ToString(_MBLK[2]) + "\"";
            str += " LP13Aft=\"" + Convert.ToString(_MBLK[3]) + "\"";
            str += " LP13Mid=\"" + Convert.ToString(_MBLK[4]) + "\"";
            str += " LP13For=\"" + Convert.ToString(_MBLK[5]) + "\"";
            str += "></MaxCargoMass>\n";

            str += "\t<LoadCaseSelections>\n";
            // One LoadCaseSelection child per pattern, from 1 up to the current pattern count. The
            // attribute value is whatever string GetSelectedLoadCases returns, and SetXMLString
            // hands it back unchanged to SetSelectedLoadCases.
            for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
            {
                str += "\t\t<LoadCaseSelection";
                str += " LoadingPattern = " + "\"" + lp.ToString() + "\"";
                str += " LoadCases = " + "\"" + GetSelectedLoadCases(lp) + "\"";
                str += "></LoadCaseSelection>\n";
            }
            str += "\t</LoadCaseSelections>\n";

            str += "\t<StillWaterBendingMomentFactors>\n";
            // Each pattern gets one child holding both the hog and the sag factor strings. The
            // reader pairs them through the LoadingPattern attribute, not through the child's
            // position.
            for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
            {
                str += "\t\t<StillWaterBendingMomentFactorsLP";
                str += " LoadingPattern = " + "\"" + lp.ToString() + "\"";
                str += " FactorsBMHog = " + "\"" + GetBendingMomentFactors(lp, HSRHogSagEnum.Hog) + "\"";
                str += " FactorsBMSag = " + "\"" + GetBendingMomentFactors(lp, HSRHogSagEnum.Sag) + "\"";
                str += "></StillWaterBendingMomentFactorsLP>\n";
            }
            str += "\t</StillWaterBendingMomentFactors>\n";

            str += "\t<StillWaterShearForceFactors>\n";
            for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
            {
                str += "\t\t<StillWaterShearForceFactorsLP";
                str += " LoadingPattern = " + "\"" + lp.ToString() + "\"";
                str += " FactorsSFHog = " + "\"" + GetShearForceFactors(lp, HSRHogSagEnum.Hog) + "\"";
                str += " FactorsSFSag = " + "\"" + GetShearForceFactors(lp, HSRHogSagEnum.Sag) + "\"";
                str += "></StillWaterShearForceFactorsLP>\n";
            }
            str += "\t</StillWaterShearForceFactors>\n";

            str += "\t<TargetPositions";
            // The target positions string is written as it is, and the reader stores the attribute
            // value back into the same field.
            str += " Positions = " + "\"" + _targetPositions + "\"";
            str += "></TargetPositions>\n";

            str += "</HSR_Design_Bulk_BCA_Loaded>\n";
            return str;
        }

        /// <summary>
		/// SetXMLString.
		/// </summary>
        public override void SetXMLString(string XMLstring)
        {
            XmlDocument xDoc = new XmlDocument();

            // XmlDocument.LoadXml throws XmlException on malformed input. The exception is not
            // caught here, so it reaches the caller before any field or control has changed.
            xDoc.LoadXml(XMLstring);

            XmlNode topNode = null;
            // Without the expected root element the method returns at once and the dialog keeps
            // all its current values.
            topNode = xDoc.SelectSingleNode("HSR_Design_Bulk_BCA_Loaded");
            if (topNode == null) {
                return;
            }

			// Get the "Draught" node
			XmlNode DraughtNodes = null;
			DraughtNodes = topNode.SelectSingleNode("Draught");
            if (DraughtNodes != null)
            {
                // Only patterns up to the current count are read, so extra LPnn attributes are
                // ignored. A missing attribute leaves that text box's text unchanged.
                for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
                {
                    string lpString = lp.ToString().PadLeft(2, '0');
                    XmlNode Node = DraughtNodes.Attributes.GetNamedItem("LP" + lpString);
                    Control ctrl = GetControl(this.Controls, "textDraught" + lpString);
                    if ((Node != null) && (ctrl != null))
                    {
                        ctrl.Text = Node.Value;
                    }
                }
            }

            // Get the "MaxCargoMass" node
            XmlNode MaxCargoMassNodes = null;
            // Each mass is read on its own, and an attribute that is absent keeps the existing
            // _MBLK value rather than resetting it.
            MaxCargoMassNodes = topNode.SelectSingleNode("MaxCargoMass");
            if (MaxCargoMassNodes != null)
            {
                XmlNode Node;
                Node = MaxCargoMassNodes.Attributes.GetNamedItem("LP12Aft");
                if (Node != null)
                {
                    _MBLK[0] = ConvertString.ToDouble(Node.Value);
                }
                Node = MaxCargoMassNodes.Attributes.GetNamedItem("LP12Mid");
                if (Node != null)
                {
                    _MBLK[1] = ConvertString.ToDouble(Node.Value);
                }
                Node = MaxCargoMassNodes.Attributes.GetNamedItem("LP12For");
                if (Node != null)
                {
                    _MBLK[2] = ConvertString.ToDouble(Node.Value);
                }
                Node = MaxCargoMassNodes.Attributes.GetNamedItem("LP13Aft");
                if (Node != null)
                {
                    _MBLK[3] = ConvertString.ToDouble(Node.Value);
                }
                Node = MaxCargoMassNodes.Attributes.GetNamedItem("LP13Mid");
                if (Node != null)
                {
                    _MBLK[4] = ConvertString.ToDouble(Node.Value);
                }
                Node = MaxCargoMassNodes.Attributes.GetNamedItem("LP13For");
                if (Node != null)
                {
                    _MBLK[5] = ConvertString.ToDouble(Node.Value);
                }
            }

			// Get the "LoadCaseSelections" node
			XmlNode LoadCaseSelectionNodes = null;
			LoadCaseSelectionNodes = topNode.SelectSingleNode("LoadCaseSelections");
            if (LoadCaseSelectionNodes != null)
            {
                // Children are handled in document order, not by pattern number. If the
                // LoadingPattern attribute is missing, lp stays 0 and is still passed to the
                // setter. A non-numeric value makes Convert.ToInt32 throw FormatException.
                for (int lpindex = 0; lpindex < LoadCaseSelectionNodes.ChildNodes.Count; lpindex++)
                {
                    XmlNode lpnode = LoadCaseSelectionNodes.ChildNodes[lpindex];
                    int lp = 0;
                    XmlNode Node;
                    Node = lpnode.Attributes.GetNamedItem("LoadingPattern");
                    if (Node != null)
                    {
                        lp = Convert.ToInt32(Node.Value);
                    }
                    string lpselect = "";
                    Node = lpnode.Attributes.GetNamedItem("LoadCases");
                    if (Node != null)
                    {
                       lpselect = Node.Value;
                    }
                    SetSelectedLoadCases(lp, lpselect);
                }
            }

            // Get the "StillWaterBendingMomentFactors" node
            XmlNode StillWaterBendingMomentFactorsNodes = null;
            StillWaterBendingMomentFactorsNodes = topNode.SelectSingleNode("StillWaterBendingMomentFactors");
            if (StillWaterBendingMomentFactorsNodes != null)
            {
                for (int lpindex = 0; lpindex < StillWaterBendingMomentFactorsNodes.ChildNodes.Count; lpindex++)
                {
                    XmlNode lpnode = StillWaterBendingMomentFactorsNodes.ChildNodes[lpindex];
                    int lp = 0;
                    XmlNode Node;
                    Node = lpnode.Attributes.GetNamedItem("LoadingPattern");
                    if (Node != null)
                    {
                        lp = Convert.ToInt32(Node.Value);
                    }
                    string lpfactors = "";
                    Node = lpnode.Attributes.GetNamedItem("FactorsBMHog");
                    if (Node != null)
                    {
                        lpfactors = Node.Value;
                    }
                    // Unlike the mass values, a missing factor attribute is not skipped: an empty
                    // string is passed to the setter.
                    SetBendingMomentFactors(lp, lpfactors, HSRHogSagEnum.Hog);
                    // The reset stops the sag setter from getting the hog string when FactorsBMSag
                    // is absent.
                    lpfactors = "";
                    Node = lpnode.Attributes.GetNamedItem("FactorsBMSag");
                    if (Node != null)
                    {
                        lpfactors = Node.Value;
                    }
                    SetBendingMomentFactors(lp, lpfactors, HSRHogSagEnum.Sag);
                }
            }

            // Get the "StillWaterShearForceFactors" node
            XmlNode StillWaterShearForceFactorsNodes = null;
            StillWaterShearForceFactorsNodes = topNode.SelectSingleNode("StillWaterShearForceFactors");
            if (StillWaterShearForceFactorsNodes != null)
            {
                for (int lpindex = 0; lpindex < StillWaterShearForceFactorsNodes.ChildNodes.Count; lpindex++)
                {
                    XmlNode lpnode = StillWaterShearForceFactorsNodes.ChildNodes[lpindex];
                    int lp = 0;
                    XmlNode Node;
                    Node = lpnode.Attributes.GetNamedItem("LoadingPattern");
                    if (Node != null)
                    {
                        lp = Convert.ToInt32(Node.Value);
                    }
                    string lpfactors = "";
                    Node = lpnode.Attributes.GetNamedItem("FactorsSFHog");
                    if (Node != null)
                    {
                        lpfactors = Node.Value;
                    }
                    SetShearForceFactors(lp, lpfactors, HSRHogSagEnum.Hog);
                    // The same reset as for bending moments, so a missing FactorsSFSag sends an
                    // empty string instead of the hog factors.
                    lpfactors = "";
                    Node = lpnode.Attributes.GetNamedItem("FactorsSFSag");
                    if (Node != null)
                    {
                        lpfactors = Node.Value;
                    }
                    SetShearForceFactors(lp, lpfactors, HSRHogSagEnum.Sag);
                }
            }

            XmlNode TargetPositionsNodes = null;
            // A missing TargetPositions element or Positions attribute leaves _targetPositions as
            // it was.
            TargetPositionsNodes = topNode.SelectSingleNode("TargetPositions");
            if (TargetPositionsNodes != null)
            {
                XmlNode Node;
                Node = TargetPositionsNodes.Attributes.GetNamedItem("Positions");
                if (Node != null)
                {
                    _targetPositions = Node.Value;
                }
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The Save button writes to disk at once, with none of the checks that the OK button
            // runs.
            SaveSettings();
        }

        private void buttonParameters_Click(object sender, EventArgs e)
        {
            // The parameters dialog edits _ParametersDataSet in place. OK commits the edits with
            // AcceptChanges and reloads _kr and _GM from the dataset by reference. Any other
            // result calls RejectChanges, which rolls the dataset back to its last accepted state.
            JBP_Parameters parameters = new JBP_Parameters();
            parameters.SetDataSet(_ParametersDataSet);
            parameters.SetCSISShip(_csisShip);
            if (parameters.ShowDialog(this) == DialogResult.OK)
            {
                _ParametersDataSet.AcceptChanges();
                JBP_Parameters.GetParametersFromDataSet(_ParametersDataSet, ref _kr, ref _GM);
            }
            else
            {
                _ParametersDataSet.RejectChanges();
            }
        }

        private void buttonDefault_Click(object sender, EventArgs e)
        {
            DefaultSettings();
            // The tooltip is refreshed after DefaultSettings so that it shows the target positions
            // as they are after the reset.
            UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);
        }

        private void buttonMaxCargoMass_Click(object sender, EventArgs e)
        {
            JBP_MaxCargoMass Dlg = new JBP_MaxCargoMass();
            // One cell per cargo type is disabled: (1,3) and (2,1). By the index formula below
            // these are _MBLK[2] (LP12For) and _MBLK[3] (LP13Aft). Their values are still loaded
            // into the dialog and copied back from it.
            Dlg.EnableMass(1, 3, false);
            Dlg.EnableMass(2, 1, false);
            const int light = 1;
            const int heavy = 2;

            for (int cargotype = light; cargotype <= heavy; cargotype++)
            {
                for (int cargoregion = 1; cargoregion <= 3; cargoregion++)
                {
                    // Maps cargo type 1–2 and region 1–3 onto _MBLK indices 0–5. For example,
                    // cargotype 2, region 3 gives (2 - 1) * 3 + 3 - 1 = 5, which is LP13For.
                    int index = (cargotype - 1) * 3 + cargoregion - 1;
                    Dlg.SetMass(cargotype, cargoregion, _MBLK[index]);
                }
            }
            // Each label joins the load condition numbers of two patterns: 12 and 21 for the first
            // row, 13 and 22 for the second.
            string lc123 = GetLoadConditionNumberString(12) + "," + GetLoadConditionNumberString(21);
            string lc456 = GetLoadConditionNumberString(13) + "," + GetLoadConditionNumberString(22);
            Dlg.SetLCLabels(lc123, lc456);

            // On any result other than OK, _MBLK stays untouched, even if the user changed values
            // in the dialog.
            if (Dlg.ShowDialog(this) == DialogResult.OK)
            {
                for (int cargotype = light; cargotype <= heavy; cargotype++)
                {
                    for (int cargoregion = 1; cargoregion <= 3; cargoregion++)
                    {
                        int index = (cargotype - 1) * 3 + cargoregion - 1;
                        _MBLK[index] = Dlg.GetMass(cargotype, cargoregion);
                    }
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // All four checks run even after one fails, since none short-circuits the next. Any
            // failure sets DialogResult to None, which keeps the form open.
            if (!CheckDraught())
                this.DialogResult = DialogResult.None;

            if(!Checkkr())
                this.DialogResult = DialogResult.None;

            if(!CheckGM())
                this.DialogResult = DialogResult.None;

            if (!CheckTargetPositions())
                this.DialogResult = DialogResult.None;

            // Settings are saved only if DialogResult is still OK after every check. If it was not
            // OK when the handler started, nothing is saved.
            if (this.DialogResult == DialogResult.OK)
            {
                SaveSettings();
            }
        }


        private void buttonBMTargets_Click(object sender, EventArgs e)
        {
            // Unlike the other sub-dialogs, this one is shown without an owner window.
            // _targetPositions and the tooltip change only when the user confirms with OK.
            MomentTargetsDlg dlg = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.Positions, 
                "BM target positions", "", true);
            dlg.setValue(_targetPositions);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _targetPositions = dlg.getValue();
                UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);
            }

        }

        /// <summary>
        /// Each LC button passes its own loading pattern number, 1 to 22. The handlers for 15–19
        /// use the buttonL prefix, but their numbers still match.
        /// </summary>
        private void buttonLC01_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(1);
        }

        private void buttonLC02_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(2);
        }

        private void buttonLC03_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(3);
        }

        private void buttonLC04_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(4);
        }

        private void buttonLC05_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(5);
        }

        private void buttonLC06_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(6);
        }

        private void buttonLC07_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(7);
        }

        private void buttonLC08_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(8);
        }

        private void buttonLC09_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(9);
        }

        private void buttonLC10_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(10);
        }

        private void buttonLC11_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(11);
        }

        private void buttonLC12_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(12);
        }

        private void buttonLC13_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(13);
        }

        private void buttonLC14_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(14);
        }

        private void buttonL15_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(15);
        }

        private void buttonL16_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(16);
        }

        private void buttonL17_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(17);
        }

        private void buttonL18_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(18);
        }

        private void buttonL19_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(19);
        }

        private void buttonLC20_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(20);
        }

        private void buttonLC21_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(21);
        }

        private void buttonLC22_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(22);
        }

        private void SaveSettings()
        {
            // If the setup directory does not exist, the method returns without writing anything
            // and without reporting it.
            if (System.IO.Directory.Exists(_setupDirectory))
            {
                string file = System.IO.Path.Combine(_setupDirectory, _parametersXML);

                // The parameters dataset is written first, to the fixed _parametersXML name. The
                // dialog settings are then written to a name that GetSettingsFileName builds from
                // _xmlFileTemplate.
                _ParametersDataSet.WriteXml(file);

                file = System.IO.Path.Combine(_setupDirectory, GetSettingsFileName(_xmlFileTemplate));
                WriteXML(file);
            }
        }

        /// <summary>
        /// Get the loading condition
        /// </summary>
        public override LoadingTypeEnum GetCondition(int loadingPattern)
        {
            // Ballast is the fallback. Patterns 4, 14 and 15 are Full, and 10 and 11 are Partial.
            // Every other number, including any out-of-range value, returns Ballast.
            LoadingTypeEnum retVal = LoadingTypeEnum.Ballast;

            switch (loadingPattern)
            {
                case 4:
                case 14:
                case 15:
                    retVal = LoadingTypeEnum.Full;
                    break;
                case 10:
                case 11:
                    retVal = LoadingTypeEnum.Partial;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on the explicit disposing path. The base class is
            // always called so that the form's own resources are freed too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}
}
