using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a wizard made up of wizard steps.
    /// </summary>
    public class WizardModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardModel" /> class.
        /// </summary>
        public WizardModel()
        {
            // Created here so steps can be added straight away and an XML deserializer can fill
            // the list without a null check.
            WizardSteps = new List<WizardStep>();
        }

        /// <summary>
        /// Gets a list of wizard steps.
        /// </summary>
        public List<WizardStep> WizardSteps { get; set; }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        [XmlIgnore]
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets or sets the move backward tool tip.
        /// </summary>
        [XmlIgnore]
        public string MoveBackwardToolTip { get; set; }

        /// <summary>
        /// Gets or sets move forward tool tip.
        /// </summary>
        [XmlIgnore]
        public string MoveForwardToolTip { get; set; }

        /// <summary>
        /// Gets or sets wizard concept's tool tip.
        /// </summary>
        [XmlIgnore]
        public string ConceptActionToolTip { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the index of the current wizard step.
        /// </summary>
        public int CurrentWizardStepIndex { get; set; }
    }
}
