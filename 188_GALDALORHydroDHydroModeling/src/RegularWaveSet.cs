/*
 * Holds a set of regular wave components under an environment Location, either entered by the user
 * in a table or read from a wave components file. InputType chooses the source and Type chooses
 * the table form, frequency/period or wave length. The Is… flags combine the two to decide which
 * table or file field is shown and validated. Both tables are relational lists set up on first
 * access; each requests an update when it changes, and both are always reported as dependencies.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System;
using System.Collections.Generic;
using Envir = GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(Envir.Location))]

    public class RegularWaveSet : Concept
    {
        #region fields

        /// <summary>
        /// User-defined items
        /// </summary>
        private RelationalList<RegularWaveFrequencyPeriodItem> itemsFrequencyPeriod;
        private RelationalList<RegularWaveLengthItem> itemsWaveLength;

        /// <summary>
        /// File-defined items
        /// </summary>
        private string waveComponentsFileName;

        // holder field for Type property
        private RegularWaveSetType type;
        /// <summary>
        /// The named-parent constructor sets this to UserDefined; the parameterless constructor and
        /// Type keep the enum default.
        /// </summary>
        private RegularWaveSetInputType inputType;

        #endregion

        #region constructor

        public RegularWaveSet()
        { }

        public RegularWaveSet(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // defaults
            this.inputType = RegularWaveSetInputType.UserDefined;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Shown only for the frequency/period type with user-defined input, and validated under
        /// the same condition.
        /// </summary>
        [Scriptable]
        [VisibleBy(nameof(IsFrequencyTableVisible), true)]
        [ValidationMethod(nameof(ValidateFrequencyPeriodItems))]
        public RelationalList<RegularWaveFrequencyPeriodItem> ItemsFrequencyPeriod
        {
            get
            {
                // lazy instantiation of relational list+
                RelationalListHelper.InitializeRelationalList(ref this.itemsFrequencyPeriod, this, nameof(this.ItemsFrequencyPeriod), (_, _) => this.RequestUpdate());
                return this.itemsFrequencyPeriod;
            }
        }

        [Scriptable]
        [VisibleBy(nameof(IsWaveLengthTableVisible))]
        [ValidationMethod(nameof(ValidateWaveLengthItems))]
        public RelationalList<RegularWaveLengthItem> ItemsWaveLength
        {
            get
            {
                // lazy instantiation of relational list+
                RelationalListHelper.InitializeRelationalList(ref this.itemsWaveLength, this, nameof(this.ItemsWaveLength), (_, _) => this.RequestUpdate());
                return this.itemsWaveLength;
            }
        }

        private ValidationResult ValidateFrequencyPeriodItems(string propertyName, object value)
        {
            // The enabled flag requires both the matching table type and user-defined input,
            // mirroring the visibility rule.
            return ValidateWaveSetItems<RegularWaveFrequencyPeriodItem>(value, IsFrequencyTableVisible && IsUserDefinedInputType, LocalizationKeys.InvalidFrequencyPeriodItem);
        }

        private ValidationResult ValidateWaveLengthItems(string propertyName, object value)
        {
            return ValidateWaveSetItems<RegularWaveLengthItem>(value, IsWaveLengthTableVisible && IsUserDefinedInputType, LocalizationKeys.InvalidWaveLengthItem);
        }
        
        /// <summary>
        /// Returns Success when disabled, so a hidden table never blocks validation. When enabled,
        /// a null or empty list gives the Empty message, and the first item that reports errors
        /// gives the supplied key. Items after that one are not checked.
        /// </summary>
        private ValidationResult ValidateWaveSetItems<T>(object value, bool isEnabled, LocalizationKeys localizationKey) where T : IRelationalObject
        {
            if (isEnabled)
            {
                // value is the property's own list, so the cast must name the same element type as
                // that property.
                var list = (RelationalList<T>)value;
                if (list.IsNullOrEmpty())
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.Empty);
                }

                foreach (var wave in list)
                {
                    // Items that are not ValidatableObject instances are skipped rather than
                    // counted as errors.
                    if (wave is ValidatableObject o && o.HasErrors())
                    {
                        return this.CreateLocalizedValidationResult(localizationKey);
                    }
                }

                return ValidationResult.Success;
            }
            return ValidationResult.Success;
        }

        public bool IsUserDefinedInputType => this.InputType == RegularWaveSetInputType.UserDefined;

        public bool IsFromFileInputType => this.InputType == RegularWaveSetInputType.FromFile;

        /// <summary>
        /// When input comes from a file, both tables are hidden whatever Type is.
        /// </summary>
        public bool IsFrequencyTableVisible => IsFrequencyPeriodType && this.IsUserDefinedInputType;

        public bool IsWaveLengthTableVisible => IsWaveLengthType && this.IsUserDefinedInputType;

        public string FileNameFilter => this.GetLocalizedString(LocalizationKeys.FileNameFilter);

        public bool IsFrequencyPeriodType => Type == RegularWaveSetType.FrequencyPeriod;

        public bool IsWaveLengthType => Type == RegularWaveSetType.WaveLength;

        /// <summary>
        /// Counts only the table that matches Type, so rows left in the other table are ignored.
        /// Returns 0 if Type is neither value. InputType is not checked, so table rows are still
        /// counted when input comes from a file.
        /// </summary>
        public int NumberOfComponents
        {
            get
            {
                var nwaves = 0;
                if (this.IsWaveLengthType)
                {
                    nwaves = this.ItemsWaveLength.Count;
                }
                else if (this.IsFrequencyPeriodType)
                {
                    nwaves = this.ItemsFrequencyPeriod.Count;
                }
                return nwaves;
            }
        }

        /// <summary>
        /// Required and shown only when input is not user defined.
        /// </summary>
        [FilterProperty(nameof(FileNameFilter))]
        [InputFilePath]
        [RequiredIf(nameof(IsUserDefinedInputType), false)]
        [Scriptable]
        [VisibleBy(nameof(IsUserDefinedInputType), false)]
        [DataMember]
        public string WaveComponentsFileName
        {
            get
            {
                return this.waveComponentsFileName;
            }
            set
            {
                // Stored relative to the workspace's physical path; when there is no workspace,
                // null is passed as the base path.
                var newValue = this.GetRelativePath(value, this.GetWorkspace()?.GetPhysicalPath());
                this.SetValue(ref this.waveComponentsFileName, newValue);
            }
        }

        /// <summary>
        /// Both lists are always yielded, whichever Type or InputType is active.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            foreach (var item in ItemsFrequencyPeriod)
            {
                yield return item;
            }

            foreach (var item in ItemsWaveLength)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Wave set framework type
        /// </summary>
        [Scriptable]
        [DataMember]
        [VisibleBy(nameof(IsUserDefinedInputType))]
        public RegularWaveSetType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                // Visibility of both tables depends on Type, so the flags and both lists are
                // raised again.
                if (this.SetValue(ref this.type, value))
                {
                    this.RaisePropertyChanged(nameof(this.IsWaveLengthTableVisible));
                    this.RaisePropertyChanged(nameof(this.IsFrequencyTableVisible));
                    this.RaisePropertyChanged(nameof(this.ItemsFrequencyPeriod));
                    this.RaisePropertyChanged(nameof(this.ItemsWaveLength));
                }
            }
        }

        [Scriptable]
        [DataMember]
        public RegularWaveSetInputType InputType
        {
            get
            {
                return this.inputType;
            }
            set
            {
                // Raises the flags derived from InputType, including the table visibility that
                // combines it with Type.
                if (this.SetValue(ref this.inputType, value))
                {
                    this.RaisePropertyChanged(nameof(this.IsUserDefinedInputType));
                    this.RaisePropertyChanged(nameof(this.IsFromFileInputType));
                    this.RaisePropertyChanged(nameof(this.IsWaveLengthTableVisible));
                    this.RaisePropertyChanged(nameof(this.IsFrequencyTableVisible));
                    this.RaisePropertyChanged(nameof(this.IsUserDefinedInputType));
                }
            }
        }
        #endregion public properties

        /// <summary>
        /// Keys for the localized validation messages and the file name filter.
        /// </summary>
        private enum LocalizationKeys
        {
            Empty,
            InvalidFrequencyPeriodItem,
            InvalidWaveLengthItem,
            FileNameFilter
        }
    }
}
