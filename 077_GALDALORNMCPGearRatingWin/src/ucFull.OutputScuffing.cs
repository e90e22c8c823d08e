/*
 * Builds the scuffing load capacity section of a WPF flow document report, either for one gear
 * load case or for the simple ice-class result set, as one table followed by up to two chart
 * images. OutputScuffing reads inputs from _data, the chosen load case from _data.GetLoadData and
 * results from _output. It writes rows through FlowDocumentReport.AddTableRow in a fixed
 * top-to-bottom order: heading, load basis, lubricant data, load factors, flash temperature
 * criterion, line-of-action parameters, temperatures and safety, then notes. The isOldIceClass
 * flag switches most result lookups between ice-class properties and LoadCaseResults[iLc - 1]. A
 * three-way basis value computed early decides which factor rows, continuous-operation block and
 * mean flash temperature row appear.
 */
using System;
using System.Windows.Forms;
using System.Windows.Documents;
using System.Windows;

using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;
using System.IO;
using System.Drawing.Configuration;

namespace GALDALOR.NMCP.GearRating.Win
{
    public  partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// doc receives the table and the images, and iLc selects the load case. iLc goes unchanged
        /// to GetLoadData but is reduced by one to index LoadCaseResults. isOldIceClass selects the
        /// simple ice-class variant of every label and result. The two streams are optional chart
        /// images appended after the table. The method writes into doc and returns nothing; all
        /// decisions come from _data, _output and these arguments.
        /// </summary>
        private void OutputScuffing(FlowDocument doc, int iLc, bool isOldIceClass, Stream loadShareImage, Stream flashImage)
        {
           

            // loadData is read before the availability check, so GetLoadData runs even when the
            // section ends early. It supplies the plain, peak and ice application factors and the
            // two torque duration flags. These values drive the basis choice, the duration rows
            // and the continuous-operation application factor further down.
            LoadData loadData = _data.GetLoadData(iLc);

            // A blank line separates this section from the previous content before the new table
            // starts.
            FlowDocumentReport.AppendLine(doc);
            System.Windows.Documents.Table table;

            // AddTable creates the one table that receives every following row, including
            // warnings, notes and spacer rows. Only the two chart images at the end go straight
            // into doc, so they always appear below the whole table rather than inside it.
            table = AddTable(doc);
            // In ice mode the heading text gains the "_simple ice class" suffix. The same suffix
            // pattern is repeated for the data heading and the flash temperature heading, so the
            // two report variants can be told apart at each level. Main headings pass 14 and true,
            // while sub-headings and warnings below pass 13.
            FlowDocumentReport.AddTableRow(table, new string[] { isOldIceClass ? "Scuffing load capacity_simple ice class" : "Scuffing load capacity" }, 14, true);
            // Availability is checked separately for the simple ice class and the normal case.
            // When data is missing, only the heading and this message are written, and no images
            // are attached.
            if ((isOldIceClass && !DataUtility.ScuffingIsAvailableIce(_data)) ||
                (!isOldIceClass && !DataUtility.ScuffingIsAvailable(_data)))
            {
                // The message row uses the same string overload as the heading, with 13 in place
                // of 14.
                FlowDocumentReport.AddTableRow(table, new string[] { "INSUFFICIENT DATA AVAILABLE" }, 13, true);
                // The return happens before _output is touched, so a missing or short result entry
                // for this load case cannot raise an index error on this path. The image streams
                // are also left unused.
                return ;
            }
            // Load case results are indexed from zero, so iLc is expected to start at 1. The
            // simple ice class ignores iLc for results and uses the single ice-class result set.
            int scuffingCategory = isOldIceClass ? _output.GetScuffingCategoryIceClassSimple : _output.LoadCaseResults[iLc - 1].GetScuffingCategory;
            // A category of zero or below is reported as a contact ratio warning, but the section
            // still continues with the results.
            if (scuffingCategory <= 0)
            {
                // The warning symbol is built from three pieces: leading text, the subscript gamma
                // and trailing text. This Paragraph overload takes two flags after the size,
                // unlike the string overload used for headings. The row is placed before the basis
                // rows, so it sits directly under the section heading.
                FlowDocumentReport.AddTableRow(table,
                                           new Paragraph[]
                                               {
                                                   FlowDocumentReport.AddTypographySymbol("WARNING! ε", "γ", FontVariants.Subscript, " < 1.8. Results for scuffing may not be reliable!")
                                               }
                                           , 13, true,false);
            }
            // strDescr gets its chapter suffix on the next lines but is only consumed much later,
            // in the line-of-action block. Changing the scuffing category source therefore also
            // changes that printed reference.
            string strDescr = "Based on CG-0036 Chapter 4.4.3.";
            // The chapter suffix is the scuffing category minus 4430, appended to the fixed
            // chapter text. A category of 4432 yields "...4.4.3.2". The text is only printed for
            // the ISO standard, in the line-of-action section.
            string strTemp = (scuffingCategory - 4430).ToString();
            // strTemp is reused for the lubrication text further down, so the chapter suffix
            // survives in strTemp only until the lubrication switch overwrites it.
            strDescr += strTemp;

            // 0 means the plain application factor basis, 1 a peak overload basis and 2 an ice
            // load basis. Ice (2) overrides peak (1) when both conditions hold, because it is
            // assigned later.
            int bDefaultApplication = 0;
            // The test is strictly greater. Equal factors, for example both 1.25, keep the plain
            // basis 0. A peak factor of 1.5 against a plain factor of 1.25 gives basis 1, and the
            // ice test below may still raise it to 2.
            if (loadData.PeakApplicationFactor > loadData.ApplicationFactor)
            {
                bDefaultApplication = 1;
            }

            // The ice basis only applies to the simple ice class with the standard calculation
            // type and a positive ice application factor. A zero factor falls back to the peak or
            // plain basis.
            if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass && loadData.ICEApplicationFactor > 0)
            {
                // For example, ice mode with calculation type GeneralWithIceClass and an ice
                // factor of 1.5 gives basis 2, even when the peak factor is below the plain
                // factor. In normal mode this branch is never taken, so normal reports only reach
                // 0 or 1.
                bDefaultApplication = 2;
            }

            // The same three-way basis drives the factor rows below, the bulk temperature
            // parameter block and whether the mean flash temperature is printed in the final
            // section. Changing its values affects all of these.
            if (bDefaultApplication > 0)
            {
                // Ice and peak differ only in the label, the subscript on K and the factor
                // printed. The duration row after this if/else is shared by both.
                if (bDefaultApplication == 2)
                {
                    // Single-value rows put the label in the first column, the value in the third
                    // and the unit in the fifth, leaving the second and fourth empty. Two-value
                    // rows later in the table fill the second and fourth columns instead.
                    // ToString("F2") prints two decimals using the current culture's separator.
                    FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                           {
                                FlowDocumentReport.AddTypographySymbol("BASIS: Occasional peak overload (ICE LOAD), K", "Aice", FontVariants.Subscript),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(loadData.ICEApplicationFactor.ToString("F2"))),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-"))
                           });
                }
                else
                {
                    FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                           {
                                FlowDocumentReport.AddTypographySymbol("BASIS: Occasional peak overload, K", "AP", FontVariants.Subscript),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(loadData.PeakApplicationFactor.ToString("F2"))),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-"))
                           });
                }

                // The simple ice class reads the ice torque duration flag and the normal case
                // reads the peak torque duration flag. This same pairing is repeated wherever the
                // duration matters.
                if ((!isOldIceClass && loadData.PeakTorqueDuration == YesNo.Yes) || (isOldIceClass && loadData.IceTorqueDuration == YesNo.Yes))
                {
                    // The flag read depends on the report mode, not on the basis. In ice mode with
                    // basis 1, because the ice factor is 0, the duration still comes from
                    // IceTorqueDuration, and PeakTorqueDuration is ignored.
                    FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                             {
                               FlowDocumentReport.AddTypographySymbol("Duration", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("Several revolutions")),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                             });

                }
                else
                {
                    // Any flag value other than YesNo.Yes falls here, so an unset flag is reported
                    // as a short overload.
                    FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                             {
                               FlowDocumentReport.AddTypographySymbol("Duration", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("Only a few revolutions")),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                             });
                }
            }
            else
            {

                // Basis 0 writes this single row and no duration row, so the basis part of the
                // table is one row shorter than in overload mode.
                FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                           {
                                FlowDocumentReport.AddTypographySymbol("BASIS: Application factor, K", "A", FontVariants.Subscript),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(loadData.ApplicationFactor.ToString("F2"))),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-"))
                           });
            }


           

            // Scuffing data follows the basis rows in the same table.
            FlowDocumentReport.AddTableRow(table, new string[] { isOldIceClass ? "Scuffing data_simple ice class" : "Scuffing data" }, 14, true);

            // An unmatched lubrication type leaves strTemp holding the chapter suffix from above,
            // so that text would appear as the lubrication type.
            switch (_data.LubricationType)
            {
                // Each matched case replaces strTemp with a fixed display text, so the enum value
                // itself is never printed in this row.
                case LubricationType.Spray:
                    strTemp = "Spray lubrication";
                    break;
                case LubricationType.Dip:
                    strTemp = "Dip lubrication";
                    break;
                case LubricationType.Submerged:
                    strTemp = "Fully submerged";
                    break;
                case LubricationType.AdditionalSpray:
                    strTemp = "Additional spray for cooling";
                    break;
            }

            FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Type of lubrication", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(strTemp)),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            // The driving member is printed through ToString without a format string, so its text
            // is whatever that type's ToString gives.
            FlowDocumentReport.AddTableRow(table,
                                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Driving member", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.DrivingMember.ToString())),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            // Ice mode prints Theta_oil_ice and normal mode prints Theta_oil. The permissible
            // contact temperature formula near the end makes the same choice, so both places must
            // stay in step if the oil temperature source changes.
            if (isOldIceClass)
            {
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Max. expected oil temperature before it reaches the mesh, θ", "oil_ice", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.Theta_oil_ice.ToString("F2"))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol(" ", "o", FontVariants.Superscript)
                                  
                           });

            }
            else
            {
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Oil temperature before it reaches the mesh, θ", "oil", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.Theta_oil.ToString("F2"))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol(" ", "o", FontVariants.Superscript)

                           });

            }
             
            // Both viscosities and the density are inputs printed with two decimals. The unit cell
            // is composed from "mm", a superscript 2 and the trailing "/s", using the
            // four-argument form of AddTypographySymbol.
            FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Kinematic viscosity at 40 deg C, ν", "40", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.Viscosity40.ToString("F2"))),
                               new Paragraph(new Run()),
                              FlowDocumentReport.AddTypographySymbol("mm", "2", FontVariants.Superscript, "/s")
                           });

            FlowDocumentReport.AddTableRow(table,
                                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Kinematic viscosity at 100 deg C, ν", "100", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.Viscosity100.ToString("F2"))),
                               new Paragraph(new Run()),
                              FlowDocumentReport.AddTypographySymbol("mm", "2", FontVariants.Superscript, "/s")
                           });

            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Oil density at 15 deg C, ρ", "15", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.OilDensity15.ToString("F2"))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("kg/m", "3", FontVariants.Superscript)
                           });

            // A negative bulk temperature input means it is calculated rather than given. The
            // later blocks test <= 0 instead, so an input of exactly 0 prints here as 0.00 but is
            // treated later as calculated.
            if (_data.BulkTemperature < 0 )
            {
                FlowDocumentReport.AddTableRow(table,
                                   new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Bulk temperature", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("To be calculated")),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            }
            else
            {
                FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Bulk temperature, θ", "MB", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.BulkTemperature.ToString("F2"))),
                               new Paragraph(new Run()),
                                FlowDocumentReport.AddTypographySymbol(" ", "o", FontVariants.Superscript)
                           });
            }
            


            // The three X factors come from the input data rather than the result set, so they
            // print the same in both report modes.
            FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Relative welding factor, X", "wrelT", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.RelativeWeldingFactor.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            FlowDocumentReport.AddTableRow(table,
                                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Lubricant factor, X", "L", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.LubricantFactor.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            FlowDocumentReport.AddTableRow(table,
                                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Contact factor, X", "mp", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.ContactFactor.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            // Both FZG stages are printed with F0, which rounds to a whole number; a stored 8.7
            // would print as 9. The input stage and the stage used in the calculation can differ,
            // which is why both rows are shown.
            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("FZG load stage - input", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.FZGLoadStageInput.ToString("F0"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });



            FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("FZG load stage - used in calculation", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.FZGLoadStage.ToString("F0"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            // Every result below is taken from either the simple ice-class set or the selected
            // load case, so the rest of the section is written the same way for both.
            double safetyFactorScuffingNormal = isOldIceClass ? _output.SafetyFactorScuffingIceClassSimple : _output.LoadCaseResults[iLc - 1].SafetyFactorScuffingNormal;
            // thetaS, thetaMb and thetaB feed both the printed temperatures and the permissible
            // contact temperature checks at the end. A wrong source here changes the warnings as
            // well as the values.
            double thetaS = isOldIceClass ? _output.ThetaSIceClassSimple : _output.LoadCaseResults[iLc - 1].ThetaSNormal;
            double thetaMb = isOldIceClass ? _output.ThetaMbIceClassSimple : _output.LoadCaseResults[iLc - 1].ThetaMbNormal;
            double thetaB = isOldIceClass ? _output.ThetaBIceClassSimple : _output.LoadCaseResults[iLc - 1].ThetaBNormal;
            // Array results hold two entries: index 0 is used for the rated or overload case and
            // index 1 for the continuous operation values printed in the bulk temperature block.
            // Arrays shorter than two would fail when the overload branches run.
            double[] thetafLmax = isOldIceClass ? _output.ThetaflmaxIceClassSimple : _output.LoadCaseResults[iLc - 1].ThetaflmaxNormal;
            double[] thetaflAve = isOldIceClass ? _output.ThetaflAveIceClassSimple : _output.LoadCaseResults[iLc - 1].ThetaflAveNormal;
            // The scalar results from xCorrFl to gammaFl describe the point of maximum flash
            // temperature along the path of contact and are printed together in that sub-block.
            double xCorrFl = isOldIceClass ? _output.XcorrFlIceClassSimple : _output.LoadCaseResults[iLc - 1].XcorrFl;
            double roRedFl = isOldIceClass ? _output.RoRedFlIceClassSimple : _output.LoadCaseResults[iLc - 1].RoRedFl;
            double ro2Fl = isOldIceClass ? _output.Ro2FlIceClassSimple : _output.LoadCaseResults[iLc - 1].Ro2Fl;
            double ro1Fl = isOldIceClass ? _output.Ro1FlIceClassSimple : _output.LoadCaseResults[iLc - 1].Ro1Fl;
            double xGammaFl = isOldIceClass ? _output.XgammaFlIceClassSimple : _output.LoadCaseResults[iLc - 1].XgammaFl;
            double gammaFl = isOldIceClass ? _output.GammaFlIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaFl;
            double[] wbt = isOldIceClass ? _output.WbtIceClassSimple : _output.LoadCaseResults[iLc - 1].Wbt;
            double[] ceffS = isOldIceClass ? _output.CeffSIceClassSimple : _output.LoadCaseResults[iLc - 1].CeffS;
            // The two adequacy arrays are read only under the ISO standard, and only at index 0.
            bool[] adequateProfileModificationPinion = isOldIceClass ? _output.AdequateProfileModificationPinionIceClassSimple : _output.LoadCaseResults[iLc - 1].AdequateProfileModificationPinion;
            bool[] adequateProfileModificationWheel = isOldIceClass ? _output.AdequateProfileModificationWheelIceClassSimple : _output.LoadCaseResults[iLc - 1].AdequateProfileModificationWheel;
            double[] khBeta = isOldIceClass ? _output.KhBetaIceClassSimple : _output.LoadCaseResults[iLc - 1].KhBeta;
            // In normal mode the transversal load factor is taken from KhAlfaScufing, a separate
            // result property, not from a general KhAlfa result.
            double[] khAlfa = isOldIceClass ? _output.KhAlfaIceClassSimple : _output.LoadCaseResults[iLc - 1].KhAlfaScufing;
            double[] kvS = isOldIceClass ? _output.KvSIceClassSimple : _output.LoadCaseResults[iLc - 1].KvS;
            double gammaA = isOldIceClass ? _output.GammaAIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaA;
            double gammaAp = isOldIceClass ? _output.GammaApIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaAp;
            double gammaB = isOldIceClass ? _output.GammaBIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaB;
            double gammaBp = isOldIceClass ? _output.GammaBpIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaBp;
            double gammaD = isOldIceClass ? _output.GammaDIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaD;
            double gammaDp = isOldIceClass ? _output.GammaDpIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaDp;
            double gammaE = isOldIceClass ? _output.GammaEIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaE;
            double gammaEp = isOldIceClass ? _output.GammaEpIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaEp;
            double gammaF = isOldIceClass ? _output.GammaFIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaF;
            double gammaG = isOldIceClass ? _output.GammaGIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaG;
            double gammaH = isOldIceClass ? _output.GammaHIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaH;
            double gammaI = isOldIceClass ? _output.GammaIIceClassSimple : _output.LoadCaseResults[iLc - 1].GammaI;
            // The Scu_ results are printed in the flash temperature criterion block. my is an
            // array because the continuous-operation block prints its second entry.
            double xS = isOldIceClass ? _output.Scu_XsIceClassSimple : _output.LoadCaseResults[iLc - 1].Scu_Xs;
            double nyOil = isOldIceClass ? _output.Scu_NyOilIceClassSimple : _output.LoadCaseResults[iLc - 1].Scu_NyOil;
            double etaOil = isOldIceClass ? _output.Scu_EtaOilIceClassSimple : _output.LoadCaseResults[iLc - 1].Scu_EtaOil;
            double ra = isOldIceClass ? _output.Scu_RaIceClassSimple : _output.LoadCaseResults[iLc - 1].Scu_Ra;
            double vSumC = isOldIceClass ? _output.Scu_VsumCIceClassSimple : _output.LoadCaseResults[iLc - 1].Scu_VsumC;
            double roRedC = isOldIceClass ? _output.Scu_RoRedCIceClassSimple : _output.LoadCaseResults[iLc - 1].Scu_RoRedC;
            double[] my = isOldIceClass ? _output.Scu_MyIceClassSimple : _output.LoadCaseResults[iLc - 1].Scu_My;
            // ae1 and ae2 go into the second and fourth columns of the tip relief rows, in both
            // the cylindrical and the other gear branch.
            double ae1 = isOldIceClass ? _output.Cae1IceClassSimple : _output.LoadCaseResults[iLc - 1].Cae1;
            double ae2 = isOldIceClass ? _output.Cae2IceClassSimple : _output.LoadCaseResults[iLc - 1].Cae2;

            // Cylindrical gears show both the tip relief input and the computed equivalent value.
            // Otherwise the equivalent values are shown as the input.
            if (_output.IsCylGear)
            {
                // PTipRelief goes into the second column and WTipRelief into the fourth. The
                // computed row that follows mirrors this layout with ae1 and ae2, so the input and
                // equivalent values line up column by column.
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Tip relief - input value, C", "a", FontVariants.Subscript),
                               new Paragraph(new Run(_data.PTipRelief.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.WTipRelief.ToString("F2"))),
                               new Paragraph(new Run("μm"))
                           });

                FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Equivalent tip relief - computed and used value, C", "aeq", FontVariants.Subscript),
                               new Paragraph(new Run(ae1.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(ae2.ToString("F2"))),
                               new Paragraph(new Run("μm"))
                           });
            }
            else
            {
                // Gears that are not cylindrical get one row, labelled as input, showing ae1 and
                // ae2 in the same two columns as the computed row of the cylindrical branch.
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Equivalent tip relief - input value, C", "aeq", FontVariants.Subscript),
                               new Paragraph(new Run(ae1.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(ae2.ToString("F2"))),
                               new Paragraph(new Run("μm"))
                           });
            }
            


            // The overload and plain rows show khAlfa[0], the flash temperature value. khBeta and
            // kvS always use index 0.
            if (bDefaultApplication > 0)
            {
                // Basis 1 prints the peak factor and basis 2 prints the ice factor, repeating the
                // value already shown in the basis row near the top of the table.
                if (bDefaultApplication == 1)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph[]
                           {
                                FlowDocumentReport.AddTypographySymbol("Peak overload factor, K", "AP", FontVariants.Subscript),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(loadData.PeakApplicationFactor.ToString("F2"))),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-"))
                           });
                }
                else
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph[]
                           {
                                FlowDocumentReport.AddTypographySymbol("Peak overload (Ice) factor, K", "Aice", FontVariants.Subscript),
                                new Paragraph(new Run()),
                                new Paragraph(new Run(loadData.ICEApplicationFactor.ToString("F2"))),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-"))
                           });
                }

                // This row answers Yes or No from the same mode-dependent flag as the Duration row
                // near the top, so the two rows always agree.
                if ((!isOldIceClass && loadData.PeakTorqueDuration == YesNo.Yes) || (isOldIceClass && loadData.IceTorqueDuration == YesNo.Yes))
                {
                    FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                             {
                                FlowDocumentReport.AddTypographySymbol("Overload has a duration of several revolutions", "", FontVariants.Normal),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("Yes")),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-"))
                             });
                }
                else
                {
                    FlowDocumentReport.AddTableRow(table,
                       new Paragraph[]
                             {
                                FlowDocumentReport.AddTypographySymbol("Overload has a duration of several revolutions", "", FontVariants.Normal),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("No")),
                                new Paragraph(new Run()),
                                new Paragraph(new Run("-"))
                             });
                }

                // In overload mode the label adds "peak overload" and the subscript HαP, but the
                // value is still khAlfa[0], the same entry the plain branch prints.
                FlowDocumentReport.AddTableRow(table,
                               new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Transversal load factor - peak overload, K", "HαP", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(khAlfa[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

                FlowDocumentReport.AddTableRow(table,
                               new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Face load distribution factor, K", "Hβ", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(khBeta[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

                FlowDocumentReport.AddTableRow(table,
                                  new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Dynamic factor, K", "v", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(kvS[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            }
            else
            {
                // Basis 0 repeats the application factor from the basis row, here as the first of
                // four load factor rows, so both branches end with the same three factor rows.
                FlowDocumentReport.AddTableRow(table,
                                           new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Application factor, K", "A", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(loadData.ApplicationFactor.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

                FlowDocumentReport.AddTableRow(table,
                                 new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Transversal load factor, K", "Hα", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(khAlfa[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

               FlowDocumentReport.AddTableRow(table,
                                 new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Face load distribution factor, K", "Hβ", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(khBeta[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

                FlowDocumentReport.AddTableRow(table,
                                 new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Dynamic factor, K", "v", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(kvS[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            // An empty single-cell row separates the load factors from the flash temperature
            // criterion heading.
            FlowDocumentReport.AddTableRow(table, new string[] { "" });

            FlowDocumentReport.AddTableRow(table, new string[] { isOldIceClass ? "Flash temperature criterion_simple ice class" : "Flash temperature criterion" }, 13, true);

            // ceffS[0] is printed here. ceffS[1] appears only in overload mode, in the
            // continuous-operation block.
            FlowDocumentReport.AddTableRow(table,
                                  new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Effective tip relief, C", "eff", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(ceffS[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("μm"))
                           });

            // The adequacy flags and the note on the allowed Cae range are only written for the
            // ISO standard.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                // The flags are printed as Y or N rather than the boolean text. The pinion flag
                // goes into the second column and the wheel flag into the fourth.
                string strAdequateModProfPinion = adequateProfileModificationPinion[0] ? "Y" : "N";
                string strAdequateModProfWheel = adequateProfileModificationWheel[0] ? "Y" : "N";

                FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Is adequate profile modification", "", FontVariants.Subscript),
                               new Paragraph(new Run(strAdequateModProfPinion)),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(strAdequateModProfWheel)),
                               new Paragraph(new Run("-"))
                           });
                // The note is added when either pinion or wheel is not adequate. The range is
                // printed as the min and max multiples of Ceff from the input data.
                if (!(adequateProfileModificationPinion[0] && adequateProfileModificationWheel[0]))
                {
                    string modMin = _data.MinProfileModification.ToString("F2");
                    string modMax = _data.MaxProfileModification.ToString("F2");
                    // The bounds come from the input data with two decimals. For example,
                    // MinProfileModification 1 and MaxProfileModification 1.5 give "[1.00*Ceff,
                    // 1.50*Ceff]".
                    FlowDocumentReport.AddTableRow(table, new string[] { "Note: Profile modification is considered adequate when Cae is range [" + modMin + "*Ceff, " + modMax + "*Ceff]" }, 12, true);
                }
            }

            // xS is printed with two decimals like the other factors, whatever its scale.
            FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Lubrication weight factor, X", "S", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(xS.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            // The ISO standard shows the total contact ratio; otherwise cylindrical gears show the
            // overlap ratio, and other gears show neither.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                // This branch is taken only for CalculationStandard.Obbebex. A cylindrical gear
                // under any other standard falls to the overlap ratio row. Both ratios are read
                // from _output directly, not from the load case results or the ice-class set.
                FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Total contact ratio, ε", "γ", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_output.Epsilon_Gamma.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }
            else if (_output.IsCylGear)
            {
                FlowDocumentReport.AddTableRow(table,
                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Overlap ratio,ε", "β", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_output.Epsilon_Beta.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            // wbt[0] is printed here. wbt[1] appears only in the continuous-operation block.
            FlowDocumentReport.AddTableRow(table,
                                         new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Specific tooth load, W", "Bt", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(wbt[0].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("N/mm"))
                           });

            // The label uses the seven-argument form of AddTypographySymbol: text, subscript,
            // style, text, subscript, style and trailing text. This places two subscripted symbols
            // in one label.
            FlowDocumentReport.AddTableRow(table,
                                       new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Kinematic viscosity of oil at θ", "oil", FontVariants.Subscript, ",ν","oil", FontVariants.Subscript,""),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(nyOil.ToString("F2"))),
                               new Paragraph(new Run()),
                              FlowDocumentReport.AddTypographySymbol("mm", "2", FontVariants.Superscript, "/s")
                           });

            FlowDocumentReport.AddTableRow(table,
                                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Dynamic viscosity of oil at θ", "oil", FontVariants.Subscript,",η","oil", FontVariants.Subscript,""),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(etaOil.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("mPa*s"))
                           });

            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Composite arethm. mean roughness of pinion/wheel, R", "a", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(ra.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("μm"))
                           });

            FlowDocumentReport.AddTableRow(table,
                                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Sum of tangential velocities at pitch point, v", "ΣC", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(vSumC.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("m/s"))
                           });

            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Relative radius of curvature at pitch point, ρ", "redC", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(roRedC.ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("mm"))
                           });

            // Friction is printed with three decimals, one more than most rows, in both this row
            // and the continuous-operation row.
            FlowDocumentReport.AddTableRow(table,
                                        new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Coefficient of friction, μ", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(my[0].ToString("F3"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            // In overload mode the continuous-operation parameters are listed as well. The
            // application factor shown is the peak or ice factor only when the overload lasts
            // several revolutions; otherwise it stays the plain factor with subscript A.
            if (bDefaultApplication > 0)
            {
                // Kstr and Kstr2 start as the plain application factor with subscript A. For
                // example, ice mode with basis 2 and IceTorqueDuration set to No keeps "K" with
                // subscript A and ApplicationFactor, even though the basis row shows the ice load.
                string Kstr = loadData.ApplicationFactor.ToString("F2");
                string Kstr2 = "A";
                // The normal report checks only the peak flag and the ice report only the ice
                // flag, matching the duration rows above. At most one branch can change the
                // defaults.
                if (!isOldIceClass && loadData.PeakTorqueDuration == YesNo.Yes)
                {
                    Kstr = loadData.PeakApplicationFactor.ToString("F2");
                    Kstr2 = "AP";
                }
                else if (isOldIceClass && loadData.IceTorqueDuration == YesNo.Yes)
                {
                    Kstr = loadData.ICEApplicationFactor.ToString("F2");
                    Kstr2 = "Aice";
                }

                // Five rows follow the sub-heading: the application factor, then khAlfa, ceffS,
                // wbt, my and thetaflAve at index 1, which pair with the index 0 rows printed
                // earlier.
                FlowDocumentReport.AddTableRow(table,
                    new string[] { "Parameters for calculation of bulk temperature (continuous operation):" }, 12, true);
                
                FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Application factor, K", Kstr2, FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Kstr)),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
                FlowDocumentReport.AddTableRow(table,
                               new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Transversal load factor, K", "Hα", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(khAlfa[1].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

                FlowDocumentReport.AddTableRow(table,
                                        new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Effective tip relief, C", "eff", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(ceffS[1].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("μm"))
                           });

                FlowDocumentReport.AddTableRow(table,
                                       new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Specific tooth load, W", "Bt", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(wbt[1].ToString("F2"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("N/mm"))
                           });

                

                FlowDocumentReport.AddTableRow(table,
                                        new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Coefficient of friction, μ", "", FontVariants.Normal),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(my[1].ToString("F3"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

                // Temperature results use Utilities.Double2String with 3 and false, the same
                // arguments as the other temperature rows. The degree unit is built from an empty
                // text, a superscript "o" and a trailing "C".
                FlowDocumentReport.AddTableRow(table,
                        new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Mean flash temperature, θ", "fla ave", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaflAve[1],3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")

                           });


                // Zero or below means the bulk temperature was calculated. The printed value is
                // thetaMb from the results in both cases, and only the label differs.
                if (_data.BulkTemperature <= 0)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Bulk temperature - (calculated), θ", "MB", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaMb,3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript,"C")

                           });
                }
                else
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Bulk temperature - (input), θ", "MB", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaMb, 3, false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")

                           });
                }
            }

            // This sub-heading is written in every mode, so the Γ rows that follow always have a
            // heading even when strDescr is not printed.
            FlowDocumentReport.AddTableRow(table, new string[] { "Parameters on the line of action:" }, 12, true);

            // strDescr, built from the scuffing category near the top, is written only under
            // CalculationStandard.Obbebex and appears on its own row under this heading.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                FlowDocumentReport.AddTableRow(table, new string[] { strDescr });

            }

            // A corrected A value is shown beside the original only when it is larger. B and E,
            // further down, use the opposite direction and show the corrected value only when it
            // is smaller.
            if (gammaAp > gammaA)
            {
                // Corrected pairs print the original in the second column and the corrected value
                // in the fourth, formatted with ToString("F3"). For example, gammaA -0.30 and
                // gammaAp -0.10 give the pair row; an equal gammaAp gives only the single row.
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                          FlowDocumentReport.AddTypographySymbol("Γ", "A", FontVariants.Subscript,", resp. corrected for excessive tip relief Γ", "A'",FontVariants.Subscript,""),
                               new Paragraph(new Run(gammaA.ToString("F3"))),
                               new Paragraph(new Run()),
                             new Paragraph(new Run(gammaAp.ToString("F3"))),
                               new Paragraph(new Run("-"))
                           });
            }
            else
            {
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                          FlowDocumentReport.AddTypographySymbol("Γ", "A", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaA,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            // Values of -100 or below mark a point that is not shown, so the row is left out.
            if (gammaH > -100)
            {
                FlowDocumentReport.AddTableRow(table,
                          new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "H", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaH,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            }

            if (gammaF > -100)
            {
                FlowDocumentReport.AddTableRow(table,
                          new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "F", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaF,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            }

            // The corrected B value must be both present (above -100) and smaller than B to be
            // listed next to it.
            if (gammaBp > -100 && gammaBp < gammaB)
            {
                // For example, gammaB 0.50 and gammaBp 0.30 give the pair row. A gammaBp of -100
                // fails the first test, and a gammaBp of 0.60 fails the second; both print only
                // gammaB.
                FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "B", FontVariants.Subscript,", resp. corrected for excessive tip relief Γ","B'",FontVariants.Subscript,""),
                               new Paragraph(new Run(gammaB.ToString("F3"))),
                               new Paragraph(new Run()),
                                new Paragraph(new Run(gammaBp.ToString("F3"))),
                               new Paragraph(new Run("-"))
                           });
            }
            else
            {
                FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "B", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaB,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            // Like A, the D test has no -100 check and needs the corrected value to be strictly
            // larger than the original.
            if (gammaDp > gammaD)
            {
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                          FlowDocumentReport.AddTypographySymbol("Γ", "D", FontVariants.Subscript,", resp. corrected for excessive tip relief Γ","D'",FontVariants.Subscript,""),
                               new Paragraph(new Run(gammaD.ToString("F3"))),
                               new Paragraph(new Run()),
                             new Paragraph(new Run(gammaDp.ToString("F3"))),
                               new Paragraph(new Run("-"))
                           });
            }
            else
            {
                FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                          FlowDocumentReport.AddTypographySymbol("Γ", "D", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaD,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            if (gammaG > -100)
            {
                FlowDocumentReport.AddTableRow(table,
                          new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "G", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaG,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            if (gammaI > -100)
            {
                FlowDocumentReport.AddTableRow(table,
                          new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "I", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaI,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            // E uses the same two conditions as B: the corrected value must be above -100 and
            // strictly smaller than gammaE.
            if (gammaEp > -100 && gammaEp < gammaE)
            {
                FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "E", FontVariants.Subscript,", resp. corrected for excessive tip relief Γ", "E'",FontVariants.Subscript,""),
                               new Paragraph(new Run(gammaE.ToString("F3"))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(gammaEp.ToString("F3"))),
                               new Paragraph(new Run("-"))
                           });
            }
            else
            {
                FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Γ", "E", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaE,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });
            }

            // Unlike the other sub-headings, this row passes no size or emphasis arguments.
            FlowDocumentReport.AddTableRow(table,
                                    new string[] { "Parameters at max. flash temperature along path of contact:" });

            // gammaFl locates the maximum flash temperature on the path of contact. The radii,
            // load sharing factor and correction factor below are all taken at that same point.
            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Parameter on the path of contact, Γ", "y", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(gammaFl,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Radius of curvature, pinion, ρ", "1y", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(ro1Fl,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("mm"))
                           });
            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Radius of curvature, pinion, ρ", "2y", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(ro2Fl,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("mm"))
                           });

            FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Equivalent radius of curvature, ρ", "redy", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(roRedFl,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("mm"))
                           });

            FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Load sharing factor, X", "Γ", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(xGammaFl,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            FlowDocumentReport.AddTableRow(table,
                             new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Correction factor, X", "corr", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(xCorrFl,3,false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run("-"))
                           });

            // The thermo-elastic factor is an input, printed with two decimals only under the ISO
            // standard. Its unit is written inside the label, so the unit cell is empty.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                FlowDocumentReport.AddTableRow(table,
                 new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Thermo-elastic factor, in K∙N^(−3/4)∙s^(1/2)∙m^(−1/2)∙mm, X", "M", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(_data.ThermoElasticFactor, 2, false))),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(""))
                           });
            }

            // thetaS is printed here and also drives the permissible contact temperature, the 50
            // degree cap and the closeness note further down.
            FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("FZG scuffing temperature, θ", "S", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaS,3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")
                           });
            // Only thetafLmax[0] is printed. The second array entry is not used in this method.
            FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Max. flash temperature, θ", "fla max", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetafLmax[0],3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")
                           });

            // The mean flash temperature and bulk temperature are printed here only without an
            // overload basis. With an overload basis they were already printed in the
            // continuous-operation block.
            if (bDefaultApplication <= 0)
            {
                // This row shows thetaflAve[0]. In overload mode the method instead shows
                // thetaflAve[1] in the continuous-operation block, so exactly one mean flash row
                // appears per report.
                FlowDocumentReport.AddTableRow(table,
                                     new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Mean flash temperature, θ", "fla ave", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaflAve[0],3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")
                           });

                // A calculated bulk temperature is labelled as continuous operation when the
                // relevant torque duration flag is set.
                if (_data.BulkTemperature <= 0)
                {
                    // With basis 0 the duration flags affect no earlier row. This label is the
                    // only place where they appear in that case.
                    if ((!isOldIceClass && loadData.PeakTorqueDuration == YesNo.Yes) || (isOldIceClass && loadData.IceTorqueDuration == YesNo.Yes))
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Bulk temperature - (continuous operation), θ", "MB", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaMb, 3, false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")

                           });

                    }
                    else
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Bulk temperature, θ", "MB", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaMb, 3, false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")

                           });
                    }

                }
                else
                {
                    // A positive bulk temperature input is labelled as input, but the printed
                    // number is still thetaMb from the results.
                    FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Bulk temperature - (input), θ", "MB", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaMb, 3, false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")
                           });
                }
            }

            // thetaB is also compared against the permissible temperature and against thetaS
            // below, so it drives both the exceedance note and the closeness note.
            FlowDocumentReport.AddTableRow(table,
                                    new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Max contact temperature, θ", "B", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaB,3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")

                           });

            // Both flags start false and are set only by the comparisons below. newScTpermKey
            // selects the permissible temperature label and adds the cap note. newFlashKey adds
            // the closeness note.
            bool newScTpermKey = false;
            bool newFlashKey = false;

            // The permissible contact temperature is derived from the scuffing temperature and the
            // required safety. The oil temperature is the base: thetaBp = (thetaS - oil) / Sinp +
            // oil. For example, thetaS 300, oil 80 and Sinp 2.0 give (220 / 2) + 80 = 190. A zero
            // Sinp would divide by zero, so the required safety is expected to be non-zero here.
            double thetaBpCalc = (thetaS - _data.Theta_oil) / _data.Sinp + _data.Theta_oil;
            // In ice mode the normal-mode result above is replaced. For example, thetaS 300, an
            // ice oil temperature of 60 and Sinp 2.0 give 240 / 2 + 60 = 180.
            if (isOldIceClass)
            {
                // The simple ice-class report uses the ice oil temperature as the base instead, so
                // both the difference and the offset change together.
                thetaBpCalc = (thetaS - _data.Theta_oil_ice) / _data.Sinp + _data.Theta_oil_ice;
            }

            //50 DEG C MAX DIFFERENCE ALLOWED
            double thetaBp2 = thetaS - 50;
            // The permissible value is capped at 50 below the scuffing temperature. With thetaS
            // 300, a computed 260 is lowered to 250, and newScTpermKey switches the label and adds
            // the explanatory note further down.
            if (thetaBpCalc > thetaBp2)
            {
                // The cap is applied after the ice replacement, so it limits the value in both
                // modes.
                thetaBpCalc = thetaBp2;
                newScTpermKey = true;
            }

            // This flags a max contact temperature that is still below the scuffing temperature
            // but within 50 of it. For example, thetaS 300 and thetaB 270 set the flag, while
            // thetaB 300 or more does not.
            if (thetaB < thetaS && thetaS - thetaB < 50)
            {
                // The two flags are independent. A capped permissible temperature and a close
                // contact temperature can both be reported in the same section.
                newFlashKey = true;
            }

            if (newScTpermKey)
            {
                // The capped label leaves out the Sinp text because the value no longer comes from
                // the safety formula.
                FlowDocumentReport.AddTableRow(table,
                                   new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Permissible contact temperature, θ", "BP", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaBpCalc,3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")
                           });
            }
            else
            {
                // The label includes the required safety, formatted as the Sinp input.
                FlowDocumentReport.AddTableRow(table,
                                   new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Permissible contact temperature, (S", "S", FontVariants.Subscript, " >="+Utilities.Double2String(_data.Sinp)+ "),θ", "BP", FontVariants.Subscript,""),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(Utilities.Double2String(thetaBpCalc,3,false))),
                               new Paragraph(new Run()),
                               FlowDocumentReport.AddTypographySymbol("", "o", FontVariants.Superscript, "C")
                           });
            }

            // The required safety is printed with F2, and its unit cell uses the one-argument form
            // of AddTypographySymbol with a plain dash.
            FlowDocumentReport.AddTableRow(table,
                                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Required safety against scuffing, S", "S", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(_data.Sinp.ToString("F2"))),
                               new Paragraph(new Run()),
                              FlowDocumentReport.AddTypographySymbol("-")

                           });

            // The calculated safety is taken from the result set and is not derived from
            // thetaBpCalc, so it does not change when the cap applies.
            FlowDocumentReport.AddTableRow(table,
                      new Paragraph[]
                           {
                               FlowDocumentReport.AddTypographySymbol("Calculated safety against scuffing, S", "S calc", FontVariants.Subscript),
                               new Paragraph(new Run()),
                               new Paragraph(new Run(safetyFactorScuffingNormal.ToString("F2"))),
                               new Paragraph(new Run()),
                              FlowDocumentReport.AddTypographySymbol("-")

                           });
            // A 0.5 degree margin keeps values that only differ by rounding from triggering the
            // warning. For example, thetaB 190.4 against a permissible 190 is not reported.
            if ((thetaB - 0.5) > thetaBpCalc)
            {
                // Each note in this tail is followed by an empty spacer row. The notes appear in a
                // fixed order: exceedance, cap, then closeness.
                FlowDocumentReport.AddTableRow(table, new string[] { "NOTE: Maximum local contact temperature is higher than the permissible value!" }, 13, true);
                FlowDocumentReport.AddTableRow(table, new string[] { "" });
            }

            if (newScTpermKey)
            {
                // This note is written only when the cap replaced the formula value, explaining
                // the shorter label used above.
                FlowDocumentReport.AddTableRow(table,
                                  new Paragraph[]
                           {
                              FlowDocumentReport.AddTypographySymbol("The permissible contact temperature is set equal to (the scuffing temperature - 50","o",FontVariants.Superscript,"C )")

                           }, 13,true,false);

                FlowDocumentReport.AddTableRow(table, new string[] { "" });


            }

            if (newFlashKey)
            {
                // For example, thetaS 300 and thetaB 270 trigger this note even when thetaB is
                // below the permissible value.
                FlowDocumentReport.AddTableRow(table,
                                  new Paragraph[]
                           {
                              FlowDocumentReport.AddTypographySymbol("NOTE: The difference between the scuffing and max contact temperature is less than 50", "o", FontVariants.Superscript, "C")

                           }, 13, true, false);

                FlowDocumentReport.AddTableRow(table, new string[] { "" });
            }

            // The ISO standard warns above 150 for the bulk temperature; other
            // standards use 120 together with a material check.
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                // The ISO bulk temperature warning has no material condition and no spacer row
                // after it.
                if (thetaMb > 150)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph[]
                           {
                              FlowDocumentReport.AddTypographySymbol("Bulk temperatures in excess of 150", "o", FontVariants.Superscript, "C for long periods may have adverse effect on the surface durability!")

                           }, 13, true, false);
                }
            }
            else
            {
                if (thetaMb > 120)
                {
                    // The note appears when either the pinion or the wheel material is outside the
                    // two listed types. Both must be CaseHardenedHighGrade or
                    // GasNitridedApprovedGrade to suppress it.
                    if ((_data.PMaterialType != MaterialType.CaseHardenedHighGrade && _data.PMaterialType != MaterialType.GasNitridedApprovedGrade) ||
                        (_data.WMaterialType != MaterialType.CaseHardenedHighGrade && _data.WMaterialType != MaterialType.GasNitridedApprovedGrade))
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                              FlowDocumentReport.AddTypographySymbol("NOTE: For case hardened steel the influence of a high bulk temperature should be considered!")
                           }, 13, true, false);

                        // The message is split across this row and the next, so the two rows must
                        // stay together and in this order.
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                              FlowDocumentReport.AddTypographySymbol("Bulk temperatures in excess of 120","o",FontVariants.Superscript,"C for long")
                           }, 13, true, false);

                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                           {
                              FlowDocumentReport.AddTypographySymbol("periods may cause reduced flank surface endurance limits (See 2.10).")
                           }, 13, true, false);
                        FlowDocumentReport.AddTableRow(table, new string[] { "" });
                    }
                }
            }

            // The pitch line speed is always read from the selected load case, even in the simple
            // ice-class report, so iLc must be valid in both modes.
            if (_output.LoadCaseResults[iLc - 1].LinPitchSpeed_v < 4)
            {
                // The test is strictly less than 4, so 3.99 writes the three note rows and exactly
                // 4.0 writes none. The three rows form one message and have no spacer after them.
                FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                                           {
                                               FlowDocumentReport.AddTypographySymbol("NOTE: Linear speed at pitch diameter < 4.0 m/s. The scuffing calculation may be invalid.")

                                           }, 13, true, false);

                FlowDocumentReport.AddTableRow(table,
                            new Paragraph[]
                                           {
                                               FlowDocumentReport.AddTypographySymbol("Cold-scuffing and/or wear problems may occur despite of high calculated safety.")

                                           }, 13, true, false);

                FlowDocumentReport.AddTableRow(table,
                           new Paragraph[]
                                           {
                                               FlowDocumentReport.AddTypographySymbol("Lubricant suitable for boundary lubrication conditions is recommended.")

                                           }, 13, true, false);

            }

            // The charts are appended to the document after the table and are skipped when no
            // stream is given. The streams are not disposed here.
            if (loadShareImage != null)
            {
                // The load share image is added before the flash image, so their order in the
                // document is fixed. Either image can be present on its own.
                FlowDocumentReport.AddPicture(doc, loadShareImage);
            }
            if (flashImage != null)
            {
                FlowDocumentReport.AddPicture(doc, flashImage);
            }
        }
    }
}
