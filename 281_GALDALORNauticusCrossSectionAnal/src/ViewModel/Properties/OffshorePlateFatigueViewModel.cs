/*
 * Property-grid view models for fatigue analysis settings, each wrapping an analysis-properties
 * dictionary. Each constructor rejects null and any analysis type other than Fatigue. It then
 * writes every FatigueProperties default whose key is missing into the passed dictionary, so the
 * caller's object itself is changed. Properties read and write dictionary entries by string key
 * and cast on read, which relies on a value of the matching type being stored under each key. What
 * the grid shows and what it lets the user edit follow from the attributes and the IsReadOnly
 * overrides.
 */
using System;
using System.ComponentModel;

using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties;
using GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    public class OffshorePlateFatigueViewModel : AnalysisPropertiesViewModelBase
    {

        public OffshorePlateFatigueViewModel(IAnalysisProperties analysisProperties)
        {
            if(analysisProperties == null)
                throw new ArgumentNullException(nameof(analysisProperties));

            if (analysisProperties.AnalysisType != GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalysisType.Fatigue)
                throw new InvalidOperationException();

            //Make sure all default values exist.
            var fatigueProperties = new FatigueProperties();
            // Existing keys keep their values and only absent keys are added, so settings already
            // present are not overwritten.
            foreach (var defaultProperty in fatigueProperties)
            {
                if (!analysisProperties.ContainsKey(defaultProperty.Key))
                {
                    analysisProperties[defaultProperty.Key] = defaultProperty.Value;
                }
            }

            // Stored only after the defaults are filled in, so the getters see them.
            _properties = analysisProperties;
        }

        public override bool IsReadOnly(string propertyName)
        {
            // Internal structure can only be edited while offshore plate fatigue is switched on;
            // every other property falls back to the base rule.
            if(propertyName == nameof(IncludeInternalStructureInPlateFatigue))
            {
                return !IncludeOffshorePlateFatigue;
            }
            return base.IsReadOnly(propertyName);
        }

        [DisplayName("Calculate (conversion disregarded)")]
        [ReadOnly(false)]
        [Browsable(true)]
        public bool IncludeOffshorePlateFatigue
        {
            get => (bool)_properties["Include_Offshore_Plate_Fatigue"];
            set
            {
                _properties["Include_Offshore_Plate_Fatigue"] = value;
                RaisePropertyChanged("IncludeOffshorePlateFatigue");
                // Also notifies the dependent property, so bindings on it re-evaluate when its
                // editability changes.
                RaisePropertyChanged("IncludeInternalStructureInPlateFatigue");
            }
        }

        [DisplayName("Stress concentration factor, K")]
        [ReadOnly(false)]
        [Browsable(true)]
        public double PlateFatigueSCF_K
        {
            // Unboxes as double, so the stored value must be a boxed double; for example, a boxed
            // int here throws InvalidCastException.
            get => (double)_properties["PlateFatigue_SCF_K"];
            set
            {
                _properties["PlateFatigue_SCF_K"] = value;
            }
        }

        [DisplayName("Include internal structure")]
        [ReadOnly(false)]
        [Browsable(true)]
        public bool IncludeInternalStructureInPlateFatigue
        {
            get => (bool)_properties["Include_Internal_Structure_In_Plate_Fatigue"];
            set
            {
                _properties["Include_Internal_Structure_In_Plate_Fatigue"] = value;
                RaisePropertyChanged("IncludeInternalStructureInPlateFatigue");
            }
        }

        /// <summary>
        /// The same dictionary object passed to the constructor, so every setter writes straight
        /// into the caller's analysis settings.
        /// </summary>
        private readonly IAnalysisProperties _properties;
    }

    public class PermissibleKFactorsViewModel : AnalysisPropertiesViewModelBase
    {

        public PermissibleKFactorsViewModel(IAnalysisProperties analysisProperties)
        {
            if (analysisProperties == null) 
                throw new ArgumentNullException(nameof(analysisProperties));

            // Same validation and default filling as the offshore plate fatigue view model: null
            // throws, and a non-Fatigue type throws.
            if (analysisProperties.AnalysisType != GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalysisType.Fatigue)
                throw new InvalidOperationException();

            //Make sure all default values exist.
            var fatigueProperties = new FatigueProperties();
            foreach (var defaultProperty in fatigueProperties)
            {
                if (!analysisProperties.ContainsKey(defaultProperty.Key))
                {
                    analysisProperties[defaultProperty.Key] = defaultProperty.Value;
                }
            }

            _properties = analysisProperties;
        }

        public override bool IsReadOnly(string propertyName)
        {
            // Adds nothing to the base rule.
            return base.IsReadOnly(propertyName);
        }

        [DisplayName("Calculate Ka- and Kb-factors")]
        [ReadOnly(false)]
        [Browsable(true)]
        public bool CalculateKaKbFactors
        {
            // A stored null or non-bool value makes this cast throw.
            get => (bool)_properties["Calculate_Ka_Kb_Factors"];
            set
            {
                _properties["Calculate_Ka_Kb_Factors"] = value;
                RaisePropertyChanged("CalculateKaKbFactors");
            }
        }

        private readonly IAnalysisProperties _properties;
    }

    public class PlateFatigueFreeEdgeViewModel : AnalysisPropertiesViewModelBase
    {

        public PlateFatigueFreeEdgeViewModel(IAnalysisProperties analysisProperties)
        {
            if (analysisProperties == null) 
                throw new ArgumentNullException(nameof(analysisProperties));

            // Only Fatigue analysis properties are accepted, as in the other two view models.
            if (analysisProperties.AnalysisType != GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalysisType.Fatigue)
                throw new InvalidOperationException();

            //Make sure all default values exist.
            var fatigueProperties = new FatigueProperties();
            // Missing defaults are written into the caller's dictionary before any getter can run.
            foreach (var defaultProperty in fatigueProperties)
            {
                if (!analysisProperties.ContainsKey(defaultProperty.Key))
                {
                    analysisProperties[defaultProperty.Key] = defaultProperty.Value;
                }
            }

            _properties = analysisProperties;
        }

        public override bool IsReadOnly(string propertyName)
        {
            return base.IsReadOnly(propertyName);
        }

        [DisplayName("Include free edge")]
        [ReadOnly(false)]
        [Browsable(true)]
        public bool IncludeFreeEdgeInPlateFatigue
        {
            get => (bool)_properties["includeFreeEdgeInPlateFatigue"];
            set
            {
                _properties["includeFreeEdgeInPlateFatigue"] = value;
                RaisePropertyChanged("IncludeFreeEdgeInPlateFatigue");
            }
        }

        private readonly IAnalysisProperties _properties;
    }
}
