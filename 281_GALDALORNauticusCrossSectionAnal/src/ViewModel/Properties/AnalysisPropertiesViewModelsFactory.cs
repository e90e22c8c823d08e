/*
 * Builds property-panel view models for the cross-section analyses a user has selected, picking
 * each one's concrete type from the ship's applicable rules. The constructor and GetViewModels
 * both call UpdatePropertiesViewModelMap. It fills two tables that map analysis type to a factory
 * delegate: one for the CSR_H category and one shared by GALRETO and OBBEBEX_Offshore.
 * GetViewModels picks a table by RuleCategory, runs the matching delegate for each selected
 * analysis and drops null results. The tables capture the rule data and the global-model state at
 * build time, and they are rebuilt only when the relative-displacements flag changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.CSRH;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
   /// <summary>
   ///    Factory class for Analysis View Models
   /// </summary>
   #pragma warning disable 1591
   public class AnalysisPropertiesViewModelsFactory
   {
      /// <summary>
      /// This is the only dependency the constructor rejects when null, because every rule-based
      /// choice below reads its ApplicableRules.
      /// </summary>
      private readonly IApplicableRulesProvider _applicableRulesProvider;
      /// <summary>
      /// Used for the GALRETO and OBBEBEX_Offshore categories; a delegate that returns null means
      /// that analysis type gets no property view model.
      /// </summary>
      private Dictionary<CrossSectionAnalysisType, Func<CrossSectionAnalysis, IDataGridCategory>> _obbebexAnalysisPropertiesViewModelMap;
      private Dictionary<CrossSectionAnalysisType, Func<CrossSectionAnalysis, IDataGridCategory>> _csrhAnalysisPropertiesViewModelMap;
      /// <summary>
      /// Records the flag the current tables were built for; it starts false, so the constructor
      /// builds the tables with relative displacements enabled.
      /// </summary>
      private bool _disableRelativeDisplacements;
      private StructuralPartModel _structPart;
      private IEventAggregator _eventAggregator;

      public AnalysisPropertiesViewModelsFactory(StructuralPartModel structPart, IEventAggregator eventAggregator, IApplicableRulesProvider applicableRulesProvider)
      {
         if (applicableRulesProvider == null)
         {
            throw new ArgumentNullException("applicableRulesProvider");
         }

         _applicableRulesProvider = applicableRulesProvider;
         _structPart = structPart;
         _eventAggregator = eventAggregator;

         // structPart and eventAggregator may be null, but then UpdatePropertiesViewModelMap
         // builds nothing and both tables stay null.
         UpdatePropertiesViewModelMap();
      }

      private bool IsWideContainerCarrier
      {
         get
         {
            // All three must hold: a container carrier, mB strictly above 32.25999, and the mWIV
            // flag set; for example, mB 32.26 qualifies and 32.25 does not.
            return _applicableRulesProvider.ApplicableRules.IsContainerCarrier &&
               _applicableRulesProvider.ApplicableRules.CsisShipData.CVesselPrincipleDataAttr.mB > 32.25999 &&
               _applicableRulesProvider.ApplicableRules.CsisShipData.CVesselClassNotationsAttr.mWIV;
         }
      }

      /// <summary>
      /// Requires the Rv5 rules in every case; a container carrier or a shuttle tanker counts, as
      /// does either main-production-vessel type.
      /// </summary>
      private bool IsContainerOrMPV
      {
         get
         {
            bool isMpv = _applicableRulesProvider.ApplicableRules.ShipTypeRv5 == ShipTypeRv5.MainProductionVessel ||
                         (_applicableRulesProvider.ApplicableRules.ShipTypeRv5 ==
                          ShipTypeRv5.OtherMainProductionVessel);

            // This flag is also true for container carriers, which is how container ships reach
            // the free-edge fatigue view models.
            bool isShuttleTanker = _applicableRulesProvider.ApplicableRules.IsContainerCarrier ||
                                   _applicableRulesProvider.ApplicableRules.ShipTypeRv5 == ShipTypeRv5.Shuttletanker;

            return _applicableRulesProvider.ApplicableRules.IsGalreTo && (isShuttleTanker || isMpv);
         }
      }

      /// <summary>
      ///    Create the View Models containing the analysis properties
      /// </summary>
      /// <returns>An analysis category</returns>
      public List<IDataGridCategory> GetViewModels(RuleCheckAnalyses analyseses, bool disableRelativeDisplacements)
      {
         // A null collection returns an empty list before the tables are checked or rebuilt.
         if (analyseses == null) return new List<IDataGridCategory>();

         // Rebuilds only when the flag differs from the one the current tables used; a change in
         // rules or global-model state alone does not trigger a rebuild.
         if (_disableRelativeDisplacements != disableRelativeDisplacements)
         {
            _disableRelativeDisplacements = disableRelativeDisplacements;
            UpdatePropertiesViewModelMap();
         }

         // Only selected analyses are mapped; the query is deferred until ToList below.
         var selectedRuleChecks = analyseses.AsEnumerable().Where((a) => a.IsSelected);

         switch (RuleCategory)
         {
            case RuleCategory.CSR_H:
               // The dictionary indexer throws KeyNotFoundException for a type missing from the
               // table, so every selectable type needs an entry, even a null-returning one; this
               // table holds Prescriptive, CrossSectionStrength, Fatigue and SigmaCheck, but not
               // UltimateStrength.
               return selectedRuleChecks.Select((a) =>_csrhAnalysisPropertiesViewModelMap[a.AnalysisType].Invoke(a)).Where((viewModel) => viewModel != null).ToList();

            case RuleCategory.GALRETO:
            case RuleCategory.OBBEBEX_Offshore:
               // This shared table holds Prescriptive, UltimateStrength, Fatigue and SigmaCheck,
               // but not CrossSectionStrength.
               return selectedRuleChecks.Select((a) => _obbebexAnalysisPropertiesViewModelMap[a.AnalysisType].Invoke(a)).Where((viewModel) => viewModel != null).ToList();
         }

         // Any other rule category yields an empty list.
         return new List<IDataGridCategory>();
      }

      public RuleCategory RuleCategory
      {
         get { return _applicableRulesProvider.ApplicableRules.RuleCategory; }
      }

      private bool IsGlobalModel
      {
         // The workspace is queried on every read; UpdatePropertiesViewModelMap reads it once per
         // rebuild.
         get { return PluginWorkspace.CurrentInstance().CurrentItemIsGlobalModel(); }
      }

      private void UpdatePropertiesViewModelMap()
      {
         // Without both dependencies the tables are not replaced and keep their previous contents.
         if ((_eventAggregator != null) && (_structPart != null))
         {
            if (!_disableRelativeDisplacements)
            {
               _obbebexAnalysisPropertiesViewModelMap = new Dictionary<CrossSectionAnalysisType, Func
                  <CrossSectionAnalysis, IDataGridCategory>>();

               // RuleVersion is compared as a number: 201907 or later gets the current
               // prescriptive view model, while 201812, for example, gets the pre-201907 one.
               if (_applicableRulesProvider.ApplicableRules.RuleVersion >= 201907)
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Prescriptive,
                     (analysis) => new OBBEBEXPrescriptiveAnalysisPropertiesViewModel(analysis));
               }
               else
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Prescriptive,
                     (analysis) => new OBBEBEXPrescriptiveAnalysisBefore201907PropertiesViewModel(analysis));
               }
               
               if (IsWideContainerCarrier)
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.UltimateStrength,
                     (analysis) => new OBBEBEXUltimateStrengthAnalysisWideContainerPropertiesViewModel(analysis));
               }
               else
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.UltimateStrength,
                     (analysis) => new OBBEBEXUltimateStrengthAnalysisPropertiesViewModel(analysis));
               }

               // Read once here; the CSR_H fatigue delegate below closes over this local, so a
               // later change of the current item is not seen until the next rebuild.
               bool is3D = IsGlobalModel;

               // Global models get fatigue view models that take only the analysis; other models
               // get variants that also receive the event aggregator and the structural part.
               if (is3D)
               {
                  // IsContainerOrMPV is tested before IsObbeBexOffshore, so a vessel that meets
                  // both gets the free-edge variant.
                  if (IsContainerOrMPV)
                  {
                     _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                        (analysis) => new OBBEBEXFatigueAnalysisPropertiesViewModelWithFreeEdge_RelDispRemoved(analysis));
                  }
                  else if (_applicableRulesProvider.ApplicableRules.IsObbeBexOffshore)
                  {
                     _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                        (analysis) => new OBBEBEXFatigueAnalysisWithOffshorePlateFatiguePropertiesViewModel_RelDipsRemoved(analysis));
                  }
                  else
                  {
                     _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                        (analysis) => new OBBEBEXFatigueAnalysisPropertiesViewModel_RelDipsRemoved(analysis));
                  }
               }
               else
               {
                  if (IsContainerOrMPV)
                  {
                     _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                        (analysis) => new OBBEBEXFatigueAnalysisPropertiesViewModelWithFreeEdge(_eventAggregator, _structPart, analysis));
                  }
                  else if (_applicableRulesProvider.ApplicableRules.IsObbeBexOffshore)
                  {
                     _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                        (analysis) => new OBBEBEXFatigueAnalysisWithOffshorePlateFatiguePropertiesViewModel(_eventAggregator, _structPart, analysis));
                  }
                  else
                  {
                     _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                        (analysis) => new OBBEBEXFatigueAnalysisPropertiesViewModel(_eventAggregator, _structPart, analysis));
                  }
               }

               // SigmaCheck has no property panel; its null result is filtered out in
               // GetViewModels.
               _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.SigmaCheck, (analysis) => null);

               _csrhAnalysisPropertiesViewModelMap = new Dictionary<CrossSectionAnalysisType, Func
                  <CrossSectionAnalysis, IDataGridCategory>>()
               {
                  {CrossSectionAnalysisType.Prescriptive, (analysis) => new CSRHPrescriptiveAnalysisPropertiesViewModel(analysis)},
                  {CrossSectionAnalysisType.CrossSectionStrength, (analysis) => null},
                  // Fatigue properties are only shown for non-global models.
                  {CrossSectionAnalysisType.Fatigue, (analysis) => is3D ? null : new CSRHFatigueAnalysisPropertiesViewModel(_eventAggregator, _structPart, analysis, _applicableRulesProvider)},
                  {CrossSectionAnalysisType.SigmaCheck, (analysis) => null},
               };
            }
            else // _disableRelativeDisplacements
            {
               // With relative displacements disabled, CSR_H fatigue always maps to null, and
               // SigmaCheck is added after this initializer at the end of the branch.
               _csrhAnalysisPropertiesViewModelMap = new Dictionary<CrossSectionAnalysisType, Func
                  <CrossSectionAnalysis, IDataGridCategory>>()
               {
                  { CrossSectionAnalysisType.Prescriptive, (analysis) => new CSRHPrescriptiveAnalysisPropertiesViewModel(analysis) },
                  { CrossSectionAnalysisType.CrossSectionStrength, (analysis) => null },
                  { CrossSectionAnalysisType.Fatigue, (analysis) => null },
               };

               _obbebexAnalysisPropertiesViewModelMap = new Dictionary<CrossSectionAnalysisType, Func
                  <CrossSectionAnalysis, IDataGridCategory>>();

               if (_applicableRulesProvider.ApplicableRules.RuleVersion >= 201907)
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Prescriptive,
                     (analysis) => new OBBEBEXPrescriptiveAnalysisPropertiesViewModel(analysis));
               }
               else
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Prescriptive,
                     (analysis) => new OBBEBEXPrescriptiveAnalysisBefore201907PropertiesViewModel(analysis));
               }
               
               if (IsWideContainerCarrier)
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.UltimateStrength,
                     (analysis) => new OBBEBEXUltimateStrengthAnalysisWideContainerPropertiesViewModel(analysis));
               }
               else
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.UltimateStrength,
                     (analysis) => new OBBEBEXUltimateStrengthAnalysisPropertiesViewModel(analysis));
               }

               // Here the fatigue view models take only the analysis, whatever the global-model
               // state, and are chosen in the same order as above.
               if (IsContainerOrMPV)
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                     (analysis) => new OBBEBEXFatigueAnalysisPropertiesViewModelWithFreeEdge_RelDispRemoved(analysis));
               }
               else if (_applicableRulesProvider.ApplicableRules.IsObbeBexOffshore)
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                     (analysis) => new OBBEBEXFatigueAnalysisWithOffshorePlateFatiguePropertiesViewModel_RelDipsRemoved(analysis));
               }
               else
               {
                  _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.Fatigue,
                     (analysis) => new OBBEBEXFatigueAnalysisPropertiesViewModel_RelDipsRemoved(analysis));
               }

               _obbebexAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.SigmaCheck, (analysis) => null);
               _csrhAnalysisPropertiesViewModelMap.Add(CrossSectionAnalysisType.SigmaCheck, (analysis) => null);
            }
         }
      }
   }
}
