/*
 * Exposes two buckling stress combination factors of a prescriptive analysis as editable doubles.
 * They are read and written directly in the analysis's own properties dictionary, after the
 * constructor has seeded any missing default entries.
 */
using System;
using System.ComponentModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
using GALDALOR.Nauticus.Hull.Calculations;
using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties;
using QuantityTypes;


namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
   /// <summary>
   /// View model for the buckling stress combination factors of a prescriptive analysis.
   /// </summary>
   public class BucklingStressCombinationFactorsViewModel : AnalysisPropertiesViewModelBase
   {
      private readonly IAnalysisProperties _properties;


      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="analysisProperties">Analysis Properties</param>
      public BucklingStressCombinationFactorsViewModel(IAnalysisProperties analysisProperties)
      {
         if (analysisProperties == null)
         {
            throw new ArgumentNullException("analysisProperties");
         }
         // Any non-prescriptive analysis throws InvalidOperationException before anything is
         // written into its properties.
         if (analysisProperties.AnalysisType != CrossSectionAnalysisType.Prescriptive)
         {
            throw new InvalidOperationException();
         }

         // Defaults are added only for missing keys, so values already stored, for example ones
         // set earlier, are kept.
         foreach (CalcProperty calcProp in new BucklingStressCombinationFactorsProperties())
         {
            if (!analysisProperties.ContainsKey(calcProp.Key))
            {
               analysisProperties[calcProp.Key] = calcProp.Value;
            }
         }
         _properties = analysisProperties;
      }

      /// <summary>
      ///    Stress factor of combination 1 (tau)
      /// </summary>
      [Browsable(true)]
      [DisplayName("Combination 1 (τ):")]
      [ReadOnly(false)]
      public double StressComb1FactorTau
      {
         // The unboxing cast requires the stored value to be a boxed double; any other type throws
         // InvalidCastException.
         get { return (double)_properties["StressComb1FactorTau"]; }
         // Writes straight into the analysis's dictionary, so the analysis sees the new value at
         // once; this setter itself raises no change notification.
         set { _properties["StressComb1FactorTau"] = value; }
      }

      /// <summary>
      ///    Stress factor of combination 2 (sigma)
      /// </summary>
      [Browsable(true)]
      [DisplayName("Combination 2 (σ):")]
      [ReadOnly(false)]
      public double StressComb2FactorSig
      {
         get { return (double)_properties["StressComb2FactorSig"]; }
         set { _properties["StressComb2FactorSig"] = value; }
      }


   }
}
