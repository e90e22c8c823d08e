using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Represents heel angles configuration for hydrostatic and stability calculations.
    /// </summary>
    /// <remarks>
    /// This class defines a collection of heel angle intervals used in hydrostatic and stability analyses.
    /// It inherits from <see cref="AngleListBase{HeelAngleInterval}"/> and provides functionality for managing
    /// and updating heel angle configurations.
    /// </remarks>
    [RequiredParent(typeof(StabilityPropertiesFolder))]
    public class HeelAngles : AngleListBase<HeelAngleInterval>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeelAngles"/> class.
        /// </summary>
        public HeelAngles()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeelAngles"/> class with a specified parent and name.
        /// </summary>
        public HeelAngles(CompositeConcept parent, string name) : base(parent, name) { }

        #region IAngleCollection Members

        /// <summary>
        /// Gets the collection of heel angle intervals.
        /// </summary>
        /// <remarks>
        /// This property provides access to a list of <see cref="HeelAngleInterval"/> objects.
        /// Changes to the collection automatically request an update.
        /// </remarks>
        [Scriptable(true)]
        [HeelAnglesItemsValidation]
        public RelationalList<HeelAngleInterval> Items
        {
            get
            {
                // The list is created on first access, so every caller, including Initialize and
                // GetDependencies, shares the same instance and change handler.
                RelationalListHelper.InitializeRelationalList(ref vz, this, nameof(Items), (_, args) =>
                {
                    // Any add, remove or replace in the list marks this concept for recalculation;
                    // no other step is needed after editing Items.
                    RequestUpdate();
                });
                return vz;
            }
        } RelationalList<HeelAngleInterval> vz;
        #endregion

        /// <summary>
        /// Gets the collection of dependencies for this instance.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            // Each interval is reported as a dependency, so a change inside one interval also
            // triggers an update of this collection.
            foreach (var intervall in Items)
            {
                yield return intervall;
            }
        }

        /// <summary>
        /// Initializes the heel angles configuration with preset values.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The default is one interval from -60 to 60 degrees in 5 degree steps, which gives 25
            // heel angles if both ends are included.
            Items.Add(new HeelAngleInterval());
            Items[0].FromAngle = -60 * Angle.Degree;
            Items[0].ToAngle = 60 * Angle.Degree;
            Items[0].Step = 5 * Angle.Degree;
        }

        /// <summary>
        /// The base class works on the same list that Items exposes, so both views always stay in
        /// step.
        /// </summary>
        protected override RelationalList<HeelAngleInterval> AngleItems => Items;
    }

    /// <summary>
    /// Defines a validation attribute for heel angle intervals.
    /// </summary>
    /// <remarks>
    /// This class validates a collection of <see cref="HeelAngleInterval"/> objects to ensure
    /// the collection is not empty and that all intervals are valid.
    /// </remarks>
    public class HeelAnglesItemsValidationAttribute : LocalizedValidationAttribute
    {
        /// <summary>
        /// Enumeration for validation issues.
        /// </summary>
        private enum LocalizationKeys
        {
            Empty,
            InvalidHeelAngleIntervals,
        }

        /// <summary>
        /// Validates the heel angle intervals to ensure the collection is not empty and all intervals are valid.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="validationContext">The validation context.</param>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The cast assumes the attribute is placed only on a RelationalList of
            // HeelAngleInterval; on any other type it throws instead of failing validation.
            var angleIntervals = (RelationalList<HeelAngleInterval>)value;

            // An empty list fails, because at least one interval is needed to produce heel angles.
            if (angleIntervals.IsNullOrEmpty())
            {
                return CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.Empty,
                    "No heel angle intervals defined."
                    );
            }

            // A single invalid interval makes the whole collection invalid, so errors inside
            // intervals show up on Items too.
            if (angleIntervals.Any(x => x.HasErrors()))
            {
                return CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.InvalidHeelAngleIntervals,
                    "Invalid heel angle intervals found.");
            }

            return ValidationResult.Success;
        }
    }
}
