/*
 * Presents a Section to the UI, keeping its coating factor as a percent here and as a fraction in
 * the model, and deriving coating, current, ICCP anode and insulator flags from the assigned
 * material. Changing the material publishes message-bus notices when the section enters or leaves
 * ICCP anode status, plus a general material-changed notice, and traces the change. Validity needs
 * a material, agreement between the cached percent and the model fraction, and the model's own
 * validity check.
 */
using System;
using SyteLio.GUI.Logging;
using SyteLio.Interfaces;
using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Model.Sections;
using SyteLio.GUI.Utilities.Messaging;
using FrazerNash.Utilities.Wpf.MvvM;

namespace SyteLio.GUI.ViewModels
{
    public class SectionVM : ObservableObject, ISelectable, IValidity
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(SectionVM));

        public Section ModelSection { get; set; }

        private bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged(() => Selected);
            }
        }

        public bool IsValid
        {
            get { return CheckIfValid(); }
        }

        public Material Material
        {
            get { return ModelSection.Material; }
            set
            {
                // Reassigning the same material (or null over null) returns here, so no messages
                // are published and nothing is logged.
                if (object.Equals(ModelSection.Material, value))
                    return;

                // Captured before the assignment because IsIccpAnode reads the current material;
                // after the assignment it reflects the new one, and comparing the two picks which
                // notices to publish.
                var originalIccpState = IsIccpAnode;
                var originalMaterialName = (string)null;
                if (ModelSection.Material != null)
                    originalMaterialName = ModelSection.Material.Name;

                ModelSection.Material = value;

                // Entering ICCP anode status publishes only UnassignedAnodesChanged; leaving it
                // publishes that and IccpAnodesChanged.
                if (IsIccpAnode && !originalIccpState)
                {
                    MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "UnassignedAnodesChanged"));
                }
                else if (originalIccpState && !IsIccpAnode)
                {
                    MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "UnassignedAnodesChanged"));
                    MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "IccpAnodesChanged"));
                }

                OnPropertyChanged(() => IsCoating);
                OnPropertyChanged(() => IsCurrent);
                OnPropertyChanged(() => Material);

                MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "SectionMaterialChanged"));

                // The two materials differ by this point, so a null original name means the
                // section had no material and the new one is not null; a null new material means
                // one was removed.
                if (originalMaterialName is null)
                    logger.Trace("Section \"{0}\" material set to \"{1}\".", ModelSection.Name, ModelSection.Material.Name);
                else if (ModelSection.Material is null)
                    logger.Trace("Section \"{0}\" material deleted.  Material was \"{1}\".", ModelSection.Name, originalMaterialName);
                else
                    logger.Trace("Section \"{0}\" material changed from \"{1}\", to \"{2}\".", ModelSection.Name, originalMaterialName, ModelSection.Material.Name);
            }
        }

        public string SectionName
        {
            get { return ModelSection.Name; }
            set
            {
                ModelSection.Name = value;
                OnPropertyChanged(() => SectionName);
            }
        }

        /// <summary>
        /// Percent as shown in the UI; the model holds the fraction, so 25 here is stored as 0.25.
        /// </summary>
        private double coatingFactor;
        public double CoatingFactor
        {
            get { return coatingFactor; }
            set
            {
                // A rejected value leaves both the field and the model unchanged, but the
                // notification still fires so a binding re-reads and shows the kept value.
                if (Section.ValidCoatingFactor(value / 100))
                {
                    coatingFactor = value;
                    ModelSection.CoatingFactor = value / 100;
                }
                OnPropertyChanged(() => CoatingFactor);
            }
        }

        public double Current
        {
            get { return ModelSection.Current; }
            set
            {
                ModelSection.Current = value;
                OnPropertyChanged(() => Current);
            }
        }

        public bool IsCoating
        {
            get
            {
                // With no material every derived flag below is false.
                if (Material == null)
                    return false;

                return !Material.IsAnode() && !Material.IsInsulator();
            }
        }

        public bool IsCurrent
        {
            get
            {
                if (Material == null)
                    return false;

                // Anodes count as current sections only when they are not ICCP anodes.
                return ModelSection.Material.IsAnode() && !ModelSection.Material.IsIccpAnode();
            }
        }

        public bool IsIccpAnode
        {
            get
            {
                if (Material == null)
                    return false;

                return ModelSection.Material.IsIccpAnode();
            }
        }

        public bool IsInsulator
        {
            get
            {
                if (Material == null)
                    return false;

                return ModelSection.Material.IsInsulator();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="section"><see cref="Section"/> to use as a model object.</param>
        public SectionVM(Section section)
        {
            ModelSection = section;
            // Routed through the setter so the model value is checked; if it fails, the field
            // stays at 0 and CheckIfValid reports invalid unless the model value is within
            // 0.000001 of 0.
            CoatingFactor = ModelSection.CoatingFactor * 100;

            OnPropertyChanged(() => Selected);
            OnPropertyChanged(() => ModelSection);
            OnPropertyChanged(() => CoatingFactor);
            OnPropertyChanged(() => Current);
            OnPropertyChanged(() => IsCoating);
            OnPropertyChanged(() => IsCurrent);
        }

        /// <summary>
        /// Checks the section for validity.
        /// </summary>
        private bool CheckIfValid()
        {
            if (Material is null)
                return false;

            // Catches the percent and the model fraction drifting apart, e.g. 25 here against 0.25
            // in the model passes, while 25 against 0.3 fails.
            if (Math.Abs(CoatingFactor / 100 - ModelSection.CoatingFactor) > 0.000001)
                return false;

            return ModelSection.IsValid;
        }
    }
}
