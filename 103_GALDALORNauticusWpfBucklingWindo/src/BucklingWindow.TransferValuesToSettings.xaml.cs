/*
 * Copies every input, option and displayed result of the buckling window into the stored settings
 * object. Numeric input text is re-written from the display culture into the storage culture, so
 * the saved values do not depend on the user's locale. TransferValuesToSettings reads the controls
 * and a few window fields and routes each value through one of three converters, for lengths,
 * stresses or plain numbers. Each converter turns unparsable text into a zero written in the
 * storage culture. Combo box texts for end supports and tripping brackets are mapped to the fixed
 * strings the settings expect, and ConvertStiffenerTypeText turns a profile selection back into
 * display text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logic for BucklingWindow.xaml
    /// </summary>
    public partial class BucklingWindow : Window
    {
        /// <summary>
        /// Overwrites each settings property it touches with the current state of the controls, so
        /// it should run after the window holds the values to be kept. Result fields (usage
        /// factors, required thicknesses, buckling modes) are copied as plain text without culture
        /// conversion, unlike the input fields.
        /// </summary>
        private void TransferValuesToSettings()
        {
            long stiff1TypeValue, stiff2TypeValue;
            // Fills both stiffener type values through out parameters; they are stored below as
            // invariant-culture integer strings in Profile1TypeText and Profile2TypeText.
            GetStiffenerEnumTypeValue(out stiff1TypeValue, out stiff2TypeValue);

            _storedSettings.Description = Description.Text;
            _storedSettings.RuleVersion = RuleVersion.Text;
            _storedSettings.RunPanelName = PanelName.Text;
            _storedSettings.LoadCaseName = LoadCaseName.Text;
            _storedSettings.DesignCondAcceptCriteria = LoadType.Text;

            //Normal stiffener - Profile and Dimensions
            _storedSettings.Profile1TypeNumber = (int)Stiffener1.ProfileType;
            _storedSettings.Profile1Selection = StiffenerSelection1.Text;
            _storedSettings.Profile1TypeText = stiff1TypeValue.ToString(CultureInfo.InvariantCulture);
            // The profile name comes from the window field _stiff1TypeText rather than from a
            // control, so it reflects whatever that field last held.
            _storedSettings.Profile1Name = _stiff1TypeText;
            // Each length box is parsed in the display culture and re-formatted in the storage
            // culture; an empty or malformed box is stored as a zero length rather than failing
            // the whole transfer.
            _storedSettings.Profile1Height = ConvertLengthTextBoxTextToInvariantCulture(TotH1);
            _storedSettings.Profile1Thick = ConvertLengthTextBoxTextToInvariantCulture(WebT1);
            _storedSettings.Flange1Breadth = ConvertLengthTextBoxTextToInvariantCulture(FlangeB1);
            _storedSettings.Flange1Thick = ConvertLengthTextBoxTextToInvariantCulture(FlangeT1);

            //Tripping brackets
            _storedSettings.Profile2TypeNumber = (int)Stiffener2.ProfileType;
            _storedSettings.Profile2Selection = StiffenerSelection2.Text;
            _storedSettings.Profile2TypeText = stiff2TypeValue.ToString(CultureInfo.InvariantCulture);
            _storedSettings.Profile2Name = _stiff2TypeText;
            _storedSettings.Profile2Height = ConvertLengthTextBoxTextToInvariantCulture(TotH2);
            _storedSettings.Profile2Thick = ConvertLengthTextBoxTextToInvariantCulture(WebT2);
            _storedSettings.Flange2Breadth = ConvertLengthTextBoxTextToInvariantCulture(FlangeB2);
            _storedSettings.Flange2Thick = ConvertLengthTextBoxTextToInvariantCulture(FlangeT2);

            //Normal stiffener - Plate Dimensions
            _storedSettings.PlateLength = ConvertLengthTextBoxTextToInvariantCulture(PlateL);
            // StiffLength is read from the same PlateL box as PlateLength, so the two settings
            // always receive identical values here.
            _storedSettings.StiffLength = ConvertLengthTextBoxTextToInvariantCulture(PlateL);
            // Unlike StiffLength, the torsional length has its own box, StiffLTor.
            _storedSettings.TorsLength = ConvertLengthTextBoxTextToInvariantCulture(StiffLTor);
            _storedSettings.PlateWidth = ConvertLengthTextBoxTextToInvariantCulture(PlateW);
            _storedSettings.PlateThick = ConvertLengthTextBoxTextToInvariantCulture(PlateT);
            _storedSettings.HoleLength = ConvertLengthTextBoxTextToInvariantCulture(PlateDa);
            _storedSettings.HoleWidth = ConvertLengthTextBoxTextToInvariantCulture(PlateDb);
            _storedSettings.HoleEcceX = ConvertLengthTextBoxTextToInvariantCulture(HoleEccentricityX);
            _storedSettings.HoleEcceY = ConvertLengthTextBoxTextToInvariantCulture(HoleEccentricityY);
            _storedSettings.HoleRadius = ConvertLengthTextBoxTextToInvariantCulture(HoleRadius);
            _storedSettings.PsmOpeningOption = PsmOpeningOptions.Text;

            //Shear panel
            _storedSettings.ShearPanelLength = ConvertLengthTextBoxTextToInvariantCulture(ShearL);
            _storedSettings.ShearPanelWidth = ConvertLengthTextBoxTextToInvariantCulture(ShearW);

            //Multiple fields - next and previous plates
            _storedSettings.ProfileTypePrev = StiffenerSelection3.Text;
            _storedSettings.ProfileTypeNext = StiffenerSelection4.Text;
            _storedSettings.PlatepWidthPrev = ConvertLengthTextBoxTextToInvariantCulture(PlateW3);
            _storedSettings.PlatepWidthNext = ConvertLengthTextBoxTextToInvariantCulture(PlateW4);
            _storedSettings.PlateThicknPrev = ConvertLengthTextBoxTextToInvariantCulture(PlateT3);
            _storedSettings.PlateThicknNext = ConvertLengthTextBoxTextToInvariantCulture(PlateT4);
            _storedSettings.StiffWebThkPrev = ConvertLengthTextBoxTextToInvariantCulture(WebT3);
            _storedSettings.StiffWebThkNext = ConvertLengthTextBoxTextToInvariantCulture(WebT4);

            //Axial and bending
            _storedSettings.StressX1 = ConvertStressTextBoxTextToInvariantCulture(P1StressX1);
            _storedSettings.StressX2 = ConvertStressTextBoxTextToInvariantCulture(P1StressX2);
            // When the stress source is FEA, the StressX2 value converted from P1StressX2 is
            // discarded and replaced by StressX1, so both x-stress values stored for point 1 are
            // equal.
            if (Equals(StressesFrom.SelectedItem, FEAStress))
                _storedSettings.StressX2 = _storedSettings.StressX1;

            _storedSettings.StressY1 = ConvertStressTextBoxTextToInvariantCulture(P1StressY1);
            _storedSettings.StressY2 = ConvertStressTextBoxTextToInvariantCulture(P1StressY2);
            _storedSettings.ShearTau = ConvertStressTextBoxTextToInvariantCulture(P1ShearTau);

            _storedSettings.StressX1Pnt2 = ConvertStressTextBoxTextToInvariantCulture(P2StressX1);
            _storedSettings.StressY1Pnt2 = ConvertStressTextBoxTextToInvariantCulture(P2StressY1);
            _storedSettings.ShearTauPnt2 = ConvertStressTextBoxTextToInvariantCulture(P2ShearTau);
            // Points 2 and 3 each carry their own plate thickness, stored as a length beside their
            // stresses.
            _storedSettings.PlateThickP2 = ConvertLengthTextBoxTextToInvariantCulture(P2PlateThickn);

            _storedSettings.StressX1Pnt3 = ConvertStressTextBoxTextToInvariantCulture(P3StressX1);
            _storedSettings.StressY1Pnt3 = ConvertStressTextBoxTextToInvariantCulture(P3StressY1);
            _storedSettings.ShearTauPnt3 = ConvertStressTextBoxTextToInvariantCulture(P3ShearTau);
            _storedSettings.PlateThickP3 = ConvertLengthTextBoxTextToInvariantCulture(P3PlateThickn);

            //Normal stiffener stress
            _storedSettings.StressStiffAvgX = ConvertStressTextBoxTextToInvariantCulture(StiffStrX1);

            //Tripping brackets stress
            _storedSettings.StressStiff1AvgX = ConvertStressTextBoxTextToInvariantCulture(Stiff1StrX1);
            _storedSettings.StressStiff2AvgX = ConvertStressTextBoxTextToInvariantCulture(Stiff2StrX1);
            _storedSettings.StressStiff1SigY1 = ConvertStressTextBoxTextToInvariantCulture(Stiff1StrY1);
            _storedSettings.StressStiff2SigY1 = ConvertStressTextBoxTextToInvariantCulture(Stiff2StrY1);
            _storedSettings.StressStiff1SigY2 = ConvertStressTextBoxTextToInvariantCulture(Stiff1StrY2);
            _storedSettings.StressStiff2SigY2 = ConvertStressTextBoxTextToInvariantCulture(Stiff2StrY2);
            _storedSettings.StressStiff1Shear = ConvertStressTextBoxTextToInvariantCulture(Stiff1Shear);
            _storedSettings.StressStiff2Shear = ConvertStressTextBoxTextToInvariantCulture(Stiff2Shear);
            // The Pressure box feeds both StressStiff1Press and LateralPressure, while the second
            // stiffener's pressure comes from Pressure2.
            _storedSettings.StressStiff1Press = ConvertStressTextBoxTextToInvariantCulture(Pressure);
            _storedSettings.StressStiff2Press = ConvertStressTextBoxTextToInvariantCulture(Pressure2);

            _storedSettings.LateralPressure = ConvertStressTextBoxTextToInvariantCulture(Pressure);

            // A single AllowUF box supplies the allowable usage factor for both plate and
            // stiffener.
            _storedSettings.AllowableUsagePlate = ConvertNumberTextBoxTextToInvariantCulture(AllowUF);
            _storedSettings.AllowableUsageStiff = ConvertNumberTextBoxTextToInvariantCulture(AllowUF);

            //Material
            _storedSettings.PoissonCorHullStressCheck = CorHullStrCheck.IsChecked;
            _storedSettings.EModule = ConvertStressTextBoxTextToInvariantCulture(EModule);
            // Contraction is a dimensionless number, so it uses the plain number converter rather
            // than the stress converter used for the modulus and yield values.
            _storedSettings.Contraction = ConvertNumberTextBoxTextToInvariantCulture(Contraction);
            _storedSettings.YieldPlate = ConvertStressTextBoxTextToInvariantCulture(Yield);
            _storedSettings.YieldStiff1 = ConvertStressTextBoxTextToInvariantCulture(YieldStiff1);
            _storedSettings.YieldStiff2 = ConvertStressTextBoxTextToInvariantCulture(YieldStiff2);
            _storedSettings.SafetyFactorPlate = ConvertNumberTextBoxTextToInvariantCulture(SafetyF);
            _storedSettings.SafetyFactorStiff = ConvertNumberTextBoxTextToInvariantCulture(StiffSafetyFact);

            //Boundary conditions
            _storedSettings.BoundaryLft = ShortSide1.Text;
            _storedSettings.BoundaryRgt = ShortSide2.Text;
            _storedSettings.BoundaryTop = LongSide2.Text;
            _storedSettings.BoundaryBot = LongSide1.Text;

            // Only the two display texts are matched exactly. Any other text, including an empty
            // combo box, falls through to fixed-fixed, so a new support option added to the combo
            // box would be stored as fixed at both ends.
            if (Stiff1End.Text == StiffenerSupportSimplySimplyDisplayText)
            {
                _storedSettings.Stiff1EndSupp1 = StiffenerSupportSimplyEndText;
                _storedSettings.Stiff1EndSupp2 = StiffenerSupportSimplyEndText;
            }
            else if (Stiff1End.Text == StiffenerSupportSimplyFixedDisplayText)
            {
                _storedSettings.Stiff1EndSupp1 = StiffenerSupportSimplyEndText;
                _storedSettings.Stiff1EndSupp2 = StiffenerSupportFixedEndText;
            }
            else //Fixed-fixed
            {
                _storedSettings.Stiff1EndSupp1 = StiffenerSupportFixedEndText;
                _storedSettings.Stiff1EndSupp2 = StiffenerSupportFixedEndText;
            }

            // The same three-way mapping is applied independently to the second stiffener, so the
            // two stiffeners may have different end supports.
            if (Stiff2End.Text == StiffenerSupportSimplySimplyDisplayText)
            {
                _storedSettings.Stiff2EndSupp1 = StiffenerSupportSimplyEndText;
                _storedSettings.Stiff2EndSupp2 = StiffenerSupportSimplyEndText;
            }
            else if (Stiff2End.Text == StiffenerSupportSimplyFixedDisplayText)
            {
                _storedSettings.Stiff2EndSupp1 = StiffenerSupportSimplyEndText;
                _storedSettings.Stiff2EndSupp2 = StiffenerSupportFixedEndText;
            }
            else //Fixed-fixed
            {
                _storedSettings.Stiff2EndSupp1 = StiffenerSupportFixedEndText;
                _storedSettings.Stiff2EndSupp2 = StiffenerSupportFixedEndText;
            }

            _storedSettings.StressesFrom = StressesFrom.Text;
            _storedSettings.SpecialCases = SpecialCases.Text;
            // Defaults to "0" and is raised to "1" or "2" only when the selected value equals the
            // matching option. Equals is called on SelectedValue, so the combo box must have a
            // selection when this runs.
            _storedSettings.TrippingBrackets = "0";
            if (TrippingBrackets.SelectedValue.Equals(OneBrackets))
            {
                _storedSettings.TrippingBrackets = "1";
            }
            if (TrippingBrackets.SelectedValue.Equals(TwoBrackets))
            {
                _storedSettings.TrippingBrackets = "2";
            }
            
            _storedSettings.AssessmentMethod = AssessmentM.Text;
            _storedSettings.CorrosionPlate = ConvertLengthTextBoxTextToInvariantCulture(CorrPla);
            _storedSettings.CorrosionStiff1 = ConvertLengthTextBoxTextToInvariantCulture(CorrStiff1);
            _storedSettings.CorrosionStiff2 = ConvertLengthTextBoxTextToInvariantCulture(CorrStiff2);

            _storedSettings.AngleStiffToPlate = ConvertNumberTextBoxTextToInvariantCulture(StiffSlope);
            _storedSettings.AngleFlangeToWeb = ConvertNumberTextBoxTextToInvariantCulture(WebToFlAng);
            _storedSettings.AngleStiffToPlate2 = ConvertNumberTextBoxTextToInvariantCulture(StiffSlope2);
            _storedSettings.AngleFlangeToWeb2 = ConvertNumberTextBoxTextToInvariantCulture(WebToFlAng2);

            // Nullable bool ToString yields "True" or "False" for a set value and an empty string
            // when IsChecked has no value.
            _storedSettings.UseCorrosion = AddCorrosion.IsChecked.ToString();
            _storedSettings.UseStiffenerAngles = RotatePlateandStiff.IsChecked.ToString();
            _storedSettings.UseCurvedPlateCalc = CurvedPlateCheck.IsChecked.ToString();
            _storedSettings.LongEdgeRadius = ConvertLengthTextBoxTextToInvariantCulture(LongEdgeRadius);
            _storedSettings.ShortEdgeRadius = ConvertLengthTextBoxTextToInvariantCulture(ShortEdgeRadius);
            _storedSettings.IsBilgePlate = IsBilgePlate.IsChecked.ToString();

            // A missing rule edition is handled like a CSR_H edition, so the PlateSlenderCoeff box
            // is used. Any other rule category takes the slenderness option from
            // Rv5PlateSlenderCoeff instead.
            var ruleEdition = _viewModel.SelectedRuleEdition;
            if (ruleEdition == null || ruleEdition.RuleCategory == RuleCategories.CSR_H)
            {
                _storedSettings.PlateSlenderOpt = PlateSlenderCoeff.Text;
            }
            else
            {
                _storedSettings.PlateSlenderOpt = Rv5PlateSlenderCoeff.Text;
            }

            // Stiffener slenderness options are taken from their own boxes whatever the rule
            // edition.
            _storedSettings.Stiff1SlenderOpt = Stiff1SlenderCoeff.Text;
            _storedSettings.Stiff2SlenderOpt = Stiff2SlenderCoeff.Text;

            /* Results */
            _storedSettings.UsageFactorPoint1 = PlateUF.Text;
            _storedSettings.UsageFactorPoint2 = PlateUF2.Text;
            _storedSettings.UsageFactorPoint3 = PlateUF3.Text;
            _storedSettings.UsageFactorPoint4 = PlateUF4.Text;
            
            _storedSettings.RequiredThicknPt1 = ReqPlate1Thick.Text;
            _storedSettings.RequiredThicknPt2 = ReqPlate2Thick.Text;
            _storedSettings.RequiredThicknPt3 = ReqPlate3Thick.Text;
            _storedSettings.RequiredThicknPt4 = ReqPlate4Thick.Text;
            
            _storedSettings.Stiff1UsageFact = StiffUsageF1.Text;
            _storedSettings.Stiff1BucklingMode = BucMode1.Text;
            _storedSettings.Stiff1EffPlateWidth = EffectiveW1.Text;
            _storedSettings.Stiff1MinReqPlateThick = ReqStiff1PlateThick.Text;
            _storedSettings.Stiff1MinReqHWeb = ReqStiffWebH1.Text;
            _storedSettings.Stiff1MinReqTWeb = ReqStiffWebT1.Text;
            _storedSettings.Stiff1MinReqFlangeT = ReqFlangeT1.Text;
            _storedSettings.Stiff1MinReqFlangeB = ReqFlangeB1.Text;
            _storedSettings.Stiff1MinRequiredZ = ReqStiffSecMod1.Text;

            _storedSettings.Stiff2UsageFact = StiffUsageF2.Text;
            _storedSettings.Stiff2BucklingMode = BucMode2.Text;
            _storedSettings.Stiff2EffPlateWidth = EffectiveW2.Text;
            _storedSettings.Stiff2MinReqPlateThick = ReqStiff2PlateThick.Text;
            _storedSettings.Stiff2MinReqHWeb = ReqStiffWebH2.Text;
            _storedSettings.Stiff2MinReqTWeb = ReqStiffWebT2.Text;
            _storedSettings.Stiff2MinReqFlangeT = ReqFlangeT2.Text;
            _storedSettings.Stiff2MinReqFlangeB = ReqFlangeB2.Text;
            _storedSettings.Stiff2MinRequiredZ = ReqStiffSecMod2.Text;

            // Stores the program version text as shown in the window.
            _storedSettings.CalcDateAndBuildVersion = ProgrVersion.Text;
        }

        /// <summary>
        /// Parses with Length.Parse under _displayCulture and formats under _storageCulture. Any
        /// exception, whether from empty text, unrecognised format or an out-of-range value, is
        /// caught and a Length of 0 is returned in the storage format, so callers always receive a
        /// string.
        /// </summary>
        private string ConvertLengthTextBoxTextToInvariantCulture(TextBox txtBox)
        {
            try
            {
                return Length.Parse(txtBox.Text, _displayCulture).ToString(_storageCulture);
            }
            catch (Exception)
            {
                return new Length(0).ToString(_storageCulture);
            }
        }

        /// <summary>
        /// Works the same way as the length converter, using Stress.Parse. On any exception it
        /// returns a zero Stress formatted in the storage culture.
        /// </summary>
        private string ConvertStressTextBoxTextToInvariantCulture(TextBox txtBox)
        {
            try
            {
                return Stress.Parse(txtBox.Text, _displayCulture).ToString(_storageCulture);
            }
            catch (Exception)
            {
                return new Stress(0).ToString(_storageCulture);
            }
        }

        /// <summary>
        /// Example: with a display culture that uses a comma as the decimal separator and a storage
        /// culture that uses a point, "0,3" parses to 0.3 and is returned as "0.3". Text that fails
        /// to parse is returned as zero in the storage format.
        /// </summary>
        private string ConvertNumberTextBoxTextToInvariantCulture(TextBox txtBox)
        {
            try
            {
                double number = Double.Parse(txtBox.Text, _displayCulture);
                return number.ToString(_storageCulture);
            }
            catch (Exception)
            {
                return (0d).ToString(_storageCulture);
            }
        }

        /// <summary>
        /// Returns profileSelection unchanged unless it is null, empty or exactly "Select from
        /// table". In those cases stiffTypeText is read as an integer and passed to
        /// GetStiffenerSelectionText. If that step throws, for example because stiffTypeText is
        /// "abc" and Convert.ToInt32 raises a FormatException, the fallback text "Angle profile" is
        /// returned.
        /// </summary>
        private string ConvertStiffenerTypeText(string profileSelection, string stiffTypeText)
        {
            try
            {
                if (string.IsNullOrEmpty(profileSelection) ||
                    profileSelection == "Select from table")
                {
                    return GetStiffenerSelectionText(Convert.ToInt32(stiffTypeText));
                }
                return profileSelection;
            }
            catch (Exception)
            {
                return "Angle profile";
            }
        }
    }
}
