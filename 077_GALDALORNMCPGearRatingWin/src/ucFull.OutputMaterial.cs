/*
 * Writes the material section of a gear-rating report into a WPF FlowDocument, once for the pinion
 * and once for the wheel. Each member gets a pair of tables. The first holds the heading,
 * specification and classification rows. The second holds the hardness, strength and life-factor
 * rows with their units. Which rows appear depends on the calculation standard in _data, on
 * IsIsoAndObbebexClass and on the member's material type. Input values come from _data, and
 * computed strengths and default life factors come from _output, both indexed 0 for the pinion and
 * 1 for the wheel. Checks from DataUtility, ConversionUtility and SurfaceHardnessRangesObbebex add
 * one-cell warning rows right after the value they concern.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// Fills the material tables for both members in doc. _output must already hold results for
        /// the current input, because SigmaHlim, SigmaFE, SigmaFst, Y_N10_factor and the default
        /// life-factor arrays are read at indices 0 and 1 without any length check. Every
        /// enum-backed name is looked up as array[(int)value - 1]. A material method, type,
        /// quality, treatment or alternating-tooth value of 0 would therefore index -1 and throw
        /// IndexOutOfRangeException, and so would a value past the end of its array.
        /// </summary>
        private void OutputMaterial(FlowDocument doc)
        {
            // Runs before any of the four tables is created.
            FlowDocumentReport.AppendLine(doc);

            // Pinion pair: table31 receives the heading and classification rows, table32 the
            // five-cell value rows. All four tables are created before the loop, so the loop only
            // adds rows and picks a pair by i.
            Table table31 = AddTableMaterial(doc);
            Table table32 = AddTable(doc);

            // Wheel pair, split the same way as the pinion pair; the loop switches to it when i is
            // 1.
            Table table33 = AddTableMaterial(doc);
            Table table34 = AddTable(doc);

            // Obbebex manufacturing names, read as manufacturing[(int)method - 1], so the method
            // enum is taken to start at 1. A value of 1 gives the first entry and 5 the last; 0 or
            // anything above 5 throws.
            string[] manufacturing = { "Separate forging", "Blanks cut from bars (forged qualified)", "Rolled", "Blanks cut from bars (rolled- or not qual. forged)", "Cast" };
            // Obbebex material type names, indexed the same way: value 1 reads index 0 and value
            // 10 reads index 9. The order has to line up with MaterialType, whose members the
            // Obbebex hardness branches further down compare against.
            string[] materialTypes = {
                    "Case hardened, high grade",
                    "Case hardened, approved process",
                    "Case hardened, CrNi/CrNiMo generally",
                    "Case hardened, MnCr generally",
                    "Gas nitrided, approved grade",
                    "Bath or gas nitrided, quenched and tempered",
                    "Induction hardened (incl. root fillet)",
                    "Induction hardened (flank only)",
                    "Quenched and tempered alloys",
                    "Carbon steel"
            };


            // Per-member values side by side, so index i picks the member. Index 0 is the pinion
            // and 1 the wheel throughout the loop, the same order _output's arrays use.
            var methods = new[] { _data.PMaterialMethod, _data.WMaterialMethod };
            // Obbebex material type per member. It selects the printed Type name and also the
            // branch of hardness rows in the second Obbebex block.
            var materialTypesEnum = new[] { _data.PMaterialType, _data.WMaterialType };

            // Two passes, pinion then wheel. Each pass reads every per-member value through i == 0
            // ? P... : W..., so a new per-member row has to follow that pattern to come out right
            // in both passes.
            for (int i = 0; i < 2; i++)
            {
                // dm tells the DataUtility range checks and default-range lookups which member's
                // limits to use.
                var dm = i == 0 ? DrivingMember.Pinion : DrivingMember.Wheel;
                // Converted to Yes/No text once per pass. It is printed only in the shot-peened
                // rows, which appear under narrower conditions.
                string shotPeened = (i == 0 ? _data.PShotPeened : _data.WShotPeened) ? "Yes" : "No";
                // The user's limited-pitting choice. It is printed only where the material allows
                // it, and through wheelLimitedPitting it also decides whether the Z N1E7 row is
                // written.
                var limitedPitting = i == 0 ? _data.LimitedPittingPinion : _data.LimitedPittingWheel;
                string limitedPittingStr = limitedPitting ? "Yes" : "No";
                // Start with the pinion pair; the wheel pass replaces both references just below.
                Table table = table31;
                Table table1 = table32;
                // Reset at the start of each pass, the pinion included. It becomes true only in
                // the non-Obbebex path, and only when the material allows limited pitting and the
                // user chose it. Under Obbebex it stays false, so nothing keyed on it appears
                // there.
                bool wheelLimitedPitting = false;
                // Wheel pass: write into table33 and table34, and put an empty one-cell row into
                // table33 ahead of the wheel heading.
                if (i == 1)
                {
                    table = table33;
                    table1 = table34;
                    FlowDocumentReport.AddTableRow(table, new string[] { "" });
                }

                // One-cell heading naming the member, written before any data row of the first
                // table.
                FlowDocumentReport.AddTableRow(table, i == 0 ? new string[] { "Material data - Pinion" } : new string[] { "Material data - Wheel" }, 13, true);

                string name = i == 0 ? _data.PMaterialName : _data.WMaterialName;
                // The first table uses three-cell rows: label, empty middle cell, value. The
                // material name is printed under every standard.
                FlowDocumentReport.AddTableRow(table, new string[] { $"Specification", string.Empty, name });

                // Only ISO6336 uses the manufacturing and type lists above. Every other standard,
                // OBBEBEX included, goes to the else branch.
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    // Under the Obbebex standard, the manufacture and type names come from the two
                    // local arrays. Every other standard value, Iso included, takes the else
                    // branch below. Example: a manufacturing method of 3 reads index 2 and prints
                    // "Rolled".
                    FlowDocumentReport.AddTableRow(table, new string[] { $"Manufacture", string.Empty, manufacturing[(int)methods[i] - 1] });
                    // Type name for the member. A MaterialType value of 9 reads index 8 and prints
                    // "Quenched and tempered alloys".
                    FlowDocumentReport.AddTableRow(table, new string[] { $"Type", string.Empty, materialTypes[(int)materialTypesEnum[i] - 1] });
                }
                else
                {
                    // These three arrays are built even when IsIsoAndObbebexClass is set, because
                    // the limited-pitting check further down receives all of them.
                    var materialTypeIsoObbebex = new[] { _data.PMaterialTypeIsoObbebex, _data.WMaterialTypeIsoObbebex };
                    // The ISO material type is used beyond the name lookup. It chooses the
                    // hardness unit, takes part in the shot-peened condition and is passed to the
                    // limited-pitting check.
                    var materialTypeIso = new[] { _data.PMaterialTypeIso, _data.WMaterialTypeIso };
                    // The ISO treatment is printed only from NitridingSteels upward, and it is
                    // also passed to the limited-pitting check.
                    var treatmentIso = new[] { _data.PTreatmentIso, _data.WTreatmentIso };
                    // With IsIsoAndObbebexClass set, the first table shows the Obbebex-class
                    // material type and the alternating-tooth row. Otherwise it shows the ISO
                    // material type, the quality class and, for some treatments, the treatment.
                    if (_data.IsIsoAndObbebexClass)
                    {
                        // Needed only in this branch, so it is built here rather than alongside
                        // the other three arrays.
                        var alternatingTooth = new[] { _data.PAlternatingTooth, _data.WAlternatingTooth };
                        // The Obbebex class lists use the same enum value - 1 indexing into the
                        // Utilities name arrays.
                        FlowDocumentReport.AddTableRow(table, 
                            new string[] { $"Material type", 
                                string.Empty, 
                                Utilities.MaterialTypeNameIsoObbebex[(int)materialTypeIsoObbebex[i] - 1] });
                        // Alternating-tooth name, looked up by value minus one in the same way as
                        // the material type above.
                        FlowDocumentReport.AddTableRow(table, 
                            new string[] { $"Alternating stressed toothing", 
                                string.Empty, 
                                Utilities.AlternatingToothName[(int)alternatingTooth[i] - 1] });
                    }
                    else
                    {
                        // The quality class appears only when the plain ISO material lists are in
                        // use.
                        var materialQualityIso = new[] { _data.PMaterialQualityIso, _data.WMaterialQualityIso };
                        FlowDocumentReport.AddTableRow(table, 
                            new string[] { $"Material type", 
                                string.Empty, 
                                Utilities.MaterialTypeNameIso[(int)materialTypeIso[i] - 1] });
                        FlowDocumentReport.AddTableRow(table, 
                            new string[] { $"Quality class", 
                                string.Empty, 
                                Utilities.QualityClassNameIso[(int)materialQualityIso[i] - 1] });
                        // Enum values are compared as numbers. The treatment row is written for
                        // NitridingSteels and for any value not less than it, and left out for
                        // every smaller value.
                        if (treatmentIso[i] >= Model.TreatmentIso.NitridingSteels)
                        {
                            FlowDocumentReport.AddTableRow(table, 
                                new string[] { $"Treatment", 
                                    string.Empty, 
                                    Utilities.TreatmentNameIso[(int)treatmentIso[i] - 1] });
                        }
                    }

                    // Unit for the flank and fillet hardness rows. It is HV unless the member's
                    // ISO material type is one of the two listed below, in which case HB is
                    // printed. The core hardness row keeps its own fixed HV.
                    string unit = "HV";

                    //skip hardness units as HRC only exists in ISO
                    if (i == 0)
                    {
                        // This tests the ISO material type even when the Obbebex class is active,
                        // so the unit follows PMaterialTypeIso in both cases.
                        if (_data.PMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel ||
                            _data.PMaterialTypeIso == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride)
                        {
                            // Pinion pass: the unit follows PMaterialTypeIso whichever material
                            // class is active.
                            unit = "HB";
                        }

                        // Rows in the second table have five cells: label, empty, value, empty,
                        // unit. ToString() without a format prints the number as stored, using the
                        // current culture's decimal separator.
                        FlowDocumentReport.AddTableRow(table1, 
                            new Paragraph[] { 
                                FlowDocumentReport.AddTypographySymbol("Minimum flank surface hardness") ,
                                new Paragraph(new Run()),
                                new Paragraph(new Run(_data.PMinFlankSurfaceHardness.ToString())),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(unit))
                            });
                        // The range check gets the whole _data, the member and StressType.Contact.
                        // The warning prints its range from DefaultSurfaceHardnessIso with the
                        // same member and stress type, so the shown limits match the check.
                        if (DataUtility.IsOutOfRange(_data.PMinFlankSurfaceHardness, _data, dm, StressType.Contact))
                        {
                            // With limits of, say, 500 and 700, the row reads "WARNING! Minimum
                            // flank surface hardness is out of range [500, 700]!".
                            string msg = $"WARNING! Minimum flank surface hardness is out of range [{DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Contact, MaxOrMin.Min)}, {DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Contact, MaxOrMin.Max)}]!";
                            // Each warning is a one-cell row placed right after the value it
                            // concerns, with the same trailing arguments as every other warning in
                            // this method.
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] { 
                                FlowDocumentReport.AddTypographySymbol(msg) }, 
                                13, true, false);
                        }


                        // Fillet hardness shares the unit chosen for the flank row.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { 
                            FlowDocumentReport.AddTypographySymbol("Minimum fillet surface hardness"), 
                            new Paragraph(new Run()),
                            new Paragraph(new Run(_data.PFilletSurfaceHardness.ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run(unit)),
                        });

                        // The same check for the fillet, but with StressType.Bending, so both the
                        // test and the printed range use the bending limits.
                        if (DataUtility.IsOutOfRange(_data.PFilletSurfaceHardness, _data, dm, StressType.Bending))
                        {
                            string msg = $"WARNING! Minimum fillet surface hardness is out of range [{DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Bending, MaxOrMin.Min)}, {DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Bending, MaxOrMin.Max)}]!";
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol(msg) },
                                13, true, false);
                        }
                    }
                    else
                    {
                        // Wheel counterpart of the pinion block. The unit follows
                        // WMaterialTypeIso, whichever material class is active.
                        if (_data.WMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel ||
                        _data.WMaterialTypeIso == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride)
                        {
                            unit = "HB";
                        }

                        // Same layout as the pinion flank row, with the wheel's value.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol("Minimum flank surface hardness"),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(_data.WMinFlankSurfaceHardness.ToString())),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(unit))
                            });

                        // Contact-stress range check for the wheel flank, with dm set to Wheel.
                        if (DataUtility.IsOutOfRange(_data.WMinFlankSurfaceHardness, _data, dm, StressType.Contact))
                        {
                            string msg = $"WARNING! Minimum flank surface hardness is out of range [{DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Contact, MaxOrMin.Min)}, {DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Contact, MaxOrMin.Max)}]!";
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol(msg) },
                                13, true, false);
                        }


                        // Wheel fillet hardness, in the same unit as the wheel flank row.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol("Minimum fillet surface hardness"),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(_data.WFilletSurfaceHardness.ToString())),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(unit)),
                            });

                        // Bending-stress range check for the wheel fillet.
                        if (DataUtility.IsOutOfRange(_data.WFilletSurfaceHardness, _data, dm, StressType.Bending))
                        {
                            string msg = $"WARNING! Minimum fillet surface hardness is out of range [{DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Bending, MaxOrMin.Min)}, {DataUtility.DefaultSurfaceHardnessIso(_data, dm, StressType.Bending, MaxOrMin.Max)}]!";
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol(msg) },
                                13, true, false);
                        }
                    }

                    // Core hardness is printed in HV for every material on this path, whatever
                    // unit was chosen above.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum core hardness, HV"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PCoreHardness : _data.WCoreHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                    // && binds tighter than ||, so exactly one side applies. When the Obbebex
                    // class is active the Obbebex type is tested; otherwise the ISO type is
                    // tested. Shot peening is only reported for surface-induction materials.
                    if (_data.IsIsoAndObbebexClass && ((i == 0 ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex) == MaterialTypeIsoObbebex.AlloyedSteelInductionHardened) ||
                        !_data.IsIsoAndObbebexClass && ((i == 0 ? _data.PMaterialTypeIso : _data.WMaterialTypeIso) == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels))
                    {
                        // The shot-peened row appears only for the surface-induction material of
                        // whichever class is active: the Obbebex-class type when
                        // IsIsoAndObbebexClass is set, the ISO type otherwise.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol("Shot peened"),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(shotPeened.ToString())),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-")),
                            });
                    }

                    //ISO only
                    if (DataUtility.IsAllowLimitedPittingMaterialISO(materialTypeIso[i], treatmentIso[i], materialTypeIsoObbebex[i], _data.IsIsoAndObbebexClass))
                    {
                        // DataUtility.IsAllowLimitedPittingMaterialISO decides from the ISO type,
                        // the ISO treatment, the Obbebex-class type and the class flag whether the
                        // material may show limited pitting. Only then is the user's choice
                        // printed.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol("Allow limited pitting"),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(limitedPittingStr)),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-")),
                            });
                        // Passes the printed choice on to the Z N1E7 block later in this pass. If
                        // the material does not allow limited pitting, the flag stays false even
                        // when limitedPitting is true.
                        wheelLimitedPitting = limitedPitting;
                    }

                    // E is formatted with F2, so 206000 prints with two decimals. The unit N/mm²
                    // is built with a superscript 2.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Modulus of elasticity, E"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PElasticModule : _data.WElasticModule).ToString("F2"))),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                        });
                    // Yield and tensile strength are printed with plain ToString(). The subscript
                    // in the label is passed as a separate argument.
                    FlowDocumentReport.AddTableRow(table1,
                        new Paragraph[] {
                        FlowDocumentReport.AddTypographySymbol("Yield strength of base material, σ", "y", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PBaseMaterialYieldStrength : _data.WBaseMaterialYieldStrength).ToString())),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                        });

                    // Tensile strength comes after yield on this path; the consistency check below
                    // uses it together with core hardness.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Tensile strength of base material, σ", "B", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength).ToString())),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                        });

                    // ConversionUtility.CoreAndTensileOk compares core hardness with tensile
                    // strength. A mismatch adds a warning row, and the values are still printed as
                    // entered.
                    if (!ConversionUtility.CoreAndTensileOk(i == 0 ? _data.PCoreHardness : _data.WCoreHardness,
                        i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength))
                    {
                       FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Mismatch between Core hardness and Tensile strength!") },
                        13, true, false);
                    }
                }

                // Second Obbebex block: hardness and strength rows in the second table, chosen by
                // the member's MaterialType. A type not named in any branch gets none of these
                // rows. wheelLimitedPitting is never set under Obbebex, so limited pitting is not
                // reported there.
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    // The four case-hardened types share a single layout.
                    if (materialTypesEnum[i] == MaterialType.CaseHardenedHighGrade ||
                        materialTypesEnum[i] == MaterialType.CaseHardenedApprovedProcess ||
                        materialTypesEnum[i] == MaterialType.CaseHardenedCrNiGenerally ||
                        materialTypesEnum[i] == MaterialType.CaseHardenedMnCrGenerally)
                    {
                        // Depth rows use their own layout: minimum in the second cell, empty third
                        // cell, maximum in the fourth, and mm in the fifth.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Depth to 550 HV (min, max), t", "550", FontVariants.Subscript),
                            new Paragraph(new Run((i == 0 ? _data.PDepthTo550HVmin : _data.WDepthTo550HVmin).ToString())),
                            new Paragraph(new Run(string.Empty)),
                            new Paragraph(new Run((i == 0 ? _data.PDepthTo550HVmax : _data.WDepthTo550HVmax).ToString())),
                            new Paragraph(new Run("mm")),
                        });
                        // Depth to 400 HV as a min/max pair, same layout.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Depth to 400 HV (min, max), t", "400", FontVariants.Subscript),
                            new Paragraph(new Run((i == 0 ? _data.PDepthTo400HVmin : _data.WDepthTo400HVmin).ToString())),
                            new Paragraph(new Run(string.Empty)),
                            new Paragraph(new Run((i == 0 ? _data.PDepthTo400HVmax : _data.WDepthTo400HVmax).ToString())),
                            new Paragraph(new Run("mm")),
                        });
                        // Depth to 300 HV as a min/max pair, same layout.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Depth to 300 HV (min, max), t", "300", FontVariants.Subscript),
                            new Paragraph(new Run((i == 0 ? _data.PDepthTo300HVmin : _data.WDepthTo300HVmin).ToString())),
                            new Paragraph(new Run(string.Empty)),
                            new Paragraph(new Run((i == 0 ? _data.PDepthTo300HVmax : _data.WDepthTo300HVmax).ToString())),
                            new Paragraph(new Run("mm")),
                        });
                        // Core hardness in HV, as in the other Obbebex branches.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum core hardness, HV"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PCoreHardness : _data.WCoreHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });
                        // For Obbebex case hardening, fillet and flank hardness are labelled HRC,
                        // not the HV/HB used on the ISO path.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum fillet surface hardness"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PFilletSurfaceHardness : _data.WFilletSurfaceHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HRC")),
                        });

                        // SurfaceHardnessRangesObbebex checks the value against bending limits for
                        // this material type and returns its own message, which is prefixed with
                        // "WARNING! ".
                        double hardness = i == 0 ? _data.PFilletSurfaceHardness : _data.WFilletSurfaceHardness;
                        if (SurfaceHardnessRangesObbebex.IsOutOfRange(materialTypesEnum[i], hardness, StressType.Bending, out string msg))
                        {
                            msg = $"WARNING! " + msg;
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol(msg) },
                                13, true, false);
                        }


                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum flank surface hardness"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PMinFlankSurfaceHardness : _data.WMinFlankSurfaceHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HRC")),
                        });

                        // msg, declared by the out variable in the fillet check, stays in scope
                        // and is reused for the flank check.
                        hardness = i == 0 ? _data.PMinFlankSurfaceHardness : _data.WMinFlankSurfaceHardness;
                        // The flank is checked against contact limits for the same material type.
                        if (SurfaceHardnessRangesObbebex.IsOutOfRange(materialTypesEnum[i], hardness, StressType.Contact, out msg))
                        {
                            msg = $"WARNING! " + msg;
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol(msg) },
                                13, true, false);
                        }
                        // For case-hardened members under Obbebex, the shot-peened row is written
                        // with no further condition.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Shot peened"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run(shotPeened.ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("-")),
                        });
                    }
                    else if (materialTypesEnum[i] == MaterialType.GasNitridedApprovedGrade ||
                        materialTypesEnum[i] == MaterialType.BathOrGasNitrided)
                    {
                        // Nitrided types: the suffix "surf" is passed with FontVariants.Normal,
                        // whereas the induction branches pass it as a subscript.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Surface hardness, HV", "surf", FontVariants.Normal),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                        // Surface hardness is checked against contact limits for the nitrided
                        // type.
                        double hardness = i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness;
                        if (SurfaceHardnessRangesObbebex.IsOutOfRange(materialTypesEnum[i], hardness, StressType.Contact, out string msg))
                        {
                            msg = $"WARNING! " + msg;
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol(msg)
                            },
                                13, true, false);
                        }

                        // A single depth value here, not the min/max pair used for case hardening.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Depth to 400 HV, t", "400", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PDepthTo400HV : _data.WDepthTo400HV).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("mm")),
                        });

                        // Core hardness in HV closes the nitrided rows.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum core hardness, HV"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PCoreHardness : _data.WCoreHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });
                    }
                    else if (materialTypesEnum[i] == MaterialType.InductionHardenedRoot )
                    {
                        // Induction hardened including the root: surface hardness, transition-zone
                        // hardness, depths at flank and root, then core hardness.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Surface hardness, HV", "surf", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                        // Contact-limit check on surface hardness for this type.
                        double hardness = i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness;
                        if (SurfaceHardnessRangesObbebex.IsOutOfRange(materialTypesEnum[i], hardness, StressType.Contact, out string msg))
                        {
                            msg = $"WARNING! " + msg;
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol(msg) },
                                13, true, false);
                        }

                        // Transition-zone hardness is printed here, then checked against core
                        // hardness after the core row.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum hardness of transition zone, HV", "min", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PMinTZHardness : _data.WMinTZHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                        // Flank depth to the transition zone in mm.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum depth to transition zone, flank, t", "HVmin", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PDepthToHVminFlank : _data.WDepthToHVminFlank).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("mm")),
                        });

                        // Root depth to the transition zone. This row appears only in this branch.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum depth to transition zone, root"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PDepthToHVminRoot : _data.WDepthToHVminRoot).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("mm")),
                        });

                        // Core hardness, needed next as the reference for the transition-zone
                        // check.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum core hardness, HV"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PCoreHardness : _data.WCoreHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                        // ConversionUtility.TransitionZoneOk compares transition-zone hardness
                        // with core hardness. The message gives the normal band as 0.7 to 1.0
                        // times core HV; for core 300 HV that is 210 to 300 HV.
                        if (!ConversionUtility.TransitionZoneOk(i == 0 ? _data.PMinTZHardness : _data.WMinTZHardness,
                        i == 0 ? _data.PCoreHardness : _data.WCoreHardness))
                        {
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Min. hardness of transition zone outside normal range! (0.7 - 1.0 * Core HV)") },
                                13, true, false);
                        }
                    }
                    else if (materialTypesEnum[i] == MaterialType.InductionHardenedFlank)
                    {
                        // Flank-only induction hardening: like the root branch but without the
                        // root depth row. It adds the base-material strengths and three
                        // consistency checks.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Surface hardness, HV", "surf", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                        // Contact-limit check on surface hardness for this type.
                        double hardness = i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness;
                        if (SurfaceHardnessRangesObbebex.IsOutOfRange(materialTypesEnum[i], hardness, StressType.Contact, out string msg))
                        {
                            msg = $"WARNING! " + msg;
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol(msg) },
                                13, true, false);
                        }

                        // Transition-zone hardness, checked last in this branch.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum hardness of transition zone, HV", "min", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PMinTZHardness : _data.WMinTZHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                        // Flank depth to the transition zone in mm.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum depth to transition zone, flank, t", "HVmin", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PDepthToHVminFlank : _data.WDepthToHVminFlank).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("mm")),
                        });

                        // Core hardness, used by two of the checks below.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Minimum core hardness, HV"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PCoreHardness : _data.WCoreHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });

                        // Tensile strength is listed before yield here, the reverse of the ISO
                        // path.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Tensile strength of base material, σ", "B", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength).ToString())),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                        });
                        // Yield strength of the base material, printed unformatted.
                        FlowDocumentReport.AddTableRow(table1,
                        new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Yield strength of base material, σ", "y", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PBaseMaterialYieldStrength : _data.WBaseMaterialYieldStrength).ToString())),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                        });


                        // Core hardness against tensile strength, the same test as on the ISO
                        // path.
                        if (!ConversionUtility.CoreAndTensileOk(i == 0 ? _data.PCoreHardness : _data.WCoreHardness,
                        i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength))
                        {
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Mismatch between Core hardness and Tensile strength!") },
                                13, true, false);
                        }

                        // ConversionUtility.YieldAndTensileOk compares yield with tensile
                        // strength. The message states 0.7 to 0.9 times tensile as normal; for
                        // tensile 1000 that is 700 to 900.
                        if (!ConversionUtility.YieldAndTensileOk(i == 0 ? _data.PBaseMaterialYieldStrength : _data.WBaseMaterialYieldStrength,
                            i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength))
                        {
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Yield strength outside normal range! (0.7 - 0.9 * Tensile strength)") },
                                13, true, false);
                        }

                        // Transition-zone check after the strength checks; its text differs from
                        // the root branch only in spacing.
                        if (!ConversionUtility.TransitionZoneOk(i == 0 ? _data.PMinTZHardness : _data.WMinTZHardness,
                        i == 0 ? _data.PCoreHardness : _data.WCoreHardness))
                        {
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING!  Min. hardness of transition zone outside normal range! (0.7 - 1.0 * Core HV)") },
                                13, true, false);
                        }
                    }
                    else if (materialTypesEnum[i] == MaterialType.QuenchedAndTempered ||
                        materialTypesEnum[i] == MaterialType.CarbonSteel)
                    {
                        // Quenched-and-tempered and carbon steel: surface hardness plus
                        // base-material strengths, with no depth or transition-zone rows.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Surface hardness, HV"),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness).ToString())),
                            new Paragraph(new Run()),
                            new Paragraph(new Run("HV")),
                        });
                        // Tensile strength, used by both checks below.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Tensile strength of base material, σ", "B", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength).ToString())),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                        });
                        // Yield strength, compared with tensile in the last check.
                        FlowDocumentReport.AddTableRow(table1,
                        new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Yield strength of base material, σ", "y", FontVariants.Subscript),
                            new Paragraph(new Run()),
                            new Paragraph(new Run((i == 0 ? _data.PBaseMaterialYieldStrength : _data.WBaseMaterialYieldStrength).ToString())),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                        });


                        // Here surface hardness, not core hardness, is passed to CoreAndTensileOk,
                        // and the warning text names surface hardness to match.
                        if (!ConversionUtility.CoreAndTensileOk(i == 0 ? _data.PSurfaceHardness : _data.WSurfaceHardness,
                        i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength))
                        {
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Mismatch between Surface hardness and Tensile strength!") },
                                13, true, false);
                        }
                        // Yield against tensile, with the same 0.7 to 0.9 band in the message.
                        if (!ConversionUtility.YieldAndTensileOk(i == 0 ? _data.PBaseMaterialYieldStrength : _data.WBaseMaterialYieldStrength,
                            i == 0 ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength))
                        {
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Yield strength outside normal range! (0.7 - 0.9 * Tensile strength)") },
                                13, true, false);
                        }
                    }
                }

                

                // σHlim comes from _output and is printed under every standard, rounded to a whole
                // number by F0; 1499.6 prints as 1500.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                    FlowDocumentReport.AddTypographySymbol("Endurance limit for contact stresses, σ", "Hlim", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.SigmaHlim[i].ToString("F0"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                });


                // Under Obbebex, static contact strengths at 10³ and 10⁵ cycles follow σHlim,
                // taken from _output with two decimals.
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    // This overload builds σ with subscript H10, then a superscript 3 for the
                    // exponent.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                        FlowDocumentReport.AddTypographySymbol("Static strength for contact stresses, σ", "H10", FontVariants.Subscript,"","3",FontVariants.Superscript,""),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_output.Sigma_H103[i].ToString("F2"))),
                        new Paragraph(new Run()),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                    });
                    // Same symbol with exponent 5, value from Sigma_H105.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                        FlowDocumentReport.AddTypographySymbol("Static strength for contact stresses, σ", "H10", FontVariants.Subscript,"","5",FontVariants.Superscript,""),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_output.Sigma_H105[i].ToString("F2"))),
                        new Paragraph(new Run()),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                    });
                }
                // This is a separate if, not an else. For OBBEBEX the static life factors are
                // added after σHlim and before Z N1E10.
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    // Under the Iso standard, the static Z N row comes after σHlim, read from
                    // _data for the member.
                    double zn10Static = i == 0 ? _data.ZnStaticPinion : _data.ZnStaticWheel;
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                        FlowDocumentReport.AddTypographySymbol("Life factor for contact stresses at static Z", "NStatic", FontVariants.Subscript, ""),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(zn10Static.ToString("F2"))),
                        new Paragraph(new Run()),
                        FlowDocumentReport.AddTypographySymbol("-")
                    });

                    // A tolerance of 0.000001 stands in for equality on doubles. 1.6 against a
                    // default of 1.6000000001 raises no warning; 1.5 against 1.6 does.
                    if (Math.Abs(zn10Static - _output.DefaultZnStaticIso[i]) > 0.000001)
                    {
                        // The message starts with " = " because it is placed after the subscripted
                        // Z NStatic symbol.
                        string msg = $" = [{zn10Static}] is not equal to the default value [{_output.DefaultZnStaticIso[i]}]!";
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Life factor Z", "NStatic", FontVariants.Subscript, msg)
                            },
                            13, true, false);
                    }

                    // The Z N1E7 row only appears when limited pitting was offered and chosen for
                    // this member. It never appears under ISO6336, because this block is inside
                    // the OBBEBEX check.
                    if (wheelLimitedPitting)
                    {
                        // Reached only under the Iso standard, and only when wheelLimitedPitting
                        // recorded for this member that limited pitting is allowed and chosen.
                        double zn1E7Value = i == 0 ? _data.Zn1E7Pinion : _data.Zn1E7Wheel;

                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("Life factor for contact stresses at ( 10","7", FontVariants.Superscript, " cycles)  Z", "N1E7", FontVariants.Subscript,""),
                            new Paragraph(new Run()),
                            new Paragraph(new Run(zn1E7Value.ToString("F2"))),
                            new Paragraph(new Run()),
                            FlowDocumentReport.AddTypographySymbol("-")
                        });

                        // Same tolerance test against _output.DefaultZn1E7Iso for this member.
                        if (Math.Abs(zn1E7Value - _output.DefaultZn1E7Iso[i]) > 0.000001)
                        {
                            string msg = $" = [{zn1E7Value}] is not equal to the default value [{_output.DefaultZn1E7Iso[i]}]!";
                            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                                FlowDocumentReport.AddTypographySymbol("WARNING! Life factor Z", "N1E7", FontVariants.Subscript, msg)
                            },
                                13, true, false);

                        }
                    }
                }
                // The input Z N1E10 is printed under every standard with two decimals.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                    FlowDocumentReport.AddTypographySymbol("Life factor for contact stresses at ( 10","10", FontVariants.Superscript, " cycles) Z", "N1E10",FontVariants.Subscript,""),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((i==0? _data.PContactStressesLifeFactor : _data.WContactStressesLifeFactor).ToString("F2"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("-")
                });

                // When OBBEBEX uses the Obbebex class, the root endurance limit comes from input
                // and is labelled σFlim. In all other cases it comes from the computed σFE.
                if (_data.CalculationStandard == CalculationStandard.Iso && _data.IsIsoAndObbebexClass)
                {
                    // Under the Iso standard with IsIsoAndObbebexClass set, the root limit is the
                    // input value labelled σFlim. Every other combination, Obbebex included,
                    // prints the computed _output.SigmaFE.
                    var ys = (i == 0 ? _data.PToothRootFatigueEnduranceLimitIsoAndObbebex : _data.WToothRootFatigueEnduranceLimitIsoAndObbebex);

                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                        FlowDocumentReport.AddTypographySymbol("Endurance limit for tooth root fatigue, σ", "Flim", FontVariants.Subscript),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(ys.ToString("F0"))),
                        new Paragraph(new Run()),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                    });
                }
                else
                {
                    // Computed σFE, rounded to a whole number like σHlim.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                        FlowDocumentReport.AddTypographySymbol("Endurance limit for tooth root fatigue, σ", "FE", FontVariants.Subscript),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_output.SigmaFE[i].ToString("F0"))),
                        new Paragraph(new Run()),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                    });
                }
                // σFst from _output is printed for every standard with two decimals.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                    FlowDocumentReport.AddTypographySymbol("Static strength for tooth root stresses, σ", "Fst", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.SigmaFst[i].ToString("F2"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                });
                // Read here but used only in the last row, where zero or a negative value counts
                // as not set.
                double ynValue = i == 0 ? _data.PToothRootStressesLifeFactor : _data.WToothRootStressesLifeFactor;

                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    // Iso only: static Y N from _data, checked against _output's default in the
                    // same way as the static Z N.
                    double yn10Static = i == 0 ? _data.YnStaticPinion : _data.YnStaticWheel;
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                        FlowDocumentReport.AddTypographySymbol("Life factor for tooth root stresses at static Y", "NStatic", FontVariants.Subscript, ""),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(yn10Static.ToString("F2"))),
                        new Paragraph(new Run()),
                        FlowDocumentReport.AddTypographySymbol("-")
                    });

                    // Same 0.000001 tolerance as the contact-stress checks.
                    if (Math.Abs(yn10Static - _output.DefaultYnStaticIso[i]) > 0.000001)
                    {
                        string msg = $" = [{yn10Static}] is not equal to the default value [{_output.DefaultYnStaticIso[i]}]!";
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                            FlowDocumentReport.AddTypographySymbol("WARNING! Life factor Y", "NStatic", FontVariants.Subscript, msg)
                        },
                        13, true, false);
                    }
                }

                // A positive input value is printed; zero or less falls back to the computed
                // _output.Y_N10_factor. Input 0.95 prints "0.95", and input 0 prints the computed
                // factor to two decimals.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                    FlowDocumentReport.AddTypographySymbol("Life factor for tooth root stresses ( 10","10", FontVariants.Superscript, " cycles) Y", "N1E10",FontVariants.Subscript,""),
                    new Paragraph(new Run()),
                    new Paragraph(new Run((ynValue <= 0? _output.Y_N10_factor[i]:ynValue).ToString("F2"))),
                    new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("-")
                });
            }
        }

    }
}
