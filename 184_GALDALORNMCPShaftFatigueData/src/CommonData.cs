/*
 * Holds the shaft data that every load case shares: power, speed, material strengths, plant type,
 * speed cases and ice class data. It derives torque from power and speed, and writes all of it
 * into a three-column table of a WPF FlowDocument for the report. When Power or Speed is set
 * outside XML serialization, the new value is also pushed into the matching ice class fields, but
 * only where those fields are unset or still equal the old value, so they follow the main data
 * until edited on their own. The IceClassDataShaft created by the constructor is dereferenced by
 * both setters and by the report code. SpeedCaseItem is a plain value holder that is copied field
 * by field.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftFatigue.Data
{
    public class CommonData
    {
        #region Construction

        /// <summary>
        /// The constructor creates the IceClassDataShaft that the Power and Speed setters use, so
        /// these setters work on a fresh instance; if that property is later set to null, assigning
        /// Power or Speed throws.
        /// </summary>
        public CommonData()
        {
            SpeedCaseData = new List<SpeedCaseItem>();
            IceClassDataShaft = new IceClassDataShaft();
            // The report compares this string exactly with "Propeller shaft" to decide whether the
            // propeller-specific rows appear, so this default turns them on.
            ShaftTypeDetailed = "Propeller shaft";  // Default value so that there is something in the instance
        }
        #endregion

        #region Shaft Data
        public double SpeedCase { get; set; }

        /// <summary>
        /// While a setter runs, these fields still hold the previous value, which is how the
        /// setters find ice class fields that are still mirroring it.
        /// </summary>
        private double _power;
        private double _speed;

        public double SigmaY { get; set; }
        public double SigmaB { get; set; }
        public double Power
        {
            get => _power;
            set
            {
                // While ObjectXMLSerializerHelper.IsSerializing is true, only _power is stored and
                // the ice class fields keep their own values.
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // A field counts as following Power when it is zero or still equal to the old
                    // _power, both within 1e-6. Example: old power 5000, bollard power 5000, new
                    // power 6000 gives a bollard power of 6000; had the bollard power been edited
                    // to 4500, it would stay 4500.
                    if (System.Math.Abs(IceClassDataShaft.PowerBollardCondition) < 0.000001 ||
                        System.Math.Abs(IceClassDataShaft.PowerBollardCondition - _power) < 0.000001)
                    {
                        IceClassDataShaft.PowerBollardCondition = value;
                    }

                    // ShaftPowerIceE follows the same rule on its own, so one of the two fields
                    // can keep an edited value while the other still tracks Power.
                    if (System.Math.Abs(IceClassDataShaft.ShaftPowerIceE) < 0.000001 ||
                        System.Math.Abs(IceClassDataShaft.ShaftPowerIceE - _power) < 0.000001)
                    {
                        IceClassDataShaft.ShaftPowerIceE = value;
                    }
                }

                // _power is written last because the checks above compare against the old value.
                _power = value;
            }
        }
        public double Speed
        {
            get => _speed;
            set
            {
                if (!ObjectXMLSerializerHelper.IsSerializing)
                {
                    // Unlike the power checks, any zero or negative reference speed counts as
                    // unset here, not just a value near zero; the equal-to-old-value test is the
                    // same.
                    if (IceClassDataShaft.ReferenceSpeedBollardCondition <= 0 ||
                        System.Math.Abs(IceClassDataShaft.ReferenceSpeedBollardCondition - _speed) < 0.000001)
                    {
                        IceClassDataShaft.ReferenceSpeedBollardCondition = value;
                    }

                    if (IceClassDataShaft.ShaftSpeedIceE <= 0 ||
                        System.Math.Abs(IceClassDataShaft.ShaftSpeedIceE - _speed) < 0.000001)
                    {
                        IceClassDataShaft.ShaftSpeedIceE = value;
                    }
                }

                // As with Power, the field is written only after the comparisons that need the old
                // speed.
                _speed = value;
            }
        }

        public double Torque
        {
            // When TorqueUserSpecified is false, torque is derived as 9.549296585513721 × Power /
            // Speed, which is 60/(2π), turning kW and RPM into the kNm shown in the report.
            // Example: 1000 kW at 100 RPM gives 95.49 kNm.
            get
            {
                if (TorqueUserSpecified)
                    return _torque;
                if (Power > 0 && Speed > 0)
                {
                    // The derived value is cached in _torque, so a value assigned through the
                    // setter is replaced on the next read while the flag is false.
                    _torque = 9.549296585513721 * Power / Speed;
                    return _torque;
                }
                // With power or speed at zero or below, 0 is returned and _torque keeps whatever
                // it held.
                return 0;
            }
            // Setting Torque does not set TorqueUserSpecified; the stored value is returned only
            // while that flag is true.
            set
            {
                _torque = value;
            }
        }

        private double _torque;
        public bool TorqueUserSpecified { get; set; }
        public bool Changed { get; set; }

        public string Drawing { get; set; }

        public List<SpeedCaseItem> SpeedCaseData { get; set; }

        public void AddSpeedCaseData(SpeedCaseItem Case)
        {
            // If SpeedCaseData is null, the case is dropped without an error.
            SpeedCaseData?.Add(Case);
        }

        /// <summary>
        /// Copies power, speed, both strengths, speed case, plant type and the two chart flags,
        /// plus a clone of each speed case so the two lists share no items. Ice class data, torque,
        /// TorqueUserSpecified, Changed and Drawing are not copied; the copy gets a new
        /// IceClassDataShaft from its constructor.
        /// </summary>
        public CommonData Clone()
        {
            // Power and Speed go through their setters here, and the new instance's old _power and
            // _speed are 0, so its bollard and ICE E values take these numbers whenever they start
            // near zero.
            var nCommonData = new CommonData
            {
                Power = Power,
                Speed = Speed,
                SigmaY = SigmaY,
                SigmaB = SigmaB,
                SpeedCase = SpeedCase,
                ShaftTypeDetailed = ShaftTypeDetailed,
                ShowTorqueAsSecondYaxis = ShowTorqueAsSecondYaxis,
                ShowRPMasXaxis = ShowRPMasXaxis
            };

            if (SpeedCaseData.Count > 0)
            {
                foreach (var speCase in SpeedCaseData)
                {
                    nCommonData.SpeedCaseData.Add(speCase.Clone());
                }
            }
            return nCommonData;
        }

        public string ShaftTypeDetailed { get; set; }

        public bool ShowTorqueAsSecondYaxis { get; set; }

        public bool ShowRPMasXaxis { get; set; }

        /// <summary>
        /// Creates the FlowDocument for this instance. Used when creating a report.
        /// </summary>
        public void CreateFlowDocument(FlowDocument doc)
        {
            // Widths of the label, value and unit columns, in device-independent pixels, the unit
            // GridLength(double) uses.
            const double wRow1 = 350;
            const double wRow2 = 170;
            const double wRow3 = 100;

            FlowDocumentReport.WriteDecorationText(doc, "Common Shaft Data", true, true, TextDecorations.Underline);
            // The table is attached to the document and given three columns and one row group
            // before any row is added.
            var tblClass = new Table();
            doc.Blocks.Add(tblClass);
            tblClass.Columns.Add(new TableColumn());
            tblClass.Columns.Add(new TableColumn());
            tblClass.Columns.Add(new TableColumn());
            tblClass.Columns[0].Width = new GridLength(wRow1);
            tblClass.Columns[1].Width = new GridLength(wRow2);
            tblClass.Columns[2].Width = new GridLength(wRow3);
            tblClass.RowGroups.Add(new TableRowGroup());

            FlowDocumentReport.AddTableRow(tblClass, new[] { "Plant type:", GetFormattedValue(this.ShaftTypeDetailed), string.Empty });
            FlowDocumentReport.AddTableRow(tblClass, new[] { "Shaft power (MCR):", GetFormattedValue(this.Power), "kW" });
            FlowDocumentReport.AddTableRow(tblClass, new[] { "Shaft speed (MCR):", GetFormattedValue(this.Speed), "RPM" });
            // Torque is shown with two decimals and the other MCR values with GetFormattedValue's
            // default of one. Torque is read through its getter, so it may be derived at this
            // point.
            FlowDocumentReport.AddTableRow(tblClass, new[] { "Torque (MCR):", GetFormattedValue(this.Torque,2), "kNm" });

            // Rows with subscripts or superscripts pass Paragraph cells built by
            // AddTypographySymbol instead of plain strings.
            FlowDocumentReport.AddTableRow(tblClass, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Min. yield strength, σ","y",FontVariants.Subscript,":"),
                new Paragraph(new Run(GetFormattedValue(this.SigmaY))),
                FlowDocumentReport.AddTypographySymbol("N/mm","2",FontVariants.Superscript),
            });

            FlowDocumentReport.AddTableRow(tblClass, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Min. tensile strength, σ","B",FontVariants.Subscript,":"),
                new Paragraph(new Run(GetFormattedValue(this.SigmaB))),
                FlowDocumentReport.AddTypographySymbol("N/mm","2",FontVariants.Superscript),
            });
            // A row with a single empty cell serves as a spacer between sections.
            FlowDocumentReport.AddTableRow(tblClass, new[] { string.Empty});

            // The general ice class block needs both a non-empty notation and IsCommonIceClass.
            // The ICE C and ICE E blocks below test only the exact notation and the plant type, so
            // they can appear with or without this block.
            if (!string.IsNullOrEmpty(this.IceClassDataShaft.IceClassNotation) && this.IceClassDataShaft.IsCommonIceClass)
            {
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Ice class data",string.Empty,string.Empty }, 16,  true).FontStyle =
                    FontStyles.Italic;
                FlowDocumentReport.AddTableRow(tblClass, new[] {  "Ice Class notation:",this.IceClassDataShaft.IceClassNotation,"-"});

                // The bollard power and speed shown here are IceClassDataShaft's own values, which
                // the Power and Speed setters may have filled from the MCR data.
                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Shaft power (bollard condition), P","b",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.PowerBollardCondition,2))),
                    new Paragraph(new Run("kW")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Shaft speed (bollard condition), n","b",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.ReferenceSpeedBollardCondition,2))),
                    new Paragraph(new Run("RPM")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Shaft torque (bollard condition), T","b",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.TorqueBollardCondition,2))),
                    new Paragraph(new Run("kNm")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[] { "Propeller location:",this.IceClassDataShaft.PropellerLocation,"-"});
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Propeller type:",this.IceClassDataShaft.PropellerType,"-"});
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Propeller application:",this.IceClassDataShaft.PropellerApplication,"-"});


                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller speed (bollard condition), n","pb",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.PropSpeedBollardConditon,2))),
                    new Paragraph(new Run("RPM")),
                });

                // NoOfBlades and InertiaRatio are formatted directly, not through
                // GetFormattedValue; the ratio always shows three decimals.
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Number of propeller blades, Z:",this.IceClassDataShaft.NoOfBlades.ToString(),"-"});

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Mass moment of inertia ratio, I/I","t",FontVariants.Subscript,":"),
                    new Paragraph(new Run(this.IceClassDataShaft.InertiaRatio.ToString("F3"))),
                    new Paragraph(new Run("-")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller diameter, D","P",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.PropellerDiameter,2))),
                    new Paragraph(new Run("m")),
                });

                // Labels with two subscripted symbols pass two groups of text, subscript and font
                // variant to AddTypographySymbol.
                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller hub ratio, D","Hub",FontVariants.Subscript,"/D","P",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.HubRatio,3))),
                    new Paragraph(new Run("-")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller Pitch ratio, P","0.7",FontVariants.Subscript,"/D","P",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.PitchRatio,3))),
                    new Paragraph(new Run("-")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Depth of prop. centerline, h","0",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.DepthOfPropellerCentreline_LIWL,2))),
                    new Paragraph(new Run("m")),
                });
                // Blade geometry, blade strengths and bearing spacings are listed only when the
                // plant type is exactly "Propeller shaft"; any other text, including a different
                // letter case, hides them.
                if (this.ShaftTypeDetailed == "Propeller shaft")
                {
                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Propeller root fillet term. radius ratio, r/R","P",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.PropellerTermRadiusRatio,3))),
                        new Paragraph(new Run("-")),
                    });

                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Propeller chord length @ critical section, C","crit",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.ChordLength,2))),
                        new Paragraph(new Run("mm")),
                    });

                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Blade thickness @ critical section, t","crit",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.BladeThickness,2))),
                        new Paragraph(new Run("mm")),
                    });

                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Max. propeller blade yield strength, σ","y",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.YieldStrengthBlade,2))),
                        FlowDocumentReport.AddTypographySymbol("N/mm","2",FontVariants.Superscript),
                    });

                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Max. propeller blade tensile strength, σ","B",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.TensileStrengthBlade,2))),
                        FlowDocumentReport.AddTypographySymbol("N/mm","2",FontVariants.Superscript),
                    });

                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Propeller blade reference stress, σ","ref",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.ReferenceStress,2))),
                        FlowDocumentReport.AddTypographySymbol("N/mm","2",FontVariants.Superscript),
                    });

                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Length between the 2 aftermost bearings, L","1",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.L1_LengthBet2AftmostBearings,3))),
                        new Paragraph(new Run("m")),
                    });

                    FlowDocumentReport.AddTableRow(tblClass, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Length between the 2nd and 3rd bearings, L","2",FontVariants.Subscript,":"),
                        new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.L2_LengthBet2nd3rdBearings,3))),
                        new Paragraph(new Run("m")),
                    });
                }

                FlowDocumentReport.AddTableRow(tblClass, new[] { string.Empty});
            }

            // The notation must match "ICE C" exactly, and the plant type must be the propeller
            // shaft.
            if (this.IceClassDataShaft.IceClassNotation == "ICE C" && this.ShaftTypeDetailed == "Propeller shaft")
            {
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Ice class data for ICE C", string.Empty, string.Empty }, 16, true).FontStyle =
                    FontStyles.Italic;
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Ice Class notation:", this.IceClassDataShaft.IceClassNotation, "-" });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tensile strength of propeller blade, σ","b",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.BladeTensileStrengthIceC,2))),
                    FlowDocumentReport.AddTypographySymbol("N/mm","2",FontVariants.Superscript),
                });
                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Yield strength of propeller shaft, σ","y",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.BladeYieldStrengthIceC,2))),
                    FlowDocumentReport.AddTypographySymbol("N/mm","2",FontVariants.Superscript),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Blade width at 0.35R, c","0.35R",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.BladeWidthIceC,2))),
                    new Paragraph(new Run("m")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Blade thickness at 0.35R, t","0.35R",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.BladeThicknessIceC,2))),
                    new Paragraph(new Run("mm")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[] { string.Empty });
            }

            // The ICE E power and speed shown here follow Power and Speed until edited, through
            // the setters above.
            if (this.IceClassDataShaft.IceClassNotation == "ICE E" && this.ShaftTypeDetailed == "Propeller shaft")
            {
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Ice class data for ICE E", string.Empty, string.Empty }, 16, true).FontStyle =
                    FontStyles.Italic;
                FlowDocumentReport.AddTableRow(tblClass, new[] { "Ice Class notation:", this.IceClassDataShaft.IceClassNotation, "-" });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Total propeller shaft power, p","W",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.ShaftPowerIceE,2))),
                    new Paragraph(new Run("kW")),
                });

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller shaft speed, n","2",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.ShaftSpeedIceE,2))),
                    new Paragraph(new Run("RPM")),
                });

                // The ducted flag is turned into the text "True" or "False" first, so
                // GetFormattedValue passes it through unchanged.
                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Is ducted propeller","",FontVariants.Subscript,":"),
                    new Paragraph(new Run(GetFormattedValue(this.IceClassDataShaft.IsDuctedIceE.ToString()))),
                    new Paragraph(new Run("-")),
                });

                // Only the exact text "Propeller shafts of CPP" is reported as CPP; every other
                // value, null included, is reported as FPP.
                var type = this.IceClassDataShaft.ShaftTypeIceE == "Propeller shafts of CPP" ? "CPP" : "FPP";

                FlowDocumentReport.AddTableRow(tblClass, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Propeller shaft type","",FontVariants.Subscript,":"),
                    new Paragraph(new Run(type)),
                    new Paragraph(new Run("-")),
                });
                FlowDocumentReport.AddTableRow(tblClass, new[] { string.Empty });
            }
        }

        /// <summary>
        /// Format the value for output in the report
        /// </summary>
        /// <param name="value">object</param>
        /// <param name="decimalNumber">int</param>
        /// <param name="isScientific">bool</param>
        /// <returns></returns>
        public string GetFormattedValue(object value, int decimalNumber = 1, bool isScientific = false)
        {
            var ret = "";
            // Types are matched exactly: only double, float and int are formatted as numbers, and
            // strings pass through. Null and any other type, such as decimal or long, give an
            // empty string.
            if (value == null)
            {
                ret = "";
            }
            else if (value.GetType() == typeof(double) || value.GetType() == typeof(float) || value.GetType() == typeof(int))
            {
                // Example: 1234.567 with the default of one decimal uses "F1" and gives "1234.6";
                // with decimalNumber 2 and isScientific true, "E2" gives "1.23E+003". The current
                // culture's decimal separator is used.
                var val = System.Convert.ToDouble(value);
                var ncStr = "F" + decimalNumber;
                var cStr = "E" + decimalNumber;
                if (isScientific)
                {
                    ret = val.ToString(cStr);
                }
                else
                {
                    ret = val.ToString(ncStr);
                }
            }
            else if (value.GetType() == typeof(string))
            {
                ret = value.ToString();
            }
            return ret;
        }

        /// <summary>
        /// Additional text string for report, usually "but check curves"
        /// </summary>
        /// <param name="criterion">string</param>
        /// <returns></returns>
        public string AddCurveWarning(string criterion)
        {
            // Both matches are exact; any other criterion text, null included, gives an empty
            // string.
            if (criterion == "Not OK (but check curves)" || criterion == "OK (but check curves)")
            {
                return "(but check curves)";
            }
            return string.Empty;
        }

        /// <summary>
        /// Use "OK" symbol for report
        /// </summary>
        /// <param name="criterion">string</param>
        /// <returns>Bool</returns>
        public bool ToAddCriterionSymbol(string criterion)
        {
            // Exact matches only; the "Not OK" variants and any other text return false.
            if (criterion == "OK" || criterion == "OK (but check curves)")
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Ice Class Data

        /// <summary>
        /// Must not be null: the Power and Speed setters and CreateFlowDocument dereference it
        /// directly.
        /// </summary>
        public IceClassDataShaft IceClassDataShaft { set; get; }

        #endregion

    }

    public class SpeedCaseItem
    {
        #region Constructor Methods

        public SpeedCaseItem(int speedCase, double speed, double speedRatio)
        {
            SpeedCase = speedCase;
            Speed = speed;
            SpeedRatio = speedRatio;
        }

        /// <summary>
        /// Clone's object initializer uses this constructor and sets the properties afterwards.
        /// </summary>
        public SpeedCaseItem()
        {
        }

        #endregion

        #region Properties

        public int SpeedCase { get; set; }

        public double Speed { get; set; }

        public double SpeedRatio { get; set; }
        #endregion

        #region Public functions
        public SpeedCaseItem Clone()
        {
            return new SpeedCaseItem
            {
                Speed = Speed,
                SpeedCase = SpeedCase,
                SpeedRatio = SpeedRatio
            };
        }
        #endregion 
    }
}
