/*
 * Collects loading-condition input models and turns them into LoadingCondition concepts in one
 * step. The Concepts collection is built lazily with a handler that renames each added model and
 * hands it this object's Locations. CreateConcepts needs WorkspaceService and Parent, then creates
 * one concept per model and copies the fields its loading condition type uses. CanCreateConcepts
 * only reports whether any model exists.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Model for multiple loading conditions intended as input model for command
    /// to generate one or more loading conditions in one step.
    /// </summary>
    public class MultipleLoadingConditionGeneratorModel : MultipleConceptGeneratorModel
    {
        private ObservableCollection<LoadingConditionModel> concepts;

        /// <summary>
        /// Gets or sets the collection of loading conditions.
        /// </summary>
        public ObservableCollection<LoadingConditionModel> Concepts
        {
            get
            {
                if (this.concepts == null)
                {
                    this.concepts = new ObservableCollection<LoadingConditionModel>();
                    // The handler is attached only to a collection created here;
                    // ObservableCollection raises the event after insertion, so the new model is
                    // already in Concepts.
                    this.concepts.CollectionChanged += (sender, args) =>
                    {
                        if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                        {
                            if (args.NewItems[0] is LoadingConditionModel model)
                            {
                                var existingNames = this.Concepts.Select(c => c.Name).ToList();
                                // Any name the model carried is replaced by the result of
                                // AutoName.GetNewName over the existing names, which include the
                                // model's own current name.
                                model.Name = AutoName.GetNewName(existingNames, typeof(LoadingCondition).Name);
                                // The model receives the Locations value current when it is added,
                                // so set Locations before adding models.
                                model.Locations = this.Locations;
                            }
                        }
                    };
                }

                return concepts;
            }

            set
            {
                this.concepts = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of locations.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public System.Collections.Generic.IEnumerable<Reference<Location>> Locations { get; set; }

        /// <inheritdoc />
        public override System.Type GetConceptType()
        {
            return typeof(LoadingCondition);
        }

        /// <inheritdoc />
        public override void CreateConcepts()
        {
            // If either is missing, nothing is created and no error is raised.
            if (WorkspaceService == null || Parent == null)
            {
                return;
            }

            foreach (var model in this.Concepts)
            {
                // The as cast yields null for a result that is not a LoadingCondition, and that
                // model is skipped.
                var loadingCondition = WorkspaceService.CreateConcept(typeof(LoadingCondition), Parent, model.Name, false) as LoadingCondition;

                if (loadingCondition != null)
                {
                    loadingCondition.Location = model.Location;
                    loadingCondition.LoadingConditionType = model.LoadingConditionType;
                    // Only the field pair for the selected type is copied; other types receive
                    // neither waterline and trim nor drafts.
                    if (loadingCondition.LoadingConditionType == LoadingConditionType.WaterlineTrim)
                    {
                        loadingCondition.WaterLineZ = model.WaterLineZ;
                        loadingCondition.TrimAngle = model.TrimAngle;
                    }

                    if (loadingCondition.LoadingConditionType == LoadingConditionType.Drafts)
                    {
                        loadingCondition.DraftAft = model.DraftAft;
                        loadingCondition.DraftFore = model.DraftFore;
                    }

                    // Heel angle is copied for every type.
                    loadingCondition.HeelAngle = model.HeelAngle;
                }
            }
        }

        /// <inheritdoc />
        public override bool CanCreateConcepts()
        {
            if (this.Concepts.Any())
            {
                return true;
            }

            return false;
        }
    }
}
