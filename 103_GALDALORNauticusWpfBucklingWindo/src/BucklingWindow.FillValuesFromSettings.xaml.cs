/*
 * Restores a saved buckling calculation into the window's controls, lets the user pick stiffener
 * profiles from a table, and prints the form. FillValuesFromSettings reads the fields of
 * _storedSettings and sends lengths, stresses and plain numbers through converters. These
 * converters parse with _storageCulture, format with _displayCulture, and fall back to defaults
 * when a value is empty or cannot be parsed. The two stiffener drop-down handlers share
 * SelectStiffenerFromTable, copy the chosen profile's dimensions into the text boxes while
 * IsUpdatingStiffenerSelectionFromTable is set, and then redraw and recompute slenderness.
 * Printing hides the command areas, renders the main panel to a bitmap scaled to the page, and
 * restores the areas in a finally block.
 */
using GALDALOR.Nauticus.Hull.ProfileWindows;
using System;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using log4net;
using log4net.Config;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logic for BucklingWindow.xaml
    /// </summary>
    public partial class BucklingWindow : Window
    {
        #region General functions

        private void FillValuesFromSettings()
        {
            Description.Text = CheckStoredText(_storedSettings.Description);
            var editionFromSettings = CheckStoredText(_storedSettings.RuleVersion);
            // RuleVersion is filled early because the slenderness-coefficient branch and the
            // old-input upgrade further down both read RuleVersion.SelectedItem, so moving this
            // line below them would change which boxes get filled.
            RuleVersion.SelectedItem = _viewModel.GetRuleEditionFromFileEntry(editionFromSettings);
            // CheckStoredText turns a null criteria text into an empty string, so Contains is
            // never called on null. Any text containing AC-III selects AC_III, and empty or other
            // text selects OtherOrNa.
            if ((CheckStoredText(_storedSettings.DesignCondAcceptCriteria).Contains("AC-III")))
                LoadType.SelectedItem = AC_III;
            else
                LoadType.SelectedItem = OtherOrNa;
            PanelName.Text = CheckStoredText(_storedSettings.RunPanelName);
            LoadCaseName.Text = CheckStoredText(_storedSettings.LoadCaseName);

            TotH1.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Profile1Height);
            WebT1.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Profile1Thick);
            FlangeB1.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Flange1Breadth);
            FlangeT1.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Flange1Thick);
            // Missing type text for stiffener 1 ends up as "0" after the check below, which
            // matches what stiffener 2 gets through its CheckStoredText default.
            _stiff1TypeText = CheckStoredText(_storedSettings.Profile1TypeText, "");
            if (string.IsNullOrEmpty(_stiff1TypeText))
                _stiff1TypeText = "0";
            StiffenerSelection1.Text = ConvertStiffenerTypeText(_storedSettings.Profile1Selection, _stiff1TypeText);
            
            TotH2.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Profile2Height);
            WebT2.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Profile2Thick);
            FlangeB2.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Flange2Breadth);
            FlangeT2.Text = ConvertSavedLengthToTextBoxText(_storedSettings.Flange2Thick);

            // For stiffener 2 a type text of "0", whether stored or defaulted from empty, shows
            // "Equal to other side" instead of a converted profile type.
            _stiff2TypeText = CheckStoredText(_storedSettings.Profile2TypeText, "0");
            if (_stiff2TypeText == "0")
                StiffenerSelection2.Text = "Equal to other side";
            else
                StiffenerSelection2.Text = ConvertStiffenerTypeText(_storedSettings.Profile2Selection, _stiff2TypeText);

            // The title is updated only after both type texts are final, because it is built from
            // the pair.
            UpdateStiffTypeTitle(_stiff1TypeText, _stiff2TypeText);

            PlateL.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlateLength);
            PlateW.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlateWidth);
            PlateT.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlateThick);
            PlateDa.Text = ConvertSavedLengthToTextBoxText(_storedSettings.HoleLength);
            PlateDb.Text = ConvertSavedLengthToTextBoxText(_storedSettings.HoleWidth);
            HoleEccentricityX.Text = ConvertSavedLengthToTextBoxText(_storedSettings.HoleEcceX);
            HoleEccentricityY.Text = ConvertSavedLengthToTextBoxText(_storedSettings.HoleEcceY);
            HoleRadius.Text = ConvertSavedLengthToTextBoxText(_storedSettings.HoleRadius);
            StiffLTor.Text = ConvertSavedLengthToTextBoxText(_storedSettings.TorsLength);

            // Stored codes "-1" and "0" both map to OtherThanPsm, and "1" to "4" select the four
            // opening options. Any other string, including null, falls to default and is written
            // as free text into the combo box.
            switch (_storedSettings.PsmOpeningOption)
            {
                case "-1":
                case "0":
                    {
                        PsmOpeningOptions.SelectedItem = OtherThanPsm;
                    }
                    break;
                case "1":
                    {
                        PsmOpeningOptions.SelectedItem = OpeningModelledNoEdgeReinf;
                    }
                    break;
                case "2":
                    {
                        PsmOpeningOptions.SelectedItem = OpeningModelledWithEdgeReinf;
                    }
                    break;
                case "3":
                    {
                        PsmOpeningOptions.SelectedItem = OpeningNotModelledNoEdgeReinf;
                    }
                    break;
                case "4":
                    {
                        PsmOpeningOptions.SelectedItem = OpeningNotModelledWithEdgeReinf;
                    }
                    break;
                default:
                    {
                        PsmOpeningOptions.Text = _storedSettings.PsmOpeningOption;
                    }
                    break;
            }

            ShearL.Text = ConvertSavedLengthToTextBoxText(_storedSettings.ShearPanelLength);
            ShearW.Text = ConvertSavedLengthToTextBoxText(_storedSettings.ShearPanelWidth);

            // Missing previous and next profile types default to texts that tie them to stiffener
            // 1 and stiffener 2 respectively.
            var stiffTypePrev = _storedSettings.ProfileTypePrev;
            if (string.IsNullOrEmpty(stiffTypePrev))
                stiffTypePrev = "Equal stiff. 1";
            StiffenerSelection3.Text = stiffTypePrev;
            var stiffTypeNext = _storedSettings.ProfileTypeNext;
            if(string.IsNullOrEmpty(stiffTypeNext))
                stiffTypeNext = "Equal stiff. 2";
            StiffenerSelection4.Text = stiffTypeNext;
            PlateW3.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlatepWidthPrev);
            PlateW4.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlatepWidthNext);
            PlateT3.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlateThicknPrev);
            PlateT4.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlateThicknNext);
            WebT3.Text = ConvertSavedLengthToTextBoxText(_storedSettings.StiffWebThkPrev);
            WebT4.Text = ConvertSavedLengthToTextBoxText(_storedSettings.StiffWebThkNext);
            
            // Each stress is first parsed and reformatted by ConvertSavedStressToTextBoxText,
            // which turns a missing or unparsable value into zero formatted for display. The
            // resulting string is then passed through ConvertMegapascalToMPa.
            P1StressX1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressX1));
            P1StressX2.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressX2));
            P1StressY1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressY1));
            P1StressY2.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressY2));
            P1ShearTau.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.ShearTau));
            P2StressX1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressX1Pnt2));
            P2StressY1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressY1Pnt2));
            P2ShearTau.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.ShearTauPnt2));
            P2PlateThickn.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlateThickP2);
            P3StressX1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressX1Pnt3));
            P3StressY1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressY1Pnt3));
            P3ShearTau.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.ShearTauPnt3));
            P3PlateThickn.Text = ConvertSavedLengthToTextBoxText(_storedSettings.PlateThickP3);

            StiffStrX1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiffAvgX));

            Stiff1StrX1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff1AvgX));
            Stiff2StrX1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff2AvgX));
            Stiff1StrY1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff1SigY1));
            Stiff2StrY1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff2SigY1));
            Stiff1StrY2.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff1SigY2));
            Stiff2StrY2.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff2SigY2));
            Stiff1Shear.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff1Shear));
            Stiff2Shear.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff2Shear));

            // The two pressures use the same stress parser but are then passed to
            // ConvertStressToKiloPa with the display culture, instead of the MPa step.
            Pressure.Text = ConvertStressToKiloPa(ConvertSavedStressToTextBoxText(_storedSettings.LateralPressure), _displayCulture);
            Pressure2.Text = ConvertStressToKiloPa(ConvertSavedStressToTextBoxText(_storedSettings.StressStiff2Press), _displayCulture);

            // The allowable usage factor is shown with two decimals through the F2 format; for
            // example, stored "1" displays as 1.00, with the decimal separator of the display
            // culture.
            AllowUF.Text = ConvertSavedNumberToTextBoxText(_storedSettings.AllowableUsagePlate, "F2");
            // When the stored check value is null, the checkbox keeps whatever state it already
            // had.
            var corStrCheckValue = _storedSettings.PoissonCorHullStressCheck;
            if (corStrCheckValue != null)
            {
                CorHullStrCheck.IsChecked = corStrCheckValue;
            }

            EModule.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.EModule));
            Contraction.Text = ConvertSavedNumberToTextBoxText(_storedSettings.Contraction);

            Yield.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.YieldPlate));
            YieldStiff1.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.YieldStiff1));
            YieldStiff2.Text = ConvertMegapascalToMPa(ConvertSavedStressToTextBoxText(_storedSettings.YieldStiff2));

            SafetyF.Text = ConvertSavedNumberToTextBoxText(_storedSettings.SafetyFactorPlate, "F2");
            StiffSafetyFact.Text = ConvertSavedNumberToTextBoxText(_storedSettings.SafetyFactorStiff, "F2");

            // Missing boundary texts for any of the four plate edges default to the simply
            // supported edge text.
            ShortSide1.Text = CheckStoredText(_storedSettings.BoundaryLft, PlateEdgeSimplySupportedText);
            ShortSide2.Text = CheckStoredText(_storedSettings.BoundaryRgt, PlateEdgeSimplySupportedText);
            LongSide1.Text = CheckStoredText(_storedSettings.BoundaryBot, PlateEdgeSimplySupportedText);
            LongSide2.Text = CheckStoredText(_storedSettings.BoundaryTop, PlateEdgeSimplySupportedText);
            // End support starts as fixed-fixed. A simply supported second end gives simply-simply
            // whatever the first end holds. Otherwise a simply supported first end alone gives
            // simply-fixed, so first end simply and second end fixed displays simply-fixed.
            Stiff1End.Text = StiffenerSupportFixedFixedDisplayText;
            if (_storedSettings.Stiff1EndSupp2 == StiffenerSupportSimplyEndText)
                Stiff1End.Text = StiffenerSupportSimplySimplyDisplayText;
            else if (_storedSettings.Stiff1EndSupp1 == StiffenerSupportSimplyEndText)
                Stiff1End.Text = StiffenerSupportSimplyFixedDisplayText;
            Stiff2End.Text = StiffenerSupportFixedFixedDisplayText;
            if (_storedSettings.Stiff2EndSupp2 == StiffenerSupportSimplyEndText)
                Stiff2End.Text = StiffenerSupportSimplySimplyDisplayText;
            else if (_storedSettings.Stiff2EndSupp1 == StiffenerSupportSimplyEndText)
                Stiff2End.Text = StiffenerSupportSimplyFixedDisplayText;

            // Null or unmatched source text selects FEAStress. Prescriptive is tested before
            // Grillage, so text containing both words selects PrescriptiveStress.
            if (_storedSettings.StressesFrom == null)
                StressesFrom.SelectedItem = FEAStress;
            else if (_storedSettings.StressesFrom.Contains("Prescriptive"))
                StressesFrom.SelectedItem = PrescriptiveStress;
            else if (_storedSettings.StressesFrom.Contains("Grillage"))
                StressesFrom.SelectedItem = GrillageStress;
            else
                StressesFrom.SelectedItem = FEAStress;
            SpecialCases.Text = CheckStoredText(_storedSettings.SpecialCases,"General.");
            AssessmentM.Text = CheckStoredText(_storedSettings.AssessmentMethod,"Method A.");
            // Tripping brackets default to none, and only the exact strings "1" and "2" change the
            // selection.
            TrippingBrackets.SelectedItem = NoBrackets;
            if (_storedSettings.TrippingBrackets == "1")
                TrippingBrackets.SelectedItem = OneBrackets;
            if (_storedSettings.TrippingBrackets == "2")
                TrippingBrackets.SelectedItem = TwoBrackets;
            CorrPla.Text = ConvertSavedLengthToTextBoxText(_storedSettings.CorrosionPlate);
            CorrStiff1.Text = ConvertSavedLengthToTextBoxText(_storedSettings.CorrosionStiff1);
            CorrStiff2.Text = ConvertSavedLengthToTextBoxText(_storedSettings.CorrosionStiff2);
            StiffSlope.Text = ConvertSavedNumberToTextBoxText(_storedSettings.AngleStiffToPlate);
            WebToFlAng.Text = ConvertSavedNumberToTextBoxText(_storedSettings.AngleFlangeToWeb);
            StiffSlope2.Text = ConvertSavedNumberToTextBoxText(_storedSettings.AngleStiffToPlate2);
            WebToFlAng2.Text = ConvertSavedNumberToTextBoxText(_storedSettings.AngleFlangeToWeb2);
            // Stored flags are text compared with TRUE after an invariant upper-casing. For
            // example, "True" or "true" checks the box, any other non-null text unchecks it, and
            // null leaves the box untouched.
            if (_storedSettings.UseCorrosion != null)
            {
                AddCorrosion.IsChecked = _storedSettings.UseCorrosion.ToUpper(CultureInfo.InvariantCulture) == "TRUE";
            }
            if (_storedSettings.UseStiffenerAngles != null)
            {
                RotatePlateandStiff.IsChecked = _storedSettings.UseStiffenerAngles.ToUpper(CultureInfo.InvariantCulture) == "TRUE";
            }
            if (_storedSettings.UseCurvedPlateCalc != null)
            {
                CurvedPlateCheck.IsChecked = _storedSettings.UseCurvedPlateCalc.ToUpper(CultureInfo.InvariantCulture) == "TRUE";
            }
            LongEdgeRadius.Text = ConvertSavedLengthToTextBoxText(_storedSettings.LongEdgeRadius);
            ShortEdgeRadius.Text = ConvertSavedLengthToTextBoxText(_storedSettings.ShortEdgeRadius);
            if (_storedSettings.IsBilgePlate != null)
            {
                IsBilgePlate.IsChecked = _storedSettings.IsBilgePlate.ToUpper(CultureInfo.InvariantCulture) == "TRUE";
            }
            // The stored slenderness option goes into PlateSlenderCoeff only for the CSR_H
            // category. Every other selection, including a null or non-edition item, puts it into
            // Rv5PlateSlenderCoeff.
            if (RuleVersion.SelectedItem is RuleEditionComboBoxValue ruleEditionComboBoxValue && ruleEditionComboBoxValue.RuleCategory == RuleCategories.CSR_H)
                PlateSlenderCoeff.Text = CheckStoredText(_storedSettings.PlateSlenderOpt);
            else
            {
                Rv5PlateSlenderCoeff.Text = CheckStoredText(_storedSettings.PlateSlenderOpt);
            }

            // Input with no FileVersionNumber, under an edition at or above the checked value, is
            // upgraded. The version string is stamped on the settings object so the condition no
            // longer matches it. The stiffener stresses and the second pressure are then
            // overwritten with the plate point 1 values and the first pressure that were just
            // loaded.
            if (RuleVersion.SelectedItem is RuleEditionComboBoxValue ruleEditionCheck && ruleEditionCheck.RuleEdition >= 202301 && _storedSettings.FileVersionNumber == null)  // Upgrade old input: change to new standard
            {
                _storedSettings.FileVersionNumber = "1.04";
                Stiff1StrY1.Text = P1StressY1.Text;
                Stiff2StrY1.Text = P1StressY1.Text;
                Stiff1StrY2.Text = P1StressY2.Text;
                Stiff2StrY2.Text = P1StressY2.Text;
                Stiff1Shear.Text = P1ShearTau.Text;
                Stiff2Shear.Text = P1ShearTau.Text;
                Pressure2.Text = Pressure.Text;
            }
            // The stiffener slenderness coefficients are loaded and reset here, before the result
            // fields; the matching update calls run last, after the remaining fields are filled.
            Stiff1SlenderCoeff.Text = CheckStoredText(_storedSettings.Stiff1SlenderOpt);
            Stiff2SlenderCoeff.Text = CheckStoredText(_storedSettings.Stiff2SlenderOpt);
            ResetStiff1Slenderness();
            ResetStiff2Slenderness();

            // Result fields are copied as stored text, without any parsing or unit conversion, so
            // they show exactly what the last calculation saved.
            PlateUF.Text = _storedSettings.UsageFactorPoint1;
            PlateUF2.Text = _storedSettings.UsageFactorPoint2;
            PlateUF3.Text = _storedSettings.UsageFactorPoint3;
            PlateUF4.Text = _storedSettings.UsageFactorPoint4;

            ReqPlate1Thick.Text = _storedSettings.RequiredThicknPt1;
            ReqPlate2Thick.Text = _storedSettings.RequiredThicknPt2;
            ReqPlate3Thick.Text = _storedSettings.RequiredThicknPt3;
            ReqPlate4Thick.Text = _storedSettings.RequiredThicknPt4;

            StiffUsageF1.Text = _storedSettings.Stiff1UsageFact;
            BucMode1.Text = _storedSettings.Stiff1BucklingMode;
            EffectiveW1.Text = _storedSettings.Stiff1EffPlateWidth;
            ReqStiff1PlateThick.Text = _storedSettings.Stiff1MinReqPlateThick;
            ReqStiffWebH1.Text = _storedSettings.Stiff1MinReqHWeb;
            ReqStiffWebT1.Text = _storedSettings.Stiff1MinReqTWeb;
            ReqFlangeT1.Text = _storedSettings.Stiff1MinReqFlangeT;
            ReqFlangeB1.Text = _storedSettings.Stiff1MinReqFlangeB;
            ReqStiffSecMod1.Text = _storedSettings.Stiff1MinRequiredZ;

            StiffUsageF2.Text = _storedSettings.Stiff2UsageFact;
            BucMode2.Text = _storedSettings.Stiff2BucklingMode;
            EffectiveW2.Text = _storedSettings.Stiff2EffPlateWidth;
            ReqStiff2PlateThick.Text = _storedSettings.Stiff2MinReqPlateThick;
            ReqStiffWebH2.Text = _storedSettings.Stiff2MinReqHWeb;
            ReqStiffWebT2.Text = _storedSettings.Stiff2MinReqTWeb;
            ReqFlangeT2.Text = _storedSettings.Stiff2MinReqFlangeT;
            ReqFlangeB2.Text = _storedSettings.Stiff2MinReqFlangeB;
            ReqStiffSecMod2.Text = _storedSettings.Stiff2MinRequiredZ;
            ProgrVersion.Text = _storedSettings.CalcDateAndBuildVersion;

            UpdateStiff1Slenderness();
            UpdateStiff2Slenderness();
        }

        /// <summary>
        /// Parses a stored length with _storageCulture and reformats it with _displayCulture. Empty
        /// input uses defaultValue, "0 mm" unless given, and any exception yields a zero Length
        /// formatted for display instead of propagating.
        /// </summary>
        private string ConvertSavedLengthToTextBoxText(string length, string defaultValue = "0 mm")
        {
            if (string.IsNullOrEmpty(length))
                length = defaultValue;
            try
            {
                return Length.Parse(length, _storageCulture).ToString(_displayCulture);
            }
            catch (Exception)
            {
                return new Length(0d).ToString(_displayCulture);
            }
        }

        /// <summary>
        /// Same pattern for stresses: an empty value becomes "0 MPa", and a parse failure returns a
        /// zero Stress in display format.
        /// </summary>
        private string ConvertSavedStressToTextBoxText(string stress, string defaultValue = "0 MPa")
        {
            if (string.IsNullOrEmpty(stress))
                stress = defaultValue;
            try
            {
                return Stress.Parse(stress, _storageCulture).ToString(_displayCulture);
            }
            catch (Exception)
            {
                return new Stress(0d).ToString(_displayCulture);
            }
        }

        /// <summary>
        /// Parses a plain double in the storage culture and formats it with format when one is
        /// given; for example, "0.5" with F2 gives 0.50. On failure it returns zero without
        /// applying format, so a bad value shows as 0 rather than 0.00.
        /// </summary>
        private string ConvertSavedNumberToTextBoxText(string number, string format = null, string defaultValue = "0")
        {
            if (string.IsNullOrEmpty(number))
                number = defaultValue;
            try
            {
                var val = double.Parse(number, _storageCulture);
                if (string.IsNullOrEmpty(format))
                    return val.ToString(_displayCulture);
                return val.ToString(format, _displayCulture);
            }
            catch (Exception)
            {
                return 0.0.ToString(_displayCulture);
            }
        }

        /// <summary>
        /// Substitutes defaultValue for null or empty text; with the default argument a null input
        /// comes back as an empty string.
        /// </summary>
        private string CheckStoredText(string text, string defaultValue = "")
        {
            if (string.IsNullOrEmpty(text))
                text = defaultValue;
            return text;
        }

        /// <summary>
        /// Opens the profile dialog modally with the current stiffener preselected and writes the
        /// results back through the ref parameters. If the dialog returns no stiffener, stiffener
        /// becomes null while stiffTypeText and stiffDim keep their incoming values, so callers
        /// detect no pick by stiffDim staying null.
        /// </summary>
        private void SelectStiffenerFromTable(ref StiffenerProfile stiffener, ref string stiffTypeText, ref IDimensionInterface stiffDim)
        {
            var selectionDialog = new ProfileSelectionForm
            {
                SelectedStiffener = stiffener
            };
            selectionDialog.ShowDialog();
            stiffener = selectionDialog.SelectedStiffener;
            if (stiffener != null)
            {
                // When a corroded equivalent profile exists, its dimension and type take priority
                // over the gross profile's.
                var stiffenerCorroded = stiffener.ResultsForDisplay.EquivSimplifiedCorrodedProfile;
                if (stiffenerCorroded != null)
                {
                    stiffDim = stiffenerCorroded.Dimension;
                    stiffTypeText = stiffenerCorroded.ProfileType.ToString();
                }
                else
                {
                    stiffDim = stiffener.Dimension;
                    stiffTypeText = stiffener.ProfileType.ToString();
                }
            }
        }

        private void StiffenerSelection1OnDropDownClosed(object sender, EventArgs e)
        {
            // Acts only when the drop-down closes on the select-from-table entry. After a
            // cancelled dialog stiffDim stays null and no text box changes, though Stiffener1
            // still takes the dialog's result.
            if ((StiffenerSelection1.SelectedValue != null) && (StiffenerSelection1.SelectedValue.Equals(SelFromTable1)))
            {
                var stiffener = Stiffener1;
                IDimensionInterface stiffDim = null;
                SelectStiffenerFromTable(ref stiffener, ref _stiff1TypeText, ref stiffDim);
                Stiffener1 = stiffener;
                if (stiffDim != null)
                {
                    // The flag is set only while the four dimension boxes are written, and it is
                    // cleared before the title, drawing, web-height and slenderness updates run.
                    IsUpdatingStiffenerSelectionFromTable = true;
                    TotH1.Text = stiffDim.ProfileHeight.ToString(_displayCulture);
                    WebT1.Text = stiffDim.WebThickness.ToString(_displayCulture);
                    FlangeB1.Text = stiffDim.FlangeWidth.ToString("0.0", _displayCulture);
                    FlangeT1.Text = stiffDim.FlangeThickness.ToString("0.0", _displayCulture);
                    // For ProfileType.T the flange box shows flange width minus web thickness; for
                    // example, width 30 with web 10 displays 20.0. The test reads the selected
                    // stiffener's type, not the corroded profile's type.
                    if (stiffener.ProfileType == ProfileType.T)     // Bulb profile widens: set width = width - thickness
                    {
                        var bulbFlangeAdjustedWidth = stiffDim.FlangeWidth - stiffDim.WebThickness;
                        FlangeB1.Text = bulbFlangeAdjustedWidth.ToString("0.0", _displayCulture);
                    }

                    IsUpdatingStiffenerSelectionFromTable = false;
                    UpdateStiffTypeTitle(_stiff1TypeText, _stiff2TypeText);
                    DrawProfile(true);
                    UpdateWebHeight();
                    UpdateStiffSlenderness(sender, null);
                }
            }
        }

        private void StiffenerSelection2OnDropDownClosed(object sender, EventArgs e)
        {
            // Handles stiffener 2 the same way as the stiffener 1 handler, writing the side 2
            // boxes and passing _stiff2TypeText by ref so the shared title update sees the new
            // type.
            if ((StiffenerSelection2.SelectedValue != null) && (StiffenerSelection2.SelectedValue.Equals(SelFromTable2)))
            {
                var stiffener = Stiffener2;
                IDimensionInterface stiffDim = null;
                SelectStiffenerFromTable(ref stiffener, ref _stiff2TypeText, ref stiffDim);
                Stiffener2 = stiffener;
                if (stiffDim != null)
                {
                    IsUpdatingStiffenerSelectionFromTable = true;
                    TotH2.Text = stiffDim.ProfileHeight.ToString(_displayCulture);
                    WebT2.Text = stiffDim.WebThickness.ToString(_displayCulture);
                    FlangeB2.Text = stiffDim.FlangeWidth.ToString("0.0", _displayCulture);
                    FlangeT2.Text = stiffDim.FlangeThickness.ToString("0.0", _displayCulture);
                    if (stiffener.ProfileType == ProfileType.T)     // Bulb profile widens: set width = width - thickness
                    {
                        var bulbFlangeAdjustedWidth = stiffDim.FlangeWidth - stiffDim.WebThickness;
                        FlangeB2.Text = bulbFlangeAdjustedWidth.ToString("0.0", _displayCulture);
                    }

                    IsUpdatingStiffenerSelectionFromTable = false;
                    UpdateStiffTypeTitle(_stiff1TypeText, _stiff2TypeText);
                    DrawProfile(true);
                    UpdateWebHeight();
                    UpdateStiffSlenderness(sender, null);
                }
            }
        }

        /// <summary>
        /// Print buckling form window.
        /// </summary>
        private void PrintFormCommand(object sender, RoutedEventArgs e)
        {
            try
            {
                // The command and button areas are collapsed and the layout is refreshed first, so
                // the measured sizes and the rendered image both exclude them.
                CommandStack.Visibility = Visibility.Collapsed;
                RunCalcStack.Visibility = Visibility.Collapsed;
                ButtonBorder.Visibility = Visibility.Collapsed;
                MainStack.UpdateLayout();
                // The print size is 1% larger than the measured panels, and padding is 5% of that
                // width; a stack 1000 wide gives width 1010 and padding 50.5.
                var windowWidth = 1.01 * MainStack.ActualWidth;
                var windowHeight = 1.01 * (InputsBorder.ActualHeight + ResultBorder.ActualHeight + InfoBorder.ActualHeight);
                var padding = 0.05 * windowWidth;
                var printDialog = new PrintDialog();
                if (printDialog.ShowDialog() == true)
                {
                    // Orientation follows the panel's aspect and is set before capabilities are
                    // queried, so the imageable area returned matches the chosen orientation.
                    if (windowWidth < windowHeight)
                        printDialog.PrintTicket.PageOrientation = PageOrientation.Portrait;
                    else
                        printDialog.PrintTicket.PageOrientation = PageOrientation.Landscape;
                    var capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                    // Returning here still runs the finally block, so the hidden areas reappear.
                    if (capabilities.PageImageableArea == null)
                        return;
                    // The smaller of the two fits keeps the whole panel plus padding on the page.
                    // For example, an imageable area of 700 by 1000 with a 1010 by 1400 panel and
                    // padding 50.5 gives 0.66 and 0.69, so 0.66 is used.
                    var scale1 = capabilities.PageImageableArea.ExtentWidth / (windowWidth + padding);
                    var scale2 = capabilities.PageImageableArea.ExtentHeight / (windowHeight + padding);
                    var scale = Math.Min(scale1, scale2);
                    var size = new Size(windowWidth, windowHeight);
                    // The bitmap is three times the logical size at 288 dpi, three times the 96
                    // dpi WPF unit. It is drawn back into a rectangle of logical size, so the
                    // later scale transform stays in logical units.
                    var target = new RenderTargetBitmap(3 * (int)windowWidth, 3 * (int)windowHeight, 288, 288, PixelFormats.Pbgra32);      // Set resolution to ~300 dpi
                    target.Render(MainStack);
                    var visual = new DrawingVisual();
                    var context = visual.RenderOpen();
                    context.DrawImage(target, new Rect(size));
                    context.Close();
                    // Try to center image on page
                    var differenceWidth = capabilities.PageImageableArea.ExtentWidth - windowWidth * scale;
                    var differenceHeight = capabilities.PageImageableArea.ExtentHeight - windowHeight * scale;
                    // Each front offset is half the leftover page space, but at least half the
                    // padding. With the numbers above, 700 minus 1010 times 0.66 leaves about
                    // 33.4, which is below 50.5, so the left offset is 25.25 from the imageable
                    // origin.
                    var frontPaddingWidth = 0.5 * Math.Max(0.0, Math.Max(0.0 + differenceWidth, padding));
                    var frontPaddingHeight = 0.5 * Math.Max(0.0, Math.Max(0.0 + differenceHeight, padding));
                    var offsetX = capabilities.PageImageableArea.OriginWidth;
                    var offsetY = capabilities.PageImageableArea.OriginHeight;
                    visual.Transform = new MatrixTransform(scale, 0d, 0d, scale, offsetX + frontPaddingWidth, +offsetY + frontPaddingHeight);       // Scale to page
                    printDialog.PrintVisual(visual, Title);
                }
            }
            catch (Exception ex)
            {
                // Failures, including print queue errors, are logged with the full exception and
                // shown to the user as a message box, and the finally block then restores the
                // hidden areas.
                Log.ErrorFormat("PrintFormCommand. Exception: {0}: ", ex);
                MessageBox.Show(ex.Message);
            }
            finally
            {
                CommandStack.Visibility = Visibility.Visible;
                RunCalcStack.Visibility = Visibility.Visible;
                ButtonBorder.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the assembly version of the program.
        /// </summary>
        private string GetProgramVersion()
        {
            try
            {
                // Reads the version of the assembly that holds Misc; on any failure it logs at
                // info level and returns placeholder text.
                return Assembly.GetAssembly(typeof(Misc)).GetName().Version.ToString();
            }
            catch (Exception ex)
            {
                Log.InfoFormat("GetProgramVersion. Exception: {0}: ", ex);
                return "Unknown version";
            }
        }

        /// <summary>
        /// Test if rule is MELVENIX GL
        /// </summary>
        private bool IsObbeBexRule()
        {
            // Returns true only when the selected item is a rule edition whose category matches
            // the one checked here; a null or non-edition item gives false.
            if (RuleVersion.SelectedItem is RuleEditionComboBoxValue ruleEditionComboBoxValue
                && ruleEditionComboBoxValue.RuleCategory == RuleCategories.GALRETO)
            {
                return true; 
            }

            return false;
        }

        #endregion
    }
}
