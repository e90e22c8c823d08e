/*
 * Holds the results of one solver run: ten WPF FlowDocuments, four display flags and a long list
 * of numeric values. The constructor gives every document its own empty instance, all formatted by
 * one shared factory. Most numbers are plain auto-properties that other code fills in. A few are
 * computed each time they are read: a value times a factor, a resultant magnitude with its angle,
 * a stress ratio that falls back to 0, or the larger of two scaled values. These read their inputs
 * at that moment, so a value read before its inputs are set is built from the default 0.
 */
using System;
using System.Windows.Documents;
using System.Windows.Media;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
   /// <summary>
   /// Mutable result container with no validation: any property may be overwritten at any time, and
   /// computed members follow the latest stored inputs.
   /// </summary>
   public class SolverOutput
   {
      /// <summary>
      /// Each document property gets a separate instance, so content written into one report
      /// section never shows up in another. All of them are settable, so a caller may later swap in
      /// another document or null.
      /// </summary>
      public SolverOutput()
      {
         InputDataDoc = CreateFlowDocument();
         OptionalInputDataDoc = CreateFlowDocument();
         IceClassInputDataDoc = CreateFlowDocument();
         IntermediateCalcDoc = CreateFlowDocument();
         IntermediateCalcHeader = CreateFlowDocument();
         ResultsSummaryDoc = CreateFlowDocument();
         ResultSummaryHeader = CreateFlowDocument();
         ErrorWarningDoc = CreateFlowDocument();
         OutofRangeWarningDoc = CreateFlowDocument();
         OverrideDefaultValueWarningDoc = CreateFlowDocument();
      }

      /// <summary>
      /// Builds a new document on every call, so no instance is shared. Courier New is monospaced,
      /// so each character takes the same width and text columns line up. WPF measures FontSize in
      /// device-independent units of 1/96 inch. The viewer's page width is clamped to between 680
      /// and 1000 of those units. Optimal paragraph layout and hyphenation change only where lines
      /// break, not the text.
      /// </summary>
      private static FlowDocument CreateFlowDocument()
      {
         return new FlowDocument
                   {
                      FontFamily = new FontFamily("Courier New"),
                      FontSize = 6,
                      IsOptimalParagraphEnabled = true,
                      IsHyphenationEnabled = true,
                      MinPageWidth = 680,
                      MaxPageWidth = 1000
                   };
      }
      /// <summary>
      /// The four flags start false and nothing in this class sets them, so they stay false until a
      /// caller assigns them.
      /// </summary>
      public bool ShowOutOfRangeWarning { get; set; }
      public bool ShowOverrideDefaultWarning { get; set; }
      public bool ShowError { get; set; }
      public bool IsNoDataAvailable { get; set; }
      /// <summary>
      /// Not null after construction, because the constructor fills every document property. It
      /// holds an empty document until content is added or the property is replaced.
      /// </summary>
      public FlowDocument InputDataDoc { get; set; }
      public FlowDocument OptionalInputDataDoc { get; set; }
      public FlowDocument IceClassInputDataDoc { get; set; }
      public FlowDocument IntermediateCalcDoc { get; set; }
      public FlowDocument ResultsSummaryDoc { get; set; }
      public FlowDocument IntermediateCalcHeader { get; set; }
      public FlowDocument ResultSummaryHeader { get; set; }
      public FlowDocument OutofRangeWarningDoc { get; set; }
      public FlowDocument OverrideDefaultValueWarningDoc { get; set; }
      public FlowDocument ErrorWarningDoc { get; set; }
      #region Ouput files
      //Input Data
      public double AsFwd { get; set; }
      public double AsAst { get; set; }
      /// <summary>
      /// These factors are only multiplied into the computed members below. Each defaults to 0, so
      /// any product that uses a factor not yet set also reads as 0.
      /// </summary>
      public double FsDes { get; set; }
      public double Sfmax { get; set; }
      public double SfHyd { get; set; }
      public double SfServo { get; set; }
      public double SfHcDyn { get; set; }
      public double SfPitch { get; set; }
      public double SfSs { get; set; }
      public double SfIceFex { get; set; }
      public double SfIceMax { get; set; }
      public double SfIceDyn { get; set; }
   
      /// <summary>
      /// Computed on every read and never stored, so it follows later changes to either input. For
      /// example FsDes 100 and Sfmax 1.5 give 150.
      /// </summary>
      public double FsDes_SfMax=>FsDes * Sfmax;
   
      public double FsDes_SfServo=>FsDes * SfServo;
   
      /// <summary>
      /// FpitchPp is declared further down; property order inside a class has no effect on this
      /// calculation.
      /// </summary>
      public double FpitchPp_SfPitch => FpitchPp * SfPitch;
   
      /// <summary>
      /// FsOper is declared just below; the product uses whatever value it holds when read.
      /// </summary>
      public double FsOper_SfSs => FsOper * SfSs;
      
      // Calculated intermediary values
      public double FsOper { get; set; }
      public double FsNorm { get; set; }
      public double ThblMean { get; set; }
      public double QblMean { get; set; }
      public double FtBlMean { get; set; }
      /// <summary>
      /// Euclidean magnitude of the two components, which is never negative. For example ThblMean 3
      /// and FtBlMean 4 give sqrt(9 + 16) = 5.
      /// </summary>
      public double FblMean => Math.Sqrt(Math.Pow(ThblMean, 2) + Math.Pow(FtBlMean, 2));
      /// <summary>
      /// Arctangent of FtBlMean / ThblMean, converted from radians to degrees, so the result lies
      /// between -90 and 90. For example 3 and 4 give atan(4/3), about 53.13°. Negating both
      /// components gives the same ratio and the same angle. With ThblMean 0 and FtBlMean positive,
      /// the division gives +Infinity and the angle is 90. With both 0, it gives NaN.
      /// </summary>
      public double AlphaFblMean => Math.Atan(FtBlMean / ThblMean) * 180.0 / Math.PI;
      public double MbBlFlangeMean { get; set; }
      public double ThblMax { get; set; }
      /// <summary>
      /// Scaled on each read. It feeds both FblMax and AlphaFblMax, so changing SfHyd changes all
      /// three.
      /// </summary>
      public double ThblMax_SfHyd => SfHyd * ThblMax;
   
      public double FtBlMax { get; set; }
   
      public double FtBlMax_SfHyd => SfHyd * FtBlMax;
      /// <summary>
      /// Uses the SfHyd-scaled components, so the result equals |SfHyd| times the unscaled
      /// magnitude. For example ThblMax 3, FtBlMax 4 and SfHyd 1.2 give 3.6 and 4.8, so sqrt(12.96
      /// + 23.04) = 6.0.
      /// </summary>
      public double FblMax => Math.Sqrt(Math.Pow(ThblMax_SfHyd, 2) + Math.Pow(FtBlMax_SfHyd, 2));
      /// <summary>
      /// SfHyd appears in both numerator and denominator, so it cancels: 3, 4 and 1.2 still give
      /// about 53.13°, the same as unscaled. When SfHyd is 0, the ratio becomes 0/0 and the angle
      /// is NaN.
      /// </summary>
      public double AlphaFblMax => Math.Atan(FtBlMax_SfHyd / ThblMax_SfHyd) * 180.0 / Math.PI;
      public double MbBlFlangeMax { get; set; }
      public double QspHCdyn { get; set; }
   
      /// <summary>
      /// Like the other members written with an underscore and a factor name, this is recomputed on
      /// each read rather than stored.
      /// </summary>
      public double QspHCdyn_SfHcDyn => QspHCdyn * SfHcDyn;
      public double FblCentr { get; set; }
      public double FcrPinMeanMcr { get; set; }
      public double QcrPinMeanMcr { get; set; }
      public double FcrPinMeanSS { get; set; }
      public double FcrPinAsS { get; set; }
   
      /// <summary>
      /// Scales the stored FcrPinAsS by SfSs on each read. SfSs also scales FsOper in FsOper_SfSs.
      /// </summary>
      public double FcrPinAsS_SfSs => FcrPinAsS * SfSs;
      public double QcrPinMeanSS { get; set; }
      public double QcrPinASS { get; set; }
      public double Qfrcentr { get; set; }
      public double Qfrblbend { get; set; }
      public double Qfrb { get; set; }
      public double QfrbMax { get; set; }
      public double Cfrratio { get; set; }
      public double CfrratioMax { get; set; }
      public double Qfrf { get; set; }
      public double Qfr11 { get; set; }
      public double Qfr12 { get; set; }
      public double Asbb { get; set; }
      public double Dsbb { get; set; }
      public double Dbbmin { get; set; }
      public double Abbmin { get; set; }
      public double Iobb { get; set; }
      public double Iobbthr { get; set; }
      public double Wbbfwd { get; set; }
      public double Wbbaft { get; set; }
      public double Wbbthr { get; set; }
      /// <summary>
      /// These arrays stay null until assigned. Nothing here checks their lengths or whether they
      /// match each other.
      /// </summary>
      public double[] Xi { get; set; }
      public double[] Yi { get; set; }
      public double[] Xti { get; set; }
      public double[] Yti { get; set; }
      public double[] Aifwd { get; set; }
      public double[] Aiaft { get; set; }
      public double Sigmabbmax { get; set; }
      public double Sigmabball { get; set; }
      public double Qbbfricreq { get; set; }
      public double Qbbfric { get; set; }
      public double Sigmabb0Req { get; set; }
      public double SigmabbaHC { get; set; }
      public double AshPin { get; set; }
      public double Qshpin { get; set; }
      public double Qbbtot { get; set; }
      public double Qbbreq { get; set; }
      public double PhiWorst { get; set; }
      public double Acrp { get; set; }
      public double Wcrp { get; set; }
      public double TauCrpMax { get; set; }
      public double SigmaBcrpMax { get; set; }
      public double SigmaEcrpMax { get; set; }
      public double PcrpMax { get; set; }
      public double PcrpMax_FEM { get; set; }
      public double FcrpHcDyn { get; set; }
      public double SigmaAcrpHcDyn { get; set; }
      public double Ffr11 { get; set; }
      /// <summary>
      /// Ffr11 scaled by SfPitch on each read. For example 200 and 1.25 give 250.
      /// </summary>
      public double Ffr11_SfPitch => SfPitch * Ffr11;
      public double SigmaAcrpPitch { get; set; }
      public double SigmaAcrpSs { get; set; }
      public double SigmaMcrpHcDyn { get; set; }
      public double SigmaMcrpPitch { get; set; }
      public double SigmaMcrpSs { get; set; }
      public double SigmaEcrpAll { get; set; }
      public double SigmaBcrpHcDynAll { get; set; }

      /// <summary>
      /// Ratio of SigmaBcrpHcDynAll to SigmaAcrpHcDyn, returned only when the denominator is
      /// greater than 0. A zero, negative or NaN denominator fails the test and returns 0, which
      /// also avoids division by zero. For example 300 over 100 gives 3. A result of 0 can
      /// therefore mean a zero numerator or an unusable denominator.
      /// </summary>
      public double ScrpHcDyn
      {
         get
         {
            double res = 0;
            if (SigmaAcrpHcDyn > 0)
            {
               res = SigmaBcrpHcDynAll / SigmaAcrpHcDyn;
            }

            return res;
         }
      }
      public double SigmaBcrpPitchAll { get; set; }

      /// <summary>
      /// Same guarded ratio as ScrpHcDyn, using SigmaBcrpPitchAll over SigmaAcrpPitch. It falls
      /// back to 0 when SigmaAcrpPitch is not greater than 0.
      /// </summary>
      public double ScrpPitch
      {
         get
         {
            double res = 0;
            if (SigmaAcrpPitch > 0)
            {
               res = SigmaBcrpPitchAll / SigmaAcrpPitch;
            }

            return res;
         }
      }
      public double SigmaBcrpSsAll { get; set; }

      /// <summary>
      /// Same guarded ratio, using SigmaBcrpSsAll over SigmaAcrpSs. For example 250 over 125 gives
      /// 2, and SigmaAcrpSs 0 gives 0.
      /// </summary>
      public double ScrpSs
      {
         get
         {
            double res = 0;
            if (SigmaAcrpSs > 0)
            {
               res = SigmaBcrpSsAll / SigmaAcrpSs;
            }

            return res;
         }
      }
      public double Pgb { get; set; }
      public double PgbAll { get; set; }
      public double Arw { get; set; }
      public double Wrws { get; set; }
      public double Wrwd { get; set; }
      public double TauRwMax { get; set; }
      public double SigmaBrwMax { get; set; }
      public double SigmaErwMax { get; set; }
      public double PrwMax { get; set; }
      public double PrwMax_FEM { get; set; }
      public double SigmaArwHcDyn { get; set; }
      public double SigmaArwPitch { get; set; }
      public double SigmaArwSs { get; set; }
      public double SigmaMrwHcDyn { get; set; }
      public double SigmaMrwPitch { get; set; }
      public double SigmaMrwSs { get; set; }
      public double SigmaErwAll { get; set; }
      public double SigmaBrwHcDynAll { get; set; }

      /// <summary>
      /// The Rw group repeats the Crp pattern: SigmaBrwHcDynAll over SigmaArwHcDyn, or 0 when the
      /// denominator is not greater than 0.
      /// </summary>
      public double SrwHcDyn
      {
         get
         {
            double res = 0;
            if (SigmaArwHcDyn > 0)
            {
               res = SigmaBrwHcDynAll / SigmaArwHcDyn;
            }

            return res;
         }
      }
      public double SigmaBrwPitchAll { get; set; }

      /// <summary>
      /// Guarded ratio of SigmaBrwPitchAll to SigmaArwPitch. A negative SigmaArwPitch gives 0
      /// rather than a negative value.
      /// </summary>
      public double SrwPitch
      {
         get
         {
            double res = 0;
            if (SigmaArwPitch > 0)
            {
               res = SigmaBrwPitchAll / SigmaArwPitch;
            }

            return res;
         }
      }
      public double SigmaBrwSsAll { get; set; }

      /// <summary>
      /// Guarded ratio of SigmaBrwSsAll to SigmaArwSs, with the same fallback to 0.
      /// </summary>
      public double SrwSs
      {
         get
         {
            double res = 0;
            if (SigmaArwSs > 0)
            {
               res = SigmaBrwSsAll / SigmaArwSs;
            }

            return res;
         }
      }
      public double LppSupport { get; set; }
      public double AminPp { get; set; }
      public double SigmaNppMax { get; set; }
      public double FpitchPp { get; set; }
      public double AnotchPp { get; set; }
      public double SigmaMppPitch { get; set; }
      public double SigmaMppSs { get; set; }
      public double SigmaAppPitch { get; set; }
      public double SigmaAppSs { get; set; }
      public double SigmaNppPitchAll { get; set; }

      /// <summary>
      /// Divides SigmaNppPitchAll by SigmaAppPitch, or returns 0 when SigmaAppPitch is not greater
      /// than 0. For example 180 over 60 gives 3.
      /// </summary>
      public double SppNotchPitch
      {
         get
         {
            double res = 0;
            if (SigmaAppPitch > 0)
            {
               res = SigmaNppPitchAll / SigmaAppPitch;
            }

            return res;
         }
      }
      public double SigmaBppSsAll { get; set; }

      /// <summary>
      /// The numerator here is SigmaBppSsAll, not an N-named value as in SppNotchPitch. It is
      /// divided by SigmaAppSs, with the same fallback to 0.
      /// </summary>
      public double SppNotchSs
      {
         get
         {
            double res = 0;
            if (SigmaAppSs > 0)
            {
               res = SigmaBppSsAll / SigmaAppSs;
            }

            return res;
         }
      }
      public double AweldPp { get; set; }
      public double SigmaAppWeldPitch { get; set; }
      public double SigmaAppWeldSs { get; set; }
      public double SigmaNppWeldPitchAll { get; set; }

      /// <summary>
      /// Weld pitch ratio: SigmaNppWeldPitchAll over SigmaAppWeldPitch, guarded like the notch
      /// ratios.
      /// </summary>
      public double SppWeldPitch
      {
         get
         {
            double res = 0;
            if (SigmaAppWeldPitch > 0)
            {
               res = SigmaNppWeldPitchAll / SigmaAppWeldPitch;
            }

            return res;
         }
      }
      public double SigmaBppWeldSsAll { get; set; }

      /// <summary>
      /// Weld ratio using SigmaBppWeldSsAll over SigmaAppWeldSs, or 0 when SigmaAppWeldSs is not
      /// greater than 0.
      /// </summary>
      public double SppWeldSs
      {
         get
         {
            double res = 0;
            if (SigmaAppWeldSs > 0)
            {
               res = SigmaBppWeldSsAll / SigmaAppWeldSs;
            }

            return res;
         }
      }
      public double AminPpFlBolt { get; set; }
      public double SigmaMaxPpFlBolt { get; set; }
      public double SigmaMinPpFlBolt { get; set; }
      public double SigmaPpThrAll { get; set; }
      public double SigmaPpThrO { get; set; }
      public double SigmaPpThrI { get; set; }
      public double SigmaPpThr { get; set; }
      public double K { get; set; }
      public double Pmin { get; set; }
      public double DeltaD { get; set; }
      /// <summary>
      /// These Ice-suffixed values are plain stored properties. Nothing in this class derives them
      /// from the non-ice values above.
      /// </summary>
      public double FbucklPpIce { get; set; }
      public double LppSupportIce { get; set; }
      public double FmaxPpIce { get; set; }
      public double SigmaNPpMaxIce { get; set; }
      public double FdynPpIce { get; set; }
      public double SigmaMPpIce { get; set; }
      public double SigmaAPpIce { get; set; }
      public double SigmaAPpWeldIce { get; set; }
      public double SigmaMaxPpFlBoltIce { get; set; }
      public double SigmaPpThrOutIce { get; set; }
      public double SigmaPpThrInnerIce { get; set; }
      public double SigmaPpThrIce { get; set; }
      public double PminIce { get; set; }
      public double DeltaDIce { get; set; }
      public double MDRtotPpNotch { get; set; }
      public double MDRtotPpWeld { get; set; }
      public double SigmaTCyl { get; set; }
      public double SigmaMaxCblt { get; set; }
      public double SigmaAllCblt { get; set; }
      public double SigmaTightCblt { get; set; }
      public double SigmaFat_NHC { get; set; }
      public double SigmaFat_Ei { get; set; }
      public double SigmaEi { get; set; }
      public double Kt { get; set; }
      public double MDRtotCrp { get; set; }
      public double MDRtotRw { get; set; }
      public double Prbblcmax { get; set; }
      public double Pbblcmaxmax { get; set; }
      public double Pbblcmaxmax_FEM { get; set; }
      public double Taublcmax { get; set; }
      public double Taublcmax_FEM { get; set; }
      public double Sigmabblcmax { get; set; }
      public double Sigmabblcmax_FEM { get; set; }
      public double Sigmaeblcmax { get; set; }
      public double SigmaeblcmaxFem { get; set; }
      public double SigmapblcaHC { get; set; }
      public double PbblcmaxaHC { get; set; }
      public double SigmabblcmHC { get; set; }
      public double PbblcmaxmHC { get; set; }
      public double Ktblc { get; set; }
      public double SigmaBblcHcDynAll { get; set; }
      public double Frbx { get; set; }
      public double Frby { get; set; }
      public double Fcrp { get; set; }
      public double FsIce { get; set; }
      public double Pservoice { get; set; }
      public double Sigmacbltice { get; set; }
      public double Sigma0cbltice { get; set; }
      public double ReqMinThickofServoCylinder { get; set; }
      public double ReqMinThickofServoCylinderEnd { get; set; }
      public double ReqMinThickofServoCylinderIce { get; set; }
      public double ReqMinThickofServoCylinderEndIce { get; set; }
      public double Ff { get; set; }
      public double Fb { get; set; }
      public double Fexf { get; set; }
      public double Fexb { get; set; }
      /// <summary>
      /// The same Ff is scaled by two different factors here and in Ff_SfIceDyn, so the two results
      /// differ only by their factor. For example Ff 10, SfIceMax 1.5 and SfIceDyn 1.2 give 15 and
      /// 12.
      /// </summary>
      public double Ff_SfIceMax => SfIceMax * Ff;
   
      public double Ff_SfIceDyn => SfIceDyn * Ff;
   
      /// <summary>
      /// Fb is treated the same way as Ff: one stored value with two scaled readings.
      /// </summary>
      public double Fb_SfIceMax => SfIceMax * Fb;
   
      public double Fb_SfIceDyn => SfIceDyn * Fb;
      /// <summary>
      /// Takes the larger of the two SfIceFex-scaled values. For example Fexf 10, Fexb 12 and
      /// SfIceFex 1.1 give 11 and 13.2, so the result is 13.2. With a negative factor, the smaller
      /// raw value wins. If either value is NaN, Math.Max returns NaN.
      /// </summary>
      public double Fex_SfIceFex => Math.Max(Fexf_SfIceFex, Fexb_SfIceFex);
   
      public double Fexf_SfIceFex => SfIceFex * Fexf;
   
      public double Fexb_SfIceFex => SfIceFex * Fexb;
      public double MbBlFlangeFf { get; set; }
      /// <summary>
      /// Unlike Ff_SfIceDyn, this member is stored, not computed, so changing SfIceDyn does not
      /// update it; the caller must set it.
      /// </summary>
      public double MbBlFlangeFf_SfIceDyn { get; set; }
      public double MbBlFlangeFb { get; set; }
      public double MbBlFlangeFb_SfIceDyn { get; set; }
      public double MbBlFlangeFex { get; set; }
      public double MbBlFlangeFexf { get; set; }
      public double MbBlFlangeFexb { get; set; }
      public double QspFf { get; set; }
      /// <summary>
      /// Stored independently of SfIceDyn, like MbBlFlangeFf_SfIceDyn, so it keeps whatever value
      /// was last assigned.
      /// </summary>
      public double QspFf_SfIceDyn { get; set; }
      public double QspFb { get; set; }
      public double QspFb_SfIceDyn { get; set; }
      public double QspFex { get; set; }
      public double QspFexf { get; set; }
      public double QspFexb { get; set; }
      public double FblCentreIce { get; set; }
      public double FblMeanIce { get; set; }
      public double MblMeanIce { get; set; }
      public double QfrIntpress { get; set; }
      /// <summary>
      /// Worst and Fat variants are separate stored values; nothing here ties one to the other.
      /// </summary>
      public double FrbFfWorst { get; set; }
      public double FrbFfFat { get; set; }
      public double FrbFbWorst { get; set; }
      public double FrbFbFat { get; set; }
      public double FrbFexf { get; set; }
      public double FrbFexb { get; set; }
      public double FrbFex { get; set; }
      public double QfrFf { get; set; }
      /// <summary>
      /// Another stored SfIceDyn variant; it does not follow QfrFf or the factor automatically.
      /// </summary>
      public double QfrFf_SfIceDyn { get; set; }
      public double QfrbFf { get; set; }
      public double QfrbFf_SfIceDyn { get; set; }
      public double CfrratioFf { get; set; }
      public double CfrratioFb { get; set; }
      public double CfrratioFex { get; set; }
      public double CfrratioFexf { get; set; }
      public double CfrratioFexb { get; set; }
      public double QfrfFfWorst { get; set; }
      public double QfrfFfFat { get; set; }
      public double Qfr11FfWorst { get; set; }
      public double Qfr11FfFat { get; set; }
      public double Qfr12FfWorst { get; set; }
      public double Qfr12FfFat { get; set; }
      public double QfrFb { get; set; }
      public double QfrFb_SfIceDyn { get; set; }
      public double QfrbFb { get; set; }
      public double QfrbFb_SfIceDyn { get; set; }
      public double QfrfFbWorst { get; set; }
      public double QfrfFbFat { get; set; }
      public double Qfr11FbWorst { get; set; }
      public double Qfr11FbFat { get; set; }
      public double Qfr12FbWorst { get; set; }
      public double Qfr12FbFat { get; set; }
      public double QfrFex { get; set; }
      public double QfrFexf { get; set; }
      public double QfrFexb { get; set; }
      public double QfrbFex { get; set; }
      public double QfrbFexf { get; set; }
      public double QfrbFexb { get; set; }
      public double QfrfFex { get; set; }
      public double QfrfFexf { get; set; }
      public double QfrfFexb { get; set; }
      public double Qfr11Fex { get; set; }
      public double Qfr11Fexf { get; set; }
      public double Qfr11Fexb { get; set; }
      public double Qfr12Fex { get; set; }
      public double Qfr12Fexf { get; set; }
      public double Qfr12Fexb { get; set; }
      public double Wbbff { get; set; }
      public double Wbbfb { get; set; }
      public double Wbbfexf { get; set; }
      public double Wbbfexb { get; set; }
      public double SigmabbFexf { get; set; }
      public double SigmabbFexb { get; set; }
      public double Sigmabb0reqFf { get; set; }
      public double Sigmabb0reqFb { get; set; }
      public double DShPinFf { get; set; }
      public double DShPinFb { get; set; }
      public double DShPinFexf { get; set; }
      public double DShPinFexb { get; set; }
      public double FcrpFf { get; set; }
      public double FcrpFfFat { get; set; }
      public double FcrpFb { get; set; }
      public double FcrpFbFat { get; set; }
      public double FcrpFex { get; set; }
      public double FcrpFexf { get; set; }
      public double FcrpFexb { get; set; }
      public double TauCrPinMaxFf { get; set; }
      public double SigmabCrPinMaxFf { get; set; }
      public double TauCrPinMaxFb { get; set; }
      public double SigmabCrPinMaxFb { get; set; }
      public double TauCrPinMaxFex { get; set; }
      public double SigmabCrPinMaxFex { get; set; }
      public double SigmaECrPinMaxFf { get; set; }
      public double SigmaECrPinMaxFb { get; set; }
      public double SigmaECrPinMaxFex { get; set; }
      public double PcrPinMaxFf { get; set; }
      public double PcrPinMaxFb { get; set; }
      public double PcrPinMaxFex { get; set; }
      /// <summary>
      /// Values ending in _FEM are kept next to their counterparts as independent stored
      /// properties, and no member of this class compares or combines them.
      /// </summary>
      public double PcrPinMaxIceLoad_FEM { get; set; }
      public double PcrPinMaxFex_FEM { get; set; }
      public double SigmaACrPinIce { get; set; }
      public double SigmaMCrPinIce { get; set; }
      public double TaoRwMaxFf { get; set; }
      public double SigmaBRwMaxFf { get; set; }
      public double TaoRwMaxFb { get; set; }
      public double SigmaBRwMaxFb { get; set; }
      public double TaoRwMaxFex { get; set; }
      public double SigmaBRwMaxFex { get; set; }
      public double SigmaERwMaxFf { get; set; }
      public double SigmaERwMaxFb { get; set; }
      public double SigmaERwMaxFex { get; set; }
      public double PRwMaxFf { get; set; }
      public double PRwMaxFb { get; set; }
      public double PRwMaxFex { get; set; }
      public double PRwMaxIceLoad_FEM { get; set; }
      public double PRwMaxFex_FEM { get; set; }
      public double SigmaARwIce { get; set; }
      public double SigmaMRwIce { get; set; }
      public double PgbFf { get; set; }
      public double PgbFb { get; set; }
      public double PgbFex { get; set; }
      public double PrbblcFf { get; set; }
      public double PrbblcFb { get; set; }
      public double PrbblcFex { get; set; }
      public double PbblcmaxFf { get; set; }
      public double PbblcmaxIceLoad_FEM { get; set; }
      /// <summary>
      /// Stored scaled variant: assigning PbblcmaxFf or SfIceDyn later leaves this value unchanged.
      /// </summary>
      public double PbblcmaxFf_SfIceDyn { get; set; }
      public double PbblcmaxFb { get; set; }
      public double PbblcmaxFb_SfIceDyn { get; set; }
      public double PbblcmaxFex { get; set; }
      public double PbblcmaxFex_FEM { get; set; }
      public double TaublcFf { get; set; }
      public double TaublcFb { get; set; }
      public double TaublcIceLoad_FEM { get; set; }
      public double TaublcFex { get; set; }
      public double TaublcFex_FEM { get; set; }
      public double SigmabblcFf { get; set; }
      public double SigmabblcFb { get; set; }
      public double SigmabblcIceLoad_FEM { get; set; }
      public double SigmabblcFex { get; set; }
      public double SigmabblcFex_FEM { get; set; }
      public double SigmaeblcFf { get; set; }
      public double SigmaeblcFb { get; set; }
      public double SigmaeblcIceloadFem { get; set; }
      public double SigmaeblcFex { get; set; }
      public double SigmaeblcFexFem { get; set; }
      public double SigmabblcaIce { get; set; }
      public double Pbblchydrice { get; set; }
      public double SigmabblcmIce { get; set; }
      public double MDRtotHub { get; set; }
      /// <summary>
      /// The closing group ending in MCR or 0 consists only of plain stored values; no computed
      /// member in this class reads them.
      /// </summary>
      public double JMCR { get; set; }
      public double KqsMCR { get; set; }
      public double K0qsMCR { get; set; }
      public double K0qs0 { get; set; }
      public double QsMCR { get; set; }
      public double FcrpMCR { get; set; }
      public double Q0sMCR { get; set; }
      public double F0crpMCR { get; set; }
      public double Q0S0 { get; set; }
      public double F0crp0 { get; set; }
      public double Fcrpice { get; set; }
      #endregion
   }
}
