/*
 * Turns a crankshaft fatigue project into printed output. PerformCalculation builds a
 * CalculationResult from the Model and CalculationContext, then renders it into one reused
 * FlowDocument that is kept in FlowDocuments, using the chart streams and torque diagram held by
 * the parent view model. Print converts every document in FlowDocuments to RTF and hands the list
 * to a WordExport. PrintDatasheet fills an RTF template resource by replacing its <#...#> tags
 * with project values, writes the result to a temp file and opens it. The datasheet's maximum
 * torsional stress depends on IACS checks that read the last CalculationResult, so
 * PerformCalculation must run first for that field to be filled.
 */
using System;
using System.Windows.Forms;
using System.Windows.Documents;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Explorer.ModalDialogs;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using Res = GALDALOR.NMCP.CrankShaftFatigue.Win.Properties.Resources;
using System.Runtime.InteropServices;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
   public class DetailedResultsViewModel : ViewModelBase<Project, Project>
   {
      /// <summary>
      /// Created lazily by the ModalDialogs getter and null until its first read.
      /// </summary>
      private IModalDialogs _modalDialogs;
      /// <summary>
      /// Last result of PerformCalculation; while it is null, BuildReport does nothing, the IACS
      /// checks return false and the datasheet's maximum torsional stress stays empty.
      /// </summary>
      private CalculationResult _calculationResult;
      private readonly CrankShaftFatigueViewModel _crankShaftFatigueViewModel;
      [DllImport("user32.dll", SetLastError = false)]
      public static extern IntPtr GetForegroundWindow();
      /// <summary>
      /// The first read wraps whatever window is in the foreground at that moment and registers it
      /// with CalculationContext, so CalculationContext must already be set; later reads return the
      /// same instance.
      /// </summary>
      public IModalDialogs ModalDialogs
      {
         get
         {
            if (_modalDialogs == null)
            {
               IntPtr hWnd = GetForegroundWindow();
               _modalDialogs = new WindowModalDialogs(hWnd);
               CalculationContext.RegisterService<IModalDialogs>(_modalDialogs);
            }

            return _modalDialogs;
         }
      }

      public DetailedResultsViewModel(Project project, CalculationContext context, CrankShaftFatigueViewModel crankShaftFatigueViewModel)
      {
         // The report document is created only here; each PerformCalculation renders into this
         // same instance instead of making a new one.
         _report = new FlowDocument
         {
            FontFamily = new FontFamily("Courier New"),
            FontSize = 8,
            IsOptimalParagraphEnabled = true,
            IsHyphenationEnabled = true,
            PageWidth = 1000
         };

         Model = project;
         CalculationContext = context;
         _crankShaftFatigueViewModel = crankShaftFatigueViewModel;
      }

      #region Datasheet
      // Datasheet template for printing
      private string _datasheet = String.Empty;
      private readonly FlowDocument _report;
      /// <summary>
      /// Only the model is swapped; the previous result and report stay until the next
      /// PerformCalculation.
      /// </summary>
      public void UpdateModel(Project model)
      {
         Model = model;
      }

      #region Calculation function

      [CommandDescription("Calculate")]
      public void PerformCalculation()
      {
         // The result is rebuilt from the current Model on every call and then rendered into
         // _report with the parent view model's current charts.
         _calculationResult = new CalculationResult(Model, CalculationContext);
         BuildReport(_report, _crankShaftFatigueViewModel.TangentialForceChart, _crankShaftFatigueViewModel.RadialForceChart, _crankShaftFatigueViewModel.TorqueDiagram);
      }
      #endregion

      #region Datasheet Print function

      [CommandDescription("Print Datasheet")]
      public void PrintDatasheet()
      {
         try
         {
            // The raw template is reloaded on each print because FixTags rewrites _datasheet in
            // place; without this a second print would find no tags left to fill.
            _datasheet = Res.Summary_of_Cranshaft_Approval_IACS_M53;

            // FixTags returns false when Model or CalculationContext is null, and then no file is
            // written.
            if (FixTags())
            {
               // The timestamp, down to the second, keeps successive prints from overwriting each
               // other.
               string sFilePath = FileVisitor.GetTempPath()
                      + "DataSheet_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf";

               StreamWriter sw = new StreamWriter(sFilePath);
               if (sw != null)
               {
                  // Write a line to the file
                  sw.Write(_datasheet);
                  sw.Close();
                  // Opens the RTF file with whatever program the system associates with that
                  // extension.
                  System.Diagnostics.Process.Start(sFilePath);
               }
             }
         }
         catch (Exception ex)
         {
            // Any failure, from filling tags to writing or launching the file, is shown as a
            // message box with the exception text.
            MessageBox.Show(ex.Message);
         }
       }

      /// <summary>
      /// TemplateReplace (without change of parameter "engine type"), returns false if print fails
      /// </summary>
      private bool FixTags()
      {
         if (Model == null || CalculationContext == null)
         {
            return false;
         }
            
         // The engine type field joins the descriptions of engine type, cylinder configuration and
         // construction with " - ".
         var documentName = $"{Model.Engine.Type.Description()} - {Model.Engine.CylinderConfiguration.Description()} - {Model.Engine.EngineConstruction.Description()}";
         
         TemplateReplace("<#Manufacturer#>", Model.Manufacturer);
         TemplateReplace("<#EngineDesignation#>", Model.EngineModel);
         TemplateReplace("<#EngineType#>", documentName);
         TemplateReplace("<#CylindersPerBank#>", Model.Engine.CylindersPerBank);
         TemplateReplace("<#CylinderDiameter#>", Model.Engine.CylinderDiameter.ConvertTo(Length.Millimeter), 1);
         TemplateReplace("<#EngineStroke#>", Model.Engine.Stroke.ConvertTo(Length.Millimeter), 1);
         TemplateReplace("<#GeometryType#>", Model.Geometry.Type.Description());
         TemplateReplace("<#ProductionMethod#>", Model.Material.ProductionMethod.Description());
         TemplateReplace("<#HeatTreatment#>", Model.Material.HeatTreatment);
         TemplateReplace("<#SurfaceTreatment#>", Model.Material.SurfaceHardening.Description());
         
         // Materials
         if (Model.Geometry.Type == CrankShaftType.SemiBuilt)
         {
            TemplateReplace("<#MatCrankpin#>", Model.Material.SemiCrankpinWebRef);
            TemplateReplace("<#MatJournal#>", Model.Material.SemiJournalRef);
        }
         else
         {
            TemplateReplace("<#MatCrankpin#>", Model.Material.SolidForgedRef);
            TemplateReplace("<#MatJournal#>", Model.Material.SolidForgedRef);
        }
         TemplateReplace("<#SigmaBCrankpin#>", Model.Material.SigmaBCrankpin.ConvertTo(ForcePerUnitArea.Megapascal), 1);
         TemplateReplace("<#SigmaBJournal#>", Model.Material.SigmaBJournal.ConvertTo(ForcePerUnitArea.Megapascal), 1);
         TemplateReplace("<#SigmaYCrankpin#>", Model.Material.SigmaYCrankpin.ConvertTo(ForcePerUnitArea.Megapascal), 1);
         TemplateReplace("<#SigmaYJournal#>", Model.Material.SigmaYJournal.ConvertTo(ForcePerUnitArea.Megapascal), 1);
         TemplateReplace("<#DrawingNumber#>", Model.CrankshaftDrawingNumber.ToString(StringFormatHelper.RTF));
         
         // Calculate cylinder pressure for report (in SI units)
         double dPower_W = Model.Engine.Power.ConvertTo(RateOfEnergy.W);
         // Despite the variable name, the speed is taken in rpm; the 60 in the divisor below turns
         // it into per-second.
         double dSpeed_1ps = Model.Engine.Speed.ConvertTo(RotationalSpeed.rpm);
         double dCylDiamM = Model.Engine.CylinderDiameter.ConvertTo(Length.Meter);
         double dStrokeM = Model.Engine.Stroke.ConvertTo(Length.Meter);
         // Divisor 60 * iCyleInRev / 2 is 60 for two-stroke (one working stroke per revolution)
         // and 120 for four-stroke, so the formula is power divided by swept volume per second.
         int iCyleInRev = (Model.Engine.Type == EngineType.TwoStroke ? 2 : 4);
         double dCindPress = 0;

         // If speed, bore or stroke is zero, the pressure stays 0 and no division by zero happens.
         if (dSpeed_1ps != 0 && dCylDiamM != 0 && dStrokeM != 0 && iCyleInRev != 0)
         {
            // Example: 1,000,000 W, 600 rpm, bore 0.2 m, stroke 0.3 m, four-stroke gives 0.031416
            // m² × 0.3 m × 600 / 120 = 0.047124 m³/s, so about 21.22 million Pa.
            dCindPress = dPower_W / (dSpeed_1ps * Math.PI * (Math.Pow(dCylDiamM, 2) / 4) * dStrokeM / (60 * iCyleInRev / 2));
         }
                  
         TemplateReplace("<#Power#>", Model.Engine.Power.ConvertTo(RateOfEnergy.kW), 2);
         TemplateReplace("<#Speed#>", Model.Engine.Speed.ConvertTo(RotationalSpeed.rpm), 1);
         // Dividing by 100000 converts Pa to bar, so the example above prints as 212.21.
         TemplateReplace("<#CalculatedPressure#>", dCindPress / 100000, 2);
         TemplateReplace("<#GivenPressure#>", string.Empty);
         string maxStress = string.Empty;
         // The stress is filled only for optional load data input with a value present and a
         // result that passes every IACS check; otherwise the tag is blanked.
         if (Model.IsLoadDataOptionalInput && Model.MaxTauN != null && _calculationResult != null && AllIacsCriteriasFullfilled())
         {
            maxStress = Model.MaxTauN.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2");
         }
         TemplateReplace("<#MaxTorsionalStress#>", maxStress);

         // Only "Load" fills the three pressure and ratio tags and the other listed names blank
         // them; any other method name leaves those tags unreplaced in the output.
         switch (Model.CurrentMethodName)
         {
            case "Load":
               TemplateReplace("<#MaxCylinderPressure#>", Model.Engine.MaxCylinderPressure.ConvertTo(Pressure.Bar), 2);
               TemplateReplace("<#ChargeAirPressure#>", Model.Engine.ChargeAirPressure.ConvertTo(Pressure.Bar), 2);
               TemplateReplace("<#CompressionRatio#>", Model.Engine.CompressionRatio, 2);
               break;
            case "Import":
               TemplateReplace("<#MaxCylinderPressure#>", string.Empty);
               TemplateReplace("<#ChargeAirPressure#>", string.Empty);
               TemplateReplace("<#CompressionRatio#>", string.Empty);
               break;
            case "Harmonics":
               TemplateReplace("<#MaxCylinderPressure#>", string.Empty);
               TemplateReplace("<#ChargeAirPressure#>", string.Empty);
               TemplateReplace("<#CompressionRatio#>", string.Empty);
               break;
            case "Manual input":
               TemplateReplace("<#MaxCylinderPressure#>", string.Empty);
               TemplateReplace("<#ChargeAirPressure#>", string.Empty);
               TemplateReplace("<#CompressionRatio#>", string.Empty);
               break;
            case "ImportFromTVC":
               TemplateReplace("<#MaxCylinderPressure#>", string.Empty);
               TemplateReplace("<#ChargeAirPressure#>", string.Empty);
               TemplateReplace("<#CompressionRatio#>", string.Empty);
               break;
         }

         // Invariant culture with a fixed pattern gives the same date text on every machine.
         TemplateReplace("<#ApprovalDate#>", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
         TemplateReplace("<#ProjectReference#>", Model.ProjectReference);

         return true;
      }

      /// <summary>
      /// Globaler TemplateReplace fuer Strings
      /// </summary>
      private void TemplateReplace(string sTag, string sNew)
      {
         // string.Replace swaps every occurrence of the tag, and a null value removes the tag
         // text.
         _datasheet = _datasheet.Replace(sTag, sNew);
      }

      /// <summary>
      /// Globaler TemplateReplace fuer doubles
      /// </summary>
      private void TemplateReplace(string sTag, double dVal)
      {
         // Without a precision, doubles are written with two decimals.
         TemplateReplace(sTag, dVal, 2);
      }

      private void TemplateReplace(string sTag, double dVal, int iPrec)
      {
         string sNew = Double2String(dVal, iPrec);
         _datasheet = _datasheet.Replace(sTag, sNew);
      }

      private void TemplateReplace(string sTag, int iVal)
      {
         // Formatted with the current culture.
         string sNew = iVal.ToString();
         _datasheet = _datasheet.Replace(sTag, sNew);
      }

      /// <summary>
      /// Wandelt die Double-Werte in Strings um.
      /// Geschuetzte Leerzeichen im Tausender-Separator werden durch normale Leerzeichen ersetzt.
      /// Wenn der Betrag des Wertes > 1e6 ist, wird der Wert in exp Schreibweise zurueckgegeben.
      /// </summary>
      private string Double2String(double val, int prec, bool formatF = false)
      {
         // "N" adds the culture's group separators and "F" does not; for example, 1234.5 with
         // precision 2 gives "1,234.50" under N in an English culture and "1234.50" under F.
         string sPrec = formatF ? ("F" + prec.ToString(CultureInfo.InvariantCulture)) : ("N" + prec.ToString(CultureInfo.InvariantCulture));
         // Above a magnitude of 1e6 the precision is ignored and the value goes out in exponent
         // form with no decimals, so 1234567 becomes "1E+006".
         string valString = (Math.Abs(val) > 1e+6) ? val.ToString("E0") : val.ToString(sPrec);
         // Cultures that group digits with a non-breaking space get a plain space instead.
         return (valString.Replace('\u00A0', ' '));
      }

      // Signature fuer aufruf Fkt mit Default param
      private string Double2String(double val)
      {
         return Double2String(val, 2, false);
      }
      /// <summary>
      /// Checks if IACS criterias are fullfilled, by checking if min safety for all criterias is higher than 1.15.
      /// </summary>
      /// <returns>True if criterias are fullfilled. Else false</returns>
      private bool AllIacsCriteriasFullfilled()
      {
         // Both the surface and the subsurface checks must pass, and each returns false when there
         // is no result yet.
         return IacsAcceptabilityCriteriaFullfilled() && IacsAcceptabilityCriteriaSubsurfaceFullfilled();
      }

      private bool IacsAcceptabilityCriteriaFullfilled()
      {         
         if (_calculationResult == null)
         {
            return false;
         }
         // The crankpin fillet is always checked, the journal fillet only for solid forged shafts
         // and the oil bore only when oil bore results are shown; here a factor of exactly 1.15
         // passes.
         if (_calculationResult.dQH_CIMAC < 1.15) // crankpin fillet
         {
            return false;
         }
         if (Model.Geometry.Type == CrankShaftType.SolidForged && _calculationResult.dQG_CIMAC < 1.15) // journal fillet
         {
            return false;
         }
         if (Model.Geometry.ShowOilBoreResults && _calculationResult.dQOH_CIMAC < 1.15) // crankpin bearing surface
         {
            return false;
         }
         return true;
      }

      private bool IacsAcceptabilityCriteriaSubsurfaceFullfilled()
      {
         if (_calculationResult == null)
         {
            return false;
         }

         // Only criteria flagged relevant are checked. The crankpin test uses < while the journal
         // and oil bore tests use <=, so a factor of exactly 1.15 passes for the crankpin but
         // fails for the other two.
         if (Model.IsCrankpinFilletSubsurfaceRelevant)
         {
            if(_calculationResult.dQH_Subsurface_CIMAC < 1.15)
            {
               return false;
            }
         }
         if (Model.Geometry.Type == CrankShaftType.SolidForged && Model.IsJournalFilletSubsurfaceRelevant)
         {
            if(_calculationResult.dQG_Subsurface_CIMAC <= 1.15)
            {
               return false;
            }
         }
         if (Model.Geometry.ShowOilBoreResults && Model.IsCrankPinBearingSurfaceSubsurfaceRelevant)
         {
            if(_calculationResult.dQOH_Subsurface_CIMAC <= 1.15)
            {
               return false;
            }
         }
         return true;
      }
      #endregion
      #endregion

      #region Report
      public FlowDocument Report => _report;

      /// <summary>
      /// Does nothing before the first calculation; removing and then adding keeps repeated calls
      /// from listing _report twice and places it at the end of FlowDocuments.
      /// </summary>
      public void BuildReport(FlowDocument builder, Stream tangentialForceChart, Stream radialForceChart, ChartDataItem torqueDiagram)
      {
         if (_calculationResult != null)
         {
            _calculationResult.BuildReport(builder, Model.IsMELVENIX, Model.IsIACS, tangentialForceChart, radialForceChart, torqueDiagram);
            FlowDocuments.Remove(_report);
            FlowDocuments.Add(_report);
         }
      }
      #endregion

      public override void Print()
      {
         WordExport export = new WordExport();

         if (CalculationContext != null)
         {
            // The header and footer are set only when a context exists.
            CalculationContext.SetReportHeaderAndFooter(export, string.Empty);
         }

         List<string> data = new List<string>();
         // Each document becomes one RTF string, and empty conversions are skipped.
         foreach (FlowDocument doc in FlowDocuments)
         {
            string rtf = WordExport.GetRTFData(doc);
            if (!string.IsNullOrEmpty(rtf))
            {
               // When a drawing number exists, its plain text inside the RTF is replaced by a
               // right-aligned (\qr) RTF-formatted version.
               if (!string.IsNullOrEmpty(Model.CrankshaftDrawingNumber))
               {
                  data.Add(rtf.Replace(Model.CrankshaftDrawingNumber.ToString(StringFormatHelper.Unformatted),
                     @"\qr " + Model.CrankshaftDrawingNumber.ToString(StringFormatHelper.RTF)));
               }
               else
               {
                  data.Add(rtf);
               }
            }
         }

         // Invariant-culture date text contains '/' and ':', which file names cannot hold, so both
         // become '_'; the space between date and time stays.
         var filename = Path.Combine(FileVisitor.GetTempPath(),
            "Report_" + DateTime.Now.ToString(CultureInfo.InvariantCulture).Replace('/', '_').Replace(':', '_') + ".rtf");

         // With a report name available, the name is placed between the prefix and the timestamp.
         if (CalculationContext != null && CalculationContext.ReportName != null)
            filename = Path.Combine(FileVisitor.GetTempPath(),
               "Report_" + CalculationContext.ReportName + "_" + DateTime.Now.ToString(CultureInfo.InvariantCulture).Replace('/', '_').Replace(':', '_') + ".rtf");

         export.Open(data, filename);
      }
   }
}
