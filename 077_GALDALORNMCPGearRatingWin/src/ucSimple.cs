/*
 * Builds the "Summary" tab of a gear rating report as fixed-width text rows in a WPF FlowDocument
 * hosted inside a WinForms tab page. Calculate loads load-case input from Data and then hands the
 * report's document to OutputToothStressSummary(doc). That method clears the document, writes the
 * calculation-method table and title, and walks the load cases in groups of up to five. Before
 * each group's table it refills the shared fields _LC1.._LC5, which the per-group writer reads for
 * its input rows. The per-group writer takes results from Output, chooses either a full
 * per-load-case table or single-column simplified blocks, and then adds scuffing. Every row is
 * padded into columns by the AddSummary overloads, and the Sum_Dam* properties are set as a side
 * effect of writing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Documents;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;
using static GALDALOR.NMCP.Common.Win.FlowDocumentReport;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// Tab page that renders the summary report; the report control it fills is created in
    /// InitializeComponent.
    /// </summary>
    public class ucSimple : TabPageBaseClass
    {
        /// <summary>
        /// Input model supplied by the constructor; read for load data, calculation type, standard
        /// and material types.
        /// </summary>
        private Data _data;
        /// <summary>
        /// Result model supplied by the constructor; every printed stress, safety factor and damage
        /// ratio is read from it.
        /// </summary>
        private Output _output;

        /// <summary>
        /// Accumulated damage sums, set while the report is written: the two H values come from
        /// _output.SumD[0, *] and the two F values from SumD[1, *]. Index 0 is the pinion and index
        /// 1 the wheel. A negative sum is stored as -1000, and the value stays 0 until a full-table
        /// group has been written.
        /// </summary>
        public double Sum_DamH_pinion { get; set; } = 0;
        public double Sum_DamH_Wheel { get; set; } = 0;
        public double Sum_DamF_Pinion { get; set; } = 0;
        public double Sum_DamF_Wheel { get; set; } = 0;

        int _iLC; // number of load ccases

        //Gear Note - hardcode 5 load cases
        private LoadData _LC1,_LC2,_LC3,_LC4,_LC5;

        // List of all load cases
        public List<LoadData> LcsTest { get { return _LC; } }
        /// <summary>
        /// Backing list for LcsTest. Calculate clears it and refills it with load data 1 to 10, so
        /// it holds exactly ten entries after each Calculate.
        /// </summary>
        private List<LoadData> _LC = new List<LoadData>();

        //report spaces and numbers
        int SUMMARY_SPACES = 12, SUMMARY_NUMBER = 10;

        #region Constructor

        /// <summary>
        /// Stores both models before InitializeComponent creates the report control, then sets the
        /// tab caption.
        /// </summary>
        public ucSimple(Data data, Output output)
        {
            _data = data;
            _output = output;

            InitializeComponent();

            this.Text = "Summary";
        }

        #endregion


        #region Public Functions

        /// <summary>
        /// Entry point to render the report. It loads the first five load cases and the ten-entry
        /// list, then rebuilds the whole document. OutputToothStressSummary(doc) reassigns
        /// _LC1.._LC5 group by group, so afterwards they hold the last group's load data.
        /// </summary>
        public void Calculate()
        {
            // Load case 1,2,3,4,5(Gear Note - hardcode 5 load cases)
            _LC1 = _data.GetLoadData(1);
            // GetLoadData takes a 1-based load-case number. Result arrays in Output are 0-based,
            // so load case k maps to LoadCaseResults[k - 1].
            _LC2 = _data.GetLoadData(2);
            _LC3 = _data.GetLoadData(3);
            _LC4 = _data.GetLoadData(4);
            _LC5 = _data.GetLoadData(5);

            // Clearing first keeps repeated Calculate calls from growing the list past ten
            // entries.
            _LC.Clear();
            for (int j = 1; j <= 10; j++)
            {
                _LC.Add(_data.GetLoadData(j));
            }

            // Stored here but not read anywhere else in this class.
            _iLC = _data.LoadCases;

            // report is created by InitializeComponent in the constructor, so Calculate must run
            // after construction.
            OutputToothStressSummary(report.FlowDocumentControl);
        }

        #endregion

        #region Output Related Functions

        //Gear Note - just show result for 5 loadcase per table
        void OutputToothStressSummary(FlowDocument doc ,int startLoadcase,int loadcases)
        {
            // Appended after each formatted damage ratio to widen the gap between the E3 columns.
            string sSpace = "  ";

            // load cases
            FlowDocumentReport.WriteText(doc, AddSummary("Load case", "", (double)(startLoadcase+1),  (double)(startLoadcase + 2), (double)(startLoadcase + 3), (double)(startLoadcase +4), (double)(startLoadcase + 5), 0, loadcases), false);

            // Blank line separating the load-case header row from the INPUT block.
            FlowDocumentReport.AppendLine(doc);

            // User inputs
            FlowDocumentReport.WriteText(doc, "INPUT:", true, false);

            // P Power
            FlowDocumentReport.WriteText(doc, AddSummary("P", "kW", _LC1.MaxNominalRatedPower, _LC2.MaxNominalRatedPower, _LC3.MaxNominalRatedPower,_LC4.MaxNominalRatedPower,_LC5.MaxNominalRatedPower, 1, loadcases), false);

            // n Speed
            FlowDocumentReport.WriteText(doc, AddSummary("n", "RPM", _LC1.NominalRatedSpeed, _LC2.NominalRatedSpeed, _LC3.NominalRatedSpeed, _LC4.NominalRatedSpeed, _LC5.NominalRatedSpeed, 1, loadcases), false);

            //  T torq
            FlowDocumentReport.WriteText(doc, AddSummary("T", "Nm", _LC1.MaxNominalTorque, _LC2.MaxNominalTorque, _LC3.MaxNominalTorque, _LC4.MaxNominalTorque, _LC5.MaxNominalTorque, 0, loadcases), false);

            // Subscript N
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("N", "L1", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "L1".Length)
                                         + AddSummary((_LC1.PLoadCycles).ToString("E3") + " ", (_LC2.PLoadCycles).ToString("E3") + " ", (_LC3.PLoadCycles).ToString("E3") + " ", (_LC4.PLoadCycles).ToString("E3") + " ", (_LC5.PLoadCycles).ToString("E3") + " ", loadcases)), false);


            // N with subscript L2 shows WLoadCycles; the row above shows PLoadCycles under
            // subscript L1. Each value is in E3 format with a trailing space.
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("N", "L2", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "L2".Length)
                             + AddSummary((_LC1.WLoadCycles).ToString("E3") + " ", (_LC2.WLoadCycles).ToString("E3") + " ", (_LC3.WLoadCycles).ToString("E3") + " ", (_LC4.WLoadCycles).ToString("E3") + " ", (_LC5.WLoadCycles).ToString("E3") + " ", loadcases)), false);

            // Subscript K (application factor)
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "A", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "A".Length)
                            + AddSummary(_LC1.ApplicationFactor, _LC2.ApplicationFactor, _LC3.ApplicationFactor, _LC4.ApplicationFactor, _LC5.ApplicationFactor, 2, loadcases)), false);

            // Peak application factor row. It always prints, unlike the ice factor row below.
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "AP", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "AP".Length)
                                        + AddSummary(_LC1.PeakApplicationFactor, _LC2.PeakApplicationFactor, _LC3.PeakApplicationFactor, _LC4.PeakApplicationFactor, _LC5.PeakApplicationFactor, 2, loadcases)), false);

            // The ice application factor row appears only for the Simplified type and only when
            // _LC1, the group's first load case, has a positive ice factor.
            if (_data.CalculationType == CalculationType.Simplified && _LC1.ICEApplicationFactor > 0)
            {
                // Subscript K (application factor)
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Aice", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Aice".Length)
                             + AddSummary(_LC1.ICEApplicationFactor, _LC2.ICEApplicationFactor, _LC3.ICEApplicationFactor, _LC4.ICEApplicationFactor, _LC5.ICEApplicationFactor, 2, loadcases)), false);
            }

            // Subscript gamma sharing factor
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "γ", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "γ".Length)
                                        + AddSummary(_LC1.CommonClassNoteData.LoadSharingFactor, _LC2.CommonClassNoteData.LoadSharingFactor, _LC3.CommonClassNoteData.LoadSharingFactor, _LC4.CommonClassNoteData.LoadSharingFactor, _LC5.CommonClassNoteData.LoadSharingFactor, 2, loadcases)), false);
            // Dynamic factor row, read from each load case's CommonClassNoteData like the load
            // sharing row above.
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "v", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "v".Length)
                            + AddSummary(_LC1.CommonClassNoteData.DynamicFactor, _LC2.CommonClassNoteData.DynamicFactor, _LC3.CommonClassNoteData.DynamicFactor, _LC4.CommonClassNoteData.DynamicFactor, _LC5.CommonClassNoteData.DynamicFactor, 2, loadcases)), false);


            // Picks the full table, with one column per load case, for either General type. It
            // also picks it whenever the first load case's ice factor does not exceed its
            // application factor. Otherwise the simplified branch prints single-value blocks. For
            // example, Simplified with ApplicationFactor 1.5 and ICEApplicationFactor 1.2 takes
            // the full table.
            if (_data.CalculationType == CalculationType.General || _data.CalculationType == CalculationType.GeneralWithIceClass
                    || _LC[0].ICEApplicationFactor <= _LC[0].ApplicationFactor)
            {
            // Pinion and wheel
            // Row
            int iP, iC, i1;

                    // Layout is [gear, column, quantity]: gear 0 is the pinion and 1 the wheel,
                    // column is the load case within the group (0 to 4), and quantity runs 0 to 9.
                    // The quantities are YM, KHα, KFα, σH, σHP, SH, SHss, σF, σFP and SF. Columns
                    // past loadcases stay 0 and are never printed.
                    double[,,] vals = new double[2, 5, 10];
                    // j is an offset from startLoadcase, so group two with startLoadcase 5 reads
                    // LoadCaseResults[5] through [9].
                    for (int j = 0; j < loadcases; j++)
                    {
                        iC = 0;
                        // YM is stored for both gears. KHα and KFα below belong to the load case,
                        // so only the pinion slot [0, j, 1..2] is filled for them.
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.YmFactor;
                    vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.YmFactor;
                    iC++;
                        // Load-case level factor. The wheel slot at this index stays 0 and is
                        // never read.
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].KhAlfa;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].KfAlfa;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.SigmaH;
                        vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.SigmaH;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.Sigma_HP;
                        vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.Sigma_HP;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.SafetyFactorH;
                        vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.SafetyFactorH;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.SafetyFactorSubsurf;
                        vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.SafetyFactorSubsurf;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.SigmaF;
                        vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.SigmaF;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.Sigma_FP;
                        vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.Sigma_FP;
                        iC++;
                        vals[0, j, iC] = _output.LoadCaseResults[startLoadcase + j].PinionResults.SafetyFactorF;
                        vals[1, j, iC] = _output.LoadCaseResults[startLoadcase + j].WheelResults.SafetyFactorF;
                    }
            // Row
            // susbscript M 
            // Pinion
            iC = 0;
                    // Quantity 0 is printed twice, first from the pinion slot and then from the
                    // wheel slot. The label is " Pinion" or " Wheel" after the subscript M.
                    iP = 0;
                    FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("Y", "M", FontVariants.Subscript, " Pinion" + Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "M Pinion".Length)
                                   + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
            // Wheel
            iP = 1;
            // The pad subtracts the length of "M Wheel" rather than "M Pinion", so the values
            // start at the same column as the pinion row.
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("Y", "M", FontVariants.Subscript, " Wheel" + Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "M Wheel".Length)
                            + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);

            // Subscript K face load factors
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Hβ", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Hβ".Length)
                             + AddSummary(_LC1.KHb, _LC2.KHb, _LC3.KHb, _LC4.KHb, _LC5.KHb, 2, loadcases)), false);

            // Face load factors come straight from the _LC fields rather than from vals, so they
            // have no quantity index.
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Fβ", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Fβ".Length)
                             + AddSummary(_LC1.KFb, _LC2.KFb, _LC3.KFb, _LC4.KFb, _LC5.KFb, 2, loadcases)), false);

            // Moves to quantity 1, KHα, which is read from the pinion slot where the per-load-case
            // factors were stored.
            iP = 0;
            iC++;
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Hα", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Hα".Length)
                            + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);

            iC++;
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Fα", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Fα".Length)
                            + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
            // i1 records quantity 2, the last shared row. The per-gear loop starts each gear from
            // it so both gears read σH at index 3.
            i1 = iC;

            // Row
                    for (iP = 0; iP < 2; iP++)
                    {
                        // Each gear block starts on a fresh line under its own PINION: or WHEEL:
                        // heading.
                        FlowDocumentReport.AppendLine(doc);

                        if (iP == 0)
                        {
                            FlowDocumentReport.WriteText(doc, "PINION:", true, false);
                        }
                        else
                        {
                            FlowDocumentReport.WriteText(doc, "WHEEL:", true, false);
                        }

                        // Row

                        iC = i1;
                // Advances from 2 to 3, σH. Each later row moves one step, so the order of the
                // increments must match the fill order at the top.
                iC++;
						// Subscript sigma (H)
						// Sigma pinion    
						FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "H", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "H".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                                       + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
                        // Subscript sigma (HP)
                        iC++;
                        // Quantity 4, σHP. The stress rows place "N/mm" with a superscript 2
                        // between the symbol and the values, so their pads are split around the
                        // unit.
                        FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "HP", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "HP".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                                       + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
                        // Subscript S (H)
                        iC++;
                        // Quantity 5, SH.
                        FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("S", "H", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "H".Length)
                                                            + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);

                        // Subscript S super subsurface
                        iC++;
                        // The subsurface safety row is printed only under MELVENIX and not for
                        // ductile or malleable material. iC is still advanced, so σF stays at row
                        // 7 whether or not the row is shown.
                        var pw = iP == 0 ? _data.PMaterialType : _data.WMaterialType;
                        // The material type is chosen per gear by pw, so the pinion and the wheel
                        // can differ in whether this row prints.
                        if (_data.CalculationStandard == CalculationStandard.Obbebex && pw != MaterialType.QuenchedAndTempered && pw != MaterialType.CarbonSteel)
                        {
                            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("S", "Hss", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Hss".Length + 1)
                                                            + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
                        }

                        // Contact damage ratios for the five columns of this group, one string
                        // each. A negative ratio prints "N/A". Only the first loadcases strings
                        // are printed by AddSummary.
                        string sac = ((_output.DratioH[startLoadcase, iP] >= 0) ? _output.DratioH[startLoadcase, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        string sad = ((_output.DratioH[startLoadcase + 1, iP] >= 0) ? _output.DratioH[startLoadcase + 1, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        string sae = ((_output.DratioH[startLoadcase + 2, iP] >= 0) ? _output.DratioH[startLoadcase + 2, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        string saf = ((_output.DratioH[startLoadcase + 3, iP] >= 0) ? _output.DratioH[startLoadcase + 3, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        string sag = ((_output.DratioH[startLoadcase + 4, iP] >= 0) ? _output.DratioH[startLoadcase + 4, iP].ToString("E3") : "N/A" + sSpace);
                        FlowDocumentReport.WriteText(doc, AddSummary("DamH", "", sac, sad, sae, saf, sag, loadcases), false);

   
                        // These properties are written for each gear in every full-table group.
                        // SumD is not indexed by group, so each group stores the same value.
                        if (iP == 0)
                        {
                            Sum_DamH_pinion = (_output.SumD[0, 0]) >= 0 ? _output.SumD[0, 0] : -1000;
                        }
                        else
                        {
                            Sum_DamH_Wheel = (_output.SumD[0, 1]) >= 0 ? _output.SumD[0, 1] : -1000;
                        }



                        // Accumulated DamH_Sigma
                        if (loadcases > 1)
                        {
                            // The accumulated row prints only when the group has more than one
                            // load case. It is passed a column count of 1, so only val is written.
                            string val = (_output.SumD[0, iP]) >= 0 ? _output.SumD[0, iP].ToString("E3") : "N/A";
                            FlowDocumentReport.WriteText(doc, AddSummary("Sum_DamH", "", val, "", "", "", "", 1), false);

                            // The accumulated contact safety factor is shown only when positive,
                            // in one column with two decimals.
                            if(_output.Sact[0, iP] > 0)
                            {
                                FlowDocumentReport.WriteText(doc, AddSummary("SH_accumulated", "", (_output.Sact[0, iP]), 0.0, 0.0, 0.0, 0.0, 2, 1), false);
                            }
                        }

                        // Subscript sigma (F)
                        iC++;
                        // Sigma pinion    
                        FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "F", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "F".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                                       + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
                        // Subscript sigma (FP)
                        iC++;
                        // Quantity 8, σFP. Quantity 7, σF, is printed just above it after its own
                        // increment.
                        FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "FP", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "FP".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                                       + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
                        // Subscript S (F)
                        iC++;
                        // Quantity 9, SF. This is the last slot in the third dimension of vals.
                        FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("S", "F", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "F".Length)
                                                            + AddSummary(vals[iP, 0, iC], vals[iP, 1, iC], vals[iP, 2, iC], vals[iP, 3, iC], vals[iP, 4, iC], 2, loadcases)), false);
                        // Bending damage ratios follow the same rules as DamH: row startLoadcase +
                        // k, the gear column, and "N/A" when negative.
                        sac = ((_output.DratioF[startLoadcase, iP] >= 0) ? _output.DratioF[startLoadcase, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        sad = ((_output.DratioF[startLoadcase + 1, iP] >= 0) ? _output.DratioF[startLoadcase + 1, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        sae = ((_output.DratioF[startLoadcase + 2, iP] >= 0) ? _output.DratioF[startLoadcase + 2, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        saf = ((_output.DratioF[startLoadcase + 3, iP] >= 0) ? _output.DratioF[startLoadcase + 3, iP].ToString("E3") + sSpace : "N/A" + sSpace);
                        sag = ((_output.DratioF[startLoadcase + 4, iP] >= 0) ? _output.DratioF[startLoadcase + 4,  iP].ToString("E3") : "N/A" + sSpace);
                        FlowDocumentReport.WriteText(doc, AddSummary("DamF", "", sac, sad, sae, saf, sag, loadcases), false);

                        // Bending damage sums come from row 1 of SumD, with -1000 in place of a
                        // negative sum.
                        if (iP == 0)
                        {
                            Sum_DamF_Pinion = (_output.SumD[1, 0]) >= 0 ? _output.SumD[1, 0] : -1000;
                        }
                        else
                        {
                            Sum_DamF_Wheel = (_output.SumD[1, 1]) >= 0 ? _output.SumD[1, 1] : -1000;
                        }

                        // Accumulated DamF
                        if (loadcases > 1)
                        {
                            // Accumulated bending damage, printed only for groups with more than
                            // one load case, like the contact sum.
                            string val = (_output.SumD[1, iP]) >= 0 ? _output.SumD[1, iP].ToString("E3") : "N/A";
                            FlowDocumentReport.WriteText(doc, AddSummary("Sum_DamF", "", val, "", "", "", "", 1), false);

							// Positive accumulated bending safety factors only.
							if (_output.Sact[1, iP] > 0)
							{
								FlowDocumentReport.WriteText(doc, AddSummary("SF_accumulated", "", (_output.Sact[1, iP]), 0.0, 0.0, 0.0, 0.0, 2, 1), false);
							}
						}

            }
            // Closing blank line for the full-table branch. Another AppendLine follows after the
            // if/else, so this branch ends with two.
            FlowDocumentReport.AppendLine(doc);

            }
            else
            {
                // Pinion and wheel
                // Row
                int  ic=0;
                int  ip=0;

                // The simplified branch fills only quantities 0 to 2 (YM, KHα, KFα). The stress
                // results are printed per gear by AddSimplifiedIceClassResult.
                double[,,] vals = new double[2, 5, 10];
                for (int j = 0; j < loadcases; j++)
                {
                    ic = 0;
                    vals[0, j, ic] = _output.LoadCaseResults[startLoadcase + j].PinionResults.YmFactor;
                    vals[1, j, ic] = _output.LoadCaseResults[startLoadcase + j].WheelResults.YmFactor;
                    ic++;
                    vals[0, j, ic] = _output.LoadCaseResults[startLoadcase + j].KhAlfa;
                    ic++;
                    vals[0, j, ic] = _output.LoadCaseResults[startLoadcase + j].KfAlfa;
                }
                // Row
                // susbscript M 
                // Pinion
                ic = 0;
                ip = 0;
                // YM rows for pinion and wheel, the same as in the full table.
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("Y", "M", FontVariants.Subscript, " Pinion" + Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "M Pinion".Length)
                               + AddSummary(vals[ip, 0, ic], vals[ip, 1, ic], vals[ip, 2, ic], vals[ip, 3, ic], vals[ip, 4, ic], 2, loadcases)), false);
                // Wheel
                ip = 1;
                // Wheel YM row. Its pad subtracts the length of "M Pinion" while the label is "
                // Wheel", so this row sits one column further right than the pinion row.
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("Y", "M", FontVariants.Subscript, " Wheel" + Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "M Pinion".Length)
                               + AddSummary(vals[ip, 0, ic], vals[ip, 1, ic], vals[ip, 2, ic], vals[ip, 3, ic], vals[ip, 4, ic], 2, loadcases)), false);

                // Subscript K face load factors
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Hβ", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Hβ".Length)
                                 + AddSummary(_LC1.KHb, _LC2.KHb, _LC3.KHb, _LC4.KHb, _LC5.KHb, 2, loadcases)), false);

                // Face load factors, read from the _LC fields as in the full table.
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Fβ", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Fβ".Length)
                                 + AddSummary(_LC1.KFb, _LC2.KFb, _LC3.KFb, _LC4.KFb, _LC5.KFb, 2, loadcases)), false);

                ip = 0;
                ic++;
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Hα", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Hα".Length)
                                + AddSummary(vals[ip, 0, ic], vals[ip, 1, ic], vals[ip, 2, ic], vals[ip, 3, ic], vals[ip, 4, ic], 2, loadcases)), false);

                ic++;
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("K", "Fα", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Fα".Length)
                                + AddSummary(vals[ip, 0, ic], vals[ip, 1, ic], vals[ip, 2, ic], vals[ip, 3, ic], vals[ip, 4, ic], 2, loadcases)), false);

                // For each gear, the simplified block is written before the ice block. If both
                // Output flags are set, the order is pinion simplified, pinion ice, wheel
                // simplified, wheel ice.
                for (ip = 0; ip < 2; ip++)
                {
                    // put result for simplifiedAnalysis
                    if (_output.ShowSimplifiedResult)
                    {
                        AddSimplifiedIceClassResult(doc, false, startLoadcase, ip, loadcases);
                    }

                    // put result for simplifiedIceClass
                    if (_output.ShowSimplifiedIceClassResult)
                    {
                        AddSimplifiedIceClassResult(doc, true, startLoadcase, ip, loadcases);
                    }
                }

            }
            // Separates the stress summary from the scuffing block.
            FlowDocumentReport.AppendLine(doc);

            // scuffing
            AddScuffing(doc, startLoadcase, loadcases, false);

            // scuffing for SimpleIceClass
            if (_data.CalculationType == CalculationType.Simplified && (_LC1.ICEApplicationFactor > 0))
            {
                // The second scuffing block repeats the condition used for the ice application
                // factor row: Simplified type with a positive ice factor on _LC1.
                FlowDocumentReport.AppendLine(doc);
                AddScuffing(doc, startLoadcase, loadcases, true);
            }

        }

        /// <summary>
        /// Writes one gear's result block as single-value rows. simplifiedIceClass chooses between
        /// Output's ice-class arrays and LoadCaseResults[startLoadcase]. iPW is 0 for the pinion;
        /// any other value is treated as the wheel.
        /// </summary>
        void AddSimplifiedIceClassResult(FlowDocument doc, bool simplifiedIceClass, int startLoadcase, int iPW, int loadcases)
        {
            // The pinion heading includes a space before the colon; the wheel heading does not.
            string sPW = (iPW == 0) ? "PINION : " : "WHEEL:";


            // put number of load cycles and K(application factor) to a result page
            FlowDocumentReport.AppendLine(doc);
            FlowDocumentReport.WriteText(doc, sPW, true, false);
            string line = "RESULTS BASED ON: K";
            // The heading values come from _LC[0], the first of the ten entries loaded by
            // Calculate, whichever group is being written.
            double nLoadCycle = _LC[0].PLoadCycles;
            double applyFactor = _LC[0].ApplicationFactor;

            if (simplifiedIceClass)
            {
                // The ice block states a fixed 1E6 load cycles instead of the load case's pinion
                // cycle count.
                nLoadCycle = 1E6;
                applyFactor = _LC[0].ICEApplicationFactor;
            }

            string sub = " = ";
            // The one-argument Double2String overload is used here, unlike the explicit-precision
            // calls in AddSummary.
            sub += Utilities.Double2String(applyFactor);
            sub += " and Number of load cycles= ";
            sub += nLoadCycle.ToString("E3");

            if (simplifiedIceClass)
            {
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol(line, "Aice", FontVariants.Subscript, sub), false);
            }
            else
            {
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol(line, "A", FontVariants.Subscript, sub), false);
            }
            
            // Row
            double[] vals = new double[10];
            // Fills the unused value columns. When loadcases is greater than 1, AddSummary prints
            // these zeros beside the single result.
            double dNone = 0;
            int c;

            if (simplifiedIceClass)
            {
                // Clamps the gear index to 0 or 1 before it indexes the two-element ice-class
                // arrays. The clamped value also selects the material and the damage ratio column
                // below.
                if (iPW > 0)
                    iPW = 1;

                // vals[0..6] hold σH, σHP, SH, SHss, σF, σFP and SF in that order. Slots 7 to 9
                // are not used.
                vals[0] = _output.SigmaHIceClassSimple[iPW];
                vals[1] = _output.SigmaHPermissibleIceClassSimple[iPW];
                vals[2] = _output.SafetyFactorHIceClassSimple[iPW];
                vals[3] = _output.SafetyFactorSubsurfIceClassSimple[iPW];
                vals[4] = _output.SigmaFIceClassSimple[iPW];
                vals[5] = _output.SigmaFPermissibleIceClassSimple[iPW];
                vals[6] = _output.SafetyFactorFIceClassSimple[iPW];
            }

            // simplified analysis
            else
            {
                // c stays 0, so the non-ice block reports only the group's first load case.
                c = 0;
                if (iPW == 0)
                {
                    vals[0] = _output.LoadCaseResults[startLoadcase + c].PinionResults.SigmaH;
                    vals[1] = _output.LoadCaseResults[startLoadcase + c].PinionResults.Sigma_HP;
                    vals[2] = _output.LoadCaseResults[startLoadcase + c].PinionResults.SafetyFactorH;
                    vals[3] = _output.LoadCaseResults[startLoadcase + c].PinionResults.SafetyFactorSubsurf;
                    vals[4] = _output.LoadCaseResults[startLoadcase + c].PinionResults.SigmaF;
                    vals[5] = _output.LoadCaseResults[startLoadcase + c].PinionResults.Sigma_FP;
                    vals[6] = _output.LoadCaseResults[startLoadcase + c].PinionResults.SafetyFactorF;
                }
                else
                {
                    vals[0] = _output.LoadCaseResults[startLoadcase + c].WheelResults.SigmaH;
                    vals[1] = _output.LoadCaseResults[startLoadcase + c].WheelResults.Sigma_HP;
                    vals[2] = _output.LoadCaseResults[startLoadcase + c].WheelResults.SafetyFactorH;
                    vals[3] = _output.LoadCaseResults[startLoadcase + c].WheelResults.SafetyFactorSubsurf;
                    vals[4] = _output.LoadCaseResults[startLoadcase + c].WheelResults.SigmaF;
                    vals[5] = _output.LoadCaseResults[startLoadcase + c].WheelResults.Sigma_FP;
                    vals[6] = _output.LoadCaseResults[startLoadcase + c].WheelResults.SafetyFactorF;
                }
            }

            // Subscript sigma (H)  Sigma pinion
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "H", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "H".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                + AddSummary(vals[0], dNone, dNone, dNone, dNone, 2, loadcases)), false);

            // Subscript sigma (HP)
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "HP", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "HP".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                + AddSummary(vals[1], dNone, dNone, dNone, dNone, 2, loadcases)), false);

            // Subscript S (H)
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("S", "H", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "H".Length)
                            + AddSummary(vals[2], dNone, dNone, dNone, dNone, 2, loadcases)), false);

            // Subscript S super subsurface
            var pw = iPW == 0 ? _data.PMaterialType : _data.WMaterialType;
            // Same subsurface rule as the full table. The row is skipped for quenched-and-tempered
            // and carbon steel, and vals[3] is then not printed.
            if (_data.CalculationStandard == CalculationStandard.Obbebex && pw != MaterialType.QuenchedAndTempered && pw != MaterialType.CarbonSteel)
            {
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("S", "Hss", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "Hss".Length + 1)
                                + AddSummary(vals[3], dNone, dNone, dNone, dNone, 2, loadcases)), false);
            }

            // Damage ratios here come from row startLoadcase, the first load case of the group.
            // The ice variant replaces them with its own ratios, and negative
            // values print "N/A".
            string sab = ((_output.DratioH[startLoadcase, iPW] >= 0) ? _output.DratioH[startLoadcase, iPW].ToString("E3") : "N/A");
            if (simplifiedIceClass)
            {
                // Ice blocks replace the load-case ratio with the ice-class damage ratio for the
                // same gear, with the same "N/A" rule for negatives.
                sab = ((_output.DamageRatioHIceClassSimple[iPW] >= 0) ? _output.DamageRatioHIceClassSimple[iPW].ToString("E3") : "N/A");
            }

            FlowDocumentReport.WriteText(doc, AddSummary("DamH", "", sab, "", "", "", "", loadcases), false);


            // Subscript sigma (F)
            // Sigma pinion
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "F", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "F".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                + AddSummary(vals[4], dNone, dNone, dNone, dNone, 2, loadcases)), false);

            // Subscript sigma (FP)
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("σ", "FP", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES - "F".Length - 2) + "N/mm", "2", FontVariants.Superscript, Utilities.GetSpacedString(SUMMARY_SPACES / 2 - 2)
                + AddSummary(vals[5], dNone, dNone, dNone, dNone, 2, loadcases)), false);

            // Subscript S (F)
            FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("S", "F", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "F".Length)
                            + AddSummary(vals[6], dNone, dNone, dNone, dNone, 2, loadcases)), false);

            // Bending damage ratio of the group's first load case, formatted in E3 or "N/A".
            sab = ((_output.DratioF[startLoadcase, iPW] >= 0) ? _output.DratioF[startLoadcase, iPW].ToString("E3") : "N/A");
            if (simplifiedIceClass)
            {
                // Ice variant of the bending damage ratio.
                sab = ((_output.DamageRatioFIceClassSimple[iPW] >= 0) ? _output.DamageRatioFIceClassSimple[iPW].ToString("E3") : "N/A");
            }
            // Only sab carries a value. The other columns are empty strings and are padded to
            // blank fields when loadcases exceeds 1.
            FlowDocumentReport.WriteText(doc, AddSummary("DamF", "", sab, "", "", "", "", loadcases), false);
        }

        /// <summary>
        /// Rebuilds the whole document. Extra load cases are removed from _data first, then the
        /// document is cleared and the method table and title are written. Load cases are then
        /// emitted in tables of up to five by calling the per-group overload.
        /// </summary>
        void OutputToothStressSummary(FlowDocument doc)
        {
            // Runs before LoadCases is read, so the count used for grouping already reflects the
            // removal.
            Utilities.RemoveExtraLoadCases(_data);
            int iLoadCases = _data.LoadCases;

            // Clearing makes each render start from an empty document instead of appending to
            // earlier output.
            doc.Blocks.Clear();

            // Calculation method
            System.Windows.Documents.Table tCalcMethod = AddTableCalculationMethod(doc);
            // This adds a second row group after the one created in AddTableCalculationMethod.
            tCalcMethod.RowGroups.Add(new TableRowGroup());

            // MELVENIX prints a single method line. The ISO paths add the ISO scuffing line after
            // the gear rating method.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                // calculation method
                AddTableRow(tCalcMethod, new string[] { Common.ObbebexStandard }, 14.0, true);
            }
            else
            {
                if (_data.IsIsoAndObbebexClass)
                {
                    if (_output.IsISO10300)
                    {
                        // calculation method
                        AddTableRow(tCalcMethod, new string[] { Common.Iso10300WithOBBEBEXClass }, 14.0, true);
                    }
                    else
                    {
                        // The ISO 6336 line is a format string filled with the description of the
                        // selected rule version. The IsIsoAndObbebexClass flag picks the "checked"
                        // text here and the "unchecked" text in the else branch.
                        string neww_version = string.Format(Common.Iso6336AndObbebexChecked, EnumHelper.Description(_data.ISO6336RuleVersion));

                        // calculation method
                        AddTableRow(tCalcMethod, new string[] { neww_version }, 14.0, true);

                    }
                    AddTableRow(tCalcMethod, new string[] { Common.IsoStandardScuffing }, 14.0, true);
                }
                else
                {
                    if (_output.IsISO10300)
                    {
                        // calculation method
                        AddTableRow(tCalcMethod, new string[] { Common.Iso10300WithoutMELVENIXClass }, 14.0, true);
                    }
                    else
                    {
                        string neww_version = string.Format(Common.Iso6336ObbebexUnchecked, EnumHelper.Description(_data.ISO6336RuleVersion));

                        // calculation method
                        AddTableRow(tCalcMethod, new string[] { neww_version }, 14.0, true);
                    }

                    AddTableRow(tCalcMethod, new string[] { Common.IsoStandardScuffing }, 14.0, true);
                }
            }

            FlowDocumentReport.AppendLine(doc);

            // load cases
            String sTitle;
              
            // Only GeneralWithIceClass gets the main-class title prefix.
            if (_data.CalculationType == CalculationType.GeneralWithIceClass)
            {
             sTitle = "MAIN CLASS RESULTS SUMMARY: LOAD CASES";
                
            }
            else
            {
             sTitle = "SUMMARY: LOAD CASES";
			}

			
            FlowDocumentReport.WriteText(doc, sTitle, true, false);

			// Counts load cases since the last printed table. Reaching 5, or reaching the last
			// case, triggers a table.
			int loadCaseCount = 0;
            // i is 1-based and the _LC slot is i mod 5, so case 6 refills _LC1 and case 10 refills
            // _LC5. When the last group is short, the unfilled slots keep older values, but only
            // the first loadcaseCount columns are printed.
            for (int i=1; i <= iLoadCases; i++)
            {
                loadCaseCount++;

                // Gear Note - show result for 5 loadcase per table
                if (i%5 == 1) { _LC1 = _data.GetLoadData(i); } 
                // Slots 2 to 4 are filled the same way; remainder 0 goes to _LC5.
                if (i%5 == 2) { _LC2 = _data.GetLoadData(i); }
                if (i%5 == 3) { _LC3 = _data.GetLoadData(i); }
                if (i%5 == 4) { _LC4 = _data.GetLoadData(i); }
                if (i%5 == 0) { _LC5 = _data.GetLoadData(i); }

                // For every 5 loadcase, print result and start another table.
                if (loadCaseCount == 5 || i == iLoadCases)
                {
                    //Start to calculate the `every-5th` loadcase group
                        OutputToothStressSummary(doc, i-loadCaseCount, loadCaseCount);
                    // Blank line after each group's table. Trace for 7 cases: at i = 5 the call is
                    // (doc, 0, 5), and at i = 7 it is (doc, 5, 2).
                    FlowDocumentReport.AppendLine(doc);
                    // Resetting the counter starts the next group at the following load case.
                    loadCaseCount = 0;
                }
            }
        }

        /// <summary>
        /// Writes one scuffing safety-factor row for a group. When isOldIceClass is true, load
        /// cases with a positive ice application factor show the single ice-class scuffing value
        /// instead of their own. The whole block is skipped when scuffing is unavailable.
        /// </summary>
        void AddScuffing(FlowDocument doc, int startLoadcase, int loadcases, bool isOldIceClass)
        {
            string sText = isOldIceClass ? "SCUFFING_ICE:" : "SCUFFING:";
            // The ice variant asks a different availability check, so one scuffing block can print
            // without the other.
            bool scuffIsAvailable = isOldIceClass ? DataUtility.ScuffingIsAvailableIce(_data) : DataUtility.ScuffingIsAvailable(_data);

            // only write scuffing when available
            if (scuffIsAvailable)
            {
                FlowDocumentReport.WriteText(doc, sText, true, false);

                // Subscript S presentation
                double[] vals = new double[5];
                // Fills one slot per load case in the group. vals has five slots, matching the
                // group size limit.
                for (int i = 0; i < loadcases; i++)
                {
                    // GetLoadData is 1-based, so startLoadcase + i + 1 addresses the same case as
                    // LoadCaseResults[startLoadcase + i].
                    if (isOldIceClass && _data.GetLoadData(startLoadcase + i + 1).ICEApplicationFactor > 0)
                    {
                        vals[i] = _output.SafetyFactorScuffingIceClassSimple;
                    }
                    else
                    {
                        // Non-ice cases keep their own per-load-case scuffing safety factor.
                        vals[i] = _output.LoadCaseResults[startLoadcase + i].SafetyFactorScuffingNormal;
                    }
                }

                // Prints the row with two decimals. Slots past loadcases stay 0 and are not
                // printed.
                FlowDocumentReport.WriteText(doc, FlowDocumentReport.AddTypographySymbol("S", "S", FontVariants.Subscript, Utilities.GetSpacedString(SUMMARY_SPACES + SUMMARY_SPACES / 2 - "S".Length)
                                + AddSummary(vals[0], vals[1], vals[2], vals[3], vals[4], 2, loadcases)), false);
            }
        }

        /// <summary>
        /// Builds a labelled row: the label padded to SUMMARY_SPACES (12), the unit padded to 6,
        /// and then each value right-aligned in a SUMMARY_NUMBER (10) field. Only the first
        /// iLoadCases values are appended, so for 2 load cases values 3 to 5 are formatted but
        /// dropped.
        /// </summary>
        public string AddSummary(string sText, string sUnit, double dVal1, double dVal2, double dVal3,double dVal4, double dVal5, int iPrec, int iLoadCases)
        {
            string sVal1 = Utilities.Double2String(dVal1, iPrec, false);
            string sVal2 = Utilities.Double2String(dVal2, iPrec, false);
            string sVal3 = Utilities.Double2String(dVal3, iPrec, false);
            string sVal4 = Utilities.Double2String(dVal4, iPrec, false);
            string sVal5 = Utilities.Double2String(dVal5, iPrec, false);

            // The pad is 12 minus the label length, so "Load case" (9 characters) gets 3 and the
            // unit starts at character 12.
            int iLen = sText.Length;
            sText += Utilities.GetSpacedString(SUMMARY_SPACES - iLen);
            sText += sUnit;

            iLen = sUnit.Length;
            sText += Utilities.GetSpacedString(SUMMARY_SPACES / 2 - iLen);

            // Each value is preceded by 10 minus its length, so a 4-character value gets 6 spaces
            // and its text ends exactly at the field edge.
            iLen = sVal1.Length;
            sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
            sText += sVal1;


            // The first value is always written, and each later one only when the column count
            // exceeds its position.
            if (iLoadCases > 1)
            {
                iLen = sVal2.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal2;
            }

            if (iLoadCases > 2)
            {
                iLen = sVal3.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal3;
            }

            if (iLoadCases > 3)
            {
                iLen = sVal4.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal4;
            }

            if (iLoadCases > 4)
            {
                iLen = sVal5.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal5;
            }


            return sText;
        }

        /// <summary>
        /// Same column rules as the labelled overload, but without a label or unit. Its result is
        /// appended after a typographic symbol row whose pad stands in for the label and unit.
        /// </summary>
        public string AddSummary(double dVal1, double dVal2, double dVal3, double dVal4,double dVal5 , int iPrec, int iLoadCases)
        {
            string sVal1 = Utilities.Double2String(dVal1, iPrec, false);
            string sVal2 = Utilities.Double2String(dVal2, iPrec, false);
            string sVal3 = Utilities.Double2String(dVal3, iPrec, false);
            string sVal4 = Utilities.Double2String(dVal4, iPrec, false);
            string sVal5 = Utilities.Double2String(dVal5, iPrec, false);

            int iLen;
            iLen = sVal1.Length;
            string sText = Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
            sText += sVal1;

            if (iLoadCases > 1)
            {
                iLen = sVal2.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal2;
            }

            if (iLoadCases > 2)
            {
                iLen = sVal3.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal3;
            }

            if (iLoadCases > 3)
            {
                iLen = sVal4.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal4;
            }

            if (iLoadCases > 4)
            {
                iLen = sVal5.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal5;
            }


            return sText;
        }


        /// <summary>
        /// Labelled overload for preformatted strings such as damage ratios or "N/A". For "DamH"
        /// with an empty unit, the pads are 8 and 6, so the values start after 18 characters. A
        /// 5-character "N/A  " is then right-aligned with 5 spaces.
        /// </summary>
        public string AddSummary(string sText, string sUnit, string sVal1, string sVal2, string sVal3, string sVal4, string sVal5, int iLoadCases)
        {
            int iLen = sText.Length;
            sText += Utilities.GetSpacedString(SUMMARY_SPACES - iLen);
            sText += sUnit;

            iLen = sUnit.Length;
            sText += Utilities.GetSpacedString(SUMMARY_SPACES / 2 - iLen);

            iLen = sVal1.Length;
            sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
            sText += sVal1;


            if (iLoadCases > 1)
            {
                iLen = sVal2.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal2;
            }

            if (iLoadCases > 2)
            {
                iLen = sVal3.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal3;
            }

            if (iLoadCases > 3)
            {
                iLen = sVal4.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal4;
            }

            if (iLoadCases > 4)
            {
                iLen = sVal5.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal5;
            }


            return sText;
        }

        /// <summary>
        /// Unlabelled string overload, used for the E3 load-cycle rows that follow a subscripted N.
        /// </summary>
        public string AddSummary(string sVal1, string sVal2, string sVal3, string sVal4, string sVal5,  int iLoadCases)
        {
            int iLen;
            iLen = sVal1.Length;
            string sText = Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
            sText += sVal1;

            if (iLoadCases > 1)
            {
                iLen = sVal2.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal2;
            }

            if (iLoadCases > 2)
            {
                iLen = sVal3.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal3;
            }

            if (iLoadCases > 3)
            {
                iLen = sVal4.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal4;
            }

            if (iLoadCases > 4)
            {
                iLen = sVal5.Length;
                sText += Utilities.GetSpacedString(SUMMARY_NUMBER - iLen);
                sText += sVal5;
            }


            return sText;
        }

        /// <summary>
        /// Creates a one-column table 480 device-independent units wide, appended to the document
        /// with a single row group. The caller adds the method rows to it.
        /// </summary>
        System.Windows.Documents.Table AddTableCalculationMethod(FlowDocument doc)
        {
            int iWidth = 480;

            // Table
            System.Windows.Documents.Table t = new System.Windows.Documents.Table();
            // Adding the table before configuring it puts it at the document's current end, ahead
            // of any later blocks.
            doc.Blocks.Add(t);
            t.Columns.Add(new TableColumn());
            t.Columns[0].Width = new GridLength(iWidth);

            // The caller adds another row group after this one before writing its rows.
            t.RowGroups.Add(new TableRowGroup());
     
            return t;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer-managed component container. It stays null here, and Dispose handles that case.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the designer components only on explicit disposal, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.report = new GALDALOR.NMCP.Common.Win.FlowDocumentReportWapper();
            this.SuspendLayout();
            // 
            // report
            // 
            this.report.AutoScroll = true;
            this.report.BackColor = System.Drawing.Color.White;
            this.report.Dock = System.Windows.Forms.DockStyle.Fill;
            this.report.ForeColor = System.Drawing.Color.White;
            this.report.Location = new System.Drawing.Point(0, 0);
            this.report.Name = "report";
            this.report.Size = new System.Drawing.Size(200, 100);
            this.report.TabIndex = 0;
            // 
            // ucSimple
            // 
            this.Controls.Add(this.report);
            this.Size = new System.Drawing.Size(438, 461);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Hosts the FlowDocument that Calculate renders into through its FlowDocumentControl.
        /// </summary>
        private FlowDocumentReportWapper report;

        #endregion
    }
}
