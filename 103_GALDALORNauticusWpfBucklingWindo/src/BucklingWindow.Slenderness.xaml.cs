/*
 * Computes and shows the slenderness checks for the window's two stiffeners, and validates the
 * length, stress, pressure and plain-number text boxes as the user types. Each text-change handler
 * parses its box with _displayCulture, colours it white or light coral, and for some boxes starts
 * further updates: plate slenderness, the plate orientation check, grillage stress, profile redraw
 * and web height. UpdateStiff1Slenderness and UpdateStiff2Slenderness choose a coefficient, call
 * CalcStiffSlenderness with the stiffener's yield, and write the required web, flange and inertia
 * values into the result text blocks. They fall back to the Reset methods' dash placeholders on a
 * girder or unstiffened selection or on any exception. IsObbeBexRule, read at each update, decides
 * whether the inertia rows are filled or blanked.
 */
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using log4net;
using System;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logik for BucklingWindow.xaml.
    /// </summary>
    public partial class BucklingWindow : Window
    {
        private void UpdateStiff1Slenderness()
        {
            // Returns without touching the displayed results while the stiffener, its coefficient
            // combo box or that box's selection is missing, so the old texts stay on screen.
            if (Stiffener1 == null)
                return;
            if (Stiff1SlenderCoeff == null)
                return;
            if (Stiff1SlenderCoeff.SelectedValue == null)
                return;

            try
            {
                // A girder or unstiffened selection has no stiffener slenderness check, so the
                // result fields are set to placeholders instead.
                if (StiffenerSelection1.SelectedValue.Equals(GirderSelect1) ||
                    StiffenerSelection1.SelectedValue.Equals(Un_stiffened1))
                {
                    ResetStiff1Slenderness();
                    return;
                }
                // The coefficient only scales isReq linearly, so choosing Other1Stiff (0.72
                // instead of 1.43) cuts the required inertia for the same stiffener to about half.
                double coeffC = 1.43;
                if (Stiff1SlenderCoeff.SelectedValue.Equals(Other1Stiff))
                    coeffC = 0.72;

                // Parsing can throw on text that is invalid or half typed; the catch below then
                // logs the error and resets the results rather than passing the exception on.
                var stiffYield = Stress.Parse(YieldStiff1.Text, _displayCulture);

                double twReq;
                double tfReq;
                double bfReq;
                double isReq = -1.0;
                double stiffIs;
                string okTxt;
                CalcStiffSlenderness(Stiffener1, coeffC, stiffYield, out twReq, out tfReq, out bfReq, out isReq, out stiffIs, out okTxt);

                Stiff1SlenderTwReq.Text = twReq.ToString("F2", _displayCulture) + " mm";
                Stiff1SlenderTfReq.Text = tfReq.ToString("F2", _displayCulture) + " mm";
                Stiff1SlenderBfReq.Text = bfReq.ToString("F2", _displayCulture) + " mm";
                // Under ObbeBex rules CalcStiffSlenderness sets isReq to zero, so both inertia
                // labels are blanked rather than showing a comparison against zero.
                if (IsObbeBexRule())
                {
                    Stiff1SlenderIsTxt.Text = "";
                    Stiff1SlenderIsReq.Text = "";
                }
                else
                {
                    Stiff1SlenderIsTxt.Text = "Is = " + stiffIs.ToString("F2", _displayCulture) + " cm4 >= ";
                    Stiff1SlenderIsReq.Text = isReq.ToString("F2", _displayCulture) + " cm4";
                }
                Stiff1SlenderOk.Text = okTxt;
            }
            catch (Exception ex)
            {
                // The exception is logged at info level and swallowed, so the user sees only the
                // placeholder dashes.
                Log.InfoFormat("UpdateStiff1Slenderness. Exception: {0}: ", ex);

                ResetStiff1Slenderness();
            }
        }

        /// <summary>
        /// Same steps as UpdateStiff1Slenderness, run against the second stiffener's controls, the
        /// Other2Stiff choice and the YieldStiff2 yield.
        /// </summary>
        private void UpdateStiff2Slenderness()
        {
            if (Stiffener2 == null)
                return;
            if (Stiff2SlenderCoeff == null)
                return;
            if (Stiff2SlenderCoeff.SelectedValue == null)
                return;

            try
            {
                if (StiffenerSelection2.SelectedValue.Equals(GirderSelect2) ||
                    StiffenerSelection2.SelectedValue.Equals(Un_stiffened2))
                {
                    ResetStiff2Slenderness();
                    return;
                }
                double coeffC = 1.43;
                if (Stiff2SlenderCoeff.SelectedValue.Equals(Other2Stiff))
                    coeffC = 0.72;

                var stiffYield = Stress.Parse(YieldStiff2.Text, _displayCulture);

                double twReq;
                double tfReq;
                double bfReq;
                double isReq = -1.0;
                double stiffIs;
                string okTxt;
                CalcStiffSlenderness(Stiffener2, coeffC, stiffYield, out twReq, out tfReq, out bfReq, out isReq, out stiffIs, out okTxt);

                Stiff2SlenderTwReq.Text = twReq.ToString("F2", _displayCulture) + " mm";
                Stiff2SlenderTfReq.Text = tfReq.ToString("F2", _displayCulture) + " mm";
                Stiff2SlenderBfReq.Text = bfReq.ToString("F2", _displayCulture) + " mm";
                if (IsObbeBexRule())
                {
                    Stiff2SlenderIsTxt.Text = "";
                    Stiff2SlenderIsReq.Text = "";
                }
                else
                {
                    Stiff2SlenderIsTxt.Text = "Is = " + stiffIs.ToString("F2", _displayCulture) + " cm4 >= ";
                    Stiff2SlenderIsReq.Text = isReq.ToString("F2", _displayCulture) + " cm4";
                }
                Stiff2SlenderOk.Text = okTxt;
            }
            catch (Exception ex)
            {
                Log.InfoFormat("UpdateStiff2Slenderness. Exception: {0}: ", ex);

                ResetStiff2Slenderness();
            }
        }

        /// <summary>
        /// Placeholder state. The Is label is blank under ObbeBex rules, matching the hidden
        /// inertia line in the result display.
        /// </summary>
        private void ResetStiff1Slenderness()
        {
            Stiff1SlenderTwReq.Text = "-";
            Stiff1SlenderTfReq.Text = "-";
            Stiff1SlenderBfReq.Text = "-";
            if (IsObbeBexRule())
            {
                Stiff1SlenderIsTxt.Text = "";
                Stiff1SlenderIsReq.Text = "";
            }
            else
            {
                Stiff1SlenderIsTxt.Text = " Is >= ";
                Stiff1SlenderIsReq.Text = "-";
            }
            Stiff1SlenderOk.Text = "-";
        }

        /// <summary>
        /// Same placeholder state as ResetStiff1Slenderness, applied to the second stiffener's
        /// result fields.
        /// </summary>
        private void ResetStiff2Slenderness()
        {
            Stiff2SlenderTwReq.Text = "-";
            Stiff2SlenderTfReq.Text = "-";
            Stiff2SlenderBfReq.Text = "-";
            if (IsObbeBexRule())
            {
                Stiff2SlenderIsTxt.Text = "";
                Stiff2SlenderIsReq.Text = "";
            }
            else
            {
                Stiff2SlenderIsTxt.Text = " Is >= ";
                Stiff2SlenderIsReq.Text = "-";
            }
            Stiff2SlenderOk.Text = "-";
        }

        /// <summary>
        /// Builds a new profile filled through CopyFrom, so the attached plate, effective width and
        /// recalculation are applied to that new object rather than to inputStiffener itself. It
        /// returns twReq, tfReq and bfReq in mm, isReq and stiffIs in cm4, and a verdict text. Any
        /// parse failure in the plate boxes throws to the caller.
        /// </summary>
        private void CalcStiffSlenderness(StiffenerProfile inputStiffener, double coeffC, Stress stiffYield, out double twReq, out double tfReq, out double bfReq, out double isReq, out double stiffIs, out string okTxt)
        {
            // Web and flange divisors for profiles other than flat bars and bulbs; the switch
            // replaces them for those two categories.
            double web = 75.0;
            double flange = 12.0;

            var stiff = new StiffenerProfile();
            stiff.CopyFrom(inputStiffener);

            switch (stiff.Category)
            {
                case ProfileCategory.FlatBarsCategory:
                    web = 22.0;
                    // A flange divisor of 9e99 makes tfReq practically zero. The flange thickness
                    // and width tests below are also reached only for L and T profiles.
                    flange = 9e99;
                    break;
                case ProfileCategory.BulbsCategory:
                    web = 45.0;
                    flange = 9e99;
                    break;
            }

            var plateT = Length.Parse(PlateT.Text, _displayCulture);
            var plateW = Length.Parse(PlateW.Text, _displayCulture);
            var plateL = Length.Parse(PlateL.Text, _displayCulture);

            var tw = stiff.Dimension.WebThickness;
            var tf = stiff.Dimension.FlangeThickness;
            var bf = stiff.Dimension.FlangeWidth;
            var plateYield = Stress.Parse(Yield.Text, _displayCulture);

            stiff.PlateBruttoThickness = plateT;
            // Only 80% of the plate width counts as effective width, e.g. 800 mm gives 640 mm. It
            // must be set before RecalculateProperties so that the inertia and area below include
            // the plate.
            stiff.PlateEffectiveWidth = 0.8 * plateW;
            stiff.RecalculateProperties();

            // Converts m4 to cm4 (1 m4 = 1e8 cm4); the next line converts m2 to cm2 the same way,
            // with a factor of 1e4.
            stiffIs = stiff.ResultsFromCalculation.IyyInMeter4 * (1e8);
            double stiffAs = stiff.ResultsFromCalculation.CrossSectionAreaInSquareMeter * (1e4);
            double corrW = stiff.CorrosionAdditionWebInMilliMeter;
            double corrF = stiff.CorrosionAdditionFlangeInMilliMeter;
            double hw = stiff.GrossWebHeightInMillimeter;
            double bfOut = stiff.GrossFlangeOutstandInMillimeter;
            double lenL = plateL / Length.Meter;
            // Residual thicknesses are gross thickness minus the corrosion addition, both in mm,
            // e.g. a 10 mm web with 1.5 mm addition gives 8.5 mm to compare against twReq.
            double stiffTwResidual = tw / Length.Millimeter - corrW;
            double stiffTfResidual = tf / Length.Millimeter - corrF;
            double stiffBf = bf / Length.Millimeter;
            double plateYieldMpa = plateYield / Stress.Megapascal;
            double stiffYieldMPa = stiffYield / Stress.Megapascal;
            // Example: hw = 300 mm, web divisor 75, yield 355 MPa gives sqrt(355/235) ≈ 1.229 and
            // twReq ≈ 4 × 1.229 ≈ 4.92 mm. tfReq scales the flange outstand the same way.
            twReq = hw / web * Math.Sqrt(stiffYieldMPa / 235.0);
            tfReq = bfOut / flange * Math.Sqrt(stiffYieldMPa / 235.0);
            // Example: hw = 300 mm gives bfReq = 75 mm, unless one of the conditions below clears
            // it to zero.
            bfReq = 0.25 * hw;
            var rule = RuleVersion.SelectedItem as RuleEditionComboBoxValue;
            // With no rule selected, rule is null, so obbebex and rule2019 are both false and the
            // flange-width waiver cannot apply. RuleEdition is compared as a plain number against
            // 201907.
            bool obbebex = rule?.RuleCategory == RuleCategories.GALRETO;
            bool rule2019 = (rule == null ? false : rule.RuleEdition >= 201907);

            // This is the web thickness at which the stricter divisor of 45 is met. Under the
            // ObbeBex rules from edition 201907 on, a web at least this thick waives the flange
            // width requirement.
            var twg0 = hw / 45.0 * Math.Sqrt(stiffYieldMPa / 235.0);
            // Example for the waiver threshold: hw = 300 mm at 355 MPa gives twg0 ≈ 6.67 × 1.229 ≈
            // 8.19 mm. The waiver needs IsObbeBexRule, the GALRETO category, edition 201907 or
            // later, and a net web thickness of at least twg0.
            if (stiff.Category == ProfileCategory.BulbsCategory || stiff.Category == ProfileCategory.FlatBarsCategory)
            {   bfReq = 0.0;
            }
            else if (IsObbeBexRule() && stiff.NetWebThicknessInMilliMeter >= twg0 && obbebex && rule2019)
            {   bfReq = 0.0;
            }

            // lenL is in m and stiffAs in cm2, so isReq comes out in the cm4 units of stiffIs.
            // Example: 1.43 × 2.4² × 40 cm2 × 235/235 ≈ 329.47 cm4.
            isReq = coeffC * lenL * lenL * stiffAs * plateYieldMpa / 235.0;
            if (IsObbeBexRule())
            {
                // Under ObbeBex rules there is no inertia requirement, so stiffIs always passes.
                // The display hides the Is rows to match.
                isReq = 0;
            }
            // Web thickness and inertia are checked for every category. The flange thickness and
            // width tests run only for L and T profiles and only when the first test passed, so
            // all other categories are judged on web and inertia alone.
            okTxt = "OK";
            if (stiffTwResidual < twReq || stiffIs < isReq)
            {
                okTxt = "Not Ok!";
            }
            else if (stiff.Category == ProfileCategory.LprofilesCategory || stiff.Category == ProfileCategory.TprofilesCategory)
            {
                if (stiffTfResidual < tfReq || stiffBf < bfReq)
                    okTxt = "Not Ok!";
            }
        }


        /// <summary>
        /// Returns while IsUpdatingStiffenerSelectionFromTable is set. Otherwise it refreshes the
        /// web height first, then runs the normal length validation and its updates.
        /// </summary>
        private void StiffenerWebHInputChanged(object sender, RoutedEventArgs e)
        {
            if (IsUpdatingStiffenerSelectionFromTable) return;
            UpdateWebHeight();
            LengthInputChanged(sender, e);
        }

        /// <summary>
        /// After validating and redrawing the boundary figure, it sets the hole-detail panel's
        /// visibility from the PlateDa and PlateDb texts. The null-conditional passes null when
        /// either box is missing.
        /// </summary>
        private void HoleDimInputChanged(object sender, RoutedEventArgs e)
        {
            LengthInputChanged(sender, e);
            UpdatePlateBoundaryFigure(sender, e);
            // Uppdatera synlighet för hålinställningar i vyn
            if (HoleDetailStack != null)
            {
                HoleDetailStack.Visibility = _viewModel.GetVisibilityForHoleDetails(PlateDa?.Text, PlateDb?.Text);
            }
        }

        /// <summary>
        /// Compares the raw Amount values of length and width, both parsed with the same Length
        /// type. Empty text leaves the previous highlighting as it was. A parse exception goes up
        /// to the caller; LengthInputChanged calls this inside its try.
        /// </summary>
        private void CheckPlateOrientation()
        {
            //Check that the plate is not wider than it's long
            if (!string.IsNullOrEmpty(PlateL.Text) && PlateW != null && !string.IsNullOrEmpty(PlateW.Text))
            {
                double plateL = Length.Parse(PlateL.Text, _displayCulture).Amount;
                double plateW = Length.Parse(PlateW.Text, _displayCulture).Amount;

                // Equal length and width pass; only a width strictly larger than the length is
                // flagged.
                if (plateL < plateW)
                {
                    ErrorMessage.Text = "Error: The rules are not valid for plates that are wider than their length! \r\n";
                    PlateL.Background = new SolidColorBrush(Colors.LightSalmon);
                    PlateW.Background = new SolidColorBrush(Colors.LightSalmon);
                    PlateL.ToolTip = "Plate length can not be less than plate width.";
                    PlateW.ToolTip = "Plate width can not be larger than plate length.";
                }
                else
                {
                    if (ErrorMessage != null)
                        ErrorMessage.Text = "";

                    PlateL.Background = new SolidColorBrush(Colors.White);
                    PlateW.Background = new SolidColorBrush(Colors.White);
                    PlateL.ToolTip = "";
                    PlateW.ToolTip = "";
                }
            }
        }

        /// <summary>
        /// Shared handler for length boxes. A good parse of PlateT or PlateW updates plate
        /// slenderness, and a good parse of PlateL or PlateW checks orientation. The redraw and web
        /// height need valid input, while the stiffener slenderness update always runs.
        /// </summary>
        private void LengthInputChanged(object sender, RoutedEventArgs e)
        {
            if (IsUpdatingStiffenerSelectionFromTable) return;
            var inputIsOk = false;
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            var s = textBox.Text;
            try
            {
                var l = Length.Parse(s, _displayCulture);
                if (!double.IsNaN(l.Amount))
                {
                    inputIsOk = true;
                }

                // These updates run only when Length.Parse did not throw, even if the parsed
                // amount is NaN.
                if (textBox.Equals(PlateT) || textBox.Equals(PlateW))
                {
                    UpdatePlateSlenderness(sender, e);
                }
                if (textBox.Equals(PlateL) || textBox.Equals(PlateW))
                {
                    CheckPlateOrientation();
                }
            }
            catch (Exception)
            {
                inputIsOk = false;
                // If the edit that broke parsing inserted exactly "." or ",", the box stays white
                // so that typing a decimal separator is not flagged. Only the first entry in
                // Changes is examined.
                var eventArgs = e as TextChangedEventArgs;
                if (eventArgs != null)
                {
                    var x = eventArgs.Changes.First().Offset;
                    var y = eventArgs.Changes.First().AddedLength;
                    var z = s.Substring(x, y);
                    if (z == "." || z == ",")
                    {
                        inputIsOk = true;
                    }
                }
            }
            textBox.Background = inputIsOk ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.LightCoral);
            if (inputIsOk)
            {
                DrawProfile(true);
                UpdateWebHeight();
            }
            // Runs even for rejected input; the stiffener update methods catch their own parse
            // failures and show placeholders.
            UpdateStiffSlenderness(sender, e);
        }

        /// <summary>
        /// Same validation as LengthInputChanged, except that an empty box counts as valid. It does
        /// not update plate slenderness, orientation or stiffener slenderness.
        /// </summary>
        private void LengthInputChangedAllowEmpty(object sender, RoutedEventArgs e)
        {
            if (IsUpdatingStiffenerSelectionFromTable) return;
            var inputIsOk = false;
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            var s = textBox.Text;
            try
            {
                if (string.IsNullOrEmpty(s))
                {
                    inputIsOk = true;
                }
                else
                {
                    var l = Length.Parse(s, _displayCulture);
                    if (!double.IsNaN(l.Amount))
                    {
                        inputIsOk = true;
                    }
                }
            }
            catch (Exception)
            {
                inputIsOk = false;
                var eventArgs = e as TextChangedEventArgs;
                if (eventArgs != null)
                {
                    var x = eventArgs.Changes.First().Offset;
                    var y = eventArgs.Changes.First().AddedLength;
                    var z = s.Substring(x, y);
                    if (z == "." || z == ",")
                    {
                        inputIsOk = true;
                    }
                }
            }
            textBox.Background = inputIsOk ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.LightCoral);
            if (inputIsOk)
            {
                DrawProfile(true);
                UpdateWebHeight();
            }
        }

        /// <summary>
        /// Validates a stress box and recalculates grillage stress after a successful parse. It
        /// then sends the change to the matching update: Yield to plate slenderness, and
        /// YieldStiff1 or YieldStiff2 to their stiffener. It does not redraw the profile.
        /// </summary>
        private void StressInputChanged(object sender, RoutedEventArgs e)
        {
            var inputIsOk = false;
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            var s = textBox.Text;
            try
            {
                var l = Stress.Parse(s, _displayCulture);
                if (!double.IsNaN(l.Amount))
                {
                    inputIsOk = true;
                }
                // Runs for every stress box once parsing succeeds, before the box-specific update.
                CalculateGrillageStress();
                if (textBox.Equals(Yield))
                {
                    UpdatePlateSlenderness(sender, e);
                }
                else if (textBox.Equals(YieldStiff1))
                {
                    UpdateStiff1Slenderness();
                }
                else if (textBox.Equals(YieldStiff2))
                {
                    UpdateStiff2Slenderness();
                }
            }
            catch (Exception)
            {
                inputIsOk = false;
                var eventArgs = e as TextChangedEventArgs;
                if (eventArgs != null)
                {
                    var x = eventArgs.Changes.First().Offset;
                    var y = eventArgs.Changes.First().AddedLength;
                    var z = s.Substring(x, y);
                    if (z == "." || z == ",")
                    {
                        inputIsOk = true;
                    }
                }
            }
            textBox.Background = inputIsOk ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.LightCoral);
        }

        /// <summary>
        /// Only validates and colours the box; a pressure change starts no further calculation.
        /// </summary>
        private void PressureInputChanged(object sender, RoutedEventArgs e)
        {
            var inputIsOk = false;
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            var s = textBox.Text;
            try
            {
                var l = GALDALOR.Brix.Units.Pressure.Parse(s, _displayCulture);
                if (!double.IsNaN(l.Amount))
                {
                    inputIsOk = true;
                }
            }
            catch (Exception)
            {
                inputIsOk = false;
                var eventArgs = e as TextChangedEventArgs;
                if (eventArgs != null)
                {
                    var x = eventArgs.Changes.First().Offset;
                    var y = eventArgs.Changes.First().AddedLength;
                    var z = s.Substring(x, y);
                    if (z == "." || z == ",")
                    {
                        inputIsOk = true;
                    }
                }
            }
            textBox.Background = inputIsOk ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.LightCoral);
        }

        /// <summary>
        /// Parses a plain number with the display culture. Only the Contraction box triggers a
        /// grillage stress recalculation; any valid number redraws the profile and refreshes the
        /// web height.
        /// </summary>
        private void NumberInputChanged(object sender, RoutedEventArgs e)
        {
            var inputIsOk = false;
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            var s = textBox.Text;
            try
            {
                var l = double.Parse(s, _displayCulture);
                if (!double.IsNaN(l))
                {
                    inputIsOk = true;
                }
                if (textBox.Equals(Contraction))
                {
                    CalculateGrillageStress();
                }
            }
            catch (Exception)
            {
                inputIsOk = false;
                var eventArgs = e as TextChangedEventArgs;
                if (eventArgs != null)
                {
                    var x = eventArgs.Changes.First().Offset;
                    var y = eventArgs.Changes.First().AddedLength;
                    var z = s.Substring(x, y);
                    if (z == "." || z == ",")
                    {
                        inputIsOk = true;
                    }
                }
            }
            textBox.Background = inputIsOk ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.LightCoral);
            if (inputIsOk)
            {
                DrawProfile(true);
                UpdateWebHeight();
            }
        }


        /// <summary>
        /// Checking and unchecking the corrosion option both run the same redraw and web-height
        /// refresh.
        /// </summary>
        private void AddCorrosionChecked(object sender, RoutedEventArgs e)
        {
            DrawProfile(true);
            UpdateWebHeight();
        }

        private void AddCorrosionUnchecked(object sender, RoutedEventArgs e)
        {
            DrawProfile(true);
            UpdateWebHeight();
        }


        /// <summary>
        /// Rotating the plate only redraws the profile; no slenderness values are recalculated.
        /// </summary>
        private void RotatePlateChecked(object sender, RoutedEventArgs e)
        {
            DrawProfile(true);
        }

        private void RotatePlateUnchecked(object sender, RoutedEventArgs e)
        {
            DrawProfile(true);
        }

        /// <summary>
        /// The status text is set before the calculation starts. The date and build stamp is
        /// written only after RunCalculation returns, using the invariant "dd MMMM yyyy" format so
        /// month names do not depend on the display culture.
        /// </summary>
        private void RunCalcClick(object sender, RoutedEventArgs e)
        {
            ErrorMessages.Text = "Running calculation";
            RunCalculation();
            string dateVersion = DateTime.Today.ToString("dd MMMM yyyy", CultureInfo.InvariantCulture);
            ProgrVersion.Text = "Calculated Date: " + dateVersion + ",   Program version Build: " + GetProgramVersion();
        }

    }
}
