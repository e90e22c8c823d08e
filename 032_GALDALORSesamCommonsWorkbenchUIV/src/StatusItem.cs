/*
 * Wraps one validation result for a status list, together with the object that produced it, the
 * property name and the concept that owns the object. The concept is the source itself when it is
 * an IConcept, otherwise its IConcept ancestor, and SourceName shows that concept's name or null.
 * IsWarning is derived from the severity when the result is a ValidationResultEx.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using System;
    using System.ComponentModel.DataAnnotations;

    using OBBEBEX.Sigma.ModelCore;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;

    public class StatusItem : ObservableObject
    {
        public StatusItem(ValidationResult result, IRelationalObject source, string propertyName)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source", "The source should be specified, and must be an IRelationalObject.");
            }

            this.ValidationResult = result;
            this.Source = source;
            this.Concept = source as IConcept ?? source.GetAncestor<IConcept>(false);
            this.PropertyName = propertyName;

            var validationResult = result as ValidationResultEx;
            if (validationResult != null)
            {
                // Results of any other ValidationResult type leave IsWarning false, though its
                // setter is public.
                this.IsWarning = validationResult.Severity == Severity.Warning;
            }
        }

        public ValidationResult ValidationResult
        {
            get; 
            private set;
        }

        public bool IsWarning { get; set; }

        public string Message
        {
            get { return this.ValidationResult.ErrorMessage; }
        }

        public string PropertyName { get; private set; }

        public IRelationalObject Source { get; private set; }

        public IConcept Concept { get; private set; }

        public string SourceName
        {
            get { return this.Concept == null ? null : this.Concept.Name; }
        }
    }
}
