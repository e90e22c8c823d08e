/*
 * Builds the ice-class result view for a gear rating: a text report in a flow document on the left
 * and four stress charts on the right, one each for contact and tooth root stress on pinion and
 * wheel. The constructor only stores the input `Data` and the calculated `Output`. `ShowResult`
 * must be called afterwards to fill the view. Both the report and the charts read these two
 * objects, treating index 0 of the per-gear arrays as the pinion and index 1 as the wheel. They
 * draw nothing unless `CalculationType` is `GeneralWithIceClass`. `CreateIceTextResult` also
 * builds a fuller printer version, and `GetImage` exports a chart by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using TextAlignment = System.Windows.TextAlignment;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucIceResult : TabPageBaseClass
    {
        /// <summary>
        /// Input model read by both the report and the charts: the ice-class inputs in
        /// `IceClassData`, the required safety factors, the calculation standard, and the
        /// calculation type that gates all output. The reference is set once in the constructor.
        /// </summary>
        private readonly Data _data;
        /// <summary>
        /// Calculated results. Damage-ratio arrays and the two-row S-N point arrays are indexed by
        /// gear here, with 0 for the pinion and 1 for the wheel. Scalar results such as the
        /// scuffing safety factor apply to the pair.
        /// </summary>
        private readonly Output _output;

        /// <summary>
        /// Nothing is rendered here. Callers must call `ShowResult` afterwards, because the report
        /// and charts stay empty until then.
        /// </summary>
        public ucIceResult(Data data, Output output)
        {
            InitializeComponent();

            _data = data;
            // The stored data is passed to `RemoveExtraLoadCases` once, at construction, before
            // any report or chart reads it.
            Utilities.RemoveExtraLoadCases(_data);
            _output = output;
            Text = @"Ice Class Result";
        }

        /// <summary>
        /// Fills the report first, then both contact-stress charts, then both tooth-root charts.
        /// Each step clears its own target before writing, so calling this again redraws from the
        /// current data instead of appending.
        /// </summary>
        public void ShowResult()
        {
            ShowTextResult();
            ShowContactStressChartResult();
            ShowToothRootChartResutl();
        }

        #region FlowDocument
        /// <summary>
        /// Writes the ice-class report into the given document. With `toPrinter` false (the
        /// on-screen case), only the calculated-results table is written. With `toPrinter` true,
        /// the method also adds a leading blank line, a three-column input-parameter table and a
        /// "Calculated Results … Criterion" heading row. Result rows that carry a criterion pass a
        /// symbol built from a boolean to `AddCriterionSymbol`, centred in the fourth column.
        /// </summary>
        public void CreateIceTextResult(FlowDocument doc, bool toPrinter)
        {
            // Column widths for label, value, unit and criterion. The input table uses only the
            // first three; the results table uses all four. `col1Width` is a double and the others
            // are ints converted by the `GridLength` constructor.
            var col1Width = 300d;
            var col2Width = 170;
            var col3Width = 80;
            var col4Width = 80;

            // The document is cleared before the calculation-type check. A calculation without ice
            // class therefore leaves an empty document rather than an earlier report.
            doc.Blocks.Clear();

            var header = "Ice class results";
            if (_data.CalculationType != CalculationType.GeneralWithIceClass)
                return;

            // The printed report gets a blank line before the main title; the on-screen one starts
            // directly with the title.
            if (toPrinter)
            {
                FlowDocumentReport.AppendLine(doc);
            }

            FlowDocumentReport.WriteText(doc, header, isMainTitle: true);
            if (toPrinter)
            {
                // Input-parameter table, printer only. Each row is label, value, unit; rows built
                // with `AddTypographySymbol` render the symbol's subscript part in subscript.
                Table table0 = new Table();
                doc.Blocks.Add(table0);
                table0.Columns.Add(new TableColumn());
                table0.Columns.Add(new TableColumn());
                table0.Columns.Add(new TableColumn());
                table0.Columns[0].Width = new GridLength(col1Width);
                table0.Columns[1].Width = new GridLength(col2Width);
                table0.Columns[2].Width = new GridLength(col3Width);
                table0.RowGroups.Add(new TableRowGroup());
                // Section heading row for the inputs, passed 14 and true as extra arguments and
                // then set to italic through the returned row.
                var row = FlowDocumentReport.AddTableRow(table0, new string[]
                {
                    "Input parameters:",
                    string.Empty,
                    string.Empty,
                }, 14, true);
                row.FontStyle = FontStyles.Italic;
                FlowDocumentReport.AddTableRow(table0, new string[]
                {
                    "Ice Class notation:",
                    _data.IceClassData.IceClassNotation, "-"
                });
                // The ice-breaker row appears only for a polar ice class, and it prints the
                // boolean as text, "True" or "False".
                if (_data.IceClassData.IsPolarIceClass)
                    FlowDocumentReport.AddTableRow(table0, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Is ice breaker", "", FontVariants.Subscript),
                        new Paragraph(new Run((_data.IceClassData.IsIceBreaker).ToString())), new Paragraph(new Run("-")),
                    });

                // Power, speeds and torque use the "F2" format, so 1234.5 prints as "1234.50".
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Pinion power (bollard condition), P", "b", FontVariants.Subscript, ":"),
                    new Paragraph(new Run(_data.IceClassData.PowerBollardCondition.ToString("F2"))), new Paragraph(new Run("kW")),
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Pinion speed (bollard condition), n", "b", FontVariants.Subscript, ":"),
                    new Paragraph(new Run((_data.IceClassData.PinionSpeedBollardCondition.ToString("F2")))),
                    new Paragraph(new Run("RMP")),
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Pinion torque (bollard condition), Q", "b", FontVariants.Subscript, ":"),
                    new Paragraph(new Run((_data.IceClassData.TorqueOnPinion.ToString("F2")))), new Paragraph(new Run("Nm")),
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller type"),
                    new Paragraph(new Run((_data.IceClassData.PropellerType))), new Paragraph(new Run("-")),
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller location"),
                    new Paragraph(new Run((_data.IceClassData.PropellerLocation))), new Paragraph(new Run("-")),
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller application"),
                    new Paragraph(new Run((_data.IceClassData.PropellerApplication))), new Paragraph(new Run("-")),
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller speed (bollard condition), n", "pb", FontVariants.Subscript, ":"),
                    new Paragraph(new Run(_data.IceClassData.PropSpeedBollardConditon.ToString("F2"))), new Paragraph(new Run("RPM")),
                });
                // `Twin` holds the number of pinions on the wheel; it prints with the default
                // integer formatting.
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Number of pinions on wheel, i"),
                    new Paragraph(new Run(_data.IceClassData.Twin.ToString())),
                    new Paragraph(new Run("-")),
                });
                // Ratios in this table use three decimals ("F3"), while dimensional values use
                // two.
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Mass moment of inertia ratio, I/I", "t", typographySymbolSubscript: FontVariants.Subscript),
                    new Paragraph(new Run((_data.IceClassData.InertiaRatio.ToString("F3")))), new Paragraph(new Run("-"))
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller diameter, D", "P", FontVariants.Subscript, ":"),
                    new Paragraph(new Run((_data.IceClassData.PropellerDiameter.ToString("F2")))), new Paragraph(new Run("m"))
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller hub ratio, D", "Hub", FontVariants.Subscript, "/D", "P", FontVariants.Subscript,
                        ":"),
                    new Paragraph(new Run((_data.IceClassData.HubRatio.ToString("F3")))), new Paragraph(new Run("-"))
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller pitch ratio, P", "0.7", FontVariants.Subscript, "/D", "P", FontVariants.Subscript, ":"),
                    new Paragraph(new Run((_data.IceClassData.PitchRatio.ToString("F3")))), new Paragraph(new Run("-"))
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Depth of prop. centerline, h", "0", typographySymbolSubscript: FontVariants.Subscript, typilogrhySymbolMid: ":"),
                    new Paragraph(new Run((_data.IceClassData.DepthOfPropellerCentreline_LIWL.ToString("F2")))), new Paragraph(new Run("m"))
                });
                // `LoadBlockNumbers` also sets how many per-block rows the results table writes
                // later, so the per-block arrays must hold at least this many entries.
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Number of load bins for ice load spectrum"),
                    new Paragraph(new Run(_data.IceClassData.LoadBlockNumbers.ToString())), new Paragraph(new Run("-"))
                });
                // `KaOpt` and the three `KhBeta` factors use default `ToString` formatting, unlike
                // the fixed two decimals used for the `KfBeta` rows.
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Application factor optimised., K", "Aopt", typographySymbolSubscript: FontVariants.Subscript),
                    new Paragraph(new Run(_data.IceClassData.KaOpt.ToString())), new Paragraph(new Run("-"))
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Face load factor at MCR bollard condition, K", "Hβ1", typographySymbolSubscript: FontVariants.Subscript),
                    new Paragraph(new Run(_data.IceClassData.KhBetaMCR.ToString())), new Paragraph(new Run("-"))
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Face load factor at optimized K", "Aopt", typographySymbolSubscript: FontVariants.Subscript, ", K",
                        "Hβ2", FontVariants.Subscript),
                    new Paragraph(new Run(_data.IceClassData.KhBetaOpt.ToString())), new Paragraph(new Run("-"))
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Face load factor at max. ice load, K", "Hβ3", typographySymbolSubscript: FontVariants.Subscript),
                    new Paragraph(new Run(_data.IceClassData.KhBetaIce.ToString())), new Paragraph(new Run("-"))
                });
                // The three tooth-root face load factors are listed only when `InputKfBeta` is
                // set.
                if(_data.IceClassData.InputKfBeta)
                {
                    FlowDocumentReport.AddTableRow(table0, new[]
                                                           {
                                                               FlowDocumentReport.
                                                                   AddTypographySymbol("Face load factor (tooth root) at MCR bollard condition, K", "Fβ1", FontVariants.Subscript),
                                                               new Paragraph(new Run(_data.IceClassData.KfBetaMcr.ToString("F2"))), new Paragraph(new Run("-"))
                                                           });
                    FlowDocumentReport.AddTableRow(table0, new[]
                                                           {
                                                               FlowDocumentReport.
                                                                   AddTypographySymbol("Face load factor (tooth root) at optimized K", "Aopt", FontVariants.Subscript,
                                                                       ", K", "Fβ2", FontVariants.Subscript),
                                                               new Paragraph(new Run(_data.IceClassData.KfBetaOpt.ToString("F2"))), new Paragraph(new Run("-"))
                                                           });
                    FlowDocumentReport.AddTableRow(table0, new[]
                                                           {
                                                               FlowDocumentReport.
                                                                   AddTypographySymbol("Face load factor (tooth root) at max. ice load, K", "Fβ3", FontVariants.Subscript),
                                                               new Paragraph(new Run(_data.IceClassData.KfBetaMaxIce.ToString("F2"))), new Paragraph(new Run("-"))
                                                           });
                }
                // Rows depend on the standard. With `IsISO10300` the effective face width row is
                // shown; otherwise the load-sharing factor and the two mean-stress-influence rows
                // are shown instead. A report never carries both groups.
                if (_output.IsISO10300)
                    FlowDocumentReport.AddTableRow(table0,
                        new Paragraph[]
                        {
                            FlowDocumentReport.AddTypographySymbol("Effective face width of virtual cylindrical gear at K",
                                "Aopt", FontVariants.Subscript, " in % of b, bv", "eff", FontVariants.Subscript),
                            new Paragraph(new Run(_data.IceClassData.BveffOpt.ToString("F2"))), new Paragraph(new Run("%"))
                        });
                // A load-case number of 0 selects bollard condition. Any other value prints with
                // no space after the dot, for example 3 gives "Load case no.3".
                var bulkTempLoad = "Load case no." + _data.IceClassData.LcNoForBulkTemp;
                if (_data.IceClassData.LcNoForBulkTemp == 0)
                    bulkTempLoad = "Bollard condition";
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    "Load no. for bulk temp. calc.:",
                    bulkTempLoad,"-"
                });

                // The oil temperature prints with default formatting, so it may show many
                // decimals.
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Oil temp., θ", "oil_ice", typographySymbolSubscript: FontVariants.Subscript),
                    new Paragraph(new Run(_data.Theta_oil_ice.ToString())),
                    new Paragraph(new Run("deg C"))
                });
                // Load-sharing factor row, only when the calculation is not ISO 10300.
                if(!_output.IsISO10300)
                    FlowDocumentReport.AddTableRow(table0,
                                                   new Paragraph[]
                                                   {
                                                       FlowDocumentReport.AddTypographySymbol("Load sharing factor, K",
                                                                                              "γ",
                                                                                              FontVariants.
                                                                                                  Subscript),
                                                       new Paragraph(new Run(_data.IceClassData.CommonClassNoteData.
                                                                                  LoadSharingFactor.ToString())),
                                                       new Paragraph(new Run("-"))
                                                   });

                // Stiffness and dynamic-factor rows are printed for every standard, using two
                // decimals.
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Max. single pair stiffness, C'"),
                    new Paragraph(new Run(_data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness.ToString("F2"))),
                    new Paragraph(new Run("-")),
                });
                FlowDocumentReport.AddTableRow(table0, new[]
                                                       {
                                                           FlowDocumentReport.AddTypographySymbol("Mean mesh stiffness, C",
                                                                                                  "γ",
                                                                                                  FontVariants.
                                                                                                      Subscript),
                                                                new Paragraph(new Run(_data.IceClassData.CommonClassNoteData.MeanMeshStiffness.ToString("F2"))),
                                                                new Paragraph(new Run("-")),
                                                           });
                FlowDocumentReport.AddTableRow(table0, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Dynamic factor, K", "V", typographySymbolSubscript: FontVariants.Subscript),
                    new Paragraph(new Run(_data.IceClassData.CommonClassNoteData.DynamicFactor.ToString("F2"))),
                    new Paragraph(new Run("-"))
                });
                // Mean-stress influence factors for pinion and wheel, only when the calculation is
                // not ISO 10300.
                if (!_output.IsISO10300)
                {
                    FlowDocumentReport.AddTableRow(table0, new[]
                                                           {
                                                               FlowDocumentReport.AddTypographySymbol("Mean stress influence of pinion, Y",
                                                                                                      "M_P",
                                                                                                      FontVariants.
                                                                                                          Subscript),
                                                               new Paragraph(new Run(_data.IceClassData.CommonClassNoteData.PStressInfluenceFactorYM.ToString("F2"))),
                                                               new Paragraph(new Run("-"))
                                                           });
                    FlowDocumentReport.AddTableRow(table0, new[]
                                                           {
                                                               FlowDocumentReport.AddTypographySymbol("Mean stress influence of wheel, Y", "M_W",
                                                                                                      FontVariants.Subscript),
                                                               new Paragraph(new Run(_data.IceClassData.CommonClassNoteData.WStressInfluenceFactorYM.ToString("F2"))),
                                                               new Paragraph(new Run("-"))
                                                           });
                }
                // A blank line separates the input table from the results table in the printed
                // report.
                FlowDocumentReport.AppendLine(doc);
            }
            // Results table shown both on screen and in print, with four columns: label, value,
            // unit, and a criterion symbol on rows that are checked.
            Table table = new Table();
            doc.Blocks.Add(table);
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns[0].Width = new GridLength(col1Width);
            table.Columns[1].Width = new GridLength(col2Width);
            table.Columns[2].Width = new GridLength(col3Width);
            table.Columns[3].Width = new GridLength(col4Width);

            table.RowGroups.Add(new TableRowGroup());
            if (toPrinter)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    "Calculated Results",
                    string.Empty,
                    string.Empty,
                    "Criterion"
                }, 14, true);
            }
            // The required safety factors for the ice extension come first, as reference values
            // without a criterion mark.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("S", "Fice", typographySymbolSubscript: FontVariants.Subscript, " required:"),
                new Paragraph(new Run(_data.Finp_IceExtension.ToString("F2"))), new Paragraph(new Run("-"))
            });
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("S", "Hice", typographySymbolSubscript: FontVariants.Subscript,
                                                                    " required:"),
                new Paragraph(new Run(_data.Hinp_IceExtension.ToString("F2"))), new Paragraph(new Run("-"))
            });
            // A row with a single empty string acts as a spacer before the pinion section.
            FlowDocumentReport.AddTableRow(table, new[] { "" });
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "P I N I O N",
                string.Empty,
                string.Empty
            }, 13, true);

            FlowDocumentReport.AddTableRow(table, new[]
            {
                "Peak torque on Pinion:",
                _data.IceClassData.IcePeakTorque.ToString("F2"), "Nm"
            });
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "Torque amplitude in each load block:",
            });
            // One row per load block, numbered from 1. `IceTorqueAmplitudePinion` is read by
            // index, so it needs at least `LoadBlockNumbers` entries.
            for (int i = 0; i < _data.IceClassData.LoadBlockNumbers; i++)
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    new Paragraph(new Run("block no." + (i + 1) + ":")), new Paragraph(new Run(_data.IceClassData.IceTorqueAmplitudePinion[i].ToString("F2"))),
                    new Paragraph(new Run("Nm"))
                });

            // Cycle counts use scientific format with two decimals ("E2"), which suits counts
            // spanning many orders of magnitude.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "Load cycles on pinion:",
                _data.IceClassData.Nice_pinion.ToString("E2"), "-"
            });
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "Load cycles in each load block:",
            });
            for (int i = 0; i < _data.IceClassData.LoadBlockNumbers; i++)
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    new Paragraph(new Run("block no." + (i + 1) + ":")), new Paragraph(new Run(_data.IceClassData.LoadCyclesInEachBlocksPinion[i].ToString("E2"))),
                    new Paragraph(new Run("-"))
                });

            // A negative damage ratio marks an exceeded permissible stress. Such a value is shown
            // as a warning text instead of a number, and `SetCriterion` also fails it. Otherwise
            // the value prints with three decimals in scientific form, for example 0.0042 as
            // "4.200E-003".
            var mdr = _output.IceDamageRatioContactStress[0] < 0
                ? "Contact stress exceeds the permissible value!"
                : (_output.IceDamageRatioContactStress[0]).ToString("E3");
            // Pass or fail for the ice-extension contact damage ratio of the pinion (index 0).
            var criterion = SetCriterion(_output.IceDamageRatioContactStress[0]);
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("MDR", "_H_IceExtensionLoad"),
                new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
            }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);

            mdr = _output.IceDamageRatioToothRootStress[0] < 0
                ? "Tooth root stress exceeds the permissible value!"
                : (_output.IceDamageRatioToothRootStress[0]).ToString("E3");
            criterion = SetCriterion(_output.IceDamageRatioToothRootStress[0]);
            // Same treatment for the pinion's tooth-root damage ratio, index 0 of
            // `IceDamageRatioToothRootStress`.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("MDR", "_F_IceExtensionLoad"),
                new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
            }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);

            // The accumulated damage-ratio row is added only when the ice-extension ratio is
            // strictly positive. A zero or negative (exceeded) ice ratio hides the accumulated row
            // for that stress.
            if (_output.IceDamageRatioContactStress[0] > 0)
            {
                mdr = _output.MdrContactStressPinion < 0
                    ? "Contact stress exceeds the permissible value!"
                    : _output.MdrContactStressPinion.ToString("E3");
                criterion = SetCriterion(_output.MdrContactStressPinion);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("MDR", "_H_Accumulated"),
                    new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
                }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);
            }
            // Same gating for the accumulated tooth-root damage ratio of the pinion.
            if (_output.IceDamageRatioToothRootStress[0] > 0)
            {
                mdr = _output.MdrToothRootStressPinion < 0
                    ? "Tooth root  stress exceeds the permissible value!"
                    : _output.MdrToothRootStressPinion.ToString("E3");
                criterion = SetCriterion(_output.MdrToothRootStressPinion);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("MDR", "_F_Accumulated"),
                    new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
                }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);
            }
            // For the ISO standard only: the required subsurface safety factor, then one
            // calculated value per load block from row 0 of `SubSurfaceFatigue`. A value of 0 or
            // below prints "N/A", yet its criterion is still evaluated. Both sides are rounded to
            // two decimals before comparing, so 1.496 against a required 1.5 compares 1.50 ≥ 1.50
            // and passes.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("S", "Hss", typographySymbolSubscript: FontVariants.Subscript, " required:"),
                    new Paragraph(new Run(_data.Hinp.ToString("F2"))), new Paragraph(new Run("-"))
                });
                for (int i = 0; i < _data.IceClassData.LoadBlockNumbers; i++)
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("S", "Hss", typographySymbolSubscript: FontVariants.Subscript, " calculated,block no." + (i + 1) + ":"),
                        new Paragraph(new Run(_data.IceClassData.SubSurfaceFatigue[0, i] <= 0
                            ? "N/A"
                            : _data.IceClassData.SubSurfaceFatigue[0, i].ToString("F2"))), new Paragraph(new Run("-"))
                    }, FlowDocumentReport.AddCriterionSymbol(Math.Round(_data.IceClassData.SubSurfaceFatigue[0, i], 2) >= Math.Round(_data.Hinp, 2)),
                        TextAlignment.Center);
            }
            // The wheel section mirrors the pinion section using index 1. It has no peak-torque or
            // torque-amplitude rows, because those are listed only for the pinion.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "W H E E L",
                string.Empty,
                string.Empty
            }, 13, true);
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "Load cycles on wheel:",
                _data.IceClassData.Nice_wheel.ToString("E2"), "-"
            });
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "Load cycles in each load block:",
            });
            // Per-block wheel cycle counts, read from `LoadCyclesInBlocksWheel` by index up to
            // `LoadBlockNumbers`.
            for (int i = 0; i < _data.IceClassData.LoadBlockNumbers; i++)
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    new Paragraph(new Run("block no." + (i + 1) + ":")), new Paragraph(new Run(_data.IceClassData.LoadCyclesInBlocksWheel[i].ToString("E2"))), new Paragraph(new Run("-"))
                });

            // Ice-extension contact damage ratio of the wheel; a negative value is shown as the
            // exceeded warning.
            mdr = _output.IceDamageRatioContactStress[1] < 0
                ? "Contact stress exceeds the permissible value!"
                : (_output.IceDamageRatioContactStress[1]).ToString("E3");
            criterion = SetCriterion(_output.IceDamageRatioContactStress[1]);
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("MDR", "_H_IceExtensionLoad"),
                new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
            }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);

            mdr = _output.IceDamageRatioToothRootStress[1] < 0
                ? "Tooth root stress exceeds the permissible value!"
                : (_output.IceDamageRatioToothRootStress[1]).ToString("E3");
            criterion = SetCriterion(_output.IceDamageRatioToothRootStress[1]);
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("MDR", "_F_IceExtensionLoad"),
                new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
            }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);

            // As for the pinion, the accumulated row appears only when the wheel's ice-extension
            // ratio is greater than zero.
            if (_output.IceDamageRatioContactStress[1] > 0)
            {
                mdr = _output.MdrContactStressWheel < 0
                    ? "Contact stress exceeds the permissible value!"
                    : _output.MdrContactStressWheel.ToString("E3");
                criterion = SetCriterion(_output.MdrContactStressWheel);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("MDR", "_H_Accumulated"),
                    new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
                }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);
            }
            if (_output.IceDamageRatioToothRootStress[1] > 0)
            {
                mdr = _output.MdrToothRootStressWheel < 0
                    ? "Tooth root  stress exceeds the permissible value!"
                    : _output.MdrToothRootStressWheel.ToString("E3");
                criterion = SetCriterion(_output.MdrToothRootStressWheel);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("MDR", "_F_Accumulated"),
                    new Paragraph(new Run(mdr)), new Paragraph(new Run("-"))
                }, FlowDocumentReport.AddCriterionSymbol(criterion), TextAlignment.Center);
            }
            // ISO-only subsurface rows for the wheel, read from row 1 of `SubSurfaceFatigue`, with
            // the same two-decimal rounded comparison as the pinion.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("S", "Hss", typographySymbolSubscript: FontVariants.Subscript, " required:"),
                    new Paragraph(new Run(_data.Hinp.ToString("F2"))), new Paragraph(new Run("-"))
                });
                for (int i = 0; i < _data.IceClassData.LoadBlockNumbers; i++)
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("S", "Hss", typographySymbolSubscript: FontVariants.Subscript, " calculated,block no." + (i + 1) + ":"),
                        new Paragraph(new Run(_data.IceClassData.SubSurfaceFatigue[1, i] <= 0
                            ? "N/A"
                            : _data.IceClassData.SubSurfaceFatigue[1, i].ToString("F2"))), new Paragraph(new Run("-"))
                    }, FlowDocumentReport.AddCriterionSymbol(Math.Round(_data.IceClassData.SubSurfaceFatigue[1, i], 2) >= Math.Round(_data.Hinp, 2)), TextAlignment.Center);
            }
            // Scuffing is reported once for the gear pair, not per gear.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                "S C U F F I N G",
                string.Empty,
                string.Empty
            }, 13, true);
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("S", "SCUFFING", typographySymbolSubscript: FontVariants.Subscript,
                                                                        " required:"),
                new Paragraph(new Run(_data.Sinp_IceExtension.ToString("F2"))), new Paragraph(new Run("-"))
            });
            // The calculated scuffing factor shows "N/A" when it is 0 or below. Its criterion
            // needs the rounded value to be strictly greater than the required one, unlike the ≥
            // used for subsurface fatigue, so 1.50 against 1.50 fails here.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("S", "SCUFFING", typographySymbolSubscript: FontVariants.Subscript,
                                                                        " calculated:"),
                new Paragraph(new Run(_output.SafetyFactorScuffing <= 0
                    ? "N/A"
                    : _output.SafetyFactorScuffing.ToString("F2"))), new Paragraph(new Run("-"))
            }, FlowDocumentReport.AddCriterionSymbol(Math.Round(_output.SafetyFactorScuffing, 2) > Math.Round(_data.Sinp_IceExtension, 2)),
                TextAlignment.Center);
        }

        /// <summary>
        /// Returns a pass only for the open interval between 0 and 1. For example 0.35 passes,
        /// while 1.0, 0 and the negative "exceeded" value all fail.
        /// </summary>
        private bool SetCriterion(double value)
        {
            return value < 1 && value > 0;
        }
        #endregion

        #region Text Result
        /// <summary>
        /// Fills the on-screen report, which is the non-printer layout without the input-parameter
        /// table.
        /// </summary>
        private void ShowTextResult()
        {
            CreateIceTextResult(fwdIceResult.FlowDocumentControl, false);
        }
        #endregion

        #region Chart Result
        /// <summary>
        /// Builds the contact-stress chart data for pinion (pass 0) and wheel (pass 1). Each chart
        /// gets two X lists and two Y lists: the first pair is the S-N curve and the second is the
        /// actual stress distribution. The X values for actual stress come from
        /// `XaxesPointsForActualStress`, which the tooth-root charts also use.
        /// </summary>
        private void ShowContactStressChartResult()
        {
            List<List<double>> xData = new List<List<double>>();
            List<List<double>> yData = new List<List<double>>();
            for (int checkNum = 0; checkNum < 2; checkNum++)
            {
                // The outer lists are reused across both passes. Clearing them is enough because
                // `CreateIceChartResult` copies the values into the chart before the next pass.
                xData.Clear();
                yData.Clear();

                List<double> xSubData = new List<double>();
                List<double> ySubData = new List<double>();
                // The point arrays have two rows (pinion and wheel), so `Length / 2` is the number
                // of points per row. For example, a [2, 40] array has `Length` 80 and gives 40
                // points.
                for (int i = 0; i < _output.XaxesPointsForContactStressSn.Length / 2; i++)
                    xSubData.Add(_output.XaxesPointsForContactStressSn[checkNum, i]);
                xData.Add(xSubData);
                xSubData = new List<double>();
                for (int i = 0; i < _output.XaxesPointsForActualStress.Length / 2; i++)
                    xSubData.Add(_output.XaxesPointsForActualStress[checkNum, i]);
                xData.Add(xSubData);

                for (int i = 0; i < _output.YaxesPointsForContactStressSn.Length / 2; i++)
                    ySubData.Add(_output.YaxesPointsForContactStressSn[checkNum, i]);
                yData.Add(ySubData);
                ySubData = new List<double>();
                for (int i = 0; i < _output.YaxesPointsForContactStress.Length / 2; i++)
                    ySubData.Add(_output.YaxesPointsForContactStress[checkNum, i]);
                yData.Add(ySubData);
                // Pass 0 draws into the pinion chart and pass 1 into the wheel chart, each with a
                // matching title.
                CreateIceChartResult(checkNum == 0 ? IceChartResultContactPinion : IceChartResultContactWheel,
                                     xData,
                                     yData,
                                     checkNum == 0 ? "Contact Stress - Pinion" : "Contact Stress - Wheel");
            }
        }

        /// <summary>
        /// Same construction as the contact-stress method, but it takes the S-N points and stress
        /// points from the tooth-root arrays. The actual-stress X values are shared with the
        /// contact charts.
        /// </summary>
        private void ShowToothRootChartResutl()
        {
            List<List<double>> xData = new List<List<double>>();
            List<List<double>> yData = new List<List<double>>();
            for (int checkNum = 0; checkNum < 2; checkNum++)
            {
                xData.Clear();
                yData.Clear();

                List<double> xSubData = new List<double>();
                List<double> ySubData = new List<double>();
                for (int i = 0; i < _output.XaxesPointsForToothRootSn.Length / 2; i++)
                {
                    xSubData.Add(_output.XaxesPointsForToothRootSn[checkNum, i]);
                }
                xData.Add(xSubData);
                xSubData = new List<double>();
                for (int i = 0; i < _output.XaxesPointsForActualStress.Length / 2; i++)
                    xSubData.Add(_output.XaxesPointsForActualStress[checkNum, i]);
                xData.Add(xSubData);
                for (int i = 0; i < _output.YaxesPointsForToothRootSn.Length / 2; i++)
                    ySubData.Add(_output.YaxesPointsForToothRootSn[checkNum, i]);
                yData.Add(ySubData);
                ySubData = new List<double>();
                for (int i = 0; i < _output.YaxesPointsForToothRoot.Length / 2; i++)
                    ySubData.Add(_output.YaxesPointsForToothRoot[checkNum, i]);
                yData.Add(ySubData);
                // Pass 0 targets the pinion tooth-root chart and pass 1 the wheel chart.
                CreateIceChartResult(checkNum == 0 ? IceChartResultToothRootPinion : IceChartResultToothRootWheel,
                                     xData,
                                     yData,
                                     checkNum == 0 ? "Tooth root Stress - Pinion" : "Tooth root Stress - Wheel");
            }
        }

        /// <summary>
        /// Loads one chart with two series: series 0 is the S-N curve in black and series 1 is the
        /// Weibull stress distribution in blue. Both axes are base-10 logarithmic. Series and data
        /// are cleared first, so every early return below leaves the chart blank rather than
        /// showing an earlier result.
        /// </summary>
        public void CreateIceChartResult(ChartFX.WinForms.Chart iceChartResult,
            List<List<double>> xData,
            List<List<double>> yData, string title)
        {
            iceChartResult.Series.Clear();
            iceChartResult.Data.Clear();
            // Charts are drawn only for ice-class calculations, matching the report's check.
            if (_data.CalculationType != CalculationType.GeneralWithIceClass)
                return;

            // A single NaN in any Y or X list cancels the whole chart; there is no partial plot.
            for (int i = 0; i < yData.Count; i++)
                for (int j = 0; j < yData[i].Count; j++)
                    if (double.IsNaN(yData[i][j]))
                        return;
            for (int i = 0; i < xData.Count; i++)
                for (int j = 0; j < xData[i].Count; j++)
                    if (double.IsNaN(xData[i][j]))
                        return;

            // Past this point the code reads `xData[0]`, `xData[1]`, `yData[0]` and `yData[1]`, so
            // callers pass exactly two lists in each.
            if (xData.Count <= 0)
                return;

            // `Data.X[series, point]` and `Data.Y[series, point]` are filled point by point. The
            // two series may have different point counts.
            for (int i = 0; i < xData[0].Count; i++)
                iceChartResult.Data.X[0, i] = xData[0][i];
            for (int i = 0; i < xData[1].Count; i++)
                iceChartResult.Data.X[1, i] = xData[1][i];
            for (int i = 0; i < yData[0].Count; i++)
                iceChartResult.Data.Y[0, i] = yData[0][i];
            for (int i = 0; i < yData[1].Count; i++)
                iceChartResult.Data.Y[1, i] = yData[1][i];

            iceChartResult.Series[0].MarkerShape = ChartFX.WinForms.MarkerShape.None;
            iceChartResult.Series[1].MarkerShape = ChartFX.WinForms.MarkerShape.None;
            iceChartResult.AxisY.LogBase = 10;
            iceChartResult.AxisX.LogBase = 10;
            // The X axis is capped at 1.5e10 load cycles.
            iceChartResult.AxisX.Max = 15000000000;
            // Y labels are shown without decimals, and X labels in scientific notation to match
            // the cycle-count range.
            iceChartResult.AxisY.LabelsFormat.Decimals = 0;
            iceChartResult.AxisX.LabelsFormat.Format = ChartFX.WinForms.AxisFormat.Scientific;
            iceChartResult.AxisY.Title.Text = "Stress amplitude [N/mm2]";
            iceChartResult.AxisX.Title.Text = "Load cycles [N]";
            iceChartResult.Series[0].Text = "S-N curve";
            iceChartResult.Series[1].Text = "Weibull stress distribution";
            iceChartResult.Series[0].Color = Color.Black;
            iceChartResult.Series[1].Color = Color.Blue;
            iceChartResult.LegendBox.Dock = ChartFX.WinForms.DockArea.Top;
            // Any earlier title is removed so that repeated calls do not stack titles.
            var ctSubTitle = new ChartFX.WinForms.TitleDockable(title);
            iceChartResult.Titles.Clear();
            iceChartResult.Titles.Add(ctSubTitle);
            iceChartResult.Size = new System.Drawing.Size(902, 960);
            // The Y range spans the smallest and largest stress across both series.
            // `ChartFxHelper` uses these limits to set the logarithmic Y scale.
            double yMin = Math.Min(yData[0].Min(), yData[1].Min());
            ChartFxHelper.AdjustYaxisScalesLogBase(Math.Max(yData[0].Max(), yData[1].Max()), yMin, iceChartResult);
        }
        #endregion

        /// <summary>
        /// Exports one of the four charts as an image stream, selected by its exact display name.
        /// Any other name returns null. The format defaults to bitmap.
        /// </summary>
        public Stream GetImage(string picType, ChartFX.WinForms.FileFormat format = ChartFX.WinForms.FileFormat.Bmp)
        {
            ChartFX.WinForms.Chart chart = null;
            switch (picType)
            {
                case "Contact Stress Chart Pinion":
                    chart = IceChartResultContactPinion;
                    break;
                case "Contact Stress Chart Wheel":
                    chart = IceChartResultContactWheel;
                    break;
                case "Tooth root Stress Chart Pinion":
                    chart = IceChartResultToothRootPinion;
                    break;
                case "Tooth root Stress Chart Wheel":
                    chart = IceChartResultToothRootWheel;
                    break;
                default:
                    return null;
            }

            // The chart is undocked only while the two-argument `GetImage` overload renders it,
            // then docked to fill its tab page again.
            chart.Dock = DockStyle.None;
            var stream = GetImage(chart, format);
            chart.Dock = DockStyle.Fill;
            return stream;
        }
    }
}
