/*
 * Turns text copied from a spreadsheet into model parts. Creat reads tab-separated clipboard text,
 * loads it into a DataTable for shape checks, then parses each line itself and adds shafts,
 * bearings, flanges, shrink fits, joints and spacer rings to the DataModel. Before any row is
 * read, three gates must pass in order: first row, first column, and the column-count mode, which
 * IsConsistentContent compares against each row's type through GetExcelCopyAllowedMap. A row that
 * fails parsing or validation only adds text to an error report while valid rows are still added,
 * and the report is shown once at the end. Values are checked against millimetre limits before
 * DemoCreatorUtilities converts them to metres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Clipboard = System.Windows.Forms.Clipboard;
using MessageBox = System.Windows.Forms.MessageBox;
using GALDALOR.NMCP.Common.Core.Helpers;
using GALDALOR.NMCP.ShaftAlignment.Model;
using System.ComponentModel;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Holds no fields, so each Creat call works only on the DataModel passed in and on the
    /// clipboard.
    /// </summary>
    internal class ExcelDemoCreator : IDemoCreator
    {
        /// <summary>
        /// Errors found before the row loop abort the whole paste with a message box and leave the
        /// DataModel untouched. Errors inside the loop are collected and do not stop later rows.
        /// </summary>
        public void Creat(DataModel dataModel)
        {
            string errorMessages = string.Empty;
            // Retrieve all the available text based contained in the clipboard
            string pasteBoardTxt = Clipboard.GetText(TextDataFormat.Text);
            // An empty or non-text clipboard ends the paste here, before any table is built.
            if (string.IsNullOrEmpty(pasteBoardTxt))
            {
                MessageBox.Show("The paste content is empty!", "Paste Calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // runtime check for Excel source: start column is 1st column, start row is 1st row
            string[] columnNames = new string[] { "Part", "Type", "Description", "Position", "Length", "Daft", "Dfwd", "Dinner",
                                                  "Buoyancy", "BearingDescription", "IsSymmetrical", "Extention", "AftExtension", "Offset", /*Advance*/
                                                  "Clearance", "StiffnessVertical", "Group", "AftLength", "FwdLength", "Shift", /*ShrinkFit*/
                                                  "BendingStiff", "ShearStiff", "AxialStiff" }; /* Joint */
            // The DataTable serves only the shape checks below. The values themselves are later
            // re-read from the raw text.
            DataTable table = DataTableHelper.LoadExcelSheetInMemory(pasteBoardTxt, columnNames);
            // This test runs before the column test, so a paste that fails both reports only the
            // row problem.
            if (!IsSelectFromFirstRow(table))
            {
                MessageBox.Show($"The content is not selected from the 1st row!", "Paste Calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!IsSelectFromFirstColumn(table))
            {
                MessageBox.Show($"The content is not selected from the 1st column!", "Paste Calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // could not start from anywhere!
            var mode = GetPasteExcelContentMode(table);
            // The mode comes from the column count alone. For example, 17 to 19 columns give
            // Bearing mode, which every type except ShrinkFit and Joint accepts.
            if (!IsConsistentContent(table, mode, out errorMessages))
            {
                MessageBox.Show(errorMessages, "Paste Calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // read lines into string[]
            string[] rows = pasteBoardTxt.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // Rows come from splitting on CRLF, so i counts raw lines, including skipped blank
            // ones, and every message reports it as i + 1.
            for (int i = 0; i < rows.Length; i++)
            {
                string row = rows[i];
                // A trailing CRLF leaves an empty last entry, which is skipped here.
                if (string.IsNullOrEmpty(row)) continue;

                // check each element and generate error messages
                string[] columns = row.Split(new char[] { '\t' });
                // Cells are read by fixed index. The mode check above already rejected tables with
                // fewer than 9 columns, which covers indices 1 to 8 when each line has as many
                // cells as the table.
                string itemType = columns[1];
                string itemDescription = columns[2];
                // Any parse failure below jumps to the catches at the end of the loop body, so the
                // rest of that row is abandoned but the next row is still processed.
                try
                {
                    // Common parameters: Position, Length, Daft, Dfwd, Dinner, Buoyancy
                    double position = ParseStringToDouble(columns[3], i, "Position");
                    double length = ParseStringToDouble(columns[4], i, "Length");
                    double diameterOuterAft = ParseStringToDouble(columns[5], i, "Daft");
                    double diameterOuterFwd = ParseStringToDouble(columns[6], i, "Dfwd");
                    double diameterInner = ParseStringToDouble(columns[7], i, "Dinner");
                    // Buoyancy stays a string and is converted by SaUtilities.ParseBuoyancy only
                    // for parts that pass validation.
                    string buoyancy = columns[8];
                    switch (itemType)
                    {
                        case ElementTypeConstants.TypeShaft:
                            {
                                // Fixed parameters: Position, Length, Daft, Dfwd, Dinner, Buoyancy
                                string allowedParameterErrorMessages = ValidateInputsForShaft(i, itemDescription, length, diameterOuterAft, diameterOuterFwd, diameterInner);
                                // An empty string from a validator means no errors, and the same
                                // convention holds in every case below.
                                if (string.IsNullOrEmpty(allowedParameterErrorMessages)) // allowed
                                {
                                    // Shaft can be repeatly added into DataModel
                                    Shaft shaft = DemoCreatorUtilities.CreateShaftInMilliMeter(length,
                                                                        diameterOuterAft, diameterOuterFwd,
                                                                        diameterInner, itemDescription);
                                    shaft.MaterialProperties.Buoyancy = SaUtilities.ParseBuoyancy(buoyancy);
                                    dataModel.AddShaft(shaft);
                                }
                                else
                                {
                                    errorMessages += allowedParameterErrorMessages + Helper.DoubleReturn;
                                }
                                break;
                            }
                        // A bearing row first adds a shaft segment built from the common columns,
                        // then a Bearing at Position. If that segment fails validation, the break
                        // below skips the bearing columns entirely.
                        case ElementTypeConstants.TypeBearing:
                            {
                                // Fixed parameters: Position, Length, Daft, Dfwd, Dinner, Buoyancy
                                string allowedParameterErrorMessages = ValidateInputsForShaft(i, itemDescription, length, diameterOuterAft, diameterOuterFwd, diameterInner);
                                if (string.IsNullOrEmpty(allowedParameterErrorMessages)) // allowed
                                {
                                    // Shaft can be repeatly added into DataModel
                                    Shaft shaft = DemoCreatorUtilities.CreateShaftInMilliMeter(length,
                                                                        diameterOuterAft, diameterOuterFwd,
                                                                        diameterInner, itemDescription);
                                    shaft.MaterialProperties.Buoyancy = SaUtilities.ParseBuoyancy(buoyancy);
                                    dataModel.AddShaft(shaft);
                                }
                                else
                                {
                                    errorMessages += allowedParameterErrorMessages + Helper.DoubleReturn;
                                    break;
                                }
                                // Parameters for Excel source: BearingDescription, IsSymmetrical, Extention, AftExtension, Offset,
                                //                              Clearance, StiffnessVertical, Group
                                string description = string.IsNullOrEmpty(columns[9]) ? itemDescription : columns[9];
                                // Column 9, when not blank, replaces the row description as the
                                // bearing's name. The extensions are read in millimetres like
                                // every other length.
                                double extention = ParseStringToDouble(columns[11], i, "Extention"); // default unit: millimeter
                                double aftExtention = ParseStringToDouble(columns[12], i, "AftExtension");
                                // Symmetry is inferred rather than read from the IsSymmetrical
                                // column: the aft extension must be half the extension within 1e-6
                                // mm. For example, 200 and 100 give true, while 200 and 90 give
                                // false.
                                bool isSymmetrical = Math.Abs(aftExtention - extention / 2) < 1e-6;
                                double offset = ParseStringToDouble(columns[13], i, "Offset");
                                double clearance = ParseStringToDouble(columns[14], i, "Clearance");
                                double stiffnessVertical = ParseStringToDouble(columns[15], i, "StiffnessVertical");
                                // The Group cell is parsed as a double and truncated toward zero,
                                // so 2.7 becomes 2 and -0.5 becomes 0.
                                int group = (int)ParseStringToDouble(columns[16], i, "Group");

                                // Bearing limits are checked separately from the shaft segment, so
                                // that segment may already be in the model when this check fails.
                                string allowedBearingParameterErrorMessages = ValidateInputsForBearing(i, description, isSymmetrical,
                                                                            extention, aftExtention, offset,
                                                                            clearance, stiffnessVertical, group);
                                if (string.IsNullOrEmpty(allowedBearingParameterErrorMessages)) // allowed
                                {
                                    double reactionPointX = position;
                                    Bearing bearing;
                                    // Bearing cannot be repeatly added into DataModel
                                    if (isSymmetrical)
                                    {
                                        // Symmetrical bearings are built from the total extension
                                        // only.
                                        bearing = DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, description, reactionPointX, clearance, extention);
                                    }
                                    else
                                    {
                                        // Asymmetric bearings get both extensions and are marked
                                        // non-symmetrical explicitly.
                                        bearing = DemoCreatorUtilities.CreateBearingInMilliMeter(dataModel, description, reactionPointX, clearance, extention, aftExtention);
                                        bearing.IsSymmetrical = false;
                                    }

                                    // Zero covers both an empty cell and an entered 0; in that
                                    // case the bearing keeps whatever vertical stiffness its
                                    // constructor gave it.
                                    if (stiffnessVertical != 0)
                                        bearing.StiffnessStructuralVertical = stiffnessVertical * Brix.Units.TranslationalStiffness.NewtonPerMeter;

                                    bearing.Group = group;
                                    // Offset is converted from millimetres to metres here rather
                                    // than in DemoCreatorUtilities.
                                    bearing.OffsetVertical = new Brix.Units.Length(offset / 1000);
                                    dataModel.AddBearing(bearing);
                                }
                                else
                                {
                                    errorMessages += allowedBearingParameterErrorMessages + Helper.DoubleReturn;
                                }
                                break;
                            }
                        case ElementTypeConstants.TypeFlange:
                            {
                                // Fixed parameters: Position, Length, Daft, Dfwd, Dinner, Buoyancy
                                string allowedParameterErrorMessages = ValidateInputsForShaft(i, itemDescription, length, diameterOuterAft, diameterOuterFwd, diameterInner);
                                if (string.IsNullOrEmpty(allowedParameterErrorMessages)) // allowed
                                {
                                    // A flange has one outer diameter, so only Daft is used,
                                    // although Dfwd was still validated above.
                                    Flange flange = DemoCreatorUtilities.CreateFlangeInMilliMeter(length,
                                                                            diameterOuterAft, diameterInner, itemDescription);
                                    flange.MaterialProperties.Buoyancy = SaUtilities.ParseBuoyancy(buoyancy);
                                    dataModel.AddFlange(flange);
                                }
                                else
                                {
                                    errorMessages += allowedParameterErrorMessages + Helper.DoubleReturn;
                                }
                                break;
                            }
                        case ElementTypeConstants.TypeShrinkFit:
                            {
                                // Fixed parameters: Position, Length, Daft, Dfwd, Dinner, Buoyancy
                                // Extended parameters: Clearance, StiffnessVertical, Group : N/A
                                // Parameters for Excel source: AftLength, FwdLength, Shift
                                double aftLengthShrinkFit = ParseStringToDouble(columns[17], i, "AftLength");
                                double fwdLengthShrinkFit = ParseStringToDouble(columns[18], i, "FwdLength");
                                double shift = ParseStringToDouble(columns[19], i, "Shift");
                                string allowedParameterErrorMessages = ValidateInputsForShrinkFit(i, itemDescription, length,
                                                                                        diameterOuterAft, diameterOuterFwd,
                                                                                        diameterInner, aftLengthShrinkFit,
                                                                                        fwdLengthShrinkFit, shift);
                                if (string.IsNullOrEmpty(allowedParameterErrorMessages)) // allowed
                                {
                                    // Only Daft is passed as the outer diameter. Dfwd and Dinner
                                    // take part in validation only.
                                    ShrinkFit shrinkFit = DemoCreatorUtilities.CreateShrinkFitInMilliMeter(
                                        length, aftLengthShrinkFit,
                                        fwdLengthShrinkFit, diameterOuterAft, shift, itemDescription);
                                    shrinkFit.MaterialProperties.Buoyancy = SaUtilities.ParseBuoyancy(buoyancy);
                                    dataModel.AddShrinkFit(shrinkFit);
                                }
                                else
                                {
                                    errorMessages += allowedParameterErrorMessages + Helper.DoubleReturn;
                                }
                                break;
                            }
                        case ElementTypeConstants.TypeJoint:
                            {
                                // Fixed parameters: Position, Buoyancy
                                // Parameters for Excel source: Length, Daft, Dfwd, Dinner,
                                //                              BendingStiff, ShearStiff, AxialStiff
                                double stiffnessBending = ParseStringToDouble(columns[20], i, "BendingStiff");
                                double stiffnessShear = ParseStringToDouble(columns[21], i, "ShearStiff");
                                double stiffnessAxial = ParseStringToDouble(columns[22], i, "AxialStiff");

                                string allowedErrorMessages = ValidateInputsForJoint(i, itemDescription, length,
                                                                                        diameterOuterAft, diameterOuterFwd,
                                                                                        diameterInner, stiffnessBending,
                                                                                        stiffnessShear, stiffnessAxial);
                                if (string.IsNullOrEmpty(allowedErrorMessages)) // allowed
                                {
                                    // Joint cannot be repeatly added into DataModel
                                    Joint joint = DemoCreatorUtilities.CreateJointInMilliMeter(length, diameterOuterAft,
                                                                                                stiffnessBending, stiffnessShear, stiffnessAxial, itemDescription);
                                    joint.MaterialProperties.Buoyancy = SaUtilities.ParseBuoyancy(buoyancy);
                                    dataModel.AddJoint(joint);
                                }
                                else
                                {
                                    errorMessages += allowedErrorMessages + Helper.DoubleReturn;
                                }
                                break;
                            }
                        case ElementTypeConstants.TypeSpacerRing:
                            {
                                // Fixed parameters: Position, Length, Daft, Dfwd, Dinner, Buoyancy
                                string allowedParameterErrorMessages = ValidateInputsForShaft(i, itemDescription, length, diameterOuterAft, diameterOuterFwd, diameterInner);
                                if (string.IsNullOrEmpty(allowedParameterErrorMessages)) // allowed
                                {
                                    // Unlike flanges and shrink fits, spacer rings keep both outer
                                    // diameters.
                                    Spacerring spacerring = DemoCreatorUtilities.CreateSpacerRingInMilliMeter(length,
                                                                        diameterOuterAft, diameterOuterFwd,
                                                                        diameterInner, itemDescription);
                                    spacerring.MaterialProperties.Buoyancy = SaUtilities.ParseBuoyancy(buoyancy);
                                    dataModel.AddSpacerring(spacerring);
                                }
                                else
                                {
                                    errorMessages += allowedParameterErrorMessages + Helper.DoubleReturn;
                                }
                                break;
                            }
                        default:
                            // Types outside the switch are reported with their 1-based row. In
                            // Joint mode, IsConsistentContent does not filter types, so such rows
                            // are caught here.
                            errorMessages += $"The element type is not supported at row {i + 1}!" + Helper.DoubleReturn;
                            break;
                    }
                }
                catch (ArgumentNullException ex)
                {
                    // Parse errors arrive already labelled with property and row by
                    // ParseStringToDouble, so the message is appended as is.
                    errorMessages += ex.Message + Helper.DoubleReturn;
                }
                catch (FormatException ex)
                {
                    errorMessages += ex.Message + Helper.DoubleReturn;
                }
                catch (OverflowException ex)
                {
                    errorMessages += ex.Message + Helper.DoubleReturn;
                }
            }

            // Trim removes the blank lines appended after each message, and nothing is shown when
            // every row succeeded.
            if (!string.IsNullOrEmpty(errorMessages.Trim()))
                MessageBox.Show(errorMessages.Trim(), "Paste Calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #region
        /// <summary>
        /// An empty cell becomes 0 without error, so a missing value reaches validation as zero; an
        /// empty Length, for example, fails the greater-than-zero rule. double.Parse reads the
        /// number in the current culture's format.
        /// </summary>
        private double ParseStringToDouble(string originalStr, int rowIndex, string propertyName)
        {
            // assign 0.0 for null or empty input; therefore no need check 
            double parsed = 0;
            try // need try-catch otherwise program will quit!
            {
                parsed = string.IsNullOrEmpty(originalStr) ? 0 : double.Parse(originalStr);
            }
            catch (ArgumentNullException ex)
            {
                throw new ArgumentException($"{ex.Message.Trim(new char[] { '.' })} for \"{propertyName}\" at row {rowIndex + 1}.");
            }
            catch (FormatException ex)
            {
                // Rethrows with the same exception type so the caller's matching catch picks it
                // up. The library message loses its trailing period before the property and the
                // 1-based row are added, ending e.g. in: for "Length" at row 3.
                throw new FormatException($"{ex.Message.Trim(new char[] { '.' })} for \"{propertyName}\" at row {rowIndex + 1}.");
            }
            catch (OverflowException ex)
            {
                throw new OverflowException($"{ex.Message.Trim(new char[] { '.' })} for \"{propertyName}\" at row {rowIndex + 1}.");
            }

            return parsed;
        }

        #region input validations
        /// <summary>
        /// Collects every violated rule instead of stopping at the first, so one row can report
        /// several problems. The limits are in millimetres: 1000000 mm is the 1000 m named in the
        /// messages.
        /// </summary>
        private IList<string> ValidateInputsForShaftBase(double length, double daft, double dforward, double dinner)
        {
            List<string> errorMessages = new List<string>();
            // Parameter 1: E-L (Length)
            //      Value must be above 0.00
            //      Value must be below 1,000.00
            if (length <= 0)
            {
                errorMessages.Add("Length should be greater than zero");
            }
            if (length >= 1000000)
            {
                errorMessages.Add("Length should be smaller than 1000 m");
            }
            // Parameter 2: E-D (Outside Diameter Aft)
            //      Value must be above 0.00
            //      Value must be below 1,000.00
            //      Value must be above input value of Diameter Inner 
            if (daft <= 0)
            {
                errorMessages.Add("DiameterOuterAft should be greater than zero");
            }
            if (daft >= 1000000)
            {
                errorMessages.Add("DiameterOuterAft should be smaller than 1000 m");
            }
            // Equal diameters fail, so a solid part needs Dinner 0 rather than Dinner equal to the
            // outer diameter.
            if (daft <= dinner)
            {
                errorMessages.Add("DiameterOuterAft should be greater than DiameterInner");
            }
            // Parameter 3: E-D (Outside Diameter Forward)
            //      Value must be above 0.00
            //      Value must be below 1,000.00
            //      Value must be above input value of Diameter Inner
            if (dforward <= 0)
            {
                errorMessages.Add("DiameterOuterFwd should be greater than zero");
            }
            if (dforward >= 1000000)
            {
                errorMessages.Add("DiameterOuterFwd should be smaller than 1000 m");
            }
            if (dforward <= dinner)
            {
                errorMessages.Add("DiameterOuterFwd should be greater than DiameterInner");
            }
            // Parameter 4: E-DH (Inside Diameter)
            //      Value must be above or equal to 0.00
            //      Value must be below 1,000.00
            //      Value must be below input value of Diameter Outside
            if (dinner < 0)
            {
                errorMessages.Add("DiameterInner should be greater than or equal to zero");
            }
            if (dinner >= 1000000)
            {
                errorMessages.Add("DiameterInner should be smaller than 1000 m");
            }
            // Repeats the aft and forward comparisons from the inner diameter's side, so one
            // too-large inner diameter yields extra messages. For example, Daft 300, Dfwd 280 and
            // Dinner 290 add the forward message above plus this one.
            if (daft <= dinner || dforward <= dinner)
            {
                errorMessages.Add("DiameterInner should be smaller than DiameterOuter");
            }

            return errorMessages;
        }

        /// <summary>
        /// Used for shafts, flanges, spacer rings and the shaft segment of a bearing row, it
        /// applies only the common geometry rules.
        /// </summary>
        private string ValidateInputsForShaft(int rowIndex, string description, double length, double daft, double dforward, double dinner)
        {
            IList<string> errorList = ValidateInputsForShaftBase(length, daft, dforward, dinner);
            return SummarizeErrorMessage(rowIndex, description, errorList);
        }

        /// <summary>
        /// Receives the already inferred symmetry flag, so the extension-versus-aft check applies
        /// only to asymmetric bearings.
        /// </summary>
        private string ValidateInputsForBearing(int rowIndex, string description, bool isSymmetrical,
                    double extension, double aftExtension, double offset,
                    double clearance, double stiffnessVertical, int group)
        {
            List<string> errorMessages = new List<string>();
            // check the data read from pasteboard
            // Parameter 1: E-F, E-L (Extension, AftExtension)
            //      Value must be above 0
            //      Value must be below 1,000 meters
            //      Value must be above or equal to Aft-extension value.
            if (extension <= 0)
            {
                errorMessages.Add("Extension should be greater than zero.");
            }
            if (extension >= 1000000)
            {
                errorMessages.Add("Extension should be smaller than 1000 m.");
            }
            if (!isSymmetrical && extension < aftExtension)
            {
                errorMessages.Add("Extension should be no smaller than AftExtension.");
            }

            // Parameter 2 (Clearance Y, Only for sales model)
            // Value must be above 0.0
            // Value must be below 1000.0
            if (clearance < 0)
            {
                errorMessages.Add("Clearance should be greater than 0.0.");
            }
            // Clearance is in millimetres, so any value from 0 through 1000 inclusive passes, and
            // 1000 mm is the 1 m in the message.
            if (clearance > 1000)
            {
                errorMessages.Add("Clearance should be no greater than 1 m.");
            }

            // Parameter 3 – Stiffness (only for sales model)
            //      Value must be above 0.0
            if (stiffnessVertical < 0)
            {
                errorMessages.Add("StiffnessStructuralVertical should be no less than 0.0.");
            }

            // Parameter 4 – Support number (only for sales model)
            //      Value must be above 0
            if (group < 0)
            {
                errorMessages.Add("Group should be no less than 0.");
            }
            return SummarizeErrorMessage(rowIndex, description, errorMessages);
        }

        /// <summary>
        /// Adds the shrink-fit rules to the common geometry rules in one shared list, so all
        /// messages come out under one heading.
        /// </summary>
        private string ValidateInputsForShrinkFit(int rowIndex, string description, double length, double daft, double dforward, double dinner,
                    double aftLengthShrinkFit, double fwdLengthShrinkFit, double shift)
        {
            IList<string> errorList = ValidateInputsForShaftBase(length, daft, dforward, dinner);
            // add additional error messages for ShrinkFit
            //      Value Total E-L > A-L (Aft Length) +F-L (Forward Length) 
            if (length < aftLengthShrinkFit + fwdLengthShrinkFit)
            {
                // Equality passes, e.g. a length of 400 with aft 150 and forward 250.
                errorList.Add("Total length should not be less than the sum of aft length and forward length");
            }
            //      Value A-L (Aft Length) above 0.00
            if (aftLengthShrinkFit <= 0)
            {
                errorList.Add("AftLength should be greater than zero");
            }
            //      Value F-L (Forward Length) above 0.00
            if (fwdLengthShrinkFit <= 0)
            {
                errorList.Add("ForwardLength should be greater than zero");
            }
            //      Check: Abs Value of S (Shift) >= F-L (Forward Length) if S-input is Negative
            if (shift < 0 && Math.Abs(shift) < fwdLengthShrinkFit)
            {
                // A negative shift must reach at least the forward length, and a positive one at
                // least the aft length, while a zero shift passes both checks. For example, with
                // forward length 50, a shift of -30 fails and -50 passes.
                errorList.Add("The absolute Shift-value must be greater than or equal to the ForwardLength when the Shift is negative");
            }
            //      Check: S (Shift) >= A-L (Aft Length) if S-input is Positive
            if (shift > 0 && Math.Abs(shift) < aftLengthShrinkFit)
            {
                errorList.Add("The Shift-value must be greater than or equal to the AftLength when the shift is positive");
            }
            return SummarizeErrorMessage(rowIndex, description, errorList);
        }

        /// <summary>
        /// Zero passes each stiffness check, and 10E19 equals 1.0E20, the bound named in the
        /// messages.
        /// </summary>
        private string ValidateInputsForJoint(int rowIndex, string description, double length, double daft, double dforward, double dinner,
                    double stiffnessBending, double stiffnessShear, double stiffnessAxial)
        {
            IList<string> errorList = ValidateInputsForShaftBase(length, daft, dforward, dinner);
            // add additional error messages for Joint
            //      Value must be above 0.00 for all.
            //      Value must be below 'infinity' i.e. 1.00E20
            if (stiffnessBending < 0)
            {
                errorList.Add("Bending stiffness should be greater than zero");
            }
            if (stiffnessBending >= 10E19)
            {
                errorList.Add("Bending stiffness should be smaller than 1.0E20 N*m/rad");
            }
            if (stiffnessShear < 0)
            {
                errorList.Add("Shear stiffness should be greater than zero");
            }
            if (stiffnessShear >= 10E19)
            {
                errorList.Add("Shear stiffness should be smaller than 1.0E20 N/m");
            }
            if (stiffnessAxial < 0)
            {
                errorList.Add("Axial stiffness should be greater than zero");
            }
            if (stiffnessAxial >= 10E19)
            {
                errorList.Add("Axial stiffness should be smaller than 1.0E20 N/m");
            }
            return SummarizeErrorMessage(rowIndex, description, errorList);
        }

        /// <summary>
        /// Returns an empty string for a null or empty list, which callers read as valid. Otherwise
        /// it returns a heading with the description and 1-based row, singular or plural by count,
        /// followed by one indented line per message.
        /// </summary>
        private string SummarizeErrorMessage(int rowIndex, string description, IList<string> errorList)
        {
            string errorMessages = string.Empty;
            if (errorList != null && errorList.Count > 0)
            {
                if (errorList.Count == 1)
                {
                    errorMessages = $"There is a input error for \"{description}\" at row {rowIndex + 1}:";
                }
                else if (errorList.Count >= 2)
                {
                    errorMessages = $"There are some input errors for \"{description}\" at row {rowIndex + 1}:";
                }

                foreach (var item in errorList)
                {
                    errorMessages += $"\r\n  - {item}";
                }
            }
            return errorMessages;
        }

        #endregion

        /// <summary>
        /// Joint mode, the widest selection, returns true before any row is inspected. Every other
        /// mode checks each row's Type cell against the allowed map and stops at the first failing
        /// row.
        /// </summary>
        private bool IsConsistentContent(DataTable table, PasteExcelContent mode, out string errorMessage)
        {
            errorMessage = string.Empty;
            // must contains at least 9 columns!
            if (mode == PasteExcelContent.Joint)
            {
                return true; // in the check step, it will report 'element unsupported' error!
            }
            // None means fewer than 9 columns, too few for the common parameters.
            if (mode == PasteExcelContent.None)
            {
                errorMessage = "Columns in Excel spread sheet are not properly selected. Please try again.";
                return false;
            }

            var excelTypes = GetExcelCopyAllowedMap();
            foreach (DataRow row in table.Rows)
            {
                string type = (string)row["Type"];
                // The list of supported types in this message is built from the map's keys, one
                // per line.
                if (!excelTypes.ContainsKey(type))
                {
                    errorMessage = "Type not supported error!"
                                + Environment.NewLine
                                + Environment.NewLine + "Element type in Part [" + row[0].ToString() + "] is \"" + type + "\"."
                                + Environment.NewLine
                                + Environment.NewLine + "Below types are supported:"
                                + Environment.NewLine
                                + excelTypes.Keys.Aggregate((a, b) => a + Environment.NewLine + b);
                    return false;
                }

                var requiredMode = excelTypes[type];
                // Mode is a single value and the map holds, as flags, the modes wide enough for
                // each type. For example, a ShrinkFit row in Bearing mode shares no flag and is
                // rejected.
                if ((mode & requiredMode) == PasteExcelContent.None)
                {
                    errorMessage = "Excel selection incomplete error!" +
                                    Environment.NewLine +
                                    Environment.NewLine + "Element type in Part [" + row[0].ToString() + "] is \"" + type + "\"" +
                                    Environment.NewLine + "Excel selection columns are incomplete to include it. Please try again.";
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Passes trivially on a null or empty table, or one with fewer than 4 columns. Otherwise
        /// the first row's Position cell must not parse as a nonzero number, so a first row at
        /// position 0 or with text there is accepted and one at 1200 is rejected.
        /// </summary>
        private bool IsSelectFromFirstRow(DataTable table)
        {
            if (table == null || table.Rows.Count == 0 || table.Columns.Count < 4)
                return true;
            double parsed;
            if (double.TryParse(table.Rows[0][3].ToString(), out parsed)) // not double means string!
            {
                if (Math.Abs(parsed) > double.Epsilon) // not zero
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Passes trivially on a null or empty table, or one with fewer than 2 columns. Otherwise
        /// the first row's Type cell must be one of
        /// ElementTypeConstants.SupportedTypesInExcelTemplate, so a selection that starts one
        /// column late fails.
        /// </summary>
        private bool IsSelectFromFirstColumn(DataTable table)
        {
            if (table == null || table.Columns.Count < 2 || table.Rows.Count == 0)
                return true;

            var row = table.Rows[0];
            if (!ElementTypeConstants.SupportedTypesInExcelTemplate.Contains(row[1]))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Built anew on every call. Shaft, flange and spacer ring rows fit any mode from
        /// BasicParameters up; bearings need Bearing or wider, shrink fits need ShrinkFit or wider,
        /// and joints need Joint.
        /// </summary>
        private static IDictionary<string, PasteExcelContent> GetExcelCopyAllowedMap()
        {
            return new Dictionary<string, PasteExcelContent>
            {
                { ElementTypeConstants.TypeShaft,  PasteExcelContent.BasicParameters | PasteExcelContent.Bearing | PasteExcelContent.ShrinkFit | PasteExcelContent.Joint},
                { ElementTypeConstants.TypeFlange,  PasteExcelContent.BasicParameters | PasteExcelContent.Bearing | PasteExcelContent.ShrinkFit | PasteExcelContent.Joint},
                { ElementTypeConstants.TypeSpacerRing,  PasteExcelContent.BasicParameters | PasteExcelContent.Bearing | PasteExcelContent.ShrinkFit | PasteExcelContent.Joint},

                { ElementTypeConstants.TypeBearing,  PasteExcelContent.Bearing | PasteExcelContent.ShrinkFit | PasteExcelContent.Joint},

                { ElementTypeConstants.TypeShrinkFit,  PasteExcelContent.ShrinkFit | PasteExcelContent.Joint},

                { ElementTypeConstants.TypeJoint,  PasteExcelContent.Joint}
            };
        }

        /// <summary>
        /// Maps the column count to the widest group of columns fully present: fewer than 9 gives
        /// None, 9 to 16 BasicParameters, 17 to 19 Bearing, 20 to 22 ShrinkFit, and 23 or more
        /// Joint. These limits match the indices read in Creat, e.g. Group at 16 and AxialStiff at
        /// 22.
        /// </summary>
        private PasteExcelContent GetPasteExcelContentMode(DataTable table)
        {
            int column = table.Columns.Count;
            if (column < 9) return PasteExcelContent.None;
            if (column < 17) return PasteExcelContent.BasicParameters;
            if (column < 20) return PasteExcelContent.Bearing;
            if (column < 23) return PasteExcelContent.ShrinkFit;
            return PasteExcelContent.Joint;
        }
        #endregion
    }
}
