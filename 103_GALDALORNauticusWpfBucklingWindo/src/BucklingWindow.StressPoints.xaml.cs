/*
 * Computes the combined plate stress shown for three grillage stress points, shows or hides input
 * and result controls, and saves and loads the panel input file. For each stress point, stress
 * text is parsed in `_displayCulture` and combined with the Contraction factor. The result is
 * written as MPa text into that point's grillage output block. Stress points 4 to 6 and the
 * pressure boxes change visibility based on the StressesFrom and stiffener selections and on
 * `MayHaveSubPanelAroundHole`, which reads `_storedSettings.FileVersionNumber`. Saving upgrades
 * older inputs, transfers values to `_storedSettings` and writes them. Loading fills controls from
 * `_storedSettings`, redraws the profile, resyncs the rule selection and reapplies stress-point
 * visibility.
 */
using GALDALOR.Brix.Units;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    public partial class BucklingWindow
    {
        /// <summary>
        /// Runs the per-point calculation for stress points 1 to 3, writing results into the G, G2
        /// and G3 blocks. Each point's X2 and Y2 controls are passed in the hull girder positions.
        /// </summary>
        private void CalculateGrillageStress()
        {
            CalculateGrillageStress(P1StressX1, P1StressY1, P1StressX2, P1StressY2, GStressX, GStressY);
            CalculateGrillageStress(P2StressX1, P2StressY1, P2StressX2, P2StressY2, G2StressX, G2StressY);
            CalculateGrillageStress(P3StressX1, P3StressY1, P3StressX2, P3StressY2, G3StressX, G3StressY);
        }

        /// <summary>
        /// The hull girder arguments are typed object, and each is read only if it is a TextBox, so
        /// any other control adds zero. Any exception anywhere in the body leaves "-" in both
        /// outputs instead of a number.
        /// </summary>
        private void CalculateGrillageStress(TextBox sigmaXb, TextBox sigmaYb, object sigmaXHullGirder,
                                             object sigmaYHullGirder, TextBlock sigmaX, TextBlock sigmaY)
        {
            try
            {
                IFormatProvider format = _displayCulture;

                // Each stress box is parsed as a stress quantity in the display culture, and its
                // amount is taken in the display unit. "0 MPa" is handed to CheckStoredText as its
                // second argument.
                double loc_Sigma_Xb = Quantity<Stress>.Parse(CheckStoredText(sigmaXb.Text, "0 MPa"), format).GetDisplayUnitAmount();
                double loc_Sigma_Yb = Quantity<Stress>.Parse(CheckStoredText(sigmaYb.Text, "0 MPa"), format).GetDisplayUnitAmount();

                double loc_Sigma_X_HG = 0;
                double loc_Sigma_Y_HG = 0;

                if (sigmaXHullGirder is TextBox)
                {
                    loc_Sigma_X_HG = Quantity<Stress>.Parse(CheckStoredText(((TextBox)(sigmaXHullGirder)).Text, "0 MPa"), format).GetDisplayUnitAmount();
                }
                if (sigmaYHullGirder is TextBox)
                {
                    loc_Sigma_Y_HG = Quantity<Stress>.Parse(CheckStoredText(((TextBox)(sigmaYHullGirder)).Text, "0 MPa"), format).GetDisplayUnitAmount();
                }

                // Contraction is parsed as a plain number in the display culture. With 0.3 the
                // divisor is 1 - 0.09 = 0.91. With 1 the divisor is 0, and double division then
                // gives infinity or NaN rather than throwing, so the catch below does not apply.
                double loc_Contraction = double.Parse(CheckStoredText(Contraction.Text, "0"), format);
                double contractFactor = (1.0 - loc_Contraction * loc_Contraction);

                double sigma_X = 0;
                double sigma_Y = 0;

                // Only an explicit unchecked state lands here; checked or indeterminate (null)
                // skips it. The hull girder stresses then go straight into the result without
                // coupling and are zeroed, so the formulas below couple only the plate stresses.
                // Example with nu 0.3: Xb 100, X_HG 20 and Yb 0 give sigma_X = 20 + 100 / 0.91 =
                // 129.9.
                if (CorHullStrCheck.IsChecked != null && !(bool)CorHullStrCheck.IsChecked)
                {
                    sigma_X = loc_Sigma_X_HG;
                    sigma_Y = loc_Sigma_Y_HG;

                    loc_Sigma_X_HG = 0;
                    loc_Sigma_Y_HG = 0;
                }

                // Under IsObbeBexRule, coupling is added only into a direction whose summed stress
                // is not positive. If that direction's summed stress is <= 0 and the other
                // direction's is > 0, only X gets the coupled term; if both are <= 0, X is coupled
                // and Y is taken as is.
                if (IsObbeBexRule() && loc_Sigma_Xb + loc_Sigma_X_HG <= 0)
                {
                    // Example with nu 0.3: X sum -50 and Y sum 80 give sigma_X = (-50 + 0.3 * 80)
                    // / 0.91 = -28.6, and sigma_Y = 80.
                    if (loc_Sigma_Yb + loc_Sigma_Y_HG > 0)
                    {
                        sigma_X = sigma_X + (loc_Sigma_Xb + loc_Sigma_X_HG + loc_Contraction * (loc_Sigma_Yb + loc_Sigma_Y_HG)) / contractFactor;
                    }
                    else
                    {
                        // Both summed stresses are zero or negative, so X is taken without
                        // coupling. For example, -50 stays -50.
                        sigma_X = sigma_X + (loc_Sigma_Xb + loc_Sigma_X_HG);
                    }
                    sigma_Y = sigma_Y + (loc_Sigma_Yb + loc_Sigma_Y_HG);
                }
                else if (IsObbeBexRule() && loc_Sigma_Yb + loc_Sigma_Y_HG <= 0)
                {
                    // Reached only when the rule applies, X's sum is positive and Y's is not.
                    // Example with nu 0.3: X sum 60 and Y sum -40 give sigma_X = 60 and sigma_Y =
                    // (-40 + 18) / 0.91 = -24.2.
                    sigma_X = sigma_X + (loc_Sigma_Xb + loc_Sigma_X_HG);
                    sigma_Y = sigma_Y + (loc_Sigma_Yb + loc_Sigma_Y_HG + loc_Contraction * (loc_Sigma_Xb + loc_Sigma_X_HG)) / contractFactor;
                }
                else
                {
                    // Without the IsObbeBexRule branches, both directions get the plane-stress
                    // (Poisson) coupling: (own + nu * other) / (1 - nu^2). For example, with nu =
                    // 0.3, own = 100 and other = 50, the result is (100 + 15) / 0.91 = 126.4 MPa.
                    sigma_X = sigma_X + (loc_Sigma_Xb + loc_Sigma_X_HG + loc_Contraction * (loc_Sigma_Yb + loc_Sigma_Y_HG)) / contractFactor;
                    sigma_Y = sigma_Y + (loc_Sigma_Yb + loc_Sigma_Y_HG + loc_Contraction * (loc_Sigma_Xb + loc_Sigma_X_HG)) / contractFactor;
                }

                // The amount is rounded to one decimal in the display culture, with " MPa"
                // appended. For example, 126.37 becomes "126.4 MPa".
                sigmaX.Text = sigma_X.ToString("0.0", _displayCulture) + " MPa";
                sigmaY.Text = sigma_Y.ToString("0.0", _displayCulture) + " MPa";
            }
            catch (Exception)
            {
                // Both outputs are replaced together, so a stale number never remains beside a
                // failed one.
                sigmaX.Text = "-";
                sigmaY.Text = "-";
            }
        }

        /// <summary>
        /// Shows all four utilisation rows, together with their required-thickness values and
        /// titles, and sets the four title texts.
        /// </summary>
        private void SingleSideBulkUFsDisplay()
        {
            PlateUF2.Visibility = Visibility.Visible;
            PlateUF3.Visibility = Visibility.Visible;
            PlateUF4.Visibility = Visibility.Visible;
            ReqPlate1Thick.Visibility = Visibility.Visible;
            ReqPlate2Thick.Visibility = Visibility.Visible;
            ReqPlate3Thick.Visibility = Visibility.Visible;
            ReqPlate4Thick.Visibility = Visibility.Visible;
            PlateRes1Title.Visibility = Visibility.Visible;
            PlateRes2Title.Visibility = Visibility.Visible;
            PlateRes3Title.Visibility = Visibility.Visible;
            PlateRes4Title.Visibility = Visibility.Visible;
            PlateRes1Title.Text = "test1:";
            PlateRes2Title.Text = "test2:";
            PlateRes3Title.Text = "test3:";
            PlateRes4Title.Text = "test4:";
        }

        /// <summary>
        /// Shows three result rows with their titles and hides the fourth row entirely.
        /// PlateRes4Title keeps whatever text it had before.
        /// </summary>
        private void CorrugatedUFsDisplay()
        {
            PlateRes1Title.Visibility = Visibility.Visible;
            PlateRes2Title.Visibility = Visibility.Visible;
            PlateRes3Title.Visibility = Visibility.Visible;
            PlateRes4Title.Visibility = Visibility.Hidden;
            PlateUF2.Visibility = Visibility.Visible;
            PlateUF3.Visibility = Visibility.Visible;
            PlateUF4.Visibility = Visibility.Hidden;
            ReqPlate1Thick.Visibility = Visibility.Visible;
            ReqPlate2Thick.Visibility = Visibility.Visible;
            ReqPlate3Thick.Visibility = Visibility.Visible;
            ReqPlate4Thick.Visibility = Visibility.Hidden;
            PlateRes1Title.Text = "Least square:";
            PlateRes2Title.Text = "Max compr.:";
            PlateRes3Title.Text = "Max shear:";
        }

        /// <summary>
        /// Hides rows 2 to 4 and only retitles row 1. The visibility of row 1's title and its
        /// required thickness is left as it was, so it depends on the earlier display call.
        /// </summary>
        private void SingleSideBulkUFsHide()
        {
            PlateUF2.Visibility = Visibility.Hidden;
            PlateUF3.Visibility = Visibility.Hidden;
            PlateUF4.Visibility = Visibility.Hidden;
            ReqPlate2Thick.Visibility = Visibility.Hidden;
            ReqPlate3Thick.Visibility = Visibility.Hidden;
            ReqPlate4Thick.Visibility = Visibility.Hidden;
            PlateRes2Title.Visibility = Visibility.Hidden;
            PlateRes3Title.Visibility = Visibility.Hidden;
            PlateRes4Title.Visibility = Visibility.Hidden;
            PlateRes1Title.Text = "Least square:";
        }

        /// <summary>
        /// Shows all four result rows and titles them for the two plate fields, the flange and the
        /// web of the profile.
        /// </summary>
        private void UProfileUFsDisplay()
        {
            PlateUF2.Visibility = Visibility.Visible;
            PlateUF3.Visibility = Visibility.Visible;
            PlateUF4.Visibility = Visibility.Visible;
            ReqPlate1Thick.Visibility = Visibility.Visible;
            ReqPlate2Thick.Visibility = Visibility.Visible;
            ReqPlate3Thick.Visibility = Visibility.Visible;
            ReqPlate4Thick.Visibility = Visibility.Visible;
            PlateRes1Title.Visibility = Visibility.Visible;
            PlateRes2Title.Visibility = Visibility.Visible;
            PlateRes3Title.Visibility = Visibility.Visible;
            PlateRes4Title.Visibility = Visibility.Visible;
            PlateRes1Title.Text = "b2 plate:";
            PlateRes2Title.Text = "b1 plate:";
            PlateRes3Title.Text = "Flange pl.:";
            PlateRes4Title.Text = "Web-plate:";
        }

        /// <summary>
        /// Each View* toggle handler ignores senders that are not ToggleButtons. An indeterminate
        /// (null) IsChecked counts as unchecked. Hidden keeps the panel's layout space reserved.
        /// </summary>
        private void ViewInfoPlot(object sender, RoutedEventArgs e)
        {
            if(!( sender is ToggleButton))
            {
                return;
            }

            var obj = (ToggleButton)sender;
            InfoPlot.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        private void ViewStiffenerInput(object sender, RoutedEventArgs e)
        {
            if (!(sender is ToggleButton))
            {
                return;
            }

            var obj = (ToggleButton) sender;
            StiffenerInput.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        private void ViewPlateInput(object sender, RoutedEventArgs e)
        {
            // Same toggle handling as the other View* handlers, using an as-cast with a null check
            // instead of an is-test.
            var obj = sender as ToggleButton;
            if (obj == null)
            {
                return;
            }

            PlateInput.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        private void ViewMaterialInput(object sender, RoutedEventArgs e)
        {
            if (!(sender is ToggleButton))
            {
                return;
            }

            var obj = sender as ToggleButton;
            MaterialInput.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        private void ViewLoadInput(object sender, RoutedEventArgs e)
        {
            if (!(sender is ToggleButton))
            {
                return;
            }

            var obj = sender as ToggleButton;
            LoadInput.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        private void ViewBoundaryInput(object sender, RoutedEventArgs e)
        {
            if (!(sender is ToggleButton))
            {
                return;
            }

            var obj = sender as ToggleButton;
            BoundaryInput.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Besides toggling the plot, the profile is redrawn each time the plot becomes visible.
        /// </summary>
        private void ViewPanelPlot(object sender, RoutedEventArgs e)
        {
            if (!(sender is ToggleButton))
            {
                return;
            }

            var obj = sender as ToggleButton;
            PanelPlot.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
            if (obj.IsChecked.GetValueOrDefault())
            {
                DrawProfile(false);
            }
        }

        /// <summary>
        /// The results panel is Hidden and keeps its space, while the Excel button is Collapsed and
        /// frees its space when unchecked.
        /// </summary>
        private void ViewResults(object sender, RoutedEventArgs e)
        {
            if (!(sender is ToggleButton))
            {
                return;
            }

            var obj = sender as ToggleButton;
            Results.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
            BtnOpenExcel.Visibility = obj.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void GridInitialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws the profile once the dock panel has loaded.
        /// </summary>
        private void DockPanelLoaded(object sender, RoutedEventArgs e)
        {
            DrawProfile(false);
        }

        /// <summary>
        /// One visibility value is applied to every stress point 2 and 3 control, the plate
        /// thickness stack and the G2/G3 grillage outputs. It defaults to Hidden, so callers must
        /// pass Visible explicitly to show them.
        /// </summary>
        private void StressPoints2And3HideOrShow(Visibility hideOrShow = Visibility.Hidden)
        {
            P2Title.Visibility = hideOrShow;
            P3Title.Visibility = hideOrShow;
            P2StressX1.Visibility = hideOrShow;
            P3StressX1.Visibility = hideOrShow;
            P2StressX2.Visibility = hideOrShow;
            P3StressX2.Visibility = hideOrShow;
            P2PsiX.Visibility = hideOrShow;
            P3PsiX.Visibility = hideOrShow;
            P2StressY1.Visibility = hideOrShow;
            P3StressY1.Visibility = hideOrShow;
            P2StressY2.Visibility = hideOrShow;
            P3StressY2.Visibility = hideOrShow;
            P2PsiY.Visibility = hideOrShow;
            P3PsiY.Visibility = hideOrShow;
            P2ShearTau.Visibility = hideOrShow;
            P3ShearTau.Visibility = hideOrShow;
            PlateThicknStack.Visibility = hideOrShow;
            G2StressX.Visibility = hideOrShow;
            G3StressX.Visibility = hideOrShow;
            G2StressY.Visibility = hideOrShow;
            G3StressY.Visibility = hideOrShow;
        }

        /// <summary>
        /// If either selection is null, the method returns without touching visibility. Otherwise
        /// the first matching branch hides point 4. Point 4 is visible only when the stress source
        /// is neither prescriptive nor grillage, stiffener 1 is not un-stiffened, the girder or
        /// no-stiffener combination below does not hold, and the file version is 1.02 or lower.
        /// </summary>
        private void StressPoints4HideOrShow()
        {
            var hideOrShow = Visibility.Visible;

            if (StressesFrom.SelectedValue == null || StiffenerSelection1.SelectedValue == null)
            {
                return;
            }

            if (StressesFrom.SelectedValue.Equals(PrescriptiveStress))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StressesFrom.SelectedValue.Equals(GrillageStress))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(Un_stiffened1))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (
                ((StiffenerSelection1.SelectedValue.Equals(GirderSelect1) ||
                  StiffenerSelection1.SelectedValue.Equals(No_stiffener1)) &&
                 (StiffenerSelection2.SelectedValue.Equals(Un_stiffened2) ||
                  StiffenerSelection2.SelectedValue.Equals(No_stiffener2) ||
                  StiffenerSelection2.SelectedValue.Equals(GirderSelect2))))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if(MayHaveSubPanelAroundHole())
            {
                hideOrShow = Visibility.Hidden;
            }

            P4Title.Visibility = hideOrShow;
            StiffStrX1.Visibility = hideOrShow;
            StiffStrY1.Visibility = hideOrShow;
            StiffStrY2.Visibility = hideOrShow;
            P4PsiY.Visibility = hideOrShow;
            P4ShearTau.Visibility = hideOrShow;
            P4PlateThickn.Visibility = hideOrShow;
        }

        /// <summary>
        /// Point 5 is visible only when the source is neither prescriptive nor grillage, stiffener
        /// 1 is none of un-stiffened, girder or no stiffener, and the file version is above 1.02.
        /// </summary>
        private void StressPoints5HideOrShow()
        {
            var hideOrShow = Visibility.Visible;

            if (StressesFrom.SelectedValue == null || StiffenerSelection1.SelectedValue == null)
            {
                return;
            }

            if (StressesFrom.SelectedValue.Equals(PrescriptiveStress))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StressesFrom.SelectedValue.Equals(GrillageStress))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(Un_stiffened1))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(GirderSelect1) ||
                StiffenerSelection1.SelectedValue.Equals(No_stiffener1))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (!MayHaveSubPanelAroundHole())
            {
                hideOrShow = Visibility.Hidden;
            }
            
            P5Title.Visibility = hideOrShow;
            Stiff1StrX1.Visibility = hideOrShow;
            Stiff1StrY1.Visibility = hideOrShow;
            Stiff1StrY2.Visibility = hideOrShow;
            P5PsiY.Visibility = hideOrShow;
            Stiff1Shear.Visibility = hideOrShow;
            // hideOrShow is reused for the pressure controls. It is forced back to Visible when
            // the source is prescriptive and stiffener 1 is a real stiffener, because point 5 was
            // hidden for prescriptive even though pressure input is still needed.
            if (StressesFrom.SelectedValue.Equals(PrescriptiveStress) &&
                !StiffenerSelection1.SelectedValue.Equals(Un_stiffened1) &&
                !StiffenerSelection1.SelectedValue.Equals(GirderSelect1) &&
                !StiffenerSelection1.SelectedValue.Equals(No_stiffener1))
            {
                hideOrShow = Visibility.Visible;
            }

            // For files at version 1.02 or lower, the pressure controls are always shown
            // regardless of the stress point 5 outcome above.
            if (MayHaveSubPanelAroundHole())
            {
                PressureTitle.Visibility = hideOrShow;
                Pressure.Visibility = hideOrShow;
                PressureDescription.Visibility = hideOrShow;
            }
            else
            {
                PressureTitle.Visibility = Visibility.Visible;
                Pressure.Visibility = Visibility.Visible;
                PressureDescription.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same pattern as point 5, but driven by stiffener 2. Point 6 shows only when stiffener 1
        /// is not un-stiffened, stiffener 2 is none of un-stiffened, no stiffener or girder, and
        /// the version is above 1.02.
        /// </summary>
        private void StressPoints6HideOrShow()
        {
            var hideOrShow = Visibility.Visible;

            if (StressesFrom.SelectedValue == null || StiffenerSelection1.SelectedValue == null)
            {
                return;
            }

            if (StressesFrom.SelectedValue.Equals(PrescriptiveStress))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StressesFrom.SelectedValue.Equals(GrillageStress))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StiffenerSelection1.SelectedValue.Equals(Un_stiffened1))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if (StiffenerSelection2.SelectedValue.Equals(Un_stiffened2) ||
                     StiffenerSelection2.SelectedValue.Equals(No_stiffener2) ||
                     StiffenerSelection2.SelectedValue.Equals(GirderSelect2))
            {
                hideOrShow = Visibility.Hidden;
            }
            else if(!MayHaveSubPanelAroundHole())
            {
                hideOrShow = Visibility.Hidden;
            }
            
            P6Title.Visibility = hideOrShow;
            Stiff2StrX1.Visibility = hideOrShow;
            Stiff2StrY1.Visibility = hideOrShow;
            Stiff2StrY2.Visibility = hideOrShow;
            P6PsiY.Visibility = hideOrShow;
            Stiff2Shear.Visibility = hideOrShow;
            // Pressure2 follows the final hideOrShow with no version check. For prescriptive
            // stresses it is shown when stiffener 1 is not un-stiffened and stiffener 2 is neither
            // no stiffener nor girder.
            if (StressesFrom.SelectedValue.Equals(PrescriptiveStress) &&
                !StiffenerSelection1.SelectedValue.Equals(Un_stiffened1) &&
                !StiffenerSelection2.SelectedValue.Equals(No_stiffener2) &&
                !StiffenerSelection2.SelectedValue.Equals(GirderSelect2))
            {
                hideOrShow = Visibility.Visible;
            }
            
            Pressure2Title.Visibility = hideOrShow;
            Pressure2.Visibility = hideOrShow;
        }

        /// <summary>
        /// The stored version is parsed with invariant culture, and only a decimal point is
        /// allowed, with no sign, whitespace or thousands separator. "1.04" and "1.03" return true.
        /// "1.02", null, empty and unparseable text such as "1,04" return false.
        /// </summary>
        protected bool MayHaveSubPanelAroundHole()
        {
            if (string.IsNullOrEmpty(_storedSettings.FileVersionNumber))
            {
                return false;
            }

            double fileFormatVersion;
            if (double.TryParse(_storedSettings.FileVersionNumber, NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture, out fileFormatVersion) && fileFormatVersion > 1.02)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The first value drives the X2 stack and the second drives the psi X stack. Both default
        /// to Hidden.
        /// </summary>
        private void StressX2HideOrShow(Visibility hideOrShow1 = Visibility.Hidden, Visibility hideOrShow2 = Visibility.Hidden)
        {
            X2Stack.Visibility = hideOrShow1;
            PsiXStack.Visibility = hideOrShow2;
        }

        /// <summary>
        /// The second value drives both the psi Y and tau stacks, so they always share visibility.
        /// </summary>
        private void StressY2AndTauHideOrShow(Visibility hideOrShow1 = Visibility.Hidden, Visibility hideOrShow2 = Visibility.Hidden)
        {
            SigmaY2Stack.Visibility = hideOrShow1;
            PsiYStack.Visibility = hideOrShow2;
            TauStack.Visibility = hideOrShow2;
        }

        /// <summary>
        /// Shows or hides the grillage X and Y stacks and the hull girder correction checkbox stack
        /// together.
        /// </summary>
        private void GrillageStressHideOrShow(Visibility hideOrShow = Visibility.Hidden)
        {
            GrillageXStack.Visibility = hideOrShow;
            GrillageYStack.Visibility = hideOrShow;
            GrillageCorHullStrStack.Visibility = hideOrShow;
        }

        private void SaveAsFileCommand(object sender, RoutedEventArgs e)
        {
            string inpFile = string.Empty; // empty will force us to open dialog
            SaveFile(inpFile);
        }

        /// <summary>
        /// Saves to the current file. If that path is empty or the file no longer exists, SaveFile
        /// falls back to the dialog.
        /// </summary>
        private void SaveFileCommand(object sender, RoutedEventArgs e)
        {
            string inpFile = _currentlyOpenedInputFile;
            SaveFile(inpFile);
        }

        /// <summary>
        /// Save file, inpFile empty string or file path, open save dialog unless valid file path, then no dialog
        /// </summary>
        private void SaveFile(string inpFile)
        {
            bool fileExists = false;
            string initialDirectory = "";
            string fileName = "BucklingPanel1";

            try
            {
                // When the file already exists, no dialog is shown and showDialog stays false, so
                // the save below is gated by fileExists instead.
                bool? showDialog = false;
                if (inpFile != string.Empty && File.Exists(inpFile))
                {
                    fileExists = true;
                }
                else
                {
                    var saveFileDialog1 = new SaveFileDialog();

                    saveFileDialog1.Filter = @"Panel Buckling Files (.pnlb)|*.pnlb|XML Files (.xml)|*.xml|All Files (*.*)|*.*";
                    saveFileDialog1.FilterIndex = 1;

                    // The dialog opens at the current file's folder and name when one is known.
                    // Otherwise it offers "BucklingPanel1" with no initial directory.
                    if (!string.IsNullOrEmpty(_currentlyOpenedInputFile))
                    {
                        initialDirectory = Path.GetDirectoryName(_currentlyOpenedInputFile);
                        fileName = Path.GetFileName(_currentlyOpenedInputFile);
                    }

                    if (!string.IsNullOrEmpty(initialDirectory))
                    {
                        saveFileDialog1.InitialDirectory = initialDirectory;
                    }

                    saveFileDialog1.FileName = fileName;

                    saveFileDialog1.Title = @"Select or write a name for the data file for Single panel tool input.";
                    showDialog = saveFileDialog1.ShowDialog();

                    // The dialog's file name is read even after a cancel. Nothing is written in
                    // that case, because showDialog is then false.
                    inpFile = saveFileDialog1.FileName;
                }

                if (showDialog.GetValueOrDefault() || fileExists)
                {
                    // Upgrading must come before the transfer, so the copied stress boxes and the
                    // new version number are part of what gets written.
                    UpgradeToLatestVersionIfRequired();
                    TransferValuesToSettings();
                    _storedSettings.SaveAppSettings(inpFile);

                    // The current path changes only after SaveAppSettings returns. A failed write
                    // keeps the previous path.
                    _currentlyOpenedInputFile = inpFile;

                    // to ensure that Buckling Panel, shear panel and other controls are all in sync
                    RuleVersion_SelectionChanged(null, null);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and shown in a message box but not rethrown, so the window
                // stays open with its values unchanged.
                Log.ErrorFormat("SaveFile. Exception: {0}: ", exc);
                MessageBox.Show(@"Error saving file: " + inpFile + "\r\n" + exc.Message);
            }
        }

        /// <summary>
        /// Runs only for inputs at version 1.02 or lower, or with no version at all. The single
        /// stiffener stress point and point 1's Y and shear values are copied into the separate
        /// point 5 and point 6 boxes, and Pressure is copied into Pressure2.
        /// </summary>
        private void UpgradeToLatestVersionIfRequired()
        {
            if (!MayHaveSubPanelAroundHole())
            {
                // take old values and store in new boxes
                Stiff1StrX1.Text = StiffStrX1.Text;
                Stiff2StrX1.Text = StiffStrX1.Text;

                Stiff1StrY1.Text = P1StressY1.Text;
                Stiff2StrY1.Text = P1StressY1.Text;

                Stiff1StrY2.Text = P1StressY2.Text;
                Stiff2StrY2.Text = P1StressY2.Text;

                Stiff1Shear.Text = P1ShearTau.Text;
                Stiff2Shear.Text = P1ShearTau.Text;

                Pressure2.Text = Pressure.Text;

                // Once the version is set, MayHaveSubPanelAroundHole returns true. This flips the
                // point 4, 5 and 6 rules, so it must happen before the visibility calls below.
                _storedSettings.FileVersionNumber = "1.04";

                // redo visibility of stuff after hidden values has been copied to new boxes
                StressPoints4HideOrShow();
                StressPoints5HideOrShow();
                StressPoints6HideOrShow();
            }
        }

        /// <summary>
        /// Nothing changes unless the user confirms a file. The settings are then loaded, the
        /// controls are filled, the profile is redrawn and the path is recorded, in that order.
        /// </summary>
        private void ReadFileCommand(object sender, RoutedEventArgs e)
        {
            string inpFile = string.Empty;
            try
            {
                var openFileDialog1 = new OpenFileDialog();

                openFileDialog1.Filter = @"Panel Buckling Files (.pnlb)|*.pnlb|XML Files (.xml)|*.xml|All Files (*.*)|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.Multiselect = false;

                string initialDirectory = null;
                if (!string.IsNullOrEmpty(_currentlyOpenedInputFile))
                {
                    initialDirectory = Path.GetDirectoryName(_currentlyOpenedInputFile);
                }

                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    openFileDialog1.InitialDirectory = initialDirectory;
                }

                openFileDialog1.Title = @"Select a data file for Single panel tool input.";
                bool? showDialog = openFileDialog1.ShowDialog();

                if (showDialog.GetValueOrDefault())
                {
                    inpFile = openFileDialog1.FileName;

                    // If loading throws, the steps after it are skipped and the previous path is
                    // kept. The message then names the chosen file.
                    _storedSettings.LoadAppSettings(inpFile);

                    FillValuesFromSettings();

                    DrawProfile(false); // to ensure that profile window has same column numbers as current settings

                    _currentlyOpenedInputFile = inpFile;

                    // to ensure that Buckling Panel, shear panel and other controls are all in sync
                    RuleVersion_SelectionChanged(null, null);
                    // Point 4 to 6 visibility is reapplied after loading, because the loaded
                    // FileVersionNumber decides MayHaveSubPanelAroundHole.
                    StressPoints4HideOrShow();
                    StressPoints5HideOrShow();
                    StressPoints6HideOrShow();
                }
            }
            catch (Exception exc)
            {
                Log.ErrorFormat("ReadFile, error reading file {0}. Exception: {1}: ", inpFile, exc);
                MessageBox.Show(@"Error reading file: " + inpFile + "\r\n" + exc.Message);
            }
        }
    }
}
