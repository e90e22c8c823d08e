/*
 * Writes the "Basis for design factors" section of a gear rating report for one load case into a
 * WPF FlowDocument. OutputDesignBasis reads that load case's inputs from _data through GetLoadData
 * and its calculated results from _output. It appends every row to one table made by AddTable.
 * Branches on the rating standard, gear type, dynamic factor method, inertia input mode and web
 * options decide which rows appear. The section always ends with the tooth form factor parameters
 * E and θ. Two-gear rows use five cells (label, pinion value, blank, wheel value, unit), while
 * single-value rows put the value in the third cell.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.GearRating.Win.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// iLc is used as a 1-based load case number: it goes unchanged to GetLoadData, but the
        /// result arrays are read at iLc - 1. Both branches of the gear type test index
        /// LoadCaseResults, so an iLc of 0 or above the number of results throws instead of writing
        /// a partial section.
        /// </summary>
        private void OutputDesignBasis(FlowDocument doc, int iLc)
        {
            // Almost every input value shown below is read through
            // localLoadData.CommonClassNoteData, while calculated results come from _output.
            LoadData localLoadData = _data.GetLoadData(iLc);

            // Every row written by this method, headings and warnings included, is appended to
            // this one table in the order of the calls below.
            Table t = AddTable(doc);

            // The description is picked with (int)LoadDescription - 1, so the lookup assumes the
            // enum's numeric values start at 1 and follow this array's order. A value of 0 or
            // above 6 would throw IndexOutOfRangeException.
            string[] lblLoadDescriptions = { "Unidirectional load", "Idler/planet, equal load both directions", "Idler/planet, unequal load both directions", "Full load periodically both directions", "Occasional full load in reversed direction", "Direct input of " };

            // A one-cell empty row that separates this section from the table content before it.
            FlowDocumentReport.AddTableRow(t, new string[] { "" });

            // The heading row passes 13 and true to the row helper, the same values the warning
            // rows at the end pass.
            FlowDocumentReport.AddTableRow(t, new string[] { "Basis for design factors" }, 13, true);

            // For ISO 10300 output no load characteristics rows are written at all, and the table
            // goes straight on to the speed rows.
            if (!_output.IsISO10300)
            {
                // The load characteristics block is skipped when the Obbebex class is combined
                // with ISO 6336-2. It is written in every other non-ISO 10300 case.
                if ((!_data.IsIsoAndObbebexClass) || (_data.CalculationStandard != CalculationStandard.Iso))
                {
                    // For OccasionalFullLoad the label text gets "Y" appended and is then given a
                    // subscript "M", so the cell ends with the symbol Y with subscript M. That row
                    // also has five cells with an empty unit cell.
                    if (localLoadData.CommonClassNoteData.PLoadDescription == LoadDescription.OccasionalFullLoad)
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { new Paragraph(new Run("Load characteristics, pinion")), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol((lblLoadDescriptions[(int)localLoadData.CommonClassNoteData.PLoadDescription - 1] + "Y"), "M", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run("")) });
                    }
                    else
                    {
                        // Every other load description gives a three-cell row holding only the
                        // looked-up text, with no unit cell.
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { new Paragraph(new Run("Load characteristics, pinion")), new Paragraph(new Run()), new Paragraph(new Run(lblLoadDescriptions[(int)localLoadData.CommonClassNoteData.PLoadDescription - 1])) });
                    }

                    // An extra pinion row follows only for IdlerPlanetUnequal (the stress ratio,
                    // two decimals, e.g. 0.456 shows as "0.46") or OccasionalFullLoad (direction
                    // changes with F0, e.g. 1500 shows as "1500"). Other descriptions add nothing
                    // here.
                    if (localLoadData.CommonClassNoteData.PLoadDescription == LoadDescription.IdlerPlanetUnequal)
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Stress ratio: σ", "min", FontVariants.Subscript, "/σ", "max", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.PStressRatio.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    }
                    else if (localLoadData.CommonClassNoteData.PLoadDescription == LoadDescription.OccasionalFullLoad)
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Number of changes of load direction", "", FontVariants.Normal), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.PDirectionChanges.ToString("F0"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    }
                    // The wheel rows repeat the pinion logic with the W fields. Pinion rows always
                    // come first, so each gear's description and its extra row stay together.
                    if (localLoadData.CommonClassNoteData.WLoadDescription == LoadDescription.OccasionalFullLoad)
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { new Paragraph(new Run("Load characteristics, wheel")), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol((lblLoadDescriptions[(int)localLoadData.CommonClassNoteData.WLoadDescription - 1] + "Y"), "M", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run("")) });
                    }
                    else
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { new Paragraph(new Run("Load characteristics, wheel")), new Paragraph(new Run()), new Paragraph(new Run(lblLoadDescriptions[(int)localLoadData.CommonClassNoteData.WLoadDescription - 1])) });
                    }

                    // The wheel's stress ratio or direction count row, chosen by the same two
                    // descriptions as for the pinion.
                    if (localLoadData.CommonClassNoteData.WLoadDescription == LoadDescription.IdlerPlanetUnequal)
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Stress ratio: σ", "min", FontVariants.Subscript, "/σ", "max", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WStressRatio.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    }
                    else if (localLoadData.CommonClassNoteData.WLoadDescription == LoadDescription.OccasionalFullLoad)
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Number of changes of load direction", "", FontVariants.Normal), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WDirectionChanges.ToString("F0"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    }
                }
            }

            // Both branches show LinRefSpeed_v and LinPitchSpeed_v from the same load case result.
            // Only the labels differ, and only the cylindrical branch adds the C_R and C_B rows.
            if (_output.IsCylGear)
            {
                // Speeds are shown with two decimals in m/s as stored; no unit conversion happens
                // here.
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { new Paragraph(new Run("Linear speed at reference diameter, v")), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].LinRefSpeed_v.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("m/s")) });
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { new Paragraph(new Run("Linear speed at pitch diameter, v")), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].LinPitchSpeed_v.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("m/s")) });
                // C_R_param is read per load case from LoadCaseResults.
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Parameter C", "R", FontVariants.Subscript, "(for tooth stiffness calculation)"), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].C_R_param.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                // C_B_param is a single value on _output rather than per load case, so it prints
                // the same for every load case report.
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Parameter C", "B", FontVariants.Subscript, "(for tooth stiffness calculation)"), new Paragraph(new Run()), new Paragraph(new Run(_output.C_B_param.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
            }
            else
            {
                // This path uses the same LinRefSpeed_v value as the cylindrical path, under a
                // different label.
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Linear speed at reference pitch diameter, v"), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].LinRefSpeed_v.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("m/s")) });
                // LinPitchSpeed_v is labelled here as tangential speed at mid section with
                // subscript "mt".
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Tangential speed at mid section, v", "mt", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].LinPitchSpeed_v.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("m/s")) });
            }

            // The two stiffness rows are written for every standard and gear type. They are read
            // from the load case inputs rather than from _output and shown with three decimals.
            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Maximum single pair stiffness, c"), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.MaxSinglePairStiffness.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("N/mm μm")) });
            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Mean mesh stiffness, c", "γ", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.MeanMeshStiffness.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("N/mm μm")) });

            // The dynamic factor block has four cases: Direct, Simple, General and Input. Any
            // other method value writes no rows here. Direct and Simple write a three-cell label
            // row with an empty value.
            if (localLoadData.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Direct)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Manual input of the dynamic factor K", "v", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run("")) });
            }
            else if (localLoadData.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Simple)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Simple approximation of the dynamic factor K", "v", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run("")) });
            }
            else if (localLoadData.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.General)
            {
                // General always writes this label row and then either the directly input inertias
                // or the geometry used to compute them.
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Parameters used for the dynamic factor K", "v", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run("")) });

                // With DirectInput the inertias are divided by 1,000,000 before being shown
                // against a kgm² unit. For example, a stored 2,500,000 prints as "2.50". The
                // resonance speed here comes from the load case result nE1_speed with one decimal.
                if (localLoadData.CommonClassNoteData.InertiaMassInfo == MassInfo.DirectInput)
                {
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Specified mass inertia, I", "p", FontVariants.Subscript), new Paragraph(new Run((localLoadData.CommonClassNoteData.PMassInertia / 1000000).ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run((localLoadData.CommonClassNoteData.WMassInertia / 1000000).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("kgm", "2", FontVariants.Superscript) });
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Lowest resonance speed, n", "E1", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].nE1_speed.ToString("F1"))), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("rpm") });
                }
                else
                {
                    // When both gears have the same web option each column shows its own gear's
                    // values. Otherwise the rows for both layouts are written, and the cells that
                    // do not apply to a gear show the literal "0.0".
                    if (localLoadData.CommonClassNoteData.PInertiaGearWithWeb == localLoadData.CommonClassNoteData.WInertiaGearWithWeb)
                    {
                        // Same Web, no need to display left and right columns
                        if (localLoadData.CommonClassNoteData.PInertiaGearWithWeb == GearWeb.NoWeb)
                        {
                            // Without a web only the inside diameter is shown, for both gears.
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Inside diameter, d", "i", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaInsideDiameter.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaInsideDiameter.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                        }
                        else
                        {
                            // With a web four rows follow: rim diameter, web thickness, rim
                            // thickness and relative rim thickness.
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average inside diameter of rim, d", "irim", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaRimDiameter.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaRimDiameter.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Web thickness, b", "s", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaWebThickness.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaWebThickness.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average rim thickness, S", "R", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaRimThickness.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaRimThickness.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                            // Relative rim thickness is rim thickness divided by _data.Module. For
                            // example, 12 mm over module 4 prints "3.00".
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Relative rim thickness, S", "R", FontVariants.Subscript, "/m", "n", FontVariants.Subscript), new Paragraph(new Run((localLoadData.CommonClassNoteData.PInertiaRimThickness / _data.Module).ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run((localLoadData.CommonClassNoteData.WInertiaRimThickness / _data.Module).ToString("F2"))), new Paragraph(new Run("-")) });
                        }
                    }
                    else
                    {
                        // The pinion has no web here, so its inside diameter is shown and its web
                        // rows get "0.0", while the wheel column is filled the other way round.
                        if (localLoadData.CommonClassNoteData.PInertiaGearWithWeb == GearWeb.NoWeb)
                        {
                            // The placeholder is the fixed string "0.0", not a formatted number,
                            // so it shows one decimal where real values show two.
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Inside diameter, d", "i", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaInsideDiameter.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("0.0")), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average inside diameter of rim, d", "irim", FontVariants.Subscript), new Paragraph(new Run("0.0")), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaRimDiameter.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Web thickness, b", "s", FontVariants.Subscript), new Paragraph(new Run("0.0")), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaWebThickness.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average rim thickness, S", "R", FontVariants.Subscript), new Paragraph(new Run("0.0")), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaRimThickness.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Relative rim thickness, S", "R", FontVariants.Subscript, "/m", "n", FontVariants.Subscript), new Paragraph(new Run("0.0")), new Paragraph(new Run()), new Paragraph(new Run((localLoadData.CommonClassNoteData.WInertiaRimThickness / _data.Module).ToString("F2"))), new Paragraph(new Run("-")) });
                        }
                        else
                        {
                            // The pinion is not NoWeb in this branch. Its web dimensions fill the
                            // pinion column, and only the wheel's inside diameter is shown.
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Inside diameter, d", "i", FontVariants.Subscript), new Paragraph(new Run("0.0")), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WInertiaInsideDiameter.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average inside diameter of rim, d", "irim", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaRimDiameter.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("0.0")), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Web thickness, b", "s", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaWebThickness.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("0.0")), FlowDocumentReport.AddTypographySymbol("mm") });
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average rim thickness, S", "R", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PInertiaRimThickness.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("0.0")), FlowDocumentReport.AddTypographySymbol("mm") });
                            // The pinion's relative rim thickness is computed from its rim
                            // thickness and the module, as in the equal-web case.
                            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Relative rim thickness, S", "R", FontVariants.Subscript, "/m", "n", FontVariants.Subscript), new Paragraph(new Run((localLoadData.CommonClassNoteData.PInertiaRimThickness / _data.Module).ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("0.0")), new Paragraph(new Run("-")) });
                        }
                    }

                    // Rigidly connected masses add a one-cell subheading and three dimension rows
                    // for both gears. The computed inertia and resonance rows that follow are
                    // written whether or not this block is.
                    if (localLoadData.CommonClassNoteData.InertiaMassInfo == MassInfo.RigidlyConnectedMasses)
                    {
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Rigidly connected masses:") });
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average outer diameter, d", "oavg", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PMassOuterDiameter.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WMassOuterDiameter.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average inner diameter, d", "iavg", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PMassInnerDiameter.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WMassInnerDiameter.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                        FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Width"), new Paragraph(new Run(localLoadData.CommonClassNoteData.PMassWidth.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WMassWidth.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                    }

                    // Labelled "Calculated" rather than "Specified". The same division by
                    // 1,000,000 as the DirectInput case is applied to both gears' inertias.
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Calculated mass inertia, I", "p", FontVariants.Subscript), new Paragraph(new Run((localLoadData.CommonClassNoteData.PMassInertia / 1000000).ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run((localLoadData.CommonClassNoteData.WMassInertia / 1000000).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("kgm", "2", FontVariants.Superscript) });
                    // Unlike the DirectInput case, this resonance speed comes from the load case
                    // inputs (ResonanceSpeed) and is shown with two decimals.
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Lowest resonance speed, n", "E1", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.ResonanceSpeed.ToString("F2"))), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("rpm") });
                }
            }
            else if (localLoadData.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Input)
            {
                // Input writes a one-cell heading, then the three critical speeds from the load
                // case inputs, each with one decimal.
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Parameters used for the dynamic factor K", "v", FontVariants.Subscript) });
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("1st mode critical speed, n", "E1", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.FirstOrderCS.ToString("F1"))), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("rpm") });
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("2nd mode critical speed, n", "E2", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.SecondOrderCS.ToString("F1"))), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("rpm") });
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("3rd mode critical speed, n", "E3", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.ThirdOrderCS.ToString("F1"))), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("rpm") });
            }

            // Zero is tested on a sum of the six mesh web dimensions rather than on each one; both
            // rim thicknesses are weighted by 2 in that sum. For example, all zeros give 0 and
            // take the manual-input path, while a PMeshRimThickness of 5 alone gives 10 and takes
            // the else branch.
            if (localLoadData.CommonClassNoteData.PMeshRimDiameter + localLoadData.CommonClassNoteData.WMeshRimDiameter + localLoadData.CommonClassNoteData.PMeshWebThickness + localLoadData.CommonClassNoteData.WMeshWebThickness + 2 * localLoadData.CommonClassNoteData.PMeshRimThickness + 2 * localLoadData.CommonClassNoteData.WMeshRimThickness == 0)
            {
                // Mesh gear with web dimensions are all zero - manual input for single pair stiffness and mesh stiffness
                if (_output.IsCylGear)
                {
                    // Only cylindrical gears get the manual-input note. Other gear types write
                    // nothing for the stiffness inputs in this case.
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Manual input of c' and c", "γ", FontVariants.Subscript) });
                }
            }
            else
            {
                // The heading is written whenever any mesh dimension is nonzero, before the web
                // option is checked.
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Parameters used for the pair and mesh stiffnesses") });

                // A single MeshGearWithWeb flag covers both gears. NoWeb writes only a one-cell
                // note, even though some mesh dimensions are nonzero.
                if (localLoadData.CommonClassNoteData.MeshGearWithWeb == GearWeb.NoWeb)
                {
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Gear without central web.") });
                }
                else
                {
                    // The four mesh web rows use the same layout and units as the inertia web rows
                    // above, with pinion and wheel side by side.
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average inside diameter of rim, d", "irim", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PMeshRimDiameter.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WMeshRimDiameter.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Web thickness, b", "s", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PMeshWebThickness.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WMeshWebThickness.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Average rim thickness, S", "R", FontVariants.Subscript), new Paragraph(new Run(localLoadData.CommonClassNoteData.PMeshRimThickness.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(localLoadData.CommonClassNoteData.WMeshRimThickness.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("mm") });
                    // The mesh relative rim thickness also divides by _data.Module, for both
                    // gears.
                    FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Relative rim thickness, S", "R", FontVariants.Subscript, "/m", "n", FontVariants.Subscript), new Paragraph(new Run((localLoadData.CommonClassNoteData.PMeshRimThickness / _data.Module).ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run((localLoadData.CommonClassNoteData.WMeshRimThickness / _data.Module).ToString("F2"))), new Paragraph(new Run("-")) });
                }
            }

            // E_param[0] is shown as the pinion value and E_param[1] as the wheel value, as the
            // warning texts below confirm. This row is written for every standard and gear type.
            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Parameter E (for tooth form factor calculation)"), new Paragraph(new Run(_output.E_param[0].ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(_output.E_param[1].ToString("F2"))), FlowDocumentReport.AddTypographySymbol("-") });

            // The two sign checks are independent, so zero, one or both warnings can follow the E
            // row. They pass 13, true and false to the row helper.
            if (_output.E_param[0] < 0)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("WARNING! E (for tooth form factor calculation) less than 0 for pinion!") }, 13, true, false);
            }
            // The wheel's E warning uses E_param[1] and is written after the pinion warning when
            // both apply.
            if (_output.E_param[1] < 0)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("WARNING! E (for tooth form factor calculation) less than 0 for wheel!") }, 13, true, false);
            }

            // θ ends the section. Its values are shown with two decimals and, unlike E, have no
            // sign check.
            FlowDocumentReport.AddTableRow(t, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Parameter θ (for tooth form factor calculation)"), new Paragraph(new Run(_output.Theta_param[0].ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(_output.Theta_param[1].ToString("F2"))), FlowDocumentReport.AddTypographySymbol("-") });

        }
    }
}
