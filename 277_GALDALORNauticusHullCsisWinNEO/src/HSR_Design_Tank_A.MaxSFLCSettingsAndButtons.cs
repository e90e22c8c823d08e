/*
 * Decides which loading pattern and load case combinations count as maximum shear-force cases for
 * the forward cargo region, saves the dialog's inputs to an XML settings file and loads them back,
 * and handles the dialog's buttons. GetMaxSFLC sends forward-region requests to a local table and
 * all others to the base class, and each branch appends the same number of entries to two
 * caller-owned lists. WriteSettings and ReadSettings build the same path from _setupDirectory and
 * the settings file name, so a save followed by a load brings back the text boxes, the per-pattern
 * load case and factor strings, and _targetPositions. Loading patterns are numbered 1 to 16
 * everywhere, and GetLoadingPatternID turns each number into the A-label used in attribute and
 * button names.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Xml;
using GALDALOR.Nauticus.Hull.Model;

#endregion Using directives

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Description of HSR_Design_Tank_A.
    /// </summary>
    public partial class HSR_Design_Tank_A : HSR_ParentLCDialogTank
    {
        #region Private Methods
        // fill in the Max sLC array results
        private int GetMaxSFLCForwardCargoRegion(
            int loadingPattern,
            int loadCase,
            HSRHogSagEnum hogsag,
            System.Collections.Generic.List<Boolean> maxSFLC,
            System.Collections.Generic.List<TargetSFBulkheadEnum> targetSFBhd)
        {
            // Runs only for the forward cargo region (see GetMaxSFLC). Both lists belong to the
            // caller and are only appended to, never cleared, so entries from earlier calls stay
            // in front. If either list is null the method returns 0 before adding anything, so a
            // non-null maxSFLC is left untouched when targetSFBhd is null.
            if (maxSFLC == null)
            {
                return 0;
            }

            if (targetSFBhd == null)
            {
                return 0;
            }

            // The switch uses both the pattern number and the load case kind e resolved here.
            // Patterns are 1-based indices, not label numbers, so case 3 is A3 but case 12 is A11
            // and case 15 is A13, matching GetLoadingPatternID.
            HSRLoadCaseEnum e = GetLoadCase(loadingPattern, loadCase);

            // Every branch appends one flag and one bulkhead together, so the two lists grow in
            // step. Only the matching A11 and A13 branches add two pairs (Umt17 and Cmt18); every
            // other path adds exactly one.
            switch (loadingPattern)
            {
                case 3: // A3
                    // For A3, an AP or FP case under Hog is a maximum case, and the break leaves
                    // the switch at once so the fF test below cannot add a second entry. AP or FP
                    // under Sag falls through to the next test, fails it and gets false.
                    if ((e == HSRLoadCaseEnum.AP) || (e == HSRLoadCaseEnum.FP))
                    {   // all regions
                        // Checks for tank with HOG condition                     
                        if (hogsag == HSRHogSagEnum.Hog)
                        {
                            maxSFLC.Add(true);
                            targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                            break;
                        }
                    }
                    // Trace: e == fF with Sag gives true with Omt16; e == fF with Hog, or any
                    // other load case kind not already handled above, gives false with Omt16.
                    if ((e == HSRLoadCaseEnum.fF) && (hogsag == HSRHogSagEnum.Sag))
                    {   // all regions
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    }
                    break;
                case 5: // A5
                    // For A5 only AP with Hog or fF with Sag are flagged. The bulkhead is Omt16 in
                    // all three branches, so only the flag differs between them.
                    if ((e == HSRLoadCaseEnum.AP) && (hogsag == HSRHogSagEnum.Hog))
                    {  // region 2 and 3
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    }
                    else if ((e == HSRLoadCaseEnum.fF) && (hogsag == HSRHogSagEnum.Sag))
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    }
                    break;
                case 12: //A11
                    // A11 depends only on Sag, not on the load case kind. Sag appends two true
                    // entries, one for Umt17 and one for Cmt18, so the count grows by two; Hog
                    // appends a single false with Omt16.
                    if (hogsag == HSRHogSagEnum.Sag)
                    {
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Umt17);
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cmt18);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    }
                    break;
                case 15:// A13
                    // A13 mirrors A11, with Hog as the condition that adds the two Umt17 and Cmt18
                    // entries.
                    if (hogsag == HSRHogSagEnum.Hog)
                    {
                        // Checks for tank with HOG condition     
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Umt17);
                        maxSFLC.Add(true);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Cmt18);
                    }
                    else
                    {
                        maxSFLC.Add(false);
                        targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    }
                    break;
                // Any other pattern, including 0, negative or out-of-range numbers, gets one false
                // entry with Omt16.
                default:
                    maxSFLC.Add(false);
                    targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
                    break;
            }

            // The result is the whole list length, not the number added by this call. With empty
            // lists passed in it is 1 or 2; with three earlier entries, an A11 Sag call returns 5.
            return maxSFLC.Count;
        }

        /// <summary>
        /// Chooses per instance by _cargoRegion. Forward-region dialogs use the local table above,
        /// and any other region goes to the base class implementation with the same arguments and
        /// lists.
        /// </summary>
        public override int GetMaxSFLC(int loadingPattern, int loadCase, HSRHogSagEnum hogsag, System.Collections.Generic.List<Boolean> maxSFLC, System.Collections.Generic.List<TargetSFBulkheadEnum> targetSFBhd)
        {
            return _cargoRegion == CargoRegionEnum.ForwardRegion
                ? GetMaxSFLCForwardCargoRegion(loadingPattern, loadCase, hogsag, maxSFLC, targetSFBhd)
                : base.GetMaxSFLC(loadingPattern, loadCase, hogsag, maxSFLC, targetSFBhd);
        }

        /// <summary>
        /// Fills the dialog controls from the settings file; returns false only when that file does
        /// not exist.
        /// </summary>
        protected bool ReadSettings()
        {
            // The path is built the same way in WriteSettings, so the file read here is the one a
            // save produces.
            string theFile = System.IO.Path.Combine(_setupDirectory, GetSettingsFileName(_xmlFileTemplate));
            return ReadXML(theFile);
        }

        protected bool WriteSettings()
        {
            // Writes the dialog's current contents as they stand. buttonOK calls this only after
            // its checks pass, while buttonSave calls it without any checks.
            string theFile = System.IO.Path.Combine(_setupDirectory, GetSettingsFileName(_xmlFileTemplate));
            return WriteXML(theFile);
        }

        /// <summary>
        /// Writes the dialog as one root element with a child element per input group, and
        /// per-pattern child lists for load cases and still water factors.
        /// </summary>
        protected bool WriteXML(string fileName)
        {
            bool writeResult = false;
            string xmlLine = "";
            // StreamWriter(path) creates the file or overwrites an existing one, and it throws if
            // the path cannot be opened. Such exceptions are not caught here and reach the button
            // handler that called WriteSettings.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName);

            if (sw != null)
            {
                writeResult = true;

                // Element and attribute names written here must match the names ReadXML looks up,
                // such as Tlc, GM, kr and LoadCaseSelection. Renaming one side only means that
                // value is silently skipped on load.
                sw.WriteLine("<HSR_Design_Tank_A>");

                // Draught
                xmlLine = "\t<Tlc";
                // Draught has one attribute per loading pattern, sixteen in all from A1 to A14
                // with the a/b variants of A7 and A12. These are the same labels
                // GetLoadingPatternID returns.
                xmlLine += " A1=\"" + textDraughtA1.Text + "\"";
                xmlLine += " A2=\"" + textDraughtA2.Text + "\"";
                xmlLine += " A3=\"" + textDraughtA3.Text + "\"";
                xmlLine += " A4=\"" + textDraughtA4.Text + "\"";
                xmlLine += " A5=\"" + textDraughtA5.Text + "\"";
                xmlLine += " A6=\"" + textDraughtA6.Text + "\"";
                xmlLine += " A7a=\"" + textDraughtA7a.Text + "\"";
                xmlLine += " A7b=\"" + textDraughtA7b.Text + "\"";
                xmlLine += " A8=\"" + textDraughtA8.Text + "\"";
                xmlLine += " A9=\"" + textDraughtA9.Text + "\"";
                xmlLine += " A10=\"" + textDraughtA10.Text + "\"";
                xmlLine += " A11=\"" + textDraughtA11.Text + "\"";
                xmlLine += " A12a=\"" + textDraughtA12a.Text + "\"";
                xmlLine += " A12b=\"" + textDraughtA12b.Text + "\"";
                xmlLine += " A13=\"" + textDraughtA13.Text + "\"";
                xmlLine += " A14=\"" + textDraughtA14.Text + "\"";
                xmlLine += "></Tlc>";
                sw.WriteLine(xmlLine);

                // GM
                xmlLine = "\t<GM";
                // GM carries only the first nine labels, A1 to A8 including A7a and A7b. These are
                // patterns 1 to 9, the ones isHarbourCondition reports as not harbour.
                xmlLine += " A1=\"" + textGMA1.Text + "\"";
                xmlLine += " A2=\"" + textGMA2.Text + "\"";
                xmlLine += " A3=\"" + textGMA3.Text + "\"";
                xmlLine += " A4=\"" + textGMA4.Text + "\"";
                xmlLine += " A5=\"" + textGMA5.Text + "\"";
                xmlLine += " A6=\"" + textGMA6.Text + "\"";
                xmlLine += " A7a=\"" + textGMA7a.Text + "\"";
                xmlLine += " A7b=\"" + textGMA7b.Text + "\"";
                xmlLine += " A8=\"" + textGMA8.Text + "\"";
                xmlLine += "></GM>";
                sw.WriteLine(xmlLine);

                // kr
                xmlLine = "\t<kr";
                // kr uses the same nine labels as GM, and ReadXML reads back exactly these nine.
                xmlLine += " A1=\"" + textkrA1.Text + "\"";
                xmlLine += " A2=\"" + textkrA2.Text + "\"";
                xmlLine += " A3=\"" + textkrA3.Text + "\"";
                xmlLine += " A4=\"" + textkrA4.Text + "\"";
                xmlLine += " A5=\"" + textkrA5.Text + "\"";
                xmlLine += " A6=\"" + textkrA6.Text + "\"";
                xmlLine += " A7a=\"" + textkrA7a.Text + "\"";
                xmlLine += " A7b=\"" + textkrA7b.Text + "\"";
                xmlLine += " A8=\"" + textkrA8.Text + "\"";
                xmlLine += "></kr>";
                sw.WriteLine(xmlLine);

                // load cases
                sw.WriteLine("\t<LoadCaseSelections>");
                // The loop is 1-based up to GetLoadingPatternCount(), so each entry's
                // LoadingPattern attribute is the same index the Set methods receive when the file
                // is loaded.
                for (int i = 1; i <= GetLoadingPatternCount(); i++)
                {
                    xmlLine = "\t\t<LoadCaseSelection";
                    // Spaces around = are legal in XML attributes, so ReadXML still finds the
                    // attribute named LoadingPattern.
                    xmlLine += " LoadingPattern = \"";
                    xmlLine += i.ToString();
                    xmlLine += "\"";
                    xmlLine += " LoadCases = \"";
                    // GetSelectedLoadCases returns the selection as one string, and
                    // SetSelectedLoadCases parses it back on load, so the two must agree on its
                    // format.
                    xmlLine += GetSelectedLoadCases(i);
                    xmlLine += "\"";
                    xmlLine += "></LoadCaseSelection>";
                    sw.WriteLine(xmlLine);
                }
                sw.WriteLine("\t</LoadCaseSelections>");

                // Still Water Moment Values
                sw.WriteLine("\t<StillWaterBendingMomentFactors>");
                // One element per pattern holds both the Hog and the Sag bending moment factor
                // strings, using the same 1-based numbering as the load case loop.
                for (int i = 1; i <= GetLoadingPatternCount(); i++)
                {
                    xmlLine = "\t\t<StillWaterBendingMomentFactorsLP";
                    xmlLine += " LoadingPattern = \"";
                    xmlLine += i.ToString();
                    xmlLine += "\"";
                    xmlLine += " FactorsBMHog = \"";
                    // ReadXML passes an empty string for whichever of the two factor attributes is
                    // missing.
                    xmlLine += GetBendingMomentFactors(i, HSRHogSagEnum.Hog);
                    xmlLine += "\"";
                    xmlLine += " FactorsBMSag = \"";
                    xmlLine += GetBendingMomentFactors(i, HSRHogSagEnum.Sag);
                    xmlLine += "\"";
                    xmlLine += "></StillWaterBendingMomentFactorsLP>";
                    sw.WriteLine(xmlLine);
                }
                sw.WriteLine("\t</StillWaterBendingMomentFactors>");

                // Still Water Shear Force Values
                sw.WriteLine("\t<StillWaterShearForceFactors>");
                // Same layout as the bending moment section, read back into SetShearForceFactors.
                for (int i = 1; i <= GetLoadingPatternCount(); i++)
                {
                    xmlLine = "\t\t<StillWaterShearForceFactorsLP";
                    xmlLine += " LoadingPattern = \"";
                    xmlLine += i.ToString();
                    xmlLine += "\"";
                    xmlLine += " FactorsSFHog = \"";
                    xmlLine += GetShearForceFactors(i, HSRHogSagEnum.Hog);
                    xmlLine += "\"";
                    xmlLine += " FactorsSFSag = \"";
                    xmlLine += GetShearForceFactors(i, HSRHogSagEnum.Sag);
                    xmlLine += "\"";
                    xmlLine += "></StillWaterShearForceFactorsLP>";
                    sw.WriteLine(xmlLine);
                }
                sw.WriteLine("\t</StillWaterShearForceFactors>");

                // Density
                xmlLine = "\t<Density";
                // Cargo and ballast densities share one element as two attributes; each is
                // restored on its own if present.
                xmlLine += " Cargo = \"" + textCargoDensity.Text + "\"";
                xmlLine += " Ballast = \"" + textBallastDensity.Text + "\"";
                xmlLine += "></Density>";
                sw.WriteLine(xmlLine);

                // Pressure/Valve Setting
                xmlLine = "\t<PressureValveSetting";
                xmlLine += " CargoTanks = \"" + textSettingPressureCargo.Text + "\"";
                xmlLine += "></PressureValveSetting>";
                sw.WriteLine(xmlLine);

                // Target positions
                xmlLine = "\t<TargetPositions";
                // _targetPositions is already a string, set by the BM targets dialog or by
                // ReadXML, and it is written without change.
                xmlLine += " Positions = \"" + _targetPositions + "\"";
                xmlLine += "></TargetPositions>";
                sw.WriteLine(xmlLine);

                // Closing
                sw.WriteLine("</HSR_Design_Tank_A>");

                // Close flushes the buffered text, so the file on disk is not complete until this
                // runs.
                sw.Close();
            }

            // True once the file has been written and closed. A failure before that surfaces as an
            // exception, not as false.
            return writeResult;
        }

        /// <summary>
        /// Restores the dialog from a file in the layout WriteXML produces, looking up each element
        /// and attribute by name.
        /// </summary>
        protected bool ReadXML(string fileName)
        {
            bool readResult = false;

            // A missing file returns false and leaves every field untouched, so callers keep
            // whatever values the dialog already has. An existing file returns true even if its
            // root or elements are absent.
            if (System.IO.File.Exists(fileName))
            {
                readResult = true;

                XmlDocument xmlDoc = new XmlDocument();
                // Load throws XmlException on malformed content; it is not caught here.
                xmlDoc.Load(fileName);

                XmlNode newNode = null;
                XmlNode rootNode = null;

                // A bare name selects a child of the document, so the root element must be
                // HSR_Design_Tank_A, as WriteXML writes it.
                rootNode = xmlDoc.SelectSingleNode("HSR_Design_Tank_A");

                if (rootNode != null)
                {
                    XmlNode tlcNode = null;
                    // Each section and attribute is optional. A missing one leaves its text box as
                    // it was, so a partial file fills in only what it contains.
                    tlcNode = rootNode.SelectSingleNode("Tlc");
                    if (tlcNode != null)
                    {
                        newNode = tlcNode.Attributes.GetNamedItem("A1");
                        if (newNode != null)
                        {
                            textDraughtA1.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A2");
                        if (newNode != null)
                        {
                            textDraughtA2.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A3");
                        if (newNode != null)
                        {
                            textDraughtA3.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A4");
                        if (newNode != null)
                        {
                            textDraughtA4.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A5");
                        if (newNode != null)
                        {
                            textDraughtA5.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A6");
                        if (newNode != null)
                        {
                            textDraughtA6.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A7a");
                        if (newNode != null)
                        {
                            textDraughtA7a.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A7b");
                        if (newNode != null)
                        {
                            textDraughtA7b.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A8");
                        if (newNode != null)
                        {
                            textDraughtA8.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A9");
                        if (newNode != null)
                        {
                            textDraughtA9.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A10");
                        if (newNode != null)
                        {
                            textDraughtA10.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A11");
                        if (newNode != null)
                        {
                            textDraughtA11.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A12a");
                        if (newNode != null)
                        {
                            textDraughtA12a.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A12b");
                        if (newNode != null)
                        {
                            textDraughtA12b.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A13");
                        if (newNode != null)
                        {
                            textDraughtA13.Text = newNode.Value;
                        }
                        newNode = tlcNode.Attributes.GetNamedItem("A14");
                        if (newNode != null)
                        {
                            textDraughtA14.Text = newNode.Value;
                        }
                    }

                    XmlNode gmNode = null;
                    gmNode = rootNode.SelectSingleNode("GM");
                    if (gmNode != null)
                    {
                        newNode = gmNode.Attributes.GetNamedItem("A1");
                        if (newNode != null)
                        {
                            textGMA1.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A2");
                        if (newNode != null)
                        {
                            textGMA2.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A3");
                        if (newNode != null)
                        {
                            textGMA3.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A4");
                        if (newNode != null)
                        {
                            textGMA4.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A5");
                        if (newNode != null)
                        {
                            textGMA5.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A6");
                        if (newNode != null)
                        {
                            textGMA6.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A7a");
                        if (newNode != null)
                        {
                            textGMA7a.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A7b");
                        if (newNode != null)
                        {
                            textGMA7b.Text = newNode.Value;
                        }
                        newNode = gmNode.Attributes.GetNamedItem("A8");
                        if (newNode != null)
                        {
                            textGMA8.Text = newNode.Value;
                        }
                    }

                    XmlNode krNode = null;
                    krNode = rootNode.SelectSingleNode("kr");
                    if (krNode != null)
                    {
                        newNode = krNode.Attributes.GetNamedItem("A1");
                        if (newNode != null)
                        {
                            textkrA1.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A2");
                        if (newNode != null)
                        {
                            textkrA2.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A3");
                        if (newNode != null)
                        {
                            textkrA3.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A4");
                        if (newNode != null)
                        {
                            textkrA4.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A5");
                        if (newNode != null)
                        {
                            textkrA5.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A6");
                        if (newNode != null)
                        {
                            textkrA6.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A7a");
                        if (newNode != null)
                        {
                            textkrA7a.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A7b");
                        if (newNode != null)
                        {
                            textkrA7b.Text = newNode.Value;
                        }
                        newNode = krNode.Attributes.GetNamedItem("A8");
                        if (newNode != null)
                        {
                            textkrA8.Text = newNode.Value;
                        }
                    }

                    // Sections are found by element name, so their order in the file does not
                    // matter. Here the factors are applied before the load case selections,
                    // although WriteXML writes the selections first.
                    XmlNode kmxNode = null;
                    kmxNode = rootNode.SelectSingleNode("StillWaterBendingMomentFactors");
                    if (kmxNode != null)
                    {
                        // Each child is one per-pattern element. Its LoadingPattern attribute, not
                        // its position in the list, chooses the pattern.
                        for (int i = 0; i < kmxNode.ChildNodes.Count; i++)
                        {
                            XmlNode childNode = kmxNode.ChildNodes[i];
                            // Without a LoadingPattern attribute the pattern stays 0 and is still
                            // passed to the setters. A non-numeric value makes Convert.ToInt32
                            // throw a FormatException, which is not caught here.
                            int loadingPattern = 0;
                            XmlNode attribNode = childNode.Attributes.GetNamedItem("LoadingPattern");
                            if (attribNode != null)
                            {
                                loadingPattern = Convert.ToInt32(attribNode.Value);
                            }

                            string kmxStr = "";
                            attribNode = childNode.Attributes.GetNamedItem("FactorsBMHog");
                            if (attribNode != null)
                            {
                                kmxStr = attribNode.Value;
                            }
                            // A missing FactorsBMHog attribute sends an empty string, so
                            // SetBendingMomentFactors decides what an empty value means.
                            SetBendingMomentFactors(loadingPattern, kmxStr, HSRHogSagEnum.Hog);

                            kmxStr = "";
                            attribNode = childNode.Attributes.GetNamedItem("FactorsBMSag");
                            if (attribNode != null)
                            {
                                kmxStr = attribNode.Value;
                            }
                            SetBendingMomentFactors(loadingPattern, kmxStr, HSRHogSagEnum.Sag);
                        }
                    }

                    XmlNode kfxNode = null;
                    kfxNode = rootNode.SelectSingleNode("StillWaterShearForceFactors");
                    if (kfxNode != null)
                    {
                        // Same handling as the bending moment loop, with FactorsSFHog and
                        // FactorsSFSag feeding SetShearForceFactors.
                        for (int i = 0; i < kfxNode.ChildNodes.Count; i++)
                        {
                            XmlNode childNode = kfxNode.ChildNodes[i];
                            int loadingPattern = 0;
                            XmlNode attribNode = childNode.Attributes.GetNamedItem("LoadingPattern");
                            if (attribNode != null)
                            {
                                loadingPattern = Convert.ToInt32(attribNode.Value);
                            }

                            string kfxStr = "";
                            attribNode = childNode.Attributes.GetNamedItem("FactorsSFHog");
                            if (attribNode != null)
                            {
                                kfxStr = attribNode.Value;
                            }
                            SetShearForceFactors(loadingPattern, kfxStr, HSRHogSagEnum.Hog);

                            kfxStr = "";
                            attribNode = childNode.Attributes.GetNamedItem("FactorsSFSag");
                            if (attribNode != null)
                            {
                                kfxStr = attribNode.Value;
                            }
                            SetShearForceFactors(loadingPattern, kfxStr, HSRHogSagEnum.Sag);
                        }
                    }

                    XmlNode lcNode = null;
                    lcNode = rootNode.SelectSingleNode("LoadCaseSelections");
                    if (lcNode != null)
                    {
                        // One SetSelectedLoadCases call is made per LoadCaseSelection element.
                        // Patterns without an element are not touched here.
                        for (int i = 0; i < lcNode.ChildNodes.Count; i++)
                        {
                            XmlNode childNode = lcNode.ChildNodes[i];
                            int loadingPattern = 0;
                            XmlNode attribNode = childNode.Attributes.GetNamedItem("LoadingPattern");
                            if (attribNode != null)
                            {
                                loadingPattern = Convert.ToInt32(attribNode.Value);
                            }

                            string lcStr = "";
                            attribNode = childNode.Attributes.GetNamedItem("LoadCases");
                            if (attribNode != null)
                            {
                                lcStr = attribNode.Value;
                            }
                            SetSelectedLoadCases(loadingPattern, lcStr);
                        }
                    }

                    XmlNode densityNode = null;
                    densityNode = rootNode.SelectSingleNode("Density");
                    if (densityNode != null)
                    {
                        newNode = densityNode.Attributes.GetNamedItem("Cargo");
                        if (newNode != null)
                        {
                            textCargoDensity.Text = newNode.Value;
                        }
                        newNode = densityNode.Attributes.GetNamedItem("Ballast");
                        if (newNode != null)
                        {
                            textBallastDensity.Text = newNode.Value;
                        }
                    }

                    XmlNode pressureNode = null;
                    pressureNode = rootNode.SelectSingleNode("PressureValveSetting");
                    if (pressureNode != null)
                    {
                        newNode = pressureNode.Attributes.GetNamedItem("CargoTanks");
                        if (newNode != null)
                        {
                            textSettingPressureCargo.Text = newNode.Value;
                        }
                    }

                    // Moment Target Positions
                    XmlNode momentTargetsNode = null;
                    momentTargetsNode = rootNode.SelectSingleNode("TargetPositions");
                    if (momentTargetsNode != null)
                    {
                        newNode = momentTargetsNode.Attributes.GetNamedItem("Positions");
                        if (newNode != null)
                        {
                            // The BM target string is taken as stored, with no parsing at this
                            // point.
                            _targetPositions = newNode.Value;
                        }
                    }
                }        // If rootNode != null
            }        // if File.Exists

            return readResult;
        }

        #endregion Private Methods

        #region Event Handlers

        private void buttonDefault_Click(object sender, EventArgs e)
        {
            // restore default values
            this.DefaultSettings();
            // Refreshes the tooltip so the buttonBMTargets hint matches whatever _targetPositions
            // holds after the reset.
            UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Saves at once, without the draught, GM, kr or target position checks that buttonOK
            // runs; the return value is ignored.
            WriteSettings();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Each check runs even after an earlier one fails, because the ifs are independent and
            // not chained. Any failure sets DialogResult to None, which keeps a modal form from
            // closing.
            if (!CheckDraught())
            {
                DialogResult = DialogResult.None;
            }
            if (!CheckGM())
            {
                DialogResult = DialogResult.None;
            }
            if (!Checkkr())
            {
                DialogResult = DialogResult.None;
            }
            if (!CheckTargetPositions())
            {
                DialogResult = DialogResult.None;
            }

            // Settings are written only if no check reset DialogResult, that is, if it still reads
            // OK here.
            if (DialogResult == DialogResult.OK)
            {
                WriteSettings();
            }
        }

        private void buttonBMTargets_Click(object sender, EventArgs e)
        {
            // The dialog starts with the current string, and its value is copied back only on OK.
            // Cancelling leaves both _targetPositions and the tooltip unchanged.
            MomentTargetsDlg targetDlg = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.Positions, "BM target positions", "", true);
            targetDlg.setValue(_targetPositions);
            if (targetDlg.ShowDialog() == DialogResult.OK)
            {
                _targetPositions = targetDlg.getValue();
                UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);
            }
        }

        /// <summary>
        /// Button names follow the A-labels but pass the 1-based pattern index used throughout. For
        /// A1 to A7a the two match.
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
            SetLoadCasesAndSWFactors(7);
        }

        private void buttonLCA7b_Click(object sender, EventArgs e)
        {
            // From A7b on, the index runs ahead of the label because A7a and A7b take 7 and 8. For
            // example, buttonLCA8 passes 9, and after A12a and A12b the gap is two, so buttonLCA14
            // passes 16.
            SetLoadCasesAndSWFactors(8);
        }

        private void buttonLCA8_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(9);
        }

        private void buttonLCA9_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(10);
        }

        private void buttonLCA10_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(11);
        }

        private void buttonLCA11_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(12);
        }

        private void buttonLCA12a_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(13);
        }

        private void buttonLCA12b_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(14);
        }

        private void buttonLCA13_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(15);
        }

        private void buttonLCA14_Click(object sender, EventArgs e)
        {
            SetLoadCasesAndSWFactors(16);
        }

        #endregion Event Handlers

        /// <summary>
        /// Patterns 10 to 16 inclusive, labelled A9 to A14, count as harbour. Patterns 1 to 9 and
        /// any out-of-range value do not.
        /// </summary>
        protected override bool isHarbourCondition(int loadingPattern)
        {
            bool isharbour = false;
            if (loadingPattern >= 10 && loadingPattern <= 16)
            {
                isharbour = true;
            }
            return isharbour;
        }

        protected override string GetLoadingPatternID(int loadingPattern)
        {
            // Indices outside 1 to 16, including 0 from a file entry without LoadingPattern,
            // return the empty string.
            string retStr = "";

            switch (loadingPattern)
            {
                case 1:
                    retStr = "A1";
                    break;
                case 2:
                    retStr = "A2";
                    break;
                case 3:
                    retStr = "A3";
                    break;
                case 4:
                    retStr = "A4";
                    break;
                case 5:
                    retStr = "A5";
                    break;
                case 6:
                    retStr = "A6";
                    break;
                case 7:
                    retStr = "A7a";
                    break;
                case 8:
                    retStr = "A7b";
                    break;
                case 9:
                    retStr = "A8";
                    break;
                case 10:
                    retStr = "A9";
                    break;
                case 11:
                    retStr = "A10";
                    break;
                case 12:
                    retStr = "A11";
                    break;
                case 13:
                    retStr = "A12a";
                    break;
                case 14:
                    retStr = "A12b";
                    break;
                case 15:
                    retStr = "A13";
                    break;
                case 16:
                    retStr = "A14";
                    break;
            }

            return retStr;
        }

        /// <summary>
        /// Fixed at three for this dialog, in place of the base class value.
        /// </summary>
        public override int GetTransversePositionCount()
        {
            return 3;
        }
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only when Dispose is called with disposing true.
            // base.Dispose runs in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }    // Class
}
