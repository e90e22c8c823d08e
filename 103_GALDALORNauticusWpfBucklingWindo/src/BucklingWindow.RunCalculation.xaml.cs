/*
 * Collects the buckling window's panel, stress, material, boundary and stiffener inputs and passes
 * them to RunBucklingCalc.RunHsrCalculation. It then writes the returned usage factors and
 * required dimensions back into the window. RunCalculation first sets the static Quantity input
 * and display units to millimetres, megapascals and cubic centimetres, and every later parse and
 * every result string depends on that order. It saves the current settings, then builds
 * PanelGeometry, StressData, MaterialData, BoundaryData and two StiffenerGeometry objects from the
 * controls inside one try block, where a calculationPhase string labels any failure. On failure
 * the result objects get -1 or 0 sentinels, so the display code after the try always has values to
 * show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.WpfBucklingWindows.UserControls;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logic for BucklingWindow.xaml
    /// </summary>
    public partial class BucklingWindow : Window
    {
        #region Private

        /// <summary>
        /// Runs one calculation from the current control values and updates the result fields.
        /// Exceptions raised while saving settings, or while reading inputs and calculating, are
        /// caught and reported through ErrorMessages.Text and the log instead of being thrown.
        /// </summary>
        private void RunCalculation()
        {
            CheckPlateOrientation();

            // These Quantity unit properties are static, so they apply to all Quantity parsing and
            // formatting. They must be set before any ParseLengthValue or ParseStressValue call,
            // because GetDisplayUnitAmount returns amounts in the display unit set here.
            Quantity<Length>.InputUnit = Length.Millimeter;
            Quantity<Stress>.InputUnit = Stress.Megapascal;
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            Quantity<Stress>.DisplayUnit = Stress.Megapascal;
            Quantity<SectionModulus>.DisplayUnit = SectionModulus.CentimeterCubed;

            DrawProfile(true);

            long stiffType1;
            long stiffType2;
            // stiffType1 and stiffType2 become the StiffType of the two stiffener geometries
            // below. For prescriptive stresses they also choose the adjacent stiffener types.
            GetStiffenerEnumTypeValue(out stiffType1, out stiffType2);

            // These three results are assigned either by RunHsrCalculation or by the catch block,
            // so the display code after the try always has them.
            RunBucklingCalc.PlateResult plateResult;
            RunBucklingCalc.StiffenerResults stiffenerResultsLoc;
            RunBucklingCalc.StiffenerResults stiffenerResultsHull;

            string errorMessages = string.Empty;
            double allowUsagePlate;
            double allowUsageStiffener;
            try
            {
                // FileVersionNumber is captured before TransferValuesToSettings and restored after
                // a completed save. The in-memory settings therefore keep their earlier version
                // value whatever the transfer or save wrote into it.
                string previousVersion = _storedSettings.FileVersionNumber;
                TransferValuesToSettings();
                _storedSettings.SaveAppSettings(string.Empty);
                _storedSettings.FileVersionNumber = previousVersion;
            }
            catch (Exception e)
            {
                // A failed save is only reported; the calculation below still runs.
                errorMessages += "Error when storing default values: " + e.Message;
                Log.InfoFormat("RunCalculation. Exception: {0}: ", e);
            }

            string calculationPhase = string.Empty;
            // Stays null unless RunHsrCalculation returns rows, which keeps the sub-panel result
            // group hidden after a failure.
            List<SubPanelResultRow>? subPanelRows = null;
            try
            {
                RuleEditionComboBoxValue ruleEditionSelected = _viewModel.SelectedRuleEdition;

                // calculationPhase is updated before each group of reads, so the catch block can
                // prefix the exception message with the step that failed, e.g. "Error when Getting
                // Length: " followed by the message.
                calculationPhase = "Getting Length: ";
                // Parse(...).Amount times 1000 gives millimetres. Unlike ParseLengthValue, this
                // direct Parse has no fallback to 0, so any exception it raises ends in the catch
                // block.
                double _PlateLengthInMillimeter =
                    Quantity<Length>.Parse(PlateL.Text, _displayCulture).Amount * 1000.0;

                // Panel properties
                calculationPhase = "Getting Panel data: ";

                RunBucklingCalc.PanelGeometry panelGeom = new RunBucklingCalc.PanelGeometry();
                panelGeom.PlateName = PanelName.Text;
                panelGeom.PlateLength = _PlateLengthInMillimeter;
                // ParseLengthValue already returns millimetres through the display unit, so no
                // factor of 1000 is applied here.
                panelGeom.PlateWidth = ParseLengthValue(PlateW);

                panelGeom.HoleLength = Quantity<Length>.Parse(PlateDa.Text, _displayCulture).Amount * 1000;
                panelGeom.HoleWidth = Quantity<Length>.Parse(PlateDb.Text, _displayCulture).Amount * 1000;
                // When the hole detail panel is collapsed, eccentricities and radius are sent as 0
                // whatever the hidden boxes contain.
                if (HoleDetailStack.Visibility == System.Windows.Visibility.Collapsed)
                {
                    panelGeom.HoleEcceA = 0;
                    panelGeom.HoleEcceB = 0;
                    panelGeom.HoleRadiR = 0;
                }
                else
                {// ie visible, get values from textboxes
                    panelGeom.HoleEcceA =
                            Quantity<Length>.Parse(HoleEccentricityX.Text, _displayCulture).Amount *
                            1000;
                    panelGeom.HoleEcceB =
                            Quantity<Length>.Parse(HoleEccentricityY.Text, _displayCulture).Amount *
                            1000;
                    panelGeom.HoleRadiR =
                            Quantity<Length>.Parse(HoleRadius.Text, _displayCulture).Amount * 1000;
                }

                // Maps the selected opening option to codes 0 to 4. If no item matches,
                // PsmOpeningOption keeps the value a new PanelGeometry gives it.
                if (Equals(PsmOpeningOptions.SelectedItem, OtherThanPsm))
                {
                    panelGeom.PsmOpeningOption = 0;
                }
                else if (Equals(PsmOpeningOptions.SelectedItem, OpeningModelledNoEdgeReinf))
                {
                    panelGeom.PsmOpeningOption = 1;
                }
                else if (Equals(PsmOpeningOptions.SelectedItem, OpeningModelledWithEdgeReinf))
                {
                    panelGeom.PsmOpeningOption = 2;
                }
                else if (Equals(PsmOpeningOptions.SelectedItem, OpeningNotModelledNoEdgeReinf))
                {
                    panelGeom.PsmOpeningOption = 3;
                }
                else if (Equals(PsmOpeningOptions.SelectedItem, OpeningNotModelledWithEdgeReinf))
                {
                    panelGeom.PsmOpeningOption = 4;
                }

                panelGeom.ShearPanelLength = ParseLengthValue(ShearL);
                panelGeom.ShearPanelWidth = ParseLengthValue(ShearW);
                panelGeom.LTor = ParseLengthValue(StiffLTor);
                calculationPhase = "Getting plate thickness: ";
                double plateThicknessInMillimeter =
                    Quantity<Length>.Parse(PlateT.Text, _displayCulture).Amount * 1000;

                // When a Stiffener1 profile is set, thickness and corrosion addition come from it
                // and PlateT and CorrPla are ignored. Otherwise corrosion is read from CorrPla
                // only when AddCorrosion is checked.
                double corrosionAdditionInMillimeter = 0;
                if (Stiffener1 != null)
                {
                    corrosionAdditionInMillimeter = Stiffener1.CorrosionAdditionPlateInMilliMeter;
                    plateThicknessInMillimeter = Stiffener1.PlateBruttoThicknessInMilliMeter;
                }
                else if (AddCorrosion.IsChecked == true)
                {
                    corrosionAdditionInMillimeter =
                        Quantity<Length>.Parse(CorrPla.Text, _displayCulture).Amount * 1000;
                }

                // Net thickness is gross minus corrosion, e.g. 15 mm gross with a 1.5 mm addition
                // gives 13.5 mm. The same corrosion value is later taken off the P2, P3 and
                // adjacent plate thicknesses.
                plateThicknessInMillimeter -= corrosionAdditionInMillimeter;

                panelGeom.PlateThickness = plateThicknessInMillimeter;

                // isPrescriptiveCalc selects the stress branch below and the X2 mirroring that
                // follows the radius step.
                bool isPrescriptiveCalc = StressesFrom.SelectedValue.Equals(PrescriptiveStress);
                bool isFemCalc = !StressesFrom.SelectedValue.Equals(FEAStress);
                panelGeom.IsPrescriptiveCalc = isFemCalc;

                // Empty P2 and P3 point stresses default to the P1 X1 and Y1 texts. The copy is
                // written into the text boxes, so the user sees it after the run.
                if (string.IsNullOrEmpty(P2StressX1.Text))
                {
                    P2StressX1.Text = P1StressX1.Text;
                }

                if (string.IsNullOrEmpty(P2StressY1.Text))
                {
                    P2StressY1.Text = P1StressY1.Text;
                }

                if (string.IsNullOrEmpty(P3StressX1.Text))
                {
                    P3StressX1.Text = P1StressX1.Text;
                }

                if (string.IsNullOrEmpty(P3StressY1.Text))
                {
                    P3StressY1.Text = P1StressY1.Text;
                }

                // STRESS PARAMETERS
                calculationPhase = "Getting Stresses: ";
                RunBucklingCalc.StressData stressData = new RunBucklingCalc.StressData();
                stressData.LoadCaseId = LoadCaseName.Text;
                stressData.DesignCondAcceptCrit = 0;

                if (LoadType.SelectedItem != null && Equals(LoadType.SelectedItem, AC_III))
                {
                    stressData.DesignCondAcceptCrit = 5; // load case using AC-III rules
                }

                // ParseStressValue writes "0 MPa" into empty boxes and returns MPa amounts, so
                // blank stress fields count as zero.
                stressData.P1EdgeStressX1InMPa = ParseStressValue(P1StressX1);
                stressData.P1EdgeStressX2InMPa = ParseStressValue(P1StressX2);
                stressData.P1EdgeStressY1InMPa = ParseStressValue(P1StressY1);
                stressData.P1EdgeStressY2InMPa = ParseStressValue(P1StressY2);
                stressData.P1EdgeShearTauInMPa = ParseStressValue(P1ShearTau);

                // init these, then check if Prescriptive or other
                stressData.Stiff1StressY1 = stressData.P1EdgeStressY1InMPa;
                stressData.Stiff1StressY2 = stressData.P1EdgeStressY2InMPa;

                // StiffAverageStressX has not been set yet here, so these take the value of a new
                // StressData. Both branches below overwrite PrevStiffStressX and NextStiffStressX.
                stressData.PrevStiffStressX = stressData.StiffAverageStressX;
                stressData.NextStiffStressX = stressData.StiffAverageStressX;

                // Pressure is entered as a stress and returned in MPa; times 1000 gives kN/m²,
                // e.g. 0.2 MPa becomes 200 kN/m².
                stressData.PressureInKiloNewtonOnM2 =  ParseStressValue(Pressure) * 1000;
                stressData.Pressure2InKiloNewtonOnM2 = ParseStressValue(Pressure2) * 1000;
                if (MayHaveSubPanelAroundHole() == false)
                {// if don't have sub panel, then use full Panel pressure on Pressure2 as well
                    stressData.Pressure2InKiloNewtonOnM2 = stressData.PressureInKiloNewtonOnM2;
                }

                if (isPrescriptiveCalc) // consider it a part of panel and no edge stresses needed
                {                       // stress parallel to longest edge
                    // Example: X1 = 100 MPa and X2 = 60 MPa give an average of 80 MPa.
                    stressData.StiffAverageStressX = (stressData.P1EdgeStressX1InMPa
                                                      + stressData.P1EdgeStressX2InMPa) / 2;  
                    // StiffStrX0 and StiffStrX3 are read only on this path. A zero, including an
                    // empty box that parses to 0, falls back to the panel's X1 or X2 edge stress.
                    double prevStiffStressX = ParseStressValue(StiffStrX0);
                    double nextStiffStressX = ParseStressValue(StiffStrX3);

                    // If it looks as default value just take the same as used at panel X1 and X2 edges
                    // Otherwise we need values
                    if (Math.Abs(prevStiffStressX) > 0)
                    {
                        stressData.PrevStiffStressX = prevStiffStressX;
                    } else
                    {
                        stressData.PrevStiffStressX = stressData.P1EdgeStressX1InMPa;
                    }
                    if (Math.Abs(nextStiffStressX) > 0)
                    {
                        stressData.NextStiffStressX = nextStiffStressX;
                    }
                    else
                    {
                        stressData.NextStiffStressX = stressData.P1EdgeStressX2InMPa;
                    }

                    // using the values determined above
                    stressData.Stiff1StressX1 = stressData.StiffAverageStressX; // avg
                    stressData.Stiff2StressX1 = stressData.StiffAverageStressX; // avg

                    // consider same edge stresses on x2 - as be plate edges - same for both
                    stressData.Stiff2StressY1 = stressData.Stiff1StressY1;
                    stressData.Stiff2StressY2 = stressData.Stiff1StressY2;

                    stressData.Stiff1ShearTau = stressData.P1EdgeShearTauInMPa;
                    stressData.Stiff2ShearTau = stressData.P1EdgeShearTauInMPa;
                }
                else
                {
                    // Non-prescriptive sources read per-stiffener stresses from their own boxes,
                    // and previous and next stiffener stresses both take the X1 edge stress.
                    stressData.StiffAverageStressX = ParseStressValue(StiffStrX1);
                    stressData.PrevStiffStressX = stressData.P1EdgeStressX1InMPa;
                    stressData.NextStiffStressX = stressData.P1EdgeStressX1InMPa;

                    stressData.Stiff1StressX1 = ParseStressValue(Stiff1StrX1);
                    stressData.Stiff2StressX1 = ParseStressValue(Stiff2StrX1);

                    stressData.Stiff1StressY1 = ParseStressValue(Stiff1StrY1);
                    stressData.Stiff2StressY1 = ParseStressValue(Stiff2StrY1);

                    stressData.Stiff1StressY2 = ParseStressValue(Stiff1StrY2);
                    stressData.Stiff2StressY2 = ParseStressValue(Stiff2StrY2);

                    stressData.Stiff1ShearTau = ParseStressValue(Stiff1Shear);
                    stressData.Stiff2ShearTau = ParseStressValue(Stiff2Shear);

                    // With no second stiffener, stiffener 2 mirrors stiffener 1's stresses and the
                    // second pressure mirrors the first.
                    if (StiffenerSelection2.SelectedValue.Equals(Un_stiffened2))
                    {
                        stressData.Stiff2StressX1 = stressData.Stiff1StressX1;
                        stressData.Stiff2StressY1 = stressData.Stiff1StressY1;
                        stressData.Stiff2StressY2 = stressData.Stiff1StressY2;
                        stressData.Stiff2ShearTau = stressData.Stiff1ShearTau;
                        stressData.Pressure2InKiloNewtonOnM2 = stressData.PressureInKiloNewtonOnM2;
                    }

                    // If not modelling sub-panels => use original values instread for all
                    if (MayHaveSubPanelAroundHole() == false)
                    {
                        // This runs after the unstiffened copy above, so it overrides that copy
                        // when no sub-panel around a hole is possible.
                        stressData.Stiff1StressX1 = stressData.StiffAverageStressX;
                        stressData.Stiff2StressX1 = stressData.StiffAverageStressX;
                        stressData.Stiff1StressY1 = stressData.P1EdgeStressY1InMPa;
                        stressData.Stiff2StressY1 = stressData.P1EdgeStressY1InMPa;
                        stressData.Stiff1StressY2 = stressData.P1EdgeStressY2InMPa;
                        stressData.Stiff2StressY2 = stressData.P1EdgeStressY2InMPa;
                        stressData.Stiff1ShearTau = stressData.P1EdgeShearTauInMPa;
                        stressData.Stiff2ShearTau = stressData.P1EdgeShearTauInMPa;
                    }
                }

                // Always corner points for sub-panel stresses, no option for prescriptive, so no use at calc
                stressData.P2PointStressX = ParseStressValue(P2StressX1);
                stressData.P2PointStressY = ParseStressValue(P2StressY1);
                stressData.P2PointShearTau = ParseStressValue(P2ShearTau);
                // An empty P2 thickness parses to 0 and turns negative after the corrosion
                // subtraction, e.g. 0 - 1.5 = -1.5. The check after the radius step replaces any
                // value at or below 0 with the panel thickness.
                stressData.P2PlateThicknessInMilliMeter = ParseLengthValue(P2PlateThickn) - corrosionAdditionInMillimeter;

                stressData.P3PointStressX = ParseStressValue(P3StressX1);
                stressData.P3PointStressY = ParseStressValue(P3StressY1);
                stressData.P3PointShearTau = ParseStressValue(P3ShearTau);
                stressData.P3PlateThicknessInMilliMeter = ParseLengthValue(P3PlateThickn) - corrosionAdditionInMillimeter;

                allowUsagePlate = Convert.ToDouble(AllowUF.Text, _displayCulture);
                allowUsageStiffener = allowUsagePlate;
                stressData.AllowUsagePlate = allowUsagePlate;
                stressData.AllowUsageStiff = allowUsageStiffener;

                // Grillage stresses replace the P1 edge values set above: X2 and Y2 copy X1 and
                // Y1, shear is 0, and the P2 and P3 points take the G2 and G3 boxes. Stiffener
                // stresses are built by adding the two P1 edge box values. The string overload of
                // ParseStressValue returns 0 for empty text and writes nothing back.
                if (StressesFrom.SelectedValue.Equals(GrillageStress))
                {
                    stressData.P1EdgeStressX1InMPa = ParseStressValue(GStressX.Text);
                    stressData.P1EdgeStressX2InMPa = stressData.P1EdgeStressX1InMPa;
                    stressData.P1EdgeStressY1InMPa = ParseStressValue(GStressY.Text);
                    stressData.P1EdgeStressY2InMPa = stressData.P1EdgeStressY1InMPa;
                    stressData.P1EdgeShearTauInMPa = 0; // unknown for grillage

                    // calculate from plate and stiffener stress values
                    stressData.StiffAverageStressX = ParseStressValue(P1StressX1) + ParseStressValue(P1StressX2);
                    stressData.Stiff1StressX1 = stressData.StiffAverageStressX;
                    stressData.Stiff2StressX1 = stressData.StiffAverageStressX;
                    stressData.Stiff1StressY1 = ParseStressValue(P1StressY1) + ParseStressValue(P1StressY2);
                    stressData.Stiff1StressY2 = stressData.Stiff1StressY1;

                    // no additional edge stresses on x2
                    stressData.P2PointStressX = ParseStressValue(G2StressX.Text); // mirrored
                    stressData.P2PointStressY = ParseStressValue(G2StressY.Text);
                    stressData.P2PointShearTau = 0;

                    stressData.P3PointStressX = ParseStressValue(G3StressX.Text); // mirrored
                    stressData.P3PointStressY = ParseStressValue(G3StressY.Text);
                    stressData.P3PointShearTau = 0;
                }

                calculationPhase = "Getting Safety factors: ";
                stressData.SafetyFactorPlate = Convert.ToDouble(SafetyF.Text, _displayCulture);
                stressData.SafetyFactorStiff = Convert.ToDouble(StiffSafetyFact.Text, _displayCulture);

                // MATERIAL PARAMETERS
                calculationPhase = "Getting Material data: ";
                RunBucklingCalc.MaterialData materialData = new RunBucklingCalc.MaterialData();
                materialData.ElasticityEmodule = ParseStressValue(EModule);
                materialData.PoissonCoeff = Convert.ToDouble(Contraction.Text, _displayCulture);
                materialData.PlateYieldStress = ParseStressValue(Yield);

                // used if 2 stiffeners and different steel grades
                materialData.Stiff1YieldStress = ParseStressValue(YieldStiff1);
                materialData.Stiff2YieldStress = ParseStressValue(YieldStiff2);

                // Panel geometry
                calculationPhase = "Getting Radius: ";
                // Radii default to 0 and the bilge flag to false. They are read only when
                // CurvedPlateCheck is checked, and IsBilgePlate counts only for a curved plate.
                panelGeom.LongSideRadius = 0;
                panelGeom.ShortSideRadius = 0;
                panelGeom.IsBilgePlate = false;

                if (CurvedPlateCheck.IsChecked == true)
                {
                    panelGeom.LongSideRadius =
                        Quantity<Length>.Parse(LongEdgeRadius.Text, _displayCulture).Amount * 1000;
                    panelGeom.ShortSideRadius =
                        Quantity<Length>.Parse(ShortEdgeRadius.Text, _displayCulture).Amount * 1000;
                    if (IsBilgePlate.IsChecked == true)
                    {
                        panelGeom.IsBilgePlate = true;
                    }
                }

                // For every non-prescriptive source, grillage included, the X2 edge stress is set
                // equal to X1.
                if (!isPrescriptiveCalc)
                {
                    stressData.P1EdgeStressX2InMPa = stressData.P1EdgeStressX1InMPa;
                }

                // The clamped thickness is what the P2 and P3 fallbacks below receive.
                if (plateThicknessInMillimeter <= 0)
                {
                    plateThicknessInMillimeter = 0;
                }

                if (stressData.P2PlateThicknessInMilliMeter <= 0)
                {
                    stressData.P2PlateThicknessInMilliMeter = plateThicknessInMillimeter;
                }

                if (stressData.P3PlateThicknessInMilliMeter <= 0)
                {
                    stressData.P3PlateThicknessInMilliMeter = plateThicknessInMillimeter;
                }

                // Boundary conditions
                calculationPhase = "Getting boundaries: ";
                // Each edge starts at code 2. It becomes 3 for the fixed selection or 1 for the
                // free selection, and any other selection keeps 2.
                RunBucklingCalc.BoundaryData _boundaryData = new RunBucklingCalc.BoundaryData();
                _boundaryData.LongSide1Boundary = 2;
                _boundaryData.LongSide2Boundary = 2;
                _boundaryData.ShortSide1Boundary = 2;
                _boundaryData.ShortSide2Boundary = 2;

                if (LongSide1.SelectedValue.Equals(FixedLongSide1))
                {
                    _boundaryData.LongSide1Boundary = 3;
                }

                if (LongSide2.SelectedValue.Equals(FixedLongSide2))
                {
                    _boundaryData.LongSide2Boundary = 3;
                }

                if (LongSide1.SelectedValue.Equals(FreeLongSide1))
                {
                    _boundaryData.LongSide1Boundary = 1;
                }

                if (LongSide2.SelectedValue.Equals(FreeLongSide2))
                {
                    _boundaryData.LongSide2Boundary = 1;
                }

                if (ShortSide1.SelectedValue.Equals(FixedShortSide1))
                {
                    _boundaryData.ShortSide1Boundary = 3;
                }

                if (ShortSide2.SelectedValue.Equals(FixedShortSide2))
                {
                    _boundaryData.ShortSide2Boundary = 3;
                }

                if (ShortSide1.SelectedValue.Equals(FreeShortSide1))
                {
                    _boundaryData.ShortSide1Boundary = 1;
                }

                if (ShortSide2.SelectedValue.Equals(FreeShortSide2))
                {
                    _boundaryData.ShortSide2Boundary = 1;
                }

                // These defaults apply when no listed option is selected. MethodA gives -1 and
                // MethodB gives 0, and the structure and tripping codes follow the selections
                // named beside each branch.
                long assessmentMethod = 1;
                long structureType = 3; // General or other
                long tripping = 0;

                if (AssessmentM.SelectedValue.Equals(MethodA))
                { // A
                    assessmentMethod = -1;
                }

                if (AssessmentM.SelectedValue.Equals(MethodB))
                { // B
                    assessmentMethod = 0;
                }

                if (SpecialCases.SelectedValue.Equals(GeneralOrOther))
                { // General or other
                    structureType = 3;
                }

                if (SpecialCases.SelectedValue.Equals(SingelSideBulk))
                { // Single side bulkheads
                    structureType = 1;
                }

                if (SpecialCases.SelectedValue.Equals(CorrugatedBlkh))
                { // Corrugated bulkheads
                    structureType = 2;
                }

                if (TrippingBrackets.SelectedValue.Equals(OneBrackets))
                { // F: 1 tripping brackets between crossties
                    tripping = 1;
                }

                if (TrippingBrackets.SelectedValue.Equals(TwoBrackets))
                { // G: 2.Continous edge at tripping brackets
                    tripping = 2;
                }

                _boundaryData.AssessmentMethod = assessmentMethod;
                _boundaryData.StructureType = structureType;
                _boundaryData.TrippingBrackets = tripping;

                // STIFFENER BOUNDARIES
                _boundaryData.Stiff1End1Boundary = -1;
                _boundaryData.Stiff1End2Boundary = -1;
                _boundaryData.Stiff2End1Boundary = -1;
                _boundaryData.Stiff2End2Boundary = -1;

                if (Stiff1End.SelectedValue.Equals(FixedFixed1))
                {
                    _boundaryData.Stiff1End1Boundary = 1;
                    _boundaryData.Stiff1End2Boundary = 1;
                }
                else if (Stiff1End.SelectedValue.Equals(SimplyFixed1))
                {
                    _boundaryData.Stiff1End1Boundary = 1;
                }

                // Without a second stiffener, stiffener 2 copies stiffener 1's yield stress and
                // end codes, and Stiff2End is not read.
                if (StiffenerSelection2.SelectedValue.Equals(Un_stiffened2))
                {
                    materialData.Stiff2YieldStress = materialData.Stiff1YieldStress;
                    _boundaryData.Stiff2End1Boundary = _boundaryData.Stiff1End1Boundary;
                    _boundaryData.Stiff2End2Boundary = _boundaryData.Stiff1End2Boundary;
                }
                else if (Stiff2End.SelectedValue.Equals(FixedFixed2))
                {
                    _boundaryData.Stiff2End1Boundary = 1;
                    _boundaryData.Stiff2End2Boundary = 1;
                }
                else if (Stiff2End.SelectedValue.Equals(SimplyFixed2))
                {
                    _boundaryData.Stiff2End1Boundary = 1;
                }

                var stiffenerGeometry1 = new RunBucklingCalc.StiffenerGeometry
                {
                    StiffType = stiffType1,
                    StiffProf = Stiffener1 // can be null, means no gross/net available
                };

                var stiffenerGeometry2 = new RunBucklingCalc.StiffenerGeometry
                {
                    StiffType = stiffType2,
                    StiffProf = Stiffener2  // can be null, means no gross/net available
                };

                // Both adjacent-plate objects are created on every run, so the fallbacks below can
                // fill them for any stress source.
                stiffenerGeometry1.AdjacentStiffs = new RunBucklingCalc.StiffenerAdjacentPlateGeometry();
                stiffenerGeometry2.AdjacentStiffs = new RunBucklingCalc.StiffenerAdjacentPlateGeometry();

                // Set as default current plate width and thickness, used if Prescriptive && Adj. is Flat Plate 
                stiffenerGeometry1.AdjacentStiffs.AdjPltWidthNext = panelGeom.PlateWidth;
                stiffenerGeometry1.AdjacentStiffs.AdjPlateThkNext = panelGeom.PlateThickness;

                stiffenerGeometry2.AdjacentStiffs.AdjPltWidthPrev = panelGeom.PlateWidth;
                stiffenerGeometry2.AdjacentStiffs.AdjPlateThkPrev = panelGeom.PlateThickness;

                // Only prescriptive stresses read the adjacent panels. Stiffener 1's previous side
                // comes from PlateW3, PlateT3 and WebT3, and stiffener 2's next side from PlateW4,
                // PlateT4 and WebT4, with each plate thickness reduced by the same corrosion
                // addition.
                if (StressesFrom.SelectedValue.Equals(PrescriptiveStress))
                {
                    long adjuStiffType1;  // for current stiff1, stiff on adjacent plate
                    long adjuStiffType2;  // for current stiff2
                    GetAdjacentStiffenerEnumTypeValue(stiffType1, stiffType2, out adjuStiffType1, out adjuStiffType2);

                    stiffenerGeometry1.AdjacentStiffs.StiffTypePrev = adjuStiffType1; //unstif, flat, longi etc
                    // Stiffener 1's next neighbour is stiffener 2, and stiffener 2's previous
                    // neighbour is stiffener 1.
                    stiffenerGeometry1.AdjacentStiffs.StiffTypeNext = stiffType2;
                    stiffenerGeometry1.AdjacentStiffs.AdjPltWidthPrev = ParseLengthValue(PlateW3); // Bsfa: varies between panels - could be width or dist between webs
                    stiffenerGeometry1.AdjacentStiffs.AdjPlateThkPrev = ParseLengthValue(PlateT3) - corrosionAdditionInMillimeter;
                    stiffenerGeometry1.AdjacentStiffs.AdjWebThickPrev = ParseLengthValue(WebT3);
                    stiffenerGeometry1.AdjacentStiffs.AdjWebThickNext = 0; // upp only

                    stiffenerGeometry2.AdjacentStiffs.StiffTypePrev = stiffType1;
                    if(stiffType1 == -1) 
                    {
                        // Just reset back as 0 = NA when combobox not set
                        stiffenerGeometry2.AdjacentStiffs.StiffTypePrev = 0;
                    }

                    stiffenerGeometry2.AdjacentStiffs.StiffTypeNext = adjuStiffType2;
                    stiffenerGeometry2.AdjacentStiffs.AdjPltWidthNext = ParseLengthValue(PlateW4); // Bsfb: varies between panels - could be width or dist between webs
                    stiffenerGeometry2.AdjacentStiffs.AdjPlateThkNext = ParseLengthValue(PlateT4) - corrosionAdditionInMillimeter;
                    stiffenerGeometry2.AdjacentStiffs.AdjWebThickPrev = 0; // ob Low only
                    stiffenerGeometry2.AdjacentStiffs.AdjWebThickNext = ParseLengthValue(WebT4);
                }

                //Check if non filled and use current plate and web values instead
                if (stiffenerGeometry1.AdjacentStiffs.AdjPltWidthPrev <= 0)
                {
                    // For non-prescriptive sources these fields keep the values of the new object.
                    // Any width or thickness at or below 0, such as a blank prescriptive box after
                    // the corrosion subtraction, becomes the current panel value.
                    stiffenerGeometry1.AdjacentStiffs.AdjPltWidthPrev = panelGeom.PlateWidth;
                }
                if (stiffenerGeometry1.AdjacentStiffs.AdjPlateThkPrev <= 0)
                {
                    stiffenerGeometry1.AdjacentStiffs.AdjPlateThkPrev = panelGeom.PlateThickness;
                }
                //
                if (stiffenerGeometry2.AdjacentStiffs.AdjPltWidthNext <= 0)
                {
                    stiffenerGeometry2.AdjacentStiffs.AdjPltWidthNext = panelGeom.PlateWidth;
                }
                if (stiffenerGeometry2.AdjacentStiffs.AdjPlateThkNext <= 0)
                {
                    stiffenerGeometry2.AdjacentStiffs.AdjPlateThkNext = panelGeom.PlateThickness;
                }

                calculationPhase = "Running calculation: ";
                // Every result is passed as an out parameter, errorMessages included, so after
                // this call errorMessages holds what the calculation returned. The return value is
                // a data file name.
                string dataFileName = RunBucklingCalc.RunHsrCalculation(ruleEditionSelected, panelGeom,
                    stiffenerGeometry1, stiffenerGeometry2,
                    materialData, _boundaryData, stressData, out plateResult, out stiffenerResultsLoc,
                    out stiffenerResultsHull, out errorMessages, out subPanelRows);

                // _lastUsedFileName keeps the returned name, and the Excel button is shown only
                // after a run that completes without exception.
                _lastUsedFileName = dataFileName;

                //Show these are ready for use !
                BtnOpenExcel.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception e)
            {
                //To avoid crashed parameters
                plateResult = new RunBucklingCalc.PlateResult();
                // The results are reassigned here because the try may fail before the out
                // parameters are set. Sentinel usage factors of -1 display as "-1.00", and
                // dimensions at or below 0 display as "N.A.".
                stiffenerResultsLoc = new RunBucklingCalc.StiffenerResults();
                stiffenerResultsHull = new RunBucklingCalc.StiffenerResults();
                plateResult.UsageFactorPoint1 = -1;
                plateResult.UsageFactorPoint2 = -1;
                plateResult.UsageFactorPoint3 = -1;
                plateResult.UsageFactorPoint4 = -1;
                plateResult.RequiredThicknPt1 = 0;
                plateResult.RequiredThicknPt2 = 0;
                plateResult.RequiredThicknPt3 = 0;
                plateResult.RequiredThicknPt4 = 0;
                stiffenerResultsLoc.StiffUsageFact = -1;
                stiffenerResultsLoc.EffPlateWidth = -1;
                stiffenerResultsLoc.EffStiffLength = -1;
                stiffenerResultsLoc.MinReqPlateThick = -1;
                stiffenerResultsLoc.MinReqHWeb = -1;
                stiffenerResultsLoc.MinReqTWeb = -1;
                stiffenerResultsLoc.MinReqFlangeB = -1;
                stiffenerResultsLoc.MinReqFlangeT = -1;
                stiffenerResultsLoc.MinRequiredZ = -1;
                stiffenerResultsHull.StiffUsageFact = -1;
                stiffenerResultsHull.EffPlateWidth = -1;
                stiffenerResultsHull.EffStiffLength = -1;
                stiffenerResultsHull.MinReqPlateThick = -1;
                stiffenerResultsHull.MinReqHWeb = -1;
                stiffenerResultsHull.MinReqTWeb = -1;
                stiffenerResultsHull.MinReqFlangeB = -1;
                stiffenerResultsHull.MinReqFlangeT = -1;
                stiffenerResultsHull.MinRequiredZ = -1;

                // Allowed usage is reset to 1 so the sentinel usage factors are shown undivided.
                allowUsagePlate = 1;
                allowUsageStiffener = 1;

                // += keeps any message already in errorMessages ahead of the calculation error.
                errorMessages += "Error when " + calculationPhase + e.Message;
                Log.InfoFormat("RunCalculation, " + errorMessages + ". Exception: {0}: ", e);
            }

            // Prevent possible div by zero
            if (allowUsagePlate < 0.000001)
            {
                // Any allowed usage below 0.000001, including zero and negative values, is
                // replaced by 1, so the usage factor is then shown undivided.
                allowUsagePlate = 1;
            }

            if (allowUsageStiffener < 0.000001)
            {
                allowUsageStiffener = 1;
            }

            // PLATE USAGE FACTOR
            PlateUF.Text = (plateResult.UsageFactorPoint1 / allowUsagePlate).ToString("0.00", _displayCulture);
            // Each plate usage shown is the calculated factor divided by the allowed usage, to two
            // decimals, e.g. 0.72 / 0.9 gives "0.80".
            PlateUF2.Text = (plateResult.UsageFactorPoint2 / allowUsagePlate).ToString("0.00", _displayCulture);
            PlateUF3.Text = (plateResult.UsageFactorPoint3 / allowUsagePlate).ToString("0.00", _displayCulture);
            PlateUF4.Text = (plateResult.UsageFactorPoint4 / allowUsagePlate).ToString("0.00", _displayCulture);
            // Required thicknesses of 0 or less show as "N.A.".
            ReqPlate1Thick.Text = CreateRequiredLengthValueText(plateResult.RequiredThicknPt1);
            ReqPlate2Thick.Text = CreateRequiredLengthValueText(plateResult.RequiredThicknPt2);
            ReqPlate3Thick.Text = CreateRequiredLengthValueText(plateResult.RequiredThicknPt3);
            ReqPlate4Thick.Text = CreateRequiredLengthValueText(plateResult.RequiredThicknPt4);

            // Rows appear only when the calculation returned a non-empty list; the null left by a
            // failure hides the whole group.
            if (subPanelRows != null && subPanelRows.Count > 0)
            {
                CtrlSubPanelResults.SetRows(subPanelRows);
                CtrlSubPanelResults.Visibility = Visibility.Visible;
                SubPanelResultTitle.Visibility = Visibility.Visible; // ie show whole group
            }
            else
            {
                CtrlSubPanelResults.Visibility = Visibility.Collapsed;
                SubPanelResultTitle.Visibility = Visibility.Collapsed; // ie hide whole group
            }


            // STIFFENER USAGE FACTOR
            StiffUsageF1.Text = (stiffenerResultsLoc.StiffUsageFact / allowUsageStiffener).ToString("0.00",
                _displayCulture);
            // stiffenerResultsLoc fills the fields ending in 1 and stiffenerResultsHull those
            // ending in 2. Both are divided by the single allowed stiffener usage.
            StiffUsageF2.Text = (stiffenerResultsHull.StiffUsageFact / allowUsageStiffener).ToString("0.00",
                _displayCulture);
            BucMode1.Text = stiffenerResultsLoc.BucklingMode;
            BucMode2.Text = stiffenerResultsHull.BucklingMode;
            EffectiveW1.Text = CreateRequiredLengthValueText(stiffenerResultsLoc.EffPlateWidth);
            EffectiveW2.Text = CreateRequiredLengthValueText(stiffenerResultsHull.EffPlateWidth);

            ReqStiffWebH1.Text = CreateRequiredLengthValueText(stiffenerResultsLoc.MinReqHWeb);
            ReqStiffWebH2.Text = CreateRequiredLengthValueText(stiffenerResultsHull.MinReqHWeb);
            ReqStiffWebT1.Text = CreateRequiredLengthValueText(stiffenerResultsLoc.MinReqTWeb);
            ReqStiffWebT2.Text = CreateRequiredLengthValueText(stiffenerResultsHull.MinReqTWeb);

            ReqFlangeB1.Text = CreateRequiredLengthValueText(stiffenerResultsLoc.MinReqFlangeB);
            ReqFlangeB2.Text = CreateRequiredLengthValueText(stiffenerResultsHull.MinReqFlangeB);
            ReqFlangeT1.Text = CreateRequiredLengthValueText(stiffenerResultsLoc.MinReqFlangeT);
            ReqFlangeT2.Text = CreateRequiredLengthValueText(stiffenerResultsHull.MinReqFlangeT);

            // Section moduli go through the section-modulus formatter, which shows cubic
            // centimetres.
            ReqStiffSecMod1.Text = CreateRequiredSecModValueText(stiffenerResultsLoc.MinRequiredZ);
            ReqStiffSecMod2.Text = CreateRequiredSecModValueText(stiffenerResultsHull.MinRequiredZ);

            ReqStiff1PlateThick.Text = CreateRequiredLengthValueText(stiffenerResultsLoc.MinReqPlateThick);
            ReqStiff2PlateThick.Text = CreateRequiredLengthValueText(stiffenerResultsHull.MinReqPlateThick);

            // Extra calc and Present, even outside this calc, when changing stiffener type selection
            UpdateStiff1Slenderness();
            UpdateStiff2Slenderness();

            // Replaces the previous run's text with this run's messages.
            ErrorMessages.Text = errorMessages;
        }

        /// <summary>
        /// Turns a millimetre amount into display text. A value above 0 is divided by 1000 into the
        /// amount the Length constructor takes, e.g. 12.5 becomes 0.0125, and is formatted with
        /// "0.0" in the Length display unit. Zero, negatives, the -1 sentinels and NaN all give
        /// "N.A.".
        /// </summary>
        private string CreateRequiredLengthValueText(double reqValueInMillimeter)
        {
            string text;
            if (reqValueInMillimeter > 0)
            {
                Length requiredLength = new Length(reqValueInMillimeter / 1000);
                text = requiredLength.ToString("0.0", _displayCulture);
            } else
            {
                text = "N.A.";
            }
            return text;
        }

        /// <summary>
        /// Follows the same pattern for section modulus. A positive value is divided by 1,000,000
        /// before SectionModulus is constructed, e.g. 250 becomes 0.00025, and is formatted in the
        /// display unit that RunCalculation sets to cubic centimetres. Zero or less gives "N.A.".
        /// </summary>
        private string CreateRequiredSecModValueText(double reqValueInCentimeterSquared)
        {
            string text;
            if (reqValueInCentimeterSquared > 0)
            {
                SectionModulus requiredSecMod = new SectionModulus(reqValueInCentimeterSquared / 1000000);
                text = requiredSecMod.ToString("0.0", _displayCulture);
            }
            else
            {
                text = "N.A.";
            }
            return text;
        }

        /// <summary>
        /// Returns the box's length in the current Length display unit, which is millimetres once
        /// RunCalculation has set it. An empty box is first given the text "0 mm", so it shows zero
        /// afterwards. Text that fails to parse returns 0 and stays unchanged in the box.
        /// </summary>
        private double ParseLengthValue(TextBox input)
        {
            if(string.IsNullOrEmpty(input.Text))
            {
                input.Text = "0 mm";
            }
            try
            {
                return Quantity<Length>.Parse(input.Text, _displayCulture)
                    .GetDisplayUnitAmount(); // ie back to mm
            } catch(Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes "0 MPa" into an empty box before parsing, then hands the text to the string
        /// overload.
        /// </summary>
        private double ParseStressValue(TextBox input)
        {
            if (string.IsNullOrEmpty(input.Text))
            {
                input.Text = "0 MPa";
            }
            return ParseStressValue(input.Text);
        }
        
        /// <summary>
        /// Returns the stress in the Stress display unit, which is megapascals once RunCalculation
        /// has set it. Null, empty or unparseable text gives 0 without an exception, so a bad entry
        /// is treated as zero.
        /// </summary>
        private double ParseStressValue(string input)
        {
            if(string.IsNullOrEmpty(input))
            {
                return 0;
            }
            try
            {
                return Quantity<Stress>.Parse(input, _displayCulture)
                    .GetDisplayUnitAmount(); // ie back to MPa
            }
            catch (Exception)
            {
                return 0;
            }
        }

#endregion
}
}
