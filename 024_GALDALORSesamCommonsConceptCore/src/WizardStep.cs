using System;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a single step in a wizard.
    /// </summary>
    public class WizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardStep" /> class.
        /// </summary>
        public WizardStep()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardStep"/> class.
        /// </summary>
        /// <param name="conceptType">Type of the concept.</param>
        /// <param name="parentType">Type of the parent.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="description">The description.</param>
        /// <param name="isCreateConcept">if set to <c>true</c> [is create concept].</param>
        /// <param name="execute"><see cref="Action" /> to execute.</param>
        public WizardStep(Type conceptType, Type parentType, string actionName, string description, bool isCreateConcept, Action<WizardModel, WizardStep, Concept> execute)
            : this(conceptType, parentType, actionName, description, isCreateConcept)
            {
            // This overload keeps the delegate as given, so the concept argument reaches the
            // caller unchanged.
            Execute = execute;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="WizardStep" /> class.
            /// </summary>
            public WizardStep(Type conceptType, Type parentType, string actionName, string description, bool isCreateConcept, Action<WizardModel, WizardStep> execute) : this(conceptType, parentType, actionName, description, isCreateConcept)
            {
                // Wraps the two-argument action so every step exposes the same three-argument
                // Execute; the concept passed in is dropped.
                Execute = (x, y, z) =>
                {
                    execute(x, y);
                };
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="WizardStep" /> class.
            /// </summary>
            public WizardStep(Type conceptType, Type parentType, string actionName, string description, bool isCreateConcept, Action<WizardModel, WizardStep, Concept> execute, string tabId)
            : this(conceptType, parentType, actionName, description, isCreateConcept, execute)
        {
            // Runs after the chained constructors, so the tab id is the only field this overload
            // adds on top of the common setup.
            TabId = tabId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardStep" /> class.
        /// </summary>
        private WizardStep(Type conceptType, Type parentType, string actionName, string description, bool isCreateConcept)
        {
            ConceptType = conceptType;
            ParentType = parentType;
            ActionName = actionName;
            Description = description;
            // Reads ConceptType, so a null concept type throws here; the name is kept because
            // ConceptType itself is not serialized to XML.
            ConceptTypeName = ConceptType.Name;
            IsCreateConcept = isCreateConcept;
        }

        /// <summary>
        /// Gets the type of the concept.
        /// </summary>
        [XmlIgnore]
        public Type ConceptType { get; set; }

        /// <summary>
        /// Gets the name of the concept type.
        /// </summary>
        public string ConceptTypeName { get; set; }

        /// <summary>
        /// Gets or sets the concept.
        /// </summary>
        public Reference<Concept> Concept { get; set; }

        /// <summary>
        /// Gets or sets the type of the parent.
        /// </summary>
        [XmlIgnore]
        public Type ParentType { get; set; }

        /// <summary>
        /// Gets the name of the action.
        /// </summary>
        public string ActionName { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        [XmlIgnore]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets execute action.
        /// </summary>
        [XmlIgnore]
        public Action<WizardModel, WizardStep, Concept> Execute { get; set; }

        /// <summary>
        /// Contains the id of the Visualization TabItem to open
        /// </summary>
        [XmlIgnore]
        public string TabId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a create concept. If set to <c>false</c> it is an add concept instead.
        /// </summary>
        [XmlIgnore]
        public bool IsCreateConcept { get; set; }
    }
}
