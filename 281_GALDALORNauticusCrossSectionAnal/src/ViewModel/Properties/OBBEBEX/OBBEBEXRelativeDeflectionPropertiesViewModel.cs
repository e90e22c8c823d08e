/*
 * Edits the relative deflection inputs of an OBBEBEX fatigue analysis in the property grid. The
 * constructor validates its inputs, adds any missing default to the analysis' property dictionary,
 * keeps that dictionary as the backing store for every typed property, and builds a
 * RelativeDisplacementsViewModel from the provider's entries. Selecting the prescriptive estimate
 * entry makes the estimate inputs visible through IsVisibile, and the SelectedDisplacementChanged
 * subscription re-announces every property so the grid re-reads values and visibility. The two
 * override flags hold no value of their own; each is the sign of the stored zb1 or zb2 distance.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using GALDALOR.Commons.StructuralModel.Analyses;
    using GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
    using GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
    using GALDALOR.Sesam.Commons.ApplicationCore;


    public class OBBEBEXRelativeDeflectionPropertiesViewModel : AnalysisPropertiesViewModelBase
    {
        /// <summary>
        /// Holds the dictionary object passed in. Every getter and setter below reads or writes it
        /// by string key, so changes land in the analysis' own properties.
        /// </summary>
        private readonly IAnalysisProperties _properties;
        private readonly RelativeDisplacementsViewModel _relativeDisplacements;

        public OBBEBEXRelativeDeflectionPropertiesViewModel(IEventAggregator eventAggregator, CrossSectionPart crossSectionPart, IAnalysisProperties analysisProperties, IRelativeDisplacementsProvider relativeDeflectionsProvider)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }

            // The fatigue check comes before any write, so a non-fatigue analysis is rejected
            // without receiving defaults.
            if (analysisProperties.AnalysisType != CrossSectionAnalysisType.Fatigue)
            {
                throw new InvalidOperationException();
            }

            if (relativeDeflectionsProvider == null)
            {
                throw new ArgumentNullException(nameof(relativeDeflectionsProvider));
            }

            var newRelativeDeflectionProperties = new GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties.RelativeDeflectionProperties();
;
            // Only keys the analysis lacks get a default, so saved values survive. For example, an
            // analysis that already holds NumberOfCrossTies keeps its number, while a missing key
            // receives the default.
            foreach (var calculationProperty in newRelativeDeflectionProperties)
            {
                if (!analysisProperties.ContainsKey(calculationProperty.Key))
                {
                    analysisProperties[calculationProperty.Key] = calculationProperty.Value;
                }
            }

            _properties = analysisProperties;

            // This is built after the defaults are merged, so the view model receives the
            // completed dictionary. The provider's entries are listed only once, here.
            _relativeDisplacements = new RelativeDisplacementsViewModel(
                eventAggregator,
                crossSectionPart, 
                _properties,
                relativeDeflectionsProvider.GetAvailableRelativeDisplacements().ToList());
            // Changing the selected entry can flip IsRelativeDeflectionEstimated, which governs
            // the visibility of every estimate input, so every dependent property is re-announced.
            _relativeDisplacements.SelectedDisplacementChanged += RaisePropertyChangedForAll;
        }

        /// <summary>
        /// RelativeDisplacements is shown in every case, and every other name is shown only while
        /// the prescriptive estimate is selected, some needing a second flag. Example: with the
        /// estimate selected and Distance_z_b1 stored as -1.0, DistanceZb1 is hidden. After
        /// OverrideHeightOfHopperTankTop is set, the key holds 0.0 and the row is shown. Without
        /// the estimate, the stringer and distance cases break out and return false.
        /// </summary>
        public override bool IsVisibile(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(RelativeDisplacements):
                    return true;

                case nameof(PlateFlangeWidthOfHorizontalStringer):
                case nameof(MomentOfInertiaOfLongitudinalStringer):
                    if (IsRelativeDeflectionEstimated)
                    {
                        return IsDesignWithStringers;
                    }
                    break;

                case nameof(DistanceZb1):
                    if (IsRelativeDeflectionEstimated)
                    {
                        return OverrideHeightOfHopperTankTop;
                    }
                    break;

                case nameof(DistanceZb2):
                    if (IsRelativeDeflectionEstimated)
                    {
                        return OverrideHeightOfTopWindTankBottom;
                    }
                    break;

                // Any name not listed, such as NumberOfCrossTies,
                // MomentOfInertiaOfTransverseFrame, IsDesignWithStringers or the two override
                // flags, follows the estimate selection alone.
                default:
                    return IsRelativeDeflectionEstimated;
            }

            return false;
        }

        public override bool IsReadOnly(string propertyName)
        {
            return base.IsReadOnly(propertyName);
        }

        [Browsable(true)]
        [DisplayName("Relative displacements")]
        [ReadOnly(true)]
        public RelativeDisplacementsViewModel RelativeDisplacements => _relativeDisplacements;

        /// <summary>
        /// Not browsable: it steers visibility but has no row of its own.
        /// </summary>
        [Browsable(false)]
        public bool IsRelativeDeflectionEstimated
        {
            get
            {
                // The id must match the entry the OBBEBEX provider yields; renaming either side
                // hides all estimate inputs.
                return RelativeDisplacements.SelectedDisplacementId == "PrescriptiveEstimate";
            }
        }

        [Browsable(true)]
        [DisplayName("Is design with stringers")]
        [ReadOnly(false)]
        public bool IsDesignWithStringers
        {
            get
            {
                // The unboxing cast needs a bool stored under this key; a value of any other type
                // throws InvalidCastException.
                return (bool) _properties["IsDesignWithStringers"];
            }
            set
            {
                _properties["IsDesignWithStringers"] = value;
                RaisePropertyChanged(nameof(IsDesignWithStringers));
                // In IsVisibile the stringer width and inertia rows depend on this flag, so they
                // are re-announced with it.
                RaisePropertyChanged(nameof(PlateFlangeWidthOfHorizontalStringer));
                RaisePropertyChanged(nameof(MomentOfInertiaOfLongitudinalStringer));
            }
        }

        /// <summary>
        /// Not browsable, so the grid shows no row for it, but its value is still read and written
        /// through its dictionary key.
        /// </summary>
        [Browsable(false)]
        public bool IsDoubleHullStressToBeIncluded
        {
            get
            {
                return (bool)_properties["IsDoubleHullStressToBeIncluded"];
            }
            set
            {
                _properties["IsDoubleHullStressToBeIncluded"] = value;
                RaisePropertyChanged(nameof(IsDoubleHullStressToBeIncluded));
            }
        }

        [Browsable(true)]
        [DisplayName("S [m]")]
        [ReadOnly(false)]
        public double PlateFlangeWidthOfHorizontalStringer
        {
            get
            {
                // The setters below store double values. Unboxing would throw InvalidCastException
                // if another numeric type, such as an int, were stored under the key.
                return (double)_properties["PlateFlangeWidthOfHorizontalStringer"];
            }
            set
            {
                // Zero is accepted. A negative value throws ValidationException before anything is
                // stored, so the dictionary keeps its previous value.
                if (value < 0)
                {
                    throw new ValidationException();
                }
                _properties["PlateFlangeWidthOfHorizontalStringer"] = value;
                RaisePropertyChanged(nameof(PlateFlangeWidthOfHorizontalStringer));
            }
        }

        [Browsable(true)]
        [DisplayName("Ia [m4]")]
        [ReadOnly(false)]
        public double MomentOfInertiaOfLongitudinalStringer
        {
            get
            {
                return (double)_properties["MomentOfInertiaOfLongitudinalStringer"];
            }
            set
            {
                if (value < 0)
                {
                    throw new ValidationException();
                }
                _properties["MomentOfInertiaOfLongitudinalStringer"] = value;
                RaisePropertyChanged(nameof(MomentOfInertiaOfLongitudinalStringer));
            }
        }

        [Browsable(true)]
        [DisplayName("Ib [m4]")]
        [ReadOnly(false)]
        public double MomentOfInertiaOfTransverseFrame
        {
            get
            {
                return (double)_properties["MomentOfInertiaOfTransverseFrame"];
            }
            set
            {
                if (value < 0)
                {
                    throw new ValidationException();
                }
                _properties["MomentOfInertiaOfTransverseFrame"] = value;
                RaisePropertyChanged(nameof(MomentOfInertiaOfTransverseFrame));
            }
        }

        [Browsable(true)]
        [DisplayName("Number of cross ties")]
        [ReadOnly(false)]
        public int NumberOfCrossTies
        {
            // Stored as an int, unlike the double inputs, so the unboxing cast needs an int under
            // this key.
            get { return (int)_properties["NumberOfCrossTies"]; }
            set
            {
                if (value < 0)
                {
                    throw new ValidationException();
                }

                _properties["NumberOfCrossTies"] = value;
                RaisePropertyChanged(nameof(NumberOfCrossTies));
            }
        }

        [Browsable(true)]
        [DisplayName("Override height of hopper tank top")]
        [ReadOnly(false)]
        public bool OverrideHeightOfHopperTankTop
        {
            // The flag has no field of its own: it is true whenever the stored zb1 distance is
            // zero or more. Example: Distance_z_b1 = 2.5 reads as true, while -1.0 reads as false.
            get
            {
                return DistanceZb1 >= 0;
            }
            set
            {
                // Turning the override on resets the distance to 0.0, even if a positive value was
                // stored. Turning it off stores -1.0, a negative value that DistanceZb1's own
                // setter refuses, so this setter is how the override is cleared.
                _properties["Distance_z_b1"] = value ? 0.0 : -1.0;
                RaisePropertyChanged(nameof(OverrideHeightOfHopperTankTop));
                // DistanceZb1 is re-announced because both its value and its visibility in
                // IsVisibile change.
                RaisePropertyChanged(nameof(DistanceZb1));
            }
        }

        [Browsable(true)]
        [DisplayName("zb1 [m]")]
        [ReadOnly(false)]
        public double DistanceZb1
        {
            get { return (double) _properties["Distance_z_b1"]; }
            set
            {
                // Refusing negatives means an entered distance leaves
                // OverrideHeightOfHopperTankTop true; within this class only the flag's setter
                // stores -1.0.
                if (value < 0)
                {
                    throw new ValidationException();
                }

                _properties["Distance_z_b1"] = value;
                RaisePropertyChanged(nameof(DistanceZb1));
            }
        }
 
        [Browsable(true)]
        [DisplayName("Override height of top wing tank bottom")]
        [ReadOnly(false)]
        public bool OverrideHeightOfTopWindTankBottom
        {
            get
            {
                // This uses the same sign rule as the hopper flag, applied to Distance_z_b2: a
                // value of zero or more means overridden.
                return DistanceZb2 >= 0;
            }
            set
            {
                // As with zb1, enabling resets the distance to 0.0 and disabling stores -1.0.
                _properties["Distance_z_b2"] = value ? 0.0 : -1.0;
                RaisePropertyChanged(nameof(OverrideHeightOfTopWindTankBottom));
                RaisePropertyChanged(nameof(DistanceZb2));
            }
        }

        [Browsable(true)]
        [DisplayName("zb2 [m]")]
        [ReadOnly(false)]
        public double DistanceZb2
        {
            get { return (double)_properties["Distance_z_b2"]; }
            set
            {
                if (value < 0)
                {
                    throw new ValidationException();
                }

                _properties["Distance_z_b2"] = value;
                RaisePropertyChanged(nameof(DistanceZb2));
            }
        }


        /// <summary>
        /// Raises a change for each of the eleven properties the selection can affect, including
        /// the non-browsable IsRelativeDeflectionEstimated and IsDoubleHullStressToBeIncluded.
        /// RelativeDisplacements itself is not raised.
        /// </summary>
        private void RaisePropertyChangedForAll()
        {
            RaisePropertyChanged(nameof(IsRelativeDeflectionEstimated));
            RaisePropertyChanged(nameof(IsDesignWithStringers));
            RaisePropertyChanged(nameof(IsDoubleHullStressToBeIncluded));
            RaisePropertyChanged(nameof(PlateFlangeWidthOfHorizontalStringer));
            RaisePropertyChanged(nameof(MomentOfInertiaOfLongitudinalStringer));
            RaisePropertyChanged(nameof(MomentOfInertiaOfTransverseFrame));
            RaisePropertyChanged(nameof(NumberOfCrossTies));
            RaisePropertyChanged(nameof(OverrideHeightOfHopperTankTop));
            RaisePropertyChanged(nameof(DistanceZb1));
            RaisePropertyChanged(nameof(OverrideHeightOfTopWindTankBottom));
            RaisePropertyChanged(nameof(DistanceZb2));
        }
    }
}
