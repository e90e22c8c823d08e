/*
 * Saves and restores the input of a load case dialog as a small XML file, and handles the dialog's
 * buttons. The values cover draught, GM and kr per loading pattern, load case selections,
 * still-water bending moment and shear force factors, densities, a pressure valve setting and BM
 * target positions. ReadSettings and WriteSettings build one shared path from _setupDirectory and
 * _xmlFileTemplate, then hand off to ReadXML and WriteXML, which also use _xmlFileTemplate as the
 * root element name. WriteXML pulls values from the text boxes and base-class getters, and ReadXML
 * pushes them back through the same controls and setters. The per-pattern buttons and the
 * overrides at the end share one numbering of loading patterns 1 to 18, in which 9 to 18 are the
 * "_static" patterns.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// User defined lc structure FPSO_Design_2Bhd
    /// </summary>
    public partial class FPSO_Design_2Bhd : HSR_ParentLCDialogTank
    {

        /// <summary>
        /// Loads the saved settings into the dialog. The result is ReadXML's: false only when the
        /// settings file does not exist, in which case every control keeps its current value.
        /// </summary>
        protected bool ReadSettings()
        {
            // WriteSettings builds this same path, so whatever it saves is what this method later
            // finds.
            string theFile = System.IO.Path.Combine(_setupDirectory, GetSettingsFileName(_xmlFileTemplate));
            return ReadXML(theFile);
        }

        /// <summary>
        /// Saves the current dialog state to the settings file and returns WriteXML's result.
        /// Called from both the Save and the OK button handlers.
        /// </summary>
        protected bool WriteSettings()
        {
            // Must match the path in ReadSettings exactly, or saved settings would never be read
            // back.
            string theFile = System.IO.Path.Combine(_setupDirectory, GetSettingsFileName(_xmlFileTemplate));
            return WriteXML(theFile);
        }

        /// <summary>
        /// Writes the settings as hand-built XML, one element per line, and overwrites any existing
        /// file at fileName. The result is true once the writer is open; if the file cannot be
        /// created, the StreamWriter constructor throws and no value is returned.
        /// </summary>
        protected bool WriteXML(string fileName)
        {
            bool returnValue = false;
            // The single-argument StreamWriter constructor opens the file for overwrite, not
            // append, so each save fully replaces the previous file.
            StreamWriter sw = new StreamWriter(fileName);
            if (sw != null)
            {
                returnValue = true;
                // The root element is named after _xmlFileTemplate, and ReadXML looks the root up
                // by that same name, so changing the template breaks reading of files saved
                // earlier.
                sw.WriteLine("<" + _xmlFileTemplate + ">");
                // Attribute names are the loading pattern IDs from GetLoadingPatternID, not the
                // control names: textDraughtA3 goes out as "A3b" and textDraughtA5 as "A5a".
                // ReadXML uses the same mapping in reverse, so a rename here must be mirrored
                // there.
                string xmlLine = "\t<Tlc";
                xmlLine += " A1=\"" + textDraughtA1.Text + "\"";
                xmlLine += " A2=\"" + textDraughtA2.Text + "\"";
                xmlLine += " A3b=\"" + textDraughtA3.Text + "\"";
                xmlLine += " A4=\"" + textDraughtA4.Text + "\"";
                xmlLine += " A5a=\"" + textDraughtA5.Text + "\"";
                xmlLine += " A6=\"" + textDraughtA6.Text + "\"";
                xmlLine += " A7a=\"" + textDraughtA7a.Text + "\"";
                xmlLine += " A7b=\"" + textDraughtA7b.Text + "\"";
                // The "_static" attributes cover loading patterns 9 to 18. Only the Tlc element
                // carries them; GM and kr below hold just the first eight patterns.
                xmlLine += " A1_static=\"" + textDraughtA1_static.Text + "\"";
                xmlLine += " A2_static=\"" + textDraughtA2_static.Text + "\"";
                xmlLine += " A3b_static=\"" + textDraughtA3_static.Text + "\"";
                xmlLine += " A4_static=\"" + textDraughtA4_static.Text + "\"";
                xmlLine += " A5a_static=\"" + textDraughtA5_static.Text + "\"";
                xmlLine += " A6_static=\"" + textDraughtA6_static.Text + "\"";
                xmlLine += " A7a_static=\"" + textDraughtA7a_static.Text + "\"";
                xmlLine += " A7b_static=\"" + textDraughtA7b_static.Text + "\"";
                xmlLine += " A8a_static=\"" + textDraughtA8a_static.Text + "\"";
                xmlLine += " A8b_static=\"" + textDraughtA8b_static.Text + "\"";
                xmlLine += "></Tlc>";
                sw.WriteLine(xmlLine);

                // GM values exist for loading patterns 1 to 8 only, with the same ID-to-control
                // mapping as the draught attributes above.
                xmlLine = "\t<GM";
                xmlLine += " A1=\"" + textGMA1.Text + "\"";
                xmlLine += " A2=\"" + textGMA2.Text + "\"";
                xmlLine += " A3b=\"" + textGMA3.Text + "\"";
                xmlLine += " A4=\"" + textGMA4.Text + "\"";
                xmlLine += " A5a=\"" + textGMA5.Text + "\"";
                xmlLine += " A6=\"" + textGMA6.Text + "\"";
                xmlLine += " A7a=\"" + textGMA7a.Text + "\"";
                xmlLine += " A7b=\"" + textGMA7b.Text + "\"";
                xmlLine += "></GM>";
                sw.WriteLine(xmlLine);

                // kr values, again for patterns 1 to 8 only, stored under the same attribute names
                // as GM.
                xmlLine = "\t<kr";
                xmlLine += " A1=\"" + textkrA1.Text + "\"";
                xmlLine += " A2=\"" + textkrA2.Text + "\"";
                xmlLine += " A3b=\"" + textkrA3.Text + "\"";
                xmlLine += " A4=\"" + textkrA4.Text + "\"";
                xmlLine += " A5a=\"" + textkrA5.Text + "\"";
                xmlLine += " A6=\"" + textkrA6.Text + "\"";
                xmlLine += " A7a=\"" + textkrA7a.Text + "\"";
                xmlLine += " A7b=\"" + textkrA7b.Text + "\"";
                xmlLine += "></kr>";
                sw.WriteLine(xmlLine);

                // The selection string from GetSelectedLoadCases is written verbatim and handed
                // back unchanged to SetSelectedLoadCases on read, so its inner format is owned by
                // those base-class methods.
                sw.WriteLine("\t<LoadCaseSelections>");
                // Patterns are numbered from 1 to GetLoadingPatternCount(). For a count of 18 this
                // writes 18 children with LoadingPattern "1" to "18". A count of 0 leaves an empty
                // LoadCaseSelections element.
                for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
                {
                    xmlLine = "\t\t<LoadCaseSelection";
                    xmlLine += " LoadingPattern = \"" + lp.ToString() + "\"";
                    xmlLine += " LoadCases = \"" + GetSelectedLoadCases(lp) + "\"";
                    xmlLine += "></LoadCaseSelection>";
                    sw.WriteLine(xmlLine);
                }
                sw.WriteLine("\t</LoadCaseSelections>");

                // Each loading pattern gets one child holding both hog and sag factor strings.
                // ReadXML splits them back into two SetBendingMomentFactors calls.
                sw.WriteLine("\t<StillWaterBendingMomentFactors>");
                for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
                {
                    xmlLine = "\t\t<StillWaterBendingMomentFactorsLP";
                    xmlLine += " LoadingPattern = \"" + lp.ToString() + "\"";
                    xmlLine += " FactorsBMHog = \"" + GetBendingMomentFactors(lp, HSRHogSagEnum.Hog) + "\"";
                    xmlLine += " FactorsBMSag = \"" + GetBendingMomentFactors(lp, HSRHogSagEnum.Sag) + "\"";
                    xmlLine += "></StillWaterBendingMomentFactorsLP>";
                    sw.WriteLine(xmlLine);
                }
                sw.WriteLine("\t</StillWaterBendingMomentFactors>");

                // Same layout as the bending moment block, but using the shear force getters and
                // the FactorsSFHog/FactorsSFSag attribute names.
                sw.WriteLine("\t<StillWaterShearForceFactors>");
                for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
                {
                    xmlLine = "\t\t<StillWaterShearForceFactorsLP";
                    xmlLine += " LoadingPattern = \"" + lp.ToString() + "\"";
                    xmlLine += " FactorsSFHog = \"" + GetShearForceFactors(lp, HSRHogSagEnum.Hog) + "\"";
                    xmlLine += " FactorsSFSag = \"" + GetShearForceFactors(lp, HSRHogSagEnum.Sag) + "\"";
                    xmlLine += "></StillWaterShearForceFactorsLP>";
                    sw.WriteLine(xmlLine);
                }
                sw.WriteLine("\t</StillWaterShearForceFactors>");

                // Both densities are copied as raw text box contents; no number format is applied
                // or checked here.
                xmlLine = "\t<Density";
                xmlLine += " Cargo = \"" + textCargoDensity.Text + "\"";
                xmlLine += " Ballast = \"" + textBallastDensity.Text + "\"";
                xmlLine += "></Density>";
                sw.WriteLine(xmlLine);

                // Only the cargo tank setting is stored in this element.
                xmlLine = "\t<PressureValveSetting";
                xmlLine += " CargoTanks = \"" + textSettingPressureCargo.Text + "\"";
                xmlLine += "></PressureValveSetting>";
                sw.WriteLine(xmlLine);

                // _targetPositions is a field, not a control. It holds whatever string
                // MomentTargetsDlg last returned, or the value loaded by ReadXML.
                xmlLine = "\t<TargetPositions";
                xmlLine += " Positions = \"" + _targetPositions + "\"";
                xmlLine += "></TargetPositions>";
                sw.WriteLine(xmlLine);

                // The closing tag must use the same _xmlFileTemplate name as the opening tag for
                // the file to load as XML again.
                sw.WriteLine("</" + _xmlFileTemplate + ">");
                // Close flushes the buffered text to disk; until it runs the file may be
                // incomplete.
                sw.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Loads settings from fileName into the dialog. The result is false only when the file is
        /// missing. It is true whenever the file exists, even if the root element or some sections
        /// are absent, and in that case the affected controls keep their current values. A file
        /// that is not well-formed XML makes Load throw.
        /// </summary>
        protected bool ReadXML(string fileName)
        {
            bool returnValue = false;
            if (File.Exists(fileName) == true)
            {
                returnValue = true;
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, the document does not fetch external resources such as DTDs
                // referenced from the file.
                xdoc.XmlResolver = null;
                xdoc.Load(fileName);

                // The XPath is just the template name, so it matches only a root element with
                // exactly that name. If it does not match, nothing is loaded, but the method still
                // returns true.
                XmlNode root = xdoc.SelectSingleNode(_xmlFileTemplate);
                if (root != null)
                {
                    // Every section and attribute is optional and read independently. For example,
                    // a file without A8a_static leaves textDraughtA8a_static at its current value.
                    XmlNode Tlc = root.SelectSingleNode("Tlc");
                    if (Tlc != null)
                    {
                        // Each attribute name maps to the same control WriteXML read it from,
                        // including "A3b" to textDraughtA3 and "A5a" to textDraughtA5.
                        XmlNode atrib = Tlc.Attributes.GetNamedItem("A1");
                        if (atrib != null)
                        {
                            textDraughtA1.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A2");
                        if (atrib != null)
                        {
                            textDraughtA2.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A3b");
                        if (atrib != null)
                        {
                            textDraughtA3.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A4");
                        if (atrib != null)
                        {
                            textDraughtA4.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A5a");
                        if (atrib != null)
                        {
                            textDraughtA5.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A6");
                        if (atrib != null)
                        {
                            textDraughtA6.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A7a");
                        if (atrib != null)
                        {
                            textDraughtA7a.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A7b");
                        if (atrib != null)
                        {
                            textDraughtA7b.Text = atrib.Value;
                        }
                        // The static draught attributes carry on the same pattern for loading
                        // patterns 9 to 18.
                        atrib = Tlc.Attributes.GetNamedItem("A1_static");
                        if (atrib != null)
                        {
                            textDraughtA1_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A2_static");
                        if (atrib != null)
                        {
                            textDraughtA2_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A3b_static");
                        if (atrib != null)
                        {
                            textDraughtA3_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A4_static");
                        if (atrib != null)
                        {
                            textDraughtA4_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A5a_static");
                        if (atrib != null)
                        {
                            textDraughtA5_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A6_static");
                        if (atrib != null)
                        {
                            textDraughtA6_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A7a_static");
                        if (atrib != null)
                        {
                            textDraughtA7a_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A7b_static");
                        if (atrib != null)
                        {
                            textDraughtA7b_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A8a_static");
                        if (atrib != null)
                        {
                            textDraughtA8a_static.Text = atrib.Value;
                        }
                        atrib = Tlc.Attributes.GetNamedItem("A8b_static");
                        if (atrib != null)
                        {
                            textDraughtA8b_static.Text = atrib.Value;
                        }
                    }

                    // GM values are read only for the first eight patterns, matching what WriteXML
                    // writes.
                    XmlNode GM = root.SelectSingleNode("GM");
                    if (GM != null)
                    {
                        XmlNode atrib = GM.Attributes.GetNamedItem("A1");
                        if (atrib != null)
                        {
                            textGMA1.Text = atrib.Value;
                        }
                        atrib = GM.Attributes.GetNamedItem("A2");
                        if (atrib != null)
                        {
                            textGMA2.Text = atrib.Value;
                        }
                        atrib = GM.Attributes.GetNamedItem("A3b");
                        if (atrib != null)
                        {
                            textGMA3.Text = atrib.Value;
                        }
                        atrib = GM.Attributes.GetNamedItem("A4");
                        if (atrib != null)
                        {
                            textGMA4.Text = atrib.Value;
                        }
                        atrib = GM.Attributes.GetNamedItem("A5a");
                        if (atrib != null)
                        {
                            textGMA5.Text = atrib.Value;
                        }
                        atrib = GM.Attributes.GetNamedItem("A6");
                        if (atrib != null)
                        {
                            textGMA6.Text = atrib.Value;
                        }
                        atrib = GM.Attributes.GetNamedItem("A7a");
                        if (atrib != null)
                        {
                            textGMA7a.Text = atrib.Value;
                        }
                        atrib = GM.Attributes.GetNamedItem("A7b");
                        if (atrib != null)
                        {
                            textGMA7b.Text = atrib.Value;
                        }
                    }

                    // kr values use the same attribute names and control mapping as GM.
                    XmlNode kr = root.SelectSingleNode("kr");
                    if (kr != null)
                    {
                        XmlNode atrib = kr.Attributes.GetNamedItem("A1");
                        if (atrib != null)
                        {
                            textkrA1.Text = atrib.Value;
                        }
                        atrib = kr.Attributes.GetNamedItem("A2");
                        if (atrib != null)
                        {
                            textkrA2.Text = atrib.Value;
                        }
                        atrib = kr.Attributes.GetNamedItem("A3b");
                        if (atrib != null)
                        {
                            textkrA3.Text = atrib.Value;
                        }
                        atrib = kr.Attributes.GetNamedItem("A4");
                        if (atrib != null)
                        {
                            textkrA4.Text = atrib.Value;
                        }
                        atrib = kr.Attributes.GetNamedItem("A5a");
                        if (atrib != null)
                        {
                            textkrA5.Text = atrib.Value;
                        }
                        atrib = kr.Attributes.GetNamedItem("A6");
                        if (atrib != null)
                        {
                            textkrA6.Text = atrib.Value;
                        }
                        atrib = kr.Attributes.GetNamedItem("A7a");
                        if (atrib != null)
                        {
                            textkrA7a.Text = atrib.Value;
                        }
                        atrib = kr.Attributes.GetNamedItem("A7b");
                        if (atrib != null)
                        {
                            textkrA7b.Text = atrib.Value;
                        }
                    }

                    // Every child node of this element is treated as one per-pattern entry whose
                    // attributes are read directly.
                    XmlNode swbm = root.SelectSingleNode("StillWaterBendingMomentFactors");
                    if (swbm != null)
                    {
                        for (int i = 0; i < swbm.ChildNodes.Count; i++)
                        {
                            XmlNode child = swbm.ChildNodes[i];
                            // If the LoadingPattern attribute is missing, lp stays 0 and is passed
                            // to the setters as it is. Non-numeric text makes Convert.ToInt32
                            // throw a FormatException.
                            int lp = 0;
                            XmlNode atrib = child.Attributes.GetNamedItem("LoadingPattern");
                            if (atrib != null)
                            {
                                lp = Convert.ToInt32(atrib.Value);
                            }
                            // A missing factor attribute becomes an empty string, and the setter
                            // is still called with it, so the stored value for that pattern is
                            // replaced either way.
                            string val = "";
                            XmlNode childval = child.Attributes.GetNamedItem("FactorsBMHog");
                            if (childval != null)
                            {
                                val = childval.Value;
                            }
                            // Hog and sag are set by two separate calls on the same lp. For
                            // example, a child with LoadingPattern="3" sets both factor strings of
                            // pattern 3.
                            SetBendingMomentFactors(lp, val, HSRHogSagEnum.Hog);

                            val = "";
                            childval = child.Attributes.GetNamedItem("FactorsBMSag");
                            if (childval != null)
                            {
                                val = childval.Value;
                            }
                            SetBendingMomentFactors(lp, val, HSRHogSagEnum.Sag);
                        }
                    }

                    // Shear force factors follow the same per-child handling as the bending moment
                    // factors above, including lp 0 and empty-string defaults.
                    XmlNode swsf = root.SelectSingleNode("StillWaterShearForceFactors");
                    if (swsf != null)
                    {
                        for (int i = 0; i < swsf.ChildNodes.Count; i++)
                        {
                            XmlNode child = swsf.ChildNodes[i];
                            int lp = 0;
                            XmlNode atrib = child.Attributes.GetNamedItem("LoadingPattern");
                            if (atrib != null)
                            {
                                lp = Convert.ToInt32(atrib.Value);
                            }
                            string val = "";
                            XmlNode childval = child.Attributes.GetNamedItem("FactorsSFHog");
                            if (childval != null)
                            {
                                val = childval.Value;
                            }
                            SetShearForceFactors(lp, val, HSRHogSagEnum.Hog);

                            val = "";
                            childval = child.Attributes.GetNamedItem("FactorsSFSag");
                            if (childval != null)
                            {
                                val = childval.Value;
                            }
                            SetShearForceFactors(lp, val, HSRHogSagEnum.Sag);
                        }
                    }

                    // Sections are found by element name, not by position, so this block is read
                    // after the factor blocks even though WriteXML writes it first.
                    XmlNode lcSelections = root.SelectSingleNode("LoadCaseSelections");
                    if (lcSelections != null)
                    {
                        for (int i = 0; i < lcSelections.ChildNodes.Count; i++)
                        {
                            XmlNode child = lcSelections.ChildNodes[i];
                            int lp = 0;
                            XmlNode atrib = child.Attributes.GetNamedItem("LoadingPattern");
                            if (atrib != null)
                            {
                                lp = Convert.ToInt32(atrib.Value);
                            }
                            string val = "";
                            XmlNode childval = child.Attributes.GetNamedItem("LoadCases");
                            if (childval != null)
                            {
                                val = childval.Value;
                            }
                            // The selection string goes back unchanged to the base class, which
                            // owns its format. It is the counterpart of GetSelectedLoadCases in
                            // WriteXML.
                            SetSelectedLoadCases(lp, val);
                        }
                    }

                    // Either density attribute may be absent; each one present overwrites only its
                    // own text box.
                    XmlNode density = root.SelectSingleNode("Density");
                    if (density != null)
                    {
                        XmlNode atrib = density.Attributes.GetNamedItem("Cargo");
                        if (atrib != null)
                        {
                            textCargoDensity.Text = atrib.Value;
                        }
                        atrib = density.Attributes.GetNamedItem("Ballast");
                        if (atrib != null)
                        {
                            textBallastDensity.Text = atrib.Value;
                        }
                    }

                    // Only the CargoTanks attribute is read from this element.
                    XmlNode _settingPressure = root.SelectSingleNode("PressureValveSetting");
                    if (_settingPressure != null)
                    {
                        XmlNode atrib = _settingPressure.Attributes.GetNamedItem("CargoTanks");
                        if (atrib != null)
                        {
                            textSettingPressureCargo.Text = atrib.Value;
                        }
                    }

                    // This updates only the _targetPositions field. The BM targets button tooltip
                    // is not refreshed here.
                    XmlNode targetPositions = root.SelectSingleNode("TargetPositions");
                    if (targetPositions != null)
                    {
                        XmlNode atrib = targetPositions.Attributes.GetNamedItem("Positions");
                        if (atrib != null)
                        {
                            _targetPositions = atrib.Value;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Restores defaults through DefaultSettings, then refreshes the BM targets button tooltip
        /// so it reflects the restored state.
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            DefaultSettings();
            UpdateBMTargetPositionsToolTipText(this.buttonBMTargets, this.toolTip1);
        }

        /// <summary>
        /// Saves the current values without running any of the checks used by the OK button. The
        /// result of WriteSettings is ignored.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            WriteSettings();
        }

        /// <summary>
        /// All four checks run one after another, even after one has failed, so each check runs on
        /// every OK click. Setting DialogResult to None keeps the modal dialog open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (CheckDraught() == false)
            {
                this.DialogResult = DialogResult.None;
            }

            if (CheckGM() == false)
            {
                this.DialogResult = DialogResult.None;
            }

            if (Checkkr() == false)
            {
                this.DialogResult = DialogResult.None;
            }
            if (CheckTargetPositions() == false)
            {
                this.DialogResult = DialogResult.None;
            }

            // Settings are written only if DialogResult is still OK after every check, so a
            // rejected input is never saved.
            if (this.DialogResult == DialogResult.OK)
            {
                WriteSettings();
            }
        }

        /// <summary>
        /// Opens MomentTargetsDlg seeded with the current target position string. Only an OK result
        /// replaces _targetPositions and refreshes the tooltip; any other result leaves both
        /// unchanged.
        /// </summary>
        private void buttonBMTargets_Click(object sender, EventArgs e)
        {
            MomentTargetsDlg dlg = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.Positions, "BM target positions","",true);
            dlg.setValue(_targetPositions);
            DialogResult res = dlg.ShowDialog();
            if (res == DialogResult.OK)
            {
                _targetPositions = dlg.getValue();
                UpdateBMTargetPositionsToolTipText(this.buttonBMTargets, this.toolTip1);
            }
        }

        /// <summary>
        /// Each loading pattern button passes its pattern number to SetLoadCasesAndSWFactors.
        /// Numbers run in the same order as GetLoadingPatternID: 1 to 6 for A1 to A6, 7 for A7a and
        /// 8 for A7b.
        /// </summary>
        private void buttonLCA1_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(1);
        }

        private void buttonLCA2_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(2);
        }

        private void buttonLCA3_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(3);
        }

        private void buttonLCA4_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(4);
        }

        private void buttonLCA5_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(5);
        }

        private void buttonLCA6_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(6);
        }

        private void buttonLCA7a_Click(object sender, EventArgs e)
        {
            // A7a and A7b are two separate patterns, 7 and 8, so every number after this is offset
            // from the label.
            SetLoadCasesAndSWFactors(7);
        }

        private void buttonLCA7b_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(8);
        }

        /// <summary>
        /// The static buttons continue the numbering at 9, matching the range that
        /// isHarbourCondition reports as true.
        /// </summary>
        private void buttonLCA1_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(9);
        }

        private void buttonLCA2_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(10);
        }

        private void buttonLCA3_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(11);
        }

        private void buttonLCA4_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(12);
        }

        private void buttonLCA5_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(13);
        }

        private void buttonLCA6_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(14);
        }

        private void buttonLCA7a_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(15);
        }

        private void buttonLCA7b_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(16);
        }

        /// <summary>
        /// The A8a and A8b static patterns, 17 and 18, exist only as static patterns, with no
        /// non-static counterpart.
        /// </summary>
        private void buttonLCA8a_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(17);
        }

        private void buttonLCA8b_static_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(18);
        }

        /// <summary>
        /// True exactly for loading patterns 9 to 18, which GetLoadingPatternID names with the
        /// "_static" suffix. For example, 8 (A7b) gives false and 9 (A1_static) gives true.
        /// </summary>
        protected override bool isHarbourCondition(int loadingPattern)
        {
            bool returnValue = false;

            if ((loadingPattern >= 9) && (loadingPattern <= 18))
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Maps a loading pattern number to the ID that WriteXML and ReadXML also use as attribute
        /// names. Numbers outside 1 to 18 return an empty string.
        /// </summary>
        protected override string GetLoadingPatternID(int loadingPattern)
        {
            string returnValue = "";
            switch (loadingPattern)
            {
                case 1: returnValue = "A1"; break;
                case 2: returnValue = "A2"; break;
                case 3: returnValue = "A3b"; break;
                case 4: returnValue = "A4"; break;
                case 5: returnValue = "A5a"; break;
                case 6: returnValue = "A6"; break;
                case 7: returnValue = "A7a"; break;
                case 8: returnValue = "A7b"; break;
                case 9: returnValue = "A1_static"; break;
                case 10: returnValue = "A2_static"; break;
                case 11: returnValue = "A3b_static"; break;
                case 12: returnValue = "A4_static"; break;
                case 13: returnValue = "A5a_static"; break;
                case 14: returnValue = "A6_static"; break;
                case 15: returnValue = "A7a_static"; break;
                case 16: returnValue = "A7b_static"; break;
                case 17: returnValue = "A8a_static"; break;
                case 18: returnValue = "A8b_static"; break;
                default: break;

            }
            return returnValue;
        }

        /// <summary>
        /// A fatigue condition overrides everything and gives the hull girder fatigue scenario.
        /// Otherwise the load case of (lp, lc) decides: any case other than Static gives the
        /// user-defined still-water scenario, and Static gives the plain still-water scenario.
        /// </summary>
        public override HSRLoadScenarioEnum GetLoadScenario(int lp, int lc)
        {
            if (isFatigueCondition() == true)
            {
                return HSRLoadScenarioEnum.IACS_HullGirderFatigue;
            }
            else
            {
                if (GetLoadCase(lp, lc) != HSRLoadCaseEnum.Static)
                {
                    return HSRLoadScenarioEnum.IACS_StillWaterUserDefined;
                }
                else
                {
                    return HSRLoadScenarioEnum.IACS_StillWater;
                }
            }
        }

        /// <summary>
        /// A fixed count of 3, for every loading pattern and load case.
        /// </summary>
        public override int GetTransversePositionCount()
        {
            return 3;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components may be null when the form holds no container-managed components, so it is
            // disposed only when present and only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class is always disposed as well, whatever the value of disposing.
            base.Dispose(disposing);
        }
    }
}
