/*
 * Handles the buckling window's export of results to Excel and its stiffener, special-case and
 * stress-source selections. OpenInExcel reads the semicolon-separated temporary files left by the
 * last calculation and writes them into one worksheet, placing each new export below the previous
 * one. The two stiffener selection handlers show or hide the input and result controls and record
 * a numeric type code for each stiffener. Both then funnel into SpecialCasesSelectionChanged,
 * which refreshes the special-case and stress-source layout. StressPsiChanged recomputes the
 * stress ratio boxes from the stress inputs through CalculatePsi.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logic for BucklingWindow.xaml
    /// </summary>
    public partial class BucklingWindow: Window
    {
        #region EventHandling
        /// <summary>
        /// Exports the last calculation to Excel by reusing one application and worksheet across
        /// calls, tracked in _excelApp, _bucklingSheet and _nextRow.
        /// </summary>
        private void OpenInExcel(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty _lastUsedFileName means no calculation has run, so there are no
                // temporary files to read.
                if (string.IsNullOrEmpty(_lastUsedFileName))
                {
                    System.Windows.MessageBox.Show("Please run the calculation first",
                        "Error, no results to transfer to excel.");
                    return;
                }
                // The Excel application is created lazily and kept after the first call, so
                // repeated exports go to the same instance.
                if (_excelApp == null)
                {
                    _excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
                }

                // Starts a new workbook when there is no active sheet or no sheet reference, and
                // restarts output at row 2.
                if (_excelApp.ActiveSheet == null || _bucklingSheet == null)
                {
                    _excelApp.Workbooks.Add();

                    _bucklingSheet = (Microsoft.Office.Interop.Excel.Worksheet)_excelApp.ActiveSheet;

                    _nextRow = 2;
                }

                // Works on a local copy of the row so that ReadTemporaryOutPutFile can advance it
                // by reference before _nextRow is updated.
                var excelRow = _nextRow;

                string fileName = _lastUsedFileName + "_PanelOutput.txt";
                string stiffenerFileName = _lastUsedFileName + "_StiffenerOutput.txt";

                ReadTemporaryOutPutFile(fileName, "Plate Buckling", ref excelRow);

                // Adds an empty row between the plate block and the stiffener block.
                excelRow += 1;

                GetStiffenerEnumTypeValue(out var stiff1Type, out var stiff2Type);
                // The stiffener file is read when stiffener 1 has a code above 0 other than 5, or
                // when stiffener 1 is above -1 and stiffener 2 is neither 0 nor 5. For example,
                // stiff1Type 0 with stiff2Type 3 reads the file through the second test. With both
                // codes at 5, neither test holds and the file is skipped.
                if((stiff1Type > 0 && stiff1Type != 5) || (stiff1Type > -1 && stiff2Type != 0 && stiff2Type != 5))
                    ReadTemporaryOutPutFile(stiffenerFileName, "Stiffener Buckling", ref excelRow);

                // Leaves a gap of rows before the block written by the next export.
                _nextRow = excelRow + 3;

                _excelApp.Visible = true;
                if (_bucklingSheet != null)
                    _bucklingSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;
            }
            catch (Exception ex)
            {
                // Any failure, including Excel interop errors, is reported in the window instead
                // of being thrown.
                ErrorMessages.Text = "Error creating spreadsheet: " + ex.Message;
            }
        }

        /// <summary>
        /// Writes the heading at the current row, then each file line on the following rows, one
        /// semicolon-separated field per column from column 1.
        /// </summary>
        private void ReadTemporaryOutPutFile(string fileName, string headingText, ref long excelRow)
        {
            try
            {
                // When the file is missing, the message is shown and excelRow is returned
                // unchanged, so the caller still continues with its next block.
                if (!File.Exists(fileName))
                {
                    System.Windows.MessageBox.Show(
                        "Temporary result files are not found. They might have been deleted. Please try to re-run the calculation.",
                        "Error, no temporary result file found: " + fileName);
                    return;
                }
                _bucklingSheet.Cells[excelRow, 1].Value = headingText;

                using StreamReader sr = new StreamReader(fileName);
                // Trace: with the heading at row 2 and a three-line file, the lines go to rows 3,
                // 4 and 5, and excelRow leaves at 6.
                for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
                {
                    // StringSplitOptions.None keeps empty fields, so a value stays in the same
                    // column even when earlier fields are blank.
                    var splitStrings = line.Split(new string[] { ";" }, StringSplitOptions.None);

                    // Incrementing before writing puts the first data line on the row below the
                    // heading.
                    ++excelRow;

                    long columnIndex = 1;
                    for (long i = splitStrings.GetLowerBound(0); i <= splitStrings.GetUpperBound(0); i++)
                    {
                        _bucklingSheet.Cells[excelRow, columnIndex].Value = splitStrings[i];
                        ++columnIndex;
                    }
                }

                excelRow += 1;

            }
            catch (Exception ex)
            {
                // Because excelRow is passed by reference, a failure partway through leaves it at
                // the last row reached.
                ErrorMessages.Text = "Error reading temporary output file: " + ex.Message;
            }
        }

        /// <summary>
        /// Drops the references to the Excel application and sheet before closing, so a later
        /// OpenInExcel call creates a new application object.
        /// </summary>
        private void CloseForm(object sender, RoutedEventArgs e)
        {
            Log.DebugFormat("------------    Closing BucklingWindow       ---------------");
            _excelApp         = null;
            _bucklingSheet    = null;

            Close();
        }

        /// <summary>
        /// Clears the same Excel references as CloseForm when the panel is unloaded without going
        /// through the close button.
        /// </summary>
        private void DockPanelUnloaded(object sender, RoutedEventArgs e)
        {
            Log.DebugFormat("BucklingWindow DockPanelUnloaded");
            _excelApp         = null;
            _bucklingSheet    = null;
        }
        #endregion

        #region InputHandling
        /// <summary>
        /// Updates the layout for the first stiffener choice and sets _stiff1TypeText, then runs
        /// the second stiffener's handler so both selections are refreshed together.
        /// </summary>
        private void StiffenerSelection1SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns while the window is initialising or either combo box has no selection,
            // because the checks below compare both selected values.
            if(_isInitializing || StiffenerSelection1.SelectedValue == null || StiffenerSelection2.SelectedValue == null)
                return;

            StiffenerResults.Visibility = Visibility.Visible;

            if (!StiffenerSelection2.SelectedValue.Equals(GirderSelect2) && !StiffenerSelection2.SelectedValue.Equals(No_stiffener2))
                HideOrShowStiffenerResultRow(Visibility.Visible);

            // Un-stiffened applies to the whole panel: it forces the second combo box to
            // Un_stiffened2 and hides all stiffener input and the stiffener results.
            if (StiffenerSelection1.SelectedValue.Equals(Un_stiffened1))
            {
                HideOrShowStiffener1(Visibility.Collapsed);

                StiffenerSelection2.SelectedValue = Un_stiffened2;

                HideOrShowStiffener2(Visibility.Collapsed);

                StiffComboTitle2.Visibility = Visibility.Collapsed;
                StiffenerSelection2.Visibility = Visibility.Collapsed;
                StiffenerResults.Visibility = Visibility.Collapsed;

                // Un_stiffened1 is not in the code chain below, so its code "0" is set here.
                _stiff1TypeText = "0";
            }
            else if(StiffenerSelection1.SelectedValue.Equals(GirderSelect1) || StiffenerSelection1.SelectedValue.Equals(No_stiffener1))
            {
                HideOrShowStiffener1(Visibility.Collapsed);

                if (!StiffenerSelection2.SelectedValue.Equals(Un_stiffened2) && !StiffenerSelection2.SelectedValue.Equals(No_stiffener2) && !StiffenerSelection2.SelectedValue.Equals(GirderSelect2))
                {
                    HideOrShowStiffener2(Visibility.Visible);
                    HideOrShowStiffenerResultRow(Visibility.Hidden);
                }
                else 
                    StiffenerResults.Visibility = Visibility.Collapsed;

                StiffComboTitle2.Visibility = Visibility.Visible; 
                StiffenerSelection2.Visibility = Visibility.Visible;
            }
            else
            {
                HideOrShowStiffener1(Visibility.Visible);

                if (!StiffenerSelection2.SelectedValue.Equals(Un_stiffened2) && !StiffenerSelection2.SelectedValue.Equals(No_stiffener2) && !StiffenerSelection2.SelectedValue.Equals(GirderSelect2))
                    HideOrShowStiffener2(Visibility.Visible);

                StiffComboTitle2.Visibility = Visibility.Visible;
                StiffenerSelection2.Visibility = Visibility.Visible;
            }

            StressPoints4HideOrShow();
            StressPoints5HideOrShow();

            // A U profile uses the two thickness inputs as the width at the plate and a single
            // thickness, so the labels are renamed.
            if (StiffenerSelection1.SelectedValue.Equals(U_ProfSelect1))
            {
                WebThickLbl1.Text = "Width at pl.:";
                FlangeThickLbl1.Text = "     Thickness:";
            }
            else
            {
                WebThickLbl1.Text = " Web Thickn.:";
                FlangeThickLbl1.Text = "Flange Thickn.:";
            }

            // Maps the selection to codes 0 to 8, the same set used for _stiff2TypeText. A value
            // matching no branch leaves the previous code in place.
            if (StiffenerSelection1.SelectedValue.Equals(No_stiffener1))
                _stiff1TypeText = "0";
            else if (StiffenerSelection1.SelectedValue.Equals(FBarSelected1))
                _stiff1TypeText = "1";
            else if (StiffenerSelection1.SelectedValue.Equals(BulbSelected1))
                _stiff1TypeText = "2";
            else if (StiffenerSelection1.SelectedValue.Equals(LBarSelected1))
                _stiff1TypeText = "3";
            else if (StiffenerSelection1.SelectedValue.Equals(TBarSelected1))
                _stiff1TypeText = "4";
            else if (StiffenerSelection1.SelectedValue.Equals(GirderSelect1))
                _stiff1TypeText = "5";
            else if (StiffenerSelection1.SelectedValue.Equals(L2ProfSelect1))
                _stiff1TypeText = "6";
            else if (StiffenerSelection1.SelectedValue.Equals(L3ProfSelect1))
                _stiff1TypeText = "7";
            else if (StiffenerSelection1.SelectedValue.Equals(U_ProfSelect1))
                _stiff1TypeText = "8";

            StiffenerSelection2SelectionChanged(sender, e);
        }

        /// <summary>
        /// Applies one visibility value to every input, title, picture and boundary control of
        /// stiffener 1.
        /// </summary>
        private void HideOrShowStiffener1(Visibility hideOrShow)
        {
            Stiff1Stack.Visibility = hideOrShow;
            StiffTitle1.Visibility = hideOrShow;
            YieldStiff1Title.Visibility = hideOrShow;
            Stiff1EndTitle.Visibility = hideOrShow;
            YieldStiff1.Visibility = hideOrShow;
            Stiff1End.Visibility = hideOrShow;
            Stiff1PicTab.Visibility = hideOrShow;
            Stiff1BoundaryEnd1.Visibility = hideOrShow;
            Stiff1BoundaryEnd2.Visibility = hideOrShow;
            Stiff1Slenderness.Visibility = hideOrShow;
        }

        /// <summary>
        /// Same as HideOrShowStiffener1, for the stiffener 2 controls.
        /// </summary>
        private void HideOrShowStiffener2(Visibility hideOrShow)
        {
            Stiff2Stack.Visibility = hideOrShow;
            StiffTitle2.Visibility = hideOrShow;
            YieldStiff2Title.Visibility = hideOrShow;
            Stiff2EndTitle.Visibility = hideOrShow;
            YieldStiff2.Visibility = hideOrShow;
            Stiff2End.Visibility = hideOrShow;
            Stiff2PicTab.Visibility = hideOrShow;
            Stiff2BoundaryEnd1.Visibility = hideOrShow;
            Stiff2BoundaryEnd2.Visibility = hideOrShow;
            Stiff2Slenderness.Visibility = hideOrShow;
        }

        /// <summary>
        /// Applies one visibility value to the stiffener 2 usage, buckling mode and
        /// required-dimension result fields.
        /// </summary>
        private void HideOrShowStiffenerResultRow(Visibility hideOrShow)
        {
            StiffUsageF2.Visibility = hideOrShow;
            BucMode2.Visibility = hideOrShow;
            EffectiveW2.Visibility = hideOrShow;
            ReqStiffWebH2.Visibility = hideOrShow;
            ReqStiffWebT2.Visibility = hideOrShow;
            ReqFlangeB2.Visibility = hideOrShow;
            ReqFlangeT2.Visibility = hideOrShow;
            ReqStiffSecMod2.Visibility = hideOrShow;
            ReqStiff2PlateThick.Visibility = hideOrShow;
        }

        /// <summary>
        /// Lays out the second stiffener's controls, sets _stiff2TypeText, then refreshes the type
        /// title, profile drawing, web height, slenderness and special-case layout in that order.
        /// </summary>
        private void StiffenerSelection2SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isInitializing || StiffenerSelection2.SelectedValue == null || StiffenerSelection1.SelectedValue == null)
                return;

            if (!StiffenerSelection1.SelectedValue.Equals(Un_stiffened1) || !StiffenerSelection1.SelectedValue.Equals(No_stiffener1))
            {
                if (!StiffenerSelection2.SelectedValue.Equals(Un_stiffened2) || !StiffenerSelection2.SelectedValue.Equals(No_stiffener2))
                {
                    StiffenerResults.Visibility = Visibility.Visible;
                    if(!StiffenerSelection1.SelectedValue.Equals(GirderSelect1) && !StiffenerSelection1.SelectedValue.Equals(No_stiffener1) )
                        HideOrShowStiffenerResultRow(Visibility.Visible);
                }
            }

            // When side 2 is Un_stiffened2 or a girder with side 1 also un-stiffened, absent or a
            // girder, no stiffener is left to report and the results panel is collapsed.
            if (StiffenerSelection2.SelectedValue.Equals(Un_stiffened2))
            {
                HideOrShowStiffener2(Visibility.Collapsed);

                if (StiffenerSelection1.SelectedValue.Equals(Un_stiffened1) ||
                    StiffenerSelection1.SelectedValue.Equals(No_stiffener1) || StiffenerSelection1.SelectedValue.Equals(GirderSelect1))
                    StiffenerResults.Visibility = Visibility.Collapsed;

                 _stiff2TypeText = string.Empty;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(GirderSelect2) || StiffenerSelection2.SelectedValue.Equals(No_stiffener2))
            {
                HideOrShowStiffener2(Visibility.Collapsed);
                _stiff2TypeText = string.Empty;

                // With a real profile on side 1, only the side 2 result row is hidden, and the
                // side 1 results stay visible.
                if (StiffenerSelection1.SelectedValue.Equals(GirderSelect1) || StiffenerSelection1.SelectedValue.Equals(No_stiffener1))
                    StiffenerResults.Visibility = Visibility.Collapsed;
                else
                    HideOrShowStiffenerResultRow(Visibility.Hidden);
            }
            else
                HideOrShowStiffener2(Visibility.Visible);

            StressPoints4HideOrShow();
            StressPoints6HideOrShow();

            if (StiffenerSelection2.SelectedValue.Equals(U_ProfSelect2))
            {
                WebThickLbl2.Text = "Width at pl.:";
                FlangeThickLbl2.Text = "     Thickness:";
            }
            else
            {
                WebThickLbl2.Text = " Web Thickn.:";
                FlangeThickLbl2.Text = "Flange Thickn.:";
            }

            // Un_stiffened2 copies the stiffener 1 data into Stiffener2, so both sides hold the
            // same profile, and leaves the type code empty.
            if (StiffenerSelection2.SelectedValue.Equals(Un_stiffened2))
            {
                if (Stiffener1 != null)
                    Stiffener2.CopyFrom(Stiffener1);

                _stiff2TypeText = string.Empty;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(No_stiffener2))
                _stiff2TypeText = "0";
            else if (StiffenerSelection2.SelectedValue.Equals(FBarSelected2))
                _stiff2TypeText = "1";
            else if (StiffenerSelection2.SelectedValue.Equals(BulbSelected2))
                _stiff2TypeText = "2";
            else if (StiffenerSelection2.SelectedValue.Equals(LBarSelected2))
                _stiff2TypeText = "3";
            else if (StiffenerSelection2.SelectedValue.Equals(TBarSelected2))
                _stiff2TypeText = "4";
            else if (StiffenerSelection2.SelectedValue.Equals(GirderSelect2))
                _stiff2TypeText = "5";
            else if (StiffenerSelection2.SelectedValue.Equals(L2ProfSelect2))
                _stiff2TypeText = "6";
            else if (StiffenerSelection2.SelectedValue.Equals(L3ProfSelect2))
                _stiff2TypeText = "7";
            else if (StiffenerSelection2.SelectedValue.Equals(U_ProfSelect2))
                _stiff2TypeText = "8";

            // The type title is updated only after both type codes have been set above.
            UpdateStiffTypeTitle(_stiff1TypeText, _stiff2TypeText);
            DrawProfile(false);

            UpdateWebHeight();
            
            UpdateStiffSlenderness(sender, e);

            SpecialCasesSelectionChanged(sender, e);
        }

        /// <summary>
        /// Sets which special-case controls are enabled or shown, then which stress inputs match
        /// the chosen source of stresses.
        /// </summary>
        private void SpecialCasesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // No selection is handled like the general case, with tripping brackets disabled and
            // the extra stress points hidden.
            if (SpecialCases.SelectedValue == null || SpecialCases.SelectedValue.Equals(GeneralOrOther))
            {
                TrippingBrackets.IsEnabled = false;

                SingleSideBulkUFsHide();
                StressPoints2And3HideOrShow(Visibility.Collapsed);
            }
            else if (SpecialCases.SelectedValue.Equals(CorrugatedBlkh))
            {
                TrippingBrackets.IsEnabled = false;

                CorrugatedUFsDisplay();
                StressPoints2And3HideOrShow(Visibility.Visible);
            }
            else
            {
                TrippingBrackets.IsEnabled = true;

                SingleSideBulkUFsDisplay();
                StressPoints2And3HideOrShow(Visibility.Visible);
            }

            // Runs after the special-case branch, so a U profile on either side overrides it:
            // tripping brackets are disabled and stress points 2 and 3 are hidden.
            if (StiffenerSelection1.SelectedValue.Equals(U_ProfSelect1) || StiffenerSelection2.SelectedValue.Equals(U_ProfSelect2))
            {
                TrippingBrackets.IsEnabled = false;

                UProfileUFsDisplay();
                StressPoints2And3HideOrShow(Visibility.Collapsed);
            }

            // Both adjacent-plate inputs are collapsed first and are shown again only in the
            // prescriptive branch.
            PrescriptAdjPlate1.Visibility = Visibility.Collapsed;
            PrescriptAdjPlate2.Visibility = Visibility.Collapsed;

            // With no source chosen or FEA stresses, only one x stress is entered, and its second
            // input and ratio are collapsed.
            if (StressesFrom.SelectedValue == null || StressesFrom.SelectedValue.Equals(FEAStress))
            {
                P1Title.Text = " Panel Least sq.: ";

                X1SubTitle.Text = "x stress:";
                Y1SubTitle.Text = "y_1";
                Y2SubTitle.Text = "y_2";

                StressX2HideOrShow(Visibility.Collapsed, Visibility.Collapsed);
                StressY2AndTauHideOrShow(Visibility.Visible, Visibility.Visible);

                GrillageStressHideOrShow(Visibility.Collapsed);
            }
            else if (StressesFrom.SelectedValue.Equals(PrescriptiveStress))
            {
                P1Title.Text = " Panel Least sq.: ";

                X1SubTitle.Text = "x_1";
                Y1SubTitle.Text = "y_1";
                X2SubTitle.Text = "x_2";
                Y2SubTitle.Text = "y_2";

                StressX2HideOrShow(Visibility.Visible, Visibility.Visible);
                StressY2AndTauHideOrShow(Visibility.Visible, Visibility.Visible);

                GrillageStressHideOrShow(Visibility.Collapsed);

                PrescriptAdjPlate1.Visibility = Visibility.Visible;
                PrescriptAdjPlate2.Visibility = Visibility.Visible;
            }
            else
            {
                P1Title.Text = " Beam stresses: ";

                X1SubTitle.Text = "xBeam";
                Y1SubTitle.Text = "yBeam";
                X2SubTitle.Text = "xHullGirder";
                Y2SubTitle.Text = "yHullGirder";

                StressX2HideOrShow(Visibility.Visible, Visibility.Collapsed);
                StressY2AndTauHideOrShow(Visibility.Visible, Visibility.Collapsed);

                GrillageStressHideOrShow(Visibility.Visible);
            }

            // Stress points 4 to 6 are refreshed last, after the stiffener and stress-source
            // visibility they depend on.
            StressPoints4HideOrShow();
            StressPoints5HideOrShow();
            StressPoints6HideOrShow();
        }

        /// <summary>
        /// Runs on each stress text change. It updates the ratios and copied values, then resets
        /// the point 2 and 3 ratios.
        /// </summary>
        private void StressPsiChanged(object sender, TextChangedEventArgs e)
        {
            if (_isInitializing)
                return;

            // Runs the general input-change handling before the derived boxes below are updated.
            StressInputChanged(sender, e);

            P1PsiX.Text = CalculatePsi(P1StressX1, P1StressX2);
            P1PsiY.Text = CalculatePsi(P1StressY1, P1StressY2);
            // Point 4 shares the panel's y ratio and shear stress, and the stiffener y stress
            // boxes take the panel's y stresses.
            P4PsiY.Text = P1PsiY.Text;

            StiffStrY1.Text = P1StressY1.Text;
            StiffStrY2.Text = P1StressY2.Text;
            P4ShearTau.Text = P1ShearTau.Text;

            P5PsiY.Text     = CalculatePsi(Stiff1StrY1, Stiff1StrY2);
            P6PsiY.Text     = CalculatePsi(Stiff2StrY1, Stiff2StrY2);

            CalculateGrillageStress();

            //reset all other Psi to 1
            var psi = 1.0.ToString("0.00", _displayCulture);
            
            // Points 2 and 3 always show a ratio of 1.00 after any stress edit.
            P2PsiX.Text = psi;
            P3PsiX.Text = psi;
            P2PsiY.Text = psi;
            P3PsiY.Text = psi;
        }

        /// <summary>
        /// Returns the ratio of two stresses in display units as text with two decimals, or "-"
        /// when either box cannot be parsed.
        /// </summary>
        private string CalculatePsi(TextBox stressBox1, TextBox stressBox2)
        {
            string result;
            try
            {
                IFormatProvider culture = _displayCulture;
                double stress1 = Quantity<Stress>.Parse(stressBox1.Text, culture).GetDisplayUnitAmount();
                double stress2 = Quantity<Stress>.Parse(stressBox2.Text, culture).GetDisplayUnitAmount();

                double psi = 1.0;
                // The smaller value is divided by the larger, with each denominator checked
                // against 1e-06 to avoid dividing by zero. For example, 100 and 50 give 0.50, -20
                // and 100 give -0.20, and 0 and -50 give 0.00. Two zeros keep the default 1.00.
                if (stress1 > stress2 && System.Math.Abs(stress1) > 1e-06) psi = stress2 / stress1;
                else if (System.Math.Abs(stress2) > 1e-06) psi = stress1 / stress2;

                result = psi.ToString("0.00", _displayCulture);
            }
            catch (Exception)
            {
                // A parse failure from either box gives "-" instead of throwing into the
                // text-change handler.
                result = "-";
            }

            return result;
        }
        #endregion
    }
}
